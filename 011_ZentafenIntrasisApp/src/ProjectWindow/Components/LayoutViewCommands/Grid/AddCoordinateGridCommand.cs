/*
 * Builds a coordinate grid for the layout's map frame from the map's current extents. UpdateGrid
 * picks one interval for both axes from a quarter of the larger extent side, snaps the extent
 * centre to that interval to get an origin, clears the previous grid, and then adds labelled line
 * view models. For the tick style it also adds tick view models at every line crossing. The
 * extents, origin, interval, font and both line lists are fields shared by the helpers, so
 * AddGridLines and the tick step only work after UpdateGrid has filled them. GridRounding holds
 * the step tables and the rounding used for the interval and origin.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Utils;

namespace Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid;

internal class AddCoordinateGridCommand
{
    /// <summary>
    /// The interval comes from the larger extent side divided by this, which gives roughly four
    /// grid lines along that side.
    /// </summary>
    private const int GridSteps = 4;
    private const int GridDbColor = 7237230;

    private readonly LayoutViewModel _layoutVm;

    private FontFamily? _fontFamily;
    private float _fontSize;
    private SolidColorBrush? _fontColor;
    private SolidColorBrush? _gridColor;

    /// <summary>
    /// Map extents captured by UpdateGrid; the helpers dereference this field with !, so that call
    /// must have run first.
    /// </summary>
    private MapWinGIS.Extents? _mapExtents;
    /// <summary>
    /// The origin is the extent centre snapped to a multiple of the interval; GetPosX and GetPosY
    /// step back from it to find the first line.
    /// </summary>
    private double _xOrigin;
    private double _yOrigin;
    /// <summary>
    /// Both sizes get the same value, so grid cells are square in map units.
    /// </summary>
    private double _xIntervalSize;
    private double _yIntervalSize;

    /// <summary>
    /// Filled by AddGridLines and read again by AddGridTicks to place ticks at the crossings.
    /// </summary>
    private List<LayoutGridLineViewModel>? _horizontalLines;
    private List<LayoutGridLineViewModel>? _verticalLines;

    public AddCoordinateGridCommand(LayoutViewModel layoutVm)
    {
        _layoutVm = layoutVm ?? throw new ArgumentNullException(nameof(layoutVm));
    }

    public void UpdateGrid(GridType gridType)
    {
        _fontFamily = new FontFamily("Verdana");
        _fontSize = 11;
        _fontColor = new SolidColorBrush(Colors.Black);
        _gridColor = new SolidColorBrush(ColorHelper.ToColor(GridDbColor));
        // Save map extents.
        _mapExtents = _layoutVm.LayoutMapControlViewModel.GetExtents();
        _layoutVm.LayoutMapControlViewModel.GridType = gridType;
        // Example: with xMin 1000, width 4000, yMin 5000 and height 3000, the step is 4000 / 4 =
        // 1000, which StepRound keeps as 1000.
        var xInterval = GridRounding.StepRound(Math.Max(_mapExtents.Width, _mapExtents.Height) / GridSteps, out var interval);
        _xIntervalSize = xInterval;
        _yIntervalSize = xInterval;
        
        // Intervals of 1 or more come from the whole-number table, so the cast to int is exact;
        // smaller intervals use the double overload. In the example, the centres 3000 and 6500
        // snap to 3000 and 7000.
        if (xInterval >= 1)
        {
            _xOrigin = GridRounding.RoundOff((_mapExtents.Width / 2) + _mapExtents.xMin, (int)xInterval);
            _yOrigin = GridRounding.RoundOff((_mapExtents.Height / 2) + _mapExtents.yMin, (int)xInterval);
        }
        else
        {
            _xOrigin = GridRounding.RoundOff((_mapExtents.Width / 2) + _mapExtents.xMin, xInterval);
            _yOrigin = GridRounding.RoundOff((_mapExtents.Height / 2) + _mapExtents.yMin, xInterval);
        }

        // Both styles clear the old collections first. The tick style still builds the lines, with
        // visibility off, because the ticks take their pixel positions from them.
        switch (gridType)
        {
            case GridType.GridLines:
                RemoveGrid();
                AddGridLines(true);
                _layoutVm.LayoutMapControlViewModel.GridIsVisible = true;
                break;
            case GridType.GridTicks:
                RemoveGrid();
                AddGridLines(false);
                AddGridTicks();
                _layoutVm.LayoutMapControlViewModel.GridIsVisible = true;
                break;
            default:
                // Only the two grid styles are handled; any other value throws after GridType has
                // already been assigned above.
                throw new ArgumentOutOfRangeException(nameof(gridType), gridType, null);
        }

        _layoutVm.SetLayoutDirty();
    }

    /// <summary>
    /// Both lists are rebuilt and then appended to the map control's existing GridLines, horizontal
    /// lines first, so a call without RemoveGrid beforehand adds to the lines already there.
    /// </summary>
    public void AddGridLines(bool gridLineIsVisible)
    {
        _horizontalLines = [];
        _verticalLines = [];
        AddHorizontalGridLines(gridLineIsVisible);
        AddVerticalGridLines(gridLineIsVisible);
        _horizontalLines.ForEach(_layoutVm.LayoutMapControlViewModel.GridLines.Add);
        _verticalLines.ForEach(_layoutVm.LayoutMapControlViewModel.GridLines.Add);
    }

    /// <summary>
    /// Replaces the collections with new empty ones instead of clearing them, and marks the layout
    /// dirty even when called on its own.
    /// </summary>
    public void RemoveGrid()
    {
        _layoutVm.LayoutMapControlViewModel.GridLines = [];
        _layoutVm.LayoutMapControlViewModel.GridTicks = [];
        _layoutVm.LayoutMapControlViewModel.GridIsVisible = false;
        _layoutVm.SetLayoutDirty();
    }

    private void AddHorizontalGridLines(bool gridLineIsVisible)
    {
        // Example: origin 7000, yMin 5000 and interval 1000 give a first line at 6000 and
        // floor(3000 / 1000) = 3 lines, at 6000, 7000 and 8000.
        var posY = GetPosY();
        var numYSteps = VerticalIteration();
        var lineY = posY;
        for (var i = 0; i < numYSteps; i++)
        {
            // lineY and posY advance together; the label is formatted with the invariant culture,
            // so its decimal separator does not depend on the user's locale.
            var label = lineY.ToString(CultureInfo.InvariantCulture);
            // Only the pixel Y of the map coordinate is used; the line itself runs from a fixed X
            // of 8 to the outline width.
            _layoutVm.LayoutMapControlViewModel.ProjToPixel(_mapExtents!.xMin, posY, out _, out var itemPosY);

            _horizontalLines!.Add(new LayoutGridLineViewModel
            {
                GridLineIsHorizontal = true,
                GridLineIsVisible = gridLineIsVisible,
                Label = label,
                TextSize = GetTextSize(label),
                FontFamily = _fontFamily,
                FontSize = _fontSize,
                LabelForeground = _fontColor,
                X1 = 8,
                Y1 = itemPosY,
                X2 = _layoutVm.LayoutMapControlViewModel.OutlineWidth,
                Y2 = itemPosY,
                GridLineStroke = _gridColor,
            });

            lineY += _yIntervalSize;
            posY += _yIntervalSize;
        }
    }

    private void AddVerticalGridLines(bool gridLineIsVisible)
    {
        // With xMin 1000, width 4000 and origin 3000, four lines are placed, at 2000, 3000, 4000
        // and 5000.
        var posX = GetPosX();
        var numXSteps = HorizontalIteration();
        var lineX = posX;
        for (var i = 0; i < numXSteps; i++)
        {
            var label = lineX.ToString(CultureInfo.InvariantCulture);
            // Only the pixel X is used; the line spans from 0 to six pixels short of the outline
            // height.
            _layoutVm.LayoutMapControlViewModel.ProjToPixel(posX, _mapExtents!.yMin, out var itemPosX, out _);

            _verticalLines!.Add(new LayoutGridLineViewModel
            {
                GridLineIsHorizontal = false,
                GridLineIsVisible = gridLineIsVisible,
                Label = label,
                TextSize = GetTextSize(label),
                FontFamily = _fontFamily,
                FontSize = _fontSize,
                LabelForeground = _fontColor,
                X1 = itemPosX,
                Y1 = 0,
                X2 = itemPosX,
                Y2 = _layoutVm.LayoutMapControlViewModel.OutlineHeight - 6,
                GridLineStroke = _gridColor,
            });

            lineX += _xIntervalSize;
            posX += _xIntervalSize;
        }
    }

    /// <summary>
    /// Adds one tick for each pair of a horizontal and a vertical line, so 3 horizontal and 4
    /// vertical lines give 12 ticks. Each tick starts and ends at the crossing point and has a
    /// fixed size of 10.
    /// </summary>
    private void AddGridTicks()
    {
        for (var i = 0; i < _horizontalLines!.Count; i++)
        {
            var hLine = _horizontalLines.ElementAt(i);
            _verticalLines!.ForEach(l =>
            {
                _layoutVm.LayoutMapControlViewModel.GridTicks.Add(new LayoutGridTickViewModel
                {
                    GridTickSize = 10,
                    X1 = l.X1,
                    Y1 = hLine.Y1,
                    X2 = l.X1,
                    Y2 = hLine.Y1,
                    GridTickStroke = _gridColor,
                });
            });
        }
    }

    /// <summary>
    /// Walks back from the origin by whole intervals until the offset from xMin is at most one
    /// interval. The test is strict, so an offset equal to the interval stays: origin 3000, xMin
    /// 1000 and interval 1000 reduce the offset 2000 to 1000 and return 2000.
    /// </summary>
    private double GetPosX()
    {
        var newPos = _xOrigin - _mapExtents!.xMin;
        while (newPos > _xIntervalSize)
        {
            newPos -= _xIntervalSize;
        }

        return newPos + _mapExtents.xMin;
    }

    private double GetPosY()
    {
        var newPos = _yOrigin - _mapExtents!.yMin;
        while (newPos > _yIntervalSize)
        {
            newPos -= _yIntervalSize;
        }

        return newPos + _mapExtents.yMin;
    }

    /// <summary>
    /// The number of lines is the extent size divided by the interval, rounded down; a non-positive
    /// interval gives no lines.
    /// </summary>
    private double VerticalIteration()
    {
        return _yIntervalSize > 0 ? Math.Floor(_mapExtents!.Height / _yIntervalSize) : 0;
    }

    private double HorizontalIteration()
    {
        return _xIntervalSize > 0 ? Math.Floor(_mapExtents!.Width / _xIntervalSize) : 0;
    }

    /// <summary>
    /// Measures each label with the command's font family, size and brush, so every line view model
    /// carries its label size.
    /// </summary>
    private Size GetTextSize(string? label)
    {
        return TextUtils.GetSize(label, _fontFamily, TextUtils.ToFontStyle("Normal"), TextUtils.ToFontWeight("Normal"), default, _fontSize, _fontColor, 0);
    }
}

/// <summary>
/// Allowed grid steps; ValidSmalSteps and SmalStepDecimals are parallel arrays, so the entry at the
/// same index gives that step's number of decimal places.
/// </summary>
internal static class GridRounding
{
    internal static int[] ValidBigSteps =
    [
        1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000,
        2000000
    ];

    internal static double[] ValidSmalSteps =
    [
        1.0, 0.5, 0.2, 0.1, 0.05, 0.02, 0.01, 0.005, 0.002, 0.001, 0.0005, 0.0002, 0.0001, 0.00005, 0.00002, 0.00001
    ];

    internal static int[] SmalStepDecimals = [0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5];

    /// <summary>
    /// For steps of 1 or more, it returns the table entry just before the first entry greater than
    /// the step, because step % n equals the step only when the step is below n. So 37.5 first
    /// matches 50 and returns 20, while exactly 50 matches 100 and returns 50. decimals stays -1 in
    /// this branch.
    /// </summary>
    internal static double StepRound(double step, out int decimals)
    {
        decimals = -1;
        if (step >= 1)
        {
            for (var i = 0; i < ValidBigSteps.Length - 1; i++)
            {
                if (Math.Abs(step % ValidBigSteps[i + 1] - step) < 1e-9)
                {
                    return ValidBigSteps[i];
                }
            }
        }
        else
        {
            // Below 1, candidates are tried in descending order, and the first one strictly
            // smaller than the step whose rounded multiple is positive wins: 0.35 skips 1.0 and
            // 0.5 and returns 0.2 with 1 decimal.
            var list = ValidSmalSteps.Select(interval => Math.Round(step / interval) * interval).ToList();
            for (var i = 0; i < list.Count; i++)
            {
                if (!(list[i] > 0.0) || !(ValidSmalSteps[i] < step) || !(Math.Abs(list[i] - step) < ValidSmalSteps[i] / 2.0))
                {
                    continue;
                }

                decimals = SmalStepDecimals[i];
                return ValidSmalSteps[i];
            }
        }

        // Reached when no table entry matches, for example steps of 2000000 or more; the step is
        // then rounded to a whole number.
        return (int)Math.Round(step, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Moves the value to the nearest multiple of interval. For 1234.5 with interval 20, the
    /// remainder 14.5 is not below 10, so 5.5 is added to give 1240. Here interval / 2 is integer
    /// division, so half of an odd interval is rounded down.
    /// </summary>
    internal static double RoundOff(double step, int interval)
    {
        var remainder = step % interval;
        step += remainder < interval / 2 ? -remainder : interval - remainder;
        return step;
    }

    /// <summary>
    /// Same rounding for fractional intervals, where the half is exact: 0.73 with 0.2 has a
    /// remainder of about 0.13, so it rounds up to about 0.8.
    /// </summary>
    internal static double RoundOff(double step, double interval)
    {
        var remainder = step % interval;
        step += remainder < interval / 2 ? -remainder : interval - remainder;
        return step;
    }
}
