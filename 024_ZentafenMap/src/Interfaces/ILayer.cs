/*
 * Declares the common contract for a map layer bound to a MapWinGIS AxMap and its WPF control:
 * identity through a handle and unique and source ids, position, display state, cloning onto
 * another control, and release.
 */
using Zentafen.Map.Enums;
using AxMapWinGIS;
using Zentafen.Map.Map;
using MapWinGIS;


namespace Zentafen.Map.Interfaces;

public interface ILayer
{
    AxMap Map { get; }
    WpfMapControl MapControl { get; }
    int LayerHandle { get; }
    int Position { get; }

    string Name { get; set; }

    Extents Extents { get; }

    LayerType LayerType { get; }

    InternalLayerType InternalLayerType { get; }

    bool Visible { set; get; }

    bool Valid { get; }

    bool Expanded { set; get; }
    
    /// <summary>
    /// Layer is not displayed in list of layers. E.g. Also related raster extents layer for group layers.
    /// </summary>
    bool HideFromToc { get; }
    string Tag { set; get; }
    string Description { set; get; }
    ISpatialReference SpatialReference { get; set; }
    string UniqueId { get; }
    string SourceId { get; }
    void MoveLayer(int targetPosition);

    /// <summary>
    /// Defaults declared here apply to calls made through ILayer, whatever an implementation
    /// declares, so a call through ILayer that omits dynamicLoading passes false.
    /// </summary>
    ILayer Clone(WpfMapControl mapControl, bool dynamicLoading = false);
    object GetObject();
    void Detach();
    void Release(bool closeInternal = false);
    event VisibilityChangedDelegate VisibilityChanged;
    void RepositionLayer(IGroupLayer groupLayer);
    void SetUniqueId(string uniqueId, bool setSourceId = false);
    bool IsScaleVisible(double scale);
}
