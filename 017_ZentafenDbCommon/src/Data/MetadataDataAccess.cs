using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// Writes a metadata template (.db3): the metadata tables of a site database, the SQL that
    /// builds a site database (SqlCommands) and the template's details (Config).
    /// </summary>
    public class MetadataDataAccess : SQLiteDataAccess
    {
        /// <summary>
        /// The tables a template carries, each read back by DbManager.Write...Table.
        /// </summary>
        public static readonly string[] MetadataTables =
        {
            "SysDefs", "VersionReference", "Definition", "AttributeDef", "InfoGroupDef", "ObjectDef", "ClassDef",
            "SubClassDef", "AttributeMember", "AlternativeDef", "AlternativeMember", "GeoObjectDef", "GeoObjectRule",
            "SymbolDef", "RelationTypeDef", "RelationDef", "RelationRule"
        };

        public MetadataDataAccess(string fileName, bool readOnly = false) : base(fileName, readOnly)
        {
        }

        /// <summary>
        /// The text encoding of a new file, as PRAGMA encoding takes it (e.g. "UTF-8" in quotes).
        /// </summary>
        public string Encoding { get; set; }

        public void CreateTables()
        {
            if (!string.IsNullOrEmpty(Encoding))
            {
                ExecuteSql($"PRAGMA encoding = {Encoding};");
            }
            ExecuteSql("CREATE TABLE IF NOT EXISTS Config (Name TEXT PRIMARY KEY, Value TEXT);");
            ExecuteSql("CREATE TABLE IF NOT EXISTS SqlCommands (Name TEXT PRIMARY KEY, Sql TEXT);");
        }

        /// <summary>
        /// Copies every metadata table of the manager's database into a table of the same name and
        /// columns. Booleans are kept as 0/1, as DbManager reads them back.
        /// </summary>
        public void ExportMetadataTables(DbManagerBase dbManager)
        {
            BeginTransaction();
            foreach (string table in MetadataTables)
            {
                using var reader = dbManager.ExecuteReader("SELECT * FROM \"{0}\";", table);
                var columns = Enumerable.Range(0, reader.FieldCount).Select(i => "\"" + reader.GetName(i) + "\"").ToList();
                var types = Enumerable.Range(0, reader.FieldCount).Select(i => SqliteType(reader.GetFieldType(i)));
                ExecuteSql($"CREATE TABLE \"{table}\" ({string.Join(", ", columns.Zip(types, (c, t) => c + " " + t))});");
                using var insert = CreateCommand($"INSERT INTO \"{table}\" ({string.Join(", ", columns)}) VALUES ({string.Join(", ", columns.Select(_ => "?"))});");
                var parameters = columns.Select(_ => new SQLiteParameter()).ToList();
                insert.Parameters.AddRange(parameters.ToArray());
                while (reader.Read())
                {
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        object value = reader.GetValue(i);
                        parameters[i].Value = value is bool b ? (b ? 1 : 0) : value;
                    }
                    insert.ExecuteNonQuery();
                }
            }
            Transaction.Commit();
            Transaction = null;
        }

        public void AddSqlCommands(SortedList<string, string> sqlCommands)
        {
            foreach (var item in sqlCommands)
            {
                using var cmd = CreateCommand("INSERT OR REPLACE INTO SqlCommands (Name, Sql) VALUES (?, ?);");
                CreateParameter(cmd, "@Name", DbType.String, item.Key);
                CreateParameter(cmd, "@Sql", DbType.String, item.Value);
                cmd.ExecuteNonQuery();
            }
        }

        public void SetValue(string name, object value)
        {
            using var cmd = CreateCommand("INSERT OR REPLACE INTO Config (Name, Value) VALUES (?, ?);");
            CreateParameter(cmd, "@Name", DbType.String, name);
            CreateParameter(cmd, "@Value", DbType.String, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            cmd.ExecuteNonQuery();
        }

        private static string SqliteType(Type type)
        {
            if (type == typeof(short)) return "SMALLINT";
            if (type == typeof(int) || type == typeof(bool)) return "INT";
            if (type == typeof(long)) return "INTEGER";
            if (type == typeof(double) || type == typeof(float)) return "DOUBLE";
            return "TEXT";
        }
    }
}
