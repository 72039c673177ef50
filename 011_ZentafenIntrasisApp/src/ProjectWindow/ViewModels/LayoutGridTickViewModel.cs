using System.Windows.Media;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// A cross tick at one intersection of the coordinate grid, drawn GridTickSize pixels wide around
/// (X1, Y1).
/// </summary>
public class LayoutGridTickViewModel : BaseViewModel
{
    public double GridTickSize { get; set; }
    public double HalfGridTickSize => GridTickSize / 2;
    public double HalfGridTickSizeNegative => -GridTickSize / 2;
    public Brush GridTickStroke { get; set; }
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }
}
