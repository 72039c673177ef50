using System.Xml.Serialization;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Map;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Tests.Infrastructure;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;
using NtsPoint = NetTopologySuite.Geometries.Point;

namespace Zentafen.Tests.Map
{
    /// <summary>
    /// A GIS view's class layers on a site made from the shipped template: two classes, each with
    /// a find and its geo object, loaded as MapUtils.LoadPostGISLayer loads them.
    /// </summary>
    [Collection("postgres")]
    public class ClassLayerTests : IClassFixture<TemplateSite>
    {
        private readonly TemplateSite _site;

        public ClassLayerTests(TemplateSite site)
        {
            _site = site;
        }

        /// <summary>A class (as 003 adds one) with its geo-object type and one find of it with its geo object; its MetaId.</summary>
        private static int AddClassWithFind(IDbSession session, string name, int geoObjectSystemId, NetTopologySuite.Geometries.Geometry geometry)
        {
            var facade = session.DbFacade;
            using var transaction = facade.BeginTransaction();
            var group = facade.Get<IClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId)).InfoGroupDef;
            var geoObjectDef = facade.Get<IGeoObjectDef>(facade.SysDefs.GetMetaId(geoObjectSystemId));
            var classDef = facade.MetaDAO.CreateClassDef(name, name.Substring(0, 2), group, null);
            facade.MetaDAO.ConnectGeoObjectDef(classDef.ObjectDef, geoObjectDef);
            var find = facade.DataDAO.CreateObject(classDef, null, true, true);
            find.Name = name + " 1";
            var geoObject = facade.DataDAO.CreateGeoObject(geoObjectDef, classDef.SymbolDefs.First(), null);
            geoObject.Geometry = geometry;
            facade.SaveNewEntity(find);
            facade.SaveNewEntity(geoObject);
            facade.DataDAO.AddGeoObject(geoObject, find);
            transaction.Commit();
            return classDef.MetaId;
        }

        [Fact]
        public void TwoClassLayers_LoadThroughOgrWithTheirFeaturesInTheSitesSystem()
        {
            // Each class layer's SQL (DbLayer, as IntrasisLayerSource.AsMapLayer builds it)
            // run on the site's OGR connection; the rows come back as shapes and table rows.
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            int pit = AddClassWithFind(session, "Pit", SystemDefinitions.GeoObjectDefPointMetaId, new NtsPoint(674000.5, 6580000.25) { SRID = 3006 });
            int wall = AddClassWithFind(session, "Wall", SystemDefinitions.GeoObjectDefPolygonMetaId,
                new NetTopologySuite.IO.WKTReader().Read("POLYGON ((674000 6580000, 674000 6580010, 674004 6580010, 674004 6580000, 674000 6580000))"));
            var gisDb = GisDb.GetGisDbForConnectionString(session.IdfFile.BuildConnectionString());
            session.Close();

            OgrLayer Load(int classId, string name, GeometryType type) =>
                MapUtils.LoadPgOgrLayer(gisDb.OgrConnectionString(), new DbLayer(gisDb, new LayerDef(_site.Idf.FileName, name, classId, type), type, false).LayerDef.Sql);
            var pits = Load(pit, "Pit", GeometryType.Point);
            var walls = Load(wall, "Wall", GeometryType.Polygon);

            Assert.Equal((ShpfileType.SHP_POINT, ShpfileType.SHP_POLYGON), (pits.ActiveShapeType, walls.ActiveShapeType));
            var buffer = pits.GetBuffer();
            Assert.Equal(1, buffer.NumShapes);
            Assert.Equal("Pit 1", buffer.CellValue[buffer.FieldIndexByName["Name"], 0]);
            Assert.Equal(new Coordinate(674000.5, 6580000.25), buffer.Shape[0].ToGeometry().Coordinate);
            Assert.Equal(40, walls.GetBuffer().Shape[0].Area);
            Assert.Equal((tkUnitsOfMeasure.umMeters, "SWEREF99 TM"), (pits.GeoProjection.LinearUnits, pits.GeoProjection.Name));
            // A database layer is read again from its query when a GIS view is cloned.
            Assert.Equal("Pit 1", pits.Clone().GetBuffer().CellValue[buffer.FieldIndexByName["Name"], 0]);

            Assert.Null(MapUtils.LoadPgOgrLayer(gisDb.OgrConnectionString(), "SELECT no_such_column FROM \"GeoObject\""));
        }

        [Fact]
        public void AMultipointClassLayer_ReadBackFromAQgs_KeepsItsTypeAndItsFilter()
        {
            // A .qgs holds a class layer's geometry as ToName writes it; opened again,
            // the layer source (as GISViewMapViewModel builds it) and its SQL rest on that type.
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            int stones = AddClassWithFind(session, "Stones", SystemDefinitions.GeoObjectDefMultipointMetaId,
                new NetTopologySuite.IO.WKTReader().Read("MULTIPOINT ((674000 6580000), (674001 6580002))"));
            AddClassWithFind(session, "Post", SystemDefinitions.GeoObjectDefPointMetaId, new NtsPoint(674002, 6580002));
            var qgs = Path.Combine(Path.GetTempPath(), $"multipoint{stones}.qgs");
            File.WriteAllText(qgs, $"<qgis><projectlayers><maplayer geometry=\"{GeoObjectType.Multipoint.ToName()}\" type=\"vector\"><layername>Stones</layername></maplayer></projectlayers></qgis>");
            // QGisImport's serializer, less the renderer (its symbols hold WPF types, which this host lacks).
            var noRenderer = new XmlAttributeOverrides();
            noRenderer.Add(typeof(QGisProjectLayersMapLayer), nameof(QGisProjectLayersMapLayer.MapLayerRendererV2), new XmlAttributes { XmlIgnore = true });
            QGisProjectLayersMapLayer mapLayer;
            using (var reader = System.Xml.XmlReader.Create(qgs))
                mapLayer = ((QGis)new XmlSerializer(typeof(QGis), noRenderer).Deserialize(reader)).ProjectLayers.Single();
            File.Delete(qgs);

            var layerDef = new LayerDef(_site.Idf.FileName, "Stones", stones, GeometryType.NotSet);
            IntrasisLayerSource.CreateIntrasisLayerSource(session, layerDef, _site.Idf.FileName, 3006, mapLayer.geometry.ToGeometryType());
            Assert.Equal(GeoObjectType.Multipoint, layerDef.GeoObjectType);
            var gisDb = GisDb.GetGisDbForConnectionString(session.IdfFile.BuildConnectionString());
            session.Close();
            var layer = MapUtils.LoadPgOgrLayer(gisDb.OgrConnectionString(), new DbLayer(gisDb, layerDef, mapLayer.geometry.ToGeometryType(), false).LayerDef.Sql);
            Assert.Equal((ShpfileType.SHP_MULTIPOINT, 1, 2), (layer.ActiveShapeType, layer.GetBuffer().NumShapes, layer.GetBuffer().Shape[0].NumPoints));
        }
    }
}
