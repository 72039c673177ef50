using MapWinGIS;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using NtsPoint = NetTopologySuite.Geometries.Point;

namespace Zentafen.Tests.Map
{
    /// <summary>
    /// The map engine under the GIS and edit views, through the program's own calls: GeoPackage
    /// layers, reprojection of a GPS position, undo of a vertex edit, a new empty shapefile,
    /// polygons read back from shapes.
    /// </summary>
    public class MapEngineTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("zentafen-map-").FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        private sealed class NoFreeText : IFreeTextSource
        {
            public string GetFreeText(int objectId, int fieldIndex) => null;
            public void MapToLayerFields(IShapefile shapefile) { }
            public void MapToTableFields(ITable table) { }
            public bool IsFreeTextField(int fieldIndex) => false;
            public bool IsFreeTextField(int fieldIndex, out int idFieldIdx) { idFieldIdx = -1; return false; }
            public int GetObjectId(IShapefile shapefile, int shpIdx) => 0;
            public int GetObjectId(ITable table, int shpIdx) => 0;
            public List<int> GetObjectIds(ITable table, int fldIdx, int shpIdx) => new();
            public List<int> FieldIndexes { set { } }
            public void Dump() { }
        }

        private static Shape ShapeOf(string wkt)
        {
            var shape = new ShapeClass();
            Assert.True(shape.ImportFromWKT(wkt));
            return shape;
        }

        [Fact]
        public void AGeoPackageLayerOpensThroughOgrWithItsShapesFieldsAndProjection()
        {
            // The export wizard writes the GeoPackage, the add-data wizard adds its layer to a view.
            var path = Path.Combine(_folder, "finds.gpkg");
            var sf = new ShapefileClass();
            sf.CreateNew("", ShpfileType.SHP_POINT);
            sf.EditAddField("name", FieldType.STRING_FIELD, 0, 20);
            foreach (var (name, wkt) in new[] { ("Pit", "POINT (18.0625 59.25)"), ("Wall", "POINT (18.5 59.5)") })
            {
                int i = sf.EditAddShape(ShapeOf(wkt));
                sf.EditCellValue(0, i, name);
            }
            MapUtils.ExportShapefileToGpkg(sf, new NoFreeText(), false, "Finds", false, path, null, 4326, null);

            var datasource = new OgrDatasourceClass();
            Assert.True(datasource.Open(path));
            Assert.Equal(1, datasource.LayerCount);
            Assert.Equal("Finds", datasource.GetLayerName(0));
            var layer = MapUtils.CreateOgrLayerFromPath(path + "|Finds");
            Assert.Equal(ShpfileType.SHP_POINT, layer.ActiveShapeType);
            Assert.True(layer.GeoProjection.IsGeographic);
            var buffer = layer.GetBuffer();
            Assert.Equal(2, buffer.NumShapes);
            Assert.Equal("Wall", buffer.CellValue[buffer.FieldIndexByName["name"], 1]);
            Assert.Equal(new Coordinate(18.0625, 59.25), buffer.Shape[0].ToGeometry().Coordinate);
            // A GIS view's clone copies the layer through its serialized source (MapWinGISExtensions.Clone).
            Assert.Equal(2, layer.Clone().GetBuffer().NumShapes);

            Assert.False(datasource.Open(Path.Combine(_folder, "missing.gpkg")));
            Assert.Null(MapUtils.CreateOgrLayerFromGpkg(path, "NoSuchTable", out _));
        }

