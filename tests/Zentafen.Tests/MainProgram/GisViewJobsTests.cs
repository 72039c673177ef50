using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using BitMiracle.LibTiff.Classic;
using MapWinGIS;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.RasterLib;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// 011's GIS view jobs whose logic runs without WPF: georeferencing a raster, the
    /// routing of what is added to a GIS view and exporting a view to QGIS.
    /// </summary>
    public class GisViewJobsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("gisview").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void Georeference_LaysTheRasterOnItsControlPoints_AndWritesTheWorldFileTheImportReads()
        {
            // A 4x2 raster drawn over (0 0, 4 2) gets four links (GeoReferenceRasterCommand:
            // the raster's point as a pixel of where it lies, then the map's point); the first-order
            // fit (GeoReferenceViewModel) lays it, and Update georeferencing writes its world file.
            var tif = Path.Combine(_dir, "plan.tif");
            using (var t = Tiff.Open(tif, "w"))
            {
                t.SetField(TiffTag.IMAGEWIDTH, 4);
                t.SetField(TiffTag.IMAGELENGTH, 2);
                t.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                t.SetField(TiffTag.BITSPERSAMPLE, 8);
                t.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                for (int row = 0; row < 2; row++)
                    t.WriteScanline(new byte[] { 1, 2, 3, 4 }, row);
            }
            File.WriteAllText(tif + ".aux.xml", "<PAMDataset />");
            var extents = new ExtentsClass();
            extents.SetBounds(0, 0, 0, 4, 2, 0);
            var lying = WorldFile.FromExtents(extents, 4, 2);

            (double X, double Y) Target(double column, double row) => (1000 + 2 * column + 0.5 * row, 5000 + 0.25 * column - 2 * row);
            var links = new[] { (0.5, 1.5), (3.5, 1.5), (0.5, 0.5), (3.5, 0.5) }.Select(click =>
            {
                var pixel = lying.ToPixel(click.Item1, click.Item2);
                var target = Target(pixel.Column, pixel.Row);
                return (pixel.Column, pixel.Row, target.X, target.Y);
            }).ToList();

            Assert.Null(WorldFile.FromControlPoints(links.Take(2).ToList(), 1, lying));
            var placed = WorldFile.FromControlPoints(links, 1, lying);
            Assert.Equal(new[] { 2, 0.25, 0.5, -2, 1000, 5000 }, new[] { placed.A, placed.D, placed.B, placed.E, placed.C, placed.F }.Select(v => Math.Round(v, 9)));
            var covered = placed.CalculateExtents(4, 2);
            Assert.Equal(new[] { 998.75, 4996.875, 1007.75, 5001.875 }, new[] { covered.xMin, covered.yMin, covered.xMax, covered.yMax }.Select(v => Math.Round(v, 9)));

            // Order 0 keeps the scale and shifts the raster onto its one link.
            var shifted = WorldFile.FromControlPoints(links.Skip(1).Take(1).ToList(), 0, lying);
            Assert.Equal(new[] { 1, -1, 1003, 5000.75 }, new[] { shifted.A, shifted.E, shifted.C, shifted.F }.Select(v => Math.Round(v, 9)));

            var worldFile = MapUtils.WorldFileName(tif);
            placed.Write(worldFile);
            MapUtils.FixRasterGeoreference(tif);
            Assert.Equal(Path.Combine(_dir, "plan.tfw"), worldFile);
            Assert.False(File.Exists(tif + ".aux.xml"));

            var r = new BinaryReader(new MemoryStream(new RasterConverter().ConvertToWkb(3006, tif, worldFile)));
            r.ReadBytes(5);
            Assert.Equal(new[] { 2, -2, 998.75, 5000.875, 0.5, 0.25 }, Enumerable.Range(0, 6).Select(_ => Math.Round(r.ReadDouble(), 9)));
        }

        [Fact]
        public void ExportToQgis_APointLayersCircleMarker_IsWrittenAsCircle()
        {
            // SaveToQgis: the renderer's single-symbol step for a point layer, serialized as QGisExport does (layer and whole .qgs need WPF/WinForms/GDI+).
            var symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
            typeof(QGisProjectLayersMapLayerRendererV2Symbol).GetMethod("SetProjectLayersMapLayerRendererV2Symbol", BindingFlags.NonPublic | BindingFlags.Instance,
                new[] { typeof(ISymbol), typeof(string), typeof(string) }).Invoke(symbol, new object[] { new SimpleMarkerSymbol { Style = PointSymbolStyle.Circle }, "0", "1" });
            var xml = new StringWriter();
            new XmlSerializer(typeof(QGisProjectLayersMapLayerRendererV2Symbol)).Serialize(xml, symbol);

            var layer = XDocument.Parse(xml.ToString()).Root.Element("layer");
            Assert.Equal(("marker", "SimpleMarker"), ((string)layer.Parent.Attribute("type"), (string)layer.Attribute("class")));
            Assert.Equal("circle", (string)layer.Element("Option").Elements("Option").Single(o => (string)o.Attribute("name") == "name").Attribute("value"));
        }

        [Fact]
        public void ContentAddedToAGisView_GoesToTheCaseWrittenForItsKind()
        {
            // GISViewViewModel.Add hands each kind of content to the map's or the table
            // list's case: a file goes as the info of a file (the map opens it), a table with its
            // info to the table list, a table file's path read into a table, the rest as it is.
            var shp = new AddDataInfo(Path.Combine(_dir, "finds.shp"));
            var file = AddToGisViewDataInfo.FromContent(shp, GisViewContentType.Layer);
            Assert.Equal((null, shp, true, false), (file.Parameter, file.ExtraParameter, file.ForMap, file.ForTables));

            var ogrLayer = new OgrLayerClass();
            var layer = AddToGisViewDataInfo.FromContent(new AddDataInfo(null, ogrLayer, "finds.gpkg"), GisViewContentType.Layer);
            Assert.Same(ogrLayer, layer.Parameter);

            // A table file's path is read into a table (one of a kind no reader takes reads as none).
            var unread = Path.Combine(_dir, "finds.csv");
            var path = AddToGisViewDataInfo.FromContent(unread, GisViewContentType.Table);
            Assert.Equal((null, unread, true, false), (path.Parameter, path.ExtraParameter, path.ForTables, path.ForMap));

            var table = new AddDataInfo(new TableClass(), "finds.gdb|Finds", "Finds");
            var tableInfo = AddToGisViewDataInfo.FromContent(table, GisViewContentType.Graph);
            Assert.Equal((table.Table, table, true, false), (tableInfo.Parameter, tableInfo.ExtraParameter, tableInfo.ForTables, tableInfo.ForMap));

            var classes = new object();
            var both = AddToGisViewDataInfo.FromContent(classes, GisViewContentType.TableAndLayer);
            Assert.Equal((classes, true, true), (both.Parameter, both.ForTables, both.ForMap));
        }

        [Fact]
        public void ACloneOfAGisView_KeepsItsLayout_AndReportsChangesToItsTables()
        {
            // ProjectWindowViewModel's clone: the project is marked modified by what its
            // views report.
            var view = new GisViewContent(1);
            // Made as the project file's reader makes it (the constructor reads WPF types).
            var elements = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Zentafen.Project.Layout.LayoutElements));
            view.LayoutContent = new LayoutContent(view) { LayoutElements = (Zentafen.Project.Layout.LayoutElements)elements };
            var clone = view.Clone("GIS view 2");
            var changed = new List<string>();
            clone.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            clone.Tables.Add(new Zentafen.Project.Tables.ChildRelationsTable());

            Assert.NotNull(clone.LayoutContent.LayoutElements);
            Assert.Contains(GisViewContent.TablesProperty, changed);
        }

        [Fact]
        public void ABackgroundLayerAdded_KeepsTheWmsLayersOfAStoredLayerWhoseLoginHasNoPassword()
        {
            // AddNewBackgroundLayer loads MapBackground.xml, where OnLoaded rebuilds each layer's
            // ExtraInfo, and saves the file again with that ExtraInfo.
            var stored = new BackgroundLayer("https://maps.example/wms", "WMS") { ExtraInfo = "roads,rivers|anna" };
            stored.OnLoaded();
            Assert.Equal("roads,rivers", stored.ExtraInfo);
        }
    }
}
