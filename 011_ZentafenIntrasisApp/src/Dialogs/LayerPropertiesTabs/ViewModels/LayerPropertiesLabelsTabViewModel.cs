/*
 * Backs the labels tab of a layer properties dialog, built for either a feature layer or a scene
 * layer. On construction LoadInfo fills the bindable font, colour, halo and frame properties with
 * defaults, then overwrites them from the layer's current label settings; Dirty is reset
 * afterwards, so only later edits mark the tab as changed. For a feature layer, SwitchLabels
 * writes the properties back to the layer's label properties and redraws the labels. For a scene
 * layer, GetLabelStyle builds a LabelStyle from them. ConvertAction turns the feature layer's
 * placed labels into drawing labels, each with a matching extent shape in the map's label draw
 * layer.
 */
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Interfaces;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;
using Zentafen.Map;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Map.Enums;
using Zentafen.Map.Utils;
using Zentafen.LibSymbol.Utils;

namespace Zentafen.IntrasisApp.Dialogs.LayerPropertiesTabs.ViewModels;

public class LayerPropertiesLabelsTabViewModel : BaseViewModel
{
    #region "Fields"

    private readonly GisViewContent _gisViewContent;
    /// <summary>
    /// Null when the constructor was given a layer that is not an IFeatureLayer, or when the
    /// scene-layer constructor was used.
    /// </summary>
    private readonly IFeatureLayer? _featureLayer;
    private readonly SceneLayer? _sceneLayer;

    /// <summary>
    /// Gates SwitchLabels, GetLabelStyle and CanModifyLabels. Its setter also re-evaluates command
    /// availability.
    /// </summary>
    private bool _displayLabelsChecked = false;

    private FieldItemViewModel? _selectedLabelField;

    private Brush? _fontColour;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string? _fontStyle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string? _fontWeight;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string? _underLine;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string? _fontSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string? _fontFamily;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _overlapChecked;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _boldIsChecked;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _italicIsChecked;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _underlineIsChecked = false;

    /// <summary>
    /// Filled only by LoadInfo, from the scene table's fields or the shapefile's fields.
    /// GetFieldItemByName searches it.
    /// </summary>
    private ObservableCollectionEx<FieldItemViewModel> _labelFields;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showOutline;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showHalo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _haloColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _haloSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showFrame;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _frameBgColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _frameOutlineColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _frameOutlineWidth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<string>? _frameOutlineStyles;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string? _selectedFrameOutlineStyle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _framePaddingX;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _framePaddingY;

    /// <summary>
    /// Starts as black so that the equality guard in TextColor skips a black colour read from a
    /// layer. FontColour is set to black separately in LoadInfo.
    /// </summary>
    private Color _textColor = Colors.Black;
    /// <summary>
    /// Set to true by the DisplayLabelsChecked, SelectedLabelField, font and colour setters. Set
    /// back to false only at the end of each constructor.
    /// </summary>
    private bool _dirty;
    #endregion

    #region Events
    /// <summary>
    /// Property-name strings passed to OnPropertyChanged by the setters below.
    /// </summary>
    public static string DisplayLabelsCheckedProperty => nameof(DisplayLabelsChecked);
    public static string FontColourProperty => nameof(FontColour);
    public static string FontStyleProperty => nameof(FontStyle);
    public static string FontWeightProperty => nameof(FontWeight);
    public static string UnderLineProperty => nameof(UnderLine);
    public static string FontSizeProperty => nameof(FontSize);
    public static string FontFamilyProperty => nameof(FontFamily);
    public static string TextColorProperty => nameof(TextColor);
    public static string ShowOutlineProperty => nameof(ShowOutline);
    public static string ShowHaloProperty => nameof(ShowHalo);
    public static string HaloColorProperty => nameof(HaloColor);
    public static string HaloSizeProperty => nameof(HaloSize);
    public static string ShowFrameProperty => nameof(ShowFrame);
    public static string FrameBgColorProperty => nameof(FrameBgColor);
    public static string FrameOutlineColorProperty => nameof(FrameOutlineColor);
    public static string FrameOutlineWidthProperty => nameof(FrameOutlineWidth);
    public static string SelectedFrameOutlineStyleProperty => nameof(SelectedFrameOutlineStyle);
    public static string FramePaddingXProperty => nameof(FramePaddingX);
    public static string FramePaddingYProperty => nameof(FramePaddingY);
    #endregion

