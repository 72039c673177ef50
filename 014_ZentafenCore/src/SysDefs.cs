/*
 * Maps system ids to meta ids read from the SysDefs table into a sorted list, and an id with no
 * mapping maps to itself. A shared Instance serves the static members, while the CreateSysDefs
 * factories build separate instances bound to a given connection. An instance may hold a
 * ReliableNpgsqlConnection; ReLoad uses it when present and otherwise opens and closes a temporary
 * one from the connection string. The instance Load reads the table only while the mapping is
 * empty, so after one successful read, lookups need no database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Interfaces;
using Npgsql;

namespace Zentafen.Db.Common
{
    public class SysDefs : ISysDefs
    {
        /// <summary>
        /// Starts with neither a connection nor a connection string, so ReLoad throws until Load or
        /// SetConnectionString supplies one.
        /// </summary>
        public static readonly SysDefs Instance = new SysDefs();

        SortedList<int, int> _slSysDefs;

        ReliableNpgsqlConnection Connection { get; set; }

        string ConnectionString { get; set; }


        private SysDefs()
        {
            _slSysDefs = new SortedList<int, int>();
        }

        private SysDefs(string connectionString)
        {
            _slSysDefs = new SortedList<int, int>();
            ConnectionString = connectionString;

            // We need to create our own connection
            var policy = new DatabaseRetryPolicy(4, 5);
            Connection = new ReliableNpgsqlConnection(connectionString, policy);
            // The new connection is opened here rather than on the first load.
            Connection.Open();
        }

        private SysDefs(NpgsqlConnection connection)
        {
            _slSysDefs = new SortedList<int, int>();
            ConnectionString = connection.ConnectionString;

            // We need to create our own connection
            var policy = new DatabaseRetryPolicy(4, 5);
            Connection = new ReliableNpgsqlConnection(connection, policy);

            // Whether to open depends on the state of the connection passed in, but Open is called
            // on the wrapper.
            if (connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
        }

        private SysDefs(ReliableNpgsqlConnection connection)
        {
            _slSysDefs = new SortedList<int, int>();
            ConnectionString = connection.ConnectionString;
            Connection = connection;

            // Reuse the dbconnection who has opened the connection for optimization
            if (connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
        }

        public static SysDefs CreateSysDefs(ReliableNpgsqlConnection connection)
        {
            return new SysDefs(connection);
        }

        public static SysDefs CreateSysDefs(NpgsqlConnection connection)
        {
            return new SysDefs(connection);
        }

        public static SysDefs CreateSysDefs(string connectionString)
        {
            return new SysDefs(connectionString);
        }


        /// <summary>
        /// Only when Instance already holds a connection is it closed and replaced by a new one
        /// opened on the new string. Otherwise only the string changes, and ReLoad will use a
        /// temporary connection.
        /// </summary>
        public static void SetConnectionString(string connectionString)
        {
            Instance.ConnectionString = connectionString;

            // Close our own connection
            if (Instance.Connection != null)
            {
                Instance.Connection.Close();

                var policy = new DatabaseRetryPolicy(4, 5);
                Instance.Connection = new ReliableNpgsqlConnection(connectionString, policy);
                Instance.Connection.Open();
            }
        }

        int ISysDefs.GetMetaId(int defaultMetaId)
        {
            // Ids with no mapping pass through unchanged; with a mapping of 5 to 42, GetMetaId(5)
            // returns 42 and GetMetaId(7) returns 7.
            if (!_slSysDefs.ContainsKey(defaultMetaId))
            {
                return defaultMetaId;
            }

            return _slSysDefs[defaultMetaId];
        }

        bool ISysDefs.Load()
        {
            // Reads only when nothing is loaded. An empty table leaves the list empty, so each
            // later Load queries again and returns false.
            if (_slSysDefs == null || _slSysDefs.Count == 0)
            {
                ((ISysDefs)this).ReLoad();
            }

            return _slSysDefs?.Count > 0;
        }

        public static void AddExisting(SortedList<int, int> slSysDefMapping)
        {
            ((ISysDefs)Instance).AddExisting(slSysDefMapping);
        }

        void ISysDefs.AddExisting(SortedList<int, int> slSysDefMapping)
        {
            // Copies this instance's mappings into the caller's list, overwriting values for keys
            // already present and adding the rest; the caller's other keys are kept.
            foreach (var item in _slSysDefs)
            {
                if (slSysDefMapping.ContainsKey(item.Key))
                {
                    slSysDefMapping[item.Key] = item.Value;
                }
                else
                {
                    slSysDefMapping.Add(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Writes through Instance on a fresh connection opened from its connection string. It
        /// inserts when the system id is unknown, updates when the id maps to a different meta id,
        /// and does nothing when the mapping already matches. The in-memory list changes only after
        /// its statement has run, and any error is logged and rethrown.
        /// </summary>
        public static void AddNewMapping(int systemId, int metaId)
        {
            NpgsqlConnection connection = null;

            try
            {
                connection = new NpgsqlConnection(Instance.ConnectionString);
                connection.Open();

                if (!Instance._slSysDefs.ContainsKey(systemId))
                {
                    var cmd = new NpgsqlCommand("INSERT INTO \"SysDefs\" values(@systemId, @metaId)", connection);
                    cmd.Parameters.AddWithValue("systemId", systemId);
                    cmd.Parameters.AddWithValue("metaId", metaId);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    Instance._slSysDefs.Add(systemId, metaId);
                }
                else if (Instance._slSysDefs[systemId] != metaId)
                {
                    var cmd = new NpgsqlCommand("UPDATE \"SysDefs\" SET \"MetaId\" = @metaId WHERE \"SystemId\" = @systemId", connection);
                    cmd.Parameters.AddWithValue("metaId", metaId);
                    cmd.Parameters.AddWithValue("systemId", systemId);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    Instance._slSysDefs[systemId] = metaId;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugLog(ex.ToString());
                throw;
            }
            finally
            {
                connection?.Close();
            }
        }

        /// <summary>
        /// Reloads Instance when it is empty or its connection string differs from the given one. A
        /// ReliableNpgsqlConnection is adopted as it is, a plain NpgsqlConnection is wrapped with a
        /// retry policy, and any other connection type leaves the current connection in place
        /// before ReLoad.
        /// </summary>
        public static bool Load(System.Data.Common.DbConnection connection)
        {
            if (Instance._slSysDefs == null || Instance._slSysDefs.Count == 0 || string.CompareOrdinal(Instance.ConnectionString, connection.ConnectionString) != 0)
            {
                var policy = new DatabaseRetryPolicy(4, 5);

                if (connection is ReliableNpgsqlConnection reliableConnection)
                {
                    Instance.Connection = reliableConnection;
                    Instance.ConnectionString = connection.ConnectionString;
                }
                else
                {
                    if (connection is NpgsqlConnection npgsqlConnection)
                    {
                        // We need to create our own connection
                        Instance.Connection = new ReliableNpgsqlConnection(npgsqlConnection, policy);
                        Instance.ConnectionString = connection.ConnectionString;
                    }
                }
                ReLoad();
            }

            return Instance._slSysDefs.Count > 0;
        }

        public static void ReLoad()
        {
            ((ISysDefs)Instance).ReLoad();
        }

        void ISysDefs.ReLoad()
        {
            // Needs either a connection or a connection string. The list is replaced only when the
            // table has rows, so an empty table keeps the earlier mapping. A connection built here
            // is closed at the end, while a held Connection stays open.
            if (string.IsNullOrEmpty(ConnectionString)
                && Connection == null)
            {
                throw new ApplicationException("ConnectionString not set");
            }

            var connection = Connection ?? new ReliableNpgsqlConnection(ConnectionString, new DatabaseRetryPolicy(4, 5));

            if (connection.State == ConnectionState.Closed)
            {
                connection.Open();
            }

            var cmd = connection.CreateDbCommand("SELECT * FROM \"SysDefs\"");
            var dataReader = cmd.ExecuteReader();

            if (dataReader.HasRows)
            {
                _slSysDefs = new SortedList<int, int>();
                int iSystemId = dataReader.GetOrdinal("SystemId");
                int iMetaId = dataReader.GetOrdinal("MetaId");

                while (dataReader.Read())
                {
                    int systemId = dataReader.GetInt32(iSystemId);
                    int metaId = dataReader.GetInt32(iMetaId);
                    // Add throws if the same system id appears twice in the table.
                    _slSysDefs.Add(systemId, metaId);
                }
            }

            dataReader.Close();
            cmd.Dispose();

            if (Connection == null)
            {
                connection.Close();
            }
        }
    }
}
