/*
 * Edits a picture fill symbol's image file, scale and angle for a WPF view, and converts between
 * those values and an IPictureFillSymbol. The constructor wires the file-picking command, sets
 * both scales to 1 and, when given a symbol, copies its values in through SetSymbol. SetSymbol and
 * the file command both load the chosen file into a BitmapImage and hand it to SetPicture, which
 * publishes the bitmap and a width/height text for display. GetSymbol builds a fresh
 * PictureFillSymbol from the current scale, angle and file name; offsets, separations and the
 * preview image are held and notified but are not copied into it.
 */
namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using Zentafen.Imaging;
    using Zentafen.LibSymbol.Symbol;
    using Zentafen.SystemUtils;
    using Zentafen.Translations;
    using Zentafen.UIBase;
    using Zentafen.UIBase.Commands;
    using Zentafen.UIBase.Dialogs.Service;
    using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
    using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
    using stdole;

    /// <summary>
    /// PictureFillSymbolViewModel
    /// </summary>
    public class PictureFillSymbolViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bindable properties below; each setter writes its field and
        /// raises PropertyChanged with the matching name constant.
        /// </summary>
        private double _angle;

        private double _scaleX;
        private double _scaleY;
        private double _offsetX;
        private double _offsetY;
        private double _separationX;
        private double _separationY;
        private BitmapSource _symbolPreviewImage;
        private string _pictureTextInfo;
        private BitmapImage _pictureBitmapSource;
        private IPictureDisp _picture;
        private string _pictureFile;

        /// <summary>
        /// The symbol is optional; when it is null, the view model starts with no file, angle 0 and
        /// a scale of 1 on both axes.
        /// </summary>
        public PictureFillSymbolViewModel(IPictureFillSymbol pictureFillSymbol = null)
        {
            SelectPictureFileCommand = new RelayCommand(SelectPictureFileAction);
            // Scales are set before SetSymbol runs, so a passed symbol's scales replace these
            // defaults.
            ScaleX = 1;
            ScaleY = 1;
            if (pictureFillSymbol != null)
            {
                SetSymbol(pictureFillSymbol);
            }
        }

        /// <summary>
        /// Names passed to OnPropertyChanged; they must equal the property names for bindings on
        /// those properties to refresh.
        /// </summary>
        public static string ShowSymbolPreviewProperty => "ShowSymbolPreview";

        public static string PictureFileProperty => "PictureFile";

        public static string PictureBitmapSourceProperty => "PictureBitmapSource";

        public static string PictureTextInfoProperty => "PictureTextInfo";

        public static string AngleProperty => "Angle";

        public static string ScaleXProperty => "ScaleX";

        public static string ScaleYProperty => "ScaleY";

        public static string OffsetXProperty => "OffsetX";

        public static string OffsetYProperty => "OffsetY";

        public static string SeparationXProperty => "SeparationX";

        public static string SeparationYProperty => "SeparationY";

        public static string SymbolPreviewImageProperty => "SymbolPreviewImage";

        public static string FillColorBrushProperty => "FillColorBrush";

        public static string PointSymbolStylesProperty => "PointSymbolStyles";

        public static string SelectedPointSymbolStyleProperty => "SelectedPointSymbolStyle";

        public bool ShowSymbolPreview { get; set; }

        public string PictureFile
        {
            get => _pictureFile;

            set
            {
                // Equal strings return early, so assigning the same path raises no
                // PropertyChanged.
                if (_pictureFile == value)
                {
                    return;
                }

                _pictureFile = value;
                OnPropertyChanged(PictureFileProperty);
            }
        }

        public BitmapImage PictureBitmapSource
        {
            get => _pictureBitmapSource;
            set
            {
                // There is no equality check here, so every assignment notifies, even with the
                // same bitmap.
                _pictureBitmapSource = value;
                OnPropertyChanged(PictureBitmapSourceProperty);
            }
        }

        public string PictureTextInfo
        {
            get => _pictureTextInfo;
            set
            {
                _pictureTextInfo = value;
                OnPropertyChanged(PictureTextInfoProperty);
            }
        }

        public double Angle
        {
            get => _angle;
            set
            {
                // Exact double comparison: any different value, however small, is stored and
                // notified.
                if (_angle == value)
                {
                    return;
                }

                _angle = value;
                OnPropertyChanged(AngleProperty);
            }
        }

        public double ScaleX
        {
            get => _scaleX;
            set
            {
                if (_scaleX == value)
                {
                    return;
                }

                _scaleX = value;
                OnPropertyChanged(ScaleXProperty);
            }
        }

        public double ScaleY
        {
            get => _scaleY;
            set
            {
                if (_scaleY == value)
                {
                    return;
                }

                _scaleY = value;
                OnPropertyChanged(ScaleYProperty);
            }
        }

        public double OffsetX
        {
            get => _offsetX;
            set
            {
                if (_offsetX == value)
                {
                    return;
                }

                _offsetX = value;
                OnPropertyChanged(OffsetXProperty);
            }
        }

        public double OffsetY
        {
            get => _offsetY;
            set
            {
                if (_offsetY == value)
                {
                    return;
                }

                _offsetY = value;
                OnPropertyChanged(OffsetYProperty);
            }
        }

        public double SeparationX
        {
            get => _separationX;
            set
            {
                if (_separationX == value)
                {
                    return;
                }

                _separationX = value;
                OnPropertyChanged(SeparationXProperty);
            }
        }

        public double SeparationY
        {
            get => _separationY;
            set
            {
                if (_separationY == value)
                {
                    return;
                }

                _separationY = value;
                OnPropertyChanged(SeparationYProperty);
            }
        }

        public BitmapSource SymbolPreviewImage
        {
            get => _symbolPreviewImage;
            set
            {
                if (_symbolPreviewImage == value)
                {
                    return;
                }

                _symbolPreviewImage = value;
                OnPropertyChanged(SymbolPreviewImageProperty);
            }
        }

        public ICommand SelectPictureFileCommand { get; }

        /// <summary>
        /// Builds a new symbol on each call, so later edits to this view model do not change an
        /// object already returned.
        /// </summary>
        public IPictureFillSymbol GetSymbol()
        {
            var symbol = new PictureFillSymbol();
            // A scale of 0 is replaced by 0.5. For example, ScaleX 0 and ScaleY 2 give a symbol
            // with ScaleX 0.5 and ScaleY 2.
            if (ScaleX != 0)
            {
                symbol.ScaleX = ScaleX;
            }
            else
            {
                symbol.ScaleX = .5;
            }

            if (ScaleY != 0)
            {
                symbol.ScaleY = ScaleY;
            }
            else
            {
                symbol.ScaleY = .5;
            }

            symbol.Angle = Angle;
            // The file name is copied as is and is null if no file was ever set.
            symbol.ImageFileName = PictureFile;
            return symbol;
        }

        /// <summary>
        /// Each copied value goes through its setter and raises change notifications. The bitmap is
        /// loaded only when the file exists, so a missing file leaves PictureBitmapSource and
        /// PictureTextInfo as they were.
        /// </summary>
        public void SetSymbol(IPictureFillSymbol picFillSymbol)
        {
            PictureFile = picFillSymbol.ImageFileName;
            ScaleX = picFillSymbol.ScaleX;
            ScaleY = picFillSymbol.ScaleY;
            Angle = picFillSymbol.Angle;

            if (File.Exists(PictureFile))
            {
                // The BitmapImage is built from the file path as a URI, so PictureFile is resolved
                // to an absolute path here.
                var bi = new BitmapImage(new Uri(Path.GetFullPath(PictureFile)));
                SetPicture(bi, true);
            }
        }

        /// <summary>
        /// Converts a COM picture to a BitmapImage through ImgUtils and keeps the COM object in
        /// _picture.
        /// </summary>
        private void SetPicture(IPictureDisp picture)
        {
            _picture = picture;
            SetPicture(ImgUtils.PictureDispToBitmapImage(picture), false);
        }

        /// <summary>
        /// Publishes the bitmap and a two-line size text; for example, a 32 by 16 image gives
        /// "Width: 32" and "Height: 16" on separate lines.
        /// </summary>
        private void SetPicture(BitmapImage bmpImage, bool setPictureDisp)
        {
            PictureBitmapSource = bmpImage;
            // Reads the pixel sizes from the bitmap just assigned, so bmpImage must not be null.
            PictureTextInfo = $"Width: {PictureBitmapSource.PixelWidth}\r\nHeight: {PictureBitmapSource.PixelHeight}";
        }

        /// <summary>
        /// Opens a file dialog filtered to PNG, GIF, BMP and JPG, starting from the current file's
        /// name and folder when one is set.
        /// </summary>
        private void SelectPictureFileAction(object param)
        {
            var ofd = new OpenFileDialogViewModel
            {
                Title = Strings.SelectImageToUseAsMarkerSymbol,
                CheckFileExists = true,
            };

            var filter = new FileDialogFilterBuilder();
            filter.Add("PNG Files", ".png");
            filter.Add("GIF Files", ".gif");
            filter.Add("BMP Files", ".bmp");
            filter.Add("JPG Files", ".jpg");
            ofd.Filter = filter.GetFilter();
            ofd.DefaultExt = filter.GetDefaultExt();
            // Path methods can throw on invalid path characters; the error is only logged, and the
            // dialog still opens with its defaults.
            if (!string.IsNullOrWhiteSpace(_pictureFile))
            {
                try
                {
                    ofd.FileName = Path.GetFileName(_pictureFile);
                    ofd.InitialDirectory = Path.GetDirectoryName(_pictureFile);
                }
                catch (Exception exception)
                {
                    Kernel32.DebugLog(exception.ToString());
                }
            }

            // ShowOpenFileDialog returns a nullable bool; only an explicit true counts as a pick,
            // so cancel or null leave the state unchanged.
            if (DialogService.Instance.ShowOpenFileDialog(this, ofd) == true)
            {
                // The field is written directly, bypassing the setter, so PropertyChanged for
                // PictureFile is raised by hand after the picture is loaded.
                _pictureFile = ofd.FileName;
                var bi = new BitmapImage(new Uri(PictureFile));
                SetPicture(bi, true);
                OnPropertyChanged(PictureFileProperty);
            }
        }
    }
}
