/*
 * Runs the GIS table, coordinate-system and GML paths against a real site built from the shipped
 * template, which the SwerefSite fixture switches once to SWEREF 99 TM (3006). Each database test
 * opens its own logged-in session through Open and adds a point class with a decimal Depth
 * attribute and some finds through AddClass. It then builds SQL with TableDataUtils.GetTableSQL,
 * loads it into a TableSource or an in-memory table, and closes the session once the data is
 * loaded. Every test in the class shares the site, so each test gives its class a distinct name.
 * The GML tests need no database: they write a temporary file, open it through
 * MapUtils.OpenFilename and delete it in finally.
 */
using System.Data;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Gml;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.Tests.Infrastructure;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Dialogs;
using NtsPoint = NetTopologySuite.Geometries.Point;

namespace Zentafen.Tests.Map
{
    /// <summary>A site from the shipped template whose coordinate system is set to SWEREF 99 TM in its properties dialog.</summary>
    public class SwerefSite : TemplateSite
    {
        /// <summary>
        /// Created once for the test class as its fixture, so every test in the class sees the site
        /// already set to 3006.
        /// </summary>
        public SwerefSite()
        {
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(Idf.FileName));
            // The login must succeed before the properties can be read or saved.
            Assert.True(session.ZentafenLogin(UserName, Password));
            var properties = new DatabasePropertiesViewModel(session);
            // Single throws unless exactly one offered coordinate system has SRID 3006.
            properties.SelectedCoordinateSystem = properties.CoordinateSystems.Single(s => s.Srid == 3006);
            properties.Save();
            // This session is only needed to save the setting; each test opens its own through
            // Open.
            session.Close();
        }
    }

    /// <summary>
    /// GIS tables built through TableSource, the site's coordinate system and decimal attributes on
    /// a site made from the shipped template (the GIS table classes hold WPF types, so their
    /// reloads run here through the calls they make); GML files added as layers.
    /// </summary>
    [Collection("postgres")]
    public class TableSourceSridTests : IClassFixture<SwerefSite>
    {
        /// <summary>
        /// Held as TemplateSite, since only its Idf file and login are used.
        /// </summary>
        private readonly TemplateSite _site;

        public TableSourceSridTests(SwerefSite site)
        {
            _site = site;
        }

        /// <summary>
        /// Each call logs in anew; the caller closes the session once its data is read.
        /// </summary>
        private IDbSession Open()
        {
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            return session;
        }

        /// <summary>A point class (as 003 adds one) with a decimal attribute Depth, and one find with its point per depth.</summary>
        private static (int classId, int depthId) AddClass(IDbSession session, string name, params double[] depths)
        {
            var facade = session.DbFacade;
            // All definitions and finds are made in one transaction, committed only after the
            // loop, so an exception before then commits nothing.
            using var transaction = facade.BeginTransaction();
            // The new class joins the info group of the site class.
            var group = facade.Get<IClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId)).InfoGroupDef;
            var point = facade.Get<IGeoObjectDef>(facade.SysDefs.GetMetaId(SystemDefinitions.GeoObjectDefPointMetaId));
            // The short name is the name's first two characters, so name needs at least two
            // characters or Substring throws.
            var classDef = facade.MetaDAO.CreateClassDef(name, name.Substring(0, 2), group, null);
            facade.MetaDAO.ConnectGeoObjectDef(classDef.ObjectDef, point);
            var depth = facade.MetaDAO.CreateAttributeDef("Depth", "Depth", null);
            // The Decimal type is what the DecimalColumn test later reads back as numbers.
            depth.ZentafenDataType = ZentafenDataType.Decimal;
            classDef.ObjectDef.ConnectAttributeDef(depth, true);
            // Makes one find per depth, named "<name> 1", "<name> 2" and so on, so depths (0.5, 2)
            // give "Pit 1" and "Pit 2".
            for (int i = 0; i < depths.Length; i++)
            {
                var find = facade.DataDAO.CreateObject(classDef, null, true, true);
                find.Name = $"{name} {i + 1}";
                facade.DataDAO.SetAttributeValue(find, depth.MetaId, depths[i], AttributeHandling.CreateIfNotExisting);
                // The geo object uses the class's first symbol def.
                var geoObject = facade.DataDAO.CreateGeoObject(point, classDef.SymbolDefs.First(), null);
                // Points step one unit east from (674000, 6580000) in SRID 3006, so each find has
                // its own position in the site's system.
                geoObject.Geometry = new NtsPoint(674000 + i, 6580000) { SRID = 3006 };
                // Both entities are saved before AddGeoObject links the geo object to the find.
                facade.SaveNewEntity(find);
                facade.SaveNewEntity(geoObject);
                facade.DataDAO.AddGeoObject(geoObject, find);
            }
            transaction.Commit();
            // Returns the meta ids that the tests use to filter by class and to find the Depth
            // column.
            return (classDef.MetaId, depth.MetaId);
        }

        [Fact]
        public void ClassLayerAttributeTable_IsBuiltThroughTableSource()
        {
            var session = Open();
            // Two finds, so the table must have two shapes and two rows, and row 1 is "Pit 2".
            var (pit, _) = AddClass(session, "Pit", 0.5, 2);
            var gisDb = GisDb.GetGisDbForConnectionString(session.ConnectionString);

            // As IntrasisGISLayerTable.ReloadSource builds a class layer's table.
            var source = new GisSource(new LayerDef(_site.Idf.FileName, "Pit", pit, GeometryType.Point)) { ClassId = pit };
            var sql = TableDataUtils.GetTableSQL(gisDb, source, IntrasisObjectTableType.Class, true, false, out _, out _);
            // The layer is loaded from the SQL while the session is still open; the assertions run
            // after it closes.
            using var table = new TableSource(MapUtils.LoadPgOgrLayer(session.OgrConnectionString(), sql));
            session.Close();

            Assert.Equal((2, 2), (table.Shapefile.NumShapes, table.Table.NumRows));
            // Row 1 is the second find; FindField looks the column up by name.
            Assert.Equal("Pit 2", table.Table.get_CellValue(table.Table.FindField("Name"), 1));
        }

        [Fact]
        public void SelectionPointLayerTable_IsBuiltThroughTableSource()
        {
            var session = Open();
            // The name "Well 1" lets this test pick its own find out of the shared site.
            AddClass(session, "Well", 1);
            var gisDb = GisDb.GetGisDbForConnectionString(session.ConnectionString);

            // As IntrasisGISLayerTable.ReloadSource builds a point layer of objects of no class,
            // with the layer's (empty) id filter.
            var source = new GisSource(new LayerDef(_site.Idf.FileName, "Selection", 0, GeometryType.Point)) { FilterById = [] };
            // Objects of no class, with an empty id filter, as the selection layer starts.
            var sql = TableDataUtils.GetTableSQL(gisDb, source, IntrasisObjectTableType.Selection, true, false, out _, out _);
            using var table = new TableSource(MapUtils.LoadPgOgrLayer(session.OgrConnectionString(), sql));
            session.Close();

            // Other tests may add finds to the shared site, so the test checks that shapes and
            // rows match and that "Well 1" is among the names, not an exact count.
            Assert.Equal(table.Table.NumRows, table.Shapefile.NumShapes);
            Assert.Contains("Well 1", Enumerable.Range(0, table.Table.NumRows).Select(i => table.Table.get_CellValue(table.Table.FindField("Name"), i)));
        }

        [Fact]
        public void DatabaseViewMap_TakesTheSitesCoordinateSystem()
        {
            var session = Open();
            // 3006 is expected only because the SwerefSite fixture set it; the assertion uses
            // gisDb after the session is closed.
            var gisDb = GisDb.GetGisDbForConnectionString(session.ConnectionString);
            session.Close();

            // As DatabaseViewViewModel.SetMapControl sets its map's spatial reference.
            Assert.Equal(3006, MapUtils.GetSpatialReference(gisDb.Srid).GetEpsgCode());
        }

        [Fact]
        public void DecimalColumn_IsReadAsNumbersAndSummed()
        {
            var session = Open();
            // 0.25 + 1.5 + 3 = 4.75, the sum the statistics dialog must show as the string "4.75".
            var (sherd, depth) = AddClass(session, "Sherd", 0.25, 1.5, 3);
            var gisDb = GisDb.GetGisDbForConnectionString(session.ConnectionString);

            // As IntrasisDBTable loads a class table: each row's cell, as its TableRow reads it
            // (GetValue<double?> casts the cell; TableRow is a WPF type here), summed as the
            // column statistics do.
            var sql = TableDataUtils.GetTableSQL(gisDb, new GisSource { ClassId = sherd }, IntrasisObjectTableType.Class, false, false, out var attributes, out var subClassAttributes);
            // The InMemoryWorkspace target is what yields the MemTable that the cast below relies
            // on.
            using var table = TableDataUtils.SqlQueryToTable(sql, TableTarget.InMemoryWorkspace, attributes, subClassAttributes, gisDb);
            session.Close();
            var memTable = (MemTable)table.Table;
            // The Depth column is found by the class attribute key built from its meta id, not by
            // its display name.
            int column = memTable.GetFieldIndex(TableFieldKeys.GetClassAttributeKey(depth), true);
            // Each cell goes through FeatureRow.GetValue and a cast to double?, so a decimal read
            // back as text would fail here rather than in the sum.
            var values = memTable.DataTable.Rows.OfType<DataRow>().Select((row, i) => (double?)new FeatureRow(row, i).GetValue(column)).ToList();

            // .Value expects a Depth on every row, which AddClass gives each find.
            Assert.Equal("4.75", new ColumnStatisticsDialogViewModel(values.Select(v => v.Value).ToList()).Sum);
        }

        [Fact]
        public void GmlFile_OpensAsAnOgrLayerWithItsShapesAndRows()
        {
            // A unique temporary name; finally deletes the file whether or not the assertions
            // pass.
            var path = Path.Combine(Path.GetTempPath(), $"zentafen-{Guid.NewGuid():N}.gml");
            try
            {
                // The export wizard's GML of two points.
                var finds = new ShapefileClass();
                finds.CreateNew("", ShpfileType.SHP_POINT);
                // EditCellValue below writes by field index, 0 for Name and 1 for Depth, in the
                // order these fields are added.
                finds.EditAddField("Name", FieldType.STRING_FIELD, 0, 20);
                finds.EditAddField("Depth", FieldType.DOUBLE_FIELD, 2, 10);
                foreach (var (name, depth, wkt) in new[] { ("A", 0.5, "POINT (10 20)"), ("B", 1.25, "POINT (30 40)") })
                {
                    var shape = new ShapeClass();
                    shape.ImportFromWKT(wkt);
                    int i = finds.EditAddShape(shape);
                    finds.EditCellValue(0, i, name);
                    finds.EditCellValue(1, i, depth);
                }
                // Write must return true; it stores SRID 3006 and the layer name "Finds" in the
                // file.
                Assert.True(new GmlWriter(tkWmsBoundingBoxOrder.bbo_XY).Write(finds, false, null, path, "Finds", 3006, new List<string>()));

                // As the GIS view takes a project's GML layer (GISViewMapViewModel.ProjectAndImageLayers) and the
                // add-data wizard a GML for a scene: the OGR layer's buffer (the FeatureLayer made
                // of it draws with GDI+, which is not here).
                var buffer = (MapUtils.OpenFilename(path, out int error, false) as IOgrLayer)?.GetBuffer();

                // OpenFilename reports through error, which must be 0. If the result is not an
                // IOgrLayer, the as cast and ?. leave buffer null and these assertions fail.
                Assert.Equal((0, ShpfileType.SHP_POINT, 2), (error, buffer.ShapefileType, buffer.NumShapes));
                Assert.Equal(("B", 1.25), (buffer.CellValue[buffer.FieldIndexByName["Name"], 1], buffer.CellValue[buffer.FieldIndexByName["Depth"], 1]));
                Assert.Equal(new Coordinate(30, 40), buffer.Shape[1].ToGeometry().Coordinate);
                // The projection name comes from the 3006 that the writer put in the file.
                Assert.Equal("SWEREF99 TM", buffer.GeoProjection.Name);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GmlLayer_AsQgisNamesIt_OpensAGml32FileWithItsFeatures()
        {
            // A GML 3.2 file as OGR (QGIS) writes one, added by the source a .qgs or .qlr names.
            var path = Path.Combine(Path.GetTempPath(), $"zentafen-{Guid.NewGuid():N}.gml");
            // Two "pits" features in GML 3.2 with EPSG 3006 srsNames; the second also carries a
            // boundedBy envelope, which must not disturb reading its point.
            File.WriteAllText(path, """
                <?xml version="1.0" encoding="utf-8" ?>
                <ogr:FeatureCollection gml:id="aFeatureCollection" xmlns:ogr="http://ogr.maptools.org/" xmlns:gml="http://www.opengis.net/gml/3.2">
                  <ogr:featureMember>
                    <ogr:pits gml:id="pits.0">
                      <ogr:geometryProperty><gml:Point srsName="urn:ogc:def:crs:EPSG::3006" gml:id="pits.geom.0"><gml:pos>10 20</gml:pos></gml:Point></ogr:geometryProperty>
                      <ogr:Name>P1</ogr:Name>
                    </ogr:pits>
                  </ogr:featureMember>
                  <ogr:featureMember>
                    <ogr:pits gml:id="pits.1">
                      <gml:boundedBy><gml:Envelope srsName="urn:ogc:def:crs:EPSG::3006"><gml:lowerCorner>30 40</gml:lowerCorner><gml:upperCorner>30 40</gml:upperCorner></gml:Envelope></gml:boundedBy>
                      <ogr:geometryProperty><gml:Point srsName="urn:ogc:def:crs:EPSG::3006" gml:id="pits.geom.1"><gml:pos>30 40</gml:pos></gml:Point></ogr:geometryProperty>
                      <ogr:Name>P2</ogr:Name>
                    </ogr:pits>
                  </ogr:featureMember>
                </ogr:FeatureCollection>
                """);
            try
            {
                // As the GIS view takes a project's GML layer (GISViewMapViewModel.ProjectAndImageLayers): the file's layer of that name.
                var buffer = (MapUtils.OpenFilename(path + "|layername=pits", out int error, false) as IOgrLayer)?.GetBuffer();

                // The "|layername=pits" suffix picks that feature type from the file, which gives
                // both points, with row 1 named P2.
                Assert.Equal((0, ShpfileType.SHP_POINT, 2, "P2"), (error, buffer.ShapefileType, buffer.NumShapes, buffer.CellValue[buffer.FieldIndexByName["Name"], 1]));
                Assert.Equal(new Coordinate(30, 40), buffer.Shape[1].ToGeometry().Coordinate);
                // A layer name the file does not contain gives null rather than an empty layer.
                Assert.Null(MapUtils.OpenFilename(path + "|layername=finds", out _, false));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GmlLayer_AsQgisNamesIt_ReadsOnlyItsFeatureType_AlsoInFeatureMembers()
        {
            // A GML 3.1 file with lines of type y and points of type x, interleaved (y, x, x, y, x).
            var path = Path.Combine(Path.GetTempPath(), $"zentafen-{Guid.NewGuid():N}.gml");
            // Builds one feature of the given type with a geometry and a Name element, all in the
            // z namespace.
            string Feature(string type, string name, string geometry) =>
                $"<z:{type}><z:geometryProperty>{geometry}</z:geometryProperty><z:Name>{name}</z:Name></z:{type}>";
            // The order y, x, x, y, x interleaves the two types, so a reader that took only a run
            // of one type, or only the first type, would give the wrong counts.
            var features = new[]
            {
                Feature("y", "L1", "<gml:LineString><gml:posList>0 0 10 10</gml:posList></gml:LineString>"),
                Feature("x", "P1", "<gml:Point><gml:pos>1 20</gml:pos></gml:Point>"),
                Feature("x", "P2", "<gml:Point><gml:pos>2 20</gml:pos></gml:Point>"),
                Feature("y", "L2", "<gml:LineString><gml:posList>0 0 20 20</gml:posList></gml:LineString>"),
                Feature("x", "P3", "<gml:Point><gml:pos>3 20</gml:pos></gml:Point>"),
            };
            // Rewrites the same file with the given members and opens its layer of that name; each
            // call replaces what the previous call wrote.
            Shapefile Open(string members, string layer)
            {
                File.WriteAllText(path, $"<z:FeatureCollection xmlns:z=\"http://example.org/z\" xmlns:gml=\"http://www.opengis.net/gml\">{members}</z:FeatureCollection>");
                // As the GIS view takes a project's GML layer (GISViewMapViewModel.ProjectAndImageLayers): the file's layer of that name.
                var buffer = (MapUtils.OpenFilename(path + "|layername=" + layer, out int error, false) as IOgrLayer)?.GetBuffer();
                // Error 0 is required for each open, so a failure shows at that call rather than
                // later as a null buffer.
                Assert.Equal(0, error);
                return buffer;
            }
            try
            {
                // Wraps each feature in its own featureMember element.
                var featureMember = string.Concat(features.Select(f => $"<gml:featureMember>{f}</gml:featureMember>"));
                var x = Open(featureMember, "x");
                var y = Open(featureMember, "y");
                // The same features under a single featureMembers wrapper, read for type x.
                var members = Open($"<gml:featureMembers>{string.Concat(features)}</gml:featureMembers>", "x");

                // x gets the three points in file order, so index 2 is P3; y gets the two lines,
                // so index 1 is L2; the featureMembers form must match x.
                Assert.Equal((ShpfileType.SHP_POINT, 3, "P3"), (x.ShapefileType, x.NumShapes, x.CellValue[x.FieldIndexByName["Name"], 2]));
                Assert.Equal((ShpfileType.SHP_POLYLINE, 2, "L2"), (y.ShapefileType, y.NumShapes, y.CellValue[y.FieldIndexByName["Name"], 1]));
                Assert.Equal((ShpfileType.SHP_POINT, 3, "P3"), (members.ShapefileType, members.NumShapes, members.CellValue[members.FieldIndexByName["Name"], 2]));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
