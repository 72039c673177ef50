/*
 * Wraps a MapWinGIS Extents as a map envelope, with X and Y bounds read and written through it.
 * SetBounds normalises min and max and keeps the Z bounds as they are. The derived envelopes are
 * built from Center, Width and Height. Transform reprojects the four corners with a started
 * GeoProjection pair and stops that transform on every exit once it has started.
 */
using System;
using System.Drawing;
using MapWinGIS;
using Zentafen.Map.Interfaces;
using NtsEnvelope = NetTopologySuite.Geometries.Envelope;

namespace Zentafen.Map.Entities;

/// <summary>
/// IEnvelope over MapWinGIS Extents (InternalObject): X, Y, Z and M bounds. The methods that
/// return an envelope return a new one; SetBounds, Union and MoveCenterTo change this one.
/// </summary>
public class Envelope3D : IEnvelope
{
    private readonly Extents _extents;

    public Envelope3D()
    {
        _extents = new Extents();
    }

    public Envelope3D(Extents extents)
    {
        // A null Extents is replaced by an empty one, so _extents is never null.
        _extents = extents ?? new Extents();
    }

    public Envelope3D(double xMin, double xMax, double yMin, double yMax)
        : this()
    {
        SetBounds(xMin, xMax, yMin, yMax);
    }

    public object InternalObject => _extents;

    public double XMin => _extents.xMin;
    public double XMax => _extents.xMax;
    public double YMin => _extents.yMin;
    public double YMax => _extents.yMax;
    public double ZMin => _extents.zMin;
    public double ZMax => _extents.zMax;
    public double MMin => _extents.mMin;
    public double MMax => _extents.mMax;
    public double Width => XMax - XMin;
    public double Height => YMax - YMin;
    /// <summary>
    /// The envelope is empty only when both sides are zero or negative. A zero-width but tall
    /// envelope is not empty.
    /// </summary>
    public bool IsEmpty => Width <= 0 && Height <= 0;
    public ICoordinate Center => new MapCoordinate((XMin + XMax) / 2, (YMin + YMax) / 2);

    /// <summary>
    /// Arguments are swapped where needed, so SetBounds(5, 1, 0, 2) gives X from 1 to 5.
    /// </summary>
    public void SetBounds(double xMin, double xMax, double yMin, double yMax) =>
        _extents.SetBounds(Math.Min(xMin, xMax), Math.Min(yMin, yMax), ZMin, Math.Max(xMin, xMax), Math.Max(yMin, yMax), ZMax);

    public void SetBounds(ICoordinate center, double width, double height) =>
        SetBounds(center.X - width / 2, center.X + width / 2, center.Y - height / 2, center.Y + height / 2);

    /// <summary>Grows the shorter side about the center so that width / height is xyRatio.</summary>
    public IEnvelope Adjust(double xyRatio)
    {
        double width = Width, height = Height;
        // Example: a 100 x 50 envelope with ratio 4 gives 100/50 = 2, which is less than 4, so the
        // width becomes 200. With ratio 1 the height becomes 100 instead. A zero height with a
        // positive ratio gets height = width / ratio.
        if (height > 0 && width / height < xyRatio)
            width = height * xyRatio;
        else if (xyRatio > 0)
            height = width / xyRatio;
        // The result is a new envelope on the same center. This envelope's Z and M bounds are not
        // carried over.
        var env = new Envelope3D();
        env.SetBounds(Center, width, height);
        return env;
    }

    public bool EqualsTo(IEnvelope env, double threshold = 0d) =>
        env != null && Math.Abs(XMin - env.XMin) <= threshold && Math.Abs(XMax - env.XMax) <= threshold
        && Math.Abs(YMin - env.YMin) <= threshold && Math.Abs(YMax - env.YMax) <= threshold;

    /// <summary>asRation: dx and dy are factors of width and height, else map units added to each side.</summary>
    public IEnvelope Expand(double dx, double dy, bool asRation = true)
    {
        var env = new Envelope3D();
        if (asRation)
            env.SetBounds(Center, Width * dx, Height * dy);
        else
            env.SetBounds(XMin - dx, XMax + dx, YMin - dy, YMax + dy);
        return env;
    }

    public IEnvelope Inflate(double dx, double dy) => Expand(dx, dy, false);

