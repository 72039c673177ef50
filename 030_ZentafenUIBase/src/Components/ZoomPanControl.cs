/*
 * Shows one content element zoomed and panned, and reports that view to an owning ScrollViewer.
 * ContentScale and the two offsets are dependency properties, and any change to them runs
 * OnViewChanged. OnViewChanged copies them into a translate-then-scale transform on the content
 * and asks the ScrollViewer to refresh. MeasureOverride records the content's natural size and
 * ArrangeOverride the visible size. The IScrollInfo members convert between content units and
 * pixels by multiplying or dividing by ContentScale.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Zentafen.UIBase.Components
{
    /// <summary>
    /// A content control that shows its content scaled by ContentScale and shifted so that the
    /// content point (ContentOffsetX, ContentOffsetY) is at its top left corner. Inside a
    /// ScrollViewer with CanContentScroll it drives the scroll bars (IScrollInfo).
    /// </summary>
    public class ZoomPanControl : ContentControl, IScrollInfo
    {
        /// <summary>
        /// Coerced into 0.1 to 10 before it is stored, so every reader, including the centring in
        /// ZoomAbout, sees the clamped value.
        /// </summary>
        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register(nameof(ContentScale),
            typeof(double), typeof(ZoomPanControl), new FrameworkPropertyMetadata(1.0, OnViewChanged, CoerceScale));

        public static readonly DependencyProperty ContentOffsetXProperty = DependencyProperty.Register(nameof(ContentOffsetX),
            typeof(double), typeof(ZoomPanControl), new FrameworkPropertyMetadata(0.0, OnViewChanged));

        public static readonly DependencyProperty ContentOffsetYProperty = DependencyProperty.Register(nameof(ContentOffsetY),
            typeof(double), typeof(ZoomPanControl), new FrameworkPropertyMetadata(0.0, OnViewChanged));

        private const double MinScale = 0.1;
        private const double MaxScale = 10;
        /// <summary>
        /// Pixels per line or wheel step; the Line methods divide it by ContentScale, so at scale 2
        /// one step moves 10 content units, still 20 pixels on screen.
        /// </summary>
        private const double LineStep = 20;

        /// <summary>
        /// Created once and attached to each new content, so OnViewChanged only updates their
        /// values.
        /// </summary>
        private readonly ScaleTransform _scale = new ScaleTransform();
        private readonly TranslateTransform _translate = new TranslateTransform();
        /// <summary>
        /// Content size at scale 1, from MeasureOverride; _viewport is the control's own size in
        /// pixels.
        /// </summary>
        private Size _unscaledExtent;
        private Size _viewport;

        public ZoomPanControl()
        {
            ClipToBounds = true;
        }

        public double ContentScale { get => (double)GetValue(ContentScaleProperty); set => SetValue(ContentScaleProperty, value); }
        public double ContentOffsetX { get => (double)GetValue(ContentOffsetXProperty); set => SetValue(ContentOffsetXProperty, value); }
        public double ContentOffsetY { get => (double)GetValue(ContentOffsetYProperty); set => SetValue(ContentOffsetYProperty, value); }

        /// <summary>Width and height of the visible part, in content units.</summary>
        public double ContentViewportWidth => _viewport.Width / ContentScale;
        public double ContentViewportHeight => _viewport.Height / ContentScale;

        /// <summary>Shows the whole content.</summary>
        public void ScaleToFit()
        {
            // Before any measure the extent is 0 by 0, and ZoomInTo then returns without change.
            ZoomInTo(new Rect(0, 0, _unscaledExtent.Width, _unscaledExtent.Height));
        }

        /// <summary>Scales so that rect (content units) fills the view, centred.</summary>
        public void ZoomInTo(Rect rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0) return;
            // The smaller ratio keeps all of rect visible: viewport 800 by 600 and rect 400 by 100
            // give min(2, 6) = 2.
            ZoomAbout(rect, Math.Min(_viewport.Width / rect.Width, _viewport.Height / rect.Height));
        }

        /// <summary>Scales down so that what the view shows now fits into rect, centred on rect.</summary>
        public void ZoomOutTo(Rect rect)
        {
            if (ContentViewportWidth <= 0 || ContentViewportHeight <= 0) return;
            // Example: scale 1, viewport 800 by 600 and rect 400 by 300 give 1 * min(0.5, 0.5) =
            // 0.5.
            ZoomAbout(rect, ContentScale * Math.Min(rect.Width / ContentViewportWidth, rect.Height / ContentViewportHeight));
        }

        private void ZoomAbout(Rect rect, double scale)
        {
            // Scale is set first because the centring reads ContentViewportWidth, which depends on
            // the coerced scale: 800 pixels at scale 2 give 400, so rect X 100, Width 400 yields
            // offset 100 + 200 - 200 = 100.
            ContentScale = scale;
            ContentOffsetX = rect.X + rect.Width / 2 - ContentViewportWidth / 2;
            ContentOffsetY = rect.Y + rect.Height / 2 - ContentViewportHeight / 2;
        }

        private static object CoerceScale(DependencyObject d, object value) => Math.Max(MinScale, Math.Min(MaxScale, (double)value));

        private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ZoomPanControl)d;
            c._scale.ScaleX = c._scale.ScaleY = c.ContentScale;
            c._translate.X = -c.ContentOffsetX;
            c._translate.Y = -c.ContentOffsetY;
            // Extent and offsets both derive from these values, so the scroll bars must be
            // refreshed.
            c.ScrollOwner?.InvalidateScrollInfo();
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent is UIElement element)
            {
                // Translate runs before scale, so content point p is drawn at (p - offset) *
                // scale; offset 100 at scale 2 puts content x 150 at pixel 100.
                element.RenderTransform = new TransformGroup { Children = { _translate, _scale } };
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var child = VisualTreeHelper.GetChildrenCount(this) > 0 ? VisualTreeHelper.GetChild(this, 0) as UIElement : null;
            // Infinite room lets the child report its natural size, which becomes the unscaled
            // extent.
            child?.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _unscaledExtent = child?.DesiredSize ?? new Size();
            // Takes all the space offered, using the content size only where the parent's room is
            // unlimited.
            return new Size(double.IsInfinity(constraint.Width) ? _unscaledExtent.Width : constraint.Width,
                double.IsInfinity(constraint.Height) ? _unscaledExtent.Height : constraint.Height);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var child = VisualTreeHelper.GetChildrenCount(this) > 0 ? VisualTreeHelper.GetChild(this, 0) as UIElement : null;
            // Arranged unscaled at its natural size; zoom and pan come only from the render
            // transform.
            child?.Arrange(new Rect(child.DesiredSize));
            _viewport = arrangeBounds;
            ScrollOwner?.InvalidateScrollInfo();
            return arrangeBounds;
        }

        #region IScrollInfo
        public bool CanVerticallyScroll { get; set; }
        public bool CanHorizontallyScroll { get; set; }
        public ScrollViewer ScrollOwner { get; set; }
        /// <summary>
        /// Reported in pixels: content width 500 at scale 2 gives an extent of 1000.
        /// </summary>
        public double ExtentWidth => _unscaledExtent.Width * ContentScale;
        public double ExtentHeight => _unscaledExtent.Height * ContentScale;
        public double ViewportWidth => _viewport.Width;
        public double ViewportHeight => _viewport.Height;
        public double HorizontalOffset => ContentOffsetX * ContentScale;
        public double VerticalOffset => ContentOffsetY * ContentScale;

        /// <summary>
        /// Converts pixels back to content units: offset 300 at scale 2 stores 150.
        /// </summary>
        public void SetHorizontalOffset(double offset) => ContentOffsetX = offset / ContentScale;
        public void SetVerticalOffset(double offset) => ContentOffsetY = offset / ContentScale;
        public void LineUp() => ContentOffsetY -= LineStep / ContentScale;
        public void LineDown() => ContentOffsetY += LineStep / ContentScale;
        public void LineLeft() => ContentOffsetX -= LineStep / ContentScale;
        public void LineRight() => ContentOffsetX += LineStep / ContentScale;
        /// <summary>
        /// One page is a full visible height or width in content units.
        /// </summary>
        public void PageUp() => ContentOffsetY -= ContentViewportHeight;
        public void PageDown() => ContentOffsetY += ContentViewportHeight;
        public void PageLeft() => ContentOffsetX -= ContentViewportWidth;
        public void PageRight() => ContentOffsetX += ContentViewportWidth;
        public void MouseWheelUp() => LineUp();
        public void MouseWheelDown() => LineDown();
        public void MouseWheelLeft() => LineLeft();
        public void MouseWheelRight() => LineRight();

        /// <summary>
        /// Leaves the offsets unchanged and returns the rectangle as given.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle) => rectangle;
        #endregion
    }
}
