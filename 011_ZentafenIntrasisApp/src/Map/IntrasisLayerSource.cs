/*
 * Describes a database-backed map layer built from an IDbSession and a LayerDef, and turns that
 * description into a feature layer for a WpfMapControl. The factory reads the connection string
 * from the session's IdfFile, and the constructor stores it with the SRID, geometry type and
 * LayerDef. AsMapLayer later uses that connection string to find the GisDb and load the layer's
 * SQL into the map. Explicit IPluginLayerSource members expose the same Id, geometry type and
 * dataset name to plugin callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using DM = Zentafen.Db.Common;
using DME = Zentafen.Db.Common.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.Map
{
    public class IntrasisLayerSource : LayerSource, IIntrasisLayerSource, IPluginLayerSource
    {
        private IDbSession _dbSession;

        /// <summary>
        /// Entry point for callers outside the assembly, since both constructors are internal; the
        /// session must have an IdfFile for the connection string to be built.
        /// </summary>
        public static IIntrasisLayerSource CreateIntrasisLayerSource(IDbSession dbSession, LayerDef layerDef, string ipfFileName, int srid, DME.GeometryType geomType)
        {
            string connectionString = dbSession.IdfFile.BuildConnectionString();
            string dataSourceInfo = DbUtils.BuildDataSourceString(dbSession);

            return new IntrasisLayerSource(dbSession, dataSourceInfo, connectionString, layerDef, ipfFileName, srid, geomType);
        }

        internal IntrasisLayerSource(IDbSession dbSession, string dataSourceInfo, string connectionString, LayerDef layerDef, string ipfFileName, int srid, DME.GeometryType geomType)
        {
            // The shared static counter gives each new layer source a distinct, increasing Id.
            Id = LayerSource.NextId++;
            _dbSession = dbSession;
            LayerDef = layerDef; 
            GeometryType = geomType;
            ConnectionString = connectionString;
            Srid = srid;

            // The LayerDef keeps its own object type only when both it and the geometry type are
            // Polygon; otherwise it is overwritten from the geometry type, e.g. a Polygon LayerDef
            // with Point geometry is switched. This changes the passed LayerDef instance itself,
            // so other holders of it see the new value.
            if (LayerDef.GeoObjectType != GeoObjectType.Polygon || geomType != DME.GeometryType.Polygon)
            {
                LayerDef.GeoObjectType = geomType.ToGeoObjectType();
            }
        }

        internal IntrasisLayerSource(IDbSession dbSession, string dataSourceInfo, string connectionString, GISLayer gisLayer, GISTable gisTable, string ipfFileName, int srid, DME.GeometryType geomType)
        {
            Id = LayerSource.NextId++;
            _dbSession = dbSession;
            // This overload takes its LayerDef from the GIS table's source, so the same type
            // correction below applies to that shared instance.
            LayerDef = gisTable.Source.LayerDef;
            GeometryType = geomType;
            ConnectionString = connectionString;
            Srid = srid;

            if (LayerDef.GeoObjectType != GeoObjectType.Polygon || geomType != DME.GeometryType.Polygon)
            {
                LayerDef.GeoObjectType = geomType.ToGeoObjectType();
            }
        }

        public bool AlterOid { get; set; }

        public LayerDef LayerDef { get; } 

        public string ConnectionString { get; }

        public int Srid { get; }

        public bool IsCached { get; }

        protected static int NextFeatureId = 1;

        public IFeatureLayer AsMapLayer(WpfMapControl mapControl, LibSymbol.Symbol.ISymbol symbol, 
            out string name, 
             IList<DME.AttributeDef> attributes = null,
             IList<DME.AttributeDef> subClassAttributes = null)
        {
            name = null;

            GisDb gisDb = GisDb.GetGisDbForConnectionString(ConnectionString);
            Zentafen.Map.Entities.DbLayer dbLayer = new Zentafen.Map.Entities.DbLayer(gisDb, LayerDef, GeometryType, false);
            FeatureLayer layer = MapUtils.LoadPostGISLayer(
                    mapControl,
                    gisDb,
                    dbLayer.LayerDef.Sql,
                    dbLayer.Name,
                    symbol,
                    attributes,
                    subClassAttributes) as FeatureLayer;
            // A load result that is null or not a FeatureLayer yields null, and the out name stays
            // null.
            if (layer == null) { return null; }

            name = dbLayer.Name;
            // An SRID of zero or less applies no spatial reference, so the layer keeps whatever
            // reference loading gave it.
            ISpatialReference spatialReference = Srid > 0 ? MapUtils.GetSpatialReference(Srid) : null;
            if (spatialReference != null)
            {
                layer.SpatialReference = spatialReference;
            }

            // The LayerDef Guid is stored in Tag so the map layer can be matched back to its
            // definition.
            layer.Tag = LayerDef.Guid;
            layer.LayerDef = LayerDef;

            layer.Validate();

            MapUtils.AdjustFieldNames(layer.Shapefile);

            return layer;
        }

        public void Initialize(object gisLayer)
        {
        }

        /// <summary>
        /// These explicit implementations only forward to the members this class already has.
        /// </summary>
        int IPluginLayerSource.Id => this.Id;

        DM.Entities.GeometryType IPluginLayerSource.GeometryType => this.GeometryType;

        string IPluginLayerSource.LocalDatasetName => this.LocalDatasetName;
    }

}
