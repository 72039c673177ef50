using System.Windows;
using System.Windows.Media;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// One coordinate grid line over the layout map frame, in pixels of the frame, with its coordinate
/// label: a horizontal line is labelled at its start, turned upright, a vertical line below its end.
/// </summary>
public class LayoutGridLineViewModel : BaseViewModel
{
    public bool GridLineIsHorizontal { get; set; }
    public bool GridLineIsVisible { get; set; }
    public string Label { get; set; }
    public Size TextSize { get; set; }
    public FontFamily FontFamily { get; set; }
    public double FontSize { get; set; }
    public Brush LabelForeground { get; set; }
    public Brush GridLineStroke { get; set; }
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }

    public double StartLabelX => X1;
    public double StartLabelY => Y1;
    public double EndLabelX => X2;
    public double EndLabelY => Y2;

    /// <summary>Labels of horizontal lines are turned 270 degrees to stand along the frame's left side.</summary>
    public double LabelAngle => GridLineIsHorizontal ? 270 : 0;

    /// <summary>Centres the label on its line.</summary>
    public Thickness LabelMarginStart => new Thickness(-TextSize.Width / 2, 0, 0, 0);
    public Thickness LabelMarginEnd => new Thickness(-TextSize.Width / 2, 0, 0, 0);
}
