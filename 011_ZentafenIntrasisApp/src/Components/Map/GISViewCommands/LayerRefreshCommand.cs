/*
 * Reloads map layers from their data sources and, for layers backed by a GIS view table, rebuilds
 * that table's data before refreshing it. OnClick passes each child of a group layer to
 * RefreshLayer, or passes a single layer and then updates its rendering and repaints the map.
 * GetGISLayer links a map layer to its entry in the GIS view content, and it only finds one when
 * the map view model is a GISViewMapViewModel. Summation and child-relation tables are unloaded
 * and loaded again through the session stored on each table, and are flagged as coming from a
 * refresh.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands;

/// <summary>
/// LayerRefreshCommand
/// </summary>
public class LayerRefreshCommand : ToolBase
{
    private readonly IMapViewModel _mapViewModel;
    private IDbSession _dbSession;

    /// <summary>
    /// Initializes a new instance of the LayerRefreshCommand class.
    /// </summary>
    /// <param name="dbSession"></param>
    /// <param name="mapViewModel"></param>
    /// <param name="map">The map.</param>
    public LayerRefreshCommand(IDbSession dbSession, IMapViewModel mapViewModel, WpfMapControl map)
        : base(map)
    {
        _dbSession = dbSession;
        _mapViewModel = mapViewModel;
    }

    /// <summary>
    /// OnClick
    /// </summary>
    public void OnClick(ILayer layer)
    {
        // A group layer refreshes its children only and returns early, so rendering is not updated
        // and the map is not repainted on this path.
        if (layer is IGroupLayer groupLayer)
        {
            for (var index = 0; index < groupLayer.Count; index++)
            {
                RefreshLayer(groupLayer.Layer[index], _mapViewModel as GISViewMapViewModel);
            }
            return;
        }

        if (layer == null)
        {
            return;
        }
        RefreshLayer(layer, _mapViewModel as GISViewMapViewModel);

        GISLayer? gLayer = GetGISLayer(layer, _mapViewModel as GISViewMapViewModel);
        // The rendering is rebuilt when the layer uses Intrasis symbols without a single or
        // multi-layer symbol renderer, or when it uses a class or subclass renderer; for example,
        // a layer with no GIS entry but with Intrasis symbols is updated.
        bool isIntrasisSimpleSymbols = gLayer != null && (gLayer.IntrasisRendererType == GISLayer.IntrasisSingleSymbolRenderer || gLayer.IntrasisRendererType == GISLayer.IntrasisMultiLayerSymbolRenderer);
        bool classesOrSubclassRenderer = gLayer != null && (gLayer.IntrasisRendererType == GISLayer.IntrasisClassUniqueValueRenderer || gLayer.IntrasisRendererType == GISLayer.IntrasisSubClassColorRenderer);

        if ((!isIntrasisSimpleSymbols && layer.IsIntrasisLayerSymbol()) | classesOrSubclassRenderer)
        {
            _mapViewModel.UpdateLayerRendering(layer);
        }

        MapControl.Map.Refresh();
    }

    /// <summary>
    /// Finds the GIS layer that holds the given layer.
    /// </summary>
    private static GISLayer? GetGISLayer(ILayer? layer, GISViewMapViewModel? vm)
    {
        // Without a GISViewMapViewModel there are no GIS entries to search, so table refreshing is
        // skipped and only the feature source is reloaded.
        if (vm == null)
        {
            return null;
        }
        
        return vm.GisViewContent.Layers.FirstOrDefault(l => l.Layer.IsLayersEqual(layer));
    }

    private static void RefreshLayer(ILayer? layer, GISViewMapViewModel? vm)
    {
        var gisLayeFirstOrDefault = GetGISLayer(layer, vm);

        if (layer is IFeatureLayer featureLayer)
        {
            featureLayer.ReloadFromSource();
        }

        if (gisLayeFirstOrDefault?.GISTable is SummationLayerTable summation)
        {
            // The order is needed: old entities are dropped and cached results cleared, then
            // entities are loaded, filtered with no extra filter, and summed again from the new
            // data.
            summation.Source.SummationData.UnLoadEntities();
            summation.Source.SummationData.ObjectSummations = [];
            summation.Source.SummationData.FilteredObjects = null;
            summation.Source.SummationData.LoadEntities(summation.DbSession);
            summation.Source.SummationData.RunObjectFilter(summation.DbSession, null);
            summation.Source.SummationData.PerformSummation(summation.DbSession);
            summation.FromRefreshLayer = true;
        }
        else if (gisLayeFirstOrDefault?.GISTable is ChildRelationsLayerTable childRelations)
        {
            // When the input object is gone, a message is shown and the old child-relation data is
            // kept rather than reloaded.
            if (childRelations.ChildRelationsData.InputObjectIsMissing)
            {
                childRelations.ChildRelationsData.ShowInputObjectMissingMessage();
            }
            else
            {
                childRelations.ChildRelationsData.UnLoadEntities();
                childRelations.ChildRelationsData.LoadEntities(childRelations.DbSession);
                childRelations.ChildRelationsData.GetChildRelations(true);
                childRelations.FromRefreshLayer = true;
            }
        }

        gisLayeFirstOrDefault?.GISTable?.Refresh();

        MapUtils.IsIntrasisLayer(layer);
    }
}
