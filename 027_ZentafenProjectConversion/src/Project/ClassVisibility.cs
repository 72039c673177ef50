/*
 * Holds per-class visibility flags, one overall and one per geometry kind, and maps GeometryType
 * values onto them for both writing and reading. LineString and MultiLineString share one flag, so
 * setting either changes what both report.
 */
using Zentafen.Db.Common.Entities;
using System;

namespace Zentafen.ProjectConversion.Project
{
    [Serializable]
    public class ClassVisibility
    {
        public int ClassId { get; set; }
        public bool ClassVisible { get; set; }
        public bool PointVisible { get; set; }
        public bool MultiPointVisible { get; set; }
        public bool PolylinePointVisible { get; set; }
        public bool PolygonVisible { get; set; }
        public bool SquareVisible { get; set; }
        public bool RasterVisible { get; set; }

        public ClassVisibility () { }

        /// <summary>
        /// A class created by id starts fully visible, whereas the parameterless constructor leaves
        /// every flag false.
        /// </summary>
        public ClassVisibility(int classId)
        {
            ClassId = classId;
            ClassVisible = true;
            PointVisible = true;
            MultiPointVisible = true;
            PolylinePointVisible = true;
            PolygonVisible = true;
            SquareVisible = true;
            RasterVisible = true;
        }

        public void SetGeometryVisibility(GeometryType geomType, bool visible)
        {
            // Geometry types without a case leave all flags unchanged, so ClassVisible,
            // SquareVisible and RasterVisible are never reached from here.
            switch (geomType)
            {
                case GeometryType.Point:
                    PointVisible = visible; break;
                case GeometryType.MultiPoint:
                    MultiPointVisible = visible; break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    PolylinePointVisible = visible; break;
                case GeometryType.Polygon:
                    PolygonVisible = visible; break;
            }
        }

        public bool GetVisibility(GeometryType geomType)
        {
            // Reads only the per-geometry flags, never ClassVisible; any geometry type without a
            // case reports visible.
            switch (geomType)
            {
                case GeometryType.Point:
                    return PointVisible;
                case GeometryType.MultiPoint:
                    return MultiPointVisible;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    return PolylinePointVisible;
                case GeometryType.Polygon:
                    return PolygonVisible;
                default:
                    return true;
            }
        }
    }
}
