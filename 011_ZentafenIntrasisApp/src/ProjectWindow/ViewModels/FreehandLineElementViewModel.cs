/*
 * Freehand line layout element that only sets a black stroke of width 1 on creation;
 * DrawShapeViewModel fills in its points when a freehand drawing finishes.
 */
using System.Windows;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class FreehandLineElementViewModel : BasePolygonElement
    {
        public FreehandLineElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
            : base(layoutViewModel, layoutToolbarViewModel)
        {
            InitializeProperties();
        }

        private void InitializeProperties()
        {
            Stroke = Brushes.Black;
            StrokeWidth = 1;
        }
    }
}
