/*
 * Contract a GIS map view model offers to other components. It covers the current scale, clearing
 * selected features, reacting to a removed layer or changed rendering, and refreshing the map. It
 * returns a draw layer by type and lists selectable vector and raster group layers. It also gives
 * access to the map and 3D scene tool containers, the WPF map control and the database session.
 */
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using MapWinGIS;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.Components.Map
{
    public interface IMapViewModel
    {
        double MapScale { get; }

        void ClearSelectedFeatures();
        void LayerRemoved(ILayer layer);
        void UpdateLayerRendering(ILayer layer);
        void RefreshMap();
        IFeatureLayer GetDrawLayer(Zentafen.Map.Enums.DrawLayerType drawLayerType);

        void DeleteButtonClick();
        void DumpTocLayers();
        IList<ILayer> SelectableLayers { get; }
        IList<IGroupLayer> SelectableRasterGroupLayers { get; }
        MapToolsContainer MapToolsContainer { get; }
        Zentafen.IntrasisApp.Engine3D.SceneToolsContainer SceneToolsContainer { get; }

        Zentafen.Map.Map.WpfMapControl MapControl { get; }
        Db.Common.IDbSession DbSession { get; }
    }
}
