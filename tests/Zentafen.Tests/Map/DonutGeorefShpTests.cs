using System.Globalization;
using System.Reflection;
using BitMiracle.LibTiff.Classic;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.Tests.Infrastructure;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;

namespace Zentafen.Tests.Map
{
    /// <summary>
    /// The map stand-in under three jobs: the edit view's donut, georeferencing a raster
    /// and exporting a class layer to SHP from a site made from the template.
    /// </summary>
    [Collection("postgres")]
    public class DonutGeorefShpTests : IClassFixture<TemplateSite>, IDisposable
    {
        private readonly TemplateSite _site;
        private readonly string _dir = Directory.CreateTempSubdirectory("donut-georef-shp").FullName;

        public DonutGeorefShpTests(TemplateSite site)
        {
            _site = site;
        }

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void Donut_TheSquareLyingWithinTheOtherIsCutOutOfIt()
        {
            // CreateDonut takes as cutter the feature its IsIntersecting finds within the other
            // (the layer's shapes the cutter lies within), then cuts it out of the cake.
            IShapefile sf = new ShapefileClass();
            sf.CreateNew("", ShpfileType.SHP_POLYGON);
            foreach (var wkt in new[] { "POLYGON ((0 0, 0 100, 100 100, 100 0, 0 0))", "POLYGON ((40 40, 40 60, 60 60, 60 40, 40 40))" })
                sf.EditAddShape(new NetTopologySuite.IO.WKTReader().Read(wkt).ToShape());
            IFeature big = new Feature(null, sf, null, 0), small = new Feature(null, sf, null, 1);
            var isIntersecting = typeof(CreateDonutCommand).GetMethod("IsIntersecting", BindingFlags.NonPublic | BindingFlags.Static);
            bool Within(IFeature cutter, IFeature cake) => (bool)isIntersecting.Invoke(null, new object[] { sf, cutter, cake });

            Assert.Equal((false, true), (Within(big, small), Within(small, big)));
            var donut = ((Polygon)big.Shape.ToGeometry(3006)).Difference(small.Geometry);
            Assert.Equal(9600, donut.ToShape().Area);
        }

        [Fact]
        public void Georeference_ARasterPlacedByItsWorldFile_IsLaidOnThreeControlPoints()
        {
            // A 4x2 TIFF with 10 m pixels from (100 200): the map opens it with its size and place.
            var tif = WriteRaster("plan.tif", 4, 2);
            File.WriteAllLines(Path.Combine(_dir, "plan.tfw"), new[] { "10", "0", "0", "-10", "105", "195" });
            var image = new ImageClass();
            Assert.True(image.Open(tif));
            Assert.Equal((4, 2, 100.0, 180.0, 140.0, 200.0), (image.Width, image.Height, image.Extents.xMin, image.Extents.yMin, image.Extents.xMax, image.Extents.yMax));

            // Update georeferencing writes the fit, and the raster reopens there.
            Fit(image, (105, 195), (135, 195), (105, 185)).Write(MapUtils.WorldFileName(tif));
            var reopened = new ImageClass();
            reopened.Open(tif);
            Assert.Equal((998.75, 4996.875, 1007.75, 5001.875), (reopened.Extents.xMin, reopened.Extents.yMin, reopened.Extents.xMax, reopened.Extents.yMax));
        }

        [Fact]
        public void Georeference_ARasterWithoutAWorldFile_IsLaidOnThreeControlPoints()
        {
            // With no world file the map opens the raster in pixel coordinates, one unit a pixel.
            var (width, height) = (6, 4);
            var raster = WriteRaster("scan.tif", width, height);
            var image = new ImageClass();
            Assert.True(image.Open(raster));
            Assert.Equal((0.0, 0.0, (double)width, (double)height), (image.Extents.xMin, image.Extents.yMin, image.Extents.xMax, image.Extents.yMax));

            // Clicks on three corner pixels' centres; the world file written is the fit's.
            var worldFile = MapUtils.WorldFileName(raster);
            Fit(image, (0.5, height - 0.5), (width - 0.5, height - 0.5), (0.5, 0.5)).Write(worldFile);
            Assert.Equal(new[] { 2, 0.25, 0.5, -2, 1000, 5000 }, File.ReadLines(worldFile).Select(l => Math.Round(double.Parse(l, CultureInfo.InvariantCulture), 9)));
        }

