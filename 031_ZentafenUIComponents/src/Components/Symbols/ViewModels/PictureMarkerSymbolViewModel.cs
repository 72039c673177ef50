/*
 * Edits a picture marker symbol (an image file or stored image, a size and X/Y offsets) and
 * renders a preview of it for a WPF view. Each constructor goes through one of the Init overloads,
 * which write backing fields directly and clear _duringInit before drawing the first preview, so
 * IsModified is not set while values are loaded. After that, changes to PictureFile and SymbolSize
 * mark the model modified and redraw the preview, while offset changes only mark it modified.
 * DrawSymbolPreview renders the stored image, or else the file, centred in a square bitmap 4
 * pixels larger than the symbol size. ReadSymbolValues and GetSymbol copy the current values out
 * into an ISymbolDef or a new PictureMarkerSymbol.
 */
namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Zentafen.Db.Common;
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
    /// PictureMarkerSymbolViewModel
    /// </summary>
    /// <seealso cref="SymbolBaseViewModel" />
    public class PictureMarkerSymbolViewModel : SymbolBaseViewModel
    {
        private double _symbolSize;
        private double _offsetX;
        private double _offsetY;
        private BitmapSource _symbolPreviewImage;
        private BitmapImage _symbolImage;
        private string _pictureFile;
        private bool _showSymbolPreview;

        public static string ShowSymbolPreviewProperty => "ShowSymbolPreview";

        public static string PictureFileProperty => "PictureFile";

        public static string SymbolSizeProperty => "SymbolSize";

        public static string OffsetXProperty => "OffsetX";

        public static string OffsetYProperty => "OffsetY";

        public static string SymbolPreviewImageProperty => "SymbolPreviewImage";

        public static string FillColorBrushProperty => "FillColorBrush";

        public static string PointSymbolStylesProperty => "PointSymbolStyles";

        public static string SelectedPointSymbolStyleProperty => "SelectedPointSymbolStyle";

        /// <summary>
        /// Starts true and makes DrawSymbolPreview return early until an Init overload sets it to
        /// false.
        /// </summary>
        private bool _duringInit = true;

        public PictureMarkerSymbolViewModel()
        {
            // Defaults are no picture, an empty file name, size 5 and zero offsets; the empty file
            // name skips the initial preview.
            Init(null, string.Empty, 5, 0, 0);
        }

        public PictureMarkerSymbolViewModel(ISymbolDef symbolDef)
        {
            // Takes the file from the definition's IconReference and the size and offsets from its
            // matching fields.
            Init(null, symbolDef.IconReference, symbolDef.SymbolSize, symbolDef.OffsetX, symbolDef.OffsetY);
        }

        public PictureMarkerSymbolViewModel(IPictureMarkerSymbol pictureMarkerSymbol)
        {
            Init(pictureMarkerSymbol);
        }

        public PictureMarkerSymbolViewModel(IPictureDisp picture, string pictureFile, double? symbolSize, double offsetX, double offsetY)
        {
            Init(picture, pictureFile, symbolSize, offsetX, offsetY);
        }

        public bool ShowSymbolPreview
        {
            get => _showSymbolPreview;
            set
            {
                if (value == _showSymbolPreview) { return; }
                _showSymbolPreview = value;
                base.OnPropertyChanged("ShowSymbolPreview");
            }
        }

        public string PictureFile
        {
            get => _pictureFile;
            set
            {
                if (_pictureFile == value)
                {
                    return;
                }

                _pictureFile = value;
                OnPropertyChanged(PictureFileProperty);
                // A real change marks the model modified and redraws the preview from the stored
                // image or, if there is none, the new file.
                IsModified = true;
                DrawSymbolPreview();
            }
        }

        public double SymbolSize
        {
            get => _symbolSize;
            set
            {
                if (_symbolSize == value)
                {
                    return;
                }

                _symbolSize = value;
                OnPropertyChanged(SymbolSizeProperty);
                IsModified = true;
                DrawSymbolPreview();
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
                // Offsets do not change the preview, so only the modified flag is set.
                IsModified = true;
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
                IsModified = true;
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
                // Preview visibility follows the image: null hides it and any bitmap shows it.
                ShowSymbolPreview = _symbolPreviewImage != null;
                OnPropertyChanged(SymbolPreviewImageProperty);
            }
        }

        public ICommand SelectPictureFileCommand { get; private set; }

        /// <summary>
        /// Writes the current values into symbolDef; if an assignment throws, the error is logged
        /// and the assignments made before it stay in place.
        /// </summary>
        public override void ReadSymbolValues(ISymbolDef symbolDef)
        {
            try
            {
                symbolDef.IconReference = _pictureFile;
                symbolDef.SymbolSize = SymbolSize;
                symbolDef.OffsetX = OffsetX;
                symbolDef.OffsetY = OffsetY;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
            }
        }

        /// <summary>
        /// Loads the file afresh on each call and returns null when the path does not exist; the
        /// stored _symbolImage is not used here.
        /// </summary>
        public BitmapImage GetImage()
        {
            if (File.Exists(_pictureFile))
            {
                return new BitmapImage(new Uri(Path.GetFullPath(_pictureFile)));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Size and offsets go through their setters and so set IsModified, while file and image
        /// are written to fields directly. The closing DrawSymbolPreview renders with the new image
        /// once all fields are set. Any exception, such as a null Image, is logged and skips the
        /// remaining steps.
        /// </summary>
        public void SetSymbol(IPictureMarkerSymbol picMarkerSymbol)
        {
            try
            {
                SymbolSize = picMarkerSymbol.Size;
                _pictureFile = picMarkerSymbol.ImageFileName;
                _symbolImage = ImgUtils.PictureDispToBitmapImage(picMarkerSymbol.Image.Picture);
                OffsetX = picMarkerSymbol.XOffset;
                OffsetY = picMarkerSymbol.YOffset;
                DrawSymbolPreview();
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
            }
        }

        /// <summary>
        /// On any exception the error is logged and null is returned, so callers must handle a null
        /// symbol.
        /// </summary>
        public IPictureMarkerSymbol GetSymbol()
        {
            try
            {
                var picSymbol = new PictureMarkerSymbol { Size = SymbolSize, ImageFileName = PictureFile };
                // Passes the stored image, which is null after a file was picked through the
                // dialog.
                picSymbol.SetPicture(_symbolImage);
                picSymbol.XOffset = OffsetX;
                picSymbol.YOffset = OffsetY;
                return picSymbol;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// A non-null symbolSize overrides the size taken from the picture; with no picture and a
        /// null symbolSize, the size stays 0 and no preview is drawn.
        /// </summary>
        private void Init(IPictureDisp picture, string pictureFile, double? symbolSize, double offsetX, double offsetY)
        {
            ShowSymbolPreview = true;
            // With a picture, its larger side sets the size; for example, a 2540 by 1270 picture
            // gives 2540 * 96 / 2540 = 96 pixels.
            if (picture != null)
            {
                // Picture dimensions are in HIMETRIC (0.01 mm); convert to pixels at 96 DPI.
                _symbolSize = (picture.Width > picture.Height ? picture.Width : picture.Height) * 96.0 / 2540.0;
                _symbolImage = ImgUtils.PictureDispToBitmapImage(picture);
            }

            _pictureFile = pictureFile;
            if (symbolSize != null)
            {
                _symbolSize = (double)symbolSize;
            }

            _offsetX = offsetX;
            _offsetY = offsetY;
            // Cleared before the preview call below so that DrawSymbolPreview actually renders.
            _duringInit = false;
            SelectPictureFileCommand = new RelayCommand(SelectPictureFileAction);
            // A preview needs both a file name and a positive size; a stored image with no file
            // name is not drawn here.
            if (!string.IsNullOrWhiteSpace(_pictureFile) && _symbolSize > 0)
            {
                DrawSymbolPreview();
            }
        }

        /// <summary>
        /// A null symbol leaves size 0 and no file, so no preview is drawn and ShowSymbolPreview
        /// keeps its default false.
        /// </summary>
        private void Init(IPictureMarkerSymbol pictureMarkerSymbol)
        {
            if (pictureMarkerSymbol != null)
            {
                ShowSymbolPreview = true;
                if (pictureMarkerSymbol.Image != null)
                {
                    _symbolSize = pictureMarkerSymbol.Size;
                    _symbolImage = ImgUtils.PictureDispToBitmapImage(pictureMarkerSymbol.Image.Picture);
                }

                _pictureFile = pictureMarkerSymbol.ImageFileName;
                // Size is assigned again here, so it comes from the symbol whether or not Image is
                // null.
                _symbolSize = pictureMarkerSymbol.Size;
                _offsetX = pictureMarkerSymbol.XOffset;
                _offsetY = pictureMarkerSymbol.YOffset;
            }

            _duringInit = false;
            SelectPictureFileCommand = new RelayCommand(SelectPictureFileAction);
            if (!string.IsNullOrWhiteSpace(_pictureFile) && _symbolSize > 0)
            {
                DrawSymbolPreview();
            }
        }

        /// <summary>
        /// Errors such as an unreadable file are logged, and the previous preview stays in place.
        /// </summary>
        private void DrawSymbolPreview()
        {
            try
            {
                if (_duringInit)
                {
                    return;
                }

                // The target is the symbol size plus 4 pixels, truncated to int; for example, size
                // 20 gives a 24 by 24 bitmap at 96 DPI.
                var renderTargetBitmap = new RenderTargetBitmap((int)(_symbolSize + 4), (int)(_symbolSize + 4), 96, 96, PixelFormats.Pbgra32);
                // A stored image wins over the file; picking a new file clears the stored image.
                var symbolImage = _symbolImage ?? new BitmapImage(new Uri(Path.GetFullPath(_pictureFile)));
                var dv = new DrawingVisual();
                var dc = dv.RenderOpen();
                // Centres the image: size 20 in a 24-pixel target gives xPos = yPos = (24 - 20) /
                // 2 = 2; size 20.6 gives a 24-pixel target and 1.7.
                var xPos = (renderTargetBitmap.Width - _symbolSize) / 2;
                var yPos = (renderTargetBitmap.Height - _symbolSize) / 2;
                var rect = new Rect(xPos, yPos, _symbolSize, _symbolSize);
                dc.DrawImage(symbolImage, rect);
                // The drawing context is closed before Render so the visual holds the drawn image.
                dc.Close();

                renderTargetBitmap.Render(dv);
                // Assigning through the setter also sets ShowSymbolPreview to true.
                SymbolPreviewImage = renderTargetBitmap;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
            }
        }

        /// <summary>
        /// Seeds the dialog with the current file's name and folder when one is set; errors from
        /// bad paths are only logged.
        /// </summary>
        private void SelectPictureFileAction(object param)
        {
            var ofd = new OpenFileDialogViewModel
            {
                Title = Strings.SelectImageToUseAsMarkerSymbol,
                CheckFileExists = true,
                DefaultExt = ".png",
                Filter = Strings.PictureFilter,
            };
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

            if (DialogService.Instance.ShowOpenFileDialog(this, ofd) == true)
            {
                // The stored image is cleared first because the PictureFile setter redraws and
                // DrawSymbolPreview prefers _symbolImage over the file. If the same path is picked
                // again, the setter returns early and no redraw happens.
                _symbolImage = null;
                PictureFile = ofd.FileName;
            }
        }
    }
}
