/*
 * Reads and writes one entry of a GeoPackage's gpkg_contents registry, together with its geometry
 * metadata and the data table behind it. An instance is built either from a gpkg_contents row or
 * from scratch for a new table, and its geometry details are loaded from gpkg_geometry_columns on
 * demand. Writing follows a fixed order: BeginSaveTransaction opens the lazily cached connection
 * and a transaction. SaveGeometryColumnDefinition or CreateTable then run on that transaction's
 * connection, and CommitSaveTransaction upserts the gpkg_contents row before committing. The
 * column list is shared state: AddColumn appends to it, and the CreateTable overloads turn it into
 * both the CREATE TABLE statement and the prepared INSERT command handed to a writer.
 */
using System.Data.SQLite;
using System.Data;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common.Data;
using System.Diagnostics;
using Zentafen.Db.Common;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using System.Globalization;
using Zentafen.Map.GeoPackage.IO;
using NetTopologySuite.IO;
using System.Text;
using MapWinGIS;
using System.Data.Common;

namespace Zentafen.Map.GeoPackage.Entities;


[DebuggerDisplay("Name: {" + nameof(TableName) + "} DataType: {" + nameof(DataType) + "} Srid: {" + nameof(Srid) + "}")]
public class GpkgContent
{
    /// <summary>
    /// Ordered column definitions; CreateTable emits them in this order into CREATE TABLE, the
    /// INSERT column list and the INSERT placeholders.
    /// </summary>
    private List<ContentColumn> _contentColumns;
    /// <summary>
    /// Opened lazily by GetConnection and reused by the save transaction, the R-tree methods and
    /// the spatial reference methods until Close drops it.
    /// </summary>
    private SQLiteConnection? _sqLiteConnection;

    #region Constructors

    /// <summary>
    /// Builds the object from the current row of a gpkg_contents query. NULL text columns become
    /// empty strings, and the extent is set only when all four bounds are present. Geometry details
    /// are not read here, so ZOption and MOption stay Undefined until GetGeometryColumnDefinition
    /// runs.
    /// </summary>
    internal GpkgContent(SQLiteDataReader rdr, string connectionString)
    {
        TableName = rdr.IsDBNull(rdr.GetOrdinal("table_name")) ? string.Empty : rdr.GetString(rdr.GetOrdinal("table_name"));
        DataType = rdr.IsDBNull(rdr.GetOrdinal("data_type")) ? string.Empty : rdr.GetString(rdr.GetOrdinal("data_type"));
        ContentType = DataType.FromText();  
        Identifier = rdr.IsDBNull(rdr.GetOrdinal("identifier")) ? string.Empty : rdr.GetString(rdr.GetOrdinal("identifier"));
        Description = rdr.IsDBNull(rdr.GetOrdinal("description")) ? string.Empty : rdr.GetString(rdr.GetOrdinal("description"));
        var idxLastChange = rdr.GetOrdinal("last_change");
        bool isNull = rdr.IsDBNull(idxLastChange);
        // If the provider cannot turn the stored value into a date, it throws FormatException. The
        // text is then read again and parsed with the current culture, falling back to
        // DateTime.MinValue, so an unreadable timestamp never stops loading.
        try
        {
            LastChange = isNull ? DateTime.MinValue : rdr.GetDateTime(idxLastChange);
        }
        catch (FormatException)
        {
            string strVal = rdr.GetString(idxLastChange);
            LastChange = DateTime.TryParse(strVal, CultureInfo.CurrentCulture, out DateTime result) ? result : DateTime.MinValue;
        }
        var idxMinx = rdr.GetOrdinal("min_x");
        var idxMaxx = rdr.GetOrdinal("max_x");
        var idxMiny = rdr.GetOrdinal("min_y");
        var idxMaxy = rdr.GetOrdinal("max_y");
        if (!rdr.IsDBNull(idxMinx) && !rdr.IsDBNull(idxMaxx) && !rdr.IsDBNull(idxMiny) && !rdr.IsDBNull(idxMaxy))
        {
            // NetTopologySuite's Envelope takes x1, x2, y1, y2, hence min_x, max_x, min_y, max_y
            // in that order rather than the gpkg_contents column order.
            Extent = new Envelope(rdr.GetDouble(idxMinx), rdr.GetDouble(idxMaxx), rdr.GetDouble(idxMiny), rdr.GetDouble(idxMaxy));
        }
        Srid = rdr.GetInt32(rdr.GetOrdinal("srs_id"));
        ConnectionString = connectionString;
        ZOption = GpkgOrdinateOption.Undefined;
        MOption = GpkgOrdinateOption.Undefined;
        _contentColumns = [];
    }