    #region "Constructors"

    public LayerPropertiesLabelsTabViewModel(ILayer layer, GisViewContent gisViewContent)
    {
        _gisViewContent = gisViewContent;
        // The cast yields null for any other layer type. LoadInfo then stops at the shapefile
        // check and leaves the default values in place.
        _featureLayer = layer as IFeatureLayer;

        // The Convert button is enabled only while labels are displayed and the shapefile has at
        // least one label; see CanModifyLabels.
        ConvertCommand = new RelayCommand(ConvertAction, CanModifyLabels);
        BoldCommand = new RelayCommand(BoldAction);
        ItalicCommand = new RelayCommand(ItalicAction);
        UnderlineCommand = new RelayCommand(UnderlineAction);
        SetTextColorCommand = new RelayCommand(OnSetTextColor);
        SelectColorCommand = new RelayCommand(SelectColorAction);
        // LoadInfo goes through the public setters, which mark the tab dirty, so Dirty must be
        // cleared after it and not before.
        LoadInfo();
        Dirty = false;
        // Asks WPF to re-run CanExecute, so the Convert button reflects the state that was just
        // loaded.
        CommandManager.InvalidateRequerySuggested();
    }

    public LayerPropertiesLabelsTabViewModel(SceneLayer sceneLayer, GisViewContent gisViewContent)
    {
        _gisViewContent = gisViewContent;
        _sceneLayer = sceneLayer;

        // The predicate also requires a feature layer, which this constructor never sets.
        ConvertCommand = new RelayCommand(ConvertAction, delegate { return DisplayLabelsChecked && _featureLayer != null; });
        BoldCommand = new RelayCommand(BoldAction);
        ItalicCommand = new RelayCommand(ItalicAction);
        UnderlineCommand = new RelayCommand(UnderlineAction);
        SetTextColorCommand = new RelayCommand(OnSetTextColor);
        SelectColorCommand = new RelayCommand(SelectColorAction);
        LoadInfo();
        Dirty = false;
        CommandManager.InvalidateRequerySuggested();
    }

    #endregion

    #region "Properties"

    public bool DisplayLabelsChecked
    {
        get { return _displayLabelsChecked; }
        set
        {
            _displayLabelsChecked = value;
            // Any change, including the one made by ConvertAction, marks the tab dirty. The setter
            // then re-evaluates command availability, because CanModifyLabels depends on this
            // flag.
            Dirty = true;
            OnPropertyChanged(DisplayLabelsCheckedProperty);
            CommandManager.InvalidateRequerySuggested();
        }
    }

    /// <summary>
    /// The next four properties store their value without raising PropertyChanged and without
    /// setting Dirty.
    /// </summary>
    public bool OverlapChecked
    {
        get { return _overlapChecked; }
        set
        {
            _overlapChecked = value;
        }
    }

    public bool BoldIsChecked
    {
        get { return _boldIsChecked; }
        set
        {
            _boldIsChecked = value;
        }
    }

    public bool ItalicIsChecked
    {
        get { return _italicIsChecked; }
        set
        {
            _italicIsChecked = value;
        }
    }

    public bool UnderlineIsChecked
    {
        get { return _underlineIsChecked; }
        set
        {
            _underlineIsChecked = value;
        }
    }

    public ObservableCollectionEx<FieldItemViewModel> LabelFields
    {
        get { return _labelFields; }
        set { _labelFields = value; }
    }