        /// <summary>A one-band TIFF of that size, with no world file.</summary>
        private string WriteRaster(string name, int width, int height)
        {
            var path = Path.Combine(_dir, name);
            using var t = Tiff.Open(path, "w");
            t.SetField(TiffTag.IMAGEWIDTH, width);
            t.SetField(TiffTag.IMAGELENGTH, height);
            t.SetField(TiffTag.SAMPLESPERPIXEL, 1);
            t.SetField(TiffTag.BITSPERSAMPLE, 8);
            t.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
            for (int row = 0; row < height; row++)
                t.WriteScanline(new byte[width], row);
            return path;
        }

        /// <summary>
        /// The toolbar keeps where the opened raster lies as a world file (GeoReferenceRasterFileViewModel);
        /// each link is a click on the raster taken to its pixel (GeoReferenceRasterCommand) and the map
        /// point it goes to, here (1000 + 2 column + row / 2, 5000 + column / 4 - 2 row); the affine fit
        /// of the links (UpdateLinksTransformation) is what Update georeferencing writes.
        /// </summary>
        private static WorldFile Fit(IImage image, params (double X, double Y)[] clicks)
        {
            var lying = WorldFile.FromExtents(image.Extents, image.Width, image.Height);
            return WorldFile.FromControlPoints(clicks.Select(click =>
            {
                var pixel = lying.ToPixel(click.X, click.Y);
                return (pixel.Column, pixel.Row, 1000 + 2 * pixel.Column + 0.5 * pixel.Row, 5000 + 0.25 * pixel.Column - 2 * pixel.Row);
            }).ToList(), 1, lying);
        }

        [Fact]
        public void ExportToShp_AClassLayerWithAColumnEmptyInEveryRow_IsWrittenAndReadBack()
        {
            // A class of the site with a find at a point, its layer loaded as a GIS view loads it.
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var facade = session.DbFacade;
            int classId;
            using (var transaction = facade.BeginTransaction())
            {
                var geoObjectDef = facade.Get<IGeoObjectDef>(facade.SysDefs.GetMetaId(SystemDefinitions.GeoObjectDefPointMetaId));
                var classDef = facade.MetaDAO.CreateClassDef("Pit", "PI", facade.Get<IClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId)).InfoGroupDef, null);
                facade.MetaDAO.ConnectGeoObjectDef(classDef.ObjectDef, geoObjectDef);
                var find = facade.DataDAO.CreateObject(classDef, null, true, true);
                find.Name = "Pit 1";
                var geoObject = facade.DataDAO.CreateGeoObject(geoObjectDef, classDef.SymbolDefs.First(), null);
                geoObject.Geometry = new NetTopologySuite.Geometries.Point(674000.5, 6580000.25) { SRID = 3006 };
                facade.SaveNewEntity(find);
                facade.SaveNewEntity(geoObject);
                facade.DataDAO.AddGeoObject(geoObject, find);
                transaction.Commit();
                classId = classDef.MetaId;
            }
            var gisDb = GisDb.GetGisDbForConnectionString(session.IdfFile.BuildConnectionString());
            session.Close();
            var layer = MapUtils.LoadPgOgrLayer(gisDb.OgrConnectionString(),
                new DbLayer(gisDb, new LayerDef(_site.Idf.FileName, "Pit", classId, GeometryType.Point), GeometryType.Point, false).LayerDef.Sql).GetBuffer();
            MapUtils.ReadFields(null, null, layer, out _, out _); // as its FeatureLayer reads them: the aliases

            // LayerToShp: a copy, its fields named after their cleaned aliases and given a width, dumped.
            var copy = layer.DeepCloneExt(FieldNameAdjustment.Shapefile, new List<string>());
            for (int i = 0; i < copy.NumFields; i++)
            {
                var f = copy.get_Field(i);
                int width = f.Width, precision = f.Precision;
                f.Name = MapUtils.CleanName(f.Alias, false);
                if (f.Width <= 0)
                {
                    TableDataUtils.GetDefaultFieldConfig(f.Type, ref width, ref precision);
                    (f.Width, f.Precision) = (width, precision);
                }
            }
            var shp = Path.Combine(_dir, "pits.shp");
            Assert.True(copy.Dump(shp, null));

            var read = MapUtils.OpenShapefile(shp, out _);
            Assert.Equal((1, "Pit 1"), (read.NumShapes, read.CellValue[read.FieldIndexByName["Name"], 0]));
            Assert.Contains(Enumerable.Range(0, read.NumFields), f => read.get_CellValue(f, 0) == null);
        }
    }
}
