using System.IO;
using System.Data;
using System.Data.SQLite;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Map.GeoPackage;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Map.GeoPackage.IO;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Utils
{
    /// <summary>MapUtils members that write layers and tables into a GeoPackage.</summary>
    public static partial class MapUtils
    {
        /// <summary>
        /// Writes the shapes of a shapefile (or only the selected ones) with their attributes as
        /// the feature table targetName of the GeoPackage at path (made when missing). Free-text
        /// columns get their text from textSource, listed boolean columns are written as booleans.
        /// </summary>
        public static void ExportShapefileToGpkg(IShapefile shapefile, IFreeTextSource textSource, bool onlySelected, string targetName,
            bool deleteTarget, string path, DbManager dbManager, int epsg, List<string> booleanColumnNames, bool useAlias = true)
        {
            var content = OpenGpkgTarget(targetName, ContentType.Features, path, deleteTarget);
            int srid = epsg;
            if (epsg > 0 && !content.SpatialRefSysExist(new SpatialSystem { Srid = epsg }))
            {
                if (dbManager.ListSpatialSystems().TryGetValue(epsg, out var spatialSystem))
                    content.InsertSpatialRefSys(spatialSystem);
                else
                    srid = -1;
            }
            var columns = AddGpkgColumns(content, Enumerable.Range(0, shapefile.NumFields).Select(i => shapefile.Field[i]), booleanColumnNames, useAlias);
            textSource.MapToLayerFields(shapefile);
            var geometryType = shapefile.ShapefileType switch
            {
                ShpfileType.SHP_POINT or ShpfileType.SHP_POINTZ or ShpfileType.SHP_POINTM => OgcGeometryType.Point,
                ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTZ or ShpfileType.SHP_MULTIPOINTM => OgcGeometryType.MultiPoint,
                ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYLINEM => OgcGeometryType.LineString,
                _ => OgcGeometryType.Polygon,
            };
            var writer = content.CreateTable(new WKBWriter(), geometryType, "shape", srid);
            content.BuildRTreeIndexTable();
            var wktReader = new WKTReader();
            var extent = new Envelope();
            for (int row = 0; row < shapefile.NumShapes; row++)
            {
                if (onlySelected && !shapefile.ShapeSelected[row])
                    continue;
                var geometry = wktReader.Read(shapefile.Shape[row].ExportToWKT());
                writer.SetGeometry(geometry);
                int shapeIndex = row;
                SetGpkgValues(writer.SetValue, columns, shapefile.Table, row, textSource, () => textSource.GetObjectId(shapefile, shapeIndex));
                writer.AddFeatureGeomIndexData(writer.Insert(), geometry.EnvelopeInternal);
                extent.ExpandToInclude(geometry.EnvelopeInternal);
            }
            content.Extent = extent;
            writer.Commit();
            writer.Close();
        }

        /// <summary>Writes the rows of a map table as the attribute table targetName of the GeoPackage at path.</summary>
        public static void ExportTableToGpkg(ITable table, IFreeTextSource textSource, string targetName, bool deleteTarget, string path,
            DbManager dbManager, List<string> booleanColumnNames)
        {
            var content = OpenGpkgTarget(targetName, ContentType.Attributes, path, deleteTarget);
            var columns = AddGpkgColumns(content, Enumerable.Range(0, table.NumFields).Select(i => table.Field[i]), booleanColumnNames, true);
            textSource.MapToTableFields(table);
            var writer = content.CreateTable();
            for (int row = 0; row < table.NumRows; row++)
            {
                int rowIndex = row;
                SetGpkgValues(writer.SetValue, columns, table, row, textSource, () => textSource.GetObjectId(table, rowIndex));
                writer.Insert();
            }
            writer.Commit();
            writer.Close();
        }

        /// <summary>
        /// Writes a data table as the attribute table tableName of the GeoPackage at path; overWrite
        /// starts a new GeoPackage file.
        /// </summary>
        public static void ExportTableToGpkg(DataTable table, string tableName, string path, DbManager dbManager, bool overWrite)
        {
            if (overWrite && File.Exists(path))
                File.Delete(path);
            var content = OpenGpkgTarget(tableName, ContentType.Attributes, path, false);
            var indexes = table.Columns.Cast<DataColumn>().Select(col => content.AddColumn(col.ColumnName, Type.GetTypeCode(col.DataType) switch
            {
                TypeCode.Boolean => DbType.Boolean,
                TypeCode.Byte or TypeCode.Int16 or TypeCode.Int32 => DbType.Int32,
                TypeCode.Int64 => DbType.Int64,
                TypeCode.Single or TypeCode.Double or TypeCode.Decimal => DbType.Double,
                TypeCode.DateTime => DbType.DateTime,
                _ => DbType.String,
            })).ToList();
            var writer = content.CreateTable();
            foreach (DataRow row in table.Rows)
            {
                for (int i = 0; i < indexes.Count; i++)
                    writer.SetValue(indexes[i], row[i]);
                writer.Insert();
            }
            writer.Commit();
            writer.Close();
        }

        /// <summary>
        /// The named layer of a GeoPackage, opened for update when asked; null when it cannot be
        /// opened.
        /// </summary>
        public static OgrLayer CreateOgrLayerFromGpkg(string path, string layerName, out ShpfileType shpType, bool forUpdate = false)
        {
            shpType = ShpfileType.SHP_NULLSHAPE;
            var datasource = new OgrDatasourceClass();
            if (!datasource.Open(path))
            {
                SystemUtils.Kernel32.DebugLog("CreateOgrLayerFromGpkg(\"{0}\") failed: {1}", path, datasource.GdalLastErrorMsg);
                return null;
            }
            var layer = datasource.GetLayerByName(layerName, forUpdate);
            if (layer != null)
                shpType = layer.ActiveShapeType;
            return layer;
        }

        /// <summary>The column names of a GeoPackage table ("file.gpkg|table"); null when it cannot be read.</summary>
        public static List<string> GetGpkgContentFields(string path)
        {
            try
            {
                using var cn = new SQLiteConnection(GpkgUtility.CreateConnectionString(GetGeoPackageDbPath(path), readOnly: true)).OpenAndReturn();
                using var rdr = GpkgUtility.ExecuteReader(cn, "PRAGMA table_info([{0}])", GetGeoPackageTableName(path));
                var names = new List<string>();
                while (rdr.Read())
                    names.Add(rdr.GetString(rdr.GetOrdinal("name")));
                return names.Count > 0 ? names : null;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// The content to write into: the GeoPackage file is made when missing, an old table of the
        /// same name is dropped when deleteTarget is set, and the save transaction is begun.
        /// </summary>
        private static GpkgContent OpenGpkgTarget(string targetName, ContentType contentType, string path, bool deleteTarget)
        {
            bool isNew = !File.Exists(path);
            var content = new GpkgContent(targetName, contentType, GpkgUtility.CreateConnectionString(path, mustExist: false));
            var cn = content.GetConnection();
            if (isNew)
                GpkgUtility.CreateGeoPackageTables(cn);
            else if (deleteTarget)
                GpkgUtility.DropTable(cn, content.TableName);
            content.BeginSaveTransaction();
            return content;
        }

        private record GpkgColumn(int ParamIndex, int FieldIndex, bool IsBoolean);

        private static List<GpkgColumn> AddGpkgColumns(GpkgContent content, IEnumerable<Field> fields, List<string> booleanColumnNames, bool useAlias)
        {
            return fields.Select((field, fieldIndex) =>
            {
                bool isBoolean = field.Type == FieldType.BOOLEAN_FIELD || booleanColumnNames?.Contains(field.Name) == true;
                var dbType = isBoolean ? DbType.Boolean : field.Type switch
                {
                    FieldType.INTEGER_FIELD => DbType.Int32,
                    FieldType.DOUBLE_FIELD => DbType.Double,
                    FieldType.DATE_FIELD => DbType.DateTime,
                    _ => DbType.String,
                };
                var name = useAlias && !string.IsNullOrWhiteSpace(field.Alias) ? field.Alias : field.Name;
                return new GpkgColumn(content.AddColumn(name, dbType), fieldIndex, isBoolean);
            }).ToList();
        }

        /// <summary>
        /// Sets the values of one row: a free-text column gets the object's text (the texts of the
        /// related objects, comma separated, for a related-class column); a boolean column is true
        /// where the value is 1.
        /// </summary>
        private static void SetGpkgValues(Action<int, object> setValue, List<GpkgColumn> columns, ITable table, int row,
            IFreeTextSource textSource, Func<int> objectId)
        {
            foreach (var column in columns)
            {
                object value = table.CellValue[column.FieldIndex, row];
                if (textSource.IsFreeTextField(column.FieldIndex, out int idFieldIdx))
                    value = idFieldIdx == -1
                        ? textSource.GetFreeText(objectId(), column.FieldIndex)
                        : string.Join(", ", textSource.GetObjectIds(table, idFieldIdx, row).Select(id => textSource.GetFreeText(id, column.FieldIndex)));
                else if (column.IsBoolean && value is not null and not bool)
                    value = Convert.ToInt32(value) == 1;
                setValue(column.ParamIndex, value);
            }
        }
    }
}
