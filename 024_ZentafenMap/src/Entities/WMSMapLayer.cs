/*
 * Represents a WMS source on a MapWinGIS map as one layer handle. Name, visibility, position and
 * extents are read from the map through that handle instead of being stored. The constructors
 * build the group-layer list either from every top-level capabilities layer or from project layer
 * names matched by title. On-screen visibility combines the layer's own flag with its parent's
 * flag. Detach, Release and DisconnectLayer clear the control, after which map-backed properties
 * return defaults such as "", -1 or false.
 */
namespace Zentafen.Map.Entities;

using System;
using System.Collections.Generic;
using System.Diagnostics;

using AxMapWinGIS;

using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;

using MapWinGIS;

[DebuggerDisplay("WMSMapLayer Name: {Name}")]
public class WMSMapLayer : IWMSMapLayer, ILayer, IPositionedLayer
{
    /// <summary>
    /// Starts false, so until a parent sets it, ParentVisible and SetVisible hide the layer.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _parentVisible = false;
    /// <summary>
    /// Null until SetVisible runs or ParentVisible first captures the map's current visibility.
    /// </summary>
    private bool? _visible = null;

    public WMSMapLayer(WpfMapControl mapControl, int layerHandle, WmsSource wmsSource)
    {
        this.MapControl = mapControl;
        this.LayerHandle = layerHandle;
        this.WmsSource = wmsSource;
        // This goes through the Name setter, so it renames the map layer. With a null control it
        // does nothing.
        this.Name = wmsSource.Name;
        // Throughout this class, -1 is the handle value that means no layer on a map.
        this.Valid = layerHandle != -1;
        this.UniqueId = Guid.NewGuid().ToString();

        var layers = new List<WmsGroupLayer>();
        // The capabilities, their root layer and its list are dereferenced with !, so a source
        // without them throws NullReferenceException here.
        foreach (var wmsLayer in wmsSource.WmsCapabilities!.Layer!.Layers!)
        {
            var layer = new WmsGroupLayer(wmsLayer);
            layers.Add(layer);
        }

        this.Layers = layers;
    }

    public WMSMapLayer(WpfMapControl mapControl, int layerHandle, WmsSource wmsSource, List<QGisProjectLayersMapLayer> mapLayers, bool childLayer = false)
    {
        this.MapControl = mapControl;
        this.LayerHandle = layerHandle;
        this.WmsSource = wmsSource;
        this.Name = wmsSource.Name;
        this.Valid = layerHandle != -1;
        // With exactly one project layer, its id is converted through QGisUtils into the unique
        // id. With zero or several layers, a new GUID is used.
        this.UniqueId = mapLayers?.Count == 1 ? QGisUtils.GetGuidFromId(mapLayers[0].id) : Guid.NewGuid().ToString();

        this.ChildLayer = childLayer;
        var layers = new List<WmsGroupLayer>();
        foreach (var mapLayer in mapLayers)
        {
            // Project layer names are matched against capabilities layer titles, and names with no
            // match are skipped.
            var layer = this.WmsSource.WmsCapabilities!.Layer!.GetLayerByTitle(mapLayer.layername);
            if (layer != null)
            {
                var name = new WmsGroupLayer(layer);
                layers.Add(name);
            }
        }

        // for QGIS there is no Layer
        if (layers.Count == 0)
        {
            // Fallback: each name is split on '/', and each part is looked up as a title. For
            // example, "Base/Roads" adds both "Base" and "Roads" if found, so a parent shared by
            // several names is added once per name.
            foreach (var mapLayer in mapLayers)
            {
                var parentLayers = mapLayer.layername.Split('/');
                var newLayer = new List<WmsGroupLayer>();
                foreach (var title in parentLayers)
                {
                    var layer = this.WmsSource.WmsCapabilities!.Layer!.GetLayerByTitle(title);
                    if (layer != null)
                    {
                        var name = new WmsGroupLayer(layer);
                        newLayer.Add(name);
                    }
                }
                layers.AddRange(newLayer);
            }
        }

        this.Layers = layers;
    }

