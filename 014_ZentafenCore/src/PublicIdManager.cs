using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common.Interfaces;
using Zentafen.Translations;
using Npgsql;

namespace Zentafen.Db.Common
{
    /// <summary>
    /// Provides methods to create or lookup PublicIds according to  ConfigDefs Segment parameters.
    /// </summary>
    public class PublicIdManager : IPublicIdManager
    {
        /// <summary>
        /// The NHibernate ISession is needed to access the DB for determining free ids. 
        /// </summary>
        public NHibernate.ISession Session { get; set; }

        /// <summary>
        /// Optional override connection; every command here falls back to the session's connection
        /// when this is null.
        /// </summary>
        public NpgsqlConnection Connection { get; private set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _lowerLimit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _upperLimit;
        private ISysDefs _sysDefs;

        // _reservedIds is a static list, so it has the same content for all instances of PublicIdManager.
        // (The time when publicId are been added to the list is _reservedIds is written to the db and reserved for this session in the db)
        static readonly HashSet<int> _reservedIds = new HashSet<int>();
        // Ids reserved through this instance; a cached id is only granted to the session that holds it.
        readonly HashSet<int> _sessionReservedIds = new HashSet<int>();

        /// <summary>
        /// Upper bound of the object segment; ids above it belong to the system segment.
        /// </summary>
        const int ObjectLimitId = 10000000;
        /// <summary>
        /// Ids at or above this value fall outside every segment and classify as NotSet.
        /// </summary>
        const int TopLimitId = 99999999;

        /// <summary>
        /// The contructor requires a NHibernate.ISession as only parameter.
        /// </summary>
        /// <param name="session">A NHibernate Session.</param>
        public PublicIdManager(NHibernate.ISession session)
        {
            Session = session;
            // Limits must be loaded before any reservation or segment check, since both read
            // _lowerLimit and _upperLimit.
            LoadConfig();
        }

        public static int DefaultLowerLimit => 200;

        public static int DefaultUpperLimit => 200000;

        /// <summary>
        /// Created and loaded lazily on first use from the session connection, so it is not built
        /// unless a meta id lookup is needed.
        /// </summary>
        internal ISysDefs SysDefs
        {
            get
            {
                if (_sysDefs == null)
                {
                    _sysDefs = Zentafen.Db.Common.SysDefs.CreateSysDefs(Session.Connection as NpgsqlConnection);
                    _sysDefs.Load();
                }
                return _sysDefs;
            }
        }

        /// <summary>
        /// Gets the next free PublicId.
        /// </summary>
        /// <returns>
        /// A public id that is not used by any object.
        /// </returns>
        public int ReserveNextPublicId(IClassDef classDef)
        {
            IdSegment idSegment = GetIdSegment(classDef);
            return ReserveNextPublicId(idSegment);
        }

        /// <summary>
        /// Tries to reserve specfied publicId
        /// </summary>
        /// <returns><b>true:</b> reserved successfull; <b>false:</b> reserving failed.</returns>
        public bool TryReservePublicId(int publicId)
        {
            return ReservePublicId(publicId);
        }

        /// <summary>
        /// Tries to reserve spefied publicId
        /// </summary>
        /// <returns><b>true:</b> reserved successfull; <b>false:</b> reserving failed.</returns>
        public bool ReservePublicId(int publicId)
        {
            NpgsqlCommand cmd = null;
            try
            {
                // already reserved by this process: true only if this session reserved it
                lock (_reservedIds)
                if (_reservedIds.Contains(publicId))
                {
                    return _sessionReservedIds.Contains(publicId);
                }

                // -2 is used as the user id when the session has no security interceptor.
                int userId = -2;
                if (Session.GetSessionImplementation().Interceptor is ISecurityInterceptor securityInterceptor)
                {
                    userId = securityInterceptor.UserId;
                }

                var sqlStmt = "INSERT INTO \"ReservedIds\" (\"PublicId\", \"UserId\") VALUES(@publicId, @userId)";
                cmd = new NpgsqlCommand(sqlStmt, Connection ?? Session.Connection as NpgsqlConnection);
                cmd.Parameters.AddWithValue("publicId", publicId);
                cmd.Parameters.AddWithValue("userId", userId);
                // A duplicate PublicId makes the insert throw; the catch turns that into false.
                int insertCount = cmd.ExecuteNonQuery();

                // add publicId to sessions static collection
                if (insertCount == 1)
                {
                    // Only record the id locally once the row really exists in the table.
                    lock (_reservedIds)
                    _reservedIds.Add(publicId);
                    _sessionReservedIds.Add(publicId);
                }

                return insertCount == 1;
            }
            catch (Exception ex)
            {
                Logging.DebugLog(ex.ToString());
                return false;
            }
            finally
            {
                cmd?.Dispose();
            }
        }

        /// <summary>
        /// Releases the specified public id
        /// </summary>
        public void ReleasePublicId(int publicId)
        {
            try
            {
                // not reserved by this process, return
                lock (_reservedIds)
                if (!_reservedIds.Contains(publicId))
                {
                    return;
                }

                int userId = -2;
                if (Session.GetSessionImplementation().Interceptor is ISecurityInterceptor securityInterceptor)
                {
                    userId = securityInterceptor.UserId;
                }

                // The user filter keeps the delete from removing a reservation held by another
                // user with the same id.
                var sqlStmt = "DELETE FROM \"ReservedIds\" WHERE \"UserId\" = @userId AND \"PublicId\" = @publicId";
                using (var cmd = new NpgsqlCommand(sqlStmt, Connection ?? Session.Connection as NpgsqlConnection))
                {
                    cmd.Parameters.AddWithValue("userId", userId);
                    cmd.Parameters.AddWithValue("publicId", publicId);
                    cmd.ExecuteNonQuery();
                }

                // Removed locally only after the delete ran; if it throws, the id stays in the
                // set.
                lock (_reservedIds)
                _reservedIds.Remove(publicId);
                _sessionReservedIds.Remove(publicId);
            }
            catch (Exception ex)
            {
                Logging.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Gets the next free PublicId in the specified <paramref name="segment"/>.
        /// </summary>
        /// <param name="segment">The segment in which the a_id has to be used.</param>
        /// <returns>A PublicId that is not used by any object.</returns>
        public int ReserveNextPublicId(IdSegment segment)
        {
            try
            {
                // Site ids are always 0, so nothing is reserved.
                if (segment == IdSegment.Segment1_Site)
                {
                    return 0;
                }

                if (segment == IdSegment.Segment2_UserDefined)
                {
                    throw new InvalidOperationException("Semgent 2 cannot generate public ids.");
                }

                // set default  limits
                int luid = _lowerLimit;
                int uuid = _upperLimit;

                int userId = -2;
                if (Session.GetSessionImplementation().Interceptor is ISecurityInterceptor securityInterceptor)
                {
                    userId = securityInterceptor.UserId;
                }

                switch (segment)
                {
                    // Range example with defaults: 200 to 200000.
                    case IdSegment.Segment3_SetFromImport:
                        luid = _lowerLimit;
                        uuid = _upperLimit;
                        break;
                    case IdSegment.Segment4_Object:
                        // With defaults this is 200001 to 10000000.
                        luid = _upperLimit + 1;
                        uuid = ObjectLimitId;
                        break;
                    case IdSegment.Segment5_System:
                        luid = ObjectLimitId + 1;
                        // Upper bound 0 is passed to the database function for the system segment,
                        // which starts at 10000001.
                        uuid = 0;
                        break;
                }

                var sqlStmt = "select reservePublicId(@luid, @uuid, @userId);";
                var cmd = new NpgsqlCommand(sqlStmt, Connection ?? Session.Connection as NpgsqlConnection);
                cmd.Parameters.AddWithValue("luid", luid);
                cmd.Parameters.AddWithValue("uuid", uuid);
                cmd.Parameters.AddWithValue("userId", userId);
                int newId = Convert.ToInt32(cmd.ExecuteScalar());

                // add publicId to sessions static collection
                lock (_reservedIds)
                _reservedIds.Add(newId);
                _sessionReservedIds.Add(newId);

                return newId;
            }
            catch (Exception ex)
            {
                Logging.DebugLog(ex.ToString());
                // Unlike the other methods, failure is rethrown because the caller needs a valid
                // id.
                throw;
            }
        }

        /// <summary>
        /// Release specified publicId
        /// </summary>
        /// <param name="connection">required NpgsqlConnection</param>
        /// <param name="publicIds">List of PublicIds</param>
        public static void TryReleaseReservedIds(NpgsqlConnection connection, List<int> publicIds)
        {
            try
            {
                // Null or empty input returns before any database call.
                if (publicIds == null || !publicIds.Any())
                {
                    return;
                }

                lock (_reservedIds)
                foreach (int publicId in publicIds)
                {
                    // The local set is cleared first, so those ids are dropped here even if the
                    // delete below fails.
                    _reservedIds.Remove(publicId);
                }

                // No user filter: reservations held by any user for these ids are removed.
                var sqlStmt = "DELETE FROM \"ReservedIds\" WHERE \"PublicId\" = ANY(@publicIds);";
                var cmd = new NpgsqlCommand(sqlStmt, connection);
                cmd.Parameters.AddWithValue("publicIds", publicIds.ToArray());
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logging.DebugLog(ex.ToString());
            }
        }

        // Cleanup

        /// <summary>
        /// Clean up table with reserved Ids
        /// </summary>
        public void CleanupOldReservedIds()
        {
            // A null user id selects the time-based cleanup across all users.
            CleanupReservedIds(Connection ?? Session.Connection as NpgsqlConnection, null);
        }

        public void CleanupMyReservedIds(int userId, DateTime? fromDateTime = null)
        {
            CleanupReservedIds(Connection ?? Session.Connection as NpgsqlConnection, userId, fromDateTime);
        }

        public static void CleanupReservedIds(NpgsqlConnection connection, int? userId, DateTime? fromDateTime = null)
        {
            try
            {
                string sqlFromWhere;
                DateTime? reservedTime = null;

                // remove old non existing reserved
                if (userId == null)
                {
                    var removeTime = DateTime.Now.AddHours(-3);
                    reservedTime = removeTime;

                    // Remove reserved Ids that are reserved for a long time or object exists already (use id) for security reason.
                    sqlFromWhere = "FROM \"ReservedIds\" WHERE \"Reserved\" < @reserved OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
                }
                else if (fromDateTime != null)
                {
                    reservedTime = fromDateTime;
                    // Removes only this user's reservations made at or after fromDateTime, plus
                    // ids already used by objects.
                    sqlFromWhere = "FROM \"ReservedIds\" WHERE (\"UserId\" = @userId" +
                        " AND \"Reserved\" >= @reserved) OR "
                        + "\"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
                }
                else
                {
                    // Remove reserved Ids that are reserved for for this user or object exists already (use id) for security reason.
                    sqlFromWhere = "FROM \"ReservedIds\" WHERE \"UserId\" = @userId OR \"PublicId\" IN(SELECT \"PublicId\" FROM \"Object\");";
                }

                // query for removed ids
                NpgsqlCommand cmd = null;
                try
                {
                    // Select first with the same filter so the removed ids can also be dropped
                    // from the static set before the rows are deleted.
                    cmd = new NpgsqlCommand("SELECT \"PublicId\" " + sqlFromWhere, connection);
                    AddCleanupParameters(cmd, userId, reservedTime);
                    NpgsqlDataReader reader = cmd.ExecuteReader(CommandBehavior.Default);

                    while (reader.Read())
                    {
                        var publicId = reader.GetInt32(0);

                        lock (_reservedIds)
                        _reservedIds.Remove(publicId);
                    }

                    reader.Close();
                }
                catch (Exception ex)
                {
                    Logging.DebugLog(ex.ToString());
                }

                // The same where clause is reused so the delete matches exactly the rows just
                // read.
                var sqlStmt = string.Format("DELETE {0}", sqlFromWhere);
                // cmd is null only if building the select threw; the reused command already
                // carries the parameters.
                if (cmd == null)
                {
                    cmd = new NpgsqlCommand(sqlStmt, connection);
                    AddCleanupParameters(cmd, userId, reservedTime);
                }

                cmd.CommandText = sqlStmt;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logging.DebugLog(ex.ToString());
            }
        }

        private static void AddCleanupParameters(NpgsqlCommand cmd, int? userId, DateTime? reservedTime)
        {
            // Parameters are added only when the chosen where clause uses them.
            if (userId != null)
            {
                cmd.Parameters.AddWithValue("userId", (int)userId);
            }

            if (reservedTime != null)
            {
                cmd.Parameters.AddWithValue("reserved", (DateTime)reservedTime);
            }
        }

        /// <summary>
        /// Gets the <see cref="IdSegment"/> of a class.
        /// </summary>
        /// <param name="classDef">ClassDef to use to determine runtime IdSegment from ConfigDefs</param>
        /// <returns>Runtime IdSegment</returns>
        public IdSegment GetIdSegment(IClassDef classDef)
        {
            // The site class is matched by its mapped meta id, not by a flag on the class.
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
        /// A segment of NotSet accepts any valid segment; on success segment is set to the real
        /// one.
        /// </summary>
        public bool CheckIdSegment(int id, ref IdSegment segment, out string errorMessage)
        {
            if (id < 0)
            {
                errorMessage = Strings.IdIsNegative;
                return false;
            }

            errorMessage = null;

            // get real IdSegment of id
            IdSegment realSegment = GetIdSegmentOfId((uint)id);
            if (realSegment == IdSegment.NotSet)
            {
                errorMessage = String.Format(Strings.Id_0_IsOutOfBounds, id);
                return false;
            }

            // compare expected segment with real segment
            if (segment != IdSegment.NotSet && realSegment != segment)
            {
                errorMessage = String.Format(Strings.Id_0_DoesNotMatchIdSegment, id);
                return false;
            }

            segment = realSegment;
            return true;
        }

        private IdSegment GetIdSegmentOfId(uint id)
        {
            // Boundaries with defaults: 0 site, 1..199 user defined, 200..200000 import,
            // 200001..10000000 object, 10000001..99999998 system.
            if (id == 0)
            {
                return IdSegment.Segment1_Site;
            }
            else if (id < _lowerLimit)
            {
                return IdSegment.Segment2_UserDefined;
            }
            else if (id <= _upperLimit)
            {
                return IdSegment.Segment3_SetFromImport;
            }
            else if (id <= ObjectLimitId)
            {
                return IdSegment.Segment4_Object;
            }
            else if (id < TopLimitId)
            {
                return IdSegment.Segment5_System;
            }

            return IdSegment.NotSet;
        }

        /// <summary>
        /// Loads from Config the low and Up limit of the PublicId
        /// </summary>
        private void LoadConfig()
        {
            NpgsqlCommand cmd = null;
            NpgsqlDataReader dr = null;

            try
            {
                int lowerLimitMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeReservedMeasureIdMetaId);
                int upperLimitMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeReservedIdMetaId);

                var sqlStmt = "select av.\"Value\", a.\"MetaId\" from \"Attribute\" a inner join \"AttributeValue\" av " +
                    "on a.\"AttributeId\" = av.\"AttributeId\" and a.\"MetaId\" in (@lowerLimitMetaId, @upperLimitMetaId) " +
                    "WHERE av.\"Value\" <> '' and av.\"Value\" is not NULL;";

                cmd = new NpgsqlCommand(sqlStmt, Connection ?? Session.Connection as NpgsqlConnection);
                cmd.Parameters.AddWithValue("lowerLimitMetaId", lowerLimitMetaId);
                cmd.Parameters.AddWithValue("upperLimitMetaId", upperLimitMetaId);
                dr = cmd.ExecuteReader(CommandBehavior.Default);

                // Defaults apply to any limit that has no configured row.
                _lowerLimit = DefaultLowerLimit;
                _upperLimit = DefaultUpperLimit;
                if (!dr.HasRows)
                {
                    _lowerLimit = DefaultLowerLimit;
                    _upperLimit = DefaultUpperLimit;
                    return;
                }

                while (dr.Read())
                {
                    // The query excludes empty and NULL values, but a non-numeric value makes
                    // Convert throw and the constructor fails.
                    int value = Convert.ToInt32(dr["Value"]);
                    int metaId = Convert.ToInt32(dr["MetaId"]);
                    if (metaId == upperLimitMetaId)
                    {
                        _upperLimit = value;
                    }
                    else if (metaId == lowerLimitMetaId)
                    {
                        _lowerLimit = value;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugLog(ex.ToString());
                throw;
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }

                cmd?.Dispose();
            }
        }
    }
}
