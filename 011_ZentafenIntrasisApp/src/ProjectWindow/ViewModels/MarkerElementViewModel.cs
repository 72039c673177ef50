/*
 * Holds the state of a point marker drawn on a layout, where a size and a symbol style drive a set
 * of derived display properties. Setting MarkerSize derives the rotation center and line width,
 * then resizes the thumbs and rebuilds the cross or X line points. Setting PointSymbolStyle clears
 * the five visibility flags and turns on the one for that style, and GetPointSymbolStyle reads the
 * style back from those flags. SetUseCurrentSettings copies this marker's settings onto
 * LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel. Each setter raises a change by
 * the name held in a matching static property.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class MarkerElementViewModel : BaseShapeElementModel
{
    private double _markerSize;
    private double _rotationCenter;
    private bool _circleIsVisible;
    private bool _squareIsVisible;
    private bool _diamondIsVisible;
    private bool _crossIsVisible;
    private bool _xIsVisible;
    private ObservableCollection<Point> _verticalLinePoints;
    private ObservableCollection<Point> _horizontalLinePoints;
    private double _lineWidth;
    private PointSymbolStyle _pointSymbolStyle;

    public bool UseOutlineColor { get; set; }
    /// <summary>
    /// Set through SetUseCurrentSettings, which also writes it on the current marker view model of
    /// DrawShapeViewModel.
    /// </summary>
    public bool UseCurrentSettings { get; private set; }

    public PointSymbolStyle PointSymbolStyle
    {
        get => _pointSymbolStyle;
        // No change is raised for PointSymbolStyle itself, so bindings see a new style only
        // through the five visibility flags that UpdateMarkerStyle sets.
        set
        {
            _pointSymbolStyle = value;
            UpdateMarkerStyle(PointSymbolStyle);
        }
    }

    public double MarkerSize
    {
        get => _markerSize;
        // RotationCenter must be set before UpdateMarkerSize, because UpdateLinePoints reads it.
        // For example, a size of 10 gives a RotationCenter of 5 and a LineWidth of 2.5. A size of
        // 0 or below gives a width of 0 or less, so LineWidth falls back to 1.
        set
        {
            _markerSize = value;
            RotationCenter = MarkerSize * 0.5;
            double lineWidth = MarkerSize / 4.0;

            LineWidth = lineWidth > 0 ? lineWidth : 1;
            UpdateMarkerSize(MarkerSize);
            OnPropertyChanged(MarkerSizeProperty);
        }
    }
    public double RotationCenter
    {
        get => _rotationCenter;
        set
        {
            _rotationCenter = value;
            OnPropertyChanged(RotationCenterProperty);
        }
    }
    public ObservableCollection<Point> VerticalLinePoints
    {
        get => _verticalLinePoints;
        set
        {
            _verticalLinePoints = value;
            OnPropertyChanged(VerticalLinePointsProperty);
        }
    }
    public ObservableCollection<Point> HorizontalLinePoints
    {
        get => _horizontalLinePoints;
        set
        {
            _horizontalLinePoints = value;
            OnPropertyChanged(HorizontalLinePointsProperty);
        }
    }
    public double LineWidth
    {
        get => _lineWidth;
        set
        {
            _lineWidth = value;
            OnPropertyChanged(LineWidthProperty);
        }
    }

    public bool SquareIsVisible
    {
        get => _squareIsVisible;
        set
        {
            _squareIsVisible = value;
            OnPropertyChanged(SquareIsVisibleProperty);
        }
    }
    public bool CircleIsVisible
    {
        get => _circleIsVisible;
        set
        {
            _circleIsVisible = value;
            OnPropertyChanged(CircleIsVisibleProperty);
        }
    }
    public bool DiamondIsVisible
    {
        get => _diamondIsVisible;
        set
        {
            _diamondIsVisible = value;
            OnPropertyChanged(DiamondIsVisibleProperty);
        }
    }
    public bool CrossIsVisible
    {
        get => _crossIsVisible;
        set
        {
            _crossIsVisible = value;
            OnPropertyChanged(CrossIsVisibleProperty);
        }
    }
    public bool XIsVisible
    {
        get => _xIsVisible;
        set
        {
            _xIsVisible = value;
            OnPropertyChanged(XIsVisibleProperty);
        }
    }

    public MarkerElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel) : base(layoutViewModel, layoutToolbarViewModel)
    {
        LockThumbs = true;
    }

    /// <summary>
    /// MarkerSize is set before the style, so the line points built for a cross or X style would
    /// already use the new size.
    /// </summary>
    internal void InitializeProperties()
    {
        MarkerSize = 10;
        PointSymbolStyle = PointSymbolStyle.Circle;
        Stroke = Brushes.Black;
        StrokeWidth = 2;
        Fill = Brushes.Black;
    }

    /// <summary>
    /// Flags are checked in the order circle, square, cross, X, diamond, and the first one that is
    /// set wins. UpdateMarkerStyle leaves at most one flag true, so this order matters only when
    /// flags are set directly. With no flag set the result is Square, not the Circle default.
    /// </summary>
    internal PointSymbolStyle GetPointSymbolStyle()
    {
        if (CircleIsVisible) return PointSymbolStyle.Circle;
        if (SquareIsVisible) return PointSymbolStyle.Square;
        if (CrossIsVisible) return PointSymbolStyle.Cross;
        if (XIsVisible) return PointSymbolStyle.X;
        if (DiamondIsVisible) return PointSymbolStyle.Diamond;

        return PointSymbolStyle.Square;
    }

    /// <summary>
    /// The fill is copied into Stroke only at the time of this call, so a later change to Fill does
    /// not reach the outline.
    /// </summary>
    internal void SetUseOutlineColor(bool useOutlineColor)
    {
        UseOutlineColor = useOutlineColor;
        if (UseOutlineColor)
            return;

        Stroke = Fill;
    }

    /// <summary>
    /// Returns without doing anything while OutlinePoints is null. The size is passed as both width
    /// and height. Line points are rebuilt only when a cross or X is showing, since only those two
    /// styles use them.
    /// </summary>
    internal void UpdateMarkerSize(double markerSize)
    {
        if (OutlinePoints is null)
            return;

        UpdateThumbsFromOriginInCenter(markerSize, markerSize);

        if (CrossIsVisible || XIsVisible)
            UpdateLinePoints();
    }

    /// <summary>
    /// The flag is always mirrored onto the current marker view model, but the settings are copied
    /// only when it is true. MarkerSize is copied before PointSymbolStyle, so cross or X line
    /// points on the target are rebuilt with the new size.
    /// </summary>
    internal void SetUseCurrentSettings(bool useCurrentSettings)
    {
        UseCurrentSettings = useCurrentSettings;
        LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.UseCurrentSettings = UseCurrentSettings;

        if (!UseCurrentSettings)
            return;

        LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.MarkerSize = MarkerSize;
        LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.PointSymbolStyle = PointSymbolStyle;
        LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.Stroke = Stroke;
        LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.StrokeWidth = StrokeWidth;
        LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.UseOutlineColor = UseOutlineColor;
        LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.Fill = Fill;
    }

    /// <summary>
    /// All flags are cleared first, so one flag is true afterwards, or none if the value matches no
    /// case. For a cross or X, the line points are built before the flag turns on, so the shape has
    /// its coordinates when it becomes visible.
    /// </summary>
    private void UpdateMarkerStyle(PointSymbolStyle pointSymbolStyle)
    {
        CircleIsVisible = false;
        SquareIsVisible = false;
        CrossIsVisible = false;
        XIsVisible = false;
        DiamondIsVisible = false;

        switch (pointSymbolStyle)
        {
            case PointSymbolStyle.Circle:
                CircleIsVisible = true;
                break;
            case PointSymbolStyle.Square:
                SquareIsVisible = true;
                break;
            case PointSymbolStyle.Cross:
                UpdateLinePoints();
                CrossIsVisible = true;
                break;
            case PointSymbolStyle.X:
                UpdateLinePoints();
                XIsVisible = true;
                break;
            case PointSymbolStyle.Diamond:
                DiamondIsVisible = true;
                break;
        }
    }

    /// <summary>
    /// Both lines pass through the center of a square with sides of MarkerSize. For size 10 and
    /// center 5, the vertical line runs from (5,0) to (5,10) and the horizontal one from (0,5) to
    /// (10,5). New collections are assigned, so the setters raise their changes.
    /// </summary>
    private void UpdateLinePoints()
    {
        VerticalLinePoints = new ObservableCollection<Point>()
        {
            new(RotationCenter, 0), new(RotationCenter, MarkerSize)
        };

        HorizontalLinePoints = new ObservableCollection<Point>()
        {
            new(0, RotationCenter), new(MarkerSize, RotationCenter)
        };
    }

    /// <summary>
    /// These names are passed to OnPropertyChanged by the setters above.
    /// </summary>
    public static string MarkerSizeProperty => nameof(MarkerSize);
    public static string SquareIsVisibleProperty => nameof(SquareIsVisible);
    public static string CircleIsVisibleProperty => nameof(CircleIsVisible);
    public static string DiamondIsVisibleProperty => nameof(DiamondIsVisible);
    public static string RotationCenterProperty => nameof(RotationCenter);
    public static string CrossIsVisibleProperty => nameof(CrossIsVisible);
    public static string XIsVisibleProperty => nameof(XIsVisible);
    public static string VerticalLinePointsProperty => nameof(VerticalLinePoints);
    public static string HorizontalLinePointsProperty => nameof(HorizontalLinePoints);
    public static string LineWidthProperty => nameof(LineWidth);
}
