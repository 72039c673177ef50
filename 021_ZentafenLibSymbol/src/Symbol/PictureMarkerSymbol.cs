/*
 * Provides a point marker symbol that draws a picture loaded from a file path. The path feeds two
 * lazily created caches: a MapWinGIS Image, through Image and GetImage, and a WPF BitmapImage,
 * through GetBitmapImage or SetPicture. Setting ImageFileName clears both caches. Size is either
 * stored explicitly or taken from the smaller side of the cached bitmap, and setting it rescales
 * ScaleX and ScaleY when a bitmap is present. GetSymbolInfo loads the bitmap before it reads Size,
 * then renders the picture centred in a square preview.
 */
using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using MapWinGIS;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;

namespace Zentafen.LibSymbol.Symbol
{
    public class PictureMarkerSymbol : Symbol, IPictureMarkerSymbol
    {
        private string _imageFileName;
        private Image _image;
        private double? _size;
        private BitmapImage _bitmapImage;

        public PictureMarkerSymbol()
        {

        }
        /// <summary>
        /// Scales start at 1 here; the parameterless constructor leaves them at 0.
        /// </summary>
        public PictureMarkerSymbol(string imageFileName)
        {
            ImageFileName    = imageFileName;
            ScaleX           = 1;
            ScaleY           = 1;
        }

        public override LibSymbolType SymbolType => LibSymbolType.PictureMarkerSymbol;
        /// <summary>
        /// Always reports Point, and the setter ignores any assignment.
        /// </summary>
        public override GeoObjectType GeoObjectType
        {
            get => GeoObjectType.Point;
            set { }
        }
        public override List<SymbolInfo> MakeSymbolInfos()
        {
            return new List<SymbolInfo>() { GetSymbolInfo() };
        }

        public string ImageFileName
        {
            get => _imageFileName;
            set
            {
                _imageFileName = value;
                // Changing the file drops the cached bitmap and MapWinGIS Image so both reload from
                // the new path.
                _bitmapImage = null;
                _image = null;
            }
        }
        public double Size
        {
            get => GetSize();
            set => SetSize(value);
        }
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double Angle { get; set; }
        public double XOffset { get; set; }
        public double YOffset { get; set; }


        public float BorderWidth { get; set; }
        public SymbolColor BorderColor { get; set; }
        /// <summary>
        /// Color is an alias for BorderColor, so reading or writing either one touches the same
        /// value.
        /// </summary>
        public SymbolColor Color
        {
            get => BorderColor;
            set => BorderColor = value;
        }

        /// <summary>
        /// Opens the file on first access and caches the result. A failed open returns null, and
        /// because null is not cached, the next access tries again.
        /// </summary>
        public Image Image => _image ?? (_image = GetImage());
        public Image GetImage()
        {
            var img = new Image();
            // The image format is picked from the file extension; if Open reports failure the
            // method returns null.
            return img.Open(ImageFileName, ImageType.USE_FILE_EXTENSION, true, null) ? img : null;
        }
        public BitmapImage GetBitmapImage()
        {
            // A relative ImageFileName is resolved to an absolute path for the Uri.
            return _bitmapImage ?? (_bitmapImage = new BitmapImage(new Uri(System.IO.Path.GetFullPath(ImageFileName))));
        }

        /// <summary>
        /// An explicitly set size wins. Otherwise the smaller side of the cached bitmap is used, so
        /// a 64x32 bitmap gives 32. With no bitmap loaded yet, the result is 0.
        /// </summary>
        private double GetSize()
        {
            if (_size != null) return (double)_size;
            return _bitmapImage != null 
                ? Math.Min(_bitmapImage.Width, _bitmapImage.Height) 
                : 0;
        }
        private void SetSize(double size)
        {
            // The scale is taken from the longer side so the whole image fits, e.g. a 64x32 bitmap
            // at size 16 gives ScaleX = ScaleY = 0.25. With no bitmap yet the scales are left
            // unchanged and only the size is stored.
            if (_bitmapImage != null)
            {
                if (_bitmapImage.Width > _bitmapImage.Height)
                {
                    ScaleX = size / _bitmapImage.Width;
                    ScaleY = ScaleX;
                }
                else
                {
                    ScaleY = size / _bitmapImage.Height;
                    ScaleX = ScaleY;
                }
            }
            _size = size;
        }

        public void SetPicture(BitmapImage symbolImage)
        {
            _bitmapImage = symbolImage;
        }

        public SymbolInfo GetSymbolInfo()
        {
            // Loads the bitmap first so that Size, when it was not set explicitly, falls back to
            // the bitmap's smaller side instead of 0.
            GetBitmapImage();
            // Adds a 2-pixel margin on each side. For example, Size 32 gives a 36x36 canvas with
            // the image in the 32x32 square at (2,2); the int casts below truncate fractional
            // sizes.
            var width = Size + 4;
            var height = Size + 4;
            var dpiScale = 96;

            var bitmap = new RenderTargetBitmap((int)width, (int)height, dpiScale, dpiScale, System.Windows.Media.PixelFormats.Pbgra32);
            var dv = new DrawingVisual();
            using (var drawingContext = dv.RenderOpen())
            {
                var x = (bitmap.Width / 2) - Size / 2;
                var y = (bitmap.Height / 2) - Size / 2;
                var rectangle = new Rect(x, y, Size, Size);

                // The picture is stretched into a square target regardless of its own aspect
                // ratio.
                drawingContext.DrawImage(GetBitmapImage(), rectangle);

                drawingContext.Close();
            }
            // Render runs after the context is closed, because drawing content is only committed
            // on close.
            bitmap.Render(dv);
            return new SymbolInfo(bitmap, "", this);
        }

        /// <summary>
        /// Takes the MapWinGIS Image width, which opens the file if needed, rather than the
        /// bitmap's longer side used by SetSize. For example, Size 16 and a 64-pixel-wide image
        /// give scales of 0.25.
        /// </summary>
        public void CalculateScales()
        {
            var scale = Size / Image.Width;
            ScaleX = scale;
            ScaleY = scale;
        }

        /// <summary>
        /// The cached images are not carried over; the copy loads them again on demand.
        /// </summary>
        public override ISymbol Clone()
        {
            return new PictureMarkerSymbol(ImageFileName)
            {
                ScaleX      = ScaleX,
                ScaleY      = ScaleY,
                Angle       = Angle,
                XOffset     = XOffset,
                YOffset     = YOffset,
                _size       = _size,
                BorderWidth = BorderWidth,
                BorderColor = BorderColor?.Clone()
            };
        }
        /// <summary>
        /// Angle, offsets and the stored size are not compared. Scales may differ by up to 0.0001
        /// and border width by up to 0.001.
        /// </summary>
        public override bool Equals(ISymbol symbol)
        {
            if (!(symbol is PictureMarkerSymbol symbol1)) return false;
            if(ImageFileName != symbol1.ImageFileName) return false;
            if(Math.Abs(ScaleX - symbol1.ScaleX) > 0.0001) return false;
            if(Math.Abs(ScaleY - symbol1.ScaleY) > 0.0001) return false;
            if(Math.Abs(BorderWidth - symbol1.BorderWidth) > 0.001) return false;
            if(!SymbolColorExtensions.AreEquals(BorderColor, symbol1.BorderColor)) return false;
            return true;
        }
    }
}
