/*
 * Exports to GeoPackage through MapUtils and checks the resulting files with plain SQL and the
 * GeoPackage feature reader. Roads builds a polyline shapefile whose note column is left empty,
 * and a stub free-text source fills that column during export. The first test reads back geometry,
 * attributes, the gpkg_contents extent and the R-tree rows, then exports again into the same file
 * with only the selected road. The second test adds a DataTable as an attribute table beside
 * another one, and checks that overWrite leaves the earlier table gone.
 */
using System.Data;
using System.Data.SQLite;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Map.GeoPackage;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;

namespace Zentafen.Tests.Map
{
    public class GpkgExportTests
    {
        // Column 1 ("note") is a free-text column; its text is "text of <object id>".
        private sealed class FreeText : IFreeTextSource
        {
            public string GetFreeText(int objectId, int fieldIndex) => "text of " + objectId;
            public void MapToLayerFields(IShapefile shapefile) { }
            public void MapToTableFields(ITable table) { }
            public bool IsFreeTextField(int fieldIndex) => fieldIndex == 1;
            public bool IsFreeTextField(int fieldIndex, out int idFieldIdx) { idFieldIdx = -1; return fieldIndex == 1; }
            /// <summary>
            /// Object ids are 100 plus the shape index, so the first road's note reads "text of
            /// 100" and the second's "text of 101".
            /// </summary>
            public int GetObjectId(IShapefile shapefile, int shpIdx) => 100 + shpIdx;
            public int GetObjectId(ITable table, int shpIdx) => 100 + shpIdx;
            /// <summary>
            /// The remaining members return an empty list or do nothing.
            /// </summary>
            public List<int> GetObjectIds(ITable table, int fldIdx, int shpIdx) => new();
            public List<int> FieldIndexes { set { } }
            public void Dump() { }
        }

        /// <summary>
        /// Opens its own connection for each query, disposed before returning, and returns the
        /// first column of the first row; SQLite integers come back as long, hence the 2L and 12L
        /// expectations.
        /// </summary>
        private static object Scalar(string path, string sql)
        {
            using var cn = new SQLiteConnection(GpkgUtility.CreateConnectionString(path)).OpenAndReturn();
            using var cmd = new SQLiteCommand(sql, cn);
            return cmd.ExecuteScalar();
        }

        private static Shapefile Roads(params (string name, int paved, string wkt)[] roads)
        {
            var sf = new Shapefile();
            sf.CreateNew("", ShpfileType.SHP_POLYLINE);
            // Field indexes follow the order they are added: name 0, note 1, paved 2. Note is
            // never filled here, so any text in it after export comes from the free-text source.
            sf.EditAddField("name", FieldType.STRING_FIELD, 0, 20);
            sf.EditAddField("note", FieldType.STRING_FIELD, 0, 20);
            sf.EditAddField("paved", FieldType.INTEGER_FIELD, 0, 5);
            foreach (var (name, paved, wkt) in roads)
            {
                var shape = new Shape();
                shape.ImportFromWKT(wkt);
                int i = sf.EditAddShape(shape);
                sf.EditCellValue(0, i, name);
                sf.EditCellValue(2, i, paved);
            }
            return sf;
        }

