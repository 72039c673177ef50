/*
 * Tests of GIS view jobs, run against a PostgreSQL site from the shared DataAccessSite fixture and
 * against in-memory MapWinGIS shapefiles and NetTopologySuite geometries. The constructor seeds
 * class 10 with one point find and one polygon find. Each seeding statement is guarded, because
 * xUnit builds a new instance for every test while the database lives on. The layer test runs the
 * SQL that DbLayer builds straight through Npgsql. The merge, grid, divide and ellipse tests call
 * MapUtils or private static methods, the latter through reflection. The selection and
 * attribute-table tests check MapWinGIS expression queries and TableFieldProperties' info-group
 * columns.
 */
using MapWinGIS;
using Npgsql;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.Map;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Tests.DataAccess;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// The GIS view jobs of 011 through the classes its (WPF) view models create, from a site
    /// database made by the data-access code.
    /// </summary>
    [Collection("postgres")]
    public class GisJobsTests : IClassFixture<DataAccessSite>
    {
        /// <summary>
        /// Fixture shared by every test in the class; it supplies the server, the site name and
        /// logged-in sessions.
        /// </summary>
        private readonly DataAccessSite _site;

        /// <summary>
        /// Runs before every test, so the seed must be idempotent. ON CONFLICT DO NOTHING and the
        /// NOT EXISTS guards on GeoRel leave exactly one copy after repeated runs.
        /// </summary>
        public GisJobsTests(DataAccessSite site)
        {
            _site = site;
            // Class Find (10) with a point find (symbol 1) and a polygon find (symbol 2).
            using var c = site.Server.Open(site.Name);
            // Objects 1001 and 1002 are class-10 finds with public ids 500 and 501. Geo objects
            // 1003, a point under GeoDefId 39 and symbol 1, and 1004, a triangle under GeoDefId 40
            // and symbol 2, are linked to them through GeoRel.
            new NpgsqlCommand(@"
INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (40, 1, 'Area'), (60, 1, 'Stone'), (61, 1, 'Pit') ON CONFLICT DO NOTHING;
INSERT INTO ""GeoObjectDef"" VALUES (40, 'A', 'Polygon', true) ON CONFLICT DO NOTHING;
INSERT INTO ""SymbolDef"" (""SymbolId"", ""MetaId"", ""ClassId"", ""GeoDefId"", ""SymbolSize"", ""SymbolIndex"", ""Color"", ""Type"")
 VALUES (1, 60, 10, 39, 5, 0, 255, 'SimpleMarkerSymbol'), (2, 61, 10, 40, 1, 0, 65280, 'SimpleFillSymbol') ON CONFLICT DO NOTHING;
INSERT INTO ""Object"" VALUES (1001, 10, NULL, 'Stone find', 500, 1, NULL), (1002, 10, NULL, 'Pit find', 501, 1, NULL),
 (1003, 23, NULL, NULL, 502, 1, NULL), (1004, 23, NULL, NULL, 503, 1, NULL) ON CONFLICT DO NOTHING;
INSERT INTO ""GeoObject"" VALUES (1003, 39, 1, 'POINT(10 20)', NULL), (1004, 40, 2, 'POLYGON((0 0, 4 0, 4 4, 0 0))', NULL) ON CONFLICT DO NOTHING;
INSERT INTO ""GeoRel"" SELECT 1001, 1003 WHERE NOT EXISTS (SELECT 1 FROM ""GeoRel"" WHERE ""ObjectId"" = 1001);
INSERT INTO ""GeoRel"" SELECT 1002, 1004 WHERE NOT EXISTS (SELECT 1 FROM ""GeoRel"" WHERE ""ObjectId"" = 1002);", c).ExecuteNonQuery();
        }

        [Fact]
        public void ClassAddedToAGisView_GivesOneLayerPerGeometryType_WithTheClassSymbols()
        {
            // AddClassAsLayer: one LayerDef per geometry type of the class, an
            // IntrasisLayerSource, its symbols; AsMapLayer hands DbLayer's SQL to the map engine.
            var session = _site.Open("anna", "secret");
            // The GIS database is opened from the same connection the session's IdfFile describes,
            // so it sees the rows seeded above.
            var gisDb = GisDb.GetGisDbForConnectionString(session.IdfFile.BuildConnectionString());
            var classDef = session.DbFacade.Get<IClassDef>(10);
            var layers = new Dictionary<GeometryType, (string name, List<int> ids, List<string> symbols)>();
            foreach (var geomType in gisDb.ClassGeometries[10])
            {
                // The constructor is given Undefined and Default; the initializer then overwrites
                // the geometry type, the geo object type and the special query for this layer.
                var layerDef = new LayerDef(session.IdfFile.FileName, "Class Find", 10, GeometryType.Undefined, SpecialLayerQuery.Default)
                    { GeometryType = geomType, GeoObjectType = geomType.ToGeoObjectType(), SpecialLayerQuery = SpecialLayerQuery.LayerDefBased };
                var source = IntrasisLayerSource.CreateIntrasisLayerSource(session, layerDef, session.IdfFile.FileName, gisDb.Srid, geomType);
                // DbLayer takes the LayerDef from the layer source rather than the one built
                // above, so the SQL tested is whatever CreateIntrasisLayerSource produced.
                var dbLayer = new DbLayer(gisDb, source.LayerDef, geomType, false);
                var ids = new List<int>();
                // The layer's SQL is run on a fresh connection and only the PublicId column is
                // read, so the test checks which objects the layer would show, not their
                // geometries.
                using (var c = _site.Server.Open(_site.Name))
                using (var reader = new NpgsqlCommand(dbLayer.LayerDef.Sql, c).ExecuteReader())
                    while (reader.Read())
                        ids.Add(reader.GetInt32(reader.GetOrdinal("PublicId")));
                // Builds the unique-value symbol from class 10's definition and its symbols for
                // this geometry type; each value style is recorded as "value label".
                var symbol = SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { classDef }, gisDb.GetSymbolsForClasses(new List<int> { 10 }, geomType), geomType);
                layers[geomType] = (dbLayer.Name, ids, symbol.ValueStyles.Select(v => v.Value + " " + v.Label).ToList());
            }

            // Dictionary enumeration order is not specified, so the keys are sorted before
            // comparing.
            Assert.Equal(new[] { GeometryType.Point, GeometryType.Polygon }, layers.Keys.OrderBy(g => g));
            // Only find 500 is linked to the point geo object, and only 501 (next line) to the
            // triangle.
            Assert.Equal(new[] { 500 }, layers[GeometryType.Point].ids);
            Assert.Equal(new[] { 501 }, layers[GeometryType.Polygon].ids);
            // Only the prefix is fixed; the text after the parenthesis is left unchecked.
            Assert.StartsWith("Class Find (", layers[GeometryType.Point].name);
            // Value 1 is the symbol id; the label joins the class name with the name of the
            // symbol's definition (MetaId 60, Stone).
            Assert.Equal(new[] { "1 Find (Stone)" }, layers[GeometryType.Point].symbols);
            Assert.Equal(new[] { "2 Find (Pit)" }, layers[GeometryType.Polygon].symbols);
        }

        [Fact]
        public void EditViewMergeToPolygon_JoinsTheSelectedLinesIntoOnePolygonFromTheChosenSource()
        {
            // Merge: MergeToPolygonCommand clones the selected line features and builds the
            // polygon with MapUtils, unsorted first and in the order the user sorted them after.
            var shapefile = new ShapefileClass();
            // An empty file name makes an in-memory polyline shapefile with nothing written to
            // disk.
            shapefile.CreateNew("", ShpfileType.SHP_POLYLINE);
            // The three segments form the triangle (0 0), (10 0), (10 10), whose area is 10 * 10 /
            // 2 = 50. The second runs against the ring's direction, so the merge must orient and
            // join ends itself.
            foreach (var line in new[] { "LINESTRING(0 0, 10 0)", "LINESTRING(10 10, 0 0)", "LINESTRING(10 0, 10 10)" })
            {
                var shape = new ShapeClass();
                Assert.True(shape.ImportFromGeometry(new NetTopologySuite.IO.WKTReader().Read(line), true, true));
                shapefile.EditAddShape(shape);
            }
            // Each feature wraps the shape at index i of the shapefile; no layer or map is
            // attached.
            var features = Enumerable.Range(0, 3).Select(i => (IFeature)new Feature(null, shapefile, null, i)).ToList();
            // A separate copy, so that removing the chosen source does not alter the features
            // list.
            var others = features.ToList();
            // Passed by ref; the merge chooses the source feature and hands it back through this
            // variable.
            IFeature source = null;

            var merged = MapUtils.BuildPolygonWithLines(shapefile, ref source, features, others, new[] { "1\t501" });
            // The result must be a polygon of area 50 within 9 decimals, which proves all three
            // lines were joined.
            Assert.Equal(50, Assert.IsType<NetTopologySuite.Geometries.Polygon>(merged).Area, 9);
            Assert.Equal(1, source.Index);
            // The chosen feature is taken out of the other features' list.
            Assert.DoesNotContain(source, others);

            // Sorted order 2, 0, 1 chains (10 0)-(10 10), (0 0)-(10 0), (10 10)-(0 0). The first
            // entry's feature becomes the source, and the joined ring must still be valid.
            var sorted = MapUtils.BuildPolygonWithSortedLines(shapefile, ref source, features, features.ToList(), new[] { "2\t", "0\t", "1\t" });
            Assert.Equal(2, source.Index);
            Assert.Equal(50, sorted.Area, 9);
            Assert.True(sorted.IsValid, sorted.ToString());
        }

        [Fact]
        public void EditViewGridTool_CoversTheTurnedPolygonWithSquaresAtItsHeight_ClippedToTheGeoObject()
        {
            // Grid and square tool: CreateGridAndSquareTool stores the squares of MapUtils'
            // grid over its polygon, turned by the preview angle and clipped to the geo object.
            var reader = new NetTopologySuite.IO.WKTReader();
            // A 4 by 2 rectangle, area 8.
            var polygon = (NetTopologySuite.Geometries.Polygon)reader.Read("POLYGON((0 0, 0 2, 4 2, 4 0, 0 0))");

            var squares = MapUtils.CreateGridAndSquare(null, 7, 1, polygon, null, 90);
            // Eight unit squares exactly tile the 4 by 2 rectangle, so no square is made beyond
            // it.
            Assert.Equal(8, squares.Count);
            // Unioning the squares and clipping them to the rectangle gives area 8, so the
            // rectangle is fully covered despite the 90 turn.
            Assert.Equal(8, NetTopologySuite.Operation.Union.CascadedPolygonUnion.Union(squares.ToArray()).Intersection(polygon).Area, 6);
            Assert.All(squares, q => Assert.Equal(7, q.Coordinate.Z));

            // The clip area, x 0.2 to 1.8 and y 0.2 to 0.8, overlaps the squares at x 0 to 1 and 1
            // to 2 in the bottom row only, so two squares remain.
            Assert.Equal(2, MapUtils.CreateGridAndSquare(null, 7, 1, polygon, reader.Read("POLYGON((0.2 0.2, 0.2 0.8, 1.8 0.8, 1.8 0.2, 0.2 0.2))"), 0).Count);
            Assert.Null(MapUtils.CreateGridAndSquare(null, 7, 0, polygon, null, 0));
        }

        [Fact]
        public void EditViewDivide_ACutCrossingAConcaveAreaTwice_GivesItsCutPointsAtTheBoundaryHeights()
        {
            // Divide: DivideObjectCommand takes the points where the drawn line (Z 0)
            // crosses the geo object, each given the height of the boundary segment it lies on.
            // The U-shaped area is crossed in two stretches; its heights are Y / 2 everywhere.
            var area = new NetTopologySuite.IO.WKTReader().Read("POLYGON Z((0 0 0, 30 0 0, 33 20 10, 20 20 10, 21 10 5, 10 10 5, 11 20 10, 0 20 10, 0 0 0))");
            // The cut runs from y 15.3 to 14.1 at Z 0. It crosses the U's left arm from x 0 to
            // about 10 and its right arm from about 21 to about 31, giving four boundary points.
            var cut = new NetTopologySuite.Geometries.LineString(new NetTopologySuite.Geometries.Coordinate[] { new NetTopologySuite.Geometries.CoordinateZM(-5, 15.3, 0, 0), new NetTopologySuite.Geometries.CoordinateZM(37, 14.1, 0, 0) });
            // The method is private static, so reflection reaches it by name; a rename would make
            // GetMethod return null.
            var intersectionPointsZ = typeof(DivideObjectCommand).GetMethod("IntersectionPointsZ", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            var points = (List<NetTopologySuite.Geometries.Point>)intersectionPointsZ.Invoke(null, new object[] { area, cut });
            // Each point takes its Z from the boundary segment, Y / 2, rather than the cut's 0.
            Assert.Equal(4, points.Count);
            Assert.All(points, p => Assert.Equal(p.Y / 2, p.Z, 9));
        }

        [Fact]
        public void DrawEllipse_LiesAlongTheDraggedLine()
        {
            // Draw an ellipse: NewEllipseTool lays the ellipse over the drag, turned by
            // DrawToolBase.Angle, which measures counter-clockwise from east.
            Assert.Equal((135.0, 90.0, 225.0), (DrawToolBase.Angle(0, 0, -1, 1), DrawToolBase.Angle(0, 0, 0, 1), DrawToolBase.Angle(0, 0, -1, -1)));
            // Private static, reached through reflection as in the divide test.
            var createEllipse = typeof(NewEllipseTool).GetMethod("CreateEllipse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // A drag due east of length 10, and one up and to the left, also of length 10.
            foreach (var (x, y) in new[] { (10.0, 0.0), (-6.0, 8.0) })
            {
                var ellipse = (NetTopologySuite.Geometries.Polygon)createEllipse.Invoke(null, new object[] { new PointClass { x = 0, y = 0 }, x, y });
                // The centroid lies at the drag's midpoint, rounded to 6 places to absorb the
                // error of approximating the curve.
                Assert.Equal((x / 2, y / 2), (Math.Round(ellipse.Centroid.X, 6), Math.Round(ellipse.Centroid.Y, 6)));
                // The whole segment from the press point to the release point lies inside the
                // ellipse.
                Assert.True(ellipse.Contains(new NetTopologySuite.Geometries.LineString(new[] { new NetTopologySuite.Geometries.Coordinate(0, 0), new NetTopologySuite.Geometries.Coordinate(x, y) })));
            }
        }

        [Fact]
        public void SelectionByAttribute_CopiesOnlyTheShapesTheWhereClauseMatches()
        {
            // Query a layer: the where clause goes through the layer's table query,
            // and the matching shapes are copied with their attributes (DeepClone with an expression).
            var shapefile = new ShapefileClass();
            // An in-memory point shapefile; fields are added before shapes, and their order sets
            // the field indexes 0 (Name) and 1 (Weight).
            shapefile.CreateNew("", ShpfileType.SHP_POINT);
            shapefile.EditAddField("Name", FieldType.STRING_FIELD, 0, 20);
            shapefile.EditAddField("Weight", FieldType.DOUBLE_FIELD, 2, 10);
            foreach (var (name, weight, x) in new[] { ("Pit", 1.0, 0), ("Stone", 7.5, 1), ("Sherd", 2.0, 2) })
            {
                var shape = new ShapeClass();
                Assert.True(shape.ImportFromGeometry(new NetTopologySuite.IO.WKTReader().Read($"POINT({x} 0)"), false, false));
                // EditAddShape returns the new shape's index, which addresses its attribute cells.
                int index = shapefile.EditAddShape(shape);
                shapefile.EditCellValue(0, index, name);
                shapefile.EditCellValue(1, index, weight);
            }

            // Pit matches by name and Stone by weight 7.5 > 5; Sherd (2.0) matches neither.
            var selected = shapefile.DeepClone("Name = 'Pit' OR [Weight] > 5", null);

            Assert.Equal(2, selected.NumShapes);
            // The clone keeps the source order and copies the attribute values with the shapes.
            Assert.Equal(new[] { "Pit", "Stone" }, Enumerable.Range(0, 2).Select(i => (string)selected.get_CellValue(0, i)));
            // Every weight is below 100, so the negation matches no shape and gives 0.
            Assert.Equal(0, shapefile.FeatureCount("NOT [Weight] < 100"));
        }

        [Fact]
        public void AttributeTable_ShowsTheParentColumnOfEachInfoGroupLinkedByTheSameRelation()
        {
            // A sherd (512) is part of a find (info group Finds) and of a layer (info group Layers);
            // its table holds the stored column of the layers' parent id.
            using (var c = _site.Server.Open(_site.Name))
                new NpgsqlCommand(@"
INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (31, 1, 'Layers'), (41, 1, 'Layer') ON CONFLICT DO NOTHING;
INSERT INTO ""InfoGroupDef"" VALUES (31, true, 1) ON CONFLICT DO NOTHING;
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (41, 'L') ON CONFLICT DO NOTHING;
INSERT INTO ""ClassDef"" (""MetaId"", ""InfoGroupDefId"") VALUES (41, 31) ON CONFLICT DO NOTHING;
INSERT INTO ""RelationRule"" VALUES (21, 41, 10, true, NULL);
INSERT INTO ""SysDefs"" VALUES (31, 31), (41, 41) ON CONFLICT DO NOTHING;
INSERT INTO ""Object"" VALUES (1011, 10, NULL, 'Pit', 510, 1, NULL), (1012, 41, NULL, 'Layer 1', 511, 1, NULL),
 (1013, 10, NULL, 'Sherd', 512, 1, NULL) ON CONFLICT DO NOTHING;
INSERT INTO ""ObjectRel"" VALUES (1011, 1013, 21), (1012, 1013, 21);", c).ExecuteNonQuery();
            // The session opens after the rows above are inserted, so it reads the new info group,
            // class and relations.
            var session = _site.Open("anna", "secret");
            // The table already holds the key column for info group 31 by relation 21, before
            // TableFieldProperties inspects it.
            var table = new TableClass();
            table.EditAddField(TableFieldKeys.GetInfoGroupRelIdKey(31, 21), FieldType.INTEGER_FIELD, 0, 10);
            // The constructor is not public, so Activator is told to allow non-public
            // constructors.
            var fields = (Zentafen.Project.Tables.TableFieldProperties)Activator.CreateInstance(typeof(Zentafen.Project.Tables.TableFieldProperties), true);

            // Initialize is private; it gets the session, the one selected object (public id 512)
            // and the table to inspect.
            typeof(Zentafen.Project.Tables.TableFieldProperties).GetMethod("Initialize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(fields, new object[] { session, true, null, null, false, new List<IObject> { session.DbFacade.GetObjectByPublicId(512) }, table });

            // One field for each parent's info group, 30 and 31, both reached through relation 21;
            // they are sorted before comparing.
            Assert.Equal(new[] { (30, 21), (31, 21) }, fields.InfoGroupRelationFields.Select(ig => (ig.InfoGroupId, ig.RelationDefId)).OrderBy(p => p));
            Assert.True(fields.InfoGroupRelationFields.Single(ig => ig.InfoGroupId == 31).Id.IsVisible);
        }
    }
}