    /// <summary>
    /// Counts the comma-separated entries in the WMS layer list, so "a,b,c" gives 3 and an empty
    /// string still gives 1. Without a map the count is 0.
    /// </summary>
    public int Count => this.WmsLayer?.Layers.Split(',').Length ?? 0;

    public AxMap? Map => this.MapControl?.Map;
    public WpfMapControl? MapControl { get; private set; }
    public WmsSource WmsSource { get; }
    public int LayerHandle { get; set; }
    public int Position => this.Map?.get_LayerPosition(this.LayerHandle) ?? -1;
    public IWmsLayer? WmsLayer => this.Map?.get_WmsLayer(this.LayerHandle);
    public string Name { get => this.Map?.get_LayerName(this.LayerHandle) ?? ""; set => this.Map?.set_LayerName(this.LayerHandle, value); }
    public Extents? Extents => this.Map?.get_layerExtents(this.LayerHandle);
    public Enums.LayerType LayerType => Enums.LayerType.WmsLayer;
    public Enums.InternalLayerType InternalLayerType => Enums.InternalLayerType.WmsLayer;
    public bool Expanded { get; set; } = false;
    public bool ChildLayer { get; }
    bool IWMSMapLayer.ParentVisible
    {
        get => _parentVisible;
        set
        {
            _parentVisible = value;
            // The first time this is set with no own flag recorded, the map's current visibility
            // becomes the own flag. The map then shows the layer only if both flags are true.
            _visible ??= Visible;
            this.Map?.set_LayerVisible(this.LayerHandle, _parentVisible && _visible.Value);
        }
    }

    public IReadOnlyList<WmsGroupLayer> Layers { get; }
    public void MoveLayer(int targetPosition)
    {
        this.Map?.MoveLayer(this.Position, targetPosition);
    }

    /// <summary>
    /// Records the own flag but shows the layer only when the parent is also visible. Unlike the
    /// Visible setter, this raises no VisibilityChanged.
    /// </summary>
    public void SetVisible(bool visible)
    {
        _visible = visible;
        var parentVisible = _parentVisible && visible;
        this.Map?.set_LayerVisible(this.LayerHandle, parentVisible);
    }

    public bool Visible
    {
        get => this.Map?.get_LayerVisible(this.LayerHandle) ?? false;
        // Writes straight to the map, ignoring the parent flag and the stored own flag, then
        // notifies subscribers.
        set
        {
            this.Map?.set_LayerVisible(this.LayerHandle, value);
            this.VisibilityChanged?.Invoke(value);
        }
    }

    public IGroupLayer? ParentGroupLayer { get; internal set; }


