/*
 * Wraps one raster image on a MapWinGIS map control and forwards name, visibility, scale range,
 * position and transparency to the map through an integer layer handle, where -1 means the layer
 * is not on a map. Visibility combines the layer's own choice with its parent group's choice, and
 * each is kept in its own field so either can change without losing the other. A layer can be
 * cloned onto another map control, can have its image swapped in place by UpdateImage while
 * keeping its name, position and rendering, and can be detached or released from the map.
 * Rendering settings and per-band min/max values can be copied between images or exported as a
 * RasterExtraStyle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zentafen.Map.Interfaces;
using MapWinGIS;

namespace Zentafen.Map.Entities;

[DebuggerDisplay("RasterLayer: Name: {Name}, LayerHandle: {LayerHandle}, Position: {Position}")]
public class RasterLayer : IRasterLayer, ILayer, IDynamicVisibility, IPositionedLayer
{
    /// <summary>
    /// Builds a layer for an image that is already on a map. Valid is true only when an image
    /// exists and the handle is not -1.
    /// </summary>
    public RasterLayer(Map.WpfMapControl mapControl, IImage image, int layerHandle)
    {
        MapControl = mapControl;
        Image = image;
        LayerHandle = layerHandle;
        Valid = image != null && layerHandle != -1;
        _parentVisible = true;
        UniqueId = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Builds a placeholder that keeps only a file name. Image stays null, Valid keeps its default
    /// false, and Name and Filename fall back to that file name.
    /// </summary>
    public RasterLayer(Map.WpfMapControl mapControl, string invalidFileName)
    {
        MapControl = mapControl;
        LayerHandle = -1;
        _invalidFileName = invalidFileName;
        HideFromToc = false;
        _parentVisible = true;
        UniqueId = Guid.NewGuid().ToString();
    }

    public event VisibilityChangedDelegate VisibilityChanged;
    public AxMapWinGIS.AxMap Map => MapControl?.Map;
    public Map.WpfMapControl MapControl { get; private set; }
    public int LayerHandle { get; private set; }
    public int Position
    {
        // Returns -1 both when there is no handle and when there is no map.
        get => LayerHandle == -1 ? -1 : Map?.get_LayerPosition(LayerHandle) ?? -1;
        // Reads the current position and moves the layer from there to the requested position.
        // With no map, nothing happens.
        set => Map?.MoveLayer(Position, value);
    }
    public IImage Image { get; private set; }
    public string Filename => Image?.Filename ?? _invalidFileName;
    public Enums.LayerType LayerType => Enums.LayerType.RasterLayer;
    public Enums.InternalLayerType InternalLayerType => Enums.InternalLayerType.Image;
    public bool Valid { get; private set; }
    public bool ZentafenLayer { get; set; }
    public bool HideFromToc { get; set; }
    public string Tag { get; set; }
    public string Description { get; set; }
    public IGroupLayer ParentGroupLayer { get; internal set; }

    public string Name
    {
        // Without a map or a handle, the name is derived from the stored file name through
        // PathToLayerName, or is empty when there is none. Otherwise the map's layer name is
        // returned.
        get => Map == null || LayerHandle == -1 ? _invalidFileName == null ? "" : Utils.MapUtils.PathToLayerName(_invalidFileName) : Map?.get_LayerName(LayerHandle);
        set => Map?.set_LayerName(LayerHandle, value);
    }

    public ISpatialReference SpatialReference
    {
        get
        {
            // Invalid layers have no reference. Otherwise each read wraps the image's projection
            // in a new SpatialReference.
            if (!Valid)
            {
                return null;
            }

            return new SpatialReference(Image.GeoProjection);
        }
        set => Image.GeoProjection = Utils.WrapperUtils.GetInternal(value);
    }

    public string UniqueId { get; private set; }
    public string SourceId { get; private set; }

    public bool Visible
    {
        // Reads what the map currently shows. After SetVisible or a parent change, this is the
        // combined value rather than _visible.
        get => Map?.get_LayerVisible(LayerHandle) ?? false;
        set
        {
            // With no handle, the value is only stored in _visible for later use by ParentVisible,
            // and no event fires.
            if (LayerHandle >= 0)
            {
                Map?.set_LayerVisible(LayerHandle, value);
                VisibilityChanged?.Invoke(value);
            }
            else
            {
                _visible = value;
            }
        }
    }

    public bool DynamicVisibility
    {
        get => Map?.get_LayerDynamicVisibility(LayerHandle) ?? false;
        set => Map?.set_LayerDynamicVisibility(LayerHandle, value);
    }

    public double MinVisibleScale
    {
        get => Map?.get_LayerMinVisibleScale(LayerHandle) ?? double.NaN;
        set => Map?.set_LayerMinVisibleScale(LayerHandle, value);
    }
    public double MaxVisibleScale
    {
        get => Map?.get_LayerMaxVisibleScale(LayerHandle) ?? double.NaN;
        set => Map?.set_LayerMaxVisibleScale(LayerHandle, value);
    }
    public int MinVisibleZoom
    {
        get => Map?.get_LayerMinVisibleZoom(LayerHandle) ?? -1;
        set => Map?.set_LayerMinVisibleZoom(LayerHandle, value);
    }
    public int MaxVisibleZoom
    {
        get => Map?.get_LayerMaxVisibleZoom(LayerHandle) ?? -1;
        set => Map?.set_LayerMaxVisibleZoom(LayerHandle, value);
    }
    public Extents Extents => Image?.Extents;

    public bool Expanded { get; set; }

    public float Transparency
    {
        // Image.TransparencyPercent holds a fraction. For example, 0.25 becomes (1 - 0.25) * 100 =
        // 75, which Layer.PercentToTransparency then converts. Without an image, the last assigned
        // value is returned.
        get => Image == null ? _transparency : Layer.PercentToTransparency((short)((1.0 - Image.TransparencyPercent) * 100.0));
        set
        {
            if (Image != null)
            {
                // Inverse of the getter: if TransparencyToPercent gives 75, the image gets (100 -
                // 75) / 100 = 0.25. The value is stored even when there is no image yet.
                Image.TransparencyPercent = (100 - Layer.TransparencyToPercent(value)) / 100f;
            }

            _transparency = value;
        }
    }

    bool IRasterLayer.ParentVisible
    {
        get => _parentVisible;
        set
        {
            _parentVisible = value;
            // The first parent change snapshots the layer's current map visibility as its own
            // choice. The map then shows the layer only when both are true. For example, own true
            // and parent false hides it, and setting the parent back to true shows it again.
            _visible ??= Visible;
            Map?.set_LayerVisible(LayerHandle, _parentVisible && _visible.Value);
            VisibilityChanged?.Invoke(_parentVisible && _visible.Value);
        }
    }

    public void MoveLayer(int targetPosition) => Map?.MoveLayer(Position, targetPosition);

    public void SetVisible(bool visible)
    {
        _visible = visible;
        // The map gets the combined value, but the event reports only the layer's own choice.
        var v = _parentVisible && visible;
        Map?.set_LayerVisible(LayerHandle, v);
        VisibilityChanged?.Invoke(visible);
    }

    public void SetLayerName(string layerName)
    {
        // Kept so that UpdateImage can still name the layer when it has no handle to read the name
        // from.
        _layerName = layerName;
        Name = layerName;
    }

    public void SetParentGroupLayer(IGroupLayer groupLayer) => ParentGroupLayer = groupLayer;

    public object GetObject() => Image;

    public void SetUniqueId(string uniqueId, bool setSourceId = false)
    {
        UniqueId = uniqueId;
        if (setSourceId)
        {
            SourceId = uniqueId;
        }
    }

    /// <summary>
    /// Always true when dynamic visibility is off. Otherwise the scale must lie in the inclusive
    /// range; for example, min 1000, max 50000 and scale 25000 gives true.
    /// </summary>
    public bool IsScaleVisible(double scale) => !DynamicVisibility || ((MinVisibleScale <= scale) && (MaxVisibleScale >= scale));

    /// <summary>
    /// Last transparency assigned, returned when there is no image.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    float _transparency;
    /// <summary>
    /// Visibility imposed by the parent group. It starts true, so the combined value equals the
    /// layer's own choice until a parent changes it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _parentVisible;
    /// <summary>
    /// The layer's own visibility, separate from the parent's. It stays null until set by
    /// SetVisible, by the Visible setter without a handle, or by the first ParentVisible change.
    /// </summary>
    bool? _visible;
    /// <summary>
    /// Fallback source for Name and Filename when there is no image or handle.
    /// </summary>
    readonly string _invalidFileName;
    string _layerName;

    ILayer ILayer.Clone(Map.WpfMapControl mapControl, bool dynamicLoading) => Clone(mapControl, dynamicLoading);

    public IRasterLayer Clone(Map.WpfMapControl mapControl, bool dynamicLoading = false)
    {
        IRasterLayer clonedLayer;
        // An image backed by a file is reloaded from that file on the target control. An in-memory
        // image is deep-cloned and added directly.
        if (!string.IsNullOrWhiteSpace(Image.Filename))
        {
            clonedLayer = mapControl.CreateLayerFromRasterfile(Image.Filename, Visible, null, false);
        }
        else
        {
            var clonedImage = Image.DeepClone();
            int layerHandle;
            // Adding layers is serialized on the map control object, the same lock that
            // UpdateImage takes.
            lock (mapControl)
            {
                layerHandle = mapControl.Map.AddLayer(clonedImage, Visible);
            }
            clonedLayer = new RasterLayer(mapControl, clonedImage, layerHandle) { Valid = Valid, HideFromToc = HideFromToc, ZentafenLayer = ZentafenLayer };
        }

        clonedLayer.Name = Name;
        clonedLayer.Transparency = Transparency;
        clonedLayer.Description = Description;
        clonedLayer.Tag = Tag;
        
        // Rendering is copied from this layer's image, and SourceId records this layer's UniqueId
        // so the copy can be traced back to it.
        clonedLayer.CloneRasterRendering(this);
        ((RasterLayer)clonedLayer).SourceId = UniqueId;
        
        return clonedLayer;
    }

    public void CloneRasterRendering(IImage image)
    {
        // Flags shared by all modes are copied first. After that, only the band and color settings
        // that belong to the source image's rendering mode are copied.
        Image.UseHistogram = image.UseHistogram;
        Image.ReverseGreyscale = image.ReverseGreyscale;
        Image.UseActiveBandAsAlpha = image.UseActiveBandAsAlpha;
        Image.AllowGridRendering = image.AllowGridRendering;

        switch (image.RenderingMode)
        {
            case tkRasterRendering.rrRGB:
                Image.RedBandIndex = image.RedBandIndex;
                Image.GreenBandIndex = image.GreenBandIndex;
                Image.BlueBandIndex = image.BlueBandIndex;
                Image.AlphaBandIndex = image.AlphaBandIndex;
                break;
            case tkRasterRendering.rrSingleBand:
                Image.AllowGridRendering = image.AllowGridRendering;
                Image.ForceSingleBandRendering = image.ForceSingleBandRendering;
                Image.SourceGridBandIndex = image.SourceGridBandIndex;
                break;
            case tkRasterRendering.rrColorScheme:
                Image.AllowGridRendering = image.AllowGridRendering;
                Image.SourceGridBandIndex = image.SourceGridBandIndex;
                Image.CustomColorScheme = image.CustomColorScheme;
                Image.ForceSingleBandRendering = image.ForceSingleBandRendering;
                break;
            case tkRasterRendering.rrBuiltInColorTable:
                Image.AllowGridRendering = image.AllowGridRendering;
                Image.IgnoreColorTable = image.IgnoreColorTable;
                Image.ForceSingleBandRendering = image.ForceSingleBandRendering;
                break;
        }

        Image.Brightness = image.Brightness;
        Image.Contrast = image.Contrast;
        Image.Gamma = image.Gamma;
        Image.Saturation = image.Saturation;
        Image.Hue = image.Hue;
        Image.TransparencyPercent = image.TransparencyPercent;
        Image.ColorizeColor = image.ColorizeColor;
        Image.ColorizeIntensity = image.ColorizeIntensity;
        Image.UseTransparencyColor = image.UseTransparencyColor;
        
        // The transparency colors are copied only when the flag, just taken from the source, turns
        // color keying on.
        if (Image.UseTransparencyColor)
        {
            Image.TransparencyColor = image.TransparencyColor;
            Image.TransparencyColor2 = image.TransparencyColor2;
        }

        Image.SetToGrey = image.SetToGrey;
        Image.UpsamplingMode = image.UpsamplingMode;
        Image.DownsamplingMode = image.DownsamplingMode;
    }

    public void CloneRasterRendering(IRasterLayer rasterLayer) => CloneRasterRendering(rasterLayer.Image);

    /// <summary>
    /// Copies user-facing settings only and leaves rendering and visibility unchanged.
    /// </summary>
    public void CloneLayerSettings(IRasterLayer rasterLayer)
    {
        HideFromToc = rasterLayer.HideFromToc;
        Name = rasterLayer.Name;
        Transparency = rasterLayer.Transparency;
        Description = rasterLayer.Description;
        Tag = rasterLayer.Tag;
    }

    public bool AreEqual(IRasterLayer rasterLayer, bool allowClonedCopy = false)
    {
        if (rasterLayer == null)
        {
            return false;
        }

        // By default, equality means the same layer handle on the same map handle. With
        // allowClonedCopy, a layer on another map matches when it has the same file name.
        if (!allowClonedCopy)
        {
            if (MapControl?.MapHandle != rasterLayer.MapControl?.MapHandle)
            {
                return false;
            }

            return LayerHandle == rasterLayer.LayerHandle;
        }

        return Filename == rasterLayer.Filename;
    }

    /// <summary>
    /// Only rebinds the control and the handle; nothing is added to the map here.
    /// </summary>
    public void AttachLayer(Map.WpfMapControl mapControl, int layerHandle)
    {
        MapControl = mapControl;
        LayerHandle = layerHandle;
    }

    public void DisconnectLayer()
    {
        // Forgets the map without removing the layer from it, unlike Detach and Release.
        LayerHandle = -1;
        MapControl = null;
    }

    public void UpdateImage(IImage image)
    {
        try
        {
            // Without a map, only the image reference is swapped.
            if (Map == null)
            {
                Image = image;
                return;
            }

            // Locking the window keeps the remove-and-add sequence from redrawing midway. The
            // finally block unlocks it even on failure.
            Map.LockWindow(tkLockMode.lmLock);

            // The old layer's image, visibility, position and name are read before the layer is
            // removed, because the handle is invalid afterwards. Without a handle, visibility
            // defaults to true and the name comes from _layerName.
            var currentImage = LayerHandle == -1 ? null : Map.get_Image(LayerHandle);
            var v = LayerHandle == -1 || Map.get_LayerVisible(LayerHandle);
            var position = LayerHandle == -1 ? -1 : Map.get_LayerPosition(LayerHandle);
            var layerName = LayerHandle == -1 ? _layerName : Map.get_LayerName(LayerHandle);
            if (LayerHandle != -1)
            {
                // The layer is removed without closing so that the old image stays usable for
                // copying its rendering below.
                Map.RemoveLayerWithoutClosing(LayerHandle);
            }

            int layerHandle;
            lock (MapControl)
            {
                // This uses the visibility captured as v from the old handle before it was removed.
                layerHandle = Map.AddLayer(image, v);
            }

            LayerHandle = layerHandle;

            if (string.IsNullOrWhiteSpace(layerName))
            {
                layerName = Utils.MapUtils.PathToLayerName(Filename ?? _invalidFileName);
            }

            Map.set_LayerName(layerHandle, layerName);
            var layerPosition = Map.get_LayerPosition(layerHandle);

            // The new layer goes back to the old slot. A layer that had no slot is placed where
            // its parent group puts it, and otherwise stays where AddLayer put it.
            if (position != -1)
            {
                Map.MoveLayer(layerPosition, position);
            }
            else if (ParentGroupLayer != null)
            {
                position = MapControl.GetLayerPosition(ParentGroupLayer, this);
                Map.MoveLayer(layerPosition, position);
            }

            Image = image;
            if (currentImage != null)
            {
                // The old image's rendering settings are carried onto the new image before the old
                // image is closed.
                CloneRasterRendering(currentImage);
            }

            Valid = Image != null && LayerHandle != -1;

            currentImage?.Close();
        }
        catch (Exception ex)
        {
            // Failures are logged and not rethrown.
            SystemUtils.Kernel32.DebugLog(ex.ToString());
        }
        finally
        {
            Map?.LockWindow(tkLockMode.lmUnlock);
        }
    }

    public void Detach()
    {
        // Removes the layer from the map without closing its image, then forgets the handle and
        // the control.
        if (LayerHandle >= 0)
        {
            Map?.RemoveLayerWithoutClosing(LayerHandle);
        }
        LayerHandle = -1;
        MapControl = null;
    }

    public void Release(bool closeInternal = false)
    {
        if (LayerHandle >= 0)
        {
            // With closeInternal, the image is also closed and its projection and image COM
            // objects are released. Otherwise the image is left open. MapControl is cleared in
            // both cases, even when there was no handle.
            if (closeInternal)
            {
                Map?.RemoveLayer(LayerHandle);
                if (Image?.GeoProjection != null)
                {
                    Image.GeoProjection.ReleaseComObject();
                }
                if (Image != null)
                {
                    Image?.Close();
                    Image.ReleaseComObject();
                }
            }
            else
            {
                Map?.RemoveLayerWithoutClosing(LayerHandle);
            }

            LayerHandle = -1;
        }
        MapControl = null;
    }

    public void RepositionLayer(IGroupLayer groupLayer)
    {
        if (MapControl == null)
        {
            return;
        }

        var position = MapControl.GetLayerPosition(groupLayer, this);
        // Moves only when the group-computed position differs from the current one.
        if (Position != position)
        {
            Map?.MoveLayer(Position, position);
        }
    }

    public List<LibSymbol.Symbol.SymbolInfo> MakeSymbolInfos()
    {
        return Utils.RasterUtils.MakeSymbolInfos(this);
    }

    public bool MinMaxCalculated { get; set; }

    public RasterExtraStyle GetRasterExtraStyle()
    {
        var renderingData = new RasterExtraStyle();
        if (Image == null)
        {
            return renderingData;
        }

        // Bands are numbered from 1 in the image and stored from 0, so bands 1 to 3 fill indices 0
        // to 2. Each band's own Minimum and Maximum are read.
        renderingData.BandMinMax = new MinMax[Image.NoBands];
        for (var i = 1; i <= Image.NoBands; i++)
        {
            var minMax = new MinMax(Image.get_Band(i).Minimum, Image.get_Band(i).Maximum);
            renderingData.BandMinMax[i - 1] = minMax;
        }

        return renderingData;
    }

    public void SetRasterExtraStyle(RasterExtraStyle rasterExtraStyle)
    {
        if (rasterExtraStyle == null || Image == null)
        {
            return;
        }

        // Each stored pair is passed to SetBandMinMax with its array index.
        for (var i = 0; i < rasterExtraStyle.BandMinMax.Length; i++)
        {
            Image.SetBandMinMax(i, rasterExtraStyle.BandMinMax[i].Min, rasterExtraStyle.BandMinMax[i].Max);
        }
    }

    public void SetPosition(int position) => Map?.MoveLayer(Position, position);
}
