using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Npgsql;
using Zentafen.SystemUtils;

namespace Zentafen.Db.Common
{
    /// <summary>
    /// The .idf file in a site folder: which server and database hold the site, and the account
    /// the programs log in with. The site's folders (File data, Import, Export, System\Database)
    /// lie beside it.
    /// </summary>
    [XmlRoot("IdfFile", IsNullable = false)]
    [Serializable]
    public class IdfFile
    {
        public const string Extension = ".idf";

        public IdfFile()
        {
        }

        /// <summary>
        /// Reads the file; throws when it cannot be read.
        /// </summary>
        public IdfFile(string fileName)
        {
            var idf = Read(fileName);
            Id = idf.Id;
            Name = idf.Name;
            Server = idf.Server;
            Port = idf.Port;
            Database = idf.Database;
            Username = idf.Username;
            Password = idf.Password;
            PostgreSQLVersion = idf.PostgreSQLVersion;
            Version = idf.Version;
            FileName = fileName;
        }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public string FullName => FileName;

        public string Id { get; set; }
        public string Name { get; set; }
        public string Server { get; set; }
        public int Port { get; set; } = 5432;
        public string Database { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string PostgreSQLVersion { get; set; }

        /// <summary>
        /// The software version that last created or updated the database (Revision = build
        /// revision; 0 when unknown).
        /// </summary>
        [XmlIgnore]
        public Version Version { get; set; } = new Version(0, 0, 0, 0);

        [XmlElement("Version")]
        public string VersionText
        {
            get => Version.ToString();
            set => Version = System.Version.TryParse(value, out var v) ? v : new Version(0, 0, 0, 0);
        }

        [XmlIgnore]
        public string SitePath => Path.GetDirectoryName(FileName);
        [XmlIgnore]
        public string FileDataPath => Path.Combine(SitePath, "File data");
        [XmlIgnore]
        public string ImportPath => Path.Combine(SitePath, "Import");
        [XmlIgnore]
        public string ExportPath => Path.Combine(SitePath, "Export");
        [XmlIgnore]
        public string DatabasePath => Path.Combine(SitePath, "System", "Database");
        [XmlIgnore]
        public bool IsDatabaseLocal => Functions.IsLocalComputer(Server);

        /// <summary>
        /// A connection to the site's database. Without a user the file's own account is used;
        /// a local server is reached as localhost.
        /// </summary>
        public string BuildConnectionString(string pgUser = null, string pgPassword = null, string applicationName = null)
        {
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = Functions.GetServerNameForConnection(Server),
                Port = Port,
                Database = Database,
                Username = pgUser ?? Username,
                Password = pgUser == null ? Password : pgPassword,
                PersistSecurityInfo = true
            };
            if (!string.IsNullOrEmpty(applicationName))
            {
                builder.ApplicationName = applicationName;
            }
            return builder.ConnectionString;
        }

        public void UpdateVersion()
        {
            Version = new Version(VersionInfo.MajorIntrasisVersion, VersionInfo.MinorIntrasisVersion, 0, VersionInfo.GitCommitRevision);
        }

        /// <summary>
        /// Writes the file into the folder (keeping its file name, else Database + ".idf") and
        /// points FileName at it.
        /// </summary>
        public void Save(string directory)
        {
            string name = FileName != null ? Path.GetFileName(FileName) : Database + Extension;
            string fileName = Path.Combine(directory, name);
            using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                new XmlSerializer(typeof(IdfFile)).Serialize(writer, this);
            }
            FileName = fileName;
        }

        /// <summary>
        /// The file for a new database, saved in its site folder targetDirectory\dbName.
        /// </summary>
        public static IdfFile CreateAndSave(string targetDirectory, string name, string dbName, string id,
            NpgsqlConnectionStringBuilder connectionStringBuilder, Version postgreSqlVersion)
        {
            var idf = new IdfFile
            {
                Id = id,
                Name = name,
                Database = dbName,
                Server = connectionStringBuilder.Host,
                Port = connectionStringBuilder.Port,
                Username = ZentafenDatabaseUser.Name,
                Password = ZentafenDatabaseUser.Password,
                PostgreSQLVersion = postgreSqlVersion?.ToString()
            };
            idf.UpdateVersion();
            string siteDirectory = Path.Combine(targetDirectory, dbName);
            Directory.CreateDirectory(siteDirectory);
            idf.Save(siteDirectory);
            return idf;
        }

        /// <summary>
        /// The file read, or null when it cannot be read.
        /// </summary>
        public static IdfFile Load(string fileName)
        {
            try
            {
                var idf = Read(fileName);
                idf.FileName = Path.GetFullPath(fileName);
                return idf;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog("IdfFile.Load({0}): {1}", fileName, e.Message);
                return null;
            }
        }

        private static IdfFile Read(string fileName)
        {
            using (var sr = new StreamReader(fileName, Encoding.UTF8))
            {
                XmlReader reader = new XmlTextReader(sr) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                return (IdfFile)new XmlSerializer(typeof(IdfFile)).Deserialize(reader);
            }
        }

        public override string ToString() => $"{Id} {Name} ({Server}:{Port}/{Database})";
    }
}
