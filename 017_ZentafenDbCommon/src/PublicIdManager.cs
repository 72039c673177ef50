using System.Diagnostics;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using NHibernate;
using Npgsql;


namespace Zentafen.Db.Common;

/// <summary>
/// PublicIdManager
/// </summary>
public class PublicIdManager : IPublicIdManager
{
    public ISession Session { get; set; }

    public NpgsqlConnection Connection { get; private set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _lowerLimit;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _upperLimit;

    private const int ObjectLimitId = 10000000;
    private const int TopLimitId = 99999999;

    /// <summary>
    /// Static, so reservations known to this process are shared by every manager instance and
    /// session in it.
    /// </summary>
    private static readonly HashSet<int> _reservedIds = [];

    /// <summary>
    /// Ids reserved through this instance, so a cached id is only accepted for the session that holds it.
    /// </summary>
    private readonly HashSet<int> _sessionReservedIds = [];

    public static int DefaultLowerLimit => 200;
    public static int DefaultUpperLimit => 200_000;

    /// <summary>
    /// Created on first use from the session's connection, which must be an NpgsqlConnection.
    /// </summary>
    internal ISysDefs SysDefs => _sysDefs ??= Zentafen.Db.Common.SysDefs.CreateSysDefs(Session.Connection as NpgsqlConnection);
    private ISysDefs _sysDefs;

    public PublicIdManager(ISession session)
    {
        Session = session;
        // Loads the id limits once. Later changes to the configuration are not seen by this
        // instance.
        LoadConfig();
    }

    /// <summary>
    /// Reserves a new id from the range of ids for the given class
    /// </summary>
    public int ReserveNextPublicId(IClassDef classDef)
    {
        return ReserveNextPublicId(GetIdSegment(classDef));
    }

    public bool TryReservePublicId(int publicId)
    {
        return ReservePublicId(publicId);
    }

    /// <summary>
    /// An id already in the process cache is answered without checking the database: true only if
    /// this session reserved it. It returns false on any error or when no row is inserted.
    /// </summary>
    public bool ReservePublicId(int publicId)
    {
        NpgsqlCommand cmd = null;
        try
        {
            lock (_reservedIds)
            if (_reservedIds.Contains(publicId))
            {
                return _sessionReservedIds.Contains(publicId);
            }
            // Without a security interceptor, reservations are recorded under user -2.
            var userId = (Session.GetSessionImplementation().Interceptor as ISecurityInterceptor)?.UserId ?? -2;
            cmd = new NpgsqlCommand($"INSERT INTO \"ReservedIds\" (\"PublicId\", \"UserId\") VALUES({publicId}, {userId})", Connection ?? Session.Connection as NpgsqlConnection);
            var retVal = cmd.ExecuteNonQuery(); //When public id exists this is -1
            if (retVal == 1)
            {
                lock (_reservedIds) _reservedIds.Add(publicId);
                _sessionReservedIds.Add(publicId);
            }
            return retVal == 1;
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
            return false;
        }
        finally
        {
            cmd?.Dispose();
        }
    }

    /// <summary>
    /// Releases reserved ids
    /// </summary>
    public void ReleasePublicId(int publicId)
    {
        try
        {
            lock (_reservedIds)
            if (!_reservedIds.Contains(publicId))
            {
                return;
            }
            var userId = (Session.GetSessionImplementation().Interceptor as ISecurityInterceptor)?.UserId ?? -2;
            using var cmd = new NpgsqlCommand($"DELETE FROM \"ReservedIds\" WHERE \"UserId\" = {userId} AND \"PublicId\" = {publicId}", Connection ?? Session.Connection as NpgsqlConnection);
            cmd.ExecuteNonQuery();
            lock (_reservedIds) _reservedIds.Remove(publicId);
            _sessionReservedIds.Remove(publicId);
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
        }
    }

    /// <summary>
    ///     Gets the next publicId depending on <paramref name="segment" /> and checks if value exists and if so,
    ///     triggers the uniqueid_publicid trigger to generate a new public id for object with the specified uniqueId.
    /// </summary>
    public int ReserveNextPublicId(IdSegment segment)
    {
        //The legacy app marks every requested id as reserved until the user change the matadata configuration!
        //When this is called on startup, numbers 201 - 200000 are generated, thus creating the problem
        try
        {
            // Site objects always get id 0, and user-defined ids are never generated.
            if (segment == IdSegment.Segment1_Site)
            {
                return 0;
            }
            if (segment == IdSegment.Segment2_UserDefined)
            {
                throw new InvalidOperationException("Semgent 2 cannot generate public ids.");
            }

            var lower = _lowerLimit;
            var upper = _upperLimit;
            var userId = (Session.GetSessionImplementation().Interceptor as ISecurityInterceptor)?.UserId ?? -2;
            switch (segment)
            {
                case IdSegment.Segment3_SetFromImport:
                    lower = _lowerLimit;
                    upper = _upperLimit;
                    break;
                case IdSegment.Segment4_Object:
                    // Object ids start just above the import range. With the default limits they
                    // run from 200001 to 10000000.
                    lower = _upperLimit + 1;
                    upper = ObjectLimitId;
                    break;
                case IdSegment.Segment5_System:
                    lower = ObjectLimitId + 1;
                    // The database function receives 0 as the upper bound for the system segment.
                    upper = 0;
                    break;
            }
            var cmd = new NpgsqlCommand($"select reservePublicId({lower}, {upper}, {userId});", Connection ?? Session.Connection as NpgsqlConnection);
            // The id returned by reservePublicId is cached as reserved.
            int cnt = Convert.ToInt32(cmd.ExecuteScalar());
            lock (_reservedIds) _reservedIds.Add(cnt);
            _sessionReservedIds.Add(cnt);
            return cnt;
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
            throw;
        }
    }

    /// <summary>
    /// Release ids on the session close or abort
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="publicIds"></param>
    public static void TryReleaseReservedIds(NpgsqlConnection connection, List<int> publicIds)
    {
        try
        {
            if (publicIds is null || !publicIds.Any())
            {
                return;
            }

            lock (_reservedIds)
            foreach (var i in publicIds)
            {
                _reservedIds.Remove(i);
            }

            var cmd = new NpgsqlCommand("DELETE FROM \"ReservedIds\" WHERE \"PublicId\" IN(" + string.Join(", ", publicIds.ToArray()) + ");", connection);
            cmd.ExecuteNonQuery();
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
        }
    }

    /// <summary>
    /// Cleanup only non object ids on server restart
    /// </summary>
    public void CleanupOldReservedIds()
    {
        CleanupReservedIds(Connection ?? Session.Connection as NpgsqlConnection, null);
    }

    /// <summary>
    /// Cleanup only this user's reserved ids
    /// </summary>
    public void CleanupMyReservedIds(int userId, DateTime? fromDateTime = null)
    {
        CleanupReservedIds(Connection ?? Session.Connection as NpgsqlConnection, userId, fromDateTime);
    }

    /// <summary>
    /// Cleanup extra ids and reserved which are older then 3 hours
    /// </summary>
    public static void CleanupReservedIds(NpgsqlConnection connection, int? userId, DateTime? fromDateTime = null)
    {
        try
        {
            string condition;
            if (userId == null)
            {
                // Without a user, rows older than 3 hours are removed, and so are rows whose id is
                // already used by an object.
                var reserved = DateTime.Now.AddHours(-3);
                condition = $"FROM \"ReservedIds\" WHERE \"Reserved\" < '{reserved:yyyy-MM-dd HH:mm:ss}' OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
            }
            else if (fromDateTime != null)
            {
                condition = $"FROM \"ReservedIds\" WHERE (\"UserId\" = {userId.Value} AND \"Reserved\" >= '{fromDateTime:yyyy-MM-dd HH:mm:ss}') OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
            }
            else
            {
                condition = $"FROM \"ReservedIds\" WHERE \"UserId\" = {userId.Value} OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
            }
            // The ids are read before deleting so the same set can be removed from the process
            // cache.
            var sql = $"SELECT \"PublicId\" {condition}";
            NpgsqlCommand cmd = null;
            try
            {
                cmd = new NpgsqlCommand(sql, connection);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    var seq = rdr.GetInt32(0);
                    lock (_reservedIds) _reservedIds.Remove(seq);
                }
                rdr.Close();
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
            }
            var sqlDelete = $"DELETE {condition}";
            (cmd ??= new NpgsqlCommand(sqlDelete, connection)).CommandText = sqlDelete;
            cmd.ExecuteNonQuery();
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
        }
    }