    public FieldItemViewModel? SelectedLabelField
    {
        get { return _selectedLabelField; }
        set
        {
            // Setting this marks the tab dirty even when the same item is assigned again.
            _selectedLabelField = value;
            Dirty = true;
        }
    }

    public string? FontSize
    {
        get { return _fontSize; }
        set
        {
            _fontSize = value;
            Dirty = true;
            OnPropertyChanged(FontSizeProperty);
        }
    }

    public string? FontFamily
    {
        get { return _fontFamily; }
        set
        {
            _fontFamily = value;
            Dirty = true;
            OnPropertyChanged(FontFamilyProperty);
        }
    }

    public string? FontStyle
    {
        get { return _fontStyle; }
        set
        {
            _fontStyle = value;
            Dirty = true;
            OnPropertyChanged(FontStyleProperty);
        }
    }

    public string? FontWeight
    {
        get { return _fontWeight; }
        set
        {
            _fontWeight = value;
            Dirty = true;
            OnPropertyChanged(FontWeightProperty);
        }
    }

    public string? UnderLine
    {
        get { return _underLine; }
        set
        {
            _underLine = value;
            Dirty = true;
            OnPropertyChanged(UnderLineProperty);
        }
    }

    public Brush? FontColour
    {
        get { return _fontColour; }
        set
        {
            _fontColour = value;
            Dirty = true;
            OnPropertyChanged(FontColourProperty);
        }
    }

    public Color TextColor
    {
        get { return _textColor; }
        set
        {
            // Returns early on an unchanged colour, so the brush is rebuilt and Dirty is set only
            // when the colour actually changes.
            if(_textColor == value) return;
            _textColor = value;
            // Color.ToString gives a "#AARRGGBB" string, which BrushConverter parses into a brush.
            // Assigning FontColour also sets Dirty and raises its own notification.
            FontColour = (Brush?)new BrushConverter().ConvertFrom(_textColor.ToString());
            Dirty = true;
            OnPropertyChanged(TextColorProperty);
        }
    }

    /// <summary>
    /// From here to FramePaddingY, the setters raise PropertyChanged but leave Dirty untouched.
    /// </summary>
    public bool ShowOutline
    {
        get { return _showOutline; }
        set
        {
            _showOutline = value;
            OnPropertyChanged(ShowOutlineProperty);
        }
    }

    public bool ShowHalo
    {
        get { return _showHalo; }
        set
        {
            _showHalo = value;
            OnPropertyChanged(ShowHaloProperty);
        }
    }

    public Color HaloColor
    {
        get { return _haloColor; }
        set
        {
            _haloColor = value;
            OnPropertyChanged(HaloColorProperty);
        }
    }

    public int HaloSize
    {
        get { return _haloSize; }
        set
        {
            _haloSize = value;
            OnPropertyChanged(HaloSizeProperty);
        }
    }

    public bool ShowFrame
    {
        get { return _showFrame; }
        set
        {
            _showFrame = value;
            OnPropertyChanged(ShowFrameProperty);
        }
    }

    public Color FrameBgColor
    {
        get { return _frameBgColor; }
        set
        {
            _frameBgColor = value;
            OnPropertyChanged(FrameBgColorProperty);
        }
    }

    public Color FrameOutlineColor
    {
        get { return _frameOutlineColor; }
        set
        {
            _frameOutlineColor = value;
            OnPropertyChanged(FrameOutlineColorProperty);
        }
    }

    public int FrameOutlineWidth
    {
        get { return _frameOutlineWidth; }
        set
        {
            _frameOutlineWidth = value;
            OnPropertyChanged(FrameOutlineWidthProperty);
        }
    }

    /// <summary>
    /// Created on first read and reused afterwards. SwitchLabels converts the selected entry with
    /// FromText.
    /// </summary>
    public List<string> FrameOutlineStyles => _frameOutlineStyles ??= new List<string> { "Solid", "Dash", "Dot", "DashDot", "DashDotDot" };

