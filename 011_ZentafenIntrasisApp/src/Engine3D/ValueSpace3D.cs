/*
 * Converts between world coordinates and a local 3D space. Going forward it subtracts an origin
 * (ZeroX, ZeroY, ZeroZ) and multiplies by per-axis factors, and the From3DSpace overloads invert
 * this. A non-null envelope centers the origin on the rounded XY midpoint and scales so the larger
 * of its width and height spans Factor units. A null envelope gives the identity transform, a
 * default extent and Initialized false, so a later Initialize or InitWithBoundingBox can still set
 * bounds, again with the identity. World bounds and the transform flag are handed on through
 * InitItmInfo and InitIomInfo.
 */
using Zentafen.Db.Common.Entities;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Mathematics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.IntrasisApp.Engine3D
{
    public class ValueSpace3D
    {
        /// <summary>
        /// Target 3D-space size of the envelope's larger horizontal side, and also the Far value
        /// until an extent is known.
        /// </summary>
        private const int Factor = 10000;

        public ValueSpace3D(Envelope3D envelop3D)
        {
            Far = Factor;
            IsTransforming = envelop3D != null;

            if (envelop3D != null)
            {
                Point3Df min;
                Point3Df max;

                if (IsTransforming)
                {
                    // Example: X 1000..3000 and Y 500..1500 give an origin of (2000, 1000), and
                    // with Width 2000 and Height 1000 every factor is 10000/2000 = 5, so world
                    // (3000, 1500) maps to (5000, 2500).
                    ZeroX = Math.Round(MathUtil.Average(envelop3D.XMin, envelop3D.XMax));
                    ZeroY = Math.Round(MathUtil.Average(envelop3D.YMin, envelop3D.YMax));
                    // Z is not shifted, only scaled by the same factor, so vertical proportions
                    // match the horizontal ones.
                    ZeroZ = 0;

                    double temp = Math.Max(envelop3D.Width, envelop3D.Height);
                    XFact = Factor / temp;
                    YFact = Factor / temp;
                    ZFact = Factor / temp;
                }
                else
                {
                    Reset();
                }

                min = To3DSpace(envelop3D.XMin, envelop3D.YMin, envelop3D.ZMin);
                max = To3DSpace(envelop3D.XMax, envelop3D.YMax, envelop3D.ZMax);

                // The bounds stay in world units, while Extent3D holds the same box in 3D-space
                // units.
                XMin = envelop3D.XMin;
                XMax = envelop3D.XMax;
                YMin = envelop3D.YMin;
                YMax = envelop3D.YMax;
                ZMin = envelop3D.ZMin;
                ZMax = envelop3D.ZMax;

                Extent3D = new Extent3D(min.X, max.X, min.Y, max.Y, min.Z, max.Z);
                // The far distance is 2.5 times the extent's MaxSide.
                Far = (int)(Extent3D.MaxSide * 2.5);

                Initialized = true;
            }
            else
            {
                Reset();
                Initialized = false;
                // These default world bounds keep Z at ±1000, while the default extent below uses
                // ±5000 on all three axes.
                XMin = -5000;
                XMax = 5000;
                YMin = -5000;
                YMax = 5000;
                ZMin = -1000;
                ZMax = 1000;
                Extent3D = new Extent3D(-5000, 5000, -5000, 5000, -5000, 5000);
                Far = (int)(Extent3D.MaxSide * 2.5);
            }

            // With the identity transform XFact is 1, giving about 0.0556. In the example above it
            // is 5/18, about 0.278.
            ScaleFactor = (float)(XFact / 18);
            Kernel32.DebugLog("ScaleFactor: {0}", ScaleFactor);
        }

        public double XFact { get; private set; }
        public double YFact { get; private set; }
        public double ZFact { get; private set; }
        public double ZeroX { get; private set; }
        public double ZeroY { get; private set; }
        public double ZeroZ { get; private set; }
        public int Far { get; private set; }
        public double XMin { get; private set; }
        public double XMax { get; private set; }
        public double YMin { get; private set; }
        public double YMax { get; private set; }
        public double ZMin { get; private set; }
        public double ZMax { get; private set; }
        public bool IsTransforming { get; private set; }
        public bool Initialized { get; private set; }
        public float ScaleFactor { get; set; }

        public float ZMin3DSpace => (float)((ZMin - ZeroZ) * ZFact);
        public float ZMax3DSpace => (float)((ZMax - ZeroZ) * ZFact);

        /// <summary>
        /// The width, height and altitude in the 3D space.
        /// </summary>
        public Extent3D Extent3D { get; private set; }

        /// <summary>
        /// Centering before the cast to float keeps the values small, so less precision is lost
        /// than with raw world coordinates.
        /// </summary>
        public Point3Df To3DSpace(double xIn, double yIn, double zIn)
        {
            float x = (float)((xIn - ZeroX) * XFact);
            float y = (float)((yIn - ZeroY) * YFact);
            float z = (float)((zIn - ZeroZ) * ZFact);
            return new Point3Df(x, y, z);
        }

        public List<Point3Df> To3DSpace(IEnumerable<Coordinate> coordinates)
        {
            List<Point3Df> points = new List<Point3Df>();
            foreach (Coordinate cd in coordinates)
            {
                Point3Df p3d = To3DSpace(cd.X, cd.Y, cd.Z);
                points.Add(p3d);
            }
            return points;
        }

        public Point3Df To3DSpace(IPoint pt)
            => To3DSpace(pt.x, pt.y, pt.Z);

        public Point3Df To3DSpace(NetTopologySuite.Geometries.Point pt)
            => To3DSpace(pt.X, pt.Y, pt.Z);

        public Point3Df To3DSpaceAsLabelPoint(Polygon polygon)
        {
            double polyMidZ = polygon.Coordinates.Average(cd => cd.Z);
            return To3DSpace(polygon.Centroid.X, polygon.Centroid.Y, polyMidZ);
        }

        public Point3Df To3DSpaceAsLabelPoint(LineString pLine)
            => To3DSpace(pLine.Centroid);

        /// <summary>
        /// A distance is scaled by XFact only, with no origin shift, so it stays valid for all axes
        /// because every factor is equal.
        /// </summary>
        public float To3DSpace(double dist)
        {
            return (float)(dist * XFact);
        }

        public void To3DSpace(double xIn, double yIn, out float xOut, out float yOut)
        {
            xOut = (float)((xIn - ZeroX) * XFact);
            yOut = (float)((yIn - ZeroY) * YFact);
        }

        public void To3DSpace(double xIn, double yIn, double zIn, out float xOut, out float yOut, out float zOut)
        {
            xOut = (float)((xIn - ZeroX) * XFact);
            yOut = (float)((yIn - ZeroY) * YFact);
            zOut = (float)((zIn - ZeroZ) * ZFact);
        }

        public void From3DSpace(Point3Df pt, out double x, out double y, out double z)
        {
            x = pt.X / XFact + ZeroX;
            y = pt.Y / YFact + ZeroY;
            z = pt.Z / ZFact + ZeroZ;
        }

        public Coordinate From3DSpace(float xIn, float yIn, float zIn)
        {
            double x = xIn / XFact + ZeroX;
            double y = yIn / YFact + ZeroY;
            double z = zIn / ZFact + ZeroZ;
            // Every returned coordinate gets the same M value, built from the vectorize,
            // first-move and sampled-Z flags.
            double m = MapUtils.MakeMvalue(MapUtils.MValue1StCreate.mv1Vectorize, MapUtils.MValue2NdMove.mv2First, MapUtils.MValue3RdZMethod.mv3Sampled);
            return new CoordinateZM(x, y)
            {
                Z = z,
                M = m
            };
        }

        public Coordinate From3DSpace(double xIn, double yIn, double zIn)
        {
            double x = xIn / XFact + ZeroX;
            double y = yIn / YFact + ZeroY;
            double z = zIn / ZFact + ZeroZ;
            double m = MapUtils.MakeMvalue(MapUtils.MValue1StCreate.mv1Vectorize, MapUtils.MValue2NdMove.mv2First, MapUtils.MValue3RdZMethod.mv3Sampled);
            return new CoordinateZM(x, y)
            {
                Z = z,
                M = m
            };
        }

        /// <summary>
        /// Each item must be an object[] or a List&lt;object&gt; with at least three numeric
        /// entries. Other items become world (0, 0, 0) without the inverse transform. A point that
        /// compares equal to the previous one is dropped, so [[0,0,0],[0,0,0],[1,0,0]] yields two
        /// coordinates.
        /// </summary>
        public List<Coordinate> From3DSpace(IList positions)
        {
            List<Coordinate> coordinates = [];

            double m = MapUtils.MakeMvalue(MapUtils.MValue1StCreate.mv1Vectorize, MapUtils.MValue2NdMove.mv2First, MapUtils.MValue3RdZMethod.mv3Sampled);
            foreach (object item in positions)
            {
                double x;
                double y;
                double z;

                if (item is object[] array)
                {
                    x = Convert.ToDouble(array[0]) / XFact + ZeroX;
                    y = Convert.ToDouble(array[1]) / YFact + ZeroY;
                    z = Convert.ToDouble(array[2]) / ZFact + ZeroZ;
                }
                else if (item is List<object> list)
                {
                    x = Convert.ToDouble(list[0]) / XFact + ZeroX;
                    y = Convert.ToDouble(list[1]) / YFact + ZeroY;
                    z = Convert.ToDouble(list[2]) / ZFact + ZeroZ;
                }
                else
                {
                    x = 0;
                    y = 0;
                    z = 0;
                }

                CoordinateZM cord = new(x, y)
                {
                    Z = z,
                    M = m
                };

                Coordinate last = coordinates.LastOrDefault();

                if (last == null || last.CompareTo(cord) != 0)
                {
                    coordinates.Add(cord);
                }
            }
            return coordinates;
        }

        public void Reset()
        {
            ZeroX = 0;
            ZeroY = 0;
            ZeroZ = 0;
            XFact = 1;
            YFact = 1;
            ZFact = 1;
            IsTransforming = false;
        }

        /// <summary>
        /// Does nothing once initialized. The array order is xmin, xmax, ymin, ymax, zmin, zmax.
        /// After Reset, the 3D extent equals the world box.
        /// </summary>
        public void InitWithBoundingBox(double[] boundingBox)
        {
            if (Initialized)
            {
                return;
            }

            XMin = boundingBox[0];
            XMax = boundingBox[1];
            YMin = boundingBox[2];
            YMax = boundingBox[3];
            ZMin = boundingBox[4];
            ZMax = boundingBox[5];
            Reset();

            Point3Df min = To3DSpace(XMin, YMin, ZMin);
            Point3Df max = To3DSpace(XMax, YMax, ZMax);
            Extent3D = new Extent3D(min.X, max.X, min.Y, max.Y, min.Z, max.Z);
            Far = (int)(Extent3D.MaxSide * 2.5);
            IsTransforming = false;
            Initialized = true;
        }

        /// <summary>
        /// Does nothing once initialized. The extent is adopted as given and Far is not recomputed,
        /// so it keeps the value set in the constructor.
        /// </summary>
        public void Initialize(Extent3D extent3D)
        {
            if (Initialized)
            {
                return;
            }

            XMin = extent3D.MinX;
            XMax = extent3D.MaxX;
            YMin = extent3D.MinY;
            YMax = extent3D.MaxY;
            ZMin = extent3D.MinZ;
            ZMax = extent3D.MaxZ;
            Reset();
            Extent3D = extent3D;
            IsTransforming = false;
            Initialized = true;
        }

        public void InitItmInfo(ref ItmInfo itmInfo)
        {
            itmInfo.IsTransforming = IsTransforming;
            // This order (all minima, then all maxima) differs from the array order
            // InitWithBoundingBox reads.
            itmInfo.ValueSpace = [XMin, YMin, ZMin, XMax, YMax, ZMax];
        }

        public void InitIomInfo(ref IomInfo iomInfo)
        {
            iomInfo.IsTransforming = IsTransforming;
            iomInfo.ValueSpace = [XMin, YMin, ZMin, XMax, YMax, ZMax];

            // Any world bound beyond ±50000 turns float vertex positions off. This method never
            // turns them back on.
            if (iomInfo.ValueSpace.Any(val => Math.Abs(val) > 50000))
            {
                iomInfo.VertexPositionAsFloat = false;
            }
        }
    }
}
