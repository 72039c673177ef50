/*
 * Extension helpers for layout view models. One pair maps text alignment to and from the three
 * alignment check flags of the text dialog. The others derive geometry from point lists:
 * axis-aligned bounding rectangles (with or without a Location offset), vertex means, a buffered
 * rectangle of four corners, and a closed NetTopologySuite polygon built from a Rect. The min, max
 * and average helpers throw on empty input, because LINQ Min, Max and Average do so for value
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels.Utilities
{
    public static class HorizontalAlignmentUtilities
    {
        public static HorizontalAlignment SetFromTextDialogViewModel(this TextDialogViewModel vm)
        {
            // The first checked flag wins, tested in the order left, centre, right. If no flag is
            // checked, the result is Stretch.
            if (vm.AlignLeftChecked.Equals(true))
                return HorizontalAlignment.Left;
            if (vm.AlignCenterChecked.Equals(true))
                return HorizontalAlignment.Center;
            if (vm.AlignRightChecked.Equals(true))
                return HorizontalAlignment.Right;
            return HorizontalAlignment.Stretch;
        }
        public static void SetToTextDialogViewModel(this TextDialogViewModel vm, HorizontalAlignment horizontalAlignment)
        {
            // Only the matching flag is set to true; the other flags are not cleared. Stretch,
            // which the method above can return, throws here.
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    vm.AlignLeftChecked = true;
                    break;
                case HorizontalAlignment.Center:
                    vm.AlignCenterChecked = true;
                    break;
                case HorizontalAlignment.Right:
                    vm.AlignRightChecked = true;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(horizontalAlignment), horizontalAlignment, null);
            }
        }
    }
    public static class BoundingBoxExtensions
    {
        public static Rect ToBoundingBox(this List<Point> points)
        {
            var xmin = points.Min(p => p.X);
            var xmax = points.Max(p => p.X);
            var ymin = points.Min(p => p.Y);
            var ymax = points.Max(p => p.Y);
            // The rectangle spans the minimum to the maximum corner. A single point gives a
            // rectangle of zero size.
            return new Rect(new Point(xmin, ymin), new Point(xmax, ymax));
        }
        public static Point GetCenter(this List<Point> points)
        {
            // This is the mean of the vertices, not the area centroid. For example, (0,0), (10,0)
            // and (10,10) give about (6.67, 3.33).
            var x = points.Average(p => p.X);
            var y = points.Average(p => p.Y);
            return new Point(x, y);
        }
        public static Point GetCenter(this System.Collections.ObjectModel.ObservableCollection<Point> points)
        {
            var x = points.Average(p => p.X);
            var y = points.Average(p => p.Y);
            return new Point(x, y);
        }
        public static NetTopologySuite.Geometries.Polygon ToPolygon(this Rect boundingBox)
        {
            var coordinates = new List<NetTopologySuite.Geometries.Coordinate>();
            // The corners are taken in the order top-left, top-right, bottom-right, bottom-left.
            // In WPF, Top is the smaller Y.
            coordinates.Add(new NetTopologySuite.Geometries.Coordinate(boundingBox.Left, boundingBox.Top));
            coordinates.Add(new NetTopologySuite.Geometries.Coordinate(boundingBox.Right, boundingBox.Top));
            coordinates.Add(new NetTopologySuite.Geometries.Coordinate(boundingBox.Right, boundingBox.Bottom));
            coordinates.Add(new NetTopologySuite.Geometries.Coordinate(boundingBox.Left, boundingBox.Bottom));
            // Repeating the first coordinate closes the ring, which CreatePolygon needs.
            coordinates.Add(new NetTopologySuite.Geometries.Coordinate(boundingBox.Left, boundingBox.Top));
            return NetTopologySuite.Geometries.GeometryFactory.Default.CreatePolygon(coordinates.ToArray());
        }
        public static List<Point> ToPointList(this System.Collections.ObjectModel.ObservableCollection<Point> points, double buffer)
        {
            // Grows the extent by the buffer on every side. X values from 0 to 10 with a buffer of
            // 2 give -2 to 12. A negative buffer shrinks it.
            var xmin = points.Min(p => p.X) - buffer;
            var xmax = points.Max(p => p.X) + buffer;
            var ymin = points.Min(p => p.Y) - buffer;
            var ymax = points.Max(p => p.Y) + buffer;
            return new List<Point>()
            {
                new Point(xmin, ymin),
                new Point(xmax, ymin), 
                new Point(xmax, ymax),
                new Point(xmin, ymax)
            };
        }
        public static Rect ToBoundingBox(this System.Collections.ObjectModel.ObservableCollection<Point> points)
        {
            var xmin = points.Min(p => p.X);
            var xmax = points.Max(p => p.X);
            var ymin = points.Min(p => p.Y);
            var ymax = points.Max(p => p.Y);
            return new Rect(new Point(xmin, ymin), new Point(xmax, ymax));
        }
        public static Rect ToBoundingBox(this System.Collections.ObjectModel.ObservableCollection<Point> points, BindablePoint offset)
        {
            var xmin = points.Min(p => p.X);
            var xmax = points.Max(p => p.X);
            var ymin = points.Min(p => p.Y);
            var ymax = points.Max(p => p.Y);
            // Moves local points into layout coordinates, as EndRotation does with Location. Only
            // the X and Y of the offset at the time of the call are read.
            return new Rect(new Point(xmin+offset.X, ymin+offset.Y), new Point(xmax+offset.X, ymax+offset.Y));
        }
    }
}
