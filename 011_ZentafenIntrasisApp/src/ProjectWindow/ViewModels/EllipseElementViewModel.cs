/*
 * Ellipse layout element whose outline is a closed ring of 60 points on the ellipse inscribed in a
 * width by height box. New instances get a black stroke of width 1 and an opaque bisque fill.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class EllipseElementViewModel : BasePolygonElement
    {
        private const int _numberOfPoints = 60;

        public EllipseElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
            : base(layoutViewModel, layoutToolbarViewModel)
        {
            InitializeProperties();
        }

        /// <summary>
        /// Point i sits at angle 2πi/60 around the box center. For width 100 and height 50, i = 0
        /// gives (100,25) and i = 15 gives (50,50). Each call builds a fresh ring and raises the
        /// change under the ShapePoints name.
        /// </summary>
        public void SetShapePoints(double width, double height)
        {
            Points = new ObservableCollection<Point>();
            const int numberOfPoints = _numberOfPoints;
            double cx = width * 0.5;
            double cy = height * 0.5;
            for (int i = 0; i < numberOfPoints; i++)
            {
                double angle = System.Math.PI * 2 * i / numberOfPoints;
                double x = cx + width / 2 * System.Math.Cos(angle);
                double y = cy + height / 2 * System.Math.Sin(angle);
                Points.Add(new Point(x, y));
            }

            OnPropertyChanged(ShapePointsProperty);
        }

        private void InitializeProperties()
        {
            Stroke = Brushes.Black;
            StrokeWidth = 1;
            Fill = Brushes.Bisque;
            IsTransparent = false;
        }
    }
}
