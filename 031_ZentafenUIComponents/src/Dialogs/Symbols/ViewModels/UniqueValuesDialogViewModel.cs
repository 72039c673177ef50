/*
 * View model for a dialog that builds a unique-value symbology for a map layer or a scene layer.
 * The user picks a field, a colour ramp and, optionally, a base symbol or style. Picking a field
 * triggers a read of that column's distinct values, and the dialog shows the count. The OK command
 * stays disabled until a count has been read and a ramp is chosen. The caller then gets the result
 * from ReadSymbol for feature layers or ReadStyle for scene layers. Each of these reads every
 * distinct value again, sorts the values and gives each one a copy of the base symbol or style,
 * coloured with the next ramp colour. The constructors, PropertiesAction and the two Read methods
 * share the base symbol fields, the base style fields and _geometryType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ColorMine.ColorSpaces;
using Zentafen.Common.Interfaces;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Imaging;
using Zentafen.LibSymbol;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using Zentafen.UIComponents.Dialogs.Styles;
using Zentafen.UIComponents.Dialogs.Styles.ViewModels;
using MapWinGIS;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels;

public class UniqueValuesDialogViewModel : BaseDialogViewModel, ISymbolDialog
{
    /// <summary>
    /// Facade handed to the marker, line and fill symbol editors; the scene-layer constructor
    /// leaves it null.
    /// </summary>
    private readonly IDbFacade _dbFacade;
    /// <summary>
    /// Source of field metadata and distinct values. It is assigned only by SetLayerSource, which
    /// every constructor calls before values are read.
    /// </summary>
    private ILayerDataSource _layerDataSource;

    /// <summary>
    /// Field name taken from the incoming symbol or style. SetLayerSource compares it with each
    /// field's AliasName to preselect a field.
    /// </summary>
    string _selectedFieldName;
    /// <summary>
    /// Number of distinct values in the selected column, counting null as one more value. It is -1
    /// while nothing has been read.
    /// </summary>
    int _uniqueValueCount;
    /// <summary>
    /// Out flag refreshed by every ReadUniqueStringValues call. ReadStyle uses it to decide whether
    /// a default style is added.
    /// </summary>
    bool _haveNullValue;

    #region properties

    public static string FieldsProperty => "Fields";
    public static string SelectedFieldProperty => "SelectedField";
    /// <summary>
    /// Created in every constructor after the base symbol or style has been read. Its selection is
    /// half of the OK condition.
    /// </summary>
    public GalleryColorRampViewModel GalleryColorRampViewModel { get; }

    FieldViewModel _selectedField;
    /// <summary>
    /// White, converted to the database colour form, used as the background of the preview bitmap.
    /// </summary>
    private readonly int? _backColor;
    private readonly System.Drawing.Size _defaultSymbolImgSize;

    /// <summary>
    /// Setting this property always triggers a new read of the column's distinct values, even when
    /// the same field is set again.
    /// </summary>
    public FieldViewModel SelectedField
    {
        get
        {
            return _selectedField;
        }
        set
        {
            _selectedField = value;
            OnPropertyChanged(SelectedFieldProperty);
            GetUniqueValues();
        }
    }

    private List<FieldViewModel> _fields;
    /// <summary>
    /// Base symbols for feature layers. SetBaseSymbol assigns all three at once through as-casts,
    /// so setting one clears the others unless a symbol implements several of these interfaces.
    /// </summary>
    private IMarkerSymbol _markerSymbol;
    private ILineSymbol _lineSymbol;
    private IFillSymbol _fillSymbol;
    private GeometryType _geometryType;
    /// <summary>
    /// Base styles for scene layers. SetBaseStyle assigns them the same way as the base symbols.
    /// </summary>
    private IPointStyle _pointStyle;
    private IPolylineStyle _polylineStyle;
    private IPolygonStyle _polygonStyle;

    /// <summary>
    /// Holds only fields whose type passes the filter in SetLayerSource. The list is replaced only
    /// when IsNotEqual finds a difference.
    /// </summary>
    public List<FieldViewModel> Fields
    {
        get
        {
            return _fields;
        }
        private set
        {
            _fields = value;
            OnPropertyChanged(FieldsProperty);
        }
    }

    public static string UniqueValuesProperty => "UniqueValues";
    private string _uniqueValues;
    public string UniqueValues
    {
        get
        {
            return _uniqueValues;
        }
        private set
        {
            _uniqueValues = value;
            OnPropertyChanged(UniqueValuesProperty);
        }
    }

    /// <summary>
    /// Set to true by every constructor.
    /// </summary>
    public bool ShowSymbolProperties { get; }

    public static string PreviewSymbolProperty => "PreviewSymbol";

    BitmapSource _previewSymbol;
    public BitmapSource PreviewSymbol
    {
        get
        {
            return _previewSymbol;
        }
        private set
        {
            _previewSymbol = value;
            OnPropertyChanged(PreviewSymbolProperty);
        }
    }

    #endregion properties

    #region Commands

    public ICommand BaseSymbolPropertiesCommand { get; }
    public ICommand OkCommand { get; }
    public ICommand CancelCommand { get; }

    #endregion Commands

    /// <summary>
    /// Builds the dialog for a feature layer and its current unique-value symbol, which may be
    /// null. The field list is built first so that the stored field can be found by Name. Setting
    /// SelectedField here already reads the column's values. ReadBaseSymbol can then override the
    /// layer's geometry type.
    /// </summary>
    public UniqueValuesDialogViewModel(IDbFacade dbFacade, IFeatureLayer featureLayer, IUniqueValueSymbol uvSymbol)
    {
        _dbFacade = dbFacade;
        _uniqueValueCount = -1;
        string colorScheme = null;
        SetLayerSource(new LayerDataSource(featureLayer));
        // At this point _selectedFieldName is still null, so SetLayerSource above preselected
        // nothing. The selection happens here instead.
        if (uvSymbol != null)
        {
            SelectedField = Fields.FirstOrDefault(f => f.Name == uvSymbol.Field);
            _selectedFieldName = uvSymbol.Field;
            colorScheme = uvSymbol.ColorScheme;
        }
        _geometryType = featureLayer.GeometryType;
        ShowSymbolProperties = true;

        // These fields must be set before ReadBaseSymbol, because it renders the preview with this
        // size and background.
        _backColor = ColorHelper.ToDbColor(Colors.White);
        _defaultSymbolImgSize = new System.Drawing.Size(24,24);

        // gradient init
        ReadBaseSymbol(uvSymbol);
        GalleryColorRampViewModel = new GalleryColorRampViewModel();
        // The handler is subscribed before the stored scheme is selected, so that selection
        // refreshes the OK command's enabled state.
        GalleryColorRampViewModel.PropertyChanged += GalleryColorRampViewModelOnPropertyChanged;
        if (colorScheme != null)
        {
            // The stored scheme is matched by display text. If nothing matches, the selection is
            // null and OK stays disabled.
            var gradItem = GalleryColorRampViewModel.ColorRampItems.FirstOrDefault(cri => cri.Text == colorScheme);
            GalleryColorRampViewModel.SelectedItem = gradItem;
        }
        BaseSymbolPropertiesCommand = new RelayCommand(PropertiesAction);
        OkCommand = new RelayCommand(OkAction, _ => SelectionIsValid());
        CancelCommand = new RelayCommand(CancelAction);
    }

    /// <summary>
    /// Builds the dialog for a feature layer from an arbitrary current symbol. No field is
    /// preselected, so OK stays disabled until the user picks a column and a ramp.
    /// </summary>
    public UniqueValuesDialogViewModel(IDbFacade dbFacade, IFeatureLayer featureLayer, ISymbol symbol)
    {
        _dbFacade = dbFacade;
        _uniqueValueCount = -1;
        string colorScheme = null;
        SetLayerSource(new LayerDataSource(featureLayer));
        _geometryType = featureLayer.GeometryType;
        ShowSymbolProperties = true;

        _backColor = ColorHelper.ToDbColor(Colors.White);
        _defaultSymbolImgSize = new System.Drawing.Size(24,24);

        // gradient init
        ReadBaseSymbol(symbol);
        GalleryColorRampViewModel = new GalleryColorRampViewModel();
        GalleryColorRampViewModel.PropertyChanged += GalleryColorRampViewModelOnPropertyChanged;
        if (colorScheme != null)
        {
            var gradItem = GalleryColorRampViewModel.ColorRampItems.FirstOrDefault(cri => cri.Text == colorScheme);
            GalleryColorRampViewModel.SelectedItem = gradItem;
        }
        BaseSymbolPropertiesCommand = new RelayCommand(PropertiesAction);
        OkCommand = new RelayCommand(OkAction, _ => SelectionIsValid());
        CancelCommand = new RelayCommand(CancelAction);
    }


    /// <summary>
    /// Builds the dialog for a scene layer. _selectedFieldName is set before SetLayerSource, which
    /// preselects the field with that alias and reads its values. ReadBaseStyle runs first, and
    /// _geometryType comes only from the style. It throws for a style type other than point,
    /// polyline or polygon.
    /// </summary>
    public UniqueValuesDialogViewModel(SceneLayer sceneLayer)
    {
        _uniqueValueCount = -1;
        string colorScheme = null;
        var uvStyle = sceneLayer.LayerStyle as UniqueValueStyle;
        if (uvStyle != null)
        {
            _selectedFieldName = uvStyle.Field;
            colorScheme = uvStyle.ColorScheme;
        }
        ShowSymbolProperties = true;

        _backColor = ColorHelper.ToDbColor(Colors.White);
        _defaultSymbolImgSize = new System.Drawing.Size(24,24);

        // gradient init
        ReadBaseStyle(sceneLayer.LayerStyle);

        // Must follow ReadBaseStyle. Its field selection triggers GetUniqueValues, which needs
        // _layerDataSource assigned inside this call.
        SetLayerSource(new LayerDataSource(sceneLayer));

        GalleryColorRampViewModel = new GalleryColorRampViewModel();
        GalleryColorRampViewModel.PropertyChanged += GalleryColorRampViewModelOnPropertyChanged;
        if (colorScheme != null)
        {
            var gradItem = GalleryColorRampViewModel.ColorRampItems.FirstOrDefault(cri => cri.Text == colorScheme);
            GalleryColorRampViewModel.SelectedItem = gradItem;
        }

        BaseSymbolPropertiesCommand = new RelayCommand(PropertiesAction);
        OkCommand = new RelayCommand(OkAction, _ => SelectionIsValid());
        CancelCommand = new RelayCommand(CancelAction);
    }

    #region public methods

    /// <summary>
    /// Replaces the base symbol and refreshes the preview. An ISymbol that is none of the three
    /// kinds clears all three fields.
    /// </summary>
    public void SetBaseSymbol(ISymbol symbol)
    {
        _markerSymbol = symbol as IMarkerSymbol;
        _lineSymbol = symbol as ILineSymbol;
        _fillSymbol = symbol as IFillSymbol;
        RenderDefaultSymbol();
    }

    /// <summary>
    /// Counterpart of SetBaseSymbol for scene-layer styles. It renders through RenderDefaultStyle.
    /// </summary>
    void SetBaseStyle(ISingleStyle style)
    {
        _pointStyle = style as IPointStyle;
        _polylineStyle = style as IPolylineStyle;
        _polygonStyle = style as IPolygonStyle;
        RenderDefaultStyle();
    }

    /// <summary>
    /// Reapplies an existing unique-value symbol after construction, so Fields and
    /// GalleryColorRampViewModel must already exist. Unlike the constructor, it sets the ramp
    /// selection to null when there is no scheme or no item matches. That disables OK.
    /// </summary>
    public void Init(IUniqueValueSymbol uvSymbol)
    {
        if (uvSymbol == null)
            return;
        SelectedField = Fields.FirstOrDefault(f => f.Name == uvSymbol.Field);
        _selectedFieldName = uvSymbol.Field;
        var colorScheme = uvSymbol.ColorScheme;
        var gradItem = colorScheme == null ? null :
                GalleryColorRampViewModel.ColorRampItems.FirstOrDefault(cri => cri.Text == colorScheme);
        GalleryColorRampViewModel.SelectedItem = gradItem;
    }

    #endregion public methods

    #region private methods

    void GetUniqueValues()
    {
        // A stored field name that matches no listed field selects null: nothing is read, and OK
        // is disabled again until a column is picked.
        if (SelectedField == null)
        {
            _uniqueValueCount = -1;
            return;
        }
        // The count shown here comes from a call with 50000 as its last argument. ReadSymbol and
        // ReadStyle repeat the read with null, so the values used on OK are read afresh.
        List<string> uniqueValues = _layerDataSource.ReadUniqueStringValues(SelectedField.Index, out _haveNullValue, 50000);
        // For example, three distinct strings plus null values give a count of 4, while the text
        // below shows 3.
        _uniqueValueCount = _haveNullValue ? uniqueValues.Count + 1 : uniqueValues.Count;
        UniqueValues = String.Format(Strings._0_uniqueValuesInSeletedColumn, uniqueValues.Count);
        OnPropertyChanged(UniqueValuesProperty);
        // OK's CanExecute depends on _uniqueValueCount, so WPF is asked to re-query it.
        CommandManager.InvalidateRequerySuggested();
    }

    bool SelectionIsValid()
    {
        // -1 is the value set in the constructors and while no column is selected, and means no
        // column has been read yet. OK stays disabled until a column is read and a ramp is picked.
        return _uniqueValueCount != -1 && GalleryColorRampViewModel.SelectedItem != null;
    }

    /// <summary>
    /// Picks a template symbol. A simple or character symbol is used as is, a unique-value symbol
    /// contributes its first value's symbol, and a class-breaks symbol contributes its symbol 0.
    /// Any other input leaves the base symbols untouched, so PropertiesAction later creates a
    /// default.
    /// </summary>
    void ReadBaseSymbol(ISymbol symbol)
    {
        if (symbol is ISimpleMarkerSymbol || symbol is ISimpleLineSymbol || symbol is ISimpleFillSymbol || symbol is ICharacterMarkerSymbol)
            SetBaseSymbol(symbol);
        else
        {
            if (symbol is IUniqueValueSymbol uvSymbol && uvSymbol.ValueStyles.Count > 0)
                SetBaseSymbol(uvSymbol.ValueStyles[0].Symbol);
            else if (symbol is IClassBreaksSymbol cbSymbol)
                SetBaseSymbol(cbSymbol.GetSymbol(0));
        }

        // A null symbol is skipped here as above, so the layer's geometry type stays.
        if (symbol != null && symbol.GeoObjectType != GeoObjectType.NotSet)
            _geometryType = symbol.GeoObjectType.ToGeometryType(true);
    }

    /// <summary>
    /// Picks a template style and derives _geometryType from its StyleType. For a unique-value
    /// style it takes the middle entry, Count/2: with 5 entries that is index 2. A class-breaks
    /// style uses BreakCount/2 the same way.
    /// </summary>
    void ReadBaseStyle(Style inStyle)
    {
        ISingleStyle style = inStyle as ISingleStyle;
        if (inStyle is UniqueValueStyle uvStyle)
            style = uvStyle.ValueStyles.Any() ? uvStyle.ValueStyles[uvStyle.ValueStyles.Count / 2].Style : null;
        else if (inStyle is IClassBreaksStyle cbStyle)
            style = cbStyle.GetSymbol(cbStyle.BreakCount / 2);
        // This case covers a style that is neither single, unique-value nor class-breaks, and a
        // unique-value style with no entries. It logs and returns, leaving both the base styles
        // and _geometryType unchanged.
        if (style == null)
        {
            Kernel32.DebugLog("ReadBaseStyle() style null!");
            return;
        }
        SetBaseStyle(style);
        switch (style.StyleType)
        {
            case StyleType.Point:
                _geometryType = GeometryType.Point;
                break;
            case StyleType.Polyline:
                _geometryType = GeometryType.LineString;
                break;
            case StyleType.Polygon:
                _geometryType = GeometryType.Polygon;
                break;
            default:
                // The exception leaves the scene-layer constructor, so the dialog cannot be
                // created for such a style.
                throw new ApplicationException($"Unsupported StyleType: {style.StyleType}");
        }
    }

    
    void GalleryColorRampViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a ramp selection change matters, because SelectionIsValid reads it.
        if (e.PropertyName == GalleryColorRampViewModel.SelectedItemProperty)
            CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// Opens the editor that matches _geometryType. If the user confirms, the edited result becomes
    /// the new base and the preview is redrawn. Feature layers go through symbol editors, scene
    /// layers through style editors. A geometry type outside the handled cases opens nothing.
    /// </summary>
    void PropertiesAction(object param)
    {
        if (!_layerDataSource.IsSceneLayer)
        {
            // A default is created only when all three base symbols are null, so an editor never
            // starts from nothing after a failed ReadBaseSymbol.
            if (_markerSymbol == null && _lineSymbol == null && _fillSymbol == null)
                MakeDefaultSymbol();
            switch (_geometryType)
            {
                case GeometryType.Point:
                case GeometryType.MultiPoint:
                    MarkerSymbolDialogViewModel markerSymbolDialogViewModel = new MarkerSymbolDialogViewModel(_dbFacade, _markerSymbol);
                    DialogService.Instance.ShowDialog<MarkerSymbolDialog>(this, markerSymbolDialogViewModel);
                    if (markerSymbolDialogViewModel.DialogResult == true)
                    {
                        // The symbol definition output is discarded; only the symbol becomes the
                        // base.
                        ISymbol symbol = markerSymbolDialogViewModel.ReadSymbol(out var _);
                        SetBaseSymbol(symbol);
                    }
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    LineSymbolDialogViewModel lineSymbolDialogViewModel = new LineSymbolDialogViewModel(_dbFacade, _lineSymbol);
                    DialogService.Instance.ShowDialog<LineSymbolDialog>(this, lineSymbolDialogViewModel);
                    if (lineSymbolDialogViewModel.DialogResult == true)
                    {
                        ISymbol symbol = lineSymbolDialogViewModel.ReadSymbol();
                        SetBaseSymbol(symbol);
                    }
                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    FillSymbolDialogViewModel fillSymbolDialogViewModel =
                            new FillSymbolDialogViewModel(_dbFacade, _layerDataSource, _fillSymbol, true);
                    DialogService.Instance.ShowDialog<FillSymbolDialog>(this, fillSymbolDialogViewModel);
                    if (fillSymbolDialogViewModel.DialogResult == true)
                    {
                        ISymbol symbol = fillSymbolDialogViewModel.ReadSymbol(out var _);
                        SetBaseSymbol(symbol);
                    }
                    break;
            }
            return;
        }

        // is SceneLayer
        if (_pointStyle == null && _polylineStyle == null && _polygonStyle == null)
            MakeDefaultStyle();
        switch (_geometryType)
        {
            case GeometryType.Point:
            case GeometryType.MultiPoint:
                // The flag depends on the layer's own geometry type, not on _geometryType taken
                // from the style.
                bool showWhiteMarkerColor = _layerDataSource.GeometryType == GeometryType.MultiPoint;
                PointStyleDialogViewModel pointStyleDialogViewModel = new PointStyleDialogViewModel(_pointStyle as Style, showWhiteMarkerColor);
                DialogService.Instance.ShowDialog<PointStyleDialog>(this, pointStyleDialogViewModel);
                if (pointStyleDialogViewModel.DialogResult == true)
                {
                    SetBaseStyle(pointStyleDialogViewModel.ReadStyle() as ISingleStyle);
                }
                break;
            case GeometryType.LineString:
            case GeometryType.MultiLineString:
                PolylineStyleDialogViewModel polylineStyleDialogViewModel = new PolylineStyleDialogViewModel(_polylineStyle as Style);
                DialogService.Instance.ShowDialog<PolylineStyleDialog>(this, polylineStyleDialogViewModel);
                if (polylineStyleDialogViewModel.DialogResult == true)
                {
                    SetBaseStyle(polylineStyleDialogViewModel.ReadStyle() as ISingleStyle);
                }
                break;
            case GeometryType.Polygon:
            case GeometryType.MultiPolygon:
                PolygonStyleDialogViewModel polygonStyleDialogViewModel = new PolygonStyleDialogViewModel(_polygonStyle as Style);
                DialogService.Instance.ShowDialog<PolygonStyleDialog>(this, polygonStyleDialogViewModel);
                if (polygonStyleDialogViewModel.DialogResult == true)
                {
                    SetBaseStyle(polygonStyleDialogViewModel.ReadStyle() as ISingleStyle);
                }
                break;
        }
    }

    void RenderDefaultSymbol()
    {
        try
        {
            // Takes the first non-null base symbol in the order marker, line, fill. With none set,
            // the preview keeps its previous image.
            ISymbol symbol = _markerSymbol ?? _lineSymbol ?? (ISymbol)_fillSymbol;
            if (symbol == null)
                return;
            // Draws a 24 by 24 centred preview on white.
            PreviewSymbol = symbol.SymbolToBitmapImage(_defaultSymbolImgSize, ImgUtils.DrawSymbolGeometry.Center, _backColor);
            OnPropertyChanged(PreviewSymbolProperty);
        }
        catch (Exception ex)
        {
            // Rendering errors only go to the debug log, leaving the old preview in place.
            Kernel32.DebugLog(ex.ToString());
        }
    }

    void RenderDefaultStyle()
    {
        try
        {
            // With no base style set, no image is assigned, but the change notification below is
            // still raised.
            if (_pointStyle != null)
                PreviewSymbol = (_pointStyle as ISinglePointStyle).StyleToBitmapImage(_defaultSymbolImgSize, _backColor);
            else if (_polylineStyle != null)
                PreviewSymbol = (_polylineStyle as ISinglePolylineStyle).StyleToBitmapImage(_defaultSymbolImgSize, _backColor);
            else if (_polygonStyle != null)
                PreviewSymbol = (_polygonStyle as ISinglePolygonStyle).StyleToBitmapImage(_defaultSymbolImgSize, _backColor);
            OnPropertyChanged(PreviewSymbolProperty);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }
    
    /// <summary>
    /// Fills only the base symbol for the current geometry type: a blue circle of size 4, a solid
    /// blue line of width 2, or a solid blue fill. For other geometry types all three stay null.
    /// </summary>
    void MakeDefaultSymbol()
    {
        switch (_geometryType)
        {
            case GeometryType.Point:
            case GeometryType.MultiPoint:
                _markerSymbol = new SimpleMarkerSymbol()
                    { Color = new SymbolColor(Colors.Blue), Size = 4f, Style = PointSymbolStyle.Circle };
                break;
            case GeometryType.LineString:
            case GeometryType.MultiLineString:
                _lineSymbol = new SimpleLineSymbol()
                    { Width = 2, LineStyle = LineSymbolStyle.Solid, Color = new SymbolColor(Colors.Blue) };
                break;
            case GeometryType.Polygon:
            case GeometryType.MultiPolygon:
                _fillSymbol = new SimpleFillSymbol()
                    { FillStyle = FillSymbolStyle.Solid, Color = new SymbolColor(Colors.Blue) };
                break;
        }
    }

    /// <summary>
    /// Style counterpart of MakeDefaultSymbol: a blue sphere of size 4, a blue polyline of width 2,
    /// or a blue polygon.
    /// </summary>
    void MakeDefaultStyle()
    {
        switch (_geometryType)
        {
            case GeometryType.Point:
            case GeometryType.MultiPoint:
                _pointStyle = new SinglePointStyle(4.0f, Colors.Blue, PointShape.Sphere);
                break;
            case GeometryType.LineString:
            case GeometryType.MultiLineString:
                _polylineStyle = new SinglePolylineStyle(2.0f, Colors.Blue);
                break;
            case GeometryType.Polygon:
            case GeometryType.MultiPolygon:
                _polygonStyle = new SinglePolygonStyle(0.0f, null, Colors.Blue);// fill color
                break;
        }
    }

    void OkAction(object param)
    {
        // Only sets the result. The caller reads the symbology afterwards through ReadSymbol or
        // ReadStyle.
        DialogResult = true;
    }

    void CancelAction(object param)
    {
        DialogResult = false;
    }

    #endregion private methods

    #region ISymbolDialog

    /// <summary>
    /// Requires SelectedField and a ramp selection, which OK's CanExecute ensures. With no selected
    /// field, the first access to SelectedField throws. The symbol definition output is always
    /// null.
    /// </summary>
    public ISymbol ReadSymbol(out ISymbolDef symbolDef)
    {
        symbolDef = null;

        // Create the UniqueValueSymbol
        UniqueValueSymbol uvSymbol = new UniqueValueSymbol(SelectedField.Field.Name, SelectedField.Field.AliasName);
        // The scheme name is stored with the symbol, so a later dialog can preselect the same ramp
        // by its text.
        uvSymbol.ColorScheme = GalleryColorRampViewModel.GetColorScheme();
        IColorRamp colorRamp = GalleryColorRampViewModel.GetColorRamp();

        // add the UniqueValueStyles to the UniqueValueSymbol
        List<string> uniqueValues = _layerDataSource.ReadUniqueStringValues(SelectedField.Index, out _haveNullValue, null);
        // Sorting with the default string comparer fixes the colour order. The first value in that
        // order gets the ramp's first colour.
        uniqueValues.Sort();
        // The ramp gets a colour for each value, as in ReadStyle. Resetting before the loop starts
        // the ramp at its first colour even after an earlier ReadSymbol call. Resetting again
        // afterwards leaves the shared ramp at its start for the next caller.
        colorRamp.Size = uniqueValues.Count;
        colorRamp.Reset();
        foreach (string value in uniqueValues)
        {
            System.Windows.Media.Color newColor = colorRamp.NextColor().ToColor();
            // Each value gets its own clone of the base symbol, so recolouring one entry does not
            // affect the others.
            ISymbol symbol = MakeSymbolFromColor(newColor);
            uvSymbol.AddValueStyle(value, value, symbol);
        }
        colorRamp.Reset();

        return uvSymbol;
    }

    /// <summary>
    /// Scene-layer counterpart of ReadSymbol. Any exception is logged and null is returned, so
    /// callers must handle a null result.
    /// </summary>
    public UniqueValueStyle ReadStyle()
    {
        try
        {
            UniqueValueStyle uvStyle = new UniqueValueStyle(SelectedField.Field.Name, SelectedField.Field.AliasName);

            // The scheme name is stored with the style for later preselection, as in ReadSymbol.
            IColorRamp colorRamp = GalleryColorRampViewModel.GetColorRamp();
            uvStyle.ColorScheme = GalleryColorRampViewModel.GetColorScheme();
            
            // add the UniqueValueStyles to the UniqueValueStyle
            
            List<string> uniqueValues = _layerDataSource.ReadUniqueStringValues(SelectedField.Index, out _haveNullValue, null);
            // add more colors to the ramp if more styles are needed
            colorRamp.Size = uniqueValues.Count + 1;
            // The ramp has one colour more than there are values. For example, 3 values give a
            // size of 4: the values take colours 1 to 3, and colour 4 is left for the default
            // style below when null values exist.
            colorRamp.Reset();
                
            uniqueValues.Sort();
            foreach (string value in uniqueValues)
            {
                System.Windows.Media.Color newColor = colorRamp.NextColor().ToColor();
                ISingleStyle style = MakeStyleFromColor(newColor);
                uvStyle.AddValueStyle(value, value, style);
            }
            // _haveNullValue was just refreshed by the read above. Rows whose value is null then
            // get the extra ramp colour under the missing-value label.
            uvStyle.UseDefaultSymbol = _haveNullValue;
            if (uvStyle.UseDefaultSymbol == true)
            {
                uvStyle.DefaultStyle = MakeStyleFromColor(colorRamp.NextColor().ToColor()) as Style;
                uvStyle.DefaultLabel = Strings.ValueMissing;
            }

            return uvStyle;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return null;
        }
    }
    #endregion ISymbolDialog

    #region private methods
    /// <summary> Return a ISymbol with a properties of _markerSymbol, _lineSymbol etc. but with Color set to color</summary>
    ISymbol MakeSymbolFromColor(System.Windows.Media.Color color)
    {
        try
        {
            // Marker and line entries are clones of the base symbol with only the colour replaced.
            // A null clone makes this method return null.
            if (_geometryType == GeometryType.Point || _geometryType == GeometryType.MultiPoint)
            {
                IMarkerSymbol newSymbol = _markerSymbol.Clone();
                if (newSymbol == null)
                    return null;
                newSymbol.Color = new SymbolColor(color);
                return newSymbol;
            }
            if (_geometryType == GeometryType.LineString || _geometryType == GeometryType.MultiLineString)
            {
                ILineSymbol newSymbol = _lineSymbol.Clone();
                if (newSymbol == null)
                    return null;
                newSymbol.Color = new SymbolColor(color);
                return newSymbol;
            }
            if (_geometryType == GeometryType.Polygon || _geometryType == GeometryType.MultiPolygon)
            {
                // Polygon entries do not copy _fillSymbol. Each entry is a new solid fill in the
                // ramp colour with no border.
                return new SimpleFillSymbol()
                    { Color = new SymbolColor(color), FillStyle = FillSymbolStyle.Solid, BorderColor = null, BorderWidth = 0 };
            }
            // Any other geometry type gives a null symbol for the entry.
            return null;
        }
        catch (Exception e)
        {
            // Errors are logged and rethrown, so they reach the caller of ReadSymbol.
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary> Return a style with a properties of _pointStyle, _lineSymbol etc. but with Color set to color</summary>
    ISingleStyle MakeStyleFromColor(System.Windows.Media.Color color)
    {
        try
        {
            if (_geometryType == GeometryType.Point || _geometryType == GeometryType.MultiPoint)
            {
                // Point and polyline entries clone the base style and replace only its colour.
                IPointStyle newStyle = _pointStyle.Clone();
                newStyle.Color = new StyleColor(color);
                return newStyle as ISingleStyle;
            }
            if (_geometryType == GeometryType.LineString || _geometryType == GeometryType.MultiLineString)
            {
                IPolylineStyle newStyle = _polylineStyle.Clone();
                newStyle.Color = new StyleColor(color);
                return newStyle as ISingleStyle;
            }
            if (_geometryType == GeometryType.Polygon || _geometryType == GeometryType.MultiPolygon)
            {
                // Polygon entries keep the cloned style but take the ramp colour as fill and drop
                // the border, matching the feature-layer polygons.
                IPolygonStyle newStyle = _polygonStyle.Clone();
                newStyle.FillColor = new StyleColor(color);
                newStyle.BorderColor = null;
                newStyle.BorderWidth = 0;
                return newStyle as ISingleStyle;
            }
            return null;
        }
        catch (Exception e)
        {
            // Logged and rethrown. Inside ReadStyle this ends in its catch, which returns null.
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    #endregion private methods

    #region LayerDataSource

    /// <summary>
    /// Builds the field list from the data source and preselects the field whose alias equals
    /// _selectedFieldName. It assigns _layerDataSource before any selection, because selecting a
    /// field reads values from it.
    /// </summary>
    public void SetLayerSource(ILayerDataSource layerDataSource)
    {
        if (layerDataSource == null)
            throw new ArgumentNullException(nameof(layerDataSource));

        List<FieldViewModel> fieldViewModels = new List<FieldViewModel>();
        FieldViewModel selected = null;
        for (int i = 0; i < layerDataSource.FieldCount; i++)
        {
            FieldType fieldType = layerDataSource.GetFieldType(i);
            // Keeps fields whose type is at or below DOUBLE_FIELD in the enum order. Each view
            // model keeps its original column index i, so indices can have gaps: if column 1 is
            // skipped, the list holds 0 and 2.
            if (fieldType <= FieldType.DOUBLE_FIELD)
            {
                FieldViewModel fvm = new FieldViewModel(layerDataSource.GetField(i), i);
                fieldViewModels.Add(fvm);
                if (_selectedFieldName != null && fvm.Field.AliasName == _selectedFieldName)
                    selected = fvm;
            }
        }
        // The source is replaced even when the field list turns out unchanged below.
        _layerDataSource = layerDataSource;
        var t = $"Id: {Thread.CurrentThread.ManagedThreadId}";
        Kernel32.DebugLog($"SetLayerSource(Id: {layerDataSource.Id}) thread: {t}");

        // If the list is unchanged, Fields and SelectedField are kept as they are, and no
        // notification or value read happens.
        if (!IsNotEqual(fieldViewModels))
            return;

        Fields = fieldViewModels;
        // When no alias matches, the previous selection stays, even though Fields now holds new
        // view models.
        if (selected != null)
            SelectedField = selected;
    }

    /// <summary>
    /// Compares the current Fields with a new list position by position, using
    /// FieldViewModel.Equals. The same fields in a different order count as not equal. It returns
    /// true when there is no current list yet.
    /// </summary>
    public bool IsNotEqual(List<FieldViewModel> fields)
    {
        if (Fields == null)
            return true;
        if (Fields.Count != fields.Count)
            return true;
        for (int i = 0; i < fields.Count; ++i)
        {
            FieldViewModel aFvm = Fields[i];
            FieldViewModel bFvm = fields[i];
            if (!aFvm.Equals(bFvm))
                return true;
        }
        return false;
    }
    #endregion LayerDataSource
}
