using Npgsql;

namespace Zentafen.Db.Common.Data;

/// <summary>
/// One row of pg_database as DbManagerBase.ReadDatabases reads it, with its tablespace.
/// </summary>
public class PgDatabase
{
    private readonly DbManagerBase _dbManager;

    public PgDatabase(DbManagerBase dbManager)
    {
        _dbManager = dbManager;
    }

    public long Oid { get; set; }
    public string Name { get; set; }
    public string Collation { get; set; }
    public string CharacterType { get; set; }
    public bool IsTemplate { get; set; }
    public PgTableSpace TableSpace { get; set; }

    /// <summary>
    /// The server login of the manager that listed this database, pointed at this database.
    /// </summary>
    public string GetPgConnectionString(string applicationName)
    {
        var builder = new NpgsqlConnectionStringBuilder(_dbManager.GetConnectionString())
        {
            Database = Name,
            ApplicationName = applicationName
        };
        return builder.ConnectionString;
    }

    public override string ToString() => Name;
}

/// <summary>
/// One row of pg_tablespace.
/// </summary>
public class PgTableSpace
{
    public long Oid { get; set; }
    public string Name { get; set; }
    public string Location { get; set; }

    /// <summary>
    /// The site folder of a tablespace made in its System/Database folder (DbManagerBase.CreateFolderTree);
    /// null for a tablespace without a folder of its own (pg_default).
    /// </summary>
    public string GetSiteLocation() => string.IsNullOrEmpty(Location) ? null : System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Location.TrimEnd('/', '\\')));
}

/// <summary>
/// One table of information_schema.tables as DbManagerBase.ListTables reads it.
/// </summary>
public class PgTable
{
    public PgTable(DbManagerBase dbManager, string name)
    {
        Name = name;
    }

    public string Name { get; set; }
    public string Schema { get; set; }
}