    public string? SelectedFrameOutlineStyle
    {
        get { return _selectedFrameOutlineStyle; }
        set
        {
            _selectedFrameOutlineStyle = value;
            OnPropertyChanged(SelectedFrameOutlineStyleProperty);
        }
    }

    public int FramePaddingX
    {
        get { return _framePaddingX; }
        set
        {
            _framePaddingX = value;
            OnPropertyChanged(FramePaddingXProperty);
        }
    }

    public int FramePaddingY
    {
        get { return _framePaddingY; }
        set
        {
            _framePaddingY = value;
            OnPropertyChanged(FramePaddingYProperty);
        }
    }

    public bool Dirty { get { return _dirty; } private set { _dirty = value; } }

    public ICommand ConvertCommand { get; }
    public ICommand SetTextColorCommand { get; }
    public ICommand BoldCommand { get; }
    public ICommand ItalicCommand { get; }
    public ICommand UnderlineCommand { get; }
    public ICommand SelectColorCommand { get; }

    #endregion

    #region "Utility functions"
    /// <summary>
    /// Applies the tab to the feature layer. Labels are shown only when display is checked and a
    /// field is selected; otherwise display is switched off. UpdateLabels runs in both cases.
    /// </summary>
    public void SwitchLabels()
    {
        if (DisplayLabelsChecked && SelectedLabelField != null)
        {
            _featureLayer!.LabelProperties.Display = true;
            // The label expression is the selected field's raw name.
            _featureLayer!.LabelProperties.Expression = SelectedLabelField.Field.Name;

            // Checked flags are OR-ed onto Regular. For example, Bold and Italic checked gives
            // Bold | Italic.
            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
            if (BoldIsChecked)
                fontStyle |= System.Drawing.FontStyle.Bold;
            if (ItalicIsChecked)
                fontStyle |= System.Drawing.FontStyle.Italic;
            if (UnderlineIsChecked)
                fontStyle |= System.Drawing.FontStyle.Underline;

            // FontSize is a string. A value that does not parse as a number leaves the layer's
            // current font in place.
            if (float.TryParse(FontSize, NumberStyles.Float, CultureInfo.CurrentCulture, out var fontSize))
                _featureLayer!.LabelProperties.LabelFont = new System.Drawing.Font(FontFamily, fontSize, fontStyle);

            // Colour is stored on the layer as an unsigned integer; LoadInfo reverses this with
            // UintToDrawColor.
            _featureLayer.LabelProperties.LabelColor = TextColor.ColorToUInt();
            // The overlap checkbox is the inverse of collision avoidance: allowing overlap turns
            // avoidance off.
            _featureLayer!.LabelProperties.AvoidCollisions = !OverlapChecked;

            _featureLayer!.LabelProperties.HaloVisible = ShowHalo;
            // Halo size and colour are written only while the halo is shown, so hiding it keeps
            // the layer's earlier halo values.
            if (ShowHalo)
            {
                _featureLayer!.LabelProperties.HaloSize = HaloSize;
                _featureLayer!.LabelProperties.HaloColor = HaloColor.ColorToUInt();
            }

            _featureLayer!.LabelProperties.FrameVisible = ShowFrame;
            // The same rule applies to the frame: its colours, width, style and padding are
            // written only while the frame is shown.
            if (ShowFrame)
            {
                _featureLayer!.LabelProperties.FrameBgColor = FrameBgColor.ColorToUInt();
                _featureLayer!.LabelProperties.FrameOutlineColor = FrameOutlineColor.ColorToUInt();
                _featureLayer!.LabelProperties.FrameOutlineWidth = FrameOutlineWidth;
                _featureLayer!.LabelProperties.FrameOutlineStyle = SelectedFrameOutlineStyle!.FromText();
                _featureLayer!.LabelProperties.FramePaddingX = FramePaddingX;
                _featureLayer!.LabelProperties.FramePaddingY = FramePaddingY;
            }
        }
        else
            _featureLayer?.LabelProperties?.Display = false;

        _featureLayer!.UpdateLabels();
    }

