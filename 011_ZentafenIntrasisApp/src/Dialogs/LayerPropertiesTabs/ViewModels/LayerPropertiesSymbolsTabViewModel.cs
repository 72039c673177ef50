/*
 * Backs the symbology tab of a layer properties dialog for two kinds of layer: a GIS layer (vector
 * or raster, reached through ILayer and GISLayer) and a scene layer. Each constructor records
 * which kind it got and calls Init. Init reads the layer's current symbol or style to pick the
 * starting display mode, the enable flags and sub-class colouring, and the constructor then clears
 * Dirty. PropertiesAction opens the editor matching the display mode and geometry, keeps each
 * editor's view model for reuse, and on OK stores the result in _symbol or _style and sets Dirty.
 * GetSymbol and GetStyle expose the pending results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using MapWinGIS;
using Zentafen.Map.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Raster;
using Zentafen.UIComponents.Dialogs.Raster.ViewModels;
using Zentafen.UIComponents.Dialogs.Styles.ViewModels;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using Table = Zentafen.Project.Tables.Table;

namespace Zentafen.IntrasisApp.Dialogs.LayerPropertiesTabs.ViewModels;

public class LayerPropertiesSymbolsTabViewModel : BaseViewModel
{
    private readonly IDbSession _dbSession;
    /// <summary>
    /// The first constructor sets _layer and _gisLayer, and the second sets only _sceneLayer. Most
    /// methods branch on which of these is null.
    /// </summary>
    private readonly ILayer? _layer;
    private readonly GISLayer? _gisLayer;
    private readonly SceneLayer? _sceneLayer;

    /// <summary>
    /// _symbol is what the GIS-layer editors work on and _style what the scene-layer editors work
    /// on. Both start from the layer's current values and are replaced by editor results or by
    /// sub-class colouring.
    /// </summary>
    private ISymbol? _symbol;
    private Style? _style;
    private string _selectedDisplayMode;
    private bool _displayInLegend;
    private short _transparency;
    private string _transLabel;
    private Color _backgroundColor;
    private bool _useBackgroundColor;
    private bool _useSubClassColors;
    /// <summary>
    /// True when a raster's active colour scheme has exactly one break. It is passed on to the
    /// background colour picker.
    /// </summary>
    private bool _greyScaleBackground;

    /// <summary>
    /// Each editor view model is created on first use and then kept, so reopening an editor starts
    /// from the earlier edits rather than from the layer.
    /// </summary>
    private MarkerSymbolDialogViewModel? _markerSymbolDialogViewModel;
    private LineSymbolDialogViewModel? _lineSymbolDialogViewModel;
    private FillSymbolDialogViewModel? _fillSymbolDialogViewModel;
    private UniqueValuesDialogViewModel? _uniqueValuesDialogViewModel;
    private GraduateSymbolDialogViewModel? _graduateSymbolDialogViewModel;
    private PictureMarkerSymbolDialogViewModel? _pictureMarkerSymbolDialogViewModel;
    private PictureFillSymbolDialogViewModel? _pictureFillSymbolDialogViewModel;

    /// <summary>
    /// _transparency is still 0 when TransLabel is first set here, so the label reads "0%" until
    /// Init's Transparency setter writes the layer's percentage.
    /// </summary>
    public LayerPropertiesSymbolsTabViewModel(IDbSession dbSession, ILayer layer, GISLayer gisLayer)
    {
        _dbSession = dbSession;
        _layer = layer;
        _gisLayer = gisLayer;

        ShowDisplayInLegend = true;
        ShowTransparencyControl = true;

        // Only LayerType.Vector counts, so raster layers leave IsVectorLayer false.
        IsVectorLayer = layer.LayerType == LayerType.Vector;

        PropertiesCommand = new RelayCommand(PropertiesAction);

        // The command is enabled only while CanHaveBackground and UseBackgroundColor are both
        // true. The UseBackgroundColor setter asks WPF to re-query commands so the button follows
        // the checkbox.
        BackgroundColorCommand = new RelayCommand(BackgroundAction, _ => CanHaveBackground && UseBackgroundColor);

        TransLabel = $"{_transparency}%";
        SelectDisplayModeEnabled = _layer != null;
        PropertiesButtonEnabled = _layer != null;

        Init();

        // Init goes through setters such as DisplayInLegend, Transparency and TransLabel, and
        // these set Dirty. Resetting the flag last means it reports only later user edits.
        Dirty = false;
    }

    /// <summary>
    /// Scene layers have no legend option and always count as vectors. Their transparency is copied
    /// straight into the field without the percent conversion used for GIS layers, and the current
    /// layer style becomes the starting _style.
    /// </summary>
    public LayerPropertiesSymbolsTabViewModel(IDbSession dbSession, SceneLayer sceneLayer)
    {
        _dbSession = dbSession;
        _sceneLayer = sceneLayer;

        ShowDisplayInLegend = false;
        ShowTransparencyControl = true;
        IsVectorLayer = true;

        PropertiesCommand = new RelayCommand(PropertiesAction);
        BackgroundColorCommand = new RelayCommand(BackgroundAction, _ => CanHaveBackground && UseBackgroundColor);

        _transparency = (short)(_sceneLayer?.Transparency ?? 0);
        _style = _sceneLayer?.LayerStyle;

        TransLabel = $"{_transparency}%";
        SelectDisplayModeEnabled = _sceneLayer != null;
        PropertiesButtonEnabled = _sceneLayer != null;

        Init();

        Dirty = false;
    }

    /// <summary>
    /// The setters below raise change notifications under these names.
    /// </summary>
    public static string SelectedDisplayModeProperty => nameof(SelectedDisplayMode);
    public static string SelectDisplayModeEnabledProperty => nameof(SelectDisplayModeEnabled);
    public static string PropertiesButtonEnabledProperty => nameof(PropertiesButtonEnabled);
    public static string TransparencyProperty => nameof(Transparency);
    public static string TransLabelProperty => nameof(TransLabel);
    public static string UseSubClassColorsProperty => nameof(UseSubClassColors);
    public static string BackgroundColorProperty => nameof(BackgroundColor);
    public static string UseBackgroundColorProperty => nameof(UseBackgroundColor);

    // -- Commands -----------------------------------------------------------
    public ICommand PropertiesCommand { get; }
    public ICommand BackgroundColorCommand { get; }

    // -------------------------------------------------------------------------
    public bool IsVectorLayer { get; }

    public string SelectedDisplayMode
    {
        get => _selectedDisplayMode;
        set
        {
            if (_selectedDisplayMode == value) return;
            var oldDisplayMode = _selectedDisplayMode;
            _selectedDisplayMode = value;
            OnPropertyChanged(SelectedDisplayModeProperty);

            // Any mode other than unique values clears sub-class colouring, because that colouring
            // is a unique-values renderer. The field is written directly so the UseSubClassColors
            // setter does not rebuild symbols.
            if (SelectedDisplayMode != Strings.UniqueValues)
            {
                _useSubClassColors = false;
                OnPropertyChanged(UseSubClassColorsProperty);

                // Going from unique values to single symbol replaces the per-value symbol with a
                // random simple symbol for the layer's geometry. For a scene layer,
                // GetGeoObjectType yields NotSet because _layer is null. Other changes of mode
                // keep _symbol as it is.
                if (oldDisplayMode == Strings.UniqueValues && _selectedDisplayMode == Strings.SingleSymbol)
                    _symbol = SymbolsUtils.CreateRandomSymbol(GetGeoObjectType());
            }

            Dirty = true;
        }
    }

    /// <summary>
    /// Sets Dirty even when the value is unchanged.
    /// </summary>
    public bool DisplayInLegend { get => _displayInLegend; set { _displayInLegend = value; Dirty = true; } }
    public bool ShowDisplayInLegend { get; }
    public bool ShowTransparencyControl { get; }
    public bool SelectDisplayModeEnabled { get; set; }
    public bool PropertiesButtonEnabled { get; set; }

    public bool UniqueValuesEnabled  { get; private set; }
    public bool MultiLayerEnabled    { get; private set; }
    public bool GraduateColorsEnabled { get; private set; }
    public bool GraduateSymbolsEnabled { get; private set; }
    public bool MarkerSymbolsEnabled { get; private set; }
    public bool FillSymbolsEnabled   { get; private set; }
    public bool CanHaveBackground    { get; private set; }

    public bool UseBackgroundColor
    {
        get => _useBackgroundColor;
        set
        {
            if (_useBackgroundColor == value) return;
            _useBackgroundColor = value;
            OnPropertyChanged(UseBackgroundColorProperty);
            // This setter does not touch Dirty. It only makes WPF re-evaluate
            // BackgroundColorCommand's can-execute check.
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public Color BackgroundColor
    {
        get => _backgroundColor;
        set
        {
            if (_backgroundColor == value) return;
            _backgroundColor = value;
            Dirty = true;
            OnPropertyChanged(BackgroundColorProperty);
        }
    }

    public short Transparency
    {
        get => _transparency;
        set
        {
            // There is no equality check, so every assignment sets Dirty and rebuilds the label;
            // for example, 35 gives "35%".
            _transparency = value;
            Dirty = true;
            OnPropertyChanged(TransparencyProperty);
            TransLabel = $"{_transparency}%";
        }
    }

    /// <summary>
    /// Writing the label also sets Dirty, which is one reason the constructors reset the flag after
    /// Init.
    /// </summary>
    public string TransLabel { get => _transLabel; private set { _transLabel = value; Dirty = true; OnPropertyChanged(TransLabelProperty); } }

    public bool UseSubClassColors
    {
        get => _useSubClassColors;
        set
        {
            if (_useSubClassColors == value) return;
            _useSubClassColors = value;
            Dirty = true;
            try
            {
                // Turning sub-class colouring on gives a GIS layer a sub-class colour symbol and
                // writes the renderer type onto the GIS layer at once. A scene layer gets a
                // sub-class colour style instead.
                if (_useSubClassColors)
                {
                    try
                    {
                        if (_gisLayer != null)
                        {
                            _symbol = GISViewMapViewModel.MakeSubClassColorSymbol(_dbSession, _layer!, _gisLayer);
                            _gisLayer.IntrasisRendererType = GISLayer.IntrasisSubClassColorRenderer;
                        }
                        else if (_sceneLayer != null)
                        {
                            var style = StyleUtils.MakeSubClassColorStyle(_dbSession, _sceneLayer);
                            _style = style;
                        }

                        // This runs the mode setter, which leaves _useSubClassColors alone because
                        // the new mode is UniqueValues.
                        SelectedDisplayMode = Strings.UniqueValues;
                    }
                    catch (Exception ex)
                    {
                        // A failure is only logged. _useSubClassColors stays true and Dirty stays
                        // set even when no symbol or style was built.
                        Kernel32.DebugLog(ex.ToString());
                    }
                }
                else
                {

                        // Turning colouring off does not restore the earlier symbol. Instead it
                        // builds a unique-values symbol or style per class from the class symbols
                        // stored in the GIS database.
                        var gisDb = GisDb.GetGisDbForConnectionString(_dbSession.ConnectionString);
                        // When the layer's table has a class, only that class is used. Otherwise
                        // every class the database lists for the layer's base geometry type is
                        // collected, with metaIds and geometryClasses filled in step so their
                        // indexes match.
                        var forClassDef = ((Table?)_gisLayer?.GISTable ?? _sceneLayer!.SceneTable)?.ClassDef;
                        var geometryType = (_gisLayer?.LayerDef ?? _sceneLayer!.LayerDef).GeometryType.ToBaseType();
                        var geometryClasses = new List<IClassDef>();
                        var metaIds = new List<int>();
                        if (forClassDef == null)
                        {
                            foreach (int classId in gisDb.GeometryClasses[geometryType])
                            {
                                metaIds.Add(classId);
                                geometryClasses.Add(_dbSession.DbFacade.Get<IClassDef>(classId));
                            }
                        }
                        else
                        {
                            metaIds.Add(forClassDef.MetaId);
                            geometryClasses.Add(forClassDef);
                        }
                        // symbolIds are the symbols the database links to the collected class ids
                        // for this geometry type.
                        var symbolIds = gisDb.GetSymbolsForClasses(metaIds, geometryType);

                        // For GIS layers the renderer type on the layer is switched to the class
                        // unique-value renderer right away, along with the new pending symbol.
                        if (_gisLayer != null)
                        {
                            _symbol = SymbolsUtils.MakeUniqueValueSymbol(geometryClasses, symbolIds, geometryType);
                            _gisLayer.IntrasisRendererType = GISLayer.IntrasisClassUniqueValueRenderer;
                        }
                        else if (_sceneLayer != null)
                        {
                            // Only symbol definitions of the scene layer's object type whose id is
                            // in symbolIds are kept. SortedList orders them by SymbolId, and a
                            // repeated id makes Add throw, which the outer catch logs.
                            var symbolDefs = new SortedList<int, ISymbolDef>();
                            foreach (var symbolDef in _dbSession.DbFacade.ListEntitiesOfIType<ISymbolDef>().Where(sd => sd.GeoDef.GeoObjectType == _sceneLayer.LayerDef.GeoObjectType && symbolIds.Contains(sd.SymbolId)))
                                symbolDefs.Add(symbolDef.SymbolId, symbolDef);

                            // The scene style keys its values on the "SymbolId" field, in
                            // ascending SymbolId order.
                            var style = new UniqueValueStyle("SymbolId", symbolDefs.Values, 1.0f);
                            _style = style;
                        }
                        
                        SelectedDisplayMode = Strings.UniqueValues;
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }
    }

    public bool CanUseSubClassColors { get; set; }
    public bool Dirty { get; private set; }

    public void BackgroundAction(object? param)
    {
        // Opens a modal colour picker seeded with the current colour. Only an OK result reaches
        // BackgroundColor, whose setter sets Dirty when the colour actually changed.
        var vm = new ColorPickerViewModel(BackgroundColor, Strings.SelectColor, _greyScaleBackground);
        DialogService.Instance.ShowDialog<ColorPickerDialog>(this, vm);
        if (vm.DialogResult == true)
            BackgroundColor = vm.SelectedColor;
    }
        
    public void PropertiesAction(object? param)
    {
        // Scene layers are handled entirely in this block and return before the GIS checks, so a
        // null _layer does not matter here.
        if (_sceneLayer != null)
        {
            // -- scene layer --------------------------------------------------
            if (SelectedDisplayMode == Strings.SingleSymbol)
            {
                // A null result leaves _style and Dirty unchanged.
                var newStyle = StyleDialogUtils.StyleDialogEdit(this, _style!, _sceneLayer.LayerDef.GeoObjectType);
                if (newStyle != null)
                {
                    _style = newStyle;
                    Dirty = true;
                }
            }
            else if (SelectedDisplayMode == Strings.UniqueValues)
            {
                // The view model is built from the scene layer once. DialogResult is cleared
                // before each showing so the dialog starts with no result.
                _uniqueValuesDialogViewModel ??= new UniqueValuesDialogViewModel(_sceneLayer);
                _uniqueValuesDialogViewModel.DialogResult = null;

                var dialogService = DialogService.Instance;
                var result = dialogService.ShowDialog<UniqueValuesDialog>(this, _uniqueValuesDialogViewModel);
                // Only a true result counts; both null and false leave the style as it was.
                if (result.HasValue && result.Value)
                {
                    if (_sceneLayer != null)
                        _style = _uniqueValuesDialogViewModel.ReadStyle();
                    else
                        _symbol = _uniqueValuesDialogViewModel.ReadSymbol(out _);

                    Dirty = true;
                }
            }
            else if (SelectedDisplayMode == Strings.GraduateColors || SelectedDisplayMode == Strings.GraduateSymbols)
            {
                // -- Graduated colors/symbols dialog ----------------------
                if (_graduateSymbolDialogViewModel == null)
                {
                    // On first opening the dialog is seeded from the layer's current style. A
                    // single style becomes the base, a unique-value style gives its first value's
                    // style as the base, and a class-breaks style is loaded whole. Later openings
                    // reuse the view model as it was left.
                    _graduateSymbolDialogViewModel = new GraduateSymbolDialogViewModel(_dbSession.DbFacade, SelectedDisplayMode);
                    var baseStyle       = _sceneLayer.LayerStyle as ISingleStyle;
                    var uniqueStyleBase = _sceneLayer.LayerStyle as UniqueValueStyle;
                    var classBreaksBase = _sceneLayer.LayerStyle as IClassBreaksStyle;
                    _graduateSymbolDialogViewModel.SetLayerSource(new LayerDataSource(_sceneLayer));
                    if (baseStyle != null)
                        _graduateSymbolDialogViewModel.SetBaseStyle(baseStyle);
                    if (uniqueStyleBase != null)
                        _graduateSymbolDialogViewModel.SetBaseStyle(uniqueStyleBase.ValueStyles.First().Style);
                    if (classBreaksBase != null)
                        _graduateSymbolDialogViewModel.SetStyle(classBreaksBase);
                }

                _graduateSymbolDialogViewModel.DialogResult = null;
                var result = DialogService.Instance.ShowDialog<GraduateSymbolDialog>(this, _graduateSymbolDialogViewModel);
                if (result == true)
                {
                    // The dialog's style replaces _style only on OK.
                    _style = _graduateSymbolDialogViewModel.GetStyle();
                    Dirty = true;
                }
            }

            return;
        }

        // -- vector / raster layer ----------------------------------------------
        if (_layer == null) throw new ApplicationException("PropertiesAction(.) _layer is null!");

        // Raster layers get the rendering dialog. A cancel returns at once, and an OK only sets
        // Dirty here.
        if (_layer is IRasterLayer rasterLayer)
        {
            var vm1 = new RasterRenderingDialogViewModel(rasterLayer);
            var result = DialogService.Instance.ShowDialog<RasterRenderingDialog>(this, vm1);
            if (result != true) return;

            Dirty = true;
        }

        // Everything below needs a feature layer; other layers stop here.
        if (_layer is not IFeatureLayer featureLayer) return;

        if (SelectedDisplayMode == Strings.SingleSymbol)
        {
            // _symbol is seeded from the layer only while it is still null. A unique-values or
            // class-breaks symbol gives its first sub-symbol (see GetSingleLayerSymbol).
            _symbol ??= GetSingleLayerSymbol();
            // The editor is chosen by geometry: points and multipoints get the marker editor,
            // polylines the line editor, and polygons and multipolygons the fill editor. Any other
            // type throws.
            switch (featureLayer.GeoObjectType)
            {
                case GeoObjectType.Point:
                case GeoObjectType.Multipoint:
                    // The view model gets the symbol that is current at first opening. Later
                    // openings reuse it even if _symbol has changed since.
                    _markerSymbolDialogViewModel ??= new MarkerSymbolDialogViewModel(_dbSession.DbFacade, featureLayer.Shapefile, _symbol);
                    _markerSymbolDialogViewModel.DialogResult = null;
                    var res1 = DialogService.Instance.ShowDialog<MarkerSymbolDialog>(this, _markerSymbolDialogViewModel);
                    if (res1 == true)
                    {
                        _symbol = _markerSymbolDialogViewModel.ReadSymbol(out _);
                        Dirty = true;
                    }
                    break;

                case GeoObjectType.Polyline:
                    _lineSymbolDialogViewModel ??= new LineSymbolDialogViewModel(_dbSession.DbFacade, _symbol);
                    _lineSymbolDialogViewModel.DialogResult = null;
                    var res2 = DialogService.Instance.ShowDialog<LineSymbolDialog>(this, _lineSymbolDialogViewModel);
                    if (res2 == true)
                    {
                        _symbol = _lineSymbolDialogViewModel.ReadSymbol();
                        Dirty = true;
                    }
                    break;

                case GeoObjectType.Polygon:
                case GeoObjectType.MultiPolygon:
                {
                    _fillSymbolDialogViewModel ??= new FillSymbolDialogViewModel(_dbSession.DbFacade, new LayerDataSource(featureLayer), _symbol, false);
                    _fillSymbolDialogViewModel.DialogResult = null;
                    // The fill editor is set back to the simple fill type every time it opens.
                    _fillSymbolDialogViewModel.SelectedSymbolType = SymbolType.SimpleFillSymbol;
                    var res3 = DialogService.Instance.ShowDialog<FillSymbolDialog>(this, _fillSymbolDialogViewModel);
                    if (res3 == true)
                    {
                        _symbol = _fillSymbolDialogViewModel.ReadSymbol(out _);
                        Dirty = true;
                    }

                    break;
                }
                default:
                    throw new ApplicationException("Unsupported GeoObjectType: " + featureLayer.GeoObjectType);
            }
        }
        else if (SelectedDisplayMode == Strings.UniqueValues)
        {
            // The first opening passes the layer's applied symbol, typed as unique values when it
            // is one. Later openings re-initialise only when the layer's symbol is unique values,
            // and otherwise keep the earlier edits. The layer's symbol is read here, not the
            // pending _symbol.
            if (_uniqueValuesDialogViewModel == null)
            {
                if (featureLayer.Symbol is IUniqueValueSymbol uvs)
                    _uniqueValuesDialogViewModel = new UniqueValuesDialogViewModel(_dbSession.DbFacade, featureLayer, uvs);
                else
                    _uniqueValuesDialogViewModel = new UniqueValuesDialogViewModel(_dbSession.DbFacade, featureLayer, featureLayer.Symbol);

                _uniqueValuesDialogViewModel.SetLayerSource(new LayerDataSource(featureLayer));
            }
            else
            {
                if (featureLayer.Symbol is IUniqueValueSymbol uvs)
                {
                    _uniqueValuesDialogViewModel.Init(uvs);
                    _uniqueValuesDialogViewModel.SetLayerSource(new LayerDataSource(featureLayer));
                }
            }

            _uniqueValuesDialogViewModel.DialogResult = null;
            var res = DialogService.Instance.ShowDialog<UniqueValuesDialog>(this, _uniqueValuesDialogViewModel);
            // A null or false result leaves _symbol untouched.
            if (res.HasValue && res.Value)
            {
                _symbol = _uniqueValuesDialogViewModel.ReadSymbol(out _);
                Dirty = true;
            }
        }
        else if (SelectedDisplayMode == Strings.GraduateColors || SelectedDisplayMode == Strings.GraduateSymbols)
        {
            // -- Graduated colors/symbols dialog (no _sceneLayer) -------------
            if (_graduateSymbolDialogViewModel == null)
            {
                // On first opening, a single symbol applied to the layer becomes the base symbol.
                _graduateSymbolDialogViewModel = new GraduateSymbolDialogViewModel(_dbSession.DbFacade, SelectedDisplayMode);
                var baseSymbol = featureLayer.Symbol as ISingleSymbol;
                if (baseSymbol != null)
                    _graduateSymbolDialogViewModel.SetBaseSymbol(baseSymbol);

                // classBreaks comes from the pending _symbol, not from the layer. When neither a
                // base symbol nor class breaks exist, a unique-values layer symbol gives its first
                // value's symbol, or its default symbol when it has no values. Otherwise
                // classBreaks goes to SetSymbol.
                var classBreaks = _symbol as IClassBreaksSymbol;
                _graduateSymbolDialogViewModel.SetLayerSource(new LayerDataSource(featureLayer));
                if (baseSymbol == null && classBreaks == null)
                {
                    if (featureLayer.Symbol is IUniqueValueSymbol baseUniqueSymbol)
                    {
                        if (baseUniqueSymbol.ValueCount > 0)
                        {
                            var valueSymbol = baseUniqueSymbol.ValueStyles[0];
                            _graduateSymbolDialogViewModel.SetBaseSymbol(valueSymbol.Symbol);
                        }
                        else if (baseUniqueSymbol.DefaultSymbol != null)
                        {
                            _graduateSymbolDialogViewModel.SetBaseSymbol(baseUniqueSymbol.DefaultSymbol);
                        }
                    }
                }
                else
                    _graduateSymbolDialogViewModel.SetSymbol(classBreaks);
            }
            else
                _graduateSymbolDialogViewModel.SetSymbolType(SelectedDisplayMode);

            _graduateSymbolDialogViewModel.DialogResult = null;
            var result = DialogService.Instance.ShowDialog<GraduateSymbolDialog>(this, _graduateSymbolDialogViewModel);
            if (result != true) return;

            // Only an OK result reaches this line, since any other result returned above.
            _symbol = _graduateSymbolDialogViewModel.ReadSymbol(out _);
            Dirty = true;
        }
        else if (SelectedDisplayMode == Strings.PictureMarkerSymbol)
        {
            // pms is the layer's applied picture marker, or null when the layer uses another kind
            // of symbol. It seeds a new view model or replaces the symbol in a reused one.
            var pms = featureLayer.Symbol as IPictureMarkerSymbol;
            if (_pictureMarkerSymbolDialogViewModel == null)
                _pictureMarkerSymbolDialogViewModel = new PictureMarkerSymbolDialogViewModel(pms);
            else
            {
                // DialogResult is cleared only on reuse; a newly built view model starts without
                // one.
                _pictureMarkerSymbolDialogViewModel.DialogResult = null;
                if (pms != null)
                    _pictureMarkerSymbolDialogViewModel.PictureMarkerSymbolViewModel.SetSymbol(pms);
            }

            // An existing picture marker keeps its size; a new one inherits the current marker's
            // size, or else defaults to 16.
            if (pms == null && _symbol is IMarkerSymbol marker)
                _pictureMarkerSymbolDialogViewModel.PictureMarkerSymbolViewModel.SymbolSize = marker.Size;
            else if (pms == null)
                _pictureMarkerSymbolDialogViewModel.PictureMarkerSymbolViewModel.SymbolSize = 16.0;

            var result = DialogService.Instance.ShowDialog<PictureMarkerSymbolDialog>(this, _pictureMarkerSymbolDialogViewModel);
            if (result != true) return;

            _symbol = _pictureMarkerSymbolDialogViewModel.GetSymbol();
            Dirty = true;
        }
        else if (SelectedDisplayMode == Strings.PictureFillSymbol)
        {
            // Same flow as the picture marker path, except that no size is carried over from the
            // current symbol.
            var pfs = featureLayer.Symbol as IPictureFillSymbol;
            if (_pictureFillSymbolDialogViewModel == null)
                _pictureFillSymbolDialogViewModel = new PictureFillSymbolDialogViewModel(pfs);
            else
            {
                _pictureFillSymbolDialogViewModel.DialogResult = null;
                if (pfs != null)
                    _pictureFillSymbolDialogViewModel.PictureFillSymbolViewModel.SetSymbol(pfs);
            }

            var result = DialogService.Instance.ShowDialog<PictureFillSymbolDialog>(this, _pictureFillSymbolDialogViewModel);
            if (result != true) return;

            _symbol = _pictureFillSymbolDialogViewModel.GetSymbol();
            Dirty = true;
        }
    }

    /// <summary>
    /// These accessors hand out the pending symbol and style as they stand after the editors and
    /// sub-class colouring have run.
    /// </summary>
    public ISymbol? GetSymbol() => _symbol;
    public Style? GetStyle() => _style;

    /// <summary>
    /// Returns the layer's symbol when it is a simple marker, line, fill or character marker. A
    /// unique-values symbol gives its first value's symbol and a class-breaks symbol its first
    /// break. Picture, multi-layer and other symbols, and non-feature layers, give null.
    /// </summary>
    public ISingleSymbol? GetSingleLayerSymbol()
    {
        if (_layer is not IFeatureLayer featureLayer) return null;
        var symbol = featureLayer.Symbol;
        return symbol switch
        {
            ISimpleMarkerSymbol or ISimpleLineSymbol or ISimpleFillSymbol or ICharacterMarkerSymbol => symbol as ISingleSymbol,
            IUniqueValueSymbol uvs => uvs.ValueStyles[0].Symbol as ISingleSymbol,
            IClassBreaksSymbol cbs => cbs.GetSymbol(0) as ISingleSymbol,
            _ => null
        };
    }

    private Zentafen.Db.Common.GeoObjectType GetGeoObjectType()
    {
        if (_layer is IFeatureLayer featureLayer)
            return featureLayer.GeoObjectType;
        // Raster layers are reported as polygons.
        if (_layer is IRasterLayer)
            return GeoObjectType.Polygon;
        
        // NotSet: no known geometry type, used when there is no feature or
        // raster layer.
        return GeoObjectType.NotSet;
    }

    /// <summary>
    /// Maps geometry to the matching simple symbol type. Geometries not listed, scene layers and
    /// non-feature layers all fall back to the marker type. Init uses it to decide how to read
    /// class breaks.
    /// </summary>
    private SymbolType GetSymbolType()
    {
        if (_layer is IFeatureLayer featureLayer)
        {
            switch (featureLayer.GeoObjectType)
            {
                case GeoObjectType.Point:
                case GeoObjectType.Multipoint:
                    return SymbolType.SimpleMarkerSymbol;
                case GeoObjectType.Polyline:
                    return SymbolType.SimpleLineSymbol;
                case GeoObjectType.Polygon:
                case GeoObjectType.MultiPolygon:
                    return SymbolType.SimpleFillSymbol;
            }

            return SymbolType.SimpleMarkerSymbol;
        }

        if (_layer is IRasterLayer)
            return SymbolType.SimpleFillSymbol;

        return SymbolType.SimpleMarkerSymbol;
    }

    private void Init()
    {
        try
        {
            // These are reset first because only the vector branch turns them on.
            MarkerSymbolsEnabled = false;
            FillSymbolsEnabled = false;

            if (_sceneLayer != null)
            {
                // Throughout Init, _selectedDisplayMode is written directly so the setter's side
                // effects (clearing sub-class colours, random symbols, Dirty) do not run while
                // loading.
                DisplayInLegend = _sceneLayer.DisplayInLegend;
                PropertiesButtonEnabled = true;

                // -- scene layer -------------------------------------
                if (_sceneLayer.LayerDef.GeoObjectType == GeoObjectType.Point)
                {
                    // Point scene layers are always single symbol. They leave the unique-values
                    // and graduated options disabled, and CanUseSubClassColors false.
                    _selectedDisplayMode = Strings.SingleSymbol;
                }
                else
                {
                    // The mode follows the style type. A unique-value style keyed on
                    // TableFieldKeys.SubClass also marks sub-class colouring as on.
                    switch (_sceneLayer.LayerStyle.StyleType)
                    {
                        case StyleType.Generic:
                        case StyleType.Point:
                        case StyleType.Simple:
                            _selectedDisplayMode = Strings.SingleSymbol;
                            break;
                        case StyleType.Unique:
                            _selectedDisplayMode = Strings.UniqueValues;
                            var uniqueStyle = _sceneLayer.LayerStyle as UniqueValueStyle;
                            if (uniqueStyle != null && uniqueStyle.ValueField == TableFieldKeys.SubClass)
                                _useSubClassColors = true;

                            break;
                        case StyleType.Colors:
                            _selectedDisplayMode = Strings.GraduateColors;
                            break;
                        case StyleType.Symbols:
                            _selectedDisplayMode = Strings.GraduateSymbols;
                            break;
                    }

                    UniqueValuesEnabled  = true;
                    MultiLayerEnabled    = false;
                    GraduateColorsEnabled = true;
                    GraduateSymbolsEnabled = true;
                    // Sub-class colouring needs a scene table.
                    CanUseSubClassColors  = (_sceneLayer.SceneTable != null);
                }
            }
            else if (_layer is IFeatureLayer featureLayer)
            {
                // -- vector layer ----------------------
                Transparency = Layer.TransparencyToPercent(featureLayer.Transparency);
                // Legend display defaults to true when there is no GIS layer.
                DisplayInLegend = _gisLayer == null || _gisLayer.DisplayInLegend;
                _symbol = featureLayer.Symbol;
                // The order of checks matters: unique values first, then class breaks, then the
                // picture and multi-layer types, with single symbol as the fallback.
                var uniqueValueSymbol = _symbol as IUniqueValueSymbol;
                if (uniqueValueSymbol != null)
                    _selectedDisplayMode = Strings.UniqueValues;
                else if (_symbol is IClassBreaksSymbol classBreaksSymbol)
                {
                    var symbolType = GetSymbolType();
                    switch (symbolType)
                    {
                        case SymbolType.SimpleMarkerSymbol:
                        {
                            // For markers, the mode is graduated symbols when the first two break
                            // symbols differ in size by more than 0.001, for example sizes 4 and
                            // 8. Equal sizes, non-marker symbols, or a BreakCount of 2 or fewer
                            // give graduated colours.
                            var first = classBreaksSymbol.GetSymbol(0) as IMarkerSymbol;
                            IMarkerSymbol? last = classBreaksSymbol.BreakCount > 2 ? classBreaksSymbol.GetSymbol(1) as IMarkerSymbol : null;
                            if (first != null && last != null && Math.Abs(first.Size - last.Size) > 0.001)
                                _selectedDisplayMode = Strings.GraduateSymbols;
                            else
                                _selectedDisplayMode = Strings.GraduateColors;
                            break;
                        }
                        case SymbolType.SimpleLineSymbol:
                        case SymbolType.SimpleFillSymbol:
                            // Line and fill layers compare the first two breaks by marker size or
                            // line width; for example, widths 1 and 3 give graduated symbols.
                            // Other symbol kinds give graduated colours. The enable flags set here
                            // are overwritten further down.
                            GraduateColorsEnabled = true;
                            GraduateSymbolsEnabled = false;
                            if (classBreaksSymbol.GetSymbol(0) is IMarkerSymbol markerSymbol)
                            {
                                var marker2Symbol = (IMarkerSymbol)classBreaksSymbol.GetSymbol(1);
                                if (Math.Abs(markerSymbol.Size - marker2Symbol.Size) > 0.001)
                                    _selectedDisplayMode = Strings.GraduateSymbols;
                                else
                                    _selectedDisplayMode = Strings.GraduateColors;
                            }
                            else if (classBreaksSymbol.GetSymbol(0) is ILineSymbol lineSymbol)
                            {
                                var line2Symbol = (ILineSymbol)classBreaksSymbol.GetSymbol(1);
                                if (Math.Abs(lineSymbol.Width - line2Symbol.Width) > 0.001)
                                    _selectedDisplayMode = Strings.GraduateSymbols;
                                else
                                    _selectedDisplayMode = Strings.GraduateColors;
                            }
                            else
                            {
                                _selectedDisplayMode = Strings.GraduateColors;
                            }
                            break;
                    }
                }
                else if (_symbol is IPictureFillSymbol)
                    _selectedDisplayMode = Strings.PictureFillSymbol;
                else if (featureLayer.Symbol is IMultiLayerLineSymbol)
                    _selectedDisplayMode = Strings.MultiLayerSymbol;
                else if (featureLayer.Symbol is IPictureMarkerSymbol)
                    _selectedDisplayMode = Strings.PictureMarkerSymbol;
                else if (featureLayer.Symbol is IPictureFillSymbol)
                    _selectedDisplayMode = Strings.PictureFillSymbol;
                else if (featureLayer.Symbol is IMultiLayerMarkerSymbol)
                    _selectedDisplayMode = Strings.MultiLayerSymbol;
                else if (featureLayer.Symbol is IMultiLayerFillSymbol)
                    _selectedDisplayMode = Strings.MultiLayerSymbol;
                else
                    _selectedDisplayMode = Strings.SingleSymbol;

                // Graduated symbols are disabled for polygons. The marker and fill options follow
                // GeometryType rather than GeoObjectType.
                UniqueValuesEnabled  = true;
                MultiLayerEnabled    = true;
                GraduateColorsEnabled = true;
                GraduateSymbolsEnabled = featureLayer.GeoObjectType != GeoObjectType.Polygon 
                                          && featureLayer.GeoObjectType != GeoObjectType.MultiPolygon;
                MarkerSymbolsEnabled = featureLayer.GeometryType == GeometryType.MultiPoint 
                                       || featureLayer.GeometryType == GeometryType.Point;
                FillSymbolsEnabled   = featureLayer.GeometryType == GeometryType.MultiPolygon 
                                       || featureLayer.GeometryType == GeometryType.Polygon;
                // Without a GIS table the method returns here and sub-class colouring stays off.
                // Otherwise a sub-class renderer turns it on and a custom renderer turns it off.
                // Any other renderer falls back to checking for a unique-values symbol on the
                // single field TableFieldKeys.SubClass.
                CanUseSubClassColors = _gisLayer?.GISTable != null;
                if (!CanUseSubClassColors) return;
                if (_gisLayer != null && _gisLayer.IntrasisRendererType == GISLayer.IntrasisSubClassColorRenderer)
                    _useSubClassColors = true;
                else if (_gisLayer != null && _gisLayer.IntrasisRendererType == GISLayer.IntrasisCustomRenderer)
                    _useSubClassColors = false;
                else
                    _useSubClassColors = uniqueValueSymbol != null && uniqueValueSymbol.FieldCount == 1 && uniqueValueSymbol.Field == TableFieldKeys.SubClass;
            }
            else if (_layer is IRasterLayer rasterLayer)
            {
                // -- raster layer -------------------------------------
                PropertiesButtonEnabled = true;
                // The raster display mode is fixed to single symbol and cannot be changed. The
                // properties button opens the raster rendering dialog.
                SelectDisplayModeEnabled = false;
                GraduateColorsEnabled = false;
                GraduateSymbolsEnabled = false;
                Transparency = Layer.TransparencyToPercent(rasterLayer.Transparency);
                DisplayInLegend = _gisLayer == null || _gisLayer.DisplayInLegend;

                // Exactly one break in the active colour scheme marks the raster as greyscale, and
                // that flag goes to the background colour picker. A missing scheme gives false.
                _greyScaleBackground = rasterLayer.Image.ActiveColorScheme?.NumBreaks == 1;

                _selectedDisplayMode = Strings.SingleSymbol;
            }

        }
        catch (Exception ex)
        {
            // On failure the mode falls back to single symbol through the setter, which also
            // clears sub-class colouring and sets Dirty. The constructors clear Dirty afterwards.
            Kernel32.DebugLog(ex.ToString());
            SelectedDisplayMode = Strings.SingleSymbol;
        }
    }
}
