// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): points, extents and
// shapes. A shape keeps its type, parts and points as the code puts them in and gives them back;
// the spatial tests hand on to NetTopologySuite. It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;

namespace MapWinGIS
{
    public class IPoint
    {
        public double x { get; set; }
        public double y { get; set; }
        public double Z { get; set; }
        public double M { get; set; }
        public string Key { get; set; } = "";
        public Point Clone() => new PointClass { x = x, y = y, Z = Z, M = M, Key = Key };
    }
    public class Point : IPoint { }
    public class PointClass : Point { }

    public class IExtents
    {
        public double xMin { get; private set; }
        public double yMin { get; private set; }
        public double zMin { get; private set; }
        public double mMin { get; private set; }
        public double xMax { get; private set; }
        public double yMax { get; private set; }
        public double zMax { get; private set; }
        public double mMax { get; private set; }
        public double Width => xMax - xMin;
        public double Height => yMax - yMin;
        public Point Center => new PointClass { x = (xMin + xMax) / 2, y = (yMin + yMax) / 2, Z = (zMin + zMax) / 2 };

        public void SetBounds(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            this.xMin = xMin; this.yMin = yMin; this.zMin = zMin;
            this.xMax = xMax; this.yMax = yMax; this.zMax = zMax;
        }

        public void SetMeasureBounds(double mMin, double mMax) { this.mMin = mMin; this.mMax = mMax; }

        public void GetBounds(out double xMin, out double yMin, out double zMin, out double xMax, out double yMax, out double zMax)
        {
            xMin = this.xMin; yMin = this.yMin; zMin = this.zMin; xMax = this.xMax; yMax = this.yMax; zMax = this.zMax;
        }

        public void MoveTo(double x, double y)
        {
            double w = Width / 2, h = Height / 2;
            SetBounds(x - w, y - h, zMin, x + w, y + h, zMax);
        }

        /// <summary>The extents as a closed rectangle polygon.</summary>
        public Shape ToShape()
        {
            var shp = new ShapeClass();
            shp.Create(ShpfileType.SHP_POLYGON);
            foreach (var (px, py) in new[] { (xMin, yMin), (xMin, yMax), (xMax, yMax), (xMax, yMin), (xMin, yMin) })
                shp.AddPoint(px, py);
            return shp;
        }

        public string ToDebugString() => $"xMin={xMin}; yMin={yMin}; xMax={xMax}; yMax={yMax}";
    }
    public class Extents : IExtents { }
    public class ExtentsClass : Extents { }

    public class IShape
    {
        internal readonly List<Point> Points = new List<Point>();
        internal readonly List<int> Parts = new List<int>();

        public ShpfileType ShapeType { get; set; }
        public string Key { get; set; } = "";
        public int NumPoints => Points.Count;
        public bool IsEmpty => Points.Count == 0;
        public int NumParts => Parts.Count;
        public bool IsValid => ToNts().IsValid;
        /// <summary>
        /// This stub always gives the fixed text "Invalid geometry" for an invalid shape, while
        /// MapWinGIS gives the validity check's own description of what makes the geometry invalid.
        /// </summary>
        public string IsValidReason => IsValid ? "" : "Invalid geometry";

        public bool Create(ShpfileType shpType)
        {
            ShapeType = shpType;
            Points.Clear();
            Parts.Clear();
            return true;
        }

        public Point get_Point(int pointIndex) => pointIndex >= 0 && pointIndex < Points.Count ? Points[pointIndex] : null;
        public void set_Point(int pointIndex, Point pVal) { if (pointIndex >= 0 && pointIndex < Points.Count) Points[pointIndex] = pVal; }
        public int get_Part(int partIndex) => partIndex >= 0 && partIndex < Parts.Count ? Parts[partIndex] : -1;
        public void set_Part(int partIndex, int pVal) { if (partIndex >= 0 && partIndex < Parts.Count) Parts[partIndex] = pVal; }
        public int get_EndOfPart(int partIndex) => partIndex + 1 < Parts.Count ? Parts[partIndex + 1] - 1 : Points.Count - 1;

        public bool get_XY(int pointIndex, ref double x, ref double y)
        {
            if (pointIndex < 0 || pointIndex >= Points.Count) return false;
            x = Points[pointIndex].x; y = Points[pointIndex].y;
            return true;
        }

        public bool InsertPoint(IPoint newPoint, ref int pointIndex)
        {
            pointIndex = Math.Clamp(pointIndex, 0, Points.Count);
            Points.Insert(pointIndex, (Point)newPoint);
            return true;
        }

        public bool DeletePoint(int pointIndex)
        {
            if (pointIndex < 0 || pointIndex >= Points.Count) return false;
            Points.RemoveAt(pointIndex);
            return true;
        }

        public bool InsertPart(int pointIndex, ref int partIndex)
        {
            partIndex = Math.Clamp(partIndex, 0, Parts.Count);
            Parts.Insert(partIndex, pointIndex);
            return true;
        }

