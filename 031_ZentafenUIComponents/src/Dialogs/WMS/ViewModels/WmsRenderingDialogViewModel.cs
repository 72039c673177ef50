/*
 * Backs the WMS rendering dialog: it copies a WMS map layer's image adjustments and service
 * settings into bindable properties, lets the user edit them, and writes some of them back to the
 * layer. The constructor runs Init to load the layer and then builds the commands. OK and Apply
 * both call Apply, which pushes values to the layer's WmsLayer; OK and Cancel then set
 * DialogResult for the caller to act on. Each setter raises a change notification with the
 * matching static name string, so those strings must match the property names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Map.Interfaces;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.Map.Utils;
using Zentafen.Map;
using MapWinGIS;

namespace Zentafen.UIComponents.Dialogs.WMS.ViewModels
{
    public class WmsRenderingDialogViewModel : BaseDialogViewModel
    {
        // private fields
        private readonly IWMSMapLayer _wmsMapLayer;

        // Settings
        public static string BrightnessProperty => "Brightness";
        /// <summary>
        /// Brightness, contrast, gamma and saturation are held at 20 times the layer's value,
        /// because Init multiplies and Apply divides, so a layer value of 1.0 shows as 20. Hue and
        /// Transparency are copied unscaled.
        /// </summary>
        private float _brightness;

        public static string ContrastProperty => "Contrast";
        private float _contrast;

        public static string GammaProperty => "Gamma";
        private float _gamma;

        public static string SaturationProperty => "Saturation";
        private float _saturation;

        public static string HueProperty => "Hue";
        private float _hue;

        public static string TransparencyProperty => "Transparency";
        private float _transparency;

        public WmsRenderingDialogViewModel(IWMSMapLayer wmsMapLayer)
        {
            _wmsMapLayer = wmsMapLayer;

            // Init runs before the commands are built and also creates SetDefaultsCommand, so that
            // command exists once the constructor returns.
            Init(_wmsMapLayer);

            // Both commands are gated by IsValid, which returns true, so they are always enabled.
            OkCommand = new RelayCommand(OkAction, (_) => IsValid());
            ApplyCommand = new RelayCommand(ApplyAction, (_) => IsValid());
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// The setters store the value with no range check and no equality test, so every
        /// assignment raises a notification, including those made by Init and SetDefaultsAction.
        /// </summary>
        public float Brightness
        {
            get
            {
                return _brightness;
            }
            set
            {
                _brightness = value;
                OnPropertyChanged(BrightnessProperty);
            }
        }
        public float Contrast
        {
            get
            {
                return _contrast;
            }
            set
            {
                _contrast = value;
                OnPropertyChanged(ContrastProperty);
            }
        }
        public float Gamma
        {
            get
            {
                return _gamma;
            }
            set
            {
                _gamma = value;
                OnPropertyChanged(GammaProperty);
            }
        }
        public float Saturation
        {
            get
            {
                return _saturation;
            }
            set
            {
                _saturation = value;
                OnPropertyChanged(SaturationProperty);
            }
        }
        public float Hue
        {
            get
            {
                return _hue;
            }
            set
            {
                _hue = value;
                OnPropertyChanged(HueProperty);
            }
        }
        /// <summary>
        /// Maps to the layer's Opacity. Apply casts it to byte, which drops any fraction, e.g.
        /// 127.8 becomes 127.
        /// </summary>
        public float Transparency
        {
            get
            {
                return _transparency;
            }
            set
            {
                _transparency = value;
                OnPropertyChanged(TransparencyProperty);
            }
        }

        public static string UseTransparencyColorProperty => "UseTransparencyColor";
        private bool _useTransparencyColor;

        public bool UseTransparencyColor
        {
            get
            {
                return _useTransparencyColor;
            }
            set
            {
                _useTransparencyColor = value;
                OnPropertyChanged(UseTransparencyColorProperty);
            }
        }
        public static string TransparencyColorProperty => "TransparencyColor";
        /// <summary>
        /// Loaded from the layer only when UseTransparencyColor is on; otherwise it keeps its
        /// default value. Apply writes it back only when the flag is set.
        /// </summary>
        private Color _transparencyColor;

        public Color TransparencyColor
        {
            get
            {
                return _transparencyColor;
            }
            set
            {
                _transparencyColor = value;
                OnPropertyChanged(TransparencyColorProperty);
            }
        }

        public ICommand SetDefaultsCommand { get; private set; }

        // Service
        public static string SelectedVersionProperty => "SelectedVersion";
        private List<string> _versions;
        public List<string> Versions
        {
            // The list is created on first read and reused afterwards. SelectedVersion is
            // converted to and from the layer's version by MapWinGISExtensions.
            get => _versions ??= new List<string>() { "Auto", "1.0.0", "1.1.0", "1.1.1", "1.3.0" };
        }
        private string _selectedVersion;
        public string SelectedVersion
        {
            get { return _selectedVersion; }
            set
            {
                _selectedVersion = value;
                OnPropertyChanged(SelectedVersionProperty);
            }
        }

        // Layers
        public List<string> Layers { get; set; }
        public static string SelectedLayersProperty => "SelectedLayers";
        private string _selectedLayers;
        public string SelectedLayers
        {
            get { return _selectedLayers; }
            set
            {
                _selectedLayers = value;
                OnPropertyChanged(SelectedLayersProperty);
            }
        }

        public List<string> Formats { get; set; }
        public static string SelectedFormatProperty => "SelectedFormat";
        private string _selectedFormat;
        public string SelectedFormat
        {
            get { return _selectedFormat; }
            set
            {
                _selectedFormat = value;
                OnPropertyChanged(SelectedFormatProperty);
            }
        }

        /// <summary>
        /// Holds only a 512 entry, so SelectedSize is null whenever the layer's tile size is
        /// anything else.
        /// </summary>
        public List<TileSizeViewModel> Sizes { get; set; }
        public static string SelectedSizeProperty => "SelectedSize";
        private TileSizeViewModel _selectedSize;
        public TileSizeViewModel SelectedSize
        {
            get { return _selectedSize; }
            set
            {
                _selectedSize = value;
                OnPropertyChanged(SelectedSizeProperty);
            }
        }

        public List<string> Styles { get; set; }
        public static string SelectedStyleProperty => "SelectedStyle";
        private string _selectedStyle;
        public string SelectedStyle
        {
            get { return _selectedStyle; }
            set
            {
                _selectedStyle = value;
                OnPropertyChanged(SelectedStyleProperty);
            }
        }

        // Projections
        public List<string> Crs { get; set; }
        public static string SelectedCrsProperty => "SelectedCrs";
        private string _selectedCrs;
        public string SelectedCrs
        {
            get { return _selectedCrs; }
            set
            {
                _selectedCrs = value;
                OnPropertyChanged(SelectedCrsProperty);
            }
        }

        // Commands
        public ICommand ApplyCommand { get; }
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Reads the layer's adjustments scaled to the dialog range. It then fills each service
        /// list either with the source's current value or from its capabilities, and selects the
        /// current entry. Layers and Styles each hold a single item, the source's own string.
        /// </summary>
        public void Init(IWMSMapLayer wmsMapLayer)
        {
            IWmsLayer wmsLayer = wmsMapLayer.WmsLayer;

            Brightness = wmsLayer.Brightness * 20;
            Contrast = wmsLayer.Contrast * 20;
            Gamma = wmsLayer.Gamma * 20;
            Saturation = wmsLayer.Saturation * 20;
            Hue = wmsLayer.Hue;
            Transparency = wmsLayer.Opacity;
            UseTransparencyColor = wmsLayer.UseTransparentColor;
            if (UseTransparencyColor)
            {
                TransparencyColor = ColorUtils.UintToMediaColor(wmsLayer.TransparentColor);
            }
            SetDefaultsCommand = new RelayCommand(SetDefaultsAction);

            SelectedVersion = MapWinGIS.MapWinGISExtensions.ToString(wmsLayer.Version);
            Layers = new List<string>() { wmsMapLayer.WmsSource.Layers };
            SelectedLayers = wmsMapLayer.WmsSource.Layers;
            Formats = wmsMapLayer.WmsSource.WmsCapabilities.Request.GetMapFormats;
            SelectedFormat = wmsMapLayer.WmsSource.Format;
            Sizes = new List<TileSizeViewModel>()
            {
                new TileSizeViewModel(512)
            };
            // FirstOrDefault yields null when no entry matches; Apply then falls back to 512.
            SelectedSize = Sizes.FirstOrDefault(ts => ts.Size == wmsMapLayer.WmsLayer.TileSize);
            Styles = new List<string>() { _wmsMapLayer.WmsSource.Styles };
            SelectedStyle = wmsMapLayer.WmsSource.Styles;
            Crs = wmsMapLayer.WmsSource.WmsCapabilities.Layer.Src;
            // Built as text, e.g. an Epsg of 3857 gives "EPSG:3857". Apply does not parse it back.
            SelectedCrs = "EPSG:" + wmsMapLayer.WmsLayer.Epsg;
        }

        /// <summary>
        /// Writes only the adjustments, the transparent colour, the version and the tile size; the
        /// layer, format, style and CRS selections are not sent back. Dividing by 20 undoes Init's
        /// scaling, e.g. a Contrast of 30 sets the layer to 1.5. No redraw happens here; callers do
        /// that.
        /// </summary>
        private void Apply()
        {
            IWmsLayer wmsLayer = _wmsMapLayer.WmsLayer;

            // Adjustment
            wmsLayer.Brightness = Brightness / 20;
            wmsLayer.Contrast = Contrast / 20;
            wmsLayer.Gamma = Gamma / 20;
            wmsLayer.Saturation = Saturation / 20;
            wmsLayer.Hue = Hue;
            wmsLayer.Opacity = (byte)Transparency;
            wmsLayer.UseTransparentColor = UseTransparencyColor;

            if (UseTransparencyColor)
            {
                wmsLayer.TransparentColor = ColorUtils.ColorToUInt(TransparencyColor);
            }

            wmsLayer.Version = MapWinGIS.MapWinGISExtensions.FromString(SelectedVersion);
            // With a null SelectedSize the lifted comparison is false, the same as for a size
            // under 128, so either case writes 512.
            wmsLayer.TileSize = (SelectedSize?.Size >= 128 ? SelectedSize.Size : 512);
        }

        /// <summary>
        /// Unlike ApplyAction, this does not redraw the map itself; WmsDialogUtils redraws it after
        /// the dialog returns true.
        /// </summary>
        private void OkAction(object param)
        {
            Apply();

            DialogResult = true;
        }

        /// <summary>
        /// Pushes the values and redraws the map at once, without setting DialogResult.
        /// </summary>
        private void ApplyAction(object param)
        {
            Apply();

            _wmsMapLayer.MapControl.Refresh();
        }

        /// <summary>
        /// This does not undo values already pushed by an earlier Apply; they stay on the layer.
        /// </summary>
        private void CancelAction(object param)
        {
            DialogResult = false;
        }

        /// <summary>
        /// These defaults are in the dialog's scale: after Apply the layer gets brightness 0,
        /// contrast, saturation and gamma of 1.0, hue 0 and opacity 255. The transparency colour
        /// and the service settings are left unchanged.
        /// </summary>
        private void SetDefaultsAction(object param)
        {
            Brightness = 0;
            Contrast = 20;
            Saturation = 20;
            Hue = 0;
            Gamma = 20;
            Transparency = 255;
        }
    }
}