    /// <summary>
    /// Returns null when labels are turned off. Otherwise it returns a new LabelStyle for the scene
    /// layer built from the current tab values.
    /// </summary>
    public LabelStyle? GetLabelStyle()
    {
        if (DisplayLabelsChecked == false)
            return null;

        // A size that does not parse as a number keeps the scene layer's current label style.
        if (!float.TryParse(FontSize, NumberStyles.Float, CultureInfo.CurrentCulture, out var fontSize))
            return _sceneLayer?.LabelStyle;

        // The size is rounded to a whole number with banker's rounding. For example, 12.5 gives 12
        // and 13.5 gives 14.
        return new LabelStyle(FontFamily!, Convert.ToInt32(fontSize), BoldIsChecked, ItalicIsChecked, UnderlineIsChecked)
        {
            Color = new StyleColor(TextColor),
            FieldName = SelectedLabelField!.Name
        };
    }
    #endregion

    #region "Helper methods"

    /// <summary>
    /// Sets the defaults first, then overwrites them from whichever layer this instance was built
    /// for. Any exception is logged and leaves the values set before the failure.
    /// </summary>
    private void LoadInfo()
    {
        try
        {
            FontSize = "8";
            FontFamily = "Arial";
            FontStyle = "Normal";
            FontWeight = "Normal";
            UnderLine = string.Empty;

            FontColour = Brushes.Black;
            ItalicIsChecked = false;
            BoldIsChecked = false;
            UnderlineIsChecked = false;

            HaloColor = Colors.AliceBlue;
            HaloSize = 8;
            FrameBgColor = Colors.AliceBlue;
            FrameOutlineColor = Colors.DarkSlateGray;
            SelectedFrameOutlineStyle = "Solid";
            FrameOutlineWidth = 1;
            FramePaddingX = 4;
            FramePaddingY = 0;

            var labelFields = new ObservableCollectionEx<FieldItemViewModel>();

            // The scene branch and the feature branch each fill the same labelFields collection.
            // Each constructor sets only one of the two layer fields.
            if (_sceneLayer != null)
            {
                ShowOutline = false;
                var fields = _sceneLayer.SceneTable.GetFields();
                if (fields != null)
                {
                    for (int i = 0; i < fields.FieldCount; i++)
                    {
                        var field = fields.get_Field(i);
                        labelFields.Add(new FieldItemViewModel(field, i));
                    }

                    LabelFields = labelFields;
                }

                // Provisionally on when the scene layer has a label style. It is then replaced by
                // the style's own Visible flag.
                DisplayLabelsChecked = _sceneLayer.LabelStyle != null;
                if (_sceneLayer.LabelStyle != null)
                {
                    // LabelFields must already be filled here, because GetFieldItemByName searches
                    // it.
                    SelectedLabelField = GetFieldItemByName(_sceneLayer.LabelStyle.FieldName);
                    FontFamily = _sceneLayer.LabelStyle.FontFamily;
                    // Written with the invariant culture; a whole size reads back the same under
                    // the current culture in SwitchLabels and GetLabelStyle.
                    FontSize = _sceneLayer.LabelStyle.FontSize.ToString(CultureInfo.InvariantCulture);
                    BoldIsChecked = _sceneLayer.LabelStyle.Bold;
                    ItalicIsChecked = _sceneLayer.LabelStyle.Italic;
                    UnderlineIsChecked = _sceneLayer.LabelStyle.Underline;
                    TextColor = _sceneLayer.LabelStyle.Color.Color;
                    DisplayLabelsChecked = _sceneLayer.LabelStyle.Visible;
                }
            }

            // The scene-layer path, and a feature layer without a shapefile, stop here.
            if (_featureLayer?.Shapefile == null) return;

            ShowOutline = true;
            for (int i = 0; i < _featureLayer.Shapefile.NumFields; i++)
            {
                var field = _featureLayer.Shapefile.get_Field(i);
                labelFields.Add(new FieldItemViewModel(field, i));
            }

            LabelFields = labelFields;
            // A missing LabelProperties object counts as labels not displayed.
            DisplayLabelsChecked = _featureLayer.LabelProperties?.Display ?? false;

            if (_featureLayer.LabelProperties != null)
            {
                SelectedLabelField = GetFieldItemByName(_featureLayer.LabelProperties.Expression);
                // Stored inverted, to match SwitchLabels.
                OverlapChecked = !_featureLayer.LabelProperties.AvoidCollisions;

                if (_featureLayer.LabelProperties.LabelFont != null)
                {
                    FontFamily = _featureLayer.LabelProperties.LabelFont.Name;
                    // The float size is rounded with banker's rounding before display. For
                    // example, 9.5 shows as "10" and 10.5 shows as "10".
                    FontSize = Convert.ToInt32(_featureLayer.LabelProperties.LabelFont.Size).ToString();
                    BoldIsChecked = _featureLayer.LabelProperties.LabelFont.Bold;
                    ItalicIsChecked = _featureLayer.LabelProperties.LabelFont.Italic;
                    UnderlineIsChecked = _featureLayer.LabelProperties.LabelFont.Underline;
                    // The text colour is read only when a label font exists. Otherwise TextColor
                    // keeps its black default.
                    TextColor = _featureLayer.LabelProperties.LabelColor.UintToDrawColor().ToColor();
                }

                ShowHalo = _featureLayer.LabelProperties.HaloVisible;
                if (ShowHalo == true)
                {
                    HaloColor = _featureLayer.LabelProperties.HaloColor.UintToDrawColor().ToColor();
                    HaloSize = _featureLayer.LabelProperties.HaloSize;
                }

                ShowFrame = _featureLayer.LabelProperties.FrameVisible;
                if (_featureLayer.LabelProperties.FrameVisible == true)
                {
                    FrameBgColor = _featureLayer.LabelProperties.FrameBgColor.UintToDrawColor().ToColor();
                    FrameOutlineColor = _featureLayer.LabelProperties.FrameOutlineColor.UintToDrawColor().ToColor();
                    FrameOutlineWidth = _featureLayer.LabelProperties.FrameOutlineWidth;
                    // A style that ToText cannot convert is logged only, so the padding below is
                    // still loaded.
                    try
                    {
                        SelectedFrameOutlineStyle = _featureLayer.LabelProperties.FrameOutlineStyle.ToText();
                    }
                    catch (System.Exception ex)
                    {
                        Kernel32.DebugLog(ex.ToString());
                    }
                    FramePaddingX = _featureLayer.LabelProperties.FramePaddingX;
                    FramePaddingY = _featureLayer.LabelProperties.FramePaddingY;
                }
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Each field is matched by display name or internal name. A request for "PublicId" also
    /// accepts a field named "IntrasisId". Returns null when nothing matches.
    /// </summary>
    private FieldItemViewModel? GetFieldItemByName(string name)
    {
        string? pid = "PublicId" == name ? "IntrasisId" : null;

        // Within one item the exact name is tested before the alias, but the first item matching
        // either one wins. An earlier "IntrasisId" field can therefore be returned before a later
        // "PublicId" field.
        foreach (var labelField in LabelFields)
        {
            // Items without a Field are skipped for the direct match but can still match the
            // alias.
            if(labelField.Field != null)
            {
                if(labelField.Name == name || labelField.InternalName == name) return labelField;
            }
            if(pid != null)
            {
                if(labelField.Name == pid || labelField.InternalName == pid) return labelField;
            }
        }

        return null;
    }

    /// <summary>
    /// Places all labels of the feature layer and copies each placed label into the map's drawing
    /// labels. Each label's extent is added as a shape to the Label draw layer, with the category
    /// and a shared key. Errors are logged, and the progress dialog is closed in every case.
    /// </summary>
    private  void ConvertAction(object param)
    {
        try
        {
            var labelsDrawingLayerHandle = _featureLayer.MapControl.GetTextDrawingLayerHandle();

            var drawingLabels = _featureLayer.MapControl.Map.get_DrawingLabels(labelsDrawingLayerHandle);
            Kernel32.DebugLog($"ConvertAction() Converting Labels to draw layer# {labelsDrawingLayerHandle}");

            // The draw layers are set up before the Label layer is looked up. If there is none,
            // the method returns, and the finally block still closes the progress dialog.
            _featureLayer.MapControl.SetupDrawLayers();
            if (!_featureLayer.MapControl.GetDrawLayers().TryGetValue(DrawLayerType.Label, out var ftExtLayer))
                return;

            // The count before conversion, used in the closing log line to report how many labels
            // were added.
            var initialLabelsCount = drawingLabels.Count;

            ProgressDialogManager.ShowProgress(this, Strings.ConvertLabelsToGraphics, "0 %", ProgressType.SingleProgressBar);
            IPlacedLabels placedLabels = _featureLayer.Map.PlaceAllMapLabels(_featureLayer.LayerHandle);
            Kernel32.DebugLog($"ConvertAction() initialLabelsCount: {initialLabelsCount} placedLabels.NumIndex {placedLabels.NumIndex}");

            // Only labels that PlaceAllMapLabels actually placed are converted. Their indexes
            // refer to the shapefile's label list.
            int[] indexes = placedLabels.GetIndexes();

            IShapefile shapefile = _featureLayer.Shapefile;
            drawingLabels.Key = nameof(ConvertAction);

            // The progress step is about one twentieth of the label count, with a minimum of 1.
            // For example, 200 labels give a step of 10, and 5 labels give 1.
            int perIndex = Math.Max(1, shapefile.Labels.Count / 20);

            var inversePixelPerprojectionX = _featureLayer.MapControl.GetInversePixelPerProjectionX();
            foreach (var index in indexes)
            {
                // Part 0 of the label at that index.
                var label = shapefile.Labels.get_Label(index, 0);
                var textSymbol = label.GetTextSymbol(shapefile.Labels);
                var drawingLabel = drawingLabels.SetSymbol(textSymbol);
                // The key is the drawing-label count read right after SetSymbol. The same key is
                // written to the extent shape, which links the drawn text to its shape.
                string key = $"{drawingLabels.Count}";
                drawingLabel.Key = key;
                var shape = label.get_MapExtents(inversePixelPerprojectionX).ToShape();
                int shapeIdx = ftExtLayer.Shapefile.EditAddShape(shape);
                ftExtLayer.Shapefile.EditCellValue(Zentafen.Map.Map.WpfMapControl.IdxCatId, shapeIdx, label.Category);
                ftExtLayer.Shapefile.EditCellValue(Zentafen.Map.Map.WpfMapControl.IdxKey, shapeIdx, key);
                // The test uses the label index, not a loop counter, so the update points follow
                // the indexes that were placed.
                if (index % perIndex == 0)
                {
                    // For example, index 50 of 200 labels shows 25 %.
                    var percent = index / (double)shapefile.Labels.Count * 100;
                    ProgressDialogManager.UpdateProgress(percent, $"{percent:0} %");
                }
            }
            ftExtLayer.Shapefile.Key = "Converted";

            Kernel32.DebugLog($"ConvertAction() ftExtLayer.NumShapes: {ftExtLayer.NumShapes}");
            // Turns normal labelling off in the tab, because the labels now exist as graphics.
            // This also marks the tab dirty.
            DisplayLabelsChecked = false;
            // Label tracking is started only when the map control's DataContext is the GIS map
            // view model.
            if (_featureLayer.MapControl.DataContext is IntrasisApp.ProjectWindow.ViewModels.GISViewMapViewModel gisViewModel)
            {
                gisViewModel.TrackLabels();
            }

            Kernel32.DebugLog($"ConvertAction() created {drawingLabels.Count - initialLabelsCount} Labels in Layer: {_featureLayer.Name} and ftExtLayer.NumShapes: {ftExtLayer.NumShapes}");
            _featureLayer.MapControl.Refresh();
        }
        catch (System.Exception e)
        {
            Kernel32.DebugLog(e.ToString());
        }
        finally
        {
            ProgressDialogManager.CloseProgress();
        }
    }

    private void OnSetTextColor(object param)
        {
            // A transparent colour opens the picker on black. The new colour is applied only when
            // the dialog returns true.
            var colorPicker = new ColorPickerViewModel(TextColor == Colors.Transparent ? Colors.Black : TextColor, Strings.SelectColor, false);
            DialogService.Instance.ShowDialog<ColorPickerDialog>(this, colorPicker);
            if (colorPicker.DialogResult == true)
            {
                TextColor = colorPicker.SelectedColor;
            }
        }

    /// <summary>
    /// The parameter names which colour to edit: "Halo", "FrameBgColor" or "FrameOutlineColor". A
    /// non-string parameter does nothing.
    /// </summary>
    private void SelectColorAction(object param)
    {
        if (param is not string)
            return;

        // For any other string the picker opens on default(Color), and the first switch leaves the
        // chosen colour unused by the second switch.
        Color color = default;
        switch (param as string)
        {
            case "Halo":
                color = HaloColor;
                break;
            case nameof(FrameBgColor):
                color = FrameBgColor;
                break;
            case nameof(FrameOutlineColor):
                color = FrameOutlineColor;
                break;
        }

        var colorPicker = new ColorPickerViewModel(color, Strings.SelectColor, false);
        DialogService.Instance.ShowDialog<ColorPickerDialog>(this, colorPicker);
        if (colorPicker.DialogResult != true)
            return;

        switch (param as string)
        {
            case "Halo":
                HaloColor = colorPicker.SelectedColor;
                break;
            case nameof(FrameBgColor):
                FrameBgColor = colorPicker.SelectedColor;
                break;
            case nameof(FrameOutlineColor):
                FrameOutlineColor = colorPicker.SelectedColor;
                break;
        }
    }

    /// <summary>
    /// Changes only the FontWeight display string, based on BoldIsChecked at call time.
    /// SwitchLabels and GetLabelStyle read BoldIsChecked itself.
    /// </summary>
    private void BoldAction(object p)
    {
        FontWeight = !BoldIsChecked ? "Bold" : "Normal";
    }

    /// <summary>
    /// As with bold: only FontStyle changes here, and ItalicIsChecked is what gets applied.
    /// </summary>
    private void ItalicAction(object p)
    {
        FontStyle = !ItalicIsChecked ? "Italic" : "Normal";
    }

    /// <summary>
    /// As with bold: only the UnderLine string changes, and UnderlineIsChecked is what gets
    /// applied.
    /// </summary>
    private void UnderlineAction(object p)
    {
        UnderLine = !UnderlineIsChecked ? "UnderLine" : string.Empty;
    }
    #endregion

    /// <summary>
    /// Enables conversion only while labels are displayed and the shapefile has at least one label.
    /// </summary>
    private bool CanModifyLabels(object a)
    {
        if (DisplayLabelsChecked == false) return false;

        // A missing feature layer or shapefile counts as zero labels, so the method returns false.
        return (_featureLayer?.Shapefile?.Labels.Count ?? 0) > 0;
    }
}