        public bool DeletePart(int partIndex)
        {
            if (partIndex < 0 || partIndex >= Parts.Count) return false;
            Parts.RemoveAt(partIndex);
            return true;
        }

        /// <summary>Adds a point at the end (and the first part when there is none); returns its index.</summary>
        public int AddPoint(double x, double y)
        {
            if (Parts.Count == 0 && ShapeType != ShpfileType.SHP_POINT && ShapeType != ShpfileType.SHP_POINTZ && ShapeType != ShpfileType.SHP_POINTM)
                Parts.Add(0);
            Points.Add(new PointClass { x = x, y = y });
            return Points.Count - 1;
        }

        public Extents Extents
        {
            get
            {
                var ext = new ExtentsClass();
                if (Points.Count > 0)
                    ext.SetBounds(Points.Min(p => p.x), Points.Min(p => p.y), Points.Min(p => p.Z), Points.Max(p => p.x), Points.Max(p => p.y), Points.Max(p => p.Z));
                return ext;
            }
        }

        public Point Center { get { var c = Extents.Center; return c; } }
        public Point Centroid { get { var c = ToNts().Centroid; return new PointClass { x = c.X, y = c.Y }; } }
        public double Length => ToNts().Length;
        public double Area => ToNts().Area;

        /// <summary>Moves every point by the offsets.</summary>
        public void Move(double xProjOffset, double yProjOffset)
        {
            foreach (var p in Points) { p.x += xProjOffset; p.y += yProjOffset; }
        }

        public Shape Clone()
        {
            var shp = new ShapeClass { ShapeType = ShapeType, Key = Key };
            shp.Points.AddRange(Points.Select(p => p.Clone()));
            shp.Parts.AddRange(Parts);
            return shp;
        }

        public bool Crosses(IShape shape) => ToNts().Crosses(shape.ToNts());
        public bool Intersects(IShape shape) => ToNts().Intersects(shape.ToNts());
        public bool Contains(IShape shape) => ToNts().Contains(shape.ToNts());
        public bool Within(IShape shape) => ToNts().Within(shape.ToNts());
        public bool Touches(IShape shape) => ToNts().Touches(shape.ToNts());
        public bool Overlaps(IShape shape) => ToNts().Overlaps(shape.ToNts());
        public bool Disjoint(IShape shape) => ToNts().Disjoint(shape.ToNts());
        public bool Equals(IShape shape) => ToNts().EqualsTopologically(shape.ToNts());
        public double Distance(IShape shape) => ToNts().Distance(shape.ToNts());

        public string ExportToWKT() => ToNts().AsText();

        public bool ImportFromWKT(string serialized)
        {
            try { return FromNts(new NetTopologySuite.IO.WKTReader().Read(serialized)); }
            catch (Exception) { return false; }
        }

        private bool HasZ => ShapeType is ShpfileType.SHP_POINTZ or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_MULTIPOINTZ;
        private bool HasM => HasZ || ShapeType is ShpfileType.SHP_POINTM or ShpfileType.SHP_POLYLINEM or ShpfileType.SHP_POLYGONM or ShpfileType.SHP_MULTIPOINTM;
        private bool IsPoint => ShapeType is ShpfileType.SHP_POINT or ShpfileType.SHP_POINTZ or ShpfileType.SHP_POINTM;
        private bool IsMultiPoint => ShapeType is ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTZ or ShpfileType.SHP_MULTIPOINTM;

        /// <summary>Writes the shape as a shapefile record body (little-endian, type first).</summary>
        public bool ExportToBinary(ref object bytes)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((int)ShapeType);
            if (ShapeType == ShpfileType.SHP_NULLSHAPE) { bytes = ms.ToArray(); return true; }
            if (IsPoint)
            {
                if (Points.Count == 0) return false;
                var p = Points[0];
                w.Write(p.x); w.Write(p.y);
                if (HasZ) w.Write(p.Z);
                if (HasM) w.Write(p.M);
                bytes = ms.ToArray();
                return true;
            }
            var ext = Extents;
            w.Write(ext.xMin); w.Write(ext.yMin); w.Write(ext.xMax); w.Write(ext.yMax);
            if (!IsMultiPoint)
            {
                w.Write(Math.Max(Parts.Count, 1));
                w.Write(Points.Count);
                if (Parts.Count == 0) w.Write(0);
                foreach (var part in Parts) w.Write(part);
            }
            else w.Write(Points.Count);
            foreach (var p in Points) { w.Write(p.x); w.Write(p.y); }
            if (HasZ)
            {
                w.Write(Points.Count > 0 ? Points.Min(p => p.Z) : 0); w.Write(Points.Count > 0 ? Points.Max(p => p.Z) : 0);
                foreach (var p in Points) w.Write(p.Z);
            }
            if (HasM)
            {
                w.Write(Points.Count > 0 ? Points.Min(p => p.M) : 0); w.Write(Points.Count > 0 ? Points.Max(p => p.M) : 0);
                foreach (var p in Points) w.Write(p.M);
            }
            bytes = ms.ToArray();
            return true;
        }

