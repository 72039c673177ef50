using AxMapWinGIS;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace Zentafen.Map.Entities;

/// <summary>
/// Class containing layer properties.
/// </summary>
public class Layer : ILayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Layer"/> class.
    /// </summary>
    /// <param name="mapControl">The map control containing the layer.</param>
    /// <param name="layerHandle">The handle of the layer.</param>
    /// <param name="symbol">The symbol of the layer.</param>
    /// <param name="geoObjectType">The geoObject type of the layer.</param>
    public Layer(WpfMapControl mapControl, int layerHandle, ISymbol symbol, Db.Common.GeoObjectType geoObjectType)
    {
        MapControl = mapControl;
        LayerHandle = layerHandle;
        Symbol = symbol;
        GeoObjectType = geoObjectType;
        // Each wrapper gets a new GUID, so two Layer objects made for the same handle never share
        // an id unless SetUniqueId overwrites it.
        UniqueId = Guid.NewGuid().ToString();
        // MapControl must be assigned before this check, because Map reads through it.
        // get_LayerPosition returns -1 for a handle the map does not hold, so an unknown handle
        // fails here at construction instead of on a later property read.
        if (Map.get_LayerPosition(LayerHandle) == -1)
        {
            throw new IndexOutOfRangeException("Invalid layer handle.");
        }
    }

    #region "Properties"

    /// <summary>
    /// Provides access to the actual object of the MapWinGIS encapsulated in the layer.
    /// </summary>
    public AxMap Map => MapControl.Map;

    /// <summary>
    /// Reference to Zentafen.Map.Map.WpfMapControl that owns this class.
    /// </summary>
    public WpfMapControl MapControl { get; }

    /// <summary>
    /// Gets the handle of the layer in the map.
    /// </summary>
    public int LayerHandle { get; }

    /// <summary>
    /// Gets the handle of the layer in the map.
    /// </summary>
    public int Id => LayerHandle;

    /// <summary>
    /// Gets layer position by its handle.
    /// </summary>
    public int Position => Map?.get_LayerPosition(LayerHandle) ?? -1;

    /// <summary>
    /// Gets or sets the symbol of the layer.
    /// </summary>
    public ISymbol Symbol { get; set; }

    /// <summary>
    /// Gets the geoObject type of the layer.
    /// </summary>
    public Db.Common.GeoObjectType GeoObjectType { get; }

    /// <summary>
    /// Gets or sets value indicating whether the layer will be shown in TOC.
    /// </summary>
    public bool HideFromToc { get; set; }

    /// <summary>
    /// Gets or sets the key (custom name used outside Zentafen.Map framework) of the layer.
    /// </summary>
    public string Name { get => Map.get_LayerName(LayerHandle); set => Map.set_LayerName(LayerHandle, value); }

    /// <summary>
    /// Gets or sets the custom type of the layer.
    /// </summary>
    public LayerType LayerType { get; set; }

    /// <summary>
    /// Gets the internal type of the layer.
    /// </summary>
    public InternalLayerType InternalLayerType
    {
        // The first non-null probe decides the type, so reordering changes the result for a handle
        // that answers more than one probe. Nothing is cached: every read, including those made by
        // IsRaster, IsVector and Identity, repeats up to four map lookups.
        get
        {
            // Try dynamic layers, shapefile and image in this order ...
            if (Map.get_OgrLayer(LayerHandle) != null) { return InternalLayerType.VectorLayer; }
            if (Map.get_Shapefile(LayerHandle) != null) { return InternalLayerType.Shapefile; }
            if (Map.get_Image(LayerHandle) != null) { return InternalLayerType.Image; }
            if (Map.get_WmsLayer(LayerHandle) != null) { return InternalLayerType.WmsLayer; }

            // If we got here, we could not locate the layer or it was invalid
            return InternalLayerType.Invalid;
        }
    }

    /// <summary>
    /// Gets the extended extents of the layer.
    /// Not used here, always null.
    /// </summary>
    public Extents Extents => null;

    /// <summary>
    /// Gets or sets a value indicating whether the layer is visible.
    /// </summary>
    public bool Visible
    {
        get => Map.get_LayerVisible(LayerHandle);
        set
        {
            Map.set_LayerVisible(LayerHandle, value);
            // Fires after the map is updated and on every set, even when the value is unchanged.
            // Handlers receive the new value.
            VisibilityChanged?.Invoke(value);
        }
    }

    /// <summary>
    /// Gets or sets maximum scale for the layer to be visible. Used for shape drawing.
    /// </summary>
    public double MaxScale
    {
        // MaxScale and MinScale are aliases; they read and write the same map settings as
        // MaxVisibleScale and MinVisibleScale.
        get => MaxVisibleScale;
        set => MaxVisibleScale = value;
    }

    /// <summary>
    /// Gets or sets minimum scale for the layer to be visible. Used for shape drawing.
    /// </summary>
    public double MinScale
    {
        get => MinVisibleScale;
        set => MinVisibleScale = value;
    }

    /// <summary>
    /// Gets or sets dynamic visibility for the layer. Valid only for ogr layers (use them only for web tile layers).
    /// </summary>
    public bool DynamicVisibility { get => Map.get_LayerDynamicVisibility(LayerHandle); set => Map.set_LayerDynamicVisibility(LayerHandle, value); }

    /// <summary>
    /// Gets or sets minimum zoom for the layer to be visible. Valid only for ogr layers (use them only for web tile layers).
    /// </summary>
    public int MinVisibleZoom { get => Map.get_LayerMinVisibleZoom(LayerHandle); set => Map.set_LayerMinVisibleZoom(LayerHandle, value); }

    /// <summary>
    /// Gets or sets maximum zoom for the layer to be visible. Valid only for ogr layers (use them only for web tile layers).
    /// </summary>
    public int MaxVisibleZoom { get => Map.get_LayerMaxVisibleZoom(LayerHandle); set => Map.set_LayerMaxVisibleZoom(LayerHandle, value); }

    /// <summary>
    /// Gets filename (or anything similar).
    /// </summary>
    public string Filename => Map.get_LayerFilename(LayerHandle);

    /// <summary>
    /// Gets a value. Indicates if this is a raster.
    /// </summary>
    public bool IsRaster => InternalLayerType == InternalLayerType.Grid || InternalLayerType == InternalLayerType.Image;

    /// <summary>
    /// Gets identity.
    /// </summary>
    public LayerIdentity Identity
    {
        get
        {
            // When this branch is taken, VectorSource is not null, because both read get_OgrLayer
            // for the same handle. The Z/M type is always reported as None.
            if (InternalLayerType == InternalLayerType.VectorLayer)
            {
                VectorLayer vector = VectorSource;
                return new LayerIdentity(vector.ConnectionString, vector.SourceQuery, vector.ActiveGeometryType, ZMValueType.None);
            }
            if (InternalLayerType == InternalLayerType.WmsLayer)
            {
                return new LayerIdentity(WmsSource);
            }
            else
            {
                // Shapefile, image and invalid layers are all identified by the file name the map
                // reports.
                return new LayerIdentity(Filename);
            }
        }
    }

    /// <summary>
    /// Gets index of layer. 
    /// </summary>
    public int Index { get => Map.get_LayerPosition(LayerHandle); }

    /// <summary>
    /// Gets or sets layer tag, key used by layer viewing application.
    /// </summary>
    public string Tag { get { return Map.get_LayerKey(LayerHandle); } set { Map.set_LayerKey(LayerHandle, value); } }

    /// <summary>
    /// Gets or sets minimum scale for the layer to be visible. Used for shape drawing.
    /// </summary>
    public double MinVisibleScale { get { return Map.get_LayerMinVisibleScale(LayerHandle); } set { Map.set_LayerMinVisibleScale(LayerHandle, value); } }

    /// <summary>
    /// Gets or sets the maximum scale for the layer to be visible. Used for shape drawing.
    /// </summary>
    public double MaxVisibleScale { get { return Map.get_LayerMaxVisibleScale(LayerHandle); } set { Map.set_LayerMaxVisibleScale(LayerHandle, value); } }

    /// <summary>
    /// Gets or sets Description.
    /// </summary>
    public string Description { get { return Map.get_LayerDescription(LayerHandle); } set { Map.set_LayerDescription(LayerHandle, value); } }

    /// <summary>
    /// Gets or sets a value. The spatial reference(projection). Not supported here, always null.
    /// </summary>
    public ISpatialReference SpatialReference { get => null; set { } }

    /// <summary>
    /// Gets or sets GUID assigned to layer.
    /// </summary>
    public string UniqueId { get; private set; }

    /// <summary>
    /// Gets a value. Source ID assigned to layer. Not supported here, always null.
    /// </summary>
    public string SourceId => null;

    /// <summary>
    /// Gets a value. Determines if layer is visible at current scale.
    /// </summary>
    public bool LayerVisibleAtCurrentScale => Map.get_LayerVisibleAtCurrentScale(LayerHandle);

    /// <summary>
    /// Gets a value. Indicates if this is vector layer.
    /// </summary>
    public bool IsVector => InternalLayerType == InternalLayerType.Shapefile || InternalLayerType == InternalLayerType.VectorLayer;

    /// <summary>
    /// Gets or sets a value indicating whether the treeview node is expanded.
    /// </summary>
    public bool Expanded { get; set; }
    
    /// <summary>
    /// Gets a value. Information about WMS layer connection.
    /// </summary>
    public WmsSource WmsSource
    {
        get
        {
            // Every read builds a new wrapper, so two reads never return the same instance.
            // Returns null when the handle holds no WMS layer.
            MapWinGIS.WmsLayer wmsSrc = Map.get_WmsLayer(LayerHandle);
            if (wmsSrc == null) { return null; }
            return new WmsSource(wmsSrc);
        }
    }

    /// <summary>
    /// Gets a value. A derived source allowing editing and querying the layer. Return null if not applicable.
    /// Use it to determine raster layers.
    /// </summary>
    public IFeatureSet FeatureSet
    {
        get
        {
            // Every read builds a new FeatureSet around the shapefile. Returns null for layers
            // that are not shapefiles.
            MapWinGIS.Shapefile sf = Map.get_Shapefile(LayerHandle);
            if (sf == null) { return null; }
            return new FeatureSet(sf);
        }
    }

    
    /// <summary>
    /// Gets a value. A derived source allowing querying the image; editing images is not supported.
    /// Return null if not applicable.
    /// Use it to determine raster vector layers.
    /// </summary>
    public IImageSource ImageSource
    {
        get
        {
            // Returns null when the handle holds no image. Otherwise every read wraps it again.
            MapWinGIS.Image img = Map.get_Image(LayerHandle);
            if (img == null) { return null; }
            return BitmapSource.Wrap(img);
        }
    }

    /// <summary>
    /// Gets a value. A derived source allowing querying the image; editing images is not supported.
    /// Return null if not applicable.
    /// Use it to determine raster layers.
    /// </summary>
    public IRasterSource Raster => ImageSource as IRasterSource;

    /// <summary>
    /// Represents if the shapes in this layer can be selected. Initially false. Doesn't affect selection in the legend or selection by calling function Shapefile.SelectShape()
    /// Only applicable if <see cref="FeatureSet"/> not null.
    /// </summary>
    public bool Selectable
    {
        // A layer without a shapefile reads as false, and writes to it are ignored.
        get => Map.get_Shapefile(LayerHandle)?.Selectable ?? false;
        set
        {
            MapWinGIS.Shapefile sf = Map.get_Shapefile(LayerHandle);
            if (sf != null) { sf.Selectable = value; }
        }
    }

    /// <summary>
    /// Represent if the shapes in this layer can be identified (e.g. by clicking the MapInfo tool). Initially true.
    /// Only applicable if <see cref="FeatureSet"/> not null.
    /// </summary>
    public bool Identifiable
    {
        // Same rule as Selectable: false with no shapefile, and writes are ignored.
        get => Map.get_Shapefile(LayerHandle)?.Identifiable ?? false;
        set
        {
            MapWinGIS.Shapefile sf = Map.get_Shapefile(LayerHandle);
            if (sf != null) { sf.Identifiable = value; }
        }
    }

    /// <summary>
    /// Gets the file source of the layer.
    /// </summary>
    public ILayerSource LayerSource => LayerSourceUtils.ConvertToLayer(Map.get_GetObject(LayerHandle));

    /// <summary>
    /// Represents validity of this layer. Valid if <see cref="FeatureSet"/> property is not null.
    /// </summary>
    public bool Valid => Map.get_Shapefile(LayerHandle) != null;

    /// <summary>
    /// Represents a valid vector layer encapsulation, if object in MapWinGIS representing layer doesn't exist or 
    /// MapWinGIS object representing the layer doesn't have vector details it's null.
    /// </summary>
    public VectorLayer VectorSource
    {
        get
        {
            // Every read builds a new VectorLayer. Returns null when the handle holds no OGR
            // layer.
            OgrLayer l = Map.get_OgrLayer(LayerHandle);
            if (l == null) { return null; }
            return new VectorLayer(l);
        }
    }

    /// <summary>
    /// Gets the projection of the layer source, or null if not available.
    /// </summary>
    public ISpatialReference Projection => LayerSourceUtils.ConvertToLayer(Map.get_GetObject(LayerHandle))?.Projection;

    /// <summary>
    /// Gets the envelope of the layer, or null if not available.
    /// </summary>
    public IEnvelope Envelope
    {
        get
        {
            // Returns null when the map returns no extents.
            Extents ext = Map.get_layerExtents(LayerHandle);
            if (ext == null) { return null; }
            return new Envelope3D(ext);
        }
    }

    /// <summary>
    /// Gets size information of the layer source, or an empty string if not available.
    /// </summary>
    public string SizeInfo
    {
        get
        {
            ILayerSource src = LayerSource;
            // Returns an empty string, not null, when the map object cannot be turned into a layer
            // source.
            if (src == null) { return string.Empty; }
            return src.SizeInfo;
        }
    }

    /// <summary>
    /// Invoked when visibility changed.
    /// </summary>
    public event VisibilityChangedDelegate VisibilityChanged;

    #endregion

    #region "Methods"

    /// <summary>
    /// Not supported for this layer type; does nothing.
    /// </summary>
    /// <param name="targetPosition">The target position.</param>
    public void MoveLayer(int targetPosition)
    {
    }

    /// <summary>
    /// Clones the layer.
    /// </summary>
    /// <param name="mapControl">The map control.</param>
    /// <param name="dynamicLoading">Use dynamical loading.</param>
    /// <returns>The clone of the existing layer.</returns>
    /// <exception cref="System.NotSupportedException">This layer type is only informational, id doesn not support Clone()</exception>
    public ILayer Clone(WpfMapControl mapControl, bool dynamicLoading = false) 
    { 
        // Clone, Detach and Release always throw, so code working with a general ILayer must
        // expect NotSupportedException.
        throw new NotSupportedException("This layer type is only informational, id doesn not support Clone()"); 
    }

    /// <summary>
    /// Gets the object behind this layer (same as LayerGetObject)
    /// </summary>
    /// <returns>The MapWinGIS object of the layer.</returns>
    public object GetObject() { return Map.get_GetObject(LayerHandle); }

    /// <summary>
    /// Sets the unique id and sets SourceId if indicated.
    /// </summary>
    /// <param name="uniqueId">GUID.</param>
    /// <param name="setSourceId">Indicates whether we want to set SourceId.</param>
    public void SetUniqueId(string uniqueId, bool setSourceId = false)
    {
        UniqueId = uniqueId;
    }

    /// <summary>
    /// Determines, if visible at current scale.
    /// </summary>
    /// <param name="scale">Input scale.</param>
    /// <returns>Always true.</returns>
    public bool IsScaleVisible(double scale)
    {
        // Returns true whatever the scale. The map's own scale limits can be read through
        // LayerVisibleAtCurrentScale.
        return true;
    }

    /// <summary>
    /// Removes options with specified name.
    /// </summary>
    /// <param name="optionsName">Options set name.</param>
    /// <returns>Success.</returns>
    public bool RemoveOptions(string optionsName) { return Map.RemoveLayerOptions(LayerHandle, optionsName); }

    /// <summary>
    /// Saves options with specified name.
    /// </summary>
    /// <param name="optionsName">Options set name.</param>
    /// <param name="overwrite">Indicates whether to overwrite existing options.</param>
    /// <param name="description">Settings description.</param>
    /// <returns>Success (fails if overwrite = false and name exists).</returns>
    public bool SaveOptions(string optionsName, bool overwrite, string description) { return Map.SaveLayerOptions(LayerHandle, optionsName, overwrite, description); }

    /// <summary>
    /// Loads options with specified name.
    /// </summary>
    /// <param name="optionsName">Options set name.</param>
    /// <param name="description">Options set description.</param>
    /// <returns>Success (fails if options with specified name doesn't exists).</returns>
    public bool LoadOptions(string optionsName, ref string description) { return Map.LoadLayerOptions(LayerHandle, optionsName, ref description); }

    /// <summary>
    /// Serialize layer to string state.
    /// </summary>
    /// <returns>Layer state.</returns>
    public string Serialize() { return Map.SerializeLayer(LayerHandle); }

    /// <summary>
    /// Sets layer state.
    /// </summary>
    /// <param name="state">Layer state.</param>
    public bool Deserialize(string state) { return Map.DeserializeLayer(LayerHandle, state); }
    
    /// <summary>
    /// Reloads layer OGR from source, useful is data changed in source.
    /// </summary>
    public void ReloadOgrLayerFromSource() { Map.ReloadOgrLayerFromSource(LayerHandle); }

    /// <summary>
    /// Restarts thread loading data for layer.
    /// </summary>
    public void RestartBackgroundLoading() { Map.RestartBackgroundLoading(LayerHandle); }

    /// <summary>
    /// Updates selection and fires FireSelectionChanged if needed.
    /// </summary>
    /// <param name="indices">Input indices.</param>
    /// <param name="mode">Selection operation.</param>
    public void UpdateSelection(IEnumerable<int> indices, SelectionOperation mode) 
    {
        // FeatureSet is re-read here and is null for a layer without a shapefile. The
        // selection-changed event is raised after every call, whether or not any index changed.
        FeatureSetUtils.UpdateSelection(FeatureSet, indices, mode);
        MapControl.FireSelectionChanged(MapControl, new Zentafen.Map.Map.Events.SelectionChangedEventArgs(LayerHandle, true));
    }

    /// <summary>
    /// Updates selection and fires FireSelectionChanged if needed.
    /// </summary>
    /// <param name="indices">Input indices.</param>
    /// <param name="mode">Selection operation.</param>
    /// <param name="selectionColor">Selection color.</param>
    public void UpdateSelection(IEnumerable<int> indices, SelectionOperation mode, Color selectionColor)
    {
        // The color is set before selecting so the update draws with it. For a layer without a
        // shapefile, FeatureSet is null and this line throws NullReferenceException.
        FeatureSet.SelectionColor = selectionColor;
        UpdateSelection(indices, mode);
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Converts map transparecny (0-255) to percentage value (0-100). High values are more transparent.
    /// </summary>
    /// <param name="transparency">The input transparency value [0-255]</param>
    /// <returns>Percentage transparency [0-100]</returns>
    public static short TransparencyToPercent(float transparency) //https://webhelp.mapwindow.org/engine/layers/Transparency.htm
    {
        // Maps 0..255 onto 100..0 and truncates toward zero. For example, 0 gives 100, 255 gives
        // 0, and 200 gives 1 - 0.784 = 0.216, which becomes 21. Input above 255 goes negative: 300
        // gives -17.
        double normalizedTransparency = 1.0 - (transparency / 255.0);
        return (short)(100 * normalizedTransparency);
    }

    /// <summary>
    /// Converts percentage value (0-100) transparecny to map style (0-255). High values are more transparent.
    /// </summary>
    /// <param name="percent">The percentage transparency [0-100]</param>
    /// <returns>The map style transparent value [0-255]</returns>
    public static float PercentToTransparency(short percent) //https://webhelp.mapwindow.org/engine/layers/Transparency.htm
    {
        // This is the inverse of TransparencyToPercent, without truncation. For example, 40 gives
        // 0.6 * 255 = 153, 0 gives 255 and 100 gives 0. A round trip can drift: 200 becomes 21,
        // which becomes 201.45.
        double normalizedPercent = 1.0 - (percent / 100.0);
        return (float)(255 * normalizedPercent);
    }
    #endregion

    public void RepositionLayer(IGroupLayer groupLayer)
    {
    }

    //for shapefile only in mapwingis
    public void Detach()
    {
        throw new NotSupportedException("This layer type is only informational, it can't be changed.");

    }

    //for shapefile only in mapwingis
    public void Release(bool closeInternal = false)
    {
        throw new NotSupportedException("This layer type is only informational, it can't be changed.");
    }
}
