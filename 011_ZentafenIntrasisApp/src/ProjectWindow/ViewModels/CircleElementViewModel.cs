/*
 * Circle element for a layout canvas that starts with a black 1-wide stroke and an opaque bisque
 * fill. It derives its points and size from the base class's outline. When its own PropertyChanged
 * reports OutlinePoints, it copies them into ShapePoints, whose setter caches the bounding width
 * and height. It then raises Diameter so that bindings reread the larger of the two extents.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using System.Windows.Media;
using System.Windows;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class CircleElementViewModel : BaseShapeElementModel
    {
        
        public static string ShapePointsProperty => "ShapePoints";
        private ObservableCollection<Point> _shapePoints;
        public static string DiameterProperty => "Diameter";
        private double _diameter;
        private double _shapePointsWidth;
        private double _shapePointsHeight;

        public ObservableCollection<Point> ShapePoints {
            get => _shapePoints;
            set {
                _shapePoints = value;
                // Extents are computed only when the property is assigned, so later edits inside
                // the same collection leave them stale. Max and Min throw on an empty collection.
                // For example, the points (0,0), (4,0) and (2,3) give width 4 and height 3.
                _shapePointsWidth = _shapePoints.Max(p => p.X) - _shapePoints.Min(p => p.X);
                _shapePointsHeight = _shapePoints.Max(p => p.Y) - _shapePoints.Min(p => p.Y);
                OnPropertyChanged(ShapePointsProperty);
            }
        }
        public double Diameter {
            // Returns the larger cached extent, so the example points give 4.
            get => _shapePointsHeight > _shapePointsWidth ? _shapePointsHeight : _shapePointsWidth;
            set {
                _diameter = value;
                OnPropertyChanged(DiameterProperty);
            }
        }

        public CircleElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel) : base(layoutViewModel, layoutToolbarViewModel)
        {
            InitializeProperties();
            // The handler is attached after the defaults are set, so the assignments in
            // InitializeProperties go out before it listens.
            PropertyChanged += CircleElementViewModel_PropertyChanged;
        }

        private void InitializeProperties()
        {
            Stroke = Brushes.Black;
            StrokeWidth = 1;
            Fill = Brushes.Bisque;
            IsTransparent = false;
        }

        private void CircleElementViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ResizeChildControlsViewModel.OutlinePointsProperty)
            {
                // The same collection reference is stored, not a copy.
                ShapePoints = OutlinePoints;
                OnPropertyChanged(DiameterProperty);
            }
        }
    }
}