        /// <summary>Reads a shapefile record body as written by ExportToBinary.</summary>
        public bool ImportFromBinary(object bytes)
        {
            if (bytes is not byte[] data || data.Length < 4) return false;
            var r = new BinaryReader(new MemoryStream(data));
            Create((ShpfileType)r.ReadInt32());
            if (ShapeType == ShpfileType.SHP_NULLSHAPE) return true;
            bool more(int n) => r.BaseStream.Position + n <= r.BaseStream.Length;
            if (IsPoint)
            {
                var p = new PointClass { x = r.ReadDouble(), y = r.ReadDouble() };
                if (HasZ) p.Z = r.ReadDouble();
                if (HasM && more(8)) p.M = r.ReadDouble();
                Points.Add(p);
                return true;
            }
            r.ReadBytes(32);
            int numParts = IsMultiPoint ? 0 : r.ReadInt32();
            int numPoints = r.ReadInt32();
            for (int i = 0; i < numParts; i++) Parts.Add(r.ReadInt32());
            for (int i = 0; i < numPoints; i++) Points.Add(new PointClass { x = r.ReadDouble(), y = r.ReadDouble() });
            if (HasZ) { r.ReadBytes(16); foreach (var p in Points) p.Z = r.ReadDouble(); }
            if (HasM && more(16 + 8 * numPoints)) { r.ReadBytes(16); foreach (var p in Points) p.M = r.ReadDouble(); }
            return true;
        }

        /// <summary>The shape as a NetTopologySuite geometry, for the spatial tests.</summary>
        internal NetTopologySuite.Geometries.Geometry ToNts()
        {
            var f = NetTopologySuite.NtsGeometryServices.Instance.CreateGeometryFactory();
            var crds = Points.Select(p => HasZ ? new CoordinateZ(p.x, p.y, p.Z) : new Coordinate(p.x, p.y)).ToArray();
            if (IsPoint) return crds.Length > 0 ? f.CreatePoint(crds[0]) : f.CreatePoint();
            if (IsMultiPoint) return f.CreateMultiPointFromCoords(crds);
            var parts = Enumerable.Range(0, Parts.Count).Select(i => crds[Parts[i]..(get_EndOfPart(i) + 1)]).ToList();
            if (ShapeType is ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYLINEM)
                return parts.Count == 1 ? f.CreateLineString(parts[0]) : f.CreateMultiLineString(parts.Select(p => f.CreateLineString(p)).ToArray());
            var polys = new List<Polygon>();
            foreach (var ring in parts.Where(p => p.Length >= 4).Select(p => f.CreateLinearRing(p)))
            {
                if (polys.Count == 0 || !NetTopologySuite.Algorithm.Orientation.IsCCW(ring.CoordinateSequence))
                    polys.Add(f.CreatePolygon(ring));
                else
                    polys[^1] = f.CreatePolygon(polys[^1].Shell, polys[^1].Holes.Append(ring).ToArray());
            }
            return polys.Count == 1 ? polys[0] : f.CreateMultiPolygon(polys.ToArray());
        }

        internal bool FromNts(NetTopologySuite.Geometries.Geometry g)
        {
            var type = g switch
            {
                NetTopologySuite.Geometries.Point => ShpfileType.SHP_POINT,
                MultiPoint => ShpfileType.SHP_MULTIPOINT,
                LineString or MultiLineString => ShpfileType.SHP_POLYLINE,
                Polygon or MultiPolygon => ShpfileType.SHP_POLYGON,
                _ => ShpfileType.SHP_NULLSHAPE
            };
            bool z = g.Coordinates.Any(c => !double.IsNaN(c.Z));
            if (z && type != ShpfileType.SHP_NULLSHAPE) type += 10;
            Create(type);
            void addPart(Coordinate[] crds) { Parts.Add(Points.Count); Points.AddRange(crds.Select(c => new PointClass { x = c.X, y = c.Y, Z = double.IsNaN(c.Z) ? 0 : c.Z })); }
            if (IsPoint || IsMultiPoint) { Points.AddRange(g.Coordinates.Select(c => new PointClass { x = c.X, y = c.Y, Z = double.IsNaN(c.Z) ? 0 : c.Z })); return true; }
            for (int i = 0; i < g.NumGeometries; i++)
            {
                if (g.GetGeometryN(i) is Polygon p) { addPart(p.Shell.Coordinates); foreach (var h in p.Holes) addPart(h.Coordinates); }
                else addPart(g.GetGeometryN(i).Coordinates);
            }
            return type != ShpfileType.SHP_NULLSHAPE;
        }
    }
    public class Shape : IShape { }
    public class ShapeClass : Shape { }
}
