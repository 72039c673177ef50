/*
 * Caches a mapping from system ids to meta ids read from the SysDefs table, held by the static
 * singleton Instance or by separate instances from CreateSysDefs. Load or ReLoad fills the cache
 * over the stored connection or connection string, GetMetaId translates ids through it, and
 * AddNewMapping writes a mapping to the table and the cache together. Factory-built instances get
 * their own connection and an empty cache until ReLoad runs on them.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using System.Data.Common;
using Zentafen.SystemUtils;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common
{
  public class SysDefs : ISysDefs
  {
    [NotNull, NotLogged]
    public static readonly SysDefs Instance = new SysDefs();

    #region Implements ISysDefs

    int ISysDefs.GetMetaId(int defaultMetaId)
    {
      // Unmapped ids pass through unchanged; example: with {10: 42}, 10 gives 42 and 11 gives 11.
      if (!_slSysDefs.ContainsKey(defaultMetaId))
        return defaultMetaId;
      return _slSysDefs[defaultMetaId];
    }
    bool ISysDefs.Load()
    {
      // Reloads only when the cache is empty, so a filled cache is not refreshed here.
      if (_slSysDefs == null || _slSysDefs.Count == 0)
        ((ISysDefs)this).ReLoad();
      return (_slSysDefs?.Count > 0);
    }

    public static void AddExisting(SortedList<int, int> slSysDefMapping)
    {
      ((ISysDefs)Instance).AddExisting(slSysDefMapping);
    }

    void ISysDefs.AddExisting(SortedList<int, int> slSysDefMapping)
    {
      // Copies every cached pair into the caller's list, overwriting values for keys already
      // present.
      foreach (KeyValuePair<int, int> kvp in _slSysDefs)
      {
        if (slSysDefMapping.ContainsKey(kvp.Key))
          slSysDefMapping[kvp.Key] = kvp.Value;
        else
          slSysDefMapping.Add(kvp.Key, kvp.Value);
      }
    }

    #endregion

    #region Static Methods

    public static void AddNewMapping(int systemId, int metaId)
    {
      NpgsqlConnection connection = null;
      try
      {
        connection = new NpgsqlConnection(Instance.ConnectionString);
        connection.Open();

        // A new id is inserted, and a known id is updated only if its meta id differs. The cache
        // changes only after the statement succeeds; errors are logged and swallowed.
        if (!Instance._slSysDefs.ContainsKey(systemId))
        {
          NpgsqlCommand command = new NpgsqlCommand(string.Format("INSERT INTO \"SysDefs\" values({0}, {1})", systemId, metaId), connection);
          command.ExecuteNonQuery();
          command.Dispose();
          Instance._slSysDefs.Add(systemId, metaId);
        }
        else
        {
          if (Instance._slSysDefs[systemId] != metaId)
          {
            NpgsqlCommand command = new NpgsqlCommand(string.Format("UPDATE \"SysDefs\" SET \"MetaId\" = {0} WHERE \"SystemId\" = {1}", metaId, systemId), connection);
            command.ExecuteNonQuery();
            command.Dispose();
            Instance._slSysDefs[systemId] = metaId;
          }
        }
      }
      catch (Exception e)
      {
        Kernel32.DebugLog(e.ToString());
      }
      finally
      {
        if (connection != null)
          connection.Close();
      }
    }

    public static bool Load(DbConnection connection)
    {
      // Reloads when the cache is empty or the connection string differs from the stored one;
      // otherwise the cached mapping is reused.
      if (Instance._slSysDefs == null || Instance._slSysDefs.Count == 0 || (String.CompareOrdinal(Instance.ConnectionString, connection.ConnectionString) != 0))
      {
        DatabaseRetryPolicy policy = new DatabaseRetryPolicy(4, 5);
        ReliableNpgsqlConnection? reliableconnection = connection as ReliableNpgsqlConnection;
        // A plain NpgsqlConnection is wrapped with a retry policy; any other DbConnection type
        // keeps the previous Connection and ConnectionString, and ReLoad reads through those.
        if (reliableconnection != null)
        {
          Instance.Connection = reliableconnection;
          Instance.ConnectionString = connection.ConnectionString;
        }
        else if (connection is NpgsqlConnection npgsqlConn)
        {
          Instance.Connection = new ReliableNpgsqlConnection(npgsqlConn, policy);
          Instance.ConnectionString = connection.ConnectionString;
        }
        SysDefs.ReLoad();
      }
      return (Instance._slSysDefs.Count > 0);
    }

    public static void ReLoad()
    {
      ((ISysDefs)Instance).ReLoad();
    }

    void ISysDefs.ReLoad()
    {
      // Needs either a stored connection or a connection string.
      if (String.IsNullOrEmpty(ConnectionString) && Connection == null)
        throw new ApplicationException("ConnectionString not set");

      var myConnection = Connection ?? new ReliableNpgsqlConnection(ConnectionString, new DatabaseRetryPolicy(4, 5));
      if (myConnection.State == System.Data.ConnectionState.Closed)
        myConnection.Open();

      var myCommand = myConnection.CreateDbCommand("SELECT * FROM \"SysDefs\"");
      NpgsqlDataReader reader = myCommand.ExecuteReader();
      // The cache is replaced only when the table has rows, so an empty table leaves the previous
      // mapping in place; a repeated SystemId makes SortedList.Add throw.
      if (reader.HasRows)
      {
        _slSysDefs = new SortedList<int, int>();
        int sysIdOrdinal = reader.GetOrdinal("SystemId");
        int resIdOrdinal = reader.GetOrdinal("MetaId");
        while (reader.Read())
        {
          var sysId = reader.GetInt32(sysIdOrdinal);
          var resId = reader.GetInt32(resIdOrdinal);
          _slSysDefs.Add(sysId, resId);
        }
      }
      reader.Close();
      myCommand.Dispose();
      // Only the temporary connection is closed; a stored Connection stays open for later calls.
      if (Connection == null)
        myConnection.Close();
    }

    #endregion

    #region Private

    /// <summary>
    /// Keeps the singleton's constructor private; it starts with an empty cache and no connection.
    /// </summary>
    [Obsolete("Not to be used")]
    private SysDefs() {
      _slSysDefs = new SortedList<int, int>();
    }

    private SortedList<int, int> _slSysDefs;

    private ReliableNpgsqlConnection Connection { get; set; }

    private string ConnectionString { get; set; }

    private SysDefs(string connectionString)
    {
      _slSysDefs = new SortedList<int, int>();
      ConnectionString = connectionString;
      var policy = new DatabaseRetryPolicy(4, 5);
      Connection = new ReliableNpgsqlConnection(connectionString, policy);
      Connection.Open();
    }

    private SysDefs(NpgsqlConnection connection)
    {
      _slSysDefs = new SortedList<int, int>();
      ConnectionString = connection.ConnectionString;
      var policy = new DatabaseRetryPolicy(4, 5);
      Connection = new ReliableNpgsqlConnection(connection, policy);
      if (connection.State == System.Data.ConnectionState.Closed)
        Connection.Open();
    }

    private SysDefs(ReliableNpgsqlConnection connection)
    {
      _slSysDefs = new SortedList<int, int>();
      ConnectionString = connection.ConnectionString;
      Connection = connection;
      if (connection.State == System.Data.ConnectionState.Closed)
        Connection.Open();
    }

    public static SysDefs CreateSysDefs(ReliableNpgsqlConnection connection)
    {
      // Returns a new instance, not Instance; its cache stays empty until ISysDefs.Load or ReLoad
      // runs on it.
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

    public static void SetConnectionString(string connectionString)
    {
      Instance.ConnectionString = connectionString;
      // An existing connection is closed and replaced by one on the new string; without one, only
      // the string is stored and ReLoad later opens a temporary connection. The cache is not
      // cleared.
      if (Instance.Connection != null)
      {
        Instance.Connection.Close();
        var policy = new DatabaseRetryPolicy(4, 5);
        Instance.Connection = new ReliableNpgsqlConnection(connectionString, policy);
        Instance.Connection.Open();
      }
    }


    #endregion
  }
}