    /// <summary>
    /// Creates an entry for a new table. The given name is cleaned into TableName while the raw
    /// name is kept as Identifier, and LastChange is the creation time. Feature content starts with
    /// an object-id column, so user columns added later follow it.
    /// </summary>
    public GpkgContent(string name, ContentType contentType, string connectionString)
    {
        TableName = MapUtils.CleanName(name, true);
        if (TableName.Contains('='))
        {
            //For investigation
            Kernel32.DebugLog(TableName);
        }
        Identifier = name;
        DataType = contentType.ToText();
        ContentType = contentType;
        LastChange = DateTime.Now;
        // Spatial content defaults to SRID 3006 and attribute tables to 0;
        // SaveGeometryColumnDefinition overwrites this with the SRID its caller passes.
        Srid = contentType != ContentType.Attributes ? 3006 : 0;
        ConnectionString = connectionString;
        ZOption = GpkgOrdinateOption.Undefined;
        MOption = GpkgOrdinateOption.Undefined;
        _contentColumns = [];
        if (contentType == ContentType.Features)
        {
            _contentColumns.Add(ContentColumn.MakeObjectIdColumn());
        }
    }

    #endregion

    #region Public Properties

    public string TableName { get; }

    public ContentType ContentType { get; }

    public string DataType { get; }

    public string Identifier { get; } = null!;

    public string Description { get; internal set; } = null!;

    /// <summary>
    /// SaveGpkgContent writes a null or IsNull extent as four NULL bounds.
    /// </summary>
    public Envelope? Extent { get; set; }

    public DateTime LastChange { get; }

    public int Srid { get; set; }

    #endregion

    #region Internal or Private Properties

    internal string ConnectionString { get; private set; }

    /// <summary>
    /// Set by GetGeometryColumnDefinition or SaveGeometryColumnDefinition; LoadGeometryColumnInfo
    /// uses its emptiness to decide whether to query the database.
    /// </summary>
    internal string? GeometryColumn { get; private set; }

    /// <summary>
    /// Zero-based position of the geometry parameter in the INSERT command built by the
    /// FeatureWriter CreateTable overloads.
    /// </summary>
    internal int IdxGeometryColumn { get; private set; }

    /// <summary>
    /// Integer view of OgcGeometryType. Enum casts don't validate, so a value such as the 0 used
    /// for GEOMETRY passes through unchanged.
    /// </summary>
    public int GeometryType
    {
        get => (int)OgcGeometryType;
        set => OgcGeometryType = (OgcGeometryType)value;
    }

    public OgcGeometryType OgcGeometryType { get; internal set; }

    #endregion
    #region Public Methods

    /// <summary>
    /// Logs whether the cached connection exists and, if so, its state; it never opens one.
    /// </summary>
    public void DumpConnectionInfo()
    {
        if (_sqLiteConnection == null)
        {
            Kernel32.DebugLog($"GpkgContent({TableName}) _sqLiteConnection is null");
            return;
        }
        Kernel32.DebugLog($"GpkgContent({TableName}) _sqLiteConnection.State: {_sqLiteConnection!.State}");
    }

