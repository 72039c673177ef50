/*
 * Hands out and tracks public IDs through a ReservedIds table, so two sessions do not give the
 * same ID to different objects. Reservations are mirrored in a process-wide static cache and in a
 * per-instance set, which lets repeated checks skip the database. The ID space is split into
 * segments by two configured limits, loaded from attribute values when the manager is constructed.
 * Segment helpers validate IDs, and the cleanup methods drop stale reservations and those whose ID
 * an Object already uses. The static release and cleanup methods let the event dispatcher work
 * without an instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Npgsql;

namespace Zentafen.DataAccess;

public class PublicIdManager : IPublicIdManager
{
    /// <summary>
    /// Used to avoid reserving the same publicId for multiple objects, working across sessions.
    /// </summary>
    private static readonly HashSet<int> _reservedIds = [];

    /// <summary>
    /// IDs reserved through this instance, so a cached ID is only accepted for the session that holds it.
    /// </summary>
    private readonly HashSet<int> _sessionReservedIds = [];

    /// <summary>
    /// Inclusive upper bound of Segment4_Object; IDs above it fall in Segment5_System.
    /// </summary>
    private const int ObjectLimitId = 10000000;

    /// <summary>
    /// Exclusive bound: IDs from this value upward belong to no segment.
    /// </summary>
    private const int TopLimitId = 99999999;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _lowerLimit;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _upperLimit;

    public IDbSession DbSession { get; set; }

    public ReliableNpgsqlConnection Connection { get; private set; }

    public PublicIdManager(IDbSession dbSession)
    {
        DbSession = dbSession;
        LoadConfig();
    }

    public static int DefaultLowerLimit => 200;

    public static int DefaultUpperLimit => 200000;

    public int ReserveNextPublicId(IClassDef classDef)
    {
        return ReserveNextPublicId(GetIdSegment(classDef));
    }

    /// <summary>
    /// Try reserve provide publicId. The reserve is valid only for 3 hours.
    /// </summary>
    /// <param name="publicId"></param>
    /// <returns>true if this senssion can store this publicId, false if already stored by another session.</returns>
    public bool TryReservePublicId(int publicId)
    {
        return ReservePublicId(publicId);
    }

    /// <summary>
    /// Try reserve provided publicId. The reserve is valid only for 3 hours.
    /// </summary>
    /// <param name="publicId"></param>
    /// <returns>true if this sesion can store this publicId, false if already stored by another session.</returns>
    public bool ReservePublicId(int publicId)
    {
        ReliableNpgsqlCommand command = null;

        try
        {
            // A cached ID is answered without touching the database: true only if this session
            // reserved it.
            if (_reservedIds.Contains(publicId))
            {
                // For a cached ID the answer comes only from this instance's set, so another
                // session's reservation yields false without a query.
                return _sessionReservedIds.Contains(publicId);
            }

            // Falls back to -2 when the session has no user.
            var userId = DbSession.DbUser?.ObjectId ?? -2;
            var query = $"INSERT INTO \"ReservedIds\" (\"PublicId\", \"UserId\") VALUES({publicId}, {userId})";

            command = (Connection ?? DbSession.Connection).CreateDbCommand(query);
            // The ID counts as reserved only when exactly one row was inserted. Any exception,
            // including a failed insert, is logged and reported as false.
            var retVal = command.ExecuteNonQuery();
            if (retVal == 1)
            {
                _reservedIds.Add(publicId);
                _sessionReservedIds.Add(publicId);
            }

            return retVal == 1;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return false;
        }
        finally
        {
            command?.Dispose();
        }
    }

    /// <summary>
    /// Tries to release the specified publicId.
    /// </summary>
    /// <param name="publicId">The publicId to release.</param>
    public void ReleasePublicId(int publicId)
    {
        try
        {
            // IDs not in the static cache are ignored without querying.
            if (!_reservedIds.Contains(publicId))
            {
                return;
            }

            var userId = DbSession.DbUser?.ObjectId ?? -2;
            // Only the row held by this session's user is deleted.
            var query = $"DELETE FROM \"ReservedIds\" WHERE \"UserId\" = {userId} AND \"PublicId\" = {publicId}";

            using (var command = (Connection ?? DbSession.Connection).CreateDbCommand(query))
            {
                command.ExecuteNonQuery();
            }

            // Caches are updated only after the delete succeeds; if it throws, both sets stay
            // unchanged.
            _reservedIds.Remove(publicId);
            _sessionReservedIds.Remove(publicId);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    public int ReserveNextPublicId(IdSegment segment)
    {
        try
        {
            // Site IDs are always 0 and nothing is reserved.
            if (segment == IdSegment.Segment1_Site)
            {
                return 0;
            }

            // Thrown inside the try, so it is logged and then rethrown to the caller.
            if (segment == IdSegment.Segment2_UserDefined)
            {
                throw new InvalidOperationException($"Segment {(int)IdSegment.Segment2_UserDefined} cannot generate public ids.");
            }

            var lower = _lowerLimit;
            var upper = _upperLimit;
            var userId = DbSession.DbUser?.ObjectId ?? -2;

            // Object IDs start just above the upper limit; with the default limits that range is
            // 200001 to 10000000. System IDs start at 10000001 and pass 0 as the upper value. Any
            // other segment uses the configured lower and upper limits.
            switch (segment)
            {
                default:
                    {
                        lower = _lowerLimit;
                        upper = _upperLimit;
                        break;
                    }

                case IdSegment.Segment4_Object:
                    {
                        lower = _upperLimit + 1;
                        upper = ObjectLimitId;
                        break;
                    }

                case IdSegment.Segment5_System:
                    {
                        lower = ObjectLimitId + 1;
                        upper = 0;
                        break;
                    }
            }

            var query = $"select reservePublicId({lower}, {upper}, {userId});";
            // The stored function picks the ID; its result is added to both caches without
            // checking its segment.
            var retVal = Convert.ToInt32((Connection ?? DbSession.Connection).CreateDbCommand(query).ExecuteScalar());
            _reservedIds.Add(retVal); // add it to the cache
            _sessionReservedIds.Add(retVal);

            return retVal;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());

            throw;
        }
    }

    public static void TryReleaseReservedIds(ReliableNpgsqlConnection connection, List<int> publicIds)
    {
        try
        {
            // A null or empty list returns without querying.
            if (publicIds == null || !publicIds.Any())
            {
                return;
            }

            foreach (var id in publicIds)
            {
                // The static cache is cleared before the delete runs, and the delete removes rows
                // for these IDs whatever their user. The per-instance sets are not touched.
                _reservedIds.Remove(id); // remove from cache
            }

            var query = $"DELETE FROM \"ReservedIds\" WHERE \"PublicId\" IN({string.Join(", ", publicIds)});";

            connection
                .CreateDbCommand(query)
                .ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    public void CleanupOldReservedIds()
    {
        CleanupReservedIds((Connection ?? DbSession.Connection), null);
    }

    public void CleanupMyReservedIds(int userId, DateTime? fromDateTime = null)
    {
        CleanupReservedIds((Connection ?? DbSession.Connection), userId, fromDateTime);
    }

    public static void CleanupReservedIds(ReliableNpgsqlConnection connection, int? userId, DateTime? fromDateTime = null)
    {
        try
        {
            string queryWhere;

            // Without a user, rows older than three hours, judged against the local clock, are
            // removed. With a user and a start time, only that user's rows from then on are
            // removed; with a user alone, all of that user's rows are. Every variant also removes
            // rows whose PublicId an Object already uses.
            if (userId == null)
            {
                var threeHoursSinceLastUpdate = DateTime.Now.AddHours(-3);
                queryWhere = $"FROM \"ReservedIds\" WHERE \"Reserved\" < '{threeHoursSinceLastUpdate:yyyy-MM-dd HH:mm:ss}' OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
            }
            else if (fromDateTime != null)
            {
                queryWhere = $"FROM \"ReservedIds\" WHERE (\"UserId\" = {userId.Value} AND \"Reserved\" >= '{fromDateTime:yyyy-MM-dd HH:mm:ss}') OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
            }
            else
            {
                queryWhere = $"FROM \"ReservedIds\" WHERE \"UserId\" = {userId.Value} OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
            }

            // A missing or closed connection returns silently, leaving both the table and the
            // cache as they were.
            if (connection == null || connection.State != ConnectionState.Open)
            {
                return;
            }

            ReliableNpgsqlCommand command = null;

            try
            {
                // The matching IDs are read first so they can be evicted from the static cache. A
                // failure here is logged, and the delete still runs with the same condition.
                command = connection.CreateDbCommand("SELECT \"PublicId\" " + queryWhere);
                var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    var id = reader.GetInt32(0);
                    _reservedIds.Remove(id);
                }

                reader.Close();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }

            var deleteQuery = string.Format("DELETE " + queryWhere);
            // The select command is reused when it was created; otherwise a new one is made for
            // the delete.
            command ??= connection.CreateDbCommand(deleteQuery);
            command.CommandText = deleteQuery;

            command.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    public IdSegment GetIdSegment(IClassDef classDef)
    {
        // The site class always maps to Segment1_Site. Other classes get Segment5_System when
        // GetHighId is set, and Segment4_Object otherwise.
        if (classDef.MetaId == DbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId))
        {
            // Defined as reserved by system.
            return IdSegment.Segment1_Site;
        }

        return classDef.GetHighId ? IdSegment.Segment5_System : IdSegment.Segment4_Object;
    }

    public bool CheckIdSegment(int id, ref IdSegment segment, out string errorMessage)
    {
        // Negative IDs are refused before the unsigned cast below.
        if (id < 0)
        {
            errorMessage = Strings.IdIsNegative;
            return false;
        }

        errorMessage = null;
        var idSegment = GetIdSegmentOfId((uint)id);
        if (idSegment == IdSegment.NotSet)
        {
            errorMessage = string.Format(Strings.Id_0_IsOutOfBounds, id);
            return false;
        }

        // A requested segment other than NotSet must match the ID's own segment. On success the
        // ref argument receives the computed segment; for example, with default limits, ID 500 and
        // NotSet give Segment3_SetFromImport.
        if (segment != IdSegment.NotSet && idSegment != segment)
        {
            errorMessage = string.Format(Strings.Id_0_DoesNotMatchIdSegment, id);
            return false;
        }

        segment = idSegment;
        return true;
    }

    private IdSegment GetIdSegmentOfId(uint id)
    {
        // With the default limits, 0 is Segment1, 1 to 199 is Segment2, and 200 to 200000 is
        // Segment3. 200001 to 10000000 is Segment4, 10000001 to 99999998 is Segment5, and anything
        // higher is NotSet.
        if (id == 0)
        {
            return IdSegment.Segment1_Site;
        }

        if (id < _lowerLimit)
        {
            return IdSegment.Segment2_UserDefined;
        }

        if (id <= _upperLimit)
        {
            return IdSegment.Segment3_SetFromImport;
        }

        if (id <= ObjectLimitId)
        {
            return IdSegment.Segment4_Object;
        }

        if (id < TopLimitId)
        {
            return IdSegment.Segment5_System;
        }

        return IdSegment.NotSet;
    }

    private void LoadConfig()
    {
        ReliableNpgsqlCommand command = null;
        NpgsqlDataReader reader = null;

        try
        {
            var metaIdReservedIdMeasure = DbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeReservedMeasureIdMetaId);
            var metaIdReservedId = DbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeReservedIdMetaId);
            var query = $"select av.\"Value\", a.\"MetaId\" from \"Attribute\" a inner join \"AttributeValue\" av on a.\"AttributeId\" = av.\"AttributeId\" and a.\"MetaId\" in ({metaIdReservedIdMeasure}, {metaIdReservedId}) WHERE av.\"Value\" <> '' and av.\"Value\" is not NULL;";

            command = (Connection ?? DbSession.Connection).CreateDbCommand(query);
            reader = command.ExecuteReader();

            // The defaults apply only when no row is found. If only one limit has a row, the other
            // keeps the field default of 0.
            if (!reader.HasRows)
            {
                _lowerLimit = DefaultLowerLimit;
                _upperLimit = DefaultUpperLimit;
                return;
            }

            while (reader.Read())
            {
                // When several rows share a meta ID, the last one read wins.
                var value = Convert.ToInt32(reader["Value"]);
                var metaId = Convert.ToInt32(reader["MetaId"]);

                if (metaId == metaIdReservedId)
                {
                    _upperLimit = value;
                }
                else if (metaId == metaIdReservedIdMeasure)
                {
                    _lowerLimit = value;
                }
            }
        }
        catch (Exception ex)
        {
            // Rethrown, so the constructor fails when the limits cannot be read.
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
                reader.Dispose();
            }

            command?.Dispose();
        }
    }
}
