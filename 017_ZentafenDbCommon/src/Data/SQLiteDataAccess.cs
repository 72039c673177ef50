using System.Data;
using System.Data.SQLite;

namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// A connection to one SQLite file (metadata templates, mesh stores, settings stores).
    /// </summary>
    public class SQLiteDataAccess : IDisposable
    {
        private bool _ownsConnection;

        /// <summary>
        /// Opens the file; a missing file is created unless readOnly is set.
        /// </summary>
        public SQLiteDataAccess(string fileName, bool readOnly = false)
        {
            var builder = new SQLiteConnectionStringBuilder { DataSource = fileName, ReadOnly = readOnly, FailIfMissing = readOnly };
            Connection = new SQLiteConnection(builder.ConnectionString);
            Connection.Open();
            _ownsConnection = true;
        }

        /// <summary>
        /// Works on a connection the caller opened and keeps (see ReleaseConnection).
        /// </summary>
        public SQLiteDataAccess(SQLiteConnection connection)
        {
            Connection = connection;
        }

        public SQLiteConnection Connection { get; private set; }

        public SQLiteTransaction Transaction { get; protected set; }

        public void BeginTransaction()
        {
            Transaction = Connection.BeginTransaction();
        }

        public SQLiteCommand CreateCommand(string sql)
        {
            return new SQLiteCommand(sql, Connection, Transaction);
        }

        public int ExecuteSql(string sql)
        {
            using var cmd = CreateCommand(sql);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// The SQL with args put in by string.Format (when any are given); the caller closes the
        /// reader.
        /// </summary>
        public SQLiteDataReader ExecuteReader(string sql, params object[] args)
        {
            return CreateCommand(args.Length > 0 ? string.Format(sql, args) : sql).ExecuteReader();
        }

        public object ExecuteScalar(string sql)
        {
            using var cmd = CreateCommand(sql);
            return cmd.ExecuteScalar();
        }

        /// <summary>
        /// The tables of the file, keyed by upper-case name.
        /// </summary>
        public SortedList<string, string> ListTables()
        {
            var tables = new SortedList<string, string>();
            using var cmd = CreateCommand("SELECT name FROM sqlite_master WHERE type = 'table';");
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                tables[reader.GetString(0).ToUpperInvariant()] = reader.GetString(0);
            }
            return tables;
        }

        public static SQLiteParameter CreateParameter(SQLiteCommand cmd, string name, DbType type, object value)
        {
            var parameter = cmd.Parameters.Add(name, type);
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// Lets go of a connection given by the caller without closing it.
        /// </summary>
        public void ReleaseConnection()
        {
            Connection = null;
        }

        public virtual void Close()
        {
            Transaction?.Dispose();
            Transaction = null;
            if (_ownsConnection)
            {
                Connection?.Close();
                Connection?.Dispose();
            }
            Connection = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
