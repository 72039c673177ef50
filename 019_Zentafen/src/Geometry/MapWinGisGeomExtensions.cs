/*
 * Converts geometries between MapWinGIS shapes and NetTopologySuite geometries by passing
 * shapefile record bytes through a memory stream. ImportFromGeometry picks an NTS shape handler
 * and a ShpfileType from the OGC geometry type and the Z/M flags, writes the record, then loads
 * the bytes into the shape with ImportFromBinary. ToGeometry runs the reverse path: it takes the
 * bytes from ExportToBinary, picks the matching handler from the shape's ShapeType and reads a
 * geometry back. MakeZMAware chains the two to rewrite a shape in place. The remaining methods are
 * mappings from ShpfileType or OgcGeometryType to related types, flags and coordinate dimension.
 */
using System;
using System.IO;
using System.Linq;
using Zentafen.Db.Common;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Handlers;

namespace Zentafen.Geometry
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    // https://github.com/MapWindow/MapWindow-6/blob/master/MapWindow.Interfaces/Shapefile.cs
    // https://stackoverflow.com/questions/29665360/implementing-custom-shapefile-reader-in-net-c-sharp
    public static class MapWinGisGeomExtensions
    {
        /// <summary>
        /// Cached multipoint and multiline handlers, one each for the plain, ZM and M variants; the
        /// ZM variant serves the Z shape types because shapefile Z records also carry M values.
        /// </summary>
        private static readonly MultiPointHandler MultiPointHandler = new MultiPointHandler();
        private static readonly MultiPointHandler MultiPointHandlerZ = new MultiPointHandler(ShapeGeometryType.MultiPointZM);
        private static readonly MultiPointHandler MultiPointHandlerM = new MultiPointHandler(ShapeGeometryType.MultiPointM);
        private static readonly MultiLineHandler MultiLineHandler = new MultiLineHandler();
        private static readonly MultiLineHandler MultiLineHandlerZ = new MultiLineHandler(ShapeGeometryType.LineStringZM);
        private static readonly MultiLineHandler MultiLineHandlerM = new MultiLineHandler(ShapeGeometryType.LineStringM);

        /// <summary>
        /// Unlike the readonly fields above, these are expression-bodied properties, so each access
        /// constructs a new handler instance.
        /// </summary>
        private static PointHandler PointHandler => new PointHandler();
        private static PointHandler PointHandlerZ => new PointHandler(ShapeGeometryType.PointZM);
        private static PointHandler PointHandlerM => new PointHandler(ShapeGeometryType.PointM);
        private static PolygonHandler PolygonHandler => new PolygonHandler();
        private static PolygonHandler PolygonHandlerZ => new PolygonHandler(ShapeGeometryType.PolygonZM);
        private static PolygonHandler PolygonHandlerM => new PolygonHandler(ShapeGeometryType.PolygonM);

        /// <summary>
        /// Takes the Z and M flags from the geometry itself through HaveZM and delegates to the
        /// overload below, which decides the return value.
        /// </summary>
        public static bool ImportFromGeometry(this IShape shp, Geometry geometry)
        {
            geometry.HaveZM(out bool haveZ, out bool haveM);
            return ImportFromGeometry(shp, geometry, haveZ, haveM);
        }

        /// <summary>
        /// Returns false without touching the shape for any OGC type other than point, multipoint,
        /// linestring, multilinestring, polygon and multipolygon; otherwise it returns the result
        /// of ImportFromBinary. Z takes precedence over M: with haveZ set, whether or not haveM is
        /// also set, the ZM handler and the Z shape type are used, and the M handler is used only
        /// when haveZ is false and haveM is true.
        /// </summary>
        public static bool ImportFromGeometry(this IShape shp, Geometry geometry, bool haveZ, bool haveM)
        {
            var ms = new MemoryStream();
            var writer = new BinaryWriter(ms);
            // ShapeType is assigned after the handler has written into the stream but before
            // ImportFromBinary runs, so if the import then fails the shape keeps the new type.
            switch (geometry.OgcGeometryType)
            {
                case OgcGeometryType.Point:
                    if (haveZ)
                    {
                        PointHandlerZ.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POINTZ;
                    }
                    else if (haveM)
                    {
                        PointHandlerM.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POINTM;
                    }
                    else
                    {
                        PointHandler.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POINT;
                    }
                    break;
                case OgcGeometryType.MultiPoint:
                    if (haveZ)
                    {
                        MultiPointHandlerZ.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_MULTIPOINTZ;
                    }
                    else if (haveM)
                    {
                        MultiPointHandlerM.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_MULTIPOINTM;
                    }
                    else
                    {
                        MultiPointHandler.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_MULTIPOINT;
                    }
                    break;
                // A single LineString goes through the multiline handler and is stored as a
                // polyline, exactly like a MultiLineString.
                case OgcGeometryType.LineString:
                case OgcGeometryType.MultiLineString:
                    if (haveZ)
                    {
                        MultiLineHandlerZ.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POLYLINEZ;
                    }
                    else if (haveM)
                    {
                        MultiLineHandlerM.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POLYLINEM;
                    }
                    else
                    {
                        MultiLineHandler.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POLYLINE;
                    }
                    break;
                // A single Polygon and a MultiPolygon share the polygon handler and the polygon
                // shape types.
                case OgcGeometryType.Polygon:
                case OgcGeometryType.MultiPolygon:
                    if (haveZ)
                    {
                        PolygonHandlerZ.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POLYGONZ;
                    }
                    else if (haveM)
                    {
                        PolygonHandlerM.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POLYGONM;
                    }
                    else
                    {
                        PolygonHandler.Write(geometry, writer, GeometryFactory.Floating);
                        shp.ShapeType = ShpfileType.SHP_POLYGON;
                    }
                    break;
                default:
                    return false;
            }

            ms.Position = 0;
            // The buffer is handed over as a boxed object, the same form in which ExportToBinary
            // returns shape bytes in ToGeometry.
            System.Object bytes = ms.ToArray();
            return shp.ImportFromBinary(bytes);
        }

        /// <summary>
        /// Returns null when shp is null, when ExportToBinary reports failure, or when ShapeType
        /// has no handler in the switch below. When saveToBinaryFile is not blank, the raw exported
        /// bytes are written to that path before parsing, overwriting any existing file.
        /// </summary>
        public static Geometry ToGeometry(this IShape shp,
                                          int srid = 0,
                                          bool forceZMAware = false,
                                          string? saveToBinaryFile = null)
        {
            if (shp == null) return null;
            var tmp = new Object();
            if (!shp.ExportToBinary(ref tmp)) return null;
            var bytes = (Byte[])tmp;
            if (!string.IsNullOrWhiteSpace(saveToBinaryFile))
            {
                File.WriteAllBytes(saveToBinaryFile, bytes);
            }
            Geometry? geometry;
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                using (BigEndianBinaryReader reader = new BigEndianBinaryReader(ms))
                {
                    // The handler is chosen from the shape's ShapeType, not from data inside the
                    // bytes, and the whole byte array length is passed as the record length.
                    geometry = shp.ShapeType switch
                    {
                        ShpfileType.SHP_POINT => PointHandler.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POINTZ => PointHandlerZ.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POINTM => PointHandlerM.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_MULTIPOINT => MultiPointHandler.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_MULTIPOINTZ => MultiPointHandlerZ.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_MULTIPOINTM => MultiPointHandlerM.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POLYLINE => MultiLineHandler.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POLYLINEZ => MultiLineHandlerZ.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POLYLINEM => MultiLineHandlerM.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POLYGON => PolygonHandler.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POLYGONZ => PolygonHandlerZ.Read(reader, bytes.Length, GeometryFactory.Floating),
                        ShpfileType.SHP_POLYGONM => PolygonHandlerM.Read(reader, bytes.Length, GeometryFactory.Floating),
                        _ => null
                    };
                    // Z shape types, or any type when forceZMAware is set, lead to
                    // GeomUtils.MakeZMAware. Only the type of the first coordinate is checked, so
                    // a geometry whose first coordinate is already a CoordinateZM is left as it
                    // is.
                    if (forceZMAware ||
                        shp.ShapeType == ShpfileType.SHP_POINTZ ||
                        shp.ShapeType == ShpfileType.SHP_MULTIPOINTZ ||
                        shp.ShapeType == ShpfileType.SHP_POLYLINEZ ||
                        shp.ShapeType == ShpfileType.SHP_POLYGONZ)
                    {
                        if (geometry?.Coordinates[0] is not CoordinateZM)
                            geometry = GeomUtils.MakeZMAware(geometry);
                    }
                }
            }
            // The SRID is applied after parsing and replaces whatever the factory assigned; the
            // default srid of 0 is used when the caller passes none.
            if (geometry != null) geometry.SRID = srid;
            return geometry;
        }

        /// <summary>
        /// Both this and IsMAware look only at ShapeType, never at the coordinates, so they report
        /// what the shape type declares.
        /// </summary>
        public static bool IsZAware(this IShape shape)
        {
            return HaveZ(shape.ShapeType);
        }

        public static bool IsMAware(this IShape shape)
        {
            return HaveM(shape.ShapeType);
        }

        /// <summary>
        /// Rewrites the shape in place: it is exported with forceZMAware and srid 0, then imported
        /// again with Z and M flags detected from the converted geometry. The bool returned by the
        /// import is not passed back to the caller.
        /// </summary>
        public static void MakeZMAware(this IShape shape)
        {
            var geometry = shape.ToGeometry(0, true);
            ImportFromGeometry(shape, geometry);
        }

        /// <summary>
        /// Throws NotSupportedException for OGC types other than the six listed. A Z shape type is
        /// returned only when haveZ and haveM are both true; otherwise haveM alone selects the M
        /// type and anything else gives the plain type. For example, Polygon with haveZ false and
        /// haveM true gives SHP_POLYGONM.
        /// </summary>
        public static ShpfileType ToShpfileType(this OgcGeometryType geometryType, bool haveZ, bool haveM)
        {
            return geometryType switch
            {
                OgcGeometryType.Point => haveZ && haveM ? ShpfileType.SHP_POINTZ :
                    (haveM ? ShpfileType.SHP_POINTM : ShpfileType.SHP_POINT),
                OgcGeometryType.MultiPoint => haveZ && haveM ? ShpfileType.SHP_MULTIPOINTZ :
                    (haveM ? ShpfileType.SHP_MULTIPOINTM : ShpfileType.SHP_MULTIPOINT),
                OgcGeometryType.LineString or OgcGeometryType.MultiLineString => haveZ && haveM ? ShpfileType.SHP_POLYLINEZ :
                    (haveM ? ShpfileType.SHP_POLYLINEM : ShpfileType.SHP_POLYLINE),
                OgcGeometryType.Polygon or OgcGeometryType.MultiPolygon => haveZ && haveM ? ShpfileType.SHP_POLYGONZ :
                    (haveM ? ShpfileType.SHP_POLYGONM : ShpfileType.SHP_POLYGON),
                _ => throw new NotSupportedException($"ToShpfileType() does not support OgcGeometryType: {geometryType}")
            };
        }

        /// <summary>
        /// Compares only the geometry family and ignores Z and M: polyline types accept LineString
        /// or MultiLineString, and polygon types accept Polygon or MultiPolygon. Any ShpfileType
        /// not listed gives false.
        /// </summary>
        public static bool Match(this ShpfileType shpfileType, OgcGeometryType geometryType)
        {
            return shpfileType switch
            {
                ShpfileType.SHP_POINT or ShpfileType.SHP_POINTZ or ShpfileType.SHP_POINTM => geometryType == OgcGeometryType.Point,
                ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTZ or ShpfileType.SHP_MULTIPOINTM => geometryType == OgcGeometryType.MultiPoint,
                ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYLINEM =>
                (geometryType == OgcGeometryType.LineString || geometryType == OgcGeometryType.MultiLineString),
                ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_POLYGONM =>
                (geometryType == OgcGeometryType.Polygon || geometryType == OgcGeometryType.MultiPolygon),
                _ => false
            };
        }
        /// <summary>
        /// The Z and M variants collapse onto the same GeoObjectType as the plain type, and any
        /// ShpfileType not listed gives NotSet.
        /// </summary>
        public static GeoObjectType ToGeoObjectType(this ShpfileType shpfileType)
        {
            return shpfileType switch
            {
                ShpfileType.SHP_POINT or ShpfileType.SHP_POINTZ or ShpfileType.SHP_POINTM => GeoObjectType.Point,
                ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTZ or ShpfileType.SHP_MULTIPOINTM => GeoObjectType.Multipoint,
                ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYLINEM => GeoObjectType.Polyline,
                ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_POLYGONM => GeoObjectType.Polygon,
                _ => GeoObjectType.NotSet
            };
        }

        /// <summary>
        /// The polyline and polygon families map to the single-part types LineString and Polygon,
        /// even though their records may hold several parts; any ShpfileType not listed maps to
        /// GeometryCollection.
        /// </summary>
        public static OgcGeometryType ToOgcGeometryType(this ShpfileType shpfileType)
        {
            return shpfileType switch
            {
                ShpfileType.SHP_POINT or ShpfileType.SHP_POINTZ or ShpfileType.SHP_POINTM => OgcGeometryType.Point,
                ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTZ or ShpfileType.SHP_MULTIPOINTM => OgcGeometryType.MultiPoint,
                ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYLINEM => OgcGeometryType.LineString,
                ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_POLYGONM => OgcGeometryType.Polygon,
                _ => OgcGeometryType.GeometryCollection
            };
        }

        /// <summary>
        /// True only for the four Z shape types.
        /// </summary>
        public static bool HaveZ(this ShpfileType shpfileType)
        {
            return shpfileType switch
            {
                ShpfileType.SHP_POINTZ or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_MULTIPOINTZ => true,
                _ => false
            };
        }

        /// <summary>
        /// True for the four M types and also the four Z types, since shapefile Z records carry an
        /// M value alongside Z.
        /// </summary>
        public static bool HaveM(this ShpfileType shpfileType)
        {
            return shpfileType switch
            {
                ShpfileType.SHP_POINTZ or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_MULTIPOINTZ or
                ShpfileType.SHP_POINTM or ShpfileType.SHP_POLYLINEM or ShpfileType.SHP_POLYGONM or ShpfileType.SHP_MULTIPOINTM => true,
                _ => false
            };
        }

        /// <summary>
        /// Starts from the two XY dimensions and adds one per flag. SHP_POINT gives 2, SHP_POINTM
        /// gives 2+1 = 3, and SHP_POLYLINEZ gives 2+1+1 = 4 because Z types also report M.
        /// </summary>
        public static int GetDimension(this ShpfileType shpfileType)
        {
            int result = 2;
            if (shpfileType.HaveZ()) result++;
            if (shpfileType.HaveM()) result++;
            return result;
        }
    }
}
