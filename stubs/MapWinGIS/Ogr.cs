// Stand-in for the MapWinGIS engine's OGR layers and data sources (GDAL/OGR, which no registry
// serves): a layer reads the rows of a PostgreSQL query (Npgsql with NetTopologySuite), of a
// GeoPackage table (System.Data.SQLite) or the features of a GML file (NetTopologySuite's GML
// reader) into its buffer, the geometry column as shapes and the other columns as the table's
// fields. Nothing is written back to the source; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NetTopologySuite.IO;
using NetTopologySuite.IO.GML2;
using Npgsql;
using Geometry = NetTopologySuite.Geometries.Geometry;

namespace MapWinGIS
{
    public partial class IOgrDatasource
    {
        private string path;
        private readonly List<string> layerNames = new List<string>();

        internal static SQLiteConnection ConnectGeoPackage(string path) =>
            new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path, ReadOnly = true, FailIfMissing = true }.ConnectionString).OpenAndReturn();

        /// <summary>Lists the feature and attribute tables of the GeoPackage; false when it is none.</summary>
        private bool OpenGeoPackage(string path)
        {
            Close();
            try
            {
                using var connection = ConnectGeoPackage(path);
                using var command = new SQLiteCommand("SELECT table_name FROM gpkg_contents WHERE data_type IN ('features', 'attributes') ORDER BY rowid", connection);
                using var reader = command.ExecuteReader();
                while (reader.Read()) layerNames.Add(reader.GetString(0));
                this.path = path;
                GdalLastErrorMsg = "";
                return true;
            }
            catch (Exception ex) { GdalLastErrorMsg = ex.Message; return false; }
        }

        private static bool IsGml(string path) => path?.EndsWith(".gml", StringComparison.OrdinalIgnoreCase) == true;

        /// <summary>Lists the GML file's feature types, in the order they first appear, as its layers
        /// (reading the first to check the file); false when it is none.</summary>
        private bool OpenGml(string path)
        {
            Close();
            var layer = new OgrLayerClass();
            if (!layer.OpenFromFile(path, false)) { GdalLastErrorMsg = layer.GdalLastErrorMsg; return false; }
            layerNames.AddRange(layer.FeatureTypes);
            this.path = path;
            GdalLastErrorMsg = "";
            return true;
        }

        private OgrLayer OpenLayer(string layerName)
        {
            var name = layerNames.FirstOrDefault(n => string.Equals(n, layerName, StringComparison.OrdinalIgnoreCase));
            if (name == null) return null;
            var layer = new OgrLayerClass { Name = name };
            if (IsGml(path) ? layer.OpenFromFile(path, false) : layer.OpenGeoPackageTable(path, name)) return layer;
            GdalLastErrorMsg = layer.GdalLastErrorMsg;
            return null;
        }
    }

    public partial class IOgrLayer
    {
        private Func<Shapefile> source;

        public int LastErrorCode { get; private set; }
        internal IReadOnlyList<string> FeatureTypes { get; private set; } = Array.Empty<string>();

        private bool Load(Func<Shapefile> read)
        {
            if (read == null) return false;
            source = read;
            try { buffer = read(); }
            catch (Exception ex) { GdalLastErrorMsg = ex.Message; LastErrorCode = 1; return false; }
            ActiveShapeType = buffer.ShapefileType;
            GeoProjection = buffer.GeoProjection;
            GdalLastErrorMsg = "";
            LastErrorCode = 0;
            return true;
        }

        /// <summary>Opens a GML file (OGR's GML driver) as the layer of the feature type its Name names (the file's first type when Name is unset).</summary>
        public bool OpenFromFile(string filename, bool forUpdate)
        {
            connectionString = filename ?? "";
            DriverName = "GML";
            return Load(() => ReadGml(connectionString));
        }

        internal bool OpenGeoPackageTable(string path, string table)
        {
            connectionString = path ?? "";
            DriverName = "GPKG";
            return Load(() => ReadGeoPackageTable(path, table));
        }

        // GDAL's "PG:host=h port=5432 dbname=d user=u password=p" as Npgsql takes it.
        private static string ToNpgsql(string connectionString)
        {
            var names = new Dictionary<string, string> { ["dbname"] = "Database", ["user"] = "Username" };
            var builder = new NpgsqlConnectionStringBuilder();
            var text = connectionString.StartsWith("PG:", StringComparison.OrdinalIgnoreCase) ? connectionString.Substring(3) : connectionString;
            foreach (var pair in text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)))
                builder[names.GetValueOrDefault(pair[0], pair[0])] = pair.Length > 1 ? pair[1] : "";
            return builder.ConnectionString;
        }

        private static Shapefile ReadQuery(string connectionString, string sql)
        {
            var dataSourceBuilder = new NpgsqlDataSourceBuilder(ToNpgsql(connectionString));
            dataSourceBuilder.UseNetTopologySuite();
            using var dataSource = dataSourceBuilder.Build();
            using var connection = dataSource.OpenConnection();
            using var command = new NpgsqlCommand(sql, connection);
            using var reader = command.ExecuteReader();
            int geometryColumn = Enumerable.Range(0, reader.FieldCount).FirstOrDefault(c => typeof(Geometry).IsAssignableFrom(reader.GetFieldType(c)), -1);
            var sf = ReadRows(reader, geometryColumn, value => (Geometry)value, _ => true, out int srid);
            if (srid > 0) sf.GeoProjection.ImportFromEPSG(srid);
            return sf;
        }

        private static Shapefile ReadGeoPackageTable(string path, string table)
        {
            using var connection = IOgrDatasource.ConnectGeoPackage(path);
            string geometryColumn = null;
            int srsId = 0;
            using (var command = new SQLiteCommand("SELECT column_name, srs_id FROM gpkg_geometry_columns WHERE table_name = @table", connection))
            {
                command.Parameters.AddWithValue("@table", table);
                using var columns = command.ExecuteReader();
                if (columns.Read()) { geometryColumn = columns.GetString(0); srsId = Convert.ToInt32(columns.GetValue(1)); }
            }
            var quoted = "\"" + table.Replace("\"", "\"\"") + "\"";
            var keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var command = new SQLiteCommand($"PRAGMA table_info({quoted})", connection))
            using (var info = command.ExecuteReader())
                while (info.Read())
                    if (Convert.ToInt32(info["pk"]) > 0) keys.Add((string)info["name"]);
            using var select = new SQLiteCommand($"SELECT * FROM {quoted}", connection);
            using var reader = select.ExecuteReader();
            var geoReader = new GeoPackageGeoReader();
            var sf = ReadRows(reader, geometryColumn == null ? -1 : reader.GetOrdinal(geometryColumn), value => geoReader.Read((byte[])value),
                c => !keys.Contains(reader.GetName(c)), out _);
            if (srsId > 0) sf.GeoProjection.ImportFromEPSG(srsId);
            return sf;
        }

        // The features (the children of the featureMember and featureMembers elements) of the type
        // the layer's Name names, the file's first type (its name when it has none) when Name is
        // unset; FeatureTypes lists the file's types in the order they first appear. A feature's
        // element holding a GML geometry is its shape, its other child elements are fields, integer
        // or real when all their values read so; the srid is the first srsName's EPSG code. GML 3.2
        // has a namespace of its own, and OGR writes its featureMember in the application's namespace.
        private Shapefile ReadGml(string filename)
        {
            var doc = XDocument.Load(filename);
            XNamespace gml = doc.Descendants().Any(e => e.Name.Namespace == "http://www.opengis.net/gml/3.2") ? "http://www.opengis.net/gml/3.2" : "http://www.opengis.net/gml";
            var features = doc.Descendants().Where(e => e.Name.LocalName is "featureMember" or "featureMembers").SelectMany(m => m.Elements()).ToList();
            FeatureTypes = features.Select(f => f.Name.LocalName).DefaultIfEmpty(Path.GetFileNameWithoutExtension(filename)).Distinct().ToList();
            if (string.IsNullOrEmpty(Name)) Name = FeatureTypes[0];
            features = features.Where(f => f.Name.LocalName == Name).ToList();
            // A feature's own gml elements (its boundedBy) are neither its geometry nor a field.
            bool IsGeometry(XElement e) => e.Name.Namespace != gml && e.Elements().Any(g => g.Name.Namespace == gml);
            var names = features.SelectMany(f => f.Elements().Where(e => e.Name.Namespace != gml && !IsGeometry(e)).Select(e => e.Name.LocalName)).Distinct().ToList();
            var table = new DataTable();
            table.Columns.Add("geometry", typeof(object));
            foreach (var name in names)
            {
                var values = features.Select(f => f.Element(f.Name.Namespace + name)?.Value).Where(v => !string.IsNullOrEmpty(v)).ToList();
                table.Columns.Add(name, values.Count == 0 ? typeof(string)
                    : values.All(v => long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)) ? typeof(long)
                    : values.All(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) ? typeof(double) : typeof(string));
            }
            var reader = new GMLReader();
            foreach (var feature in features)
            {
                var geometry = feature.Elements().FirstOrDefault(IsGeometry);
                table.Rows.Add(new object[] { geometry == null ? DBNull.Value : reader.Read(geometry.Elements().First(g => g.Name.Namespace == gml).CreateReader()) }
                    .Concat(names.Select((name, i) => feature.Element(feature.Name.Namespace + name)?.Value is { Length: > 0 } v
                        ? Convert.ChangeType(v, table.Columns[i + 1].DataType, CultureInfo.InvariantCulture) : DBNull.Value)).ToArray());
            }
            var sf = ReadRows(table.CreateDataReader(), 0, value => (Geometry)value, _ => true, out _);
            var srsName = doc.Descendants().Attributes("srsName").Select(a => Regex.Match(a.Value, @"(\d+)$")).FirstOrDefault(m => m.Success);
            if (srsName != null) sf.GeoProjection.ImportFromEPSG(int.Parse(srsName.Value, CultureInfo.InvariantCulture));
            return sf;
        }

        // The rows of the reader as a shapefile: the geometry column (turned into geometries by
        // toGeometry) as shapes, the other columns it takes as fields; srid is the first geometry's.
        private static Shapefile ReadRows(DbDataReader reader, int geometryColumn, Func<object, Geometry> toGeometry, Func<int, bool> isField, out int srid)
        {
            var columns = Enumerable.Range(0, reader.FieldCount).Where(c => c != geometryColumn && isField(c)).ToList();
            var types = columns.Select(c => ToFieldType(reader.GetFieldType(c))).ToList();
            var rows = new List<(Shape shape, object[] values)>();
            srid = 0;
            while (reader.Read())
            {
                var shape = new ShapeClass();
                shape.Create(ShpfileType.SHP_NULLSHAPE);
                if (geometryColumn >= 0 && !reader.IsDBNull(geometryColumn))
                {
                    var geometry = toGeometry(reader.GetValue(geometryColumn));
                    if (srid == 0) srid = geometry.SRID;
                    shape.FromNts(geometry);
                }
                rows.Add((shape, columns.Select((c, i) => reader.IsDBNull(c) ? null : ToFieldValue(reader.GetValue(c), types[i])).ToArray()));
            }
            var sf = new ShapefileClass();
            sf.CreateNew("", rows.Select(r => r.shape.ShapeType).FirstOrDefault(t => t != ShpfileType.SHP_NULLSHAPE));
            for (int i = 0; i < columns.Count; i++)
                sf.EditAddField(reader.GetName(columns[i]), types[i], types[i] == FieldType.DOUBLE_FIELD ? 15 : 0, types[i] switch
                {
                    FieldType.STRING_FIELD => 254,
                    FieldType.DOUBLE_FIELD => 24,
                    _ => 10
                });
            foreach (var (shape, values) in rows)
            {
                int index = sf.EditAddShape(shape);
                for (int f = 0; f < values.Length; f++) sf.EditCellValue(f, index, values[f]);
            }
            sf.StopEditingShapes();
            return sf;
        }

        private static FieldType ToFieldType(Type type) => Type.GetTypeCode(type) switch
        {
            TypeCode.Byte or TypeCode.SByte or TypeCode.Int16 or TypeCode.UInt16 or TypeCode.Int32 or TypeCode.UInt32 or TypeCode.Int64 or TypeCode.UInt64 => FieldType.INTEGER_FIELD,
            TypeCode.Single or TypeCode.Double or TypeCode.Decimal => FieldType.DOUBLE_FIELD,
            TypeCode.Boolean => FieldType.BOOLEAN_FIELD,
            TypeCode.DateTime => FieldType.DATE_FIELD,
            _ => FieldType.STRING_FIELD
        };

        private static object ToFieldValue(object value, FieldType type) => type switch
        {
            FieldType.INTEGER_FIELD => Convert.ToInt64(value) is var n && n >= int.MinValue && n <= int.MaxValue ? (object)(int)n : Convert.ToDouble(value),
            FieldType.DOUBLE_FIELD => Convert.ToDouble(value),
            FieldType.STRING_FIELD => value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture),
            _ => value
        };
    }
}
