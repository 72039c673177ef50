/*
 * Edits how a raster layer's image is drawn and writes the choices back to that image. Init copies
 * the image's render mode, band mapping, per-band ranges, colour scheme and effect values into
 * bindable properties, and Apply writes them back when OK or Apply runs. The selected render mode
 * drives several visibility flags and, through UpdateActiveColorScheme and SetColorScheme, which
 * colour ranges are listed. Effect values are scaled up by 20, 100 or 255 on the way in and
 * divided by the same factor in Apply. Other commands fill band ranges from band statistics or
 * from RasterMinMaxDialog, or build a new classified colour scheme.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Common.Interfaces;
using Zentafen.LibSymbol.Entities;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using MapWinGIS;

namespace Zentafen.UIComponents.Dialogs.Raster.ViewModels;

/// <summary>
/// Every setter raises OnPropertyChanged from BaseDialogViewModel, and the OK and Cancel actions
/// set its DialogResult.
/// </summary>
public class RasterRenderingDialogViewModel : BaseDialogViewModel
{
    /// <summary>
    /// The layer whose Image Init reads and Apply writes; it is assigned only in Init.
    /// </summary>
    private IRasterLayer _rasterLayer;

    /// <summary>
    /// Width passed to each ColorRampItemViewModel when ColorRamps builds its list.
    /// </summary>
    private const int ColorRampWidth = 120;

    /// <summary>
    /// Message that IsValid writes when RGB mode has no band mapped to any colour channel.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _settingError;

    /// <summary>
    /// Held scheme; the ColorScheme getter stamps the current gradient model and hillshade choice
    /// onto it on every read.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RasterColorScheme _colorScheme;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<EnumViewModel> _renderModes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EnumViewModel _selectedRenderMode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<ColorRangeItem> _colorRanges;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorRangeItem _selectedColorRange;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showGradient;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showColorRanges;

    /// <summary>
    /// Range for the single selected band; it is reset to 0..255 whenever SelectedBand changes, and
    /// Apply passes it to SetBandMinMax.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _minimum;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _maximum;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _useCustomMinMax;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BandViewModel _selectedBandRed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BandViewModel _selectedBandGreen;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BandViewModel _selectedBandBlue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BandViewModel _selectedBandAlpha;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BandViewModel _selectedBand;

    /// <summary>
    /// Init sets these to 0 and 255.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _minValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _maxValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _useHistogram;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _reverse;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _alphaRendering;

    /// <summary>
    /// 1 when the mode is RGB and 0 for every other mode, derived in the SelectedRenderModeEnum
    /// setter.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _selectedRenderModeIndex;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _useSingleBandRenderMode;

    /// <summary>
    /// Per-channel ranges are kept even while no band is mapped; the public getters hide them as
    /// NaN until a band is selected again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _redMin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _redMax;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _greenMin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _greenMax;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _blueMin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _blueMax;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showColorScheme;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<EnumViewModel> _rasterClassification;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EnumViewModel _selectedRasterClassificationEnum;

    /// <summary>
    /// Number of classes GenerateAction asks for, unless equal intervals reuse the current range
    /// count.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _breakCount;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _breakCountEnabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<ColorRampItemViewModel> _colorRamps;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorRampItemViewModel _selectedColorRamp;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _gradient;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _reverseColorScheme;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<EnumViewModel> _gridGradients;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EnumViewModel _selectedGridGradientEnum;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _hillShade;

    /// <summary>
    /// Brightness, contrast, gamma and saturation are held at 20 times the image value, so an image
    /// contrast of 1 shows as 20.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _brightness;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _contrast;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _gamma;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _saturation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _hue;

    /// <summary>
    /// Held as the image's TransparencyPercent times 255; a value of 0.4 shows as 102, and Apply
    /// divides by 255 again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _transparency;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _colorize;

    /// <summary>
    /// Held as the image intensity times 100, so 0.5 shows as 50.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _colorizeIntensity;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _useTransparencyColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _transparencyColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _colorizeColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _greyscale;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<EnumViewModel> _interpolationModes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EnumViewModel _selectedUpsampling;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EnumViewModel _selectedDownsampling;

    /// <summary>
    /// Init runs before the commands are built, so its property setters raise change notifications
    /// while those commands are still null.
    /// </summary>
    public RasterRenderingDialogViewModel(IRasterLayer rasterLayer)
    {
        // Gives ColorRanges a list before Init runs; Init replaces it when the image has a colour
        // table or when the chosen mode refreshes the ranges.
        _colorRanges = [];
        Init(rasterLayer);

        AllDefaultsCommand = new RelayCommand(AllDefaultsAction);
        AllCustomCommand = new RelayCommand(AllCustomAction);

        DefaultMappingCommand = new RelayCommand(DefaultMappingAction);
        ClearMappingCommand = new RelayCommand(ClearMappingAction);

        DefaultCommand = new RelayCommand(DefaultAction);
        CustomCommand = new RelayCommand(CustomAction);

        GenerateCommand = new RelayCommand(GenerateAction);

        // OK and Apply are enabled only while IsValid holds, and each CanExecute query can also
        // write SettingError when RGB mode has no band mapped to any colour channel.
        OkCommand = new RelayCommand(OkAction, _ => IsValid());
        ApplyCommand = new RelayCommand(ApplyAction, _ => IsValid());
        CancelCommand = new RelayCommand(CancelAction);
    }

    /// <summary>
    /// Property names exposed through nameof, so every OnPropertyChanged call follows a rename of
    /// its property.
    /// </summary>
    public static string SettingErrorProperty => nameof(SettingError);

    public static string RenderModesProperty => nameof(RenderModes);
    public static string SelectedRenderModeEnumProperty => nameof(SelectedRenderModeEnum);
    public static string SelectedRenderModeIndexProperty => nameof(SelectedRenderModeIndex);
    public static string UseSingleBandRenderModeProperty => nameof(UseSingleBandRenderMode);
    public static string ColorRangesProperty => nameof(ColorRanges);
    public static string SelectedColorRangeProperty => nameof(SelectedColorRange);
    public static string ShowGradientProperty => nameof(ShowGradient);
    public static string ShowColorRangesProperty => nameof(ShowColorRanges);
    public static string MinimumProperty => nameof(Minimum);
    public static string MaximumProperty => nameof(Maximum);
    public static string UseCustomMinMaxProperty => nameof(UseCustomMinMax);
    public static string SelectedBandRedProperty => nameof(SelectedBandRed);
    public static string SelectedBandGreenProperty => nameof(SelectedBandGreen);
    public static string SelectedBandBlueProperty => nameof(SelectedBandBlue);
    public static string SelectedBandAlphaProperty => nameof(SelectedBandAlpha);
    public static string HaveSelectedBandRedProperty => nameof(HaveSelectedBandRed);
    public static string HaveSelectedBandGreenProperty => nameof(HaveSelectedBandGreen);
    public static string HaveSelectedBandBlueProperty => nameof(HaveSelectedBandBlue);
    public static string SelectedBandProperty => nameof(SelectedBand);
    public static string MinValueProperty => nameof(MinValue);
    public static string MaxValueProperty => nameof(MaxValue);
    public static string UseHistogramProperty => nameof(UseHistogram);
    public static string ReverseProperty => nameof(Reverse);
    public static string AlphaRenderingProperty => nameof(AlphaRendering);
    public static string RedMinProperty => nameof(RedMin);
    public static string RedMaxProperty => nameof(RedMax);
    public static string GreenMinProperty => nameof(GreenMin);
    public static string GreenMaxProperty => nameof(GreenMax);
    public static string BlueMinProperty => nameof(BlueMin);
    public static string BlueMaxProperty => nameof(BlueMax);
    public static string ShowColorSchemeProperty => nameof(ShowColorScheme);
    public static string SelectedRasterClassificationEnumProperty => nameof(SelectedRasterClassificationEnum);
    public static string BreakCountProperty => nameof(BreakCount);
    public static string BreakCountEnabledProperty => nameof(BreakCountEnabled);
    public static string SelectedColorRampProperty => nameof(SelectedColorRamp);
    public static string GradientProperty => nameof(Gradient);
    public static string ReverseColorSchemeProperty => nameof(ReverseColorScheme);
    public static string SelectedGridGradientEnumProperty => nameof(SelectedGridGradientEnum);
    public static string SelectedGridGradientProperty => nameof(SelectedGridGradient);
    public static string HillShadeProperty => nameof(HillShade);
    public static string BrightnessProperty => nameof(Brightness);
    public static string ContrastProperty => nameof(Contrast);
    public static string GammaProperty => nameof(Gamma);
    public static string SaturationProperty => nameof(Saturation);
    public static string HueProperty => nameof(Hue);
    public static string TransparencyProperty => nameof(Transparency);
    public static string ColorizeProperty => nameof(Colorize);
    public static string ColorizeIntensityProperty => nameof(ColorizeIntensity);
    public static string UseTransparencyColorProperty => nameof(UseTransparencyColor);
    public static string TransparencyColorProperty => nameof(TransparencyColor);
    public static string ColorizeColorProperty => nameof(ColorizeColor);
    public static string GreyscaleProperty => nameof(Greyscale);
    public static string SelectedUpsamplingProperty => nameof(SelectedUpsampling);
    public static string SelectedDownsamplingProperty => nameof(SelectedDownsampling);


    public string SettingError
    {
        get => _settingError;
        set
        {
            _settingError = value;
            OnPropertyChanged(SettingErrorProperty);
        }
    }

    public RasterColorScheme ColorScheme
    {
        // Reading the scheme also applies the selected gradient model and the hillshade choice to
        // it, so Apply always pushes the current choices. A null scheme is returned unchanged.
        get
        {
            if (_colorScheme != null)
            {
                _colorScheme.ApplyGradientModel(SelectedGridGradient);
                _colorScheme.ApplyColoringType(HillShade ? GridColoringType.Hillshade : GridColoringType.Gradient);
            }
            return _colorScheme;
        }
        // Refreshes ShowGradient and ColorRanges from the new scheme before storing it. The value
        // must be non-null because GetInternal is called on it.
        set
        {
            SetColorScheme(value.GetInternal());
            _colorScheme = value;
        }
    }

    public List<EnumViewModel> RenderModes
    {
        get => _renderModes;
        set
        {
            _renderModes = value;
            OnPropertyChanged(RenderModesProperty);
        }
    }

    public EnumViewModel SelectedRenderModeEnum
    {
        get => _selectedRenderMode;
        // Derives the mode flags from the new choice. RGB gives index 1 with single-band and
        // colour-scheme views off, and the colour-scheme mode gives index 0 with ShowColorScheme
        // on. The listed ranges are then refreshed for that mode.
        set
        {
            _selectedRenderMode = value;
            OnPropertyChanged(SelectedRenderModeEnumProperty);
            SelectedRenderModeIndex = SelectedRenderMode == tkRasterRendering.rrRGB ? 1 : 0;
            UseSingleBandRenderMode = SelectedRenderMode == tkRasterRendering.rrSingleBand;
            ShowColorScheme = SelectedRenderMode == tkRasterRendering.rrColorScheme;

            UpdateActiveColorScheme();
        }
    }

    public tkRasterRendering SelectedRenderMode
    {
        // Falls back to rrAuto when nothing is selected or the selected value is not a
        // tkRasterRendering.
        get => SelectedRenderModeEnum?.Value is tkRasterRendering tm ? tm : tkRasterRendering.rrAuto;
        // Looks the mode up in RenderModes, so RenderModes must already be filled. A mode that is
        // not offered, such as RGB on a one-band image, leaves no selection, and the getter then
        // reads rrAuto.
        set => SelectedRenderModeEnum = RenderModes.FirstOrDefault(rm => (tkRasterRendering)rm.Value == value);
    }

    /// <summary>
    /// Picks the scheme whose breaks are listed for the current mode. rrAuto and any other mode not
    /// handled here leave the ranges as they were.
    /// </summary>
    private void UpdateActiveColorScheme()
    {
        switch (SelectedRenderMode)
        {
            // Single-band and RGB modes show no ranges. SetColorScheme(null) turns ShowGradient
            // off and nulls ColorRanges, which turns ShowColorRanges off.
            case tkRasterRendering.rrSingleBand:
            case tkRasterRendering.rrRGB:
                SetColorScheme(null);
                break;
            // Loads the image's custom scheme and defaults the classification and ramp only when
            // none is chosen yet. During Init this sets EqualIntervals, which Init then overrides
            // with EqualCount.
            case tkRasterRendering.rrColorScheme:
                SetColorScheme(_rasterLayer.Image.CustomColorScheme);
                // The Enum property is tested because the derived SelectedRasterClassification
                // never reads as null.
                if (SelectedRasterClassificationEnum == null)
                {
                    SelectedRasterClassification = RasterClassifications.EqualIntervals;
                }
                if (SelectedColorRamp == null)
                {
                    SelectedColorRamp = ColorRamps.First();
                }
                break;

            // Lists the breaks of band 1's colour table.
            case tkRasterRendering.rrBuiltInColorTable:
                var colorScheme = _rasterLayer.Image.get_Band(1).ColorTable;
                SetColorScheme(colorScheme);
                break;
        }
    }

    /// <summary>
    /// Sets only the gradient flag and the listed ranges; _colorScheme is left untouched. A
    /// separate wrapper is built just to read the colouring type and the gradient flag.
    /// </summary>
    private void SetColorScheme(GridColorScheme colorScheme)
    {
        var scheme = colorScheme != null ? new RasterColorScheme(colorScheme) : null;
        var coloringType = scheme?.ColoringType;
        var gradientWithinCategory = scheme?.ColorGradientWithinCategory ?? false;

        // The gradient option is shown only for non-random colouring that has a gradient within
        // each category.
        ShowGradient = scheme != null && coloringType != GridColoringType.Random && gradientWithinCategory;
        // A null scheme gives null ranges rather than an empty list.
        ColorRanges = colorScheme != null
            ? BuildBreakList(colorScheme)
            : null;
    }

    public int SelectedRenderModeIndex
    {
        get => _selectedRenderModeIndex;
        set
        {
            _selectedRenderModeIndex = value;
            OnPropertyChanged(SelectedRenderModeIndexProperty);
        }
    }

    public bool UseSingleBandRenderMode
    {
        get => _useSingleBandRenderMode;
        set
        {
            _useSingleBandRenderMode = value;
            OnPropertyChanged(UseSingleBandRenderModeProperty);
        }
    }

    public List<ColorRangeItem> ColorRanges
    {
        get => _colorRanges;
        set
        {
            _colorRanges = value;
            OnPropertyChanged(ColorRangesProperty);
            // Shown only for a non-empty list; null and empty both give false.
            ShowColorRanges = _colorRanges?.Any() == true;
        }
    }

    public ColorRangeItem SelectedColorRange
    {
        get => _selectedColorRange;
        set
        {
            _selectedColorRange = value;
            OnPropertyChanged(SelectedColorRangeProperty);
        }
    }

    public bool ShowGradient
    {
        get => _showGradient;
        set
        {
            _showGradient = value;
            OnPropertyChanged(ShowGradientProperty);
        }
    }

    public bool ShowColorRanges
    {
        get => _showColorRanges;
        set
        {
            _showColorRanges = value;
            OnPropertyChanged(ShowColorRangesProperty);
        }
    }

    public double Minimum
    {
        get => _minimum;
        set
        {
            _minimum = value;
            OnPropertyChanged(MinimumProperty);
        }
    }

    public double Maximum
    {
        get => _maximum;
        set
        {
            _maximum = value;
            OnPropertyChanged(MaximumProperty);
        }
    }

    public bool UseCustomMinMax
    {
        get => _useCustomMinMax;
        set
        {
            _useCustomMinMax = value;
            OnPropertyChanged(UseCustomMinMaxProperty);
        }
    }
    public List<BandViewModel> RgbBands { get; private set; }
    public List<BandViewModel> Bands { get; private set; }
    public BandViewModel SelectedBandRed
    {
        get => _selectedBandRed;
        // HaveSelectedBandRed, RedMin and RedMax all depend on this selection, so their change
        // events are raised with it. Green and blue follow the same pattern.
        set
        {
            _selectedBandRed = value;
            OnPropertyChanged(SelectedBandRedProperty);
            OnPropertyChanged(HaveSelectedBandRedProperty);
            OnPropertyChanged(RedMinProperty);
            OnPropertyChanged(RedMaxProperty);
        }
    }

    public BandViewModel SelectedBandGreen
    {
        get => _selectedBandGreen;
        set
        {
            _selectedBandGreen = value;
            OnPropertyChanged(SelectedBandGreenProperty);
            OnPropertyChanged(HaveSelectedBandGreenProperty);
            OnPropertyChanged(GreenMinProperty);
            OnPropertyChanged(GreenMaxProperty);
        }
    }

    public BandViewModel SelectedBandBlue
    {
        get => _selectedBandBlue;
        set
        {
            _selectedBandBlue = value;
            OnPropertyChanged(SelectedBandBlueProperty);
            OnPropertyChanged(HaveSelectedBandBlueProperty);
            OnPropertyChanged(BlueMinProperty);
            OnPropertyChanged(BlueMaxProperty);
        }
    }

    public BandViewModel SelectedBandAlpha
    {
        get => _selectedBandAlpha;
        set
        {
            _selectedBandAlpha = value;
            OnPropertyChanged(SelectedBandAlphaProperty);
        }
    }

    /// <summary>
    /// False both for no selection and for the placeholder entry with index 0, which carries no
    /// band.
    /// </summary>
    public bool HaveSelectedBandRed => SelectedBandRed?.Band != null;
    public bool HaveSelectedBandGreen => SelectedBandGreen?.Band != null;
    public bool HaveSelectedBandBlue => SelectedBandBlue?.Band != null;

    public BandViewModel SelectedBand
    {
        get => _selectedBand;
        // Every change of band discards the range the user entered and starts again at 0..255.
        set
        {
            _selectedBand = value;
            OnPropertyChanged(SelectedBandProperty);
            Minimum = 0;
            Maximum = 255;
        }
    }

    public double MinValue
    {
        get => _minValue;
        set
        {
            _minValue = value;
            OnPropertyChanged(MinValueProperty);
        }
    }

    public double MaxValue
    {
        get => _maxValue;
        set
        {
            _maxValue = value;
            OnPropertyChanged(MaxValueProperty);
        }
    }

    public ICommand AllDefaultsCommand { get; }
    public ICommand AllCustomCommand { get; }
    public ICommand DefaultMappingCommand { get; }
    public ICommand ClearMappingCommand { get; }

    public bool UseHistogram
    {
        get => _useHistogram;
        set
        {
            _useHistogram = value;
            OnPropertyChanged(UseHistogramProperty);
        }
    }

    public bool Reverse
    {
        get => _reverse;
        set
        {
            _reverse = value;
            OnPropertyChanged(ReverseProperty);
        }
    }

    public bool AlphaRendering
    {
        get => _alphaRendering;
        set
        {
            _alphaRendering = value;
            OnPropertyChanged(AlphaRenderingProperty);
        }
    }

    public double RedMin
    {
        // Reads NaN while no red band is mapped, so no stale number is shown; the stored value
        // comes back once a band is selected.
        get => HaveSelectedBandRed ? _redMin : double.NaN;
        set
        {
            _redMin = value;
            OnPropertyChanged(RedMinProperty);
        }
    }

    public double RedMax
    {
        get => HaveSelectedBandRed ? _redMax : double.NaN;
        set
        {
            _redMax = value;
            OnPropertyChanged(RedMaxProperty);
        }
    }

    public double GreenMin
    {
        get => HaveSelectedBandGreen ? _greenMin : double.NaN;
        set
        {
            _greenMin = value;
            OnPropertyChanged(GreenMinProperty);
        }
    }

    public double GreenMax
    {
        get => HaveSelectedBandGreen ? _greenMax : double.NaN;
        set
        {
            _greenMax = value;
            OnPropertyChanged(GreenMaxProperty);
        }
    }

    public double BlueMin
    {
        get => HaveSelectedBandBlue ? _blueMin : double.NaN;
        set
        {
            _blueMin = value;
            OnPropertyChanged(BlueMinProperty);
        }
    }

    public double BlueMax
    {
        get => HaveSelectedBandBlue ? _blueMax : double.NaN;
        set
        {
            _blueMax = value;
            OnPropertyChanged(BlueMaxProperty);
        }
    }

    public ICommand DefaultCommand { get; }
    public ICommand CustomCommand { get; }

    public bool ShowColorScheme
    {
        get => _showColorScheme;
        set
        {
            _showColorScheme = value;
            OnPropertyChanged(ShowColorSchemeProperty);
        }
    }
    /// <summary>
    /// Built once on first read; the same list is reused afterwards.
    /// </summary>
    public List<EnumViewModel> RasterClassification => _rasterClassification ??=
    [
        new EnumViewModel(Strings.EqualIntervals, RasterClassifications.EqualIntervals),
        new EnumViewModel(Strings.EqualCount, RasterClassifications.EqualCount),
        new EnumViewModel(Strings.UniqueValues, RasterClassifications.UniqueValues)
    ];

    public EnumViewModel SelectedRasterClassificationEnum
    {
        get => _selectedRasterClassificationEnum;
        set
        {
            _selectedRasterClassificationEnum = value;
            OnPropertyChanged(SelectedRasterClassificationEnumProperty);
            // The break count can be edited only for equal-count classification.
            BreakCountEnabled = SelectedRasterClassification == RasterClassifications.EqualCount;
        }
    }

    public RasterClassifications SelectedRasterClassification
    {
        // Falls back to EqualCount when nothing is selected.
        get => SelectedRasterClassificationEnum?.Value is RasterClassifications tm ? tm : RasterClassifications.EqualCount;
        // Matches against the RasterClassification list, whose items all hold
        // RasterClassifications values, so the cast holds.
        set => SelectedRasterClassificationEnum = RasterClassification.FirstOrDefault(rm => (RasterClassifications)rm.Value == value);
    }

    public int BreakCount
    {
        get => _breakCount;
        set
        {
            _breakCount = value;
            OnPropertyChanged(BreakCountProperty);
        }
    }

    public bool BreakCountEnabled
    {
        get => _breakCountEnabled;
        set
        {
            _breakCountEnabled = value;
            OnPropertyChanged(BreakCountEnabledProperty);
        }
    }

    public List<ColorRampItemViewModel> ColorRamps
    {
        get
        {
            // Enumerates the stored ramps once and caches the result. Items are numbered from 0 in
            // enumeration order and carry the ramp's name and ColorRampWidth.
            if (_colorRamps == null)
            {
                var colorRamps = new StoredColorRamps();
                _colorRamps = [];
                int i = 0;
                foreach (IColorRamp c in colorRamps)
                {
                    var crItem = new ColorRampItemViewModel(i++, c, c.Name, ColorRampWidth);
                    _colorRamps.Add(crItem);
                }
            }

            return _colorRamps;
        }
    }

    public ColorRampItemViewModel SelectedColorRamp
    {
        get => _selectedColorRamp;
        set
        {
            _selectedColorRamp = value;
            OnPropertyChanged(SelectedColorRampProperty);
        }
    }

    public bool Gradient
    {
        get => _gradient;
        set
        {
            _gradient = value;
            OnPropertyChanged(GradientProperty);
        }
    }

    public bool ReverseColorScheme
    {
        get => _reverseColorScheme;
        set
        {
            _reverseColorScheme = value;
            OnPropertyChanged(ReverseColorSchemeProperty);
        }
    }

    /// <summary>
    /// Built once on first read; the labels are shown exactly as written here.
    /// </summary>
    public List<EnumViewModel> GridGradients => _gridGradients ??=
    [
        new EnumViewModel("Logorithmic", GridGradientModel.Logorithmic),
        new EnumViewModel("Linear", GridGradientModel.Linear),
        new EnumViewModel("Exponential", GridGradientModel.Exponential)
    ];

    public EnumViewModel SelectedGridGradientEnum
    {
        get => _selectedGridGradientEnum;
        set
        {
            _selectedGridGradientEnum = value;
            OnPropertyChanged(SelectedGridGradientEnumProperty);
        }
    }

    public GridGradientModel SelectedGridGradient
    {
        // Falls back to Logorithmic when nothing is selected.
        get => SelectedGridGradientEnum?.Value is GridGradientModel tm ? tm : GridGradientModel.Logorithmic;
        set => SelectedGridGradientEnum = GridGradients.FirstOrDefault(rm => (GridGradientModel)rm.Value == value);
    }

    public bool HillShade
    {
        get => _hillShade;
        set
        {
            _hillShade = value;
            OnPropertyChanged(HillShadeProperty);
        }
    }

    public ICommand GenerateCommand { get; }

    public float Brightness
    {
        get => _brightness;
        set
        {
            _brightness = value;
            OnPropertyChanged(BrightnessProperty);
        }
    }

    public float Contrast
    {
        get => _contrast;
        set
        {
            _contrast = value;
            OnPropertyChanged(ContrastProperty);
        }
    }

    public float Gamma
    {
        get => _gamma;
        set
        {
            _gamma = value;
            OnPropertyChanged(GammaProperty);
        }
    }

    public float Saturation
    {
        get => _saturation;
        set
        {
            _saturation = value;
            OnPropertyChanged(SaturationProperty);
        }
    }

    public float Hue
    {
        get => _hue;
        set
        {
            _hue = value;
            OnPropertyChanged(HueProperty);
        }
    }

    public float Transparency
    {
        get => _transparency;
        set
        {
            _transparency = value;
            OnPropertyChanged(TransparencyProperty);
        }
    }

    public bool Colorize
    {
        get => _colorize;
        set
        {
            _colorize = value;
            OnPropertyChanged(ColorizeProperty);
        }
    }

    public float ColorizeIntensity
    {
        get => _colorizeIntensity;
        set
        {
            _colorizeIntensity = value;
            OnPropertyChanged(ColorizeIntensityProperty);
        }
    }

    public bool UseTransparencyColor
    {
        get => _useTransparencyColor;
        set
        {
            _useTransparencyColor = value;
            OnPropertyChanged(UseTransparencyColorProperty);
        }
    }

    public Color TransparencyColor
    {
        get => _transparencyColor;
        set
        {
            _transparencyColor = value;
            OnPropertyChanged(TransparencyColorProperty);
        }
    }

    public Color ColorizeColor
    {
        get => _colorizeColor;
        set
        {
            _colorizeColor = value;
            OnPropertyChanged(ColorizeColorProperty);
        }
    }

    public bool Greyscale
    {
        get => _greyscale;
        set
        {
            _greyscale = value;
            OnPropertyChanged(GreyscaleProperty);
        }
    }

    /// <summary>
    /// Assigned in Init rather than in the constructor, so each Init call replaces it.
    /// </summary>
    public ICommand SetDefaultsCommand { get; private set; }
    /// <summary>
    /// Built once on first read. Init selects the entries whose values equal the image's current
    /// upsampling and downsampling modes.
    /// </summary>
    public List<EnumViewModel> InterpolationModes => _interpolationModes ??=
    [
        new EnumViewModel("Bilinear", tkInterpolationMode.imBilinear),
        new EnumViewModel("Bicubic", tkInterpolationMode.imBicubic),
        new EnumViewModel("None", tkInterpolationMode.imNone),
        new EnumViewModel("High quality Bilinear", tkInterpolationMode.imHighQualityBilinear),
        new EnumViewModel("High quality Bicubic", tkInterpolationMode.imHighQualityBicubic)
    ];

    public EnumViewModel SelectedUpsampling
    {
        get => _selectedUpsampling;
        set
        {
            _selectedUpsampling = value;
            OnPropertyChanged(SelectedUpsamplingProperty);
        }
    }

    public EnumViewModel SelectedDownsampling
    {
        get => _selectedDownsampling;
        set
        {
            _selectedDownsampling = value;
            OnPropertyChanged(SelectedDownsamplingProperty);
        }
    }

    public ICommand ApplyCommand { get; }
    public ICommand OkCommand { get; }
    public ICommand CancelCommand { get; }

    /// <summary>
    /// Single-band mode needs a selected band, and RGB mode needs at least one real colour band.
    /// Every other mode is valid.
    /// </summary>
    public bool IsValid()
    {
        switch (SelectedRenderMode)
        {
            case tkRasterRendering.rrSingleBand:
                return SelectedBand != null;
            case tkRasterRendering.rrRGB:
                if (!HasRgbMapping())
                {
                    SettingError = "No RGB mapping is specified. Please select at least one of R, G, B bands.";
                    return false;
                }
                break;
        }
        return true;
    }

    private bool HasRgbMapping()
    {
        // Index 0 is the "none" placeholder, so only real bands count. A null selection compares
        // as false, so red unmapped with green at index 2 still returns true.
        return SelectedBandRed?.Index > 0
            || SelectedBandGreen?.Index > 0
            || SelectedBandBlue?.Index > 0;
    }

    /// <summary>
    /// The order matters here. RenderModes must be filled before SelectedRenderMode is set, and the
    /// classification set after the mode overrides the default that UpdateActiveColorScheme picks.
    /// </summary>
    public void Init(IRasterLayer rasterLayer)
    {
        _rasterLayer = rasterLayer;
        var image = rasterLayer.Image;

        var renderModes = new List<EnumViewModel>();
        renderModes.Add(new EnumViewModel("Single band greyscale", tkRasterRendering.rrSingleBand));
        // Goes through the ColorScheme setter, which also sets ShowGradient and ColorRanges from
        // the image's active scheme.
        ColorScheme = new RasterColorScheme(image.ActiveColorScheme);

        RgbBands = [];

        // RGB is offered only for images with more than one band. RgbBands starts with a
        // placeholder at index 0 with no band, followed by bands 1..NoBands.
        if (image.NoBands > 1)
        {
            renderModes.Add(new EnumViewModel("RGB", tkRasterRendering.rrRGB));

            RgbBands.Add(new BandViewModel(0, null));

            for (int i = 1; i <= image.NoBands; i++)
            {
                var band = image.get_Band(i);
                RgbBands.Add(new BandViewModel(i, band));
            }
            // When the image's band index matches no entry, the channel falls back to the
            // placeholder.
            SelectedBandRed = RgbBands.FirstOrDefault(b => b.Index == image.RedBandIndex)
                ?? RgbBands.FirstOrDefault(b => b.Index == 0);
            SelectedBandGreen = RgbBands.FirstOrDefault(b => b.Index == image.GreenBandIndex)
                ?? RgbBands.FirstOrDefault(b => b.Index == 0);
            SelectedBandBlue = RgbBands.FirstOrDefault(b => b.Index == image.BlueBandIndex)
                ?? RgbBands.FirstOrDefault(b => b.Index == 0);
            SelectedBandAlpha = RgbBands.FirstOrDefault(b => b.Index == image.AlphaBandIndex)
                ?? RgbBands.FirstOrDefault(b => b.Index == 0);

            // Ranges are read with the image's own band indexes, whichever entries were matched
            // above.
            RedMin = image.get_BandMinimum(image.RedBandIndex);
            RedMax = image.get_BandMaximum(image.RedBandIndex);
            GreenMin = image.get_BandMinimum(image.GreenBandIndex);
            GreenMax = image.get_BandMaximum(image.GreenBandIndex);
            BlueMin = image.get_BandMinimum(image.BlueBandIndex);
            BlueMax = image.get_BandMaximum(image.BlueBandIndex);
        }
        // The colour-scheme mode is always offered, after single band and after RGB when present.
        renderModes.Add(new EnumViewModel("Color scheme", tkRasterRendering.rrColorScheme));
        if (image.HasColorTable)
        {
            renderModes.Add(new EnumViewModel("Built-in color table", tkRasterRendering.rrBuiltInColorTable));
            // The ranges listed here come from the image's custom scheme. Setting
            // SelectedRenderMode below can replace them again.
            ColorRanges = BuildBreakList(_rasterLayer.Image.CustomColorScheme);
        }

        RenderModes = renderModes;

        UseHistogram = image.UseHistogram;
        Reverse = image.ReverseGreyscale;
        AlphaRendering = image.UseActiveBandAsAlpha;

        // One entry per band with 1-based indexes; an image with no bands leaves the list empty
        // and SelectedBand null.
        Bands = [];
        for (int i = 1; i <= image.NoBands; i++)
        {
            Bands.Add(new BandViewModel(i, image.get_Band(i)));
        }
        SelectedBand = Bands.FirstOrDefault();

        // Fires the mode setter, which updates the flags and the listed ranges.
        SelectedRenderMode = image.RenderingMode;

        // A one-band image selects its band again, which resets Minimum and Maximum to 0..255 once
        // more.
        if (image.NoBands == 1)
        {
            SelectedBand = Bands.FirstOrDefault();
        }
        MinValue = 0;
        MaxValue = 255;

        // Color scheme stuff
        SelectedRasterClassification = RasterClassifications.EqualCount;
        BreakCount = 5;
        SelectedGridGradient = GridGradientModel.Linear;

        // Effects
        Brightness = rasterLayer.Image.Brightness * 20;
        Contrast = rasterLayer.Image.Contrast * 20;
        Gamma = rasterLayer.Image.Gamma * 20;
        Saturation = rasterLayer.Image.Saturation * 20;
        Hue = rasterLayer.Image.Hue;
        Transparency = (float)rasterLayer.Image.TransparencyPercent * 255;
        // Colourising counts as on only for a positive intensity; Apply writes intensity 0 when it
        // is turned off.
        Colorize = rasterLayer.Image.ColorizeIntensity > 0;
        ColorizeColor = rasterLayer.Image.ColorizeColor.UintToMediaColor();
        ColorizeIntensity = rasterLayer.Image.ColorizeIntensity * 100.0f;
        UseTransparencyColor = rasterLayer.Image.UseTransparencyColor;
        // When the image does not use a transparency colour, TransparencyColor keeps its default
        // value.
        if (UseTransparencyColor)
        {
            TransparencyColor = rasterLayer.Image.TransparencyColor.UintToMediaColor();
        }
        Greyscale = rasterLayer.Image.SetToGrey;
        SetDefaultsCommand = new RelayCommand(SetDefaultsAction);
        SelectedUpsampling = InterpolationModes.FirstOrDefault(im => (tkInterpolationMode)im.Value == rasterLayer.Image.UpsamplingMode);
        SelectedDownsampling = InterpolationModes.FirstOrDefault(im => (tkInterpolationMode)im.Value == rasterLayer.Image.DownsamplingMode);
    }

    /// <summary>
    /// Writes every setting back to the image: general flags first, then the settings for the
    /// chosen mode, then effects and interpolation.
    /// </summary>
    private void Apply()
    {
        _rasterLayer.Image.UseHistogram = UseHistogram;
        _rasterLayer.Image.ReverseGreyscale = Reverse;
        _rasterLayer.Image.UseActiveBandAsAlpha = AlphaRendering;
        // Set once for all modes, then set again by the matching case below. rrAuto keeps the
        // value from this line.
        _rasterLayer.Image.AllowGridRendering = SelectedRenderMode == tkRasterRendering.rrColorScheme
            ? tkGridRendering.grForceForAllFormats
            : tkGridRendering.grNever;
        // Placeholder entries write index 0 for channels that have no band mapped.
        if (SelectedRenderMode == tkRasterRendering.rrRGB)
        {
            _rasterLayer.Image.RedBandIndex = SelectedBandRed.Index;
            _rasterLayer.Image.GreenBandIndex = SelectedBandGreen.Index;
            _rasterLayer.Image.BlueBandIndex = SelectedBandBlue.Index;
            _rasterLayer.Image.AlphaBandIndex = SelectedBandAlpha.Index;
        }
        // Falls back to the first band when none is selected, which the single-band and
        // colour-scheme cases need.
        SelectedBand ??= Bands.First();

        switch (SelectedRenderMode)
        {
            // Renders the selected band alone, stretched over the user's Minimum..Maximum range.
            case tkRasterRendering.rrSingleBand:
                _rasterLayer.Image.AllowGridRendering = tkGridRendering.grNever;
                _rasterLayer.Image.ForceSingleBandRendering = true;
                _rasterLayer.Image.SourceGridBandIndex = SelectedBand.Index;
                _rasterLayer.Image.SetBandMinMax(SelectedBand.Index, Minimum, Maximum);
                break;
            case tkRasterRendering.rrColorScheme:
                _rasterLayer.Image.AllowGridRendering = tkGridRendering.grForceForAllFormats;
                _rasterLayer.Image.SourceGridBandIndex = SelectedBand.Index;
                // Reads the scheme through the ColorScheme getter, so the gradient model and
                // hill-shade choice are pushed onto the scheme at this point.
                _rasterLayer.Image.CustomColorScheme = ColorScheme.GetInternal();
                _rasterLayer.Image.ForceSingleBandRendering = false;
                break;
            case tkRasterRendering.rrRGB:
                _rasterLayer.Image.AllowGridRendering = tkGridRendering.grNever;
                _rasterLayer.Image.UseRgbBandMapping = true;
                _rasterLayer.Image.ForceSingleBandRendering = false;
                // Ranges are written only when custom ranges are chosen, and only for channels
                // that have a real band.
                if (UseCustomMinMax)
                {
                    if (SelectedBandRed?.Band is not null)
                        _rasterLayer.Image.SetBandMinMax(SelectedBandRed.Index, RedMin, RedMax);

                    if (SelectedBandGreen?.Band is not null)
                        _rasterLayer.Image.SetBandMinMax(SelectedBandGreen.Index, GreenMin, GreenMax);

                    if (SelectedBandBlue?.Band is not null)
                        _rasterLayer.Image.SetBandMinMax(SelectedBandBlue.Index, BlueMin, BlueMax);
                }
                break;
            case tkRasterRendering.rrBuiltInColorTable:
                _rasterLayer.Image.AllowGridRendering = tkGridRendering.grNever;
                _rasterLayer.Image.IgnoreColorTable = false;
                _rasterLayer.Image.ForceSingleBandRendering = false;
                // A one-band image is drawn through band 1 in single-band form so that its colour
                // table is used.
                if (_rasterLayer.Image.NoBands == 1)
                {
                    _rasterLayer.Image.SourceGridBandIndex = Bands[0].Index;
                    _rasterLayer.Image.ForceSingleBandRendering = true;
                }
                break;
            default:
                break;
        }

        // Divides back to the image's scale; for example, a Contrast of 20 becomes 1 and a
        // Transparency of 255 becomes 1.
        _rasterLayer.Image.Brightness = Brightness / 20;
        _rasterLayer.Image.Contrast = Contrast / 20;
        _rasterLayer.Image.Gamma = Gamma / 20;
        _rasterLayer.Image.Saturation = Saturation / 20;
        _rasterLayer.Image.Hue = Hue;
        _rasterLayer.Image.TransparencyPercent = Transparency / 255;
        _rasterLayer.Image.ColorizeColor = ColorizeColor.ColorToUInt();
        // A switched-off colourise writes intensity 0 whatever the slider shows; with it on, 50
        // becomes 0.5.
        _rasterLayer.Image.ColorizeIntensity = Colorize ? ColorizeIntensity / 100.0f : 0;
        _rasterLayer.Image.UseTransparencyColor = UseTransparencyColor;
        if (UseTransparencyColor)
        {
            // Both transparency colour properties receive the same value.
            _rasterLayer.Image.TransparencyColor = TransparencyColor.ColorToUInt();
            _rasterLayer.Image.TransparencyColor2 = TransparencyColor.ColorToUInt();
        }
        _rasterLayer.Image.SetToGrey = Greyscale;
        // Casts the selected entries' values, so both interpolation selections must be set.
        _rasterLayer.Image.UpsamplingMode = (tkInterpolationMode)SelectedUpsampling.Value;
        _rasterLayer.Image.DownsamplingMode = (tkInterpolationMode)SelectedDownsampling.Value;
    }

    private void OkAction(object param)
    {
        Apply();
        DialogResult = true;
    }

    private void ApplyAction(object param)
    {
        // Writes the settings and redraws the map without setting DialogResult.
        Apply();
        _rasterLayer.MapControl.Refresh();
    }

    /// <summary>
    /// Writes nothing, but settings pushed by an earlier Apply remain on the image.
    /// </summary>
    private void CancelAction(object param) => DialogResult = false;

    /// <summary>
    /// Each channel is updated only when it has a real band and the band's ComputeMinMax succeeds;
    /// otherwise its range is kept.
    /// </summary>
    private void AllDefaultsAction(object param)
    {
        if (SelectedBandRed?.Band is not null && SelectedBandRed.Band.ComputeMinMax(false, out double minR, out double maxR))
        {
            RedMin = minR;
            RedMax = maxR;
        }
        if (SelectedBandGreen?.Band is not null && SelectedBandGreen.Band.ComputeMinMax(false, out double minG, out double maxG))
        {
            GreenMin = minG;
            GreenMax = maxG;
        }
        if (SelectedBandBlue?.Band is not null && SelectedBandBlue.Band.ComputeMinMax(false, out double minB, out double maxB))
        {
            BlueMin = minB;
            BlueMax = maxB;
        }
    }

    private void AllCustomAction(object param)
    {
        // The dialog is opened with no band, and its single answer is then applied to each mapped
        // channel through Calculate.
        var vm = new RasterMinMaxDialogViewModel(null);
        var result = DialogService.Instance.ShowDialog<RasterMinMaxDialog>(this, vm);
        if (result == true)
        {
            if (SelectedBandRed is not null && vm.Calculate(SelectedBandRed, out double minR, out double maxR))
            {
                // Rounded to two decimals, so 12.3456 becomes 12.35.
                RedMin = Math.Round(minR, 2);
                RedMax = Math.Round(maxR, 2);
            }
            if (SelectedBandGreen is not null && vm.Calculate(SelectedBandGreen, out double minG, out double maxG))
            {
                GreenMin = Math.Round(minG, 2);
                GreenMax = Math.Round(maxG, 2);
            }
            if (SelectedBandBlue is not null && vm.Calculate(SelectedBandBlue, out double minB, out double maxB))
            {
                BlueMin = Math.Round(minB, 2);
                BlueMax = Math.Round(maxB, 2);
            }
        }
    }

    /// <summary>
    /// Clears the mapping first, so channels with no matching band stay unmapped. Bands are scanned
    /// in index order, so a later band with the same interpretation overrides an earlier one; bands
    /// 1, 2 and 3 read as red, green and blue map R=1, G=2, B=3.
    /// </summary>
    private void DefaultMappingAction(object param)
    {
        ClearMapping();
        for (int index = 1; index <= _rasterLayer.Image.NoBands; index++)
        {
            var ci = _rasterLayer.Image.get_Band(index).ColorInterpretation;
            switch (ci)
            {
                case tkColorInterpretation.ciRedBand:
                    SelectedBandRed = RgbBands.FirstOrDefault(b => b.Index == index);
                    break;
                case tkColorInterpretation.ciGreenBand:
                    SelectedBandGreen = RgbBands.FirstOrDefault(b => b.Index == index);
                    break;
                case tkColorInterpretation.ciBlueBand:
                    SelectedBandBlue = RgbBands.FirstOrDefault(b => b.Index == index);
                    break;
                case tkColorInterpretation.ciAlphaBand:
                    SelectedBandAlpha = RgbBands.FirstOrDefault(b => b.Index == index);
                    break;
            }
        }
    }

    private void ClearMappingAction(object param)
    {
        ClearMapping();
    }

    /// <summary>
    /// The command parameter names the range to refill: "SelectedBand", "RedMinMax", "GreenMinMax"
    /// or "BlueMinMax". Any other value does nothing, and the range stays as it was when
    /// ComputeMinMax fails.
    /// </summary>
    private void DefaultAction(object param)
    {
        switch (param as string)
        {
            case nameof(SelectedBand):
                if (SelectedBand.Band.ComputeMinMax(false, out double minV, out double maxV))
                {
                    Minimum = minV;
                    Maximum = maxV;
                }
                break;

            case "RedMinMax":
                if (SelectedBandRed.Band.ComputeMinMax(false, out double minR, out double maxR))
                {
                    RedMin = minR;
                    RedMax = maxR;
                }
                break;
            case "GreenMinMax":
                if (SelectedBandGreen.Band.ComputeMinMax(false, out double minG, out double maxG))
                {
                    GreenMin = minG;
                    GreenMax = maxG;
                }
                break;
            case "BlueMinMax":
                if (SelectedBandBlue.Band.ComputeMinMax(false, out double minB, out double maxB))
                {
                    BlueMin = minB;
                    BlueMax = maxB;
                }
                break;

        }
    }

    /// <summary>
    /// Takes the same parameter names as DefaultAction, and opens the min/max dialog for the named
    /// band. vm and result are declared in the first case and reused by the later ones, as C#
    /// switch sections share one scope.
    /// </summary>
    private void CustomAction(object param)
    {
        switch (param as string)
        {
            case nameof(SelectedBand):
                var vm = new RasterMinMaxDialogViewModel(SelectedBand);
                var result = DialogService.Instance.ShowDialog<RasterMinMaxDialog>(this, vm);
                if (result == true)
                {
                    // Results are rounded to two decimals and applied only when the dialog returns
                    // true.
                    Minimum = Math.Round(vm.MinResult, 2);
                    Maximum = Math.Round(vm.MaxResult, 2);
                }
                break;

            case "RedMinMax":
                vm = new RasterMinMaxDialogViewModel(SelectedBandRed);
                result = DialogService.Instance.ShowDialog<RasterMinMaxDialog>(this, vm);
                if (result == true)
                {
                    RedMin = Math.Round(vm.MinResult, 2);
                    RedMax = Math.Round(vm.MaxResult, 2);
                }
                break;
            case "GreenMinMax":
                vm = new RasterMinMaxDialogViewModel(SelectedBandGreen);
                result = DialogService.Instance.ShowDialog<RasterMinMaxDialog>(this, vm);
                if (result == true)
                {
                    GreenMin = Math.Round(vm.MinResult, 2);
                    GreenMax = Math.Round(vm.MaxResult, 2);
                }
                break;
            case "BlueMinMax":
                vm = new RasterMinMaxDialogViewModel(SelectedBandBlue);
                result = DialogService.Instance.ShowDialog<RasterMinMaxDialog>(this, vm);
                if (result == true)
                {
                    BlueMin = Math.Round(vm.MinResult, 2);
                    BlueMax = Math.Round(vm.MaxResult, 2);
                }
                break;

        }
    }

    private void GenerateAction(object param)
    {
        // Equal intervals reuse the current number of ranges, falling back to BreakCount when no
        // ranges are listed. The other methods use BreakCount.
        var count = SelectedRasterClassification == RasterClassifications.EqualIntervals && ColorRanges?.Count > 0
            ? ColorRanges.Count
            : BreakCount;
        // Classifies the selected band within the single-band Minimum..Maximum range. For example,
        // EqualIntervals with seven listed ranges asks for 7 classes, while EqualCount asks for
        // BreakCount. A null result leaves the current scheme in place.
        var gridColorScheme = RasterUtils.Classify(_rasterLayer.Image,
            SelectedRasterClassification, count, SelectedBand.Index,
            Minimum, Maximum);
        if (gridColorScheme == null)
        {
            return;
        }

        // Unique values always use gradient colouring within categories. Other methods do so only
        // when Gradient is ticked, and use hillshade colouring otherwise.
        var withinGradient = SelectedRasterClassification == RasterClassifications.UniqueValues || Gradient;
        gridColorScheme.ApplyColoringType(withinGradient ? ColoringType.GradientColoring : ColoringType.HillshadeColoring);

        // Unique values get random colours from the ramp; every other method grades the ramp
        // across classes.
        var colorSchemeType =
            SelectedRasterClassification == RasterClassifications.UniqueValues ? tkColorSchemeType.ctSchemeRandom : tkColorSchemeType.ctSchemeGraduated;
        var colorScheme = SelectedColorRamp.ToColorScheme();
        gridColorScheme.ApplyColors(colorSchemeType, colorScheme, Gradient);

        // Goes through the ColorScheme setter, so the listed ranges and ShowGradient follow the
        // new scheme, and Apply writes it out later.
        ColorScheme = new RasterColorScheme(gridColorScheme);
    }

    /// <summary>
    /// Restores the effect values on the dialog's scale. Apply turns Contrast, Saturation and Gamma
    /// of 20 into 1 and Transparency 255 into 1. The transparency colour and interpolation settings
    /// are left alone.
    /// </summary>
    private void SetDefaultsAction(object param)
    {
        Brightness = 0;
        Contrast = 20;
        Saturation = 20;
        Hue = 0;
        Gamma = 20;
        ColorizeIntensity = 0;
        Transparency = 255;
        Colorize = false;
        Greyscale = false;
    }

    /// <summary>
    /// A null scheme gives an empty list rather than null. Otherwise there is one item per break,
    /// in order from 0 to NumBreaks - 1.
    /// </summary>
    private static List<ColorRangeItem> BuildBreakList(IGridColorScheme gcScheme)
    {
        var breakList = new List<ColorRangeItem>();
        if (gcScheme == null)
        {
            return breakList;
        }

        for (int i = 0; i < gcScheme.NumBreaks; i++)
        {
            var gcBreak = gcScheme.get_Break(i);
            breakList.Add(new ColorRangeItem(gcBreak));
        }

        return breakList;
    }

    private void ClearMapping()
    {
        // Init only adds entries with index 0 and up, so red, green and blue end with no
        // selection. Alpha falls back to the placeholder entry that has no band.
        SelectedBandRed = RgbBands.FirstOrDefault(b => b.Index < 0);
        SelectedBandGreen = RgbBands.FirstOrDefault(b => b.Index < 0);
        SelectedBandBlue = RgbBands.FirstOrDefault(b => b.Index < 0);
        SelectedBandAlpha = RgbBands.FirstOrDefault(b => b.Index < 0) ?? RgbBands.First(b => b.Band == null);
    }
}
