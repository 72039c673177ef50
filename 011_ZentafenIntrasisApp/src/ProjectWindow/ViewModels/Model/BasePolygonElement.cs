/*
 * A polygon shape whose Points are stored relative to Location. It supports 90-degree rotation and
 * proportional resizing through the thumbs. The rotation sequence is: InitializeRotation fixes a
 * centre in layout coordinates, Rotate builds a preview set that ShapePoints exposes while
 * IsRotating is true, and EndRotation makes the preview permanent and re-centres the element.
 * During a thumb drag, points are scaled from a snapshot taken at the start of the drag. When the
 * thumbs stop moving, the snapshot is cleared and the current outline size becomes the original
 * size that EndRotation compares against.
 */
using Zentafen.SystemUtils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Utilities;
using System.Windows;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.Enums;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

public class BasePolygonElement : BaseShapeElementModel, IRotatable
{
    public BasePolygonElement(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
        : base(layoutViewModel, layoutToolbarViewModel)
    {
        PropertyChanged += BasePolygonElement_PropertyChanged;
        OnThumbMoving += BasePolygonElement_OnThumbMoving;
    }
    /// <summary>
    /// The snapshot of points and outline size taken at the start of a drag. It is null between
    /// drags.
    /// </summary>
    private List<Point> _preMovedPoints;
    private double _preMovedWidth;
    private double _preMovedHeight;
    public static string ShapePointsProperty { get { return "ShapePoints"; } }
    private ObservableCollection<Point> _rotatedPoints;
    public Point RotationCenter { get; set; }
    public bool IsRotating { get; set; }
    public ObservableCollection<Point> Points { get; set; }
    public ObservableCollection<Point> ShapePoints
    {
        // While rotating, bindings see the preview points rather than the stored ones.
        get => IsRotating ? _rotatedPoints : Points;
        set
        {
            Points = value;
            OnPropertyChanged(ShapePointsProperty);
        }
    }
    /// <summary>
    /// Always reports 0, and assignments are ignored.
    /// </summary>
    public double Angle { get => 0; set { } }
    public void RotateClockwise()
    {
        // Uses whatever RotationCenter is current. If InitializeRotation was never called, that is
        // the default point (0,0).
        IsRotating = true;
        Rotate(90);
        EndRotation();
    }
    public void RotateCounterclockwise()
    {
        IsRotating = true;
        Rotate(-90);
        EndRotation();
    }
    public void InitializeRotation()
    {
        SetRotationCenter();
    }
    private void SetRotationCenter()
    {
        double XSum = 0;
        double YSum = 0;

        // Adds Location to every point, so the centre is the mean in layout coordinates. For
        // example, (0,0), (10,0), (10,20) and (0,20) at Location (100,50) give (105,60). With no
        // points the result is NaN.
        foreach (var point in ShapePoints)
        {
            XSum += point.X + Location.X;
            YSum += point.Y + Location.Y;
        }

        var centerX = XSum / ShapePoints.Count;
        var centerY = YSum / ShapePoints.Count;
        RotationCenter = new Point(centerX, centerY);
    }
    public void Rotate(double rotationAngle)
    {
        IsRotating = true;
        var matrix = new System.Windows.Media.Matrix();
        // The centre is converted back to local coordinates before rotating. In WPF's y-down
        // space, +90 turns clockwise on screen.
        matrix.RotateAt(rotationAngle, RotationCenter.X - Location.X, RotationCenter.Y - Location.Y);
        // Only the preview changes here; Points is left untouched.
        _rotatedPoints = Points.Select(p => matrix.Transform(p)).ToObservableCollection();
        OnPropertyChanged(ShapePointsProperty);
    }
    public void EndRotation()
    {
        // Requires a prior Rotate call. Without one the preview is null, and an empty preview
        // makes Min throw.
        var xOffsetRotated = _rotatedPoints.Min(p => p.X);
        var yOffsetRotated = _rotatedPoints.Min(p => p.Y);
        var offset = new Vector(xOffsetRotated, yOffsetRotated);
        // Shifts the rotated points so the smallest X and Y become 0. Distinct drops repeated
        // vertices.
        Points = _rotatedPoints.Distinct().Select(sp => sp - offset).ToObservableCollection();
        IsRotating = false;
        var boundingBox = Points.ToBoundingBox(Location);
        // These deltas are half the size change, which keeps the centre in place. A 40x20 shape
        // turned to 20x40 gives deltaWidth 10 and deltaHeight -10.
        var deltaHeight = (OriginalHeight - boundingBox.Height) * 0.5;
        var deltaWidth = (OriginalWidth - boundingBox.Width) * 0.5;
        var location = new Point(Location.X + deltaWidth, Location.Y + deltaHeight);
        var bottomLeftThumb = new Point(boundingBox.BottomLeft.X + deltaWidth, boundingBox.BottomLeft.Y + deltaHeight);
        var topRight = new Point(boundingBox.TopRight.X + deltaWidth, boundingBox.TopRight.Y + deltaHeight);
        var bottomRight = new Point(boundingBox.BottomRight.X + deltaWidth, boundingBox.BottomRight.Y + deltaHeight);
        OriginalHeight = boundingBox.Height;
        OriginalWidth = boundingBox.Width;
        UpdateThumbs(location, bottomLeftThumb, topRight, bottomRight);
        OnPropertyChanged(ShapePointsProperty);
    }
    private void BasePolygonElement_OnThumbMoving(ResizeChildControlsThumbs resizeThumbs, double newWidth, double newHeight)
    {
        // The snapshot is taken only on the first event of a drag, so later events scale from the
        // start rather than compounding.
        if (_preMovedPoints == null)
        {
            _preMovedPoints = Points.ToList();
            _preMovedWidth = OutlineWidth;
            _preMovedHeight = OutlineHeight;
        }
        // For example, a width going from 100 to 150 gives 1.5, so a point at x=20 moves to 30. A
        // snapshot width of 0 yields infinity or NaN.
        var diffWidth = newWidth / _preMovedWidth;
        var diffHeight = newHeight / _preMovedHeight;
        var newPoints = new ObservableCollection<Point>();
        foreach (var p in _preMovedPoints)
        {
            var x = p.X * diffWidth;
            var y = p.Y * diffHeight;
            newPoints.Add(new Point(x, y));
        }
        Points = newPoints;
        OnPropertyChanged(ShapePointsProperty);
    }
    private void BasePolygonElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Reacts only when the thumbs stop. It clears the snapshot so the next drag takes a fresh
        // one.
        if (e.PropertyName != ResizeChildControlsViewModel.ThumbIsNotMovingProperty)
            return;
        _preMovedPoints = null;
        OriginalHeight = OutlineHeight;
        OriginalWidth = OutlineWidth;
    }
}
