/*
 * An axis-aligned rectangle in double coordinates; Angle and SrcArea are stored alongside it but
 * are not used by Width, Height, Area or Points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Map.Entities;

namespace Zentafen.IntrasisApp
{
    public class RectangleD
    {
        public RectangleD()
        {
        }

        /// <summary>
        /// Values are stored as given, so a min greater than its max gives a negative Width or
        /// Height.
        /// </summary>
        public RectangleD(double xMin, double yMin, double xMax, double yMax, double angle)
        {
            MinX = xMin;
            MinY = yMin;
            MaxX = xMax;
            MaxY = yMax;
            Angle = angle;
        }

        /// <summary>
        /// Sorts each axis so min never exceeds max: FromPoints(3, 5, 1, 2) gives MinX 1, MinY 2,
        /// MaxX 3, MaxY 5, so Width 2, Height 3 and Area 6.
        /// </summary>
        public static RectangleD FromPoints(double x1, double y1, double x2, double y2)
        {
            double xmin = Math.Min(x1, x2);
            double xmax = Math.Max(x1, x2);
            double ymin = Math.Min(y1, y2);
            double ymax = Math.Max(y1, y2);
            return new RectangleD(xmin, ymin, xmax, ymax, 0);
        }

        public double MinX { get; set; }

        public double MinY { get; set; }

        public double MaxX { get; set; }

        public double MaxY { get; set; }

        public double Angle { get; set; }

        public double SrcArea { get; set; }

        public double SizeFactor
        {
            get
            {
                // Area divided by SrcArea; SrcArea starts at 0, which gives infinity, or NaN when
                // Area is also 0, until SrcArea is set.
                return Area / SrcArea;
            }
        }

        public double Width
        {
            get
            {
                return MaxX - MinX;
            }
        }

        public double Height
        {
            get
            {
                return MaxY - MinY;
            }
        }

        public double Area
        {
            get
            {
                return Width * Height;
            }
        }

        public List<PointD> Points
        {
            get
            {
                // Builds a new list on each call with the corners in the order (MinX,MinY),
                // (MinX,MaxY), (MaxX,MaxY), (MaxX,MinY); Angle is not applied.
                var points = new List<PointD>
                {
                    new PointD(MinX, MinY),
                    new PointD(MinX, MaxY),
                    new PointD(MaxX, MaxY),
                    new PointD(MaxX, MinY),
                };
                return points;
            }
        }
    }
}
