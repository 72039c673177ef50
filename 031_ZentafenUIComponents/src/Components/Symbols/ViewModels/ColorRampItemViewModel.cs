/*
 * Wraps a color ramp as a selectable list item and draws its colors into a horizontal strip bitmap
 * used as the preview. The constructor and the width and height setters call UpdatePreview, which
 * collects the colors and paints one equal-width rectangle per color. Instance previews reuse
 * render targets that are cached by size in a static list shared by every instance. The static
 * overloads create a new target on each call. ToColorScheme turns the same color sequence into
 * evenly spaced breaks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ColorMine.ColorSpaces;
using Zentafen.Common.Entities;
using Zentafen.Common.Interfaces;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Entities;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Utils;
using Zentafen.UIBase;
using MapWinGIS;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

[DebuggerDisplay("ColorRampItemViewModel: {Text}")]
public class ColorRampItemViewModel : BaseViewModel
{
    private BitmapSource? _previewImage;
    /// <summary>
    /// Set just before the constructor draws the first preview; the instance renderer returns
    /// without drawing while it is false.
    /// </summary>
    private readonly bool _initialized;

    private IColorRamp? _colorRamp;

    /// <summary>
    /// Keyed by "width_height", for example "160_24", so items of the same size reuse one target
    /// that is cleared before each use.
    /// </summary>
    private static readonly SortedList<string, RenderTargetBitmap> _slRenderBitmaps = new();

    private int _previewImageWidth;
    private int _previewImageHeight;

    public ColorRampItemViewModel(int index, IColorRamp? colorRamp, string text, int? colorRampWidth)
    {
        // Without a width the strip is 160 by 24.
        _previewImageWidth = colorRampWidth ?? 160;
        _previewImageHeight = 24;

        Index = index;
        _colorRamp = colorRamp;
        // Algorithmic ramps get an " (A)" suffix so they can be told apart in the list.
        Text = colorRamp is AlgorithmicColorRamp ? text + " (A)" : text;
        _initialized = true;
        ShowCountColumn = true;
        UpdatePreview();
    }

    public static string IsSelectedProperty => nameof(IsSelected);
    public int Index { get; }

    public BitmapSource? PreviewImage
    {
        get => _previewImage;
        set => _previewImage = value;
    }

    public string Text { get; }
    public bool ShowCountColumn { get; }

    /// <summary>
    /// Assumes a preview has been rendered; if rendering failed, PreviewImage is null and this
    /// throws.
    /// </summary>
    public double ImageWidth => _previewImage!.Width;

    public double ImageHeight => _previewImage!.Height;

    public IColorRamp? ColorRamp
    {
        get => _colorRamp;
        set => _colorRamp = value;
    }

    public StaticColorRamp? StaticColorRamp => _colorRamp as StaticColorRamp;

    public int PreviewImageWidth
    {
        get => _previewImageWidth;
        set
        {
            _previewImageWidth = value;
            // Each size change re-renders, so setting the width and then the height draws twice.
            UpdatePreview();
        }
    }

    public int PreviewImageHeight
    {
        get => _previewImageHeight;
        set
        {
            _previewImageHeight = value;
            UpdatePreview();
        }
    }

    private bool _isSelected;

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            // Skips the notification when the value is unchanged.
            if (_isSelected == value)
                return;
            _isSelected = value;
            OnPropertyChanged(IsSelectedProperty);
        }
    }

    private void UpdatePreview()
    {
        var list = new List<Color>();
        // Static ramps supply their stored colors directly. Other ramps are stepped with NextColor
        // Size times from Reset, then reset again so later readers start at the first color.
        if (StaticColorRamp != null)
        {
            foreach (var dbColor in StaticColorRamp.DbColors)
            {
                var color = dbColor.ToColor();
                list.Add(color);
            }
        }
        else
        {
            _colorRamp!.Reset();
            for (var i = 0; i < _colorRamp.Size; ++i)
            {
                var color = _colorRamp.NextColor().ToColor();
                list.Add(color);
            }

            _colorRamp.Reset();
        }

        RenderColorRamp(PreviewImageWidth, PreviewImageHeight, list);
    }

    private void RenderColorRamp(int width, int height, List<Color> colors)
    {
        // Any rendering exception is swallowed, and PreviewImage keeps its previous value.
        try
        {
            if (!_initialized)
                return;

            double x = 0;
            double y = 0;
            // Width 160 with 5 colors gives 32 units each; with 3 colors it gives 53.33, a
            // fraction, which is why the rectangles snap to device pixels. With no colors the loop
            // never runs and the strip stays blank.
            var dWidth = (double)width / colors.Count;
            var rtb = GetRenderTargetBitmap(width, height);
            foreach (var color in colors)
            {
                var r = new Rectangle { SnapsToDevicePixels = true, Fill = new SolidColorBrush(color) };
                r.Measure(new Size(dWidth, height));
                r.Arrange(new Rect(x, y, dWidth, height));
                rtb.Render(r);
                x += dWidth;
            }

            var bitmap = rtb.ToBitmapImage();
            // A frozen bitmap can be read from threads other than the one that created it.
            if (bitmap.CanFreeze)
                bitmap.Freeze();
            PreviewImage = bitmap;
        }
        catch (Exception)
        {
            // ignored
        }
    }

    public static BitmapImage? RenderColorRamp(IColorRamp? colorRamp, int width, int height)
    {
        var list = new List<Color>();
        // Needs a non-null ramp. The ramp is reset before and after stepping, so the caller's
        // position is left at the start.
        colorRamp!.Reset();
        for (var i = 0; i < colorRamp.Size; ++i)
        {
            var color = colorRamp.NextColor().ToColor();
            list.Add(color);
        }

        colorRamp.Reset();
        return RenderColorRamp(list, width, height);
    }
    
    public static BitmapImage? RenderColorRamp(List<Color> colors, int width, int height)
    {
        double x = 0;
        double y = 0;
        var dWidth = (double)width / colors.Count;

        // At 96 dpi, device-independent units match pixels one to one.
        var rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
        foreach (var color in colors)
        {
            var r = new Rectangle { SnapsToDevicePixels = true, Fill = new SolidColorBrush(color) };
            r.Measure(new Size(dWidth, height));
            r.Arrange(new Rect(x, y, dWidth, height));
            rtb.Render(r);
            x += dWidth;
        }

        var bitmap = rtb.ToBitmapImage();
        if(bitmap.CanFreeze)
            bitmap.Freeze();
        return bitmap;
    }

    private static RenderTargetBitmap GetRenderTargetBitmap(int width, int height)
    {
        var key = $"{width}_{height}";
        if (!_slRenderBitmaps.ContainsKey(key))
        {
            var rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            _slRenderBitmaps.Add(key, rtb);
        }
        else
        {
            // Clears what the previous item drew into this shared target.
            _slRenderBitmaps[key].Clear();
        }

        return _slRenderBitmaps[key];
    }

    public ColorScheme ToColorScheme()
    {
        ColorScheme retval = new ColorSchemeClass();
        _colorRamp!.Reset();
        double min = 0;
        // A ramp of size 4 gives breaks at 0, 0.25, 0.5 and 0.75, each starting one color band.
        double step = 1D / _colorRamp.Size;
        for (var i = 0; i < _colorRamp.Size; ++i)
        {
            // The color is passed to AddBreak as an unsigned integer.
            var colorUint = _colorRamp.NextColor().ToColor().ColorToUInt();
            retval.AddBreak(min, colorUint);
            min += step;
        }

        _colorRamp.Reset();
        return retval;
    }
}
