/*
 * Wraps an external feature layer, such as one read from a shape file, as a GIS layer shown in the
 * legend, and keeps a GisSource that records where its data lives. The constructor takes the
 * feature layer and the source. Initialize refreshes Source.Path from the layer's data source.
 * CreateGisTable then builds an ExternalTable over the layer's attribute table, once. While the
 * object is being serialized the GIS table is hidden, so the saved state carries the Source
 * reference rather than table data.
 */
using System;
using System.Linq;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.IO;
using Zentafen.Map.Utils;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
    [XmlRoot(Namespace = @"http://www.heritage-board.example/Intrasis")]
    [DataContract(Name = "DynamicGisLayer", Namespace = @"http://www.heritage-board.example/Intrasis")]
    [Serializable]
    public class DynamicGisLayer : GISLayer
    {
        /// <summary>
        /// A null feature layer is rejected up front because both Name and Layer are taken from it.
        /// LayerDef stays null because the layer is typed as an external layer rather than one
        /// built from a layer definition.
        /// </summary>
        public DynamicGisLayer(IDynamicFactory dynamicFactory, IFeatureLayer featureLayer, GisSource source, IDbSession dbSession, WpfMapControl mapControl)
        {
            if (featureLayer == null)
                throw new ArgumentNullException("featureLayer");

            _dynamicFactory = dynamicFactory;

            DisplayInLegend = true;
            GisLayerType = GisLayerType.ExternalLayer;
            Name = featureLayer.Name;
            LayerDef = null;
            Layer = featureLayer;
            Source = source;
        }

        /// <summary>
        /// Kept for CreateGisTable, which passes it to the ExternalTable it builds.
        /// </summary>
        readonly IDynamicFactory _dynamicFactory;
        /// <summary>
        /// Bindgned information about external GIS shape file. Serialized on Projcet Save/Load. At Initialize the "Path" field should fetched from Layer.
        /// </summary>
        [DataMember]
        public GisSource Source { get; set; }


        /// <summary>
        /// The base setup runs first. The path is then read back from the layer itself, so a
        /// restored Source gets the layer's current path, and a missing Source is created. A layer
        /// that is not an IFeatureLayer leaves Source untouched.
        /// </summary>
        public override void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession, IWspManager wspManager, WpfMapControl mapControl, ILayer layer)
        {
            base.Initialize(dynamicFactory, dbSession, wspManager, mapControl, layer);
            var featureLayer = layer as IFeatureLayer;
            if (featureLayer != null)
            {
                var path = MapUtils.GetDataSourcePathFromLayer(featureLayer);
                if (Source == null)
                    Source = new GisSource();
                Source.Path = path;
            }
        }

        /// <summary>
        /// Builds the table at most once per layer: a second call returns early, so no second table
        /// is built and no second PropertyChanged subscription is added. Layer must be an
        /// IFeatureLayer, or the cast throws.
        /// </summary>
        public void CreateGisTable(IDbSession dbSession, WpfMapControl mapControl)
        {
            if (GISTable != null)
                return;
            var featureLayer = ((IFeatureLayer)this.Layer);
            GISTable = new ExternalTable(_dynamicFactory, dbSession, Source, mapControl, featureLayer, featureLayer.Table);
            GISTable.TableName = Name;
            this.GISTable.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(GISTable_PropertyChanged);
            GISTable.GisTableData.MapControl = mapControl;
        }

        #region No (de)serializing. We only store reference to shape file on disk

        /// <summary>
        /// HideGisTable is raised only while the object is being written and is cleared again in
        /// OnSerialized, so the live layer shows its table again afterwards.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext ctx)
        {
            HideGisTable = true;
        }

        [OnSerialized]
        private void OnSerialized(StreamingContext ctx)
        {
            HideGisTable = false;
        }

        #endregion
    }
}