    /// <summary>
    /// Opens a connection on first use and returns the same instance afterwards, so the save
    /// transaction and the R-tree commands share one connection.
    /// </summary>
    internal SQLiteConnection GetConnection()
    {
        if (_sqLiteConnection is null)
        {
            _sqLiteConnection = new(ConnectionString);
            _sqLiteConnection.Open();
        }
        return _sqLiteConnection;
    }

    /// <summary>
    /// Set by BeginSaveTransaction and cleared by CommitSaveTransaction.
    /// SaveGeometryColumnDefinition, the CreateTable overloads and SaveGpkgContent take their
    /// connection from it, so they need an open save transaction.
    /// </summary>
    internal SQLiteTransaction SQLiteTransaction { get; private set; } = null!;

    internal GpkgOrdinateOption ZOption { get; private set; }

    internal GpkgOrdinateOption MOption { get; private set; }

    /// <summary>
    /// Returns the live list, not a copy, so changes callers make affect the tables CreateTable
    /// builds.
    /// </summary>
    public List<ContentColumn> Columns => _contentColumns;

    /// <summary>
    /// Queries gpkg_geometry_columns only while no geometry column is known, so repeated calls cost
    /// one lookup.
    /// </summary>
    public void LoadGeometryColumnInfo()
    {
        if (string.IsNullOrWhiteSpace(GeometryColumn))
        {
            GetGeometryColumnDefinition();
        }
    }

    /// <summary>
    /// Closes and drops the cached connection and clears ConnectionString. Any save transaction
    /// lives on this connection, so CommitSaveTransaction belongs before this call.
    /// </summary>
    public void Close()
    {
        _sqLiteConnection?.Close();
        _sqLiteConnection = null;
        ConnectionString = "";
    }

    /// <summary>
    /// Uses its own short-lived connection rather than the cached one, so an open save transaction
    /// is not involved. It throws GeoPackageException when the table has no row, and it reads only
    /// the first row.
    /// </summary>
    internal void GetGeometryColumnDefinition()
    {
        using var connection = new SQLiteConnection(ConnectionString).OpenAndReturn();
        SQLiteCommand cmd = new("SELECT * FROM \"gpkg_geometry_columns\" WHERE \"table_name\" = ?;", connection);
        cmd.Parameters.AddWithValue(null, TableName);
        SQLiteDataReader rdr = cmd.ExecuteReader(CommandBehavior.SingleRow);
        if (!rdr.HasRows)
        {
            throw new GeoPackageException("No geometry column defined for '" + TableName + "'");
        }
        rdr.Read();
        GeometryColumn = rdr.GetString(rdr.GetOrdinal("column_name"));
        GeometryType = GetGeometryType(rdr.GetString(rdr.GetOrdinal("geometry_type_name")));
        // The stored z and m flags are shifted by one before the cast, so stored 0, 1 and 2 become
        // enum values 1, 2 and 3.
        ZOption = (GpkgOrdinateOption)(rdr.GetByte(rdr.GetOrdinal("z")) + 1);
        MOption = (GpkgOrdinateOption)(rdr.GetByte(rdr.GetOrdinal("m")) + 1);
        rdr.Close();
        cmd.Dispose();
        return;
    }