        [Fact]
        public void ALayerExportedToANewGeoPackageReadsBackWithGeometryAttributesFreeTextAndIndex()
        {
            var path = Path.Combine(Path.GetTempPath(), $"zentafen-{Guid.NewGuid():N}.gpkg");
            try
            {
                var sf = Roads(("Storgatan", 1, "LINESTRING (10 20, 30 40)"), ("Lillgatan", 0, "LINESTRING (5 5, 6 8)"));
                // Both boolean flags are false here; the second export below sets both to true.
                MapUtils.ExportShapefileToGpkg(sf, new FreeText(), false, "Roads", false, path, null, 4326, new List<string> { "paved" });

                var content = new GpkgContent("Roads", ContentType.Features, GpkgUtility.CreateConnectionString(path));
                var reader = content.ExecuteFeatureReader();
                Assert.True(reader.Read());
                Assert.Equal(new NetTopologySuite.IO.WKTReader().Read("LINESTRING (10 20, 30 40)"), reader.GetGeometry());
                Assert.Equal(4326, reader.CurrentBinary.Header.SrsId);
                Assert.Equal("Storgatan", reader.GetString(reader.GetOrdinal("name")));
                Assert.Equal("text of 100", reader.GetString(reader.GetOrdinal("note")));
                // The integer column reads back as a 64-bit value, hence GetInt64.
                Assert.Equal(1, reader.GetInt64(reader.GetOrdinal("paved")));
                // Rows come back in the order the shapes were added: Storgatan first, then
                // Lillgatan.
                Assert.True(reader.Read());
                Assert.Equal(0, reader.GetInt64(reader.GetOrdinal("paved")));
                Assert.False(reader.Read());
                // The feature reader's connection is closed before the plain SQL checks and the
                // second export touch the file.
                content.Close();

                // Contents row with the extent of both roads, one R-tree row per feature.
                Assert.Equal("features|4326|5.0|40.0", Scalar(path, "SELECT data_type || '|' || srs_id || '|' || min_x || '|' || max_y FROM gpkg_contents WHERE table_name = 'Roads'"));
                // Worked example: min_x 5.0 in the contents row comes from Lillgatan's (5 5) and
                // max_y 40.0 from Storgatan's (30 40). Storgatan's minx is 10 and Lillgatan's is
                // 5, so a count of 2 means one R-tree row per road with its own bounds.
                Assert.Equal(2L, Scalar(path, "SELECT COUNT(*) FROM rtree_Roads_shape WHERE minx >= 5"));
                Assert.True(MapUtils.IsGpkgSpatial(path + "|Roads"));

                // Into the same file again, only the selected road and replacing the old table.
                sf.ShapeSelected[1] = true;
                // ShapeSelected[1] marks Lillgatan, so the replaced table and its R-tree hold that
                // single road. The null field list is also accepted here.
                MapUtils.ExportShapefileToGpkg(sf, new FreeText(), true, "Roads", true, path, null, 4326, null);
                Assert.Equal("Lillgatan", Scalar(path, "SELECT name FROM Roads"));
                Assert.Equal(1L, Scalar(path, "SELECT COUNT(*) FROM rtree_Roads_shape"));
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }

        [Fact]
        public void ADataTableIsAddedToAGeoPackageAsAnAttributeTableAndOverWriteStartsANewFile()
        {
            var path = Path.Combine(Path.GetTempPath(), $"zentafen-{Guid.NewGuid():N}.gpkg");
            try
            {
                var table = new DataTable("Summary");
                table.Columns.Add("class", typeof(string));
                table.Columns.Add("count", typeof(int));
                table.Rows.Add("Grave", 12);
                // overWrite: true creates the file; the second call, with overWrite: false, adds
                // Other beside Summary in the same file.
                MapUtils.ExportTableToGpkg(table, "Summary", path, null, overWrite: true);
                table.TableName = "Other";
                MapUtils.ExportTableToGpkg(table, "Other", path, null, overWrite: false);

                // Both tables come from the same DataTable, so Other lists the same columns in
                // column order.
                Assert.Equal(new List<string> { "class", "count" }, MapUtils.GetGpkgContentFields(path + "|Other"));
                Assert.Equal(12L, Scalar(path, "SELECT count FROM Summary WHERE class = 'Grave'"));
                // A table with no geometry is registered as attributes rather than features.
                Assert.Equal("attributes", Scalar(path, "SELECT data_type FROM gpkg_contents WHERE table_name = 'Other'"));

                MapUtils.ExportTableToGpkg(table, "Other", path, null, overWrite: true);
                // Overwriting to write Other drops the earlier Summary table, and asking for a
                // missing table's fields yields null.
                Assert.Null(MapUtils.GetGpkgContentFields(path + "|Summary"));
            }
            finally
            {
                // Clearing the pools releases pooled connections before the file is deleted.
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }
    }
}
