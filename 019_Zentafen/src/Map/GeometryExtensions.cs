/*
 * Extension methods that turn an Envelope into corner points, a MapWinGIS Extents or a rectangular
 * polygon.
 */
using System.Data.Common;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Zentafen.Geometry;
using MapWinGIS;
using NetTopologySuite.Algorithm;
using Point = NetTopologySuite.Geometries.Point;

namespace Zentafen.Map
{
    public static class GeometryExtensions
    {

        #region Extensions of Envelope
        /// <summary>
        /// Upper means MaxY, so these corners treat Y as growing upward.
        /// </summary>
        public static Point UpperLeft(this Envelope env)
        {
            return new Point(new Coordinate(env.MinX, env.MaxY));
        }
        public static Point UpperRight(this Envelope env)
        {
            return new Point(new Coordinate(env.MaxX, env.MaxY));
        }
        public static Point LowerLeft(this Envelope env)
        {
            return new Point(new Coordinate(env.MinX, env.MinY));
        }
        public static Point LowerRight(this Envelope env)
        {
            return new Point(new Coordinate(env.MaxX, env.MinY));
        }
        /// <summary>
        /// Null gives null. Z bounds are set to zero, since an Envelope has no Z.
        /// </summary>
        public static Extents ToExtents(this Envelope env)
        {
            if (env == null) return null;
            var result = new ExtentsClass();
            result.SetBounds(env.MinX, env.MinY, 0, env.MaxX, env.MaxY, 0);
            return result;
        }
        /// <summary>
        /// The ring runs (MinX,MinY), (MinX,MaxY), (MaxX,MaxY), (MaxX,MinY) and back to the start,
        /// which is clockwise with Y up. It is built with GeometryFactory.Floating, not the
        /// converter's GeomFact.
        /// </summary>
        public static Polygon ToPolygon(this Envelope env)
        {
            var coordinates = new Coordinate[5];
            coordinates[0] = new Coordinate(env.MinX, env.MinY);
            coordinates[1] = new Coordinate(env.MinX, env.MaxY);
            coordinates[2] = new Coordinate(env.MaxX, env.MaxY);
            coordinates[3] = new Coordinate(env.MaxX, env.MinY);
            coordinates[4] = new Coordinate(env.MinX, env.MinY);
            return GeometryFactory.Floating.CreatePolygon(coordinates);
        }
        #endregion
    }
}
