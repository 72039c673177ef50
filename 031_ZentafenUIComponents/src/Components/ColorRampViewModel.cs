/*
 * Draws an IColorRampOff as a bitmap strip of equal-width solid rectangles, one per colour
 * interval in the ramp's enumeration order, and publishes it through ColorRampImage with a change
 * notification. Setting ColorRamp, ImageWidth or ImageHeight each starts a fresh render from the
 * stored ramp and the current width. Any exception during rendering leaves the previous image in
 * place.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Interfaces;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Components
{
    public class ColorRampViewModel : BaseViewModel
    {
        private BitmapSource _colorRampImage;
        private IColorRampOff _colorRamp;
        private int _imageWidth;
        private int _imageHeight;
        /// <summary>
        /// Stays false while the constructor assigns ImageWidth, so that first setter call skips
        /// rendering; no ramp has been stored at that point.
        /// </summary>
        private readonly bool _initialized;

        public ColorRampViewModel()
        {
            ImageWidth = 340;
            _initialized = true;
        }

        /// <summary>
        /// Property name string passed to OnPropertyChanged whenever ColorRampImage is assigned.
        /// </summary>
        public static string ColorRampImageProperty
        {
            get { return "ColorRampImage"; }
        }

        public int ImageWidth
        {
            get { return _imageWidth; }
            set
            {
                _imageWidth = value;
                RenderColorRamp(ImageWidth, 50);
            }
        }

        public int ImageHeight
        {
            get { return _imageHeight; }
            set
            {
                _imageHeight = value;
                RenderColorRamp(ImageWidth, 50);
            }
        }

        public BitmapSource ColorRampImage
        {
            get { return _colorRampImage; }
            set
            {
                _colorRampImage = value;
                OnPropertyChanged(ColorRampImageProperty);
            }
        }

        public IColorRampOff ColorRamp
        {
            get { return _colorRamp; }
            set
            {
                SetColorRamp(value);
            }
        }

        private void SetColorRamp(IColorRampOff colorRamp)
        {
            _colorRamp = colorRamp;
            RenderColorRamp(ImageWidth, 50);
        }

        private void RenderColorRamp(int width, int height)
        {
            try
            {
                if (!_initialized) return;
                // A null ramp throws here and the exception is swallowed by the catch below, so
                // ColorRampImage keeps its prior value.
                var colors = _colorRamp.Select(colorInterval => colorInterval.Color.ToColor()).ToList();

                double top = 0;
                double left = 0;
                // Each colour gets an equal slice, e.g. width 340 with 4 colours gives 85 px
                // slices placed at left 0, 85, 170 and 255. With an empty ramp no rectangle is
                // drawn and a blank bitmap is published.
                double rectWidth = (double)width / colors.Count;

                var rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                foreach (var c in colors)
                {
                    var rect = new Rectangle();
                    rect.SnapsToDevicePixels = true;
                    rect.Fill = new SolidColorBrush(c);
                    rect.Measure(new Size(rectWidth, height));
                    rect.Arrange(new Rect(left, top, rectWidth, height));
                    rtb.Render(rect);
                    left += rectWidth;
                }
                ColorRampImage = rtb;
            }
            catch (Exception)
            {

            }
        }
    }
}
