/*
 * Describes a polygon fill taken from a picture, with scale, angle and an optional border. The
 * picture is identified by a file name or, when there is none, by a MapWinGIS image object held in
 * memory. GetImage gives MapWinGIS a vertically flipped copy of the file, GetBitmapImage gives WPF
 * a cached bitmap of the same file, and GetSymbolInfo paints that bitmap into a small icon.
 * Setting ImageFileName clears the cache, so the next call reloads the file. AsLineSymbol turns
 * the border into a solid line symbol.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using MapWinGIS;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zentafen.LibSymbol.Symbol
{
    public class PictureFillSymbol : Symbol, IPictureFillSymbol
    {
        /// <summary>
        /// Lazily loaded by GetBitmapImage and cleared by the ImageFileName setter.
        /// </summary>
        private BitmapImage _bitmapImage;
        /// <summary>
        /// The backing field is hidden from debugger windows, so only the ImageFileName property
        /// appears there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _imageFileName;
        /// <summary>
        /// Set by SetImage only when the image has no file name; GetImage returns it only while
        /// ImageFileName is null.
        /// </summary>
        private Image _image;

        public PictureFillSymbol()
        {
            ScaleX = 1;
            ScaleY = 1;
            Angle = 0;
        }

        public PictureFillSymbol(string imageFileName)
        {
            ImageFileName = imageFileName;
            ScaleX = 1;
            ScaleY = 1;
            Angle = 0;
        }

        public override LibSymbolType SymbolType
        {
            get { return LibSymbolType.PictureFillSymbol; }
        }

        public override GeoObjectType GeoObjectType
        {
            get { return GeoObjectType.Polygon; }
            set { }
        }

        public override System.Collections.Generic.List<SymbolInfo> MakeSymbolInfos()
        {
            var list = new System.Collections.Generic.List<SymbolInfo>(1);
            System.Runtime.InteropServices.CollectionsMarshal.SetCount(list, 1);
            System.Runtime.InteropServices.CollectionsMarshal.AsSpan(list)[0] = GetSymbolInfo();
            return list;
        }

        public override ISymbol Clone()
        {
            // Passing the file name through the constructor leaves the clone's bitmap cache empty,
            // so the clone loads its own bitmap the first time it is asked for one.
            return new PictureFillSymbol(ImageFileName)
            {
                ScaleX = ScaleX,
                ScaleY = ScaleY,
                BorderWidth = BorderWidth,
                BorderColor = BorderColor?.Clone(),
                Angle = this.Angle
            };
        }

        public override bool Equals(ISymbol symbol)
        {
            // The check is on the concrete class, so other IPictureFillSymbol implementations
            // never count as equal.
            if (!(symbol is PictureFillSymbol otherPic)) return false;
            // File names are compared as exact ordinal strings; for example, "a.png" and "A.png"
            // differ.
            if (ImageFileName != otherPic.ImageFileName) return false;
            if (Math.Abs(ScaleX - otherPic.ScaleX) > 0.0001) return false;
            if (Math.Abs(ScaleY - otherPic.ScaleY) > 0.0001) return false;
            if (Math.Abs(BorderWidth - otherPic.BorderWidth) > 0.0001) return false;
            if (!SymbolColorExtensions.AreEquals(BorderColor, otherPic.BorderColor)) return false;
            // Angles within 0.001 count as equal; the scales and border width use 0.0001.
            if (Math.Abs(Angle - otherPic.Angle) > 0.001) return false;
            return true;
        }

        public string ImageFileName
        {
            get { return _imageFileName; }
            set
            {
                _imageFileName = value;
                // The cache is dropped even when the new name equals the old one.
                this._bitmapImage = null;
            }
        }

        public double ScaleX { get; set; }

        public double ScaleY { get; set; }

        public double Angle { get; set; }

        public float BorderWidth { get; set; }

        public SymbolColor BorderColor { get; set; }

        /// <summary>
        /// A picture fill has no single color: reads give null, and writes are dropped.
        /// </summary>
        public SymbolColor Color { get { return null; } set { } }

        public SymbolColor TransparentColor { get; set; }

        public Image GetImage()
        {
            if (this.ImageFileName != null)
            {
                Image picture = new ImageClass();

                // Open must succeed before the file is read a second time through System.Drawing.
                // If Open fails, the method returns null.
                if (picture.Open(ImageFileName, ImageType.USE_FILE_EXTENSION, true, null))
                {
                    var img = System.Drawing.Image.FromFile(ImageFileName);
                    // The picture handed on is flipped top to bottom relative to the file on disk.
                    img.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipY);
                    picture.Picture = ImgUtils.ToIPictureDisp(img);
                    return picture;
                }
                return null;
            }
            // With no file name, the in-memory image set through SetImage is returned, or null if
            // none was set.
            return _image;
        }

        public void SetImage(Image image)
        {
            // Once a file name exists, SetImage does nothing. An image that has a file name
            // contributes only that name, and the image object itself is not kept. The image must
            // not be null.
            if (this.ImageFileName == null)
            {
                if (!string.IsNullOrWhiteSpace(image.Filename))
                {
                    ImageFileName = image.Filename;
                }
                else
                {
                    _image = image;
                }
            }
        }

        public BitmapImage GetBitmapImage()
        {
            // The bitmap is loaded once and cached until ImageFileName changes; a relative
            // ImageFileName is resolved to an absolute path.
            if (ImageFileName == null) return null;
            return _bitmapImage ?? (_bitmapImage = new BitmapImage(new Uri(System.IO.Path.GetFullPath(ImageFileName))));
        }

        public SymbolInfo GetSymbolInfo()
        {
            var drawTarget =
                new RenderTargetBitmap(16, 12, 96, 96, PixelFormats.Pbgra32);
            var vis = new AliasedVisual();
            var g = vis.RenderOpen();
            var brush = new ImageBrush(GetBitmapImage());
            // A null pen means the rectangle is filled with no outline.
            g.DrawRectangle(brush, null, new Rect(2,2, drawTarget.Width -4, drawTarget.Height -4));
            g.Close();

            drawTarget.Render(vis);
            return new SymbolInfo(drawTarget, "", this);
        }

        public ILineSymbol AsLineSymbol()
        {
            // The border's width and color become a solid simple line.
            return new SimpleLineSymbol(this.BorderWidth, this.BorderColor, LineSymbolStyle.Solid);
        }
    }
}
