/*
 * Represents a polyline layout element that sets a black stroke of width 1 on construction and
 * otherwise relies on BasePolygonElement.
 */
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class PolylineElementViewModel : BasePolygonElement
{
    public PolylineElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel) : base(layoutViewModel, layoutToolbarViewModel)
    {        
        InitializeProperties();
    }

    private void InitializeProperties()
    {
        Stroke = Brushes.Black;
        StrokeWidth = 1;
    }
}