        [Fact]
        public void AGpsPositionInWgs84IsReprojectedIntoSweref99Tm()
        {
            // The edit view's GPS position, a one-point shapefile in WGS 84 reprojected
            // into the site's system; on the central meridian SWEREF99 TM gives easting 500000.
            var wgs84 = new GeoProjectionClass();
            var sweref = new GeoProjectionClass();
            Assert.True(wgs84.ImportFromEPSG(4326) && sweref.ImportFromEPSG(3006));
            Assert.Equal(tkUnitsOfMeasure.umMeters, sweref.LinearUnits);
            Assert.Equal(3006, sweref.ExportToWKT().ProjWktToSrid());

            var gps = new ShapefileClass();
            gps.CreateNew(string.Empty, gps.ShapefileType);
            gps.GeoProjection = wgs84;
            gps.EditAddShape(GeometryFactory.Default.CreatePoint(new CoordinateZM(15, 58, 12.5, 0)).ToShape() as Shape);
            int count = 0;
            var projected = (NtsPoint)gps.Reproject(sweref, ref count).get_Shape(0).ToGeometry(3006, false);
            Assert.Equal(1, count);
            Assert.Equal(500000, projected.X, 3);
            Assert.Equal(6428710.159, projected.Y, 2);
            Assert.Equal(12.5, projected.Z);
        }

        [Fact]
        public void AnUndoneVertexEditRestoresTheShapeAndRedoEditsItAgain()
        {
            // The edit view deletes the vertex nearest the mouse from the shape under edit
            // and saves the edit; undo and redo go through the map's undo list.
            var sf = new ShapefileClass();
            sf.CreateNew("", ShpfileType.SHP_POLYGON);
            var square = "POLYGON ((0 0, 0 10, 10 10, 10 0, 0 0))";
            sf.EditAddShape(ShapeOf("POLYGON ((0 0, 0 10, 5 12, 10 10, 10 0, 0 0))"));
            var undoList = new UndoList { Shapefiles = _ => sf };
            var editor = new ShapeEditor { Shapefiles = _ => sf, UndoList = undoList };

            Assert.True(editor.StartEdit(0, 0));
            Assert.True(MapUtils.DeleteClosestVertex(editor.RawData, 5, 11, 0, out _));
            Assert.True(editor.SaveChanges());
            Assert.Equal(square, sf.Shape[0].ExportToWKT());

            Assert.True(undoList.Undo());
            Assert.Equal("POLYGON ((0 0, 0 10, 5 12, 10 10, 10 0, 0 0))", sf.Shape[0].ExportToWKT());
            Assert.True(undoList.Redo());
            Assert.Equal(square, sf.Shape[0].ExportToWKT());
            Assert.False(undoList.Redo());
        }

        [Fact]
        public void ANewShapefileWithNoShapesIsWrittenAndReadsBackWithItsTypeAndField()
        {
            // The new-shapefile dialog's calls (CreateShapeFileViewModel.OnOk).
            var path = Path.Combine(_folder, "new.shp");
            var shapefile = new Shapefile();
            Assert.True(shapefile.CreateNew(path, GeoObjectType.Polygon.ToShpfileType()));
            shapefile.StartEditingTable();
            Assert.Equal(0, shapefile.EditAddField("Id", FieldType.INTEGER_FIELD, 8, 8));
            shapefile.StopEditingTable();
            Assert.True(shapefile.Save());
            shapefile.Close();

            var read = new Shapefile();
            Assert.True(read.Open(path));
            Assert.Equal((0, ShpfileType.SHP_POLYGON, "Id"), (read.NumShapes, read.ShapefileType, read.Field[0].Name));
        }

        [Fact]
        public void AShapeWithOneShellReadsBackAsAPolygonAndWithTwoAsAMultiPolygon()
        {
            // The edit view saves a polygon only when it reads back as one.
            Assert.IsType<Polygon>(ShapeOf("POLYGON ((0 0, 0 10, 10 10, 10 0, 0 0), (2 2, 4 2, 4 4, 2 4, 2 2))").ToGeometry(3006));
            Assert.IsType<MultiPolygon>(ShapeOf("MULTIPOLYGON (((0 0, 0 1, 1 1, 0 0)), ((5 5, 5 6, 6 6, 5 5)))").ToGeometry(3006));
        }
    }
}
