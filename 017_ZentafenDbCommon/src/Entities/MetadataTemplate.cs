/*
 * Reads a template file's Config name/value pairs into read-only properties, and later reads its
 * SQL scripts and copies its metadata tables into a DbManager. Each call opens and closes its own
 * read-only connection, so nothing is held between calls. Missing or unparseable config values
 * fall back to defaults.
 */
using System.Data.SQLite;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// A metadata template (.db3, SQLite) as DbManager.ExportMetadataTemplate writes it: the
    /// metadata tables, the SQL that builds a site database and the template's details.
    /// </summary>
    public class MetadataTemplate
    {
        public MetadataTemplate(string fileName)
        {
            FileName = fileName;
            // Read-only also sets FailIfMissing, so a missing file throws instead of being created
            // empty.
            using var access = new SQLiteDataAccess(fileName, true);
            // Keys ignore case, so rows named "name" and "Name" fill the same entry and the last
            // one read wins.
            var config = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var cmd = access.CreateCommand("SELECT Name, Value FROM Config;"))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    config[reader.GetString(0)] = reader.IsDBNull(1) ? null : reader.GetString(1);
                }
            }
            Name = config.GetValueOrDefault("Name");
            Description = config.GetValueOrDefault("Description");
            CreatedBy = config.GetValueOrDefault("CreatedBy");
            // A missing or non-numeric value gives 0; "2" gives 2.
            ModelVersion = int.TryParse(config.GetValueOrDefault("ModelVersion"), out var version) ? version : 0;
            // A missing or unknown language name falls back to English.
            Language = Enum.TryParse(config.GetValueOrDefault("Language"), out MetadataTemplateLanguage language) ? language : MetadataTemplateLanguage.English;
            // Parsed with the invariant culture; failure gives DateTime.MinValue.
            Created = DateTime.TryParse(config.GetValueOrDefault("Created"), System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out var created) ? created : DateTime.MinValue;
        }

        public string FileName { get; }
        public string Name { get; }
        public string Description { get; }
        public DateTime Created { get; }
        public string CreatedBy { get; }
        public MetadataTemplateLanguage Language { get; }
        public int ModelVersion { get; }

        /// <summary>
        /// Opens the template's metadata tables for reading (through DbCache).
        /// </summary>
        public MetaDbFacade GetDbFacade() => new MetaDbFacade(FileName);

        public string ReadCreateTablesSql() => ReadSql("CreateTables");
        public string ReadCreatePrimaryKeysSql() => ReadSql("CreatePrimaryKeys");
        public string ReadCreateIndexesSql() => ReadSql("CreateIndexes");
        public string ReadConstraintsSql() => ReadSql("CreateConstraints");
        public string ReadCreateFunctionsSql() => ReadSql("CreateFunctions");

        /// <summary>
        /// Writes the template's metadata tables into the manager's database.
        /// </summary>
        public void ReadMetaTables(DbManager dbManager)
        {
            using var access = new SQLiteDataAccess(FileName, true);
            // A SortedList runs the writers in the sorted order of the table names (AlternativeDef
            // first), not in the order listed, so no writer may depend on another having run.
            var writers = new SortedList<string, Func<System.Data.IDataReader, int>>
            {
                { "SysDefs", dbManager.WriteSysDefsTable },
                { "VersionReference", dbManager.WriteVersionReferenceTable },
                { "Definition", dbManager.WriteDefinitionTable },
                { "AttributeDef", dbManager.WriteAttributeDefTable },
                { "InfoGroupDef", dbManager.WriteInfoGroupDefTable },
                { "ObjectDef", dbManager.WriteObjectDefTable },
                { "ClassDef", dbManager.WriteClassDefTable },
                { "SubClassDef", dbManager.WriteSubClassDefTable },
                { "AttributeMember", dbManager.WriteAttributeMemberTable },
                { "AlternativeDef", dbManager.WriteAlternativeDefTable },
                { "AlternativeMember", dbManager.WriteAlternativeMemberTable },
                { "GeoObjectDef", dbManager.WriteGeoObjectDefTable },
                { "GeoObjectRule", dbManager.WriteGeoObjectRuleTable },
                { "SymbolDef", dbManager.WriteSymbolDefTable },
                { "RelationTypeDef", dbManager.WriteRelationTypeDefTable },
                { "RelationDef", dbManager.WriteRelationDefTable },
                { "RelationRule", dbManager.WriteRelationRuleTable }
            };
            foreach (var writer in writers)
            {
                // A table missing from the file makes ExecuteReader throw, stopping the remaining
                // writes while those already done stay written.
                using var cmd = access.CreateCommand($"SELECT * FROM \"{writer.Key}\";");
                using var reader = cmd.ExecuteReader();
                // The writer must read the rows before the reader is disposed; its int result is
                // ignored.
                writer.Value(reader);
            }
        }

        /// <summary>
        /// True for a SQLite file written as a template of the current model (ModelVersion 2).
        /// </summary>
        public static bool IsMetadataTemplateFile(string fileName)
        {
            // Any failure, such as a missing file, a non-SQLite file or no Config table, gives
            // false.
            try
            {
                using var access = new SQLiteDataAccess(fileName, true);
                // Compared as text: a missing row gives null, which Convert.ToString turns into an
                // empty string and so false.
                return Convert.ToString(access.ExecuteScalar("SELECT Value FROM Config WHERE Name = 'ModelVersion';")) == "2";
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override string ToString() => $"Name: {Name}, FileName: {FileName}";

        private string ReadSql(string name)
        {
            using var access = new SQLiteDataAccess(FileName, true);
            using var cmd = access.CreateCommand("SELECT Sql FROM SqlCommands WHERE Name = ?;");
            SQLiteDataAccess.CreateParameter(cmd, "@Name", System.Data.DbType.String, name);
            // A name with no row gives null from ExecuteScalar, which Convert.ToString turns into
            // an empty string.
            return Convert.ToString(cmd.ExecuteScalar());
        }
    }
}
