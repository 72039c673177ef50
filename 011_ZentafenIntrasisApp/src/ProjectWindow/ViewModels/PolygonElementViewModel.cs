/*
 * Represents a polygon layout element that starts with a black outline of width 1, a bisque fill
 * and IsTransparent off, leaving all other behavior to BasePolygonElement.
 */
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class PolygonElementViewModel : BasePolygonElement
{ 
    public PolygonElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel) : base(layoutViewModel, layoutToolbarViewModel)
    {
        InitializeProperties();
    }

    private void InitializeProperties()
    {
        Stroke = Brushes.Black;
        StrokeWidth = 1;
        Fill = Brushes.Bisque;
        IsTransparent = false;
    }
}