    /// <summary>
    /// Returns a new envelope and leaves this one unchanged, unlike MoveCenterTo.
    /// </summary>
    public IEnvelope Move(double dx, double dy) => new Envelope3D(XMin + dx, XMax + dx, YMin + dy, YMax + dy);

    public void MoveCenterTo(double xCenter, double yCenter) => SetBounds(new MapCoordinate(xCenter, yCenter), Width, Height);

    public double CenterDistanceTo(double x, double y)
    {
        var center = Center;
        return Math.Sqrt(Math.Pow(center.X - x, 2) + Math.Pow(center.Y - y, 2));
    }

    public bool PointWithin(double x, double y) => x >= XMin && x <= XMax && y >= YMin && y <= YMax;

    public IShape ToShape() => _extents.ToShape();

    public IGeometry ToGeometry() => new MapGeometry(_extents.ToShape());

    /// <summary>
    /// Coordinates are truncated to int, so 2.7 becomes 2.
    /// </summary>
    public Rectangle ToRectangle() => new Rectangle((int)XMin, (int)YMin, (int)Width, (int)Height);

    public NtsEnvelope ToEnvelope() => new NtsEnvelope(XMin, XMax, YMin, YMax);

    public Extents ToExtents()
    {
        var extents = new Extents();
        extents.SetBounds(XMin, YMin, ZMin, XMax, YMax, ZMax);
        extents.SetMeasureBounds(MMin, MMax);
        return extents;
    }

    public void Union(IEnvelope env)
    {
        if (env == null || env.IsEmpty)
            return;
        // An empty envelope takes the other envelope's bounds instead of widening, so its own zero
        // bounds do not pull the union toward the origin.
        if (IsEmpty)
            SetBounds(env.XMin, env.XMax, env.YMin, env.YMax);
        else
            SetBounds(Math.Min(XMin, env.XMin), Math.Max(XMax, env.XMax), Math.Min(YMin, env.YMin), Math.Max(YMax, env.YMax));
    }

    public void Union(IExtents ext)
    {
        if (ext != null)
            Union(new Envelope3D(ext.xMin, ext.xMax, ext.yMin, ext.yMax));
    }

    /// <summary>
    /// The clone goes through ToExtents, so Z and M bounds are copied into a new Extents and not
    /// shared.
    /// </summary>
    public IEnvelope Clone() => new Envelope3D(ToExtents());

    /// <summary>
    /// The envelope of the four corners projected from one EPSG system to another; null when the
    /// projections cannot be set up or a corner cannot be transformed.
    /// </summary>
    public Envelope3D Transform(int fromEpsg, int toEpsg)
    {
        var source = new GeoProjection();
        var target = new GeoProjection();
        // The || operator stops at the first failure, so StartTransform runs only after both
        // imports succeed. An early return here skips StopTransform, because nothing has been
        // started.
        if (!source.ImportFromEPSG(fromEpsg) || !target.ImportFromEPSG(toEpsg) || !source.StartTransform(target))
            return null;
        try
        {
            var result = new Envelope3D();
            bool first = true;
            // All four corners are transformed because a reprojected rectangle need not stay
            // axis-aligned. The result is the bounding box of the four transformed corners.
            foreach (var (cx, cy) in new[] { (XMin, YMin), (XMin, YMax), (XMax, YMin), (XMax, YMax) })
            {
                double x = cx, y = cy;
                if (!source.Transform(ref x, ref y))
                    return null;
                // The first corner seeds the box as a single point, so the new envelope's zero
                // bounds never enter the min and max.
                if (first)
                    result.SetBounds(x, x, y, y);
                else
                    result.SetBounds(Math.Min(result.XMin, x), Math.Max(result.XMax, x), Math.Min(result.YMin, y), Math.Max(result.YMax, y));
                first = false;
            }
            return result;
        }
        finally
        {
            // This runs on every exit after StartTransform, including the null return for a corner
            // that fails.
            source.StopTransform();
        }
    }

    private sealed class MapCoordinate : ICoordinate
    {
        public MapCoordinate(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
        public object InternalObject => new MapWinGIS.Point { x = X, y = Y };
    }

    private sealed class MapGeometry : IGeometry
    {
        public MapGeometry(Shape shape) => InternalObject = shape;

        public object InternalObject { get; }
    }
}