    /// <summary>
    /// Records the geometry metadata on this object, then upserts the gpkg_geometry_columns row:
    /// UPDATE when a row for this table exists, INSERT otherwise. It needs an open save
    /// transaction. Any exception, including one from a missing transaction, is logged and
    /// swallowed, so the caller sees no failure.
    /// </summary>
    public void SaveGeometryColumnDefinition(int geometryType, string geometryColumn, int srid, bool haveZ, bool haveM)
    {
        try
        {
            GeometryType = geometryType;
            GeometryColumn = geometryColumn;
            Srid = srid;
            var cmd = new SQLiteCommand(SQLiteTransaction.Connection);
            var haveGeometryColumnDef = SQLiteTransaction.Connection.HaveGeometryColumnDef(this);
            // Parameters are positional, so both statements list table_name last. The INSERT
            // column order mirrors the UPDATE, which lets the same six CreateParameter calls, in
            // this exact order, fit either text.
            cmd.CommandText = haveGeometryColumnDef
                ? "UPDATE gpkg_geometry_columns SET column_name = ?, geometry_type_name = ?, srs_id = ?, z = ?, m = ? WHERE table_name = ?;"
                : "INSERT INTO gpkg_geometry_columns (column_name, geometry_type_name, srs_id, z, m, table_name) VALUES(?, ?, ?, ?, ?, ?);";
            cmd.CreateParameter("prmColumnName", DbType.String, GeometryColumn);
            // The stored name is the enum member's name, such as Point or MultiPolygon;
            // GetGeometryType upper-cases on reading, so this mixed case round-trips.
            cmd.CreateParameter("prmGeometryTypeName", DbType.String, ((OgcGeometryType)GeometryType).ToString());
            cmd.CreateParameter("prmSrid", DbType.Int32, (object)Srid);
            cmd.CreateParameter("prmZ", DbType.Int32, (object)(haveZ ? 1 : 0));
            cmd.CreateParameter("prmM", DbType.Int32, (object)(haveM ? 1 : 0));
            cmd.CreateParameter("prmTableName", DbType.String, TableName);
            cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Creates the R-tree virtual table, passing TableName and GeometryColumn for its {0} and {1}
    /// placeholders, then registers it in gpkg_extensions. Both statements run on the cached
    /// connection. Example: table roads with geometry column geom gives rtree_roads_geom.
    /// </summary>
    public void BuildRTreeIndexTable()
    {
        string sqlCreate = "CREATE VIRTUAL TABLE [rtree_{0}_{1}] USING rtree(id, minx, maxx, miny, maxy)";
        SQLiteConnectionExtension.ExecuteNonQuery(GetConnection(), sqlCreate, TableName, GeometryColumn);
        // The two positional values fill table_name and column_name; the remaining three extension
        // columns are fixed literals.
        string sqlInsert = "INSERT INTO gpkg_extensions VALUES(?, ?, 'gpkg_rtree_index', 'GeoPackage 1.0 Specification Annex L', 'write-only')";
        using var cmd = new SQLiteCommand(sqlInsert, GetConnection());
        cmd.CreateParameter("prmTableName", DbType.String, TableName);
        cmd.CreateParameter("prmColumnName", DbType.String, GeometryColumn ?? string.Empty);
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Works like the overload above, but the caller names the virtual table. The gpkg_extensions
    /// row still records TableName and GeometryColumn, not idxTableName.
    /// </summary>
    public void BuildRTreeIndexTable(string idxTableName)
    {
        string sqlCreate = "CREATE VIRTUAL TABLE [{0}] USING rtree(id, minx, maxx, miny, maxy)";
        SQLiteConnectionExtension.ExecuteNonQuery(GetConnection(), sqlCreate, idxTableName);
        string sqlInsert = "INSERT INTO gpkg_extensions VALUES(?, ?, 'gpkg_rtree_index', 'GeoPackage 1.0 Specification Annex L', 'write-only')";
        using var cmd = new SQLiteCommand(sqlInsert, GetConnection());
        cmd.CreateParameter("prmTableName", DbType.String, TableName);
        cmd.CreateParameter("prmColumnName", DbType.String, GeometryColumn ?? string.Empty);
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The reader receives this object itself, so it sees the current connection string, columns
    /// and geometry metadata.
    /// </summary>
    public FeatureReader ExecuteFeatureReader()
    {
        return new FeatureReader(this);
    }

    public TableReader ExecuteTableReader()
    {
        return new TableReader(this);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Maps a geometry_type_name to the integer kept in GeometryType, ignoring case. GEOMETRY maps
    /// to 0, and any name not listed throws NotSupportedException.
    /// </summary>
    private static int GetGeometryType(string geometryTypeName)
    {
        return geometryTypeName.ToUpperInvariant() switch
        {
            "GEOMETRY" => 0,
            "POINT" => (int)OgcGeometryType.Point,
            "LINESTRING" => (int)OgcGeometryType.LineString,
            "POLYGON" => (int)OgcGeometryType.Polygon,
            "MULTIPOINT" => (int)OgcGeometryType.MultiPoint,
            "MULTILINESTRING" => (int)OgcGeometryType.MultiLineString,
            "MULTIPOLYGON" => (int)OgcGeometryType.MultiPolygon,
            "GEOMETRYCOLLECTION" => (int)OgcGeometryType.GeometryCollection,
            _ => throw new NotSupportedException("Geometry type '" + geometryTypeName + " is not supported'"),
        };
    }

    /// <summary>
    /// Upserts the gpkg_contents row for the given entry on the save transaction's connection. The
    /// ten positional parameters are added in the SQL's column order, with table_name last in both
    /// statements.
    /// </summary>
    private void SaveGpkgContent(GpkgContent gpkgContent)
    {
        var conn = SQLiteTransaction.Connection;
        var cmd = new SQLiteCommand(conn);
        var haveGpkgContent = conn.HaveGpkgContent(gpkgContent);
        string sql = haveGpkgContent
                        ? "UPDATE gpkg_contents SET data_type = ?, identifier = ?, description = ?, last_change = ?, srs_id = ?, min_x = ?, min_y = ?, max_x = ?, max_y = ? WHERE table_name = ?;"
                        : "INSERT INTO gpkg_contents (data_type, identifier, description, last_change, srs_id, min_x, min_y, max_x, max_y, table_name) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";
        cmd.CommandText = sql;
        cmd.CreateParameter("prmDataType", DbType.String, gpkgContent.DataType);
        cmd.CreateParameter("prmIdentifier", DbType.String, gpkgContent.Identifier);
        cmd.CreateParameter("prmDescription", DbType.String, gpkgContent.Description);
        cmd.CreateParameter("prmLastChange", DbType.String, gpkgContent.LastChange);
        cmd.CreateParameter("prmSrid", DbType.Int32, (object)gpkgContent.Srid);
        // Bounds are written only as a full set or as four NULLs, matching the reading
        // constructor, which sets Extent only when all four are non-null.
        if (Extent == null || Extent.IsNull)
        {
            cmd.CreateParameter("prmMinx", DbType.Double, null);
            cmd.CreateParameter("prmMiny", DbType.Double, null);
            cmd.CreateParameter("prmMaxx", DbType.Double, null);
            cmd.CreateParameter("prmMaxy", DbType.Double, null);
        }
        else
        {
            // The order min_x, min_y, max_x, max_y follows the SQL column lists, not the Envelope
            // constructor order.
            cmd.CreateParameter("prmMinx", DbType.Double, Extent.MinX);
            cmd.CreateParameter("prmMiny", DbType.Double, Extent.MinY);
            cmd.CreateParameter("prmMaxx", DbType.Double, Extent.MaxX);
            cmd.CreateParameter("prmMaxy", DbType.Double, Extent.MaxY);
        }
        cmd.CreateParameter("prmTableName", DbType.String, gpkgContent.TableName);
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Opens the cached connection if needed and starts the transaction that all save steps use;
    /// call this before CreateTable or SaveGeometryColumnDefinition.
    /// </summary>
    internal void BeginSaveTransaction()
    {
        SQLiteTransaction = GetConnection().BeginTransaction();
    }

    /// <summary>
    /// Writes the gpkg_contents row inside the transaction before committing, so the new table and
    /// its registry entry commit together. Without a transaction nothing is written, and clearing
    /// the property afterwards makes a second call do nothing.
    /// </summary>
    internal void CommitSaveTransaction()
    {
        if (SQLiteTransaction != null)
        {
            SaveGpkgContent(this);
        }
        SQLiteTransaction?.Commit();
        SQLiteTransaction?.Dispose();
        SQLiteTransaction = null!;
    }

    /// <summary>
    /// Appends a column and returns its zero-based index in Columns. For a feature entry made by
    /// the public constructor, the object-id column sits at 0, so the first added column gets index
    /// 1.
    /// </summary>
    public int AddColumn(string columnName, DbType dbType, int? maxLength = null)
    {
        _contentColumns ??= [ContentColumn.MakeObjectIdColumn()];
        var column = maxLength == null ? new ContentColumn(columnName, dbType) : new ContentColumn(columnName, dbType, maxLength.Value);
        _contentColumns.Add(column);
        return _contentColumns.Count - 1;
    }

    /// <summary>
    /// Saves the geometry column definition, then builds CREATE TABLE and a prepared INSERT from
    /// Columns plus an appended geometry column. It creates the table on the transaction's
    /// connection and returns a FeatureWriter bound to that INSERT. It needs an open save
    /// transaction, and errors are logged and rethrown.
    /// </summary>
    public FeatureWriter CreateTable(WKBWriter wkbWriter, OgcGeometryType geometryType, string geomColumn, int srid)
    {
        try
        {
            // Z and M support come from the ordinates the WKB writer handles: XYZ gives haveZ true
            // and haveM false, and XYZM gives both.
            var haveZ = wkbWriter.HandleOrdinates is Ordinates.Z or Ordinates.XYZ or Ordinates.XYZM;
            var haveM = wkbWriter.HandleOrdinates is Ordinates.M or Ordinates.XYM or Ordinates.XYZM;
            SaveGeometryColumnDefinition((int)geometryType, geomColumn, srid, haveZ, haveM);
            StringBuilder sbSql = new();
            sbSql.Append($"CREATE TABLE [{TableName}] (");
            StringBuilder sbCol = new();
            StringBuilder vals = new();
            var cmd = new SQLiteCommand("", SQLiteTransaction.Connection);
            bool isFirst = true;
            var oidColumn = _contentColumns.FirstOrDefault(col => col.IsOid);
            // Renames the object-id column for as long as any other column has the same name,
            // compared case-insensitively. Example: object-id fid next to a user column FID
            // becomes OID; if a user column oid also exists, the next pass gives OID0, then OID1
            // and so on until the name is unique.
            if (oidColumn != null)
            {
                int x = 0;
                while (_contentColumns.FirstOrDefault(col => !col.IsOid && String.Compare(col.ColumnName, oidColumn.ColumnName, StringComparison.CurrentCultureIgnoreCase) == 0) != null)
                {
                    if (!oidColumn.ColumnName.StartsWith("OID"))
                    {
                        oidColumn.ColumnName = "OID";
                    }
                    else
                    {
                        oidColumn.ColumnName = $"OID{x++}";
                    }
                }
            }
            // The geometry column is appended to the shared list itself, so it remains in Columns
            // after this call.
            _contentColumns.Add(new ContentColumn(OgcGeometryType));
            // Each column adds its definition to CREATE TABLE, its quoted name to the INSERT
            // column list and one ? placeholder, each joined by a comma and newline. A named
            // parameter is added only for columns that have a DbType.
            foreach (var columnDef in _contentColumns)
            {
                if (!isFirst)
                {
                    sbSql.AppendLine(",");
                    sbCol.AppendLine(",");
                    vals.AppendLine(",");
                }
                sbSql.Append(columnDef.ToDefinition());
                sbCol.Append($"\"{columnDef.ColumnName}\"");
                vals.Append('?');
                isFirst = false;
                if (columnDef.ColumnDbType.HasValue)
                {
                    cmd.Parameters.Add("prm" + columnDef.ColumnName, columnDef.ColumnDbType.Value);
                }
            }
            sbSql.Append(");");
            // The geometry parameter goes after all typed column parameters, and its index is kept
            // so writers can address it.
            IdxGeometryColumn = cmd.Parameters.Count;
            cmd.Parameters.Add("prmGeom", DbType.Binary);
            cmd.CommandText = $"INSERT INTO [{TableName}] ({sbCol}) VALUES({vals});";
            // The INSERT is only prepared here; CREATE TABLE runs now, after the geometry column
            // row was written.
            SQLiteConnectionExtension.ExecuteNonQuery(SQLiteTransaction.Connection, sbSql.ToString());
            return new FeatureWriter(this, cmd, wkbWriter, Ordinates.XY);
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Follows the same steps as the overload above, except that the FeatureWriter also receives
    /// the caller's index table name.
    /// </summary>
    public FeatureWriter CreateTable(WKBWriter wkbWriter, OgcGeometryType geometryType, string geomColumn, int srid, string idxTableName)
    {
        try
        {
            var haveZ = wkbWriter.HandleOrdinates is Ordinates.Z or Ordinates.XYZ or Ordinates.XYZM;
            var haveM = wkbWriter.HandleOrdinates is Ordinates.M or Ordinates.XYM or Ordinates.XYZM;
            SaveGeometryColumnDefinition((int)geometryType, geomColumn, srid, haveZ, haveM);
            StringBuilder sbSql = new();
            sbSql.Append($"CREATE TABLE [{TableName}] (");
            StringBuilder sbCol = new();
            StringBuilder vals = new();
            var cmd = new SQLiteCommand("", SQLiteTransaction.Connection);
            bool isFirst = true;
            _contentColumns.Add(new ContentColumn(OgcGeometryType));
            foreach (var columnDef in _contentColumns)
            {
                if (!isFirst)
                {
                    sbSql.AppendLine(",");
                    sbCol.AppendLine(",");
                    vals.AppendLine(",");
                }
                sbSql.Append(columnDef.ToDefinition());
                // No object-id rename is done here, unlike in the other overloads.
                sbCol.Append($"\"{columnDef.ColumnName}\"");
                vals.Append('?');
                isFirst = false;
                if (columnDef.ColumnDbType.HasValue)
                {
                    cmd.Parameters.Add("prm" + columnDef.ColumnName, columnDef.ColumnDbType.Value);
                }
            }
            sbSql.Append(");");
            IdxGeometryColumn = cmd.Parameters.Count;
            cmd.Parameters.Add("prmGeom", DbType.Binary);
            cmd.CommandText = $"INSERT INTO [{TableName}] ({sbCol}) VALUES({vals});";
            SQLiteConnectionExtension.ExecuteNonQuery(SQLiteTransaction.Connection, sbSql.ToString());
            return new FeatureWriter(this, cmd, wkbWriter, idxTableName, Ordinates.XY);
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Builds an attribute table: no geometry definition is saved and no geometry parameter is
    /// added, so the INSERT carries only the typed column parameters. It returns a TableWriter and
    /// needs an open save transaction.
    /// </summary>
    public TableWriter CreateTable()
    {
        try
        {
            StringBuilder sbSql = new();
            sbSql.Append($"CREATE TABLE [{TableName}] (");
            StringBuilder sbCol = new();
            StringBuilder vals = new();
            var cmd = new SQLiteCommand("", SQLiteTransaction.Connection);
            bool isFirst = true;
            foreach (var columnDef in _contentColumns)
            {
                if (!isFirst)
                {
                    sbSql.AppendLine(",");
                    sbCol.AppendLine(",");
                    vals.AppendLine(",");
                }
                sbSql.Append(columnDef.ToDefinition());
                sbCol.Append($"\"{columnDef.ColumnName}\"");
                vals.Append('?');
                isFirst = false;
                if (columnDef.ColumnDbType.HasValue)
                {
                    cmd.Parameters.Add("prm" + columnDef.ColumnName, columnDef.ColumnDbType.Value);
                }
            }
            sbSql.Append(");");
            cmd.CommandText = $"INSERT INTO [{TableName}] ({sbCol}) VALUES({vals});";
            SQLiteConnectionExtension.ExecuteNonQuery(SQLiteTransaction.Connection, sbSql.ToString());
            return new TableWriter(this, cmd);
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Counts gpkg_spatial_ref_sys rows with the system's SRID and returns true when there is at
    /// least one. It uses the cached connection field directly, so GetConnection must already have
    /// opened it.
    /// </summary>
    public bool SpatialRefSysExist(SpatialSystem spatialSystem)
    {
        var accessor = new SQLiteDataAccess(_sqLiteConnection!);
        var cmd = accessor.CreateCommand("SELECT COUNT(*) FROM gpkg_spatial_ref_sys WHERE srs_id = ?;");
        SQLiteDataAccess.CreateParameter(cmd, "@srid", DbType.Int32, spatialSystem.Srid);
        var count = Convert.ToInt32(cmd.ExecuteScalar());
        accessor.ReleaseConnection();
        return count > 0;
    }
    /// <summary>
    /// Inserts a spatial reference row with positional values in the order name, srid,
    /// organization, organization id, definition and description; the description is empty. Like
    /// the check above, it relies on the already opened cached connection.
    /// </summary>
    public void InsertSpatialRefSys(SpatialSystem spatialSystem)
    {
        var accessor = new SQLiteDataAccess(_sqLiteConnection!);
        var cmd = accessor.CreateCommand("INSERT INTO gpkg_spatial_ref_sys VALUES(?, ?, ?, ?, ?, ?);");
        SQLiteDataAccess.CreateParameter(cmd, "@name", DbType.String, spatialSystem.Name);
        SQLiteDataAccess.CreateParameter(cmd, "@srid", DbType.Int32, spatialSystem.Srid);
        SQLiteDataAccess.CreateParameter(cmd, "@organization", DbType.String, spatialSystem.AuthName);
        SQLiteDataAccess.CreateParameter(cmd, "@organization_id", DbType.Int32, spatialSystem.AuthSrid);
        SQLiteDataAccess.CreateParameter(cmd, "@srtext", DbType.String, spatialSystem.SrText);
        SQLiteDataAccess.CreateParameter(cmd, "@description", DbType.String, "");
        cmd.ExecuteNonQuery();
        accessor.ReleaseConnection();
    }

    /// <summary>
    /// Registers a MapWinGIS projection with the fixed srid 1, organization Custom and organization
    /// id 1, using the projection's ExportToEsri text as the definition.
    /// </summary>
    public void InsertSpatialRefSys(IGeoProjection geoProjection)
    {
        var accessor = new SQLiteDataAccess(_sqLiteConnection!);
        var cmd = accessor.CreateCommand("INSERT INTO gpkg_spatial_ref_sys VALUES(?, ?, ?, ?, ?, ?);");
        SQLiteDataAccess.CreateParameter(cmd, "@name", DbType.String, geoProjection.Name);
        SQLiteDataAccess.CreateParameter(cmd, "@srid", DbType.Int32, 1);
        SQLiteDataAccess.CreateParameter(cmd, "@organization", DbType.String, "Custom");
        SQLiteDataAccess.CreateParameter(cmd, "@organization_id", DbType.Int32, 1);
        SQLiteDataAccess.CreateParameter(cmd, "@srtext", DbType.String, geoProjection.ExportToEsri());
        SQLiteDataAccess.CreateParameter(cmd, "@description", DbType.String, "");
        cmd.ExecuteNonQuery();
        accessor.ReleaseConnection();

    }
    #endregion
}