    public bool Valid { get; internal set; } = false;
    public bool HideFromToc { get; internal set; } = false;
    public string Tag { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public ISpatialReference SpatialReference
    {
        // A new wrapper is built from the WMS layer's projection on every read.
        get => new SpatialReference(this.WmsLayer.GeoProjection);
        set => throw new NotSupportedException();
    }
    public string UniqueId { get; private set; }
    public string? SourceId { get; private set; }
    public event VisibilityChangedDelegate? VisibilityChanged;

    public void SetParentGroupLayer(GroupLayer groupLayer)
    {
        this.ParentGroupLayer = groupLayer;
    }

    public object? GetObject()
    {
        return this.WmsLayer;
    }

    /// <summary>
    /// When setSourceId is true, the same id is also recorded as the source id.
    /// </summary>
    public void SetUniqueId(string uniqueId, bool setSourceId = false)
    {
        this.UniqueId = uniqueId;
        if (setSourceId)
        {
            this.SourceId = uniqueId;
        }
    }

    public bool IsScaleVisible(double scale)
    {
        // WMS layers are treated as visible at every scale.
        return true;
    }

    public void SetValid(IWmsLayer wmsLayer)
    {
        // A layer counts as valid only with a handle other than -1 and a non-empty WMS version.
        this.Valid = wmsLayer.Version != tkWmsVersion.wvEmpty && this.LayerHandle != -1;
        // Also renames the map layer to the name the WMS layer reports.
        this.Map.set_LayerName(this.LayerHandle, wmsLayer.Name);
    }

    public bool AreEqual(IWMSMapLayer wmsLayer)
    {
        if (wmsLayer == null)
        {
            return false;
        }

        // Map handles are read on the UI dispatcher thread: directly when already on it, otherwise
        // through a blocking Invoke. Equality means same map handle and same layer handle.
        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
        {
            if (this.Map.Handle != wmsLayer.Map.Handle)
            {
                return false;
            }
        }
        else if (System.Windows.Application.Current.Dispatcher.Invoke<bool>(() => this.Map.Handle != wmsLayer.Map.Handle))
        {
            return false;
        }

        return this.LayerHandle == wmsLayer.LayerHandle;
    }

    ILayer ILayer.Clone(WpfMapControl mapControl, bool dynamicLoading)
    {
        // Forwards to the public Clone and ignores dynamicLoading.
        return this.Clone(mapControl);
    }

    public IWMSMapLayer Clone(WpfMapControl mapControl, bool dynamicLoading = false)
    {
        // The source is cloned so the copy gets its own layer object on the target map.
        var wmsSource = this.WmsSource.Clone();
        var layerSource = (ILayerSource)wmsSource;
        int layerHandle;
        // Locking on the control serialises AddLayer calls among callers that lock the same
        // control.
        lock (mapControl)
        {
            layerHandle = mapControl.Map.AddLayer(layerSource.InternalObject, true);
        }

        // Setting Name and Visible in the initializer writes to the new map layer. SourceId links
        // the copy to this layer's UniqueId.
        var newLayer = new WMSMapLayer(mapControl, layerHandle, wmsSource)
        {
            Name = this.Name,
            Valid = this.Valid,
            Visible = this.Visible,
            HideFromToc = this.HideFromToc,
            Description = this.Description,
            Tag = this.Tag,
            SourceId = this.UniqueId
        };
        return newLayer;
    }

    public IWMSMapLayer Clone(AxMap map)
    {
        var wmsSource = this.WmsSource.Clone();
        var layerSource = (ILayerSource)wmsSource;
        int layerHandle;
        lock (map)
        {
            layerHandle = map.AddLayer(layerSource.InternalObject, true);
        }

        // Built with no control, so Map is null: the Name setter is skipped, and map-backed
        // properties return defaults even though the handle is set.
        return new WMSMapLayer(null, layerHandle, wmsSource);
    }

    public List<SymbolInfo> MakeSymbolInfos()
    {
        var bitmap = Zentafen.Imaging.ImageCacheMgr.GetImage("Camera16Lg");
        // A single entry made of a fixed camera icon and the layer name.
        var syms = new List<SymbolInfo>
        {
            new(bitmap, this.Name, null, null )
        };
        return syms;
    }

    public void DisconnectLayer()
    {
        // Forgets the handle and control without touching the map, so the map layer itself stays.
        this.LayerHandle = -1;
        this.MapControl = null;
    }
    public void Detach()
    {
        if (LayerHandle >= 0)
        {
            // Removes the layer from the map but does not close its layer object.
            this.Map?.RemoveLayerWithoutClosing(LayerHandle);
        }
        this.LayerHandle = -1;
        this.MapControl = null;
    }

    public void Release(bool closeInternal = false)
    {
        if (LayerHandle >= 0)
        {
            // closeInternal chooses between closing the layer object and only removing it. The
            // handle is reset only if it was valid, but the control is always cleared.
            if (closeInternal)
            {
                this.Map?.RemoveLayer(LayerHandle);
            }
            else
            {
                this.Map?.RemoveLayerWithoutClosing(LayerHandle);
            }
            this.LayerHandle = -1;
        }
        this.MapControl = null;
    }

    public void RepositionLayer(IGroupLayer groupLayer)
    {
        if (MapControl == null)
        {
            return;
        }

        // The control works out the target slot from the group. The layer moves only when that
        // slot differs from its current position, and nothing happens without a control.
        var newPos = this.MapControl.GetLayerPosition(groupLayer, this);
        if (this.Position != newPos)
        {
            this.Map?.MoveLayer(this.Position, newPos);
        }
    }

    public void SetPosition(int position)
    {
        this.Map?.MoveLayer(this.Position, position);
    }

    public string MakeStyleUrl()
    {
        // Returns the source's base URL, or an empty string when it has none.
        return WmsSource.BaseUrl ?? "";
    }
}
