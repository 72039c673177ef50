/*
 * Wraps one vector layer of a MapWinGIS map control, or a standalone shapefile, behind the
 * IFeatureLayer interface. State lives in two places. While LayerHandle refers to a map layer,
 * most properties read and write the map through that handle. When LayerHandle is -1, they fall
 * back to private fields such as _shapefile, _visible and _layerName. The constructors bind to an
 * existing map layer, wrap a standalone shapefile, or create a placeholder for a file that failed
 * to load, and AttachLayer, Detach, DisconnectLayer and Release move a layer between these states.
 * Symbol, transparency, visibility and labels are pushed to the map when they change, and the
 * visibility shown is the layer's own flag combined with its parent group's flag.
 */
using System.Diagnostics;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Enums;
using Zentafen.SystemUtils;
using Zentafen.Map.Utils;
using Zentafen.Map.Interfaces;
using Zentafen.Common;
using System.Runtime.InteropServices;
using Zentafen.Geometry;
using System.IO;
using MapWinGIS;
using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common;
using Zentafen.Map.Map;

namespace Zentafen.Map.Entities;

[DebuggerDisplay("MapLayer: Name: {Name}, LayerHandle: {LayerHandle}, LayerType: {LayerType}")]
public class FeatureLayer : IFeatureLayer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ISymbol _symbol;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MapWinGIS.IShapefile? _shapefile;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MapWinGIS.IOgrLayer? _ogrLayer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _parentVisible;
    /// <summary>
    /// The layer's own visibility; null until SetVisible or the ParentVisible setter first assigns
    /// it.
    /// </summary>
    private bool? _visible;
    private string _invalidFileName; // Felaktigt filnamn, om MapLayer-objektet avser ett lager som vi försökt ladda mem inte har lyckats, men vi vill ändå ha med i kartans objektsträd.    
    /// <summary>
    /// When set, GetDataSource returns this instead of Filename.
    /// </summary>
    private string _dataSource;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _transparency;
    /// <summary>
    /// Assigned only when MapUtils.ReadFields returns a list; Release clears it.
    /// </summary>
    private List<Column> _columns;
    /// <summary>
    /// Name used while the layer has no map handle; Detach copies the current name here so
    /// AttachLayer can restore it.
    /// </summary>
    private string _layerName;


    /// <summary>
    /// Binds to an existing map layer by handle. Unlike the attribute-definition constructor, it
    /// does not cache the OGR layer or compute Valid, so Valid stays false until Validate or
    /// SetValid runs.
    /// </summary>
    public FeatureLayer(Zentafen.Map.Map.WpfMapControl mapControl, int layerHandle, InternalLayerType internalLayerType, ISymbol symbol, GeoObjectType geoObjectType, bool hideFromToc, bool isRasterExtentLayer = false)
    {
        MapControl = mapControl;
        LayerHandle = layerHandle;
        InternalLayerType = internalLayerType;
        LayerType = internalLayerType.ToLayerType();
        GeoObjectType = geoObjectType;

        // Needs MapControl and LayerHandle already set, because ReadFields with no shapefile
        // argument reads the shapefile from the map by handle.
        ReadFields(null, null);
        HideFromToc = hideFromToc;
        // The transparency default is 255, and the same value is used by every constructor. It
        // is set before the symbol, which is applied to the map with it.
        _transparency = 255;
        Symbol = symbol;
        _parentVisible = true;
        _layerName = "";
        // The fixed name only shows through Name while there is no map or no handle, since Name
        // otherwise asks the map.
        if (isRasterExtentLayer)
        {
            _layerName="RasterExtentShapefile";
            IsRasterExtentLayer = true;
        }
        LabelProperties = new LabelProperties();
        // Read once here; AttachLayer queries it again for a new handle.
        Reprojected = mapControl.IsLayerReprojected(layerHandle);
        UniqueId = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Same binding as the constructor above, with class and subclass attribute definitions
    /// forwarded to ReadFields.
    /// </summary>
    public FeatureLayer(Zentafen.Map.Map.WpfMapControl mapControl, int layerHandle, InternalLayerType internalLayerType, ISymbol symbol, GeoObjectType geoObjectType, IList<AttributeDef>? classAttributes = null, IList<AttributeDef>? subclassAttributes = null, bool hideFromToc = false)
    {
        MapControl = mapControl;
        LayerHandle = layerHandle;
        InternalLayerType = internalLayerType;
        LayerType = internalLayerType.ToLayerType();
        GeoObjectType = geoObjectType;

        ReadFields(classAttributes, subclassAttributes);
        HideFromToc = hideFromToc;
        _transparency = 255;
        Symbol = symbol;
        _parentVisible = true;
        _layerName = "";
        LabelProperties = new LabelProperties();
        Reprojected = mapControl.IsLayerReprojected(layerHandle);
        // Cached so OgrLayer still has a value if the map later returns none for this handle.
        _ogrLayer = mapControl.Map?.get_OgrLayer(layerHandle);
        // Valid needs at least one find field and at least one shape; for example, 10 shapes with
        // FindFields left null gives false.
        Valid = FindFields?.Any() == true && Shapefile is { NumShapes: > 0 };
        UniqueId = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Placeholder for a layer whose file could not be loaded. With handle -1, Name is derived from
    /// the file name via MapUtils.PathToLayerName and Filename returns that file name.
    /// </summary>
    public FeatureLayer(Zentafen.Map.Map.WpfMapControl mapControl, string invalidFileName, InternalLayerType internalLayerType, string layerName = "")
    {
        MapControl = mapControl;
        LayerHandle = -1;
        _invalidFileName = invalidFileName;
        InternalLayerType = internalLayerType;
        LayerType = internalLayerType.ToLayerType();
        // NotSet marks the placeholder for a failed load.
        GeoObjectType = GeoObjectType.NotSet;
        // With handle -1 and no shapefile, ReadFields returns at once, so FindFields stays null
        // and FindField returns -1.
        ReadFields(null, null);
        HideFromToc = false;
        Symbol = null;
        _parentVisible = true;
        _transparency = 255;
        // Only shown by Name when _invalidFileName is null.
        _layerName = layerName ?? "";
        LabelProperties = new LabelProperties();
        UniqueId = Guid.NewGuid().ToString();
    }
    
    /// <summary>
    /// Wraps a shapefile that is not on any map. MapControl stays null, so every map-backed
    /// property returns its fallback value. Draw layers are also hidden from the table of contents.
    /// </summary>
    public FeatureLayer(IShapefile shapefile, string layerName, bool isDrawLayer = false, GeoObjectType? geoObjectType = null)
    {
        LayerHandle = -1;
        _shapefile = shapefile;
        _layerName = layerName;
        InternalLayerType = InternalLayerType.Shapefile;
        LayerType = LayerType.FeatureLayer;
        GeoObjectType = geoObjectType ?? shapefile.ShapefileType.ToGeoObjectType();
        HideFromToc = isDrawLayer;
        _parentVisible = true;
        _transparency = 255;
        IsDrawLayer = isDrawLayer;
        LabelProperties = new LabelProperties();
        // Passing the shapefile explicitly makes ReadFields read it even though LayerHandle is -1.
        ReadFields(null,null,shapefile);
        Valid = FindFields?.Any() == true && Shapefile is { NumShapes: > 0 };
        UniqueId = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// MapWinGIS.Map som visar lagret.
    /// </summary>
    public AxMapWinGIS.AxMap? Map => MapControl?.Map;

    /// <summary>
    /// Null for standalone shapefile layers and after Detach, DisconnectLayer or Release.
    /// </summary>
    public WpfMapControl? MapControl { get; private set; }
    
    public int LayerHandle { get; private set; }

    /// <summary>
    /// Drawing-order position on the map, or -1 when unattached or without a map.
    /// </summary>
    public int Position
    {
        get
        {
            if (LayerHandle == -1)
                return -1;
            return Map?.get_LayerPosition(LayerHandle) ?? -1;
        }
    }

    /// <summary>
    /// The setter writes only to the map and the value is lost without one; SetLayerName also
    /// stores it locally.
    /// </summary>
    public string Name
    {
        get
        {
            if (Map is null || LayerHandle == -1)
            {
                if (_invalidFileName != null)
                    return MapUtils.PathToLayerName(_invalidFileName);
                return _layerName;
            }
            return Map?.get_LayerName(LayerHandle);
        }
        set
        {
            Map?.set_LayerName(LayerHandle, value);
        }
    }

    public LayerType LayerType { get; private set; }

    public InternalLayerType InternalLayerType { get; private set; }
    

    /// <summary>
    /// Stores the symbol and applies it to the map with the current Transparency. Assigning null
    /// does not clear the map's existing symbology.
    /// </summary>
    public ISymbol Symbol
    {
        get => _symbol;
        set
        {
            _symbol = value;
            if (Map != null && _symbol != null)
            {
                SymbolsUtils.SetSymbol(Map, LayerHandle, _symbol, Transparency);
            }
        }
    }

    public LayerDef LayerDef { get; set; }

    public GeoObjectType GeoObjectType { get; private set; }

    public string? Filename => LayerHandle == -1 ? _invalidFileName : Map?.get_LayerFilename(LayerHandle);

    /// <summary>
    /// Same value as Position.
    /// </summary>
    public int Index => LayerHandle != -1 ? Map?.get_LayerPosition(LayerHandle) ?? -1 : -1;

    /// <summary>
    /// Kan innehålla valfri defordnad information
    /// </summary>
    public string Tag { get; set; }

    /// <summary>
    /// Beskrivande anmärkning
    /// </summary>
    public string Description {get;set;}

    public bool LayerVisibleAtCurrentScale => LayerHandle != -1 && (Map?.get_LayerVisibleAtCurrentScale(LayerHandle) ?? false);

    public bool IsVector => LayerType == LayerType.FeatureLayer;

    public bool IsRaster => LayerType == LayerType.RasterLayer;

    /// <summary>
    /// Builds a new wrapper around the shapefile's GeoProjection on each read; returns null for
    /// non-vector layers or when there is no shapefile. The setter needs a shapefile and a non-null
    /// value.
    /// </summary>
    public ISpatialReference? SpatialReference
    {
        get
        {
            if (!IsVector)
                return null;
            if (Shapefile == null)
                return null;
            return new SpatialReference(Shapefile.GeoProjection);
        }
        set => Shapefile.GeoProjection = value.GetInternal();
    }

    /// <summary>
    /// Lagrets unika id.
    /// </summary>
    public string UniqueId { get; private set; }

    /// <summary>
    /// Set by Clone to the source layer's UniqueId, or by SetUniqueId when setSourceId is true.
    /// </summary>
    public string SourceId { get; private set; }

    /// <summary>
    /// Read from the map's layer extents by handle; null without a map.
    /// </summary>
    public IEnvelope? Envelope => Map is not null ? new Envelope3D(Map.get_layerExtents(LayerHandle)) : null;

    public GeometryType GeometryType => GeoObjectType.ToGeometryType();

    public IGroupLayer? ParentGroupLayer { get; internal set; } = null;
    
    public ILabelsLayer? LabelsLayer { get; internal set; } = null;

    public bool Valid { get; internal set; }

    public bool ZentafenLayer { get; set; }

    public bool HideFromToc { get; set; }
    
    public bool IsDrawLayer { get; private set; }

    public bool IsRasterExtentLayer { get; private set; }

    /// <summary>
    /// Gets whether this layer was reprojected during loading.
    /// </summary>
    public bool Reprojected { get; private set; }

    /// <summary>
    /// Always empty.
    /// </summary>
    public string AliasName => "";
    
    public bool Expanded { get; set; } = false;

    /// <summary>
    /// The setter pushes the value to the map's fill transparency and to the shapefile's default
    /// fill and line transparency, then stores it. The value is stored even with no map or
    /// shapefile, so a later Symbol assignment still uses it.
    /// </summary>
    public float Transparency
    {
        get => _transparency;
        set
        {
            Map?.set_ShapeLayerFillTransparency(LayerHandle, value);
            if (Shapefile != null)
            {
                Shapefile.DefaultDrawingOptions.FillTransparency = value;
                Shapefile.DefaultDrawingOptions.LineTransparency = value;
            }
            _transparency = value;
        }
    }

    public int NumShapes => Shapefile?.NumShapes ?? 0;

    public int NumSelected => Shapefile?.NumSelected ?? 0;

    /// <summary>
    /// Same value as NumSelected.
    /// </summary>
    public int SelectionCount => Shapefile?.NumSelected ?? 0;

    public ILabelProperties[] AllLabelProperties { get; internal set; }

    /// <summary>
    /// Reads the first entry of AllLabelProperties; assigning replaces the whole array with a
    /// single entry.
    /// </summary>
    public ILabelProperties LabelProperties
    {
        get => AllLabelProperties?.FirstOrDefault();
        set => AllLabelProperties = new ILabelProperties[] { value };
    }


    /// <summary>
    /// While attached, the map's shapefile for the handle, falling back to the stored one when the
    /// map returns none.
    /// </summary>
    public MapWinGIS.IShapefile? Shapefile => LayerHandle == -1 ? _shapefile : Map?.get_Shapefile(LayerHandle) ?? _shapefile;

    public MapWinGIS.IOgrLayer OgrLayer => Map?.get_OgrLayer(LayerHandle) ?? _ogrLayer;

    public ITable? Table => Shapefile?.Table;

    public Extents? Extents => Shapefile?.Extents;

    /// <summary>
    /// The ??= stores the current Visible into _visible the first time, so the layer's own flag
    /// survives the parent being hidden. For example, with _visible true, hiding the parent sends
    /// false to the map, and showing it again sends true.
    /// </summary>
    public bool ParentVisible
    {
        get => _parentVisible;
        set
        {
            _parentVisible = value;
            _visible ??= Visible;
            if (LayerHandle != -1)
            {
                Map?.set_LayerVisible(LayerHandle, _parentVisible && _visible ==true);
            }
            if (LabelsLayer != null)
            {
                // The labels layer follows both the parent flag and the combined visibility.
                LabelsLayer.ParentVisible = value;
                LabelsLayer.Visible = _parentVisible && _visible == true;
            }
        }
    }

    /// <summary>
    /// Returns the list itself, or null until ReadFields has succeeded.
    /// </summary>
    public List<Column> GetSourceColumns()
    {
        return _columns;
    }

    /// <summary>
    /// Moves from the current Position; the labels layer goes to the position just after the
    /// target.
    /// </summary>
    public void MoveLayer(int targetPosition)
    {
        Map?.MoveLayer(Position, targetPosition);
        LabelsLayer?.MoveLayer(targetPosition+1);
    }

    /// <summary>
    /// Returns early only when the own flag, the parent flag and the map flag all already equal the
    /// request. Without a map, mapVisible is null and never equal, so the update always runs. The
    /// event and the labels layer receive the combined value parent &amp;&amp; visible, not the
    /// requested value.
    /// </summary>
    public void SetVisible(bool visible)
    {
        var mapVisible = Map?.get_LayerVisible(LayerHandle);
        if (_visible == visible && _parentVisible == visible && mapVisible == visible)
            return;
        _visible = visible;
        var effectiveVisible = _parentVisible && visible;
        if (LayerHandle != -1)
        {
            Map?.set_LayerVisible(LayerHandle, effectiveVisible);
        }
        VisibilityChanged?.Invoke(effectiveVisible);
        if (LabelsLayer != null)
        {
            LabelsLayer.Visible = effectiveVisible;
        }
    }

    public void SetInvalidFileName(string invalidFileName)
    {
        _invalidFileName = invalidFileName;
    }
    
    /// <summary>
    /// Stored locally first so the name survives without a map; the Name setter then pushes it to
    /// the map, if there is one.
    /// </summary>
    public void SetLayerName(string layerName)
    {
        _layerName = layerName;
        Name = layerName;
    }
    
    public void SetParentGroupLayer(IGroupLayer groupLayer)
    {
        ParentGroupLayer = groupLayer;
    }

    /// <summary>
    /// Read from the map's shapefile only; false when unattached, and the setter does nothing when
    /// there is no handle.
    /// </summary>
    public bool Selectable
    {
        get => LayerHandle != -1 && (Map?.get_Shapefile(LayerHandle)?.Selectable ?? false);
        set
        {
            if (LayerHandle == -1)
                return;
            Map?.get_Shapefile(LayerHandle)?.Selectable = value;
        }
    }

    public bool SupportsSelection => InternalLayerType is InternalLayerType.Invalid or InternalLayerType.VectorLayer;

    public bool Visible
    {
        // Map visibility while attached, otherwise the own flag; false when neither is known.
        get => (LayerHandle != -1 ? Map?.get_LayerVisible(LayerHandle) : _visible) ?? false;
        set => SetVisible(value);
    }

    /// <summary>
    /// While false, IsScaleVisible treats every scale as visible; false without a map.
    /// </summary>
    public bool DynamicVisibility
    {
        get => LayerHandle != -1 && (Map?.get_LayerDynamicVisibility(LayerHandle) ?? false);
        set => Map?.set_LayerDynamicVisibility(LayerHandle, value);
    }

    /// <summary>
    /// This and the following scale and zoom limits go straight to the map; without one they read
    /// NaN or -1 and writes are dropped.
    /// </summary>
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

    /// <summary>
    /// Field names produced by MapUtils.ReadFields; FindField returns positions in this list, or in
    /// FindAliasFields.
    /// </summary>
    public List<string> FindFields { get; private set; }
    
    /// <summary>
    /// Searched only when a name is not in FindFields.
    /// </summary>
    public List<string> FindAliasFields { get; private set; }

    public event VisibilityChangedDelegate? VisibilityChanged;

    public void SetUniqueId(string uniqueId, bool setSourceId = false)
    {
        UniqueId = uniqueId;
        if (setSourceId)
            SourceId = uniqueId;
    }

    /// <summary>
    /// Bounds are inclusive. For example, with limits 1000 and 50000, scales 1000 and 50000 pass
    /// and 999 fails.
    /// </summary>
    public bool IsScaleVisible(double scale)
    {
        return !DynamicVisibility || (MinVisibleScale <= scale && MaxVisibleScale >= scale);
    }

    /// <summary>
    /// Structural comparison of name, geo object type, shape count, field count, label properties
    /// and, optionally, symbol. Returns false when either layer has no table, so two layers without
    /// tables never compare equal.
    /// </summary>
    public bool Equals(IFeatureLayer featureLayer, bool includeSymbol = false)
    {
        if (Name != featureLayer.Name)
            return false;

        if (GeoObjectType != featureLayer.GeoObjectType)
            return false;

        if (NumShapes != featureLayer.NumShapes)
            return false;

        if (Table is null || featureLayer.Table is null)
            return false;
        
        if (Table.NumFields != featureLayer.Table.NumFields)
            return false;

        if (!LabelProperties.Equals(featureLayer.LabelProperties))
            return false;
        
        if (includeSymbol && !Symbol.Equals(featureLayer.Symbol))
            return false;
        return true;
    }

    /// <summary>
    /// Explicit interface member that forwards to the typed Clone.
    /// </summary>
    ILayer? ILayer.Clone(WpfMapControl mapControl, bool dynamicLoading)
    {
        return Clone(mapControl, dynamicLoading);
    }

    /// <summary>
    /// Creates a copy of this layer on the given map control. For PostgreSQL and GPKG OGR sources,
    /// the OGR layer is serialized and deserialized into a new OGR layer with the requested dynamic
    /// loading. Any other source is deep-cloned as a shapefile. The copy gets a fresh UniqueId and
    /// records this layer's UniqueId as its SourceId.
    /// </summary>
    public IFeatureLayer Clone(WpfMapControl mapControl, bool dynamicLoading = false)
    {
        int newLayerHandle;
        if(OgrLayer?.DriverName is "PostgreSQL" or "GPKG")
        {
            var oldShp = OgrLayer.GetBuffer();
            var serial= OgrLayer.Serialize();
            var newOgr = new OgrLayerClass();
            newOgr.DynamicLoading = dynamicLoading;
            newOgr.Deserialize(serial);
            // Adding the layer is done under a lock on the map control, the same lock
            // UpdateShapefile takes.
            lock (mapControl)
                newLayerHandle = mapControl.Map.AddLayer(newOgr,Visible);
            var to_Shp = mapControl.Map.get_Shapefile(newLayerHandle);
            // Copies field names from the original OGR buffer onto the new layer's shapefile.
            MapUtils.CopyFieldNames(oldShp, to_Shp);

        }
        else
        {
            // Other OGR drivers are only logged, then copied through the shapefile path below.
            if (!string.IsNullOrWhiteSpace(OgrLayer?.DriverName))
                Kernel32.DebugLog("OgrLayer.DriverName: " + OgrLayer.DriverName);
            lock (mapControl)
                newLayerHandle = mapControl.Map.AddLayer((MapWinGISExtensions.DeepClone(Shapefile)), Visible);
        }
        // The constructor applies the cloned symbol to the new map layer.
        var newLayer = new FeatureLayer(mapControl, newLayerHandle, InternalLayerType, Symbol?.Clone(), GeoObjectType, HideFromToc);
        // Categories are copied only when there is no symbol. Each one is added by name with a
        // clone of its drawing options.
        if (Symbol == null && Shapefile.Categories.Count > 0)
        {
            for (var i = 0; i < Shapefile.Categories.Count; i++)
            {
                var cat = Shapefile.Categories[i];
                newLayer.Shapefile.Categories.Add(cat.Name).DrawingOptions = cat.DrawingOptions.Clone();
            }
        }
        // The setters below write to the new map layer where they have a map side, for example
        // Name and Transparency.
        newLayer.Name = Name;
        newLayer.Description = Description;
        newLayer.LayerDef = LayerDef;
        newLayer.GeoObjectType = GeoObjectType;
        newLayer.LayerType = LayerType;
        newLayer.Tag = Tag;
        newLayer.Transparency = Transparency;
        newLayer.ZentafenLayer = ZentafenLayer;
        newLayer.HideFromToc = HideFromToc;
        newLayer.Expanded = Expanded;
        newLayer.IsDrawLayer = IsDrawLayer;
        newLayer.InternalLayerType = InternalLayerType;
        newLayer.SourceId = UniqueId;
        newLayer.SpatialReference = SpatialReference.Clone();
        newLayer.AllLabelProperties = AllLabelProperties.Select(lp => lp.Clone()).ToArray();
        // Needed because the handle-based constructor leaves Valid unset.
        newLayer.Validate();
        return newLayer;
    }
    
    /// <summary>
    /// Valid when the OGR buffer exists and has a real shape type; the shape count is not checked.
    /// </summary>
    public void SetValid(MapWinGIS.IOgrLayer? ogrLayer)
    {
        var shp = ogrLayer?.GetBuffer();
        Valid = shp != null && shp.ShapefileType != ShpfileType.SHP_NULLSHAPE;
    }

    /// <summary>
    /// Without an OGR layer, at least one shape is needed; an empty or missing shapefile makes the
    /// comparison false. With an OGR layer, only a non-null shape type is needed, so an empty table
    /// with a geometry type counts as valid.
    /// </summary>
    public void Validate()
    {
        if (OgrLayer == null)
        {
            Valid = Shapefile?.NumShapes > 0;
            return;
        }
        Valid = Shapefile.ShapefileType != ShpfileType.SHP_NULLSHAPE;
    }


    /// <summary>
    /// Tries exact names, then aliases, then, if the name does not start with an underscore, the
    /// same name with "_" prefixed. For example, "Area" not found is retried as "_Area". fieldName
    /// must be non-empty, because its first character is read when the first lookup fails.
    /// </summary>
    public int FindField(string fieldName)
    {
        var fieldRef = InternalFindField(fieldName);
        return fieldRef != -1 || fieldName[0] == '_' ? fieldRef : InternalFindField("_" + fieldName);
    }
    
    /// <summary>
    /// Returns -1 until ReadFields has filled both lists.
    /// </summary>
    private int InternalFindField(string fieldName)
    {
        if (FindFields == null || FindAliasFields == null)
            return -1;
        var fieldRef = FindFields.IndexOf(fieldName);
        return fieldRef != -1 ? fieldRef : FindAliasFields.IndexOf(fieldName);
    }

    /// <summary>
    /// Returnerar en cursor med de parter som motsvarar de parter som upfyller villkoret som agets av parametern expression.
    /// </summary>
    public IFeatureCursor? Search(string expression)
    {
        if (Shapefile == null)
            return null;
        return new FeatureCursor(this, Shapefile, expression);
    }

    /// <summary>
    /// Hämtar objektet med raden i shapefilens attributtabell
    /// </summary>
    public IFeature? GetFeature(int shapeIndex)
    {
        // Null when there is no shapefile or shapeIndex is not below NumShapes.
        if (!(Shapefile?.NumShapes > shapeIndex))
            return null;
        return new Feature(this, Shapefile, null, shapeIndex);
    }

    /// <summary>
    /// Returnerar antalet features som uppfyller villkoret.
    /// </summary>
    public int FeatureCount(string expression = "")
    {
        IShapefile? shapefile = Shapefile;
        // -1 for no shapefile, which keeps it apart from a count of 0 matches.
        return shapefile?.FeatureCount(expression) ?? -1;
    }

    public object GetObject()
    {
        return Map.get_GetObject(LayerHandle);
    }

    public IFeature CreateFeature(int? insertIndex)
    {
        // Uses the stored _shapefile field, not the Shapefile property.
        return new Feature(insertIndex, this,_shapefile!);
    }

    /// <summary>
    /// New rewrites the flag of every shape. For example, with 5 shapes and indices {1,3}, shapes 1
    /// and 3 become selected and 0, 2 and 4 are cleared. Add, Exclude and Invert touch only the
    /// listed indices. The hash set keeps each lookup constant-time.
    /// </summary>
    public void UpdateSelection(IEnumerable<int> indices, SelectionOperation mode)
    {
        switch (mode)
        {
            case SelectionOperation.New:
                var set = indices.ToHashSet();
                for (int i = 0; i < Shapefile.NumShapes; i++)
                {
                    Shapefile.set_ShapeSelected(i, set.Contains(i));
                }
                break;
            case SelectionOperation.Add: 
                foreach (var idx in indices)
                    Shapefile.set_ShapeSelected(idx, true);
                break;
            case SelectionOperation.Exclude: 
                foreach (var idx in indices)
                    Shapefile.set_ShapeSelected(idx, false);
                break;
            case SelectionOperation.Invert:
                foreach (var idx in indices)
                    Shapefile.set_ShapeSelected(idx, !Shapefile.get_ShapeSelected(idx));
                break;
        }
    }

    /// <summary>
    /// The colour argument is not used; this forwards to the two-argument overload.
    /// </summary>
    public void UpdateSelection(IEnumerable<int> indices, SelectionOperation mode, System.Drawing.Color selectionColor)
    {
        UpdateSelection(indices, mode);
    }

    /// <summary>
    /// Identity rather than structure. Two layers without maps match only when they share the same
    /// shapefile reference, and attached layers match on the same map handle and layer handle.
    /// </summary>
    public bool AreEqual(IFeatureLayer? ftLayer)
    {
        if (ftLayer == null)
            return false;
        if (Map is null && ftLayer.Map is null)
            return Shapefile == ftLayer.Shapefile;
        if (this == ftLayer)
            return true;
        if (Map is null || ftLayer.Map is null)
            return false;
        
        if (MapControl.MapHandle != ftLayer.MapControl.MapHandle)
            return false;
        
        return LayerHandle == ftLayer.LayerHandle;
    }
    
    /// <summary>
    /// Reloads an OGR-backed layer and returns false when the layer has no OGR source. Field names
    /// and aliases, the symbol and the selectable flag are captured before the reload and applied
    /// again afterwards, followed by the configured selection colour.
    /// </summary>
    public bool ReloadFromSource()
    {
        bool isOk;
        // Must run before the reload so that RestoreFields has the earlier names to write back.
        StoreFields();
        var symbol = _symbol;
        var selected = Selectable;
        var layer = Map.get_OgrLayer(LayerHandle);
        if (layer == null)
            return false;
        isOk = layer.ReloadFromSource();
        RestoreFields();
        if (LayerHandle != -1 && Map is not null)
        {
            SymbolsUtils.SetSymbol(Map, LayerHandle, symbol, Transparency);
            Selectable = selected;
            var selectionColor = ZentafenOptions.Instance.SelectionColor.ColorToUInt();
            MapUtils.SetSelectionColor(Shapefile!,selectionColor);
        }
        return isOk;
    }

    public void SetDataSource(string dataSource)
    {
        _dataSource = dataSource;
    }

    /// <summary>
    /// An explicit data source wins over the file name.
    /// </summary>
    public string? GetDataSource()
    {
        return _dataSource ?? Filename;
    }

    /// <summary>
    /// Returns only the stored field, which can differ from the map's current shapefile.
    /// </summary>
    public IShapefile GetStoredShapefile()
    {
        return _shapefile;
    }

    /// <summary>
    /// Reads the shapefile passed in or, if none, the one the map holds for LayerHandle; it does
    /// nothing when neither exists. Earlier values are kept when MapUtils.ReadFields returns null.
    /// </summary>
    public void ReadFields(IList<AttributeDef>? extClassAttributes,
        IList<AttributeDef>? extSubclassAttributes, IShapefile? shp = null)
    {
        if (shp == null && LayerHandle == -1)
            return;
        
        if (shp == null)
            shp = Map.get_Shapefile(LayerHandle);
        if (shp == null)
            return;

        var columns = MapUtils.ReadFields(extClassAttributes, extSubclassAttributes, shp, out var findFields, out var findAliasFields);
        if (columns != null)
        {
            _columns = columns;
            FindFields =  findFields;
            FindAliasFields = findAliasFields;
        }
    }

    /// <summary>
    /// Always clears the existing labels when a map and shapefile exist. Labels are regenerated
    /// only when there is exactly one label properties entry and its Display is true, so with
    /// several entries they stay cleared. Exceptions are logged, not thrown.
    /// </summary>
    public void UpdateLabels()
    {
        try
        {
            if (Map == null || Shapefile == null)
                return;

            Shapefile.Labels.Clear();
            if (AllLabelProperties?.Length == 1)
            {
                var labelProperties = LabelProperties;
                if (labelProperties?.Display != true)
                    return;

                // The label expression is resolved as a field name, and is -1 when no field
                // matches.
                var fieldIndex = FindField(LabelProperties.Expression);
                var labelPositioning = tkLabelPositioning.lpNone;
                Shapefile.GenerateLabelsEx(fieldIndex, labelPositioning);
                Shapefile.Labels.FontColor = LabelProperties.LabelColor;
                Shapefile.Labels.FontBold = LabelProperties.LabelFont.Bold;
                Shapefile.Labels.FontName = LabelProperties.LabelFont.Name;
                // The cast truncates the size, so 10.5 becomes 10.
                Shapefile.Labels.FontSize = (int)LabelProperties.LabelFont.Size;
                Shapefile.Labels.FontItalic = LabelProperties.LabelFont.Italic;
                Shapefile.Labels.FontUnderline = LabelProperties.LabelFont.Underline;
                Shapefile.Labels.FontStrikeOut = LabelProperties.LabelFont.Strikeout;
                Shapefile.Labels.Alignment = tkLabelAlignment.laCenter;
                Shapefile.Labels.FrameVisible = LabelProperties.FrameVisible;
                Shapefile.Labels.FrameType = tkLabelFrameType.lfRoundedRectangle;
                // Frame settings and font transparency are applied only while the frame is
                // visible.
                if (LabelProperties.FrameVisible)
                {
                    Shapefile.Labels.FrameOutlineColor = LabelProperties.FrameOutlineColor;
                    Shapefile.Labels.FrameBackColor = LabelProperties.FrameBgColor;
                    Shapefile.Labels.FrameOutlineWidth = LabelProperties.FrameOutlineWidth;
                    Shapefile.Labels.FrameOutlineStyle = LabelProperties.FrameOutlineStyle;
                    Shapefile.Labels.FrameTransparency = (int)LabelProperties.FrameTransparency;
                    Shapefile.Labels.FontTransparency = (int)LabelProperties.LabelTransparency;
                    Shapefile.Labels.FramePaddingX = LabelProperties.FramePaddingX;
                    Shapefile.Labels.FramePaddingY = LabelProperties.FramePaddingY;
                }

                Shapefile.Labels.HaloVisible = LabelProperties.HaloVisible;
                if (LabelProperties.HaloVisible)
                {
                    Shapefile.Labels.HaloColor = LabelProperties.HaloColor;
                    Shapefile.Labels.HaloSize = LabelProperties.HaloSize;
                }
            }
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
        }
    }
    
    /// <summary>
    /// Stored and returned as given; GetSelectHiddenLabels gives an empty array while unset.
    /// </summary>
    private int[]? _hiddenLabels;

    public void SetSelectHiddenLabels(int[] hiddenLabels)
    {
        _hiddenLabels = hiddenLabels;
    }

    public int[] GetSelectHiddenLabels()
    {
        return _hiddenLabels ?? Array.Empty<int>();
    }

    /// <summary>
    /// Vi uppdaterar denna instans med data från en Shapefile.
    /// </summary>
    public void UpdateShapefile(MapWinGIS.IShapefile? shp, IList<AttributeDef>? extClassAttributes = null,
        IList<AttributeDef>? extSubclassAttributes = null)
    {
        try
        {
            if (Map == null)
            {
                _shapefile = shp;
                return;
            }

            Map.LockWindow(tkLockMode.lmLock);
            // The previous state must be read before the old layer is removed below.
            var prevShp = Map?.get_Shapefile(LayerHandle);
            // A layer without a handle is added as visible.
            bool visible = LayerHandle == -1 || (Map?.get_LayerVisible(LayerHandle) ?? false);
            int position = Map?.get_LayerPosition(LayerHandle) ?? -1;
            string layerName = LayerHandle != -1 ? Map?.get_LayerName(LayerHandle) : _layerName;
            bool? selectable;
            // Defaults to selectable when there was no previous shapefile.
            if (prevShp == null)
                selectable = true;
            else
                selectable = prevShp.Selectable;
            
            // The old shapefile is removed without being closed.
            Map.RemoveLayerWithoutClosing(LayerHandle);
            int layerHandle;
            lock (MapControl)
                layerHandle = Map.AddLayer(shp, visible);
            LayerHandle = layerHandle;
            Map?.set_LayerName(layerHandle, layerName);
            var newPosition = Map?.get_LayerPosition(layerHandle) ?? -1;
            // The old position is restored; without one, the parent group decides where the layer
            // goes.
            if (position != -1)
            {
                Map?.MoveLayer(newPosition, position);
            }
            else if (ParentGroupLayer != null)
            {
                position = MapControl.GetLayerPosition(ParentGroupLayer, this);
                Map?.MoveLayer(newPosition, position);
            }
            shp!.Selectable = selectable.Value;
            // Reassigning the symbol applies it to the new handle.
            Symbol = _symbol;
            MapUtils.SetSelectionColor(shp, ZentafenOptions.Instance.SelectionColor);
            // Marked as a shapefile type only when the file exists on disk.
            if (!string.IsNullOrWhiteSpace(shp.Filename) && File.Exists(shp.Filename))
                InternalLayerType = InternalLayerType.Shapefile;
            if (LayerType == LayerType.Invalid)
                LayerType = LayerType.FeatureLayer;
            Validate();
            // ReadFields now reads the new shapefile through the new handle.
            ReadFields(extClassAttributes, extSubclassAttributes);
        }
        catch (Exception exc)
        {
            Kernel32.DebugLog(exc.ToString());
        }
        finally
        {
            Map?.LockWindow(tkLockMode.lmUnlock);
        }
    }

    /// <summary>
    /// Binds the layer to a map handle. The local name is saved first because, once LayerHandle is
    /// set, Name reads from the map.
    /// </summary>
    public void AttachLayer(WpfMapControl mapControl, int layerHandle)
    {
        var layerName = _layerName;
        MapControl = mapControl;
        LayerHandle = layerHandle;
        Reprojected = mapControl?.IsLayerReprojected(layerHandle) ?? false;
        // Shapefile asks the map first, so this fills _shapefile only when there is an OGR layer
        // but no shapefile.
        if (OgrLayer != null && Shapefile == null)
        {
            _shapefile = OgrLayer.GetBuffer();
        }
        if (_symbol != null)
        {
            Symbol = _symbol;
        }
        // The saved name is pushed to the map only when the map layer has no name of its own.
        if (!string.IsNullOrWhiteSpace(layerName) && string.IsNullOrWhiteSpace(Name))
        {
            Name = layerName;
        }
        // Dynamiskt sätt vi layer till synlig om gruppen är synlig och layer:et skulle vara synligt enligt tidigare inställning.
        if (ParentGroupLayer is { Visible: true } && true == _visible)
        {
            SetVisible(true);
        }
    }

    /// <summary>
    /// Forgets the handle and control without touching the map or saving the name, unlike Detach.
    /// </summary>
    public void DisconnectLayer()
    {
        LayerHandle = -1;
        MapControl = null;
    }
    
    /// <summary>
    /// The name is saved before the handle is cleared, while it can still be read from the map. The
    /// layer is removed without being closed.
    /// </summary>
    public void Detach()
    {
        _layerName = Name;
        if (LayerHandle >= 0)
        {
            var mapLayer = Map?.get_Shapefile(LayerHandle);
            if (mapLayer != null)
            {
                Map?.RemoveLayerWithoutClosing(LayerHandle);
            }
        }
        LayerHandle = -1;
        MapControl = null;
    }
    
    /// <summary>
    /// With closeInternal, closes the map layer and the stored shapefile and OGR layer; otherwise
    /// it only removes the layer from the map. The OGR COM reference is released either way, and
    /// the symbol, columns and control are cleared.
    /// </summary>
    public void Release(bool closeInternal = false)
    {
        if (LayerHandle >= 0)
        {
            if (closeInternal)
            {
                Map?.RemoveLayer(LayerHandle);
            }
            else
            {
                Map?.RemoveLayerWithoutClosing(LayerHandle);
            }
            LayerHandle = -1;
        }
        if (_shapefile != null && closeInternal)
        {
            _shapefile.Close();
            _ogrLayer?.Close();
            _shapefile.ReleaseComObject();
            _shapefile = null;
        }
        if (_ogrLayer != null)
            _ogrLayer.ReleaseComObject();
        _ogrLayer = null;
        _symbol = null;
        _columns = null;
        MapControl = null;
    }

    /// <summary>
    /// Keyed by field index; it exists only between StoreFields and RestoreFields.
    /// </summary>
    private SortedList<int, Field> _slStoredFields;

    private void StoreFields()
    {
        _slStoredFields = new();
        if (Shapefile == null)
            return;
        for (var i = 0; i < Shapefile.NumFields; i++)
        {
            var fieldOrg = Shapefile.Field[i];
            var field = Shapefile.Field[i].Clone();
            // The alias is copied from the original field onto the clone explicitly.
            field.Alias = fieldOrg.Alias;
            _slStoredFields.Add(i, field);
        }
    }

    /// <summary>
    /// Writes names and aliases back by index, so the reloaded shapefile must have at least as many
    /// fields as before. The stored list is cleared on every path.
    /// </summary>
    private void RestoreFields()
    {
        if (Shapefile == null || _slStoredFields == null)
        {
            _slStoredFields = null;
            return;
        }
        foreach (var i in _slStoredFields.Keys)
        {
            var fld = Shapefile.Field[i];
            fld.Name = _slStoredFields[i].Name;
            fld.Alias = _slStoredFields[i].Alias;
        }
        _slStoredFields = null;
    }

    /// <summary>
    /// Moves the layer to the position the map control computes for it within the group, only when
    /// it is not already there.
    /// </summary>
    public void RepositionLayer(IGroupLayer groupLayer)
    {
        if (MapControl == null)
            return;
        
        if (Name == "Kommuner")
        { 
            Kernel32.DebugLog(Name);
        }
        var expectedPosition = MapControl.GetLayerPosition(groupLayer, this);
        if (Position != expectedPosition)
        {
            Map?.MoveLayer(Position, expectedPosition);
        }
    }

    /// <summary>
    /// A null or empty array is replaced by one default entry, so LabelProperties is not null
    /// afterwards.
    /// </summary>
    public void SetLabelProperties(ILabelProperties[] labelProperties)
    {
        if (labelProperties == null || labelProperties.Length == 0)
        {
            AllLabelProperties = new ILabelProperties[]{new LabelProperties()};
            return;
        }
        AllLabelProperties = labelProperties;
    }

    /// <summary>
    /// The labels layer is kept out of the table of contents. ParentVisible, SetVisible and
    /// MoveLayer then carry changes over to it.
    /// </summary>
    public void SetLabelsLayer(Entities.LabelsLayer labelsLayer)
    {
        LabelsLayer = labelsLayer;
        LabelsLayer?.SetHideFromToc(true);
    }

    public void SetPosition(int position)
    {
        Map?.MoveLayer(Position, position);
    }

    public bool HavePostgresSQLSource()
    {
        return OgrLayer != null && OgrLayer.DriverName == "PostgreSQL";
    }
}
