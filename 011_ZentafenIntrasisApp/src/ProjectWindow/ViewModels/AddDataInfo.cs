using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.LibSymbol;
using Zentafen.LibSymbol.Symbol;
using MapWinGIS;
using Zentafen.Project.Tables;
using Zentafen.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Provides information of objects to be added to GIS view.
    /// </summary>
    public class AddDataInfo
    {
        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying external database session.
        /// </summary>
        /// <param name="externalDbSession"></param>
        public AddDataInfo(IDbSession externalDbSession)
        {
            // Each constructor fills only the properties that belong to its kind of source; all
            // others keep their default of null or false, so consumers tell the kinds apart by
            // which properties are set.
            ExternalDbSession = externalDbSession;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying external database session.
        /// </summary>
        /// <param name="externalDbSession"></param>
        /// <param name="classes">List of specified classes.</param>
        public AddDataInfo(IDbSession externalDbSession, List<IClassDef> classes)
        {
            ExternalDbSession = externalDbSession;
            Classes = classes;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying external database session.
        /// </summary>
        /// <param name="externalDbSession"></param>
        /// <param name="subClasses">List of specified sub-classes.</param>
        public AddDataInfo(IDbSession externalDbSession, List<ISubClassDef> subClasses)
        {
            ExternalDbSession = externalDbSession;
            SubClasses = subClasses;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying layer.
        /// </summary>
        /// <param name="layer">The map layer.</param>
        public AddDataInfo(ILayer layer)
        {
            Layer = layer;
            // Setting null explicitly matches the default; it records that this kind carries no
            // target group and no file.
            GroupLayer = null;
            FileName = null;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying table and filename.
        /// </summary>
        /// <param name="table">The mapwingis table.</param>
        /// <param name="fileName">The filename.</param>
        public AddDataInfo(ITable table, string fileName)
        {
            Layer = null;
            Table = table;
            GroupLayer = null;
            FileName = fileName;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying table, filename and table name.
        /// </summary>
        /// <param name="table">The mapwingis table.</param>
        /// <param name="fileName">The filename.</param>
        /// <param name="tableName">The table name.</param>
        public AddDataInfo(ITable table, string fileName, string tableName)
        {
            Layer = null;
            Table = table;
            GroupLayer = null;
            FileName = fileName;
            TableName = tableName;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer and filename.
        /// </summary>
        /// <param name="grpLayer">The group layer.</param>
        /// <param name="fileName">The filename.</param>
        public AddDataInfo(IGroupLayer grpLayer, string fileName)
        {
            Layer = null;
            GroupLayer = grpLayer;
            FileName = fileName;
        }

        /// <summary>
        /// Ties the group layer to the 2D GIS view model that should receive it, leaving the file
        /// name and layer empty.
        /// </summary>
        public AddDataInfo(GISViewViewModel gisViewViewModel, IGroupLayer grpLayer)
        {
            GisViewViewModel = gisViewViewModel;
            Layer = null;
            FileName = null;
            GroupLayer = grpLayer;
        }
        /// <summary>
        /// Only the 3D scene view model is set; every layer, group and file property stays unset.
        /// </summary>
        public AddDataInfo(GisView3DSceneViewModel gisView3DSceneViewModel)
        {
            GisView3DSceneViewModel = gisView3DSceneViewModel;
        }
        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer and map layer.
        /// </summary>
        /// <param name="grpLayer">The group layer.</param>
        /// <param name="layer">The map layer.</param>
        public AddDataInfo(IGroupLayer grpLayer, ILayer layer)
        {
            Layer = layer;
            FileName = null;
            GroupLayer = grpLayer;
        }

        /// <summary>
        /// Used for QLR imports: the layer tree group lets Contains and IsQlrRoot find sub-layers
        /// of this root by id.
        /// </summary>
        public AddDataInfo(IGroupLayer grpLayer, QGisLayerTreeGroup layerTreeGroup)
        {
            FileName = null;
            GroupLayer = grpLayer;
            LayerTreeGroup = layerTreeGroup;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer, map layer and filename.
        /// </summary>
        /// <param name="grpLayer">The group layer.</param>
        /// <param name="layer">The map layer.</param>
        /// <param name="fileName">The filename.</param>
        public AddDataInfo(IGroupLayer grpLayer, ILayer layer, string fileName)
        {
            Layer = layer;
            FileName = fileName;
            GroupLayer = grpLayer;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer, ogr layer and filename.
        /// </summary>
        /// <param name="grpLayer">The group layer.</param>
        /// <param name="ogrLayer">The ogr layer.</param>
        /// <param name="fileName">The filename.</param>
        public AddDataInfo(IGroupLayer grpLayer, IOgrLayer ogrLayer, string fileName)
        {
            OgrLayer = ogrLayer;
            FileName = fileName;
            GroupLayer = grpLayer;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer, Wms source and filename.
        /// </summary>
        /// <param name="grpLayer">The map target group layer.</param>
        /// <param name="wmsSource">The Wms source.</param>
        /// <param name="fileName">The filename.</param>
        public AddDataInfo(IGroupLayer grpLayer, WmsSource wmsSource, string fileName)
        {
            WmsSource = wmsSource;
            FileName = fileName;
            GroupLayer = grpLayer;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer, Wms layer and filename.
        /// </summary>
        /// <param name="grpLayer">The map target group layer.</param>
        /// <param name="wmsLayer">The Wms layer.</param>
        /// <param name="fileName">The filename.</param>
        public AddDataInfo(IGroupLayer grpLayer, IWmsLayer wmsLayer, string fileName)
        {
            WmsLayer = wmsLayer;
            FileName = fileName;
            GroupLayer = grpLayer;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying filename.
        /// </summary>
        /// <param name="fileName">The filename.</param>
        public AddDataInfo(string fileName)
        {
            Layer = null;
            FileName = fileName;
            GroupLayer = null;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer and filename.
        /// </summary>
        /// <param name="grpLayer">The target group layer.</param>
        /// <param name="fileName">The filename.</param>
        /// <param name="symbol">The persistent symbol.</param>        
        /// <param name="visible">Whether the symbol is visible or not.</param>
        /// <param name="expanded">Whether the symbol is expanded or not.</param>
        /// <param name="fromQlr">Path to QLR file where layer was imported from.</param>
        public AddDataInfo(IGroupLayer grpLayer, string fileName, ISymbol symbol, bool visible, bool? expanded, string fromQlr = null)
        {
            Layer = null;
            GroupLayer = grpLayer;
            FileName = fileName;
            Symbol = symbol;
            Visible = visible;
            Expanded = expanded;
            FromQlr = fromQlr;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer and map layer.
        /// </summary>
        /// <param name="grpLayer">The target group layer.</param>
        /// <param name="mapLayer">The QGisProjectLayersMapLayer object.</param>
        /// <param name="symbol">The persistent symbol.</param>        
        /// <param name="visible">Whether the symbol is visible or not.</param>
        /// <param name="expanded">Whether the symbol is expanded or not.</param>
        /// <param name="fromQlr">Path to QLR file where layer was imported from.</param>
        public AddDataInfo(IGroupLayer grpLayer, QGisProjectLayersMapLayer mapLayer, ISymbol symbol, bool? visible = null, bool? expanded = null, string fromQlr = null)
        {
            Layer = null;
            GroupLayer = grpLayer;
            MapLayer = mapLayer;
            Symbol = symbol;
            Visible = visible;
            Expanded = expanded;
            FromQlr = fromQlr;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer and map layer.
        /// </summary>
        /// <param name="grpLayer">The target group layer.</param>
        /// <param name="mapLayer">The QGisProjectLayersMapLayer object.</param>
        /// <param name="visible">Whether the symbol is visible or not.</param>
        public AddDataInfo(IGroupLayer grpLayer, QGisProjectLayersMapLayer mapLayer, bool? visible = null)
        {
            Layer = null;
            GroupLayer = grpLayer;
            MapLayer = mapLayer;
            Visible = visible;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer and map layer.
        /// </summary>
        /// <param name="grpLayer">The target group layer.</param>
        /// <param name="mapLayer">The QGisProjectLayersMapLayer object.</param>
        /// <param name="layers">The layers.</param>
        /// <param name="expanded">Whether it expanded or not.</param>
        /// <param name="visible">Whether the symbol is visible or not.</param>
        /// <param name="wmsChild">Whether is Wms child or not.</param>
        public AddDataInfo(IGroupLayer grpLayer, QGisProjectLayersMapLayer mapLayer, List<string> layers, bool? expanded = null, bool? visible = null, bool wmsChild = false)
        {
            Layer = null;
            GroupLayer = grpLayer;
            MapLayer = mapLayer;
            Layers = layers;
            Expanded = expanded;
            Visible = visible;
            WmsChild = wmsChild;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer and map layers.
        /// </summary>
        /// <param name="grpLayer">The target group layer.</param>
        /// <param name="mapLayers">List of QGisProjectLayersMapLayer objects.</param>
        /// <param name="layers">The layers.</param>
        /// <param name="expanded">Whether it expanded or not.</param>
        /// <param name="visible">Whether the symbol is visible or not.</param>
        /// <param name="wmsChild">Whether is Wms child or not.</param>
        public AddDataInfo(IGroupLayer grpLayer, List<QGisProjectLayersMapLayer> mapLayers, List<string> layers, bool? expanded = null, bool? visible = null, bool wmsChild = false)
        {
            Layer = null;
            GroupLayer = grpLayer;
            // The first map layer is exposed as MapLayer for code that handles a single layer; an
            // empty list throws here, and null throws a NullReferenceException, so at least one
            // element is required.
            MapLayer = mapLayers[0];
            MapLayers = mapLayers;
            Layers = layers;
            Expanded = expanded;
            Visible = visible;
            WmsChild = wmsChild;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying group layer, map layer and filename.
        /// </summary>
        /// <param name="grpLayer">The target group layer.</param>
        /// <param name="mapLayer">The QGisProjectLayersMapLayer object.</param>
        /// <param name="symbol">The persistent symbol.</param>        
        /// <param name="labelProperties">The persistent label properties.</param>        
        /// <param name="fileName">The filename.</param>
        /// <param name="visible">Whether the symbol is visible or not.</param>
        /// <param name="expanded">Whether the symbol is expanded or not.</param>
        /// <param name="fromQlr">Path to QLR file where layer was imported from.</param>
        public AddDataInfo(IGroupLayer grpLayer, QGisProjectLayersMapLayer mapLayer, ISymbol symbol, ILabelProperties[] labelProperties, string fileName, bool? visible = null, bool? expanded = null, string fromQlr = null)
        {
            Layer = null;
            GroupLayer = grpLayer;
            MapLayer = mapLayer;
            Symbol = symbol;
            LabelProperties = labelProperties;
            FileName = fileName;
            // A GeoPackage can hold several layers, so the layer name is appended as a
            // "|layername=" selector when the path has none yet. For example "data.gpkg" with
            // layer "roads" becomes "data.gpkg|layername=roads". A path that already contains '|'
            // is kept as it is.
            if (MapUtils.IsGpkgPath(fileName)
                && !fileName.Contains('|')
                && !string.IsNullOrWhiteSpace(mapLayer.layername))
            {
                FileName = fileName + "|layername=" + mapLayer.layername;
            }

            Visible = visible;
            Expanded = expanded;
            FromQlr = fromQlr;
        }

        /// <summary>
        /// Constructs an instance of AddDataInfo class by specifying summarize table.
        /// </summary>
        /// <param name="summarizeTable">The summarize table.</param>
        public AddDataInfo(SummarizeTable summarizeTable)
        {
            SummarizeTable = summarizeTable;
        }


        /// <summary>
        /// Gets external database session.
        /// </summary>
        public IDbSession ExternalDbSession { get; }
        /// <summary>
        /// Gets list of specified classes.
        /// </summary>
        public List<IClassDef> Classes { get; }
        /// <summary>
        /// Gets list of specified sub-classes.
        /// </summary>
        public List<ISubClassDef> SubClasses { get; }

        /// <summary>
        /// Set only by the constructor that takes a GIS view model; null for every other kind of
        /// source.
        /// </summary>
        public GISViewViewModel GisViewViewModel { get; }

        public GisView3DSceneViewModel GisView3DSceneViewModel { get; }
        /// <summary>
        /// Gets the map layer or null.
        /// </summary>
        public ILayer Layer { get; private set; }
        /// <summary>
        /// Gets the ogr layer or null.
        /// </summary>
        public IOgrLayer OgrLayer { get; }
        /// <summary>
        /// Gets the Wms layer or null.
        /// </summary>
        public IWmsLayer WmsLayer { get; }
        /// <summary>
        /// Gets the WMS source.
        /// </summary>
        public WmsSource WmsSource { get; }
        /// <summary>
        /// Gets the mapwingis table or null.
        /// </summary>
        public ITable Table { get; }
        /// <summary>
        /// Gets the filename.
        /// </summary>
        public string FileName { get; private set; }
        /// <summary>
        /// Gets the table name.
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// Gets the group target layer or null.
        /// </summary>
        public IGroupLayer GroupLayer { get; }

        public ISymbol Symbol { get; }

        /// <summary>
        /// One entry per label setting carried over from the source; null when the source supplies
        /// no labels.
        /// </summary>
        public ILabelProperties[] LabelProperties { get; set; }

        public QGisProjectLayersMapLayer MapLayer { get; }

        /// <summary>
        /// Set only by the list constructor; MapLayer then equals its first element.
        /// </summary>
        public List<QGisProjectLayersMapLayer> MapLayers { get; }

        public QGisLayerTreeGroup LayerTreeGroup { get; }

        public List<string> Layers { get; }

        public SummarizeTable SummarizeTable { get; }

        /// <summary>
        /// Null means the source gave no visibility or expansion state, so the receiver has to
        /// choose one.
        /// </summary>
        public bool? Visible { get; set; }
        public bool? Expanded { get; set; }
        
        public bool WmsChild { get; set; }
        
        public string FromQlr { get; set; }

        /// <summary>
        /// Settable after construction; null when no parent group index has been assigned.
        /// </summary>
        public int? ParentGroupIndex { get; set; }

        /// <summary>
        /// Shown by ToString for group layers; it is a mutable flag that the code processing the
        /// group layer can set.
        /// </summary>
        public bool GroupLayerDone { get; set; }
        /// <summary>
        /// Sets the map target object.
        /// </summary>
        /// <param name="layer">The target map layer.</param>
        /// <seealso cref="Layer"/>
        public void SetLayer(ILayer layer)
        {
            // Layer can be replaced after construction, for example once the layer has been
            // created from FileName.
            Layer = layer;
        }

        /// <summary>
        /// Sets the filename.
        /// </summary>
        /// <param name="fileName">The source filename.</param>
        /// <seealso cref="FileName"/>
        public void SetFileName(string fileName)
        {
            // This overwrites any "|layername=" selector that the constructor added for GeoPackage
            // paths.
            FileName = fileName;
        }
    }
}