    /// <summary>
    /// Returns specified classes datasegment depending on classId and parent.
    /// </summary>
    /// <returns><see cref="IdSegment">Id Segment</see> of given class.</returns>
    public IdSegment GetIdSegment(IClassDef classDef)
    {
        if (classDef.MetaId == SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId))
        {
            return IdSegment.Segment1_Site;
        }
        else if (classDef.GetHighId)
        {
            return IdSegment.Segment5_System;
        }
        else
        {
            return IdSegment.Segment4_Object;
        }
    }

    /// <summary>
    /// Checks if given id is in the given segment and sets its correct one, if it's not set
    /// </summary>
    public bool CheckIdSegment(int id, ref IdSegment segment, out string errorMessage)
    {
        if (id < 0)
        {
            errorMessage = Strings.IdIsNegative;
            return false;
        }
        errorMessage = null;
        // A negative id was rejected above, so the cast to uint keeps its value.
        var testSegment = GetIdSegmentOfId((uint)id);

        if (testSegment == IdSegment.NotSet)
        {
            errorMessage = string.Format(Strings.Id_0_IsOutOfBounds, id);
            return false;
        }
        if (segment != IdSegment.NotSet && testSegment != segment)
        {
            errorMessage = string.Format(Strings.Id_0_DoesNotMatchIdSegment, id);
            return false;
        }
        segment = testSegment;
        return true;
    }

    private IdSegment GetIdSegmentOfId(uint id)
    {
        // Segments by value, using the default limits: 0 is site, 1–199 is user-defined,
        // 200–200000 is import, up to 10000000 is object, and below 99999999 is system. Anything
        // larger is NotSet.
        return id == 0
            ? IdSegment.Segment1_Site
            : id < _lowerLimit
                ? IdSegment.Segment2_UserDefined
                : id <= _upperLimit
                    ? IdSegment.Segment3_SetFromImport
                    : id <= ObjectLimitId
                        ? IdSegment.Segment4_Object
                        : id < TopLimitId //Hardcoded software limit is this.
                            ? IdSegment.Segment5_System
                            : IdSegment.NotSet;
    }

    private void LoadConfig()
    {
        NpgsqlCommand cmd = null;
        NpgsqlDataReader rdr = null;
        try
        {
            var minAvtId = SysDefs.GetMetaId(SystemDefinitions.AttributeReservedMeasureIdMetaId);
            var maxAvtId = SysDefs.GetMetaId(SystemDefinitions.AttributeReservedIdMetaId);
            cmd = new NpgsqlCommand($"select av.\"Value\", a.\"MetaId\" from \"Attribute\" a inner join \"AttributeValue\" av on a.\"AttributeId\" = av.\"AttributeId\" and a.\"MetaId\" in ({minAvtId}, {maxAvtId}) WHERE av.\"Value\" <> '' and av.\"Value\" is not NULL;", Connection ?? Session.Connection as NpgsqlConnection);
            rdr = cmd.ExecuteReader();

            // With no configured rows, the defaults 200 and 200000 are used. If only one limit is
            // configured, the other stays 0.
            if (!rdr.HasRows)
            {
                _lowerLimit = DefaultLowerLimit;
                _upperLimit = DefaultUpperLimit;
                return;
            }

            while (rdr.Read())
            {
                var value = Convert.ToInt32(rdr["Value"]);
                var avtId = Convert.ToInt32(rdr["MetaId"]);
                if (avtId == maxAvtId)
                    _upperLimit = value;
                else
                    if (avtId == minAvtId)
                        _lowerLimit = value;
            }
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
            throw;
        }
        finally
        {
            rdr?.Close();
            rdr?.Dispose();
            cmd?.Dispose();
        }
    }
}
