using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using MapWinGIS;
using Point = System.Windows.Point;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// A scale bar on a page layout: NumberOfTicks segments of SegmentDistance ground units each, drawn
/// at the scale of the layout map as alternating black and white boxes, with a tick and a label at
/// every segment end.
/// </summary>
public class ScalebarViewModel : ResizeChildControlsViewModel
{
    private const double BarHeight = 6;
    private const double TickLength = 3;
    private const double EnglishMile = 1609.344;

    private DrawingGroup _currentScalebarGroup;
    private double _imageWidth;
    private double _imageHeight;

    public ScalebarViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
        : base(layoutViewModel, layoutToolbarViewModel)
    {
        LayoutViewModel.LayoutMapControlViewModel.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == LayoutMapControlViewModel.MapScaleProperty)
            {
                RefreshScaleBar(OutlineWidth, OutlineHeight);
            }
        };
    }

    public int NumberOfTicks { get; set; } = 4;

    /// <summary>Ground length of one segment in ScalebarUnit; 0 lets the bar choose one that fills its width.</summary>
    public double SegmentDistance { get; set; }

    /// <summary>A tkUnitsOfMeasure value; -1 (unknown) counts as metres.</summary>
    public int ScalebarUnit { get; set; } = (int)tkUnitsOfMeasure.umMeters;

    public FontFamily FontFamily { get; set; } = new FontFamily("Arial");
    public double FontSize { get; set; } = 9;

    public DrawingGroup CurrentScalebarGroup
    {
        get => _currentScalebarGroup;
        private set { _currentScalebarGroup = value; OnPropertyChanged(nameof(CurrentScalebarGroup)); OnPropertyChanged(nameof(ScalebarImage)); }
    }

    public ImageSource ScalebarImage => CurrentScalebarGroup == null ? null : new DrawingImage(CurrentScalebarGroup);

    public double ImageWidth { get => _imageWidth; set { _imageWidth = value; OnPropertyChanged(nameof(ImageWidth)); } }
    public double ImageHeight { get => _imageHeight; set { _imageHeight = value; OnPropertyChanged(nameof(ImageHeight)); } }

    private double UnitInMeters => ScalebarUnit switch
    {
        (int)tkUnitsOfMeasure.umKilometers => 1000,
        (int)tkUnitsOfMeasure.umMiles => EnglishMile,
        _ => 1,
    };

    private string UnitName => ScalebarUnit switch
    {
        (int)tkUnitsOfMeasure.umKilometers => "km",
        (int)tkUnitsOfMeasure.umMiles => "mi",
        _ => "m",
    };

    /// <summary>
    /// Draws the bar again at the current map scale. While the bar may be resized, the segment
    /// length is chosen (1, 2 or 5 times a power of ten) so the bar fits the given width.
    /// </summary>
    public void RefreshScaleBar(double width, double height)
    {
        var mapScale = LayoutViewModel.MapScale;
        if (mapScale <= 0 || NumberOfTicks <= 0)
        {
            return;
        }
        // One layout pixel is 1 / PaperPixelFactor mm of paper, that is mapScale times as much on the ground.
        var metersPerPixel = mapScale / LayoutViewModel.PaperPixelFactor / 1000;
        if (!LockThumbs && width > 0 || SegmentDistance <= 0)
        {
            var fit = Math.Max(width, 100) * 0.9 * metersPerPixel / NumberOfTicks / UnitInMeters;
            var power = Math.Pow(10, Math.Floor(Math.Log10(fit)));
            var first = fit / power;
            SegmentDistance = (first >= 5 ? 5 : first >= 2 ? 2 : 1) * power;
        }
        var segmentWidth = SegmentDistance * UnitInMeters / metersPerPixel;

        var group = new DrawingGroup();
        var pen = new Pen(Brushes.Black, 1);
        for (var i = 0; i < NumberOfTicks; i++)
        {
            group.Children.Add(new GeometryDrawing(i % 2 == 0 ? Brushes.Black : Brushes.White, pen,
                new RectangleGeometry(new Rect(i * segmentWidth, 0, segmentWidth, BarHeight))));
        }
        for (var i = 0; i <= NumberOfTicks; i++)
        {
            var x = i * segmentWidth;
            group.Children.Add(new GeometryDrawing(null, pen, new LineGeometry(new Point(x, 0), new Point(x, BarHeight + TickLength))));

            var label = (i * SegmentDistance).ToString(CultureInfo.CurrentCulture) + (i == NumberOfTicks ? " " + UnitName : string.Empty);
            var text = new FormattedText(label, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), FontSize, Brushes.Black, 1.0);
            var textGroup = new DrawingGroup();
            using (var dc = textGroup.Open())
            {
                dc.DrawText(text, new Point(x - (i == NumberOfTicks ? 0 : text.Width / 2), BarHeight + TickLength));
            }
            group.Children.Add(textGroup);
        }
        group.Freeze();
        CurrentScalebarGroup = group;
        ImageWidth = group.Bounds.Width;
        ImageHeight = group.Bounds.Height;
    }

    /// <summary>Shows the scale bar dialog; on OK the bar takes the new segments, unit and resize mode.</summary>
    public void OpenPropertiesDialog(object param)
    {
        var dialog = new ScalebarPropertiesViewModel
        {
            NumberOfSegments = NumberOfTicks,
            ScalebarUnit = ScalebarUnit,
            SegmentDistance = SegmentDistance,
            UseResize = !LockThumbs,
        };
        if (DialogService.Instance.ShowDialog<ScalebarProperties>(this, dialog) != true) return;
        NumberOfTicks = dialog.NumberOfSegments;
        SegmentDistance = dialog.SegmentDistance;
        ScalebarUnit = dialog.ScalebarUnit;
        LockThumbs = !dialog.UseResize;
        RefreshScaleBar(OutlineWidth, OutlineHeight);
        LayoutViewModel.SetLayoutDirty();
    }
}
