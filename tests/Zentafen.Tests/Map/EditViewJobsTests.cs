using System.Data;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Map.Utils;
using Zentafen.Tests.Infrastructure;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;

namespace Zentafen.Tests.Map
{
    /// <summary>
    /// The edit view's map jobs through the calls the program makes on the map's shape
    /// editor, undo list and layers (the map control and the view models are WPF and Windows Forms).
    /// </summary>
    [Collection("postgres")]
    public class EditViewJobsTests : IClassFixture<TemplateSite>
    {
        private readonly TemplateSite _site;

        public EditViewJobsTests(TemplateSite site)
        {
            _site = site;
        }

        /// <summary>The map's shape editor and undo list over the layers (handle = index), joined as the map joins them.</summary>
        private static (ShapeEditor editor, UndoList undoList) MapEditor(params Shapefile[] layers)
        {
            var undoList = new UndoList { Shapefiles = h => layers[h] };
            var editor = new ShapeEditor { Shapefiles = h => layers[h], UndoList = undoList };
            undoList.ShapeEditor = editor;
            return (editor, undoList);
        }

        private static Shapefile Layer(ShpfileType type)
        {
            var sf = new ShapefileClass();
            sf.CreateNew("", type);
            return sf;
        }

        [Fact]
        public void AVertexMovedWithTheEditTool_IsUndoneAndRedone_AndTheEditIsSavedToTheGeoObject()
        {
            // A find with a polygon geo object on a site made from the template (as 003 adds a class).
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var facade = session.DbFacade;
            var reader = new NetTopologySuite.IO.WKTReader();
            IGeoObject geoObject;
            int publicId;
            using (var transaction = facade.BeginTransaction())
            {
                var geoObjectDef = facade.Get<IGeoObjectDef>(facade.SysDefs.GetMetaId(SystemDefinitions.GeoObjectDefPolygonMetaId));
                var classDef = facade.MetaDAO.CreateClassDef("Pit", "Pi", facade.Get<IClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId)).InfoGroupDef, null);
                facade.MetaDAO.ConnectGeoObjectDef(classDef.ObjectDef, geoObjectDef);
                var find = facade.DataDAO.CreateObject(classDef, null, true, true);
                geoObject = facade.DataDAO.CreateGeoObject(geoObjectDef, classDef.SymbolDefs.First(), null);
                var square = reader.Read("POLYGON ((0 0, 0 10, 10 10, 10 0, 0 0))");
                square.SRID = 3006;
                geoObject.Geometry = square;
                facade.SaveNewEntity(find);
                facade.SaveNewEntity(geoObject);
                facade.DataDAO.AddGeoObject(geoObject, find);
                transaction.Commit();
                publicId = find.PublicId;
            }

            // The edit view's Polygons layer holds its shape (AddGeoObjects); the edit tool's double
            // click starts editing it, a drag moves the corner (10 10) (what the map does in the
            // tool's cmSplitByPolyline), and Finish sketch saves the edit into the undo list.
            var polygons = Layer(OgcGeometryType.Polygon.ToShpfileType(true, true));
            polygons.EditAddShape((Shape)geoObject.Geometry.ToShape());
            var (editor, undoList) = MapEditor(polygons);
            Assert.True(editor.StartEdit(0, 0));
            var corner = editor.RawData.get_Point(2);
            (corner.x, corner.y) = (12, 14);
            Assert.True(editor.SaveChanges());
            var moved = "POLYGON ((0 0, 0 10, 12 14, 10 0, 0 0))";
            Assert.Equal(moved, polygons.Shape[0].ExportToWKT());

            Assert.True(undoList.Undo(false));
            Assert.Equal("POLYGON ((0 0, 0 10, 10 10, 10 0, 0 0))", polygons.Shape[0].ExportToWKT());
            Assert.True(undoList.Redo());

            // Save edits (EditObjectTreeViewModel.SaveObjects): the feature's shape becomes the geo
            // object's geometry, saved in one transaction.
            using (var transaction = facade.BeginTransaction(IsolationLevel.ReadCommitted))
            {
                geoObject.Geometry = polygons.Shape[0].ToGeometry(3006);
                facade.SaveNewEntity(geoObject);
                transaction.Commit();
            }
            session.Close();

            var read = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(read.ZentafenLogin(_site.UserName, _site.Password));
            Assert.True(reader.Read(moved).EqualsTopologically(read.DbFacade.GetObjectByPublicId(publicId).GeoRels.Single().GeoObject.Geometry));
            read.Close();
        }

        [Fact]
        public void ADividedMultiLine_KeepsThePartTheDividerOnlyTouches()
        {
            // Divide (DivideObjectCommand.SplitFeature): the divider crosses the first part and
            // ends on the second part's start.
            var reader = new NetTopologySuite.IO.WKTReader();
            var lines = reader.Read("MULTILINESTRING ((0 0, 10 0), (5 5, 10 5))");

            var parts = lines.SplitGeometry((LineString)reader.Read("LINESTRING (5 -1, 5 5)"));

            Assert.Equal(3, parts.Count);
            Assert.Equal(lines.Length, parts.Sum(p => p.Length), 9);
        }

        [Fact]
        public void AShapeDrawnWithNoObjectSelected_FindsTheDefinitionOfItsType()
        {
            // EditViewMapViewModel's and the geo-object properties dialog's lookups by stored type name.
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var defs = session.DbFacade.ListEntitiesOfIType<IGeoObjectDef>();
            foreach (var type in new[] { "Multipoint", GeoObjectType.Point.ToString(), GeoObjectType.Polyline.ToString(), GeoObjectType.Polygon.ToString(), GeoObjectType.Square.ToString() })
                Assert.Equal(type, defs.Single(x => x.Type == type).GeoObjectType.ToString());
            session.Close();
        }

        [Fact]
        public void UndoPointTakesBackTheSketchsLastVertex_AndThePolygonSketchIsFinishedWithItsRingClosed()
        {
            // The map digitizes a point into the Points layer (saved at once), then a polygon's
            // vertices into the shape editor; Undo point (UndoList.Undo(false)) takes back the
            // sketch's last vertex, not the saved point; Finish sketch (FinishSketchAction) stores it.
            var points = Layer(ShpfileType.SHP_POINTZ);
            var polygons = Layer(OgcGeometryType.Polygon.ToShpfileType(true, true));
            var (editor, undoList) = MapEditor(points, polygons);
            editor.AddVertex(0, points.ShapefileType, 5, 5);
            Assert.True(editor.SaveChanges());
            foreach (var (x, y) in new[] { (0, 0), (0, 10), (10, 10), (30, 30) })
                editor.AddVertex(1, polygons.ShapefileType, x, y);

            Assert.True(undoList.Undo(false));
            Assert.Equal(1, points.NumShapes);
            editor.AddVertex(1, polygons.ShapefileType, 10, 0);

            var geom = editor.RawData.Clone().ToGeometry(3006, false);
            editor.Clear();
            int index = polygons.EditAddShape(geom.ToShape() as Shape);
            Assert.Equal(100, polygons.Shape[index].Area, 9);
            Assert.Equal(1, undoList.UndoCount);
        }
    }
}
