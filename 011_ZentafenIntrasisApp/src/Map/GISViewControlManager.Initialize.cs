/*
 * Builds the GIS view's map from stored content. Initialize sets MapControl once, then loads the
 * content's QGIS project file on a background task and returns the extents saved in the project.
 * InitializeGISLayers runs against that control and takes one of two paths. When the control
 * reports no layers, it rebuilds the group structure from the table-of-contents tree and unions
 * layer extents. Otherwise it binds each Intrasis feature layer to its GISLayer by guid, unions
 * the feature envelopes, and reloads summarize tables whose base table is shown.
 */
using System.IO;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using MapWinGIS;
using System.Windows.Forms.Integration;
using Zentafen.Common;
using Task = System.Threading.Tasks.Task;

namespace Zentafen.IntrasisApp.Map;

public partial class GISViewControlManager
{
    /// <summary>
    /// A mapControl that is passed in replaces MapControl before any layer is read. A null layer
    /// list returns an empty Envelope3D.
    /// </summary>
    public IEnvelope InitializeGISLayers(SessionBase dbSession, WpfMapControl mapControl = null)
    {
        if (mapControl != null)
            MapControl = mapControl;
        var drawLayers = MapControl.GetAllLayers(false);

        IEnvelope extent = new Envelope3D();
        if (drawLayers == null)
            return extent;
        // With no layers in the control, the extent is built from the TOC tree instead. MapExtent
        // is captured before the tree is loaded and written back afterwards, so the content keeps
        // the extent it had on entry whenever it had one.
        if (!drawLayers.Any())
        {
            Extents tmpExtent = GisViewContent.MapExtent?.ToExtents();

            // This is a direct cast, so a TocTree of another collection type throws here. A null
            // tree skips straight to the extent adjustment.
            var tree = (ObservableCollectionEx<GisTocItemViewModel>)GisViewContent.TocTree;
            if (tree != null)
            {
                LoadTocTree(tree, null, ref extent);
                List<GisTocItemViewModel> allLayers = new();
                GetMapLayers(tree, ref allLayers);
                foreach (var gisLayer in GisViewContent.Layers.Where(gl => gl.Layer?.LayerHandle >= 0))
                {
                    var treeLayer = allLayers.FirstOrDefault(gtLayer => MapUtils.IsLayersEqual(gtLayer.Layer, gisLayer.Layer));
                }
            }
            extent = extent.Adjust(1.05);
			
            if (tmpExtent != null)
                GisViewContent.MapExtent = new MapExtent(tmpExtent);

            return extent;
        }
        foreach (var layer in drawLayers)
        {
            var featureLayer = layer as IFeatureLayer;
            // An Intrasis layer is matched to the GISLayer whose LayerDef.Guid equals the feature
            // layer's Tag. An Intrasis layer that is not a feature layer is skipped completely and
            // adds nothing to the extent.
            if (MapUtils.IsIntrasisLayer(layer))
            {
                if (featureLayer == null)
                    continue;
                var gisLayer = GisViewContent.Layers.FirstOrDefault(
                    gl => (gl.LayerDef != null) && (gl.LayerDef.Guid != null) && (gl.LayerDef.Guid == featureLayer.Tag));
                gisLayer?.Initialize(DynamicFactory.Instance, dbSession, null, MapControl, layer);
            }
            // The first feature envelope replaces the empty starting extent, and later non-empty
            // envelopes are unioned into it. For example, (0,0)-(10,10) followed by (5,5)-(20,8)
            // gives (0,0)-(20,10).
            if (featureLayer != null)
            {
                if (!extent.IsEmpty)
                {
                    if (!featureLayer.Envelope.IsEmpty)
                        extent.Union(featureLayer.Envelope);
                }
                else
                    extent = featureLayer.Envelope;
            }
        }

        foreach (var gisTable in GisViewContent.Tables)
        {
            // A summarize table is refreshed only when some layer's GISTable has the same TableId
            // as its BaseTable. The base table is refreshed first, then the result of ReloadSource
            // becomes the table data, and finally the summarize table itself is refreshed.
            if (gisTable is SummarizeTable summarizeTable &&
                GisViewContent.Layers.FirstOrDefault(t => t.GISTable?.TableId == summarizeTable.BaseTable?.TableId) != null)
            {
                summarizeTable.BaseTable.RefreshTableFromSource(false);
                gisTable.GisTableData.Table = 
                    summarizeTable.ReloadSource(false);
                summarizeTable.RefreshTableFromSource(false);
            }
        }
        return extent;
    }

    /// <summary>
    /// Runs only once. It returns null without changing anything when MapControl is already set or
    /// no control is passed. MapControl is assigned before the file check, so a missing map file
    /// still consumes the one-time setup.
    /// </summary>
    internal Extents Initialize(WpfMapControl mapControl, WindowsFormsHost hostControl)
    {
        if ((MapControl != null) || (mapControl == null))
            return null;
        MapControl = mapControl;

        if (!File.Exists(GisViewContent.MapFileName))
            return null;
        var dataContext = (GISViewMapViewModel)MapControl.DataContext;
        
        try {
            // The start tick and file name are what MapFileLoadingDone reads to log the load time.
            _startLoadingMap = Kernel32.GetTickCount();
            _mapFileStartedLoading = GisViewContent.MapFileName;
            // LoadMapFile reads this flag and turns OgrShareConnection off for the duration of the
            // load.
            ZentafenOptions.QlrDynamicLoading = true;
            Extents extents = null;

            // The call blocks until the loading task finishes. extents is captured by the closure
            // and stays null when LoadMapFile rejects the file or fails.
            TaskUtils.WaitWithPumping(Task.Factory.StartNew(() => {
                LoadMapFile(GisViewContent.MapFileName, GisViewContent.Layers, dataContext, out var ext);
                extents = ext;
                if (extents != null)
                    Kernel32.DebugLog("GISViewControlManager.Initialize() setting Extents: " + extents.ToText(true));
            }));

            return extents;
        }
        catch (Exception e) {
            Kernel32.DebugLog(e.ToString());
            return null;
        }
    }
    
    /// <summary>
    /// Flattens the tree depth-first. Layers and GroupLayer nodes are descended into, and any other
    /// node is appended only when its Layer has a handle of 0 or more; a null Layer compares false
    /// and is skipped. The list passed in is appended to and is not cleared.
    /// </summary>
    internal void GetMapLayers(System.Collections.ObjectModel.ObservableCollection<GisTocItemViewModel> treeItems,
        ref List<GisTocItemViewModel> layers)
    {
        foreach (var gisTocItem in treeItems)
            if (gisTocItem.NodeType is TocTreeItemNodeType.Layers or TocTreeItemNodeType.GroupLayer)
                GetMapLayers(gisTocItem.Children, ref layers);
            else if (gisTocItem.Layer?.LayerHandle >= 0)
                layers.Add(gisTocItem);
    }

    /// <summary>
    /// Recreates group layers on MapControl from the tree and unions the extent of each vector or
    /// raster layer it finds.
    /// </summary>
    internal void LoadTocTree(System.Collections.ObjectModel.ObservableCollection<GisTocItemViewModel> treeItems,
        IGroupLayer parentGroupLayer, ref IEnvelope layersExtent)
    {
        foreach (var gisTocItem in treeItems)
            switch (gisTocItem.NodeType)
            {
                case TocTreeItemNodeType.Layers:
                    LoadTocTree(gisTocItem.Children, null, ref layersExtent);
                    break;
                case TocTreeItemNodeType.GroupLayer:
                    // Each call adds a new GroupLayer to MapControl, so calling this twice on the
                    // same tree adds the groups twice.
                    var groupLayer = new GroupLayer(gisTocItem.Name);
                    groupLayer.SetMap(MapControl);
                    MapControl.AddLayer(groupLayer);
                    LoadTocTree(gisTocItem.Children, groupLayer, ref layersExtent);
                    break;
                case TocTreeItemNodeType.VectorLayer:
                case TocTreeItemNodeType.RasterLayer:
                    // The node is matched to the first GISLayer with the same name. A layer at top
                    // level, where parentGroupLayer is null, only contributes its extent.
                    var gisTocLayer = GisViewContent.Layers.FirstOrDefault(gl => gl.Name == gisTocItem.Name);
                    
                    if (gisTocLayer?.Layer != null) {
                        parentGroupLayer?.Add(gisTocLayer.Layer);
                        layersExtent.Union(gisTocLayer.Layer.Extents);
                    }

                    break;
                case TocTreeItemNodeType.WmsLayer:
                {
                    break;
                }
            }
    }
}
