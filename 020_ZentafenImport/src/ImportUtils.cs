/*
 * Static helpers for the import wizard. They read the spatial reference of rasters and shapefiles,
 * parse date and time text, and build NetTopologySuite geometries from import points, XYZ table
 * rows, shapefile features and loose lines. They also reproject geometries, check object-file
 * rows, build objects from rows, documents and rasters, and write the records whose codes appear
 * in a list to an output file. Several builders make their result Z/M aware, apply M values and
 * pass non-simple results through SimplifyGeometry. ObjectFromRow parses the id column with
 * int.Parse, so it expects rows that ValidateObjectFile placed in ValidDataTable. The object
 * builders put new relations into a list the caller owns, through AddRelation.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Geometry;
using Zentafen.Import.FileImport;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using MapWinGIS;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Simplify;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using ProjNet.CoordinateSystems.Transformations;
using Feature = NetTopologySuite.Features.Feature;
using GeoApiCoordinate = NetTopologySuite.Geometries.CoordinateZ;
using Point = Zentafen.Import.FileImport.Point;

namespace Zentafen.Import
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    /// <summary>
    /// All members are static and share no state, so any method can be called on its own in any
    /// order.
    /// </summary>
    public static class ImportUtils
    {
        /// <summary>
        /// True only when GetRasterSrid returns something other than -1. An image that cannot be
        /// opened, or that has no projection, gives -1 and so false.
        /// </summary>
        public static bool RasterHasGeoRef(string path)
        {
            return GetRasterSrid(path) != -1;
        }

        /// <summary>
        /// Opens the image with MapWinGIS, which picks the format from the file extension. Its
        /// projection is then mapped to an SRID: by exported WKT when the projection has no name,
        /// otherwise by the name.
        /// </summary>
        public static int GetRasterSrid(string path)
        {
            var dir = Path.GetDirectoryName(path);
            var fileNameWithExt = Path.GetFileName(path);

            var imageClass = new ImageClass();
            if (!imageClass.Open(path, ImageType.USE_FILE_EXTENSION, false, null))
            {
                // Did not work to open the image, abort.
                return -1;
            }

            if (imageClass.GeoProjection == null)
            {
                // no geo data:
                return -1;
            }
            
            int srid = -1;
            // A blank projection name cannot be looked up, so the projection's WKT is used
            // instead.
            if (string.IsNullOrWhiteSpace(imageClass.GeoProjection.Name))
            {
                srid = imageClass.GeoProjection.ExportToWKT().ProjWktToSrid();
            }
            else
            {
                srid = imageClass.GeoProjection.Name.CoordinateSystemToSrid();
            }

            imageClass.Close();
            return srid;
        }

        /// <summary>
        /// Reads the .prj file with the same base name as the shapefile. ProjNet parses its WKT,
        /// and only the resulting coordinate system's name is used for the SRID lookup. Returns -1
        /// when there is no .prj file.
        /// </summary>
        public static int GetShapeSrid(string fileName)
        {
            var prjFile = Path.ChangeExtension(fileName, ".prj");
            if (!File.Exists(prjFile))
            {
                return -1;
            }
            var csFac = new CoordinateSystemFactory();
            var cs = csFac.CreateFromWkt(File.ReadAllText(prjFile));
            return MapUtils.CoordinateSystemToSrid(cs.Name);
        }

      
        /// <summary>
        /// Tries the formats in order and returns the first that matches; surrounding whitespace is
        /// allowed. yyyy-M-d accepts one- or two-digit month and day. yyMMdd needs exactly six
        /// digits and yyyyMMdd exactly eight, so the two cannot both match the same text.
        /// </summary>
        public static DateTime ParseDate(string value)
        {
            DateTime dt;
            if (DateTime.TryParseExact(value, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }
                
            if (DateTime.TryParseExact(value, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }

            if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }

            if (DateTime.TryParseExact(value, "yyyy.MMdd", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }

            // The result of this last attempt is not checked. When no format matches, dt stays
            // default(DateTime), which is DateTime.MinValue, and that value is returned.
            DateTime.TryParseExact(value, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt);
            return dt;
        }

        /// <summary>
        /// Same pattern as ParseDate, for time text. None of the formats has a date part, so the
        /// date of the parsed value is the current date. Only the time of day is meaningful. A
        /// value that matches nothing returns DateTime.MinValue. Example: "14.3005" matches HH.mmss
        /// and gives 14:30:05.
        /// </summary>
        public static DateTime ParseTime(string value)
        {
            DateTime dt;
            if (DateTime.TryParseExact(value, "HH.mmss", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }
                
            if (DateTime.TryParseExact(value, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }

            if (DateTime.TryParseExact(value, "H:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }

            if (DateTime.TryParseExact(value, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            {
                return dt;
            }

            DateTime.TryParseExact(value, "HH.mm", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt);
            return dt;
        }

        // convert an importpoint to an point ao object - used for Ledningshål
        public static Geometry ImportPointToAoPoint(Point importPoint)
        {
            // Z is set after construction so that the point carries the import point's height. The
            // geometry comes from the shared GeometryConverter.GeomFact factory.
            var pt = new CoordinateZ(importPoint.X, importPoint.Y);
            pt.Z = importPoint.Z;
            return GeometryConverter.GeomFact.CreatePoint(pt);
        }

        /// <summary>
        /// M is left unset on the CoordinateZM, so a later ApplyMValues can fill it.
        /// </summary>
        public static NetTopologySuite.Geometries.Point CreateNtsPoint(double x, double y, double z)
        {
            var coordinate = new CoordinateZM(x, y);
            coordinate.Z = z;
            return GeometryConverter.GeomFact.CreatePoint(coordinate);
        }

        /// <summary>
        /// Turns rows with X, Y and Z columns into geometries of the requested type. For Polygon
        /// and Polyline, a row's position in its owning DataTable decides the part it belongs to: a
        /// jump in that index closes the current part and starts a new one. Square snaps each point
        /// to the symbol-size grid. Point gives one geometry per row, and Multipoint gives one
        /// geometry for all rows. A type not handled here returns an empty list.
        /// </summary>
        public static List<Geometry> ImportXyzRowsToGeometries(DataRow[] rows, GeoObjectType type, int srid, ISymbolDef symbolDef)
        {
            List<Geometry> result = new List<Geometry>();
            Geometry g;
            var gList = new List<Geometry>();
            var sr = MapUtils.GetSpatialReference(srid);

            if (type == GeoObjectType.Polygon)
            {
                List<Coordinate> cl = new List<Coordinate>();
                int index = -1;
                foreach (var pt in rows)
                {
                    // IndexOf gives the row's position in its whole table. For example, rows at
                    // indexes 3, 4, 5 and then 9 close the first polygon after row 5 and start a
                    // second one at row 9. Rows that follow each other in the table stay in one
                    // part.
                    int nextIndex = pt.Table.Rows.IndexOf(pt);
                    if (index != -1 && index < nextIndex - 1)
                    {
                        // new polygon - reset points list
                        cl.Add(cl.First().Copy());
                        // The ring was closed just above by appending a copy of its first
                        // coordinate, because CreatePolygon needs the first and last coordinates
                        // to be equal.
                        g = NetTopologySuite.Geometries.GeometryFactory.Default.CreatePolygon(cl.ToArray());
                        g.SRID = srid;
                        gList.Add(g);
                        cl = new List<Coordinate>();
                    }

                    double x = Convert.ToDouble(pt["X"]);
                    double y = Convert.ToDouble(pt["Y"]);
                    double z = Convert.ToDouble(pt["Z"]);
                    // M is NaN here. ApplyMValues fills it in the final pass.
                    cl.Add(new CoordinateZM(x, y, z, double.NaN));
                    index = nextIndex;
                }

                // The last part is closed and added after the loop, because no later index jump
                // triggers it. This step calls First(), so Polygon needs at least one row.
                cl.Add(cl.First().Copy());
                g = NetTopologySuite.Geometries.GeometryFactory.Default.CreatePolygon(cl.ToArray());
                g.SRID = srid;
                gList.Add(g);
            }
            else if (type == GeoObjectType.Square)
            {
                foreach (var pt in rows)
                {
                    var x = Convert.ToDouble(pt["X"]);
                    var y = Convert.ToDouble(pt["Y"]);
                    var z = Convert.ToDouble(pt["Z"]);
                    // symbolDef is read without a null check, so the Square type needs a symbol
                    // definition.
                    var size = symbolDef.SymbolSize;

                    // round x and y to lowest value based on symbolsize
                    if (Math.Abs(x % size) > 0.0001)
                    {
                        // Example: size 2 and x 5.3 give 5.3 % 2 = 1.3, so x becomes Floor(2.65) *
                        // 2 = 4. A value whose remainder is at most 0.0001 is kept as it is.
                        x = Math.Floor(x / size) * size;
                    }
                    if (Math.Abs(y % size) > 0.0001)
                    {
                        y = Math.Floor(y / size) * size;
                    }
                    // The snapped point is the square's lower-left corner. The square reaches size
                    // units up and to the right from it.
                    g = CreateSquare(new NetTopologySuite.Geometries.Point(x, y, z), size);
                    g.SRID = srid;
                    gList.Add(g);
                }
            }
            else if (type == GeoObjectType.Point)
            {
                foreach (var pt in rows)
                {
                    var x = Convert.ToDouble(pt["X"]);
                    var y = Convert.ToDouble(pt["Y"]);
                    var z = Convert.ToDouble(pt["Z"]);

                    var p = new NetTopologySuite.Geometries.Point(x, y, z);
                    p.SRID = srid;
                    g = p;
                    // Point objects are finished and added here directly; they are excluded from
                    // the simplification pass below, which handles every other type.
                    g = g.MakeZMAware();
                    g.ApplyMValues();
                    result.Add(g);

                }
            }
            else if (type == GeoObjectType.Multipoint)
            {
                // All rows go into one multipoint, and each point keeps its own row's Z.
                var pointList = new List<NetTopologySuite.Geometries.Point>();
                foreach (var pt in rows)
                {
                    var x = Convert.ToDouble(pt["X"]);
                    var y = Convert.ToDouble(pt["Y"]);
                    var z = Convert.ToDouble(pt["Z"]);
                    pointList.Add(new NetTopologySuite.Geometries.Point(x, y, z));
                }
                
                g = NetTopologySuite.Geometries.GeometryFactory.Default.CreateMultiPoint(pointList.ToArray());
                g.SRID = srid;
                gList.Add(g);
            }
            else if (type == GeoObjectType.Polyline)
            {
                // Uses the same index-jump rule as the Polygon branch, but the lines are left
                // open.
                List<Coordinate> cl = new List<Coordinate>();
                int index = -1;
                foreach (var pt in rows)
                {
                    int nextIndex = pt.Table.Rows.IndexOf(pt);
                    if (index != -1 && index < nextIndex - 1)
                    {
                        // new route - reset points list
                        g = NetTopologySuite.Geometries.GeometryFactory.Default.CreateLineString(cl.ToArray());
                        g.SRID = srid;
                        gList.Add(g);

                        cl = new List<Coordinate>();
                    }

                    var x = Convert.ToDouble(pt["X"]);
                    var y = Convert.ToDouble(pt["Y"]);
                    var z = Convert.ToDouble(pt["Z"]);
                    cl.Add(new CoordinateZM(x, y, z, double.NaN));
                    index = nextIndex;
                }
                // The last line is added after the loop, because no later index jump flushes it.
                g = NetTopologySuite.Geometries.GeometryFactory.Default.CreateLineString(cl.ToArray());
                g.SRID = srid;
                gList.Add(g);
            }

            // Points were already added to result in their own branch. gList is empty for them,
            // and for any type not handled above.
            if (type != GeoObjectType.Point)
            {
                foreach (var geom in gList)
                {
                    g = geom.MakeZMAware();
                    g.ApplyMValues();
    
                    // Non-simple geometries go to SimplifyGeometry. It changes only polygons,
                    // multipolygons, linestrings and multilinestrings; other types come back as
                    // they were.
                    if (!g.IsSimple)
                    {
                        g = SimplifyGeometry(g);
                    }

                    result.Add(g);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an axis-aligned square with point as its lower-left corner. The ring runs up,
        /// right, down and back to the start. All corners share the point's Z when the point is Z
        /// aware, and 0 otherwise. Example: point (4, 6) and size 2 give (4,6), (4,8), (6,8),
        /// (6,6), (4,6). The SRID is not set here; callers set it.
        /// </summary>
        public static Geometry CreateSquare(NetTopologySuite.Geometries.Point point, double size)
        {
            Coordinate[] coordinates = new Coordinate[5];

            var z = point.IsZAware() ? point.Z : 0;

            coordinates[0] = new CoordinateZM(point.X, point.Y, z, double.NaN);
            coordinates[1] = new CoordinateZM(point.X, point.Y + size, z, double.NaN);
            coordinates[2] = new CoordinateZM(point.X + size, point.Y + size, z, double.NaN);
            coordinates[3] = new CoordinateZM(point.X + size, point.Y, z, double.NaN);
            coordinates[4] = new CoordinateZM(point.X, point.Y, z, double.NaN);

            var pol = NetTopologySuite.Geometries.GeometryFactory.Floating.CreatePolygon(coordinates);
            pol.ApplyMValues();
            return pol;
        }

        // old !!!
        public static List<Geometry> ImportPointsToAo(IList<Point> importPoints, GeoObjectType type, int srid, ISymbolDef symbolDef = null)
        {
            // outGeom holds the single result for the polygon, square, multipoint and polyline
            // types. The Point branch fills outGeoms directly instead.
            NetTopologySuite.Geometries.Geometry outGeom = null;
            var outGeoms = new List<Geometry>();
            List<CoordinateZM> cl;

            if (type == GeoObjectType.Polygon)
            {
                // A ring needs at least three points plus the closing copy. With fewer points
                // outGeom stays null, and the fallback below keeps the points as a multipoint.
                if (importPoints.Count >= 3)
                {
                    cl = importPoints.Select(fiPt => new CoordinateZM(fiPt.X, fiPt.Y, fiPt.Z, double.NaN))
                        .ToList();
                    cl.Add(cl.First().CopyToCoordinateZM());

                    outGeom = NetTopologySuite.Geometries.GeometryFactory.Floating.CreatePolygon(cl.ToArray());
                    outGeom.ApplyMValues();
                }
            }
            else if (type == GeoObjectType.Square)
            {
                // Only the first import point is used, so importPoints must hold at least one
                // point. Without a symbol definition the size is 1 and no snapping is done. With
                // one, the snapping tolerance here is 0.0000001. Example: size 0.5 and x 3.7 give
                // 3.5.
                var x = importPoints[0].X;
                var y = importPoints[0].Y;
                var z = importPoints[0].Z;
                var size = 1.0;
                if (symbolDef != null)
                {
                    size = symbolDef.SymbolSize;

                    // round x and y to lowest value based on symbolsize
                    if (Math.Abs(x % size) > 0.0000001)
                    {
                        x = Math.Floor(x / size) * size;
                    }
                    if (Math.Abs(y % size) > 0.0000001)
                    {
                        y = Math.Floor(y / size) * size;
                    }
                }

                outGeom = CreateSquare(CreateNtsPoint(x, y, z), size);
                outGeom.ApplyMValues();
            }
            else if (type == GeoObjectType.Point)
            {
                // Each import point becomes its own point, with M values and the SRID set. outGeom
                // ends up holding the last point, which routes the code past both branches below.
                foreach (var fiPt in importPoints)
                {
                    outGeom = CreateNtsPoint(fiPt.X, fiPt.Y, fiPt.Z);
                    outGeom.ApplyMValues();
                    outGeom.SRID = srid;

                    outGeoms.Add(outGeom);
                }
            }
            else if (type == GeoObjectType.Multipoint)
            {
                // A multipoint is kept even when importPoints is empty, so this type never reaches
                // the null fallback.
                var pointArr =
                    importPoints.Select(fiPt => CreateNtsPoint(fiPt.X, fiPt.Y, fiPt.Z)).ToList();
                outGeom = NetTopologySuite.Geometries.GeometryFactory.Floating.CreateMultiPoint(pointArr.ToArray());
            }
            else if (type == GeoObjectType.Polyline)
            {
                // A line needs at least two points. With fewer, outGeom stays null and the
                // fallback returns each point separately.
                if (importPoints.Count >= 2)
                {
                    cl = importPoints.Select(fiPt => new CoordinateZM(fiPt.X, fiPt.Y, fiPt.Z, double.NaN))
                        .ToList();

                    outGeom = NetTopologySuite.Geometries.GeometryFactory.Floating.CreateLineString(cl.ToArray());
                }
            }
            else
            {
                // A type not handled here returns null, not an empty list.
                return null;
            }

            // outGeom is null only when a polygon or route had too few points; Point with points
            // always leaves it set and skips both branches below.
            if (outGeom == null)
            {
                // A polygon with fewer than three points is kept as one multipoint, with M values
                // and the SRID set.
                if (type == GeoObjectType.Polygon)
                {
                    outGeom = NetTopologySuite.Geometries.GeometryFactory.Floating.CreateMultiPoint(importPoints.Select(fiPt => CreateNtsPoint(fiPt.X, fiPt.Y, fiPt.Z)).ToArray());
                    outGeom.ApplyMValues();
                    outGeom.SRID = srid;
                    outGeoms.Add(outGeom);
                }
                else
                {
                    // A polyline with fewer than two points returns one point geometry per import
                    // point. An empty Point input also arrives here and returns an empty list.
                    foreach (var fiPt in importPoints)
                    {
                        outGeom = CreateNtsPoint(fiPt.X, fiPt.Y, fiPt.Z);
                        outGeom.ApplyMValues();
                        outGeoms.Add(outGeom);
                    }
                }
            }
            else if (type != GeoObjectType.Point)
            {
                // Non-point results get M values, are simplified when not simple, and are tagged
                // with the SRID before being added.
                outGeom.ApplyMValues();
                if (!outGeom.IsSimple)
                {
                    outGeom = SimplifyGeometry(outGeom);
                }

                outGeom.SRID = srid;

                outGeoms.Add(outGeom);
            }

            return outGeoms;
        }

        /// <summary>
        /// Reads a shapefile with GEOCODE, OBJECTCODE, ID and OBJECTREF fields. Each feature gets a
        /// code container and a Z/M-aware geometry. A feature whose GEOCODE starts with '0' goes to
        /// a SortedGeometryList. Every entry of that list is returned after the loop as one
        /// multipoint with its key. All other features are returned one pair per feature, in file
        /// order.
        /// </summary>
        public static List<KeyValuePair<IntrasisCodeContainer, Geometry>> ParseIcshape(string path)
        {
            var result = new List<KeyValuePair<IntrasisCodeContainer, Geometry>>();

            var songleObject = new SortedGeometryList();

            var sf = new ShapefileClass();
            sf.Open(path);
            int i = 0;
            var sr = sf.GeoProjection;

            var fc = sf.Search(null);
            var feat = fc.NextFeature();
            while (feat != null)
            {
                var intrasisCode = new IntrasisCodeContainer();

                // A field whose text is a single space counts as empty and is skipped. GEOCODE is
                // assigned, while the other three codes are appended with += to whatever the new
                // container already holds.
                if (feat.GetValue(sf.FindField("GEOCODE")).ToString() != " ")
                {
                    intrasisCode.GeoCode = feat.GetValue(sf.FindField("GEOCODE")).ToString(); //geocode = ägarinternt id
                }
                if (feat.GetValue(sf.FindField("OBJECTCODE")).ToString() != " ")
                {
                    intrasisCode.ObjectCode += feat.GetValue(sf.FindField("OBJECTCODE")).ToString(); //objektkoden
                }
                if (feat.GetValue(sf.FindField("ID")).ToString() != " ")
                {
                    intrasisCode.IdCode += feat.GetValue(sf.FindField("ID")).ToString(); //unik id
                }
                if (feat.GetValue(sf.FindField("OBJECTREF")).ToString() != " ")
                {
                    intrasisCode.ObjectRefCode += feat.GetValue(sf.FindField("OBJECTREF")).ToString(); //refererat id
                }

                var shp = feat.Shape;
                // Z awareness is recorded before MakeZMAware changes the shape. Only shapes
                // without their own Z take the value of the field aliased Z, which must convert to
                // a double.
                bool isZAware = shp.IsZAware();
                shp.MakeZMAware();
                if (!isZAware)
                {
                    var z = Convert.ToDouble(feat.GetValue(feat.FindFieldByAliasName("Z")));
                    shp.ApplyZValues(z);
                }

                // M values are applied whether or not Z came from the field.
                shp.ApplyMValues();

                // ange typ på objektet, MultiPolygon, MultiPoint, LineString, Multipoint, eller Point
                if (feat.GetValue(sf.FindField("GEOCODE")).ToString()[0] == '0')
                {
                    //geocode = 0 = singleobject
                    songleObject.AddSingleObject(intrasisCode,
                        shp.ToGeometry(i, true));
                }
                else
                {
                    result.Add(
                        new KeyValuePair<IntrasisCodeContainer, Geometry>(
                            intrasisCode,
                            shp.ToGeometry(i, true)));
                }

                feat = fc.NextFeature();
            }
            //create points out of single objects:
            foreach (var singleObjects in songleObject)
            {
                var pointlist = new List<NetTopologySuite.Geometries.Point>();
                // Every geometry stored as a single object must be a Point, because the foreach
                // casts each one and would throw otherwise.
                foreach (NetTopologySuite.Geometries.Point point in singleObjects.Value)
                {
                    pointlist.Add(point);
                }

                Geometry outGeom;
                outGeom = new NetTopologySuite.Geometries.MultiPoint(pointlist.ToArray());
                outGeom.ApplyMValues();
                result.Add(new KeyValuePair<IntrasisCodeContainer, Geometry>(singleObjects.Key, outGeom));
            }

            // The shapefile is closed only after all features and single objects have been turned
            // into geometries.
            sf.Close();
            return result;
        }

        /// <summary>
        /// Returns the distinct values of the "code" column in the order they first occur, because
        /// GroupBy keeps that order. All null cells together form one group, with a null key.
        /// </summary>
        public static IList<string> ParseICXYZ(DataTable table)
        {
            return table.AsEnumerable()
                .GroupBy(r => r.Field<string>("code"))
                .Select(group => group.Key).ToList();
        }

        /// <summary>
        /// Minimum planar distance between the two geometries, in their coordinate units. It is 0
        /// when they touch or overlap.
        /// </summary>
        public static double GetDistance(NetTopologySuite.Geometries.Geometry g1, NetTopologySuite.Geometries.Geometry g2)
        {
            return g1.Distance(g2);
        }

        /// <summary>
        /// Joins a set of lines into one polygon. First, lines touching earlier ones split those at
        /// the meeting point. Next, dangling ends are linked to the nearest other line's end point,
        /// and a polygonizer forms faces. If no face forms, the input lines are merged and, when
        /// they merge into one line, closed between its two ends. One face is returned as it is and
        /// several are unioned. A union that is not a single Polygon gives null. The SRID comes
        /// from the first LineString.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry LinesToPolygon(List<NetTopologySuite.Geometries.Geometry> inGeometries)
        {
            // Compute SRID:
            int srid = -1;
            List<NetTopologySuite.Geometries.Geometry> lines = new List<NetTopologySuite.Geometries.Geometry>();
            NetTopologySuite.Geometries.Polygon polygon;
            foreach (NetTopologySuite.Geometries.LineString line in inGeometries.OfType<NetTopologySuite.Geometries.LineString>())
            {
                if (srid == -1)
                {
                    srid = line.SRID;
                }

                // Work with a copy of the 'lines' list so that we don't modify the list while we are iterating it.
                // We modify it by cutting lines that touches other lines.
                List<NetTopologySuite.Geometries.Geometry> linesCopy = lines.Where(g => !ReferenceEquals(g, line)).ToList();

                // A line that touches no earlier line is added whole. When it does touch, the line
                // itself is not added. Instead, each touched line whose difference with it is a
                // MultiLineString adds those pieces, and the touched line also stays in the list.
                if (linesCopy.All(g => !g.Touches(line)))
                {
                    lines.Add(line);
                    continue;
                }
                
                foreach (NetTopologySuite.Geometries.Geometry g in linesCopy.Where(g => g.Touches(line)))
                {
                    // Difference gives a MultiLineString when the new line meets the earlier
                    // line's interior and splits it there. Any other result is skipped.
                    NetTopologySuite.Geometries.Geometry intersection = g.Difference(line);
                    if (!(intersection is NetTopologySuite.Geometries.MultiLineString diffE))
                        continue;
                    foreach (NetTopologySuite.Geometries.LineString l in diffE.Geometries.OfType<NetTopologySuite.Geometries.LineString>())
                    {
                        lines.Add(l);
                    }
                }
            }
            
            // Identify line segments that don't align and add new segments to connect these
            NetTopologySuite.Operation.Polygonize.Polygonizer polygonizer = new NetTopologySuite.Operation.Polygonize.Polygonizer { IsCheckingRingsValid = false };
            // This polygonizer, with ring checks off, is used only to find dangles: lines with an
            // end that meets no other line.
            polygonizer.Add(lines);
            foreach (NetTopologySuite.Geometries.LineString dangle in polygonizer.GetDangles())
            {
                NetTopologySuite.Geometries.LineString newLine1 = null;
                NetTopologySuite.Geometries.LineString newLine2 = null;

                // Each end of a dangle gets a two-point link to the nearest end point of the
                // nearest line at a non-zero distance. Lines at distance 0, including the dangle
                // itself, are skipped by ClosestEndPoint. The links are added to lines only after
                // both ends have been handled.
                NetTopologySuite.Geometries.Point closestEndPoint = ClosestEndPoint(lines, dangle.StartPoint);
                if (closestEndPoint != null)
                {
                    newLine1 = new NetTopologySuite.Geometries.LineString(new[] { dangle.StartPoint.Coordinate, closestEndPoint.Coordinate });
                }

                closestEndPoint = ClosestEndPoint(lines, dangle.EndPoint);
                if (closestEndPoint != null)
                {
                    newLine2 = new NetTopologySuite.Geometries.LineString(new[] { dangle.EndPoint.Coordinate, closestEndPoint.Coordinate });
                }

                if (newLine1 != null)
                {
                    lines.Add(newLine1);
                }
                if (newLine2 != null)
                {
                    lines.Add(newLine2);
                }
            }
            
            polygon = null;
            // This second polygonizer keeps its default ring checks and now sees the links that
            // were added.
            var polygonizer2 = new Polygonizer();
            polygonizer2.Add(lines);

            List<NetTopologySuite.Geometries.Geometry> polygons = polygonizer2.GetPolygons().ToList();
            if (polygons.Count == 0)
            {
                // LineMerger joins inGeometries end to end. It uses the original input, so neither
                // the split pieces nor the links made above take part here.
                var lm = new LineMerger();
                lm.Add(inGeometries);
                var mergedLinestrings = lm.GetMergedLineStrings().ToList();
                // One merged line is open, so a segment from its end point back to its start point
                // closes it. For example, a U shape gains its missing top side.
                if (mergedLinestrings.Count == 1)
                {
                    var line = mergedLinestrings[0] as LineString;
                    mergedLinestrings.Add(new LineString(new [] { line.StartPoint.Coordinate, line.EndPoint.Coordinate }));
                }
                var polygonizer3 = new Polygonizer { IsCheckingRingsValid = false };
                polygonizer3.Add(mergedLinestrings);
                polygons = polygonizer3.GetPolygons().ToList();
            }

            // Several faces are merged with CascadedPolygonUnion. If the union yields a
            // MultiPolygon, for example because the faces are disjoint, or yields no geometry, the
            // Polygon cast gives null. Having no faces at all also takes this branch.
            if(polygons.Count == 1)
            { 
            polygon = polygons[0] as NetTopologySuite.Geometries.Polygon;
            }
            else
            { 
            
            polygon = new CascadedPolygonUnion(polygons).Union() as NetTopologySuite.Geometries.Polygon;

            }

            if (polygon == null)
            {
                return null;
            }

            // The finished polygon is made Z/M aware and given M values before the simplicity
            // check.
            polygon = polygon.MakeZMAware();
            polygon.ApplyMValues();
            if (!polygon.IsSimple)
            {
                polygon = (NetTopologySuite.Geometries.Polygon)SimplifyGeometry(polygon);
            }
            
            // When the input held no LineString, srid stays -1 and the polygon keeps its factory's
            // SRID.
            if (srid != -1)
            {
                polygon.SRID = srid;
            }
            
            return polygon;
        }
        /// <summary>
        /// Finds the geometry nearest to pt at a strictly positive distance, then returns whichever
        /// of its end points is closer to pt; on a tie it returns the end point. Geometries that
        /// touch pt are skipped, and null is returned when none remain. The chosen geometry must be
        /// a LineString. Example: pt (0,0) with line A 3 away and line B from (1,0) to (5,0) picks
        /// B, then B's start point, because 1 &lt; 5.
        /// </summary>
        private static NetTopologySuite.Geometries.Point ClosestEndPoint(List<NetTopologySuite.Geometries.Geometry> geometries, NetTopologySuite.Geometries.Point pt)
        {
            int index = -1;
            double minDist = double.MaxValue;
            for (int i = 0; i < geometries.Count; i++)
            {
                var dist = geometries[i].Distance(pt);
                if (dist > 0d && minDist > dist)
                {
                    minDist = dist;
                    index = i;
                }
            }

            if (index == -1)
            {
                return null;
            }
            var line = (NetTopologySuite.Geometries.LineString)geometries[index];
            if (line.StartPoint.Distance(pt) < line.EndPoint.Distance(pt))
            {
                return line.StartPoint;
            }
            else return line.EndPoint;
        }
        /// <summary>
        /// Chains the lines in list order into one ring. The current line and its successor are
        /// trimmed by their differences with each other, and the successor is first reversed when
        /// its end is nearer the current line's end. The trimmed current line's coordinates are
        /// then appended. At the last index, the first line is trimmed against the last one and its
        /// coordinates are appended again, which closes the chain. Entries that are not LineStrings
        /// are skipped, and the input list is changed in place.
        /// </summary>
        public static  NetTopologySuite.Geometries.Geometry LinesToPolygon_Old(List<NetTopologySuite.Geometries.Geometry> geometries)
        {
            // Compute SRID:
            int srid = -1;
            List<Coordinate> cl = new List<Coordinate>();
            for (int i = 0; i < geometries.Count; i++ )
            {
                var geom = geometries[i] as NetTopologySuite.Geometries.LineString;
                if (geom == null)
                {
                    continue;
                }
                
                NetTopologySuite.Geometries.LineString nextLine;
                if (i == geometries.Count - 1)
                {
                    /// if geometry is last, reverse is required. Slice is assuming that next geometry is reversed if nessecary
                    nextLine = (NetTopologySuite.Geometries.LineString)geometries[0];
                    // When the difference has exactly two pieces, the second piece replaces the
                    // first entry of the list before its coordinates are appended.
                    if (geom.Difference(nextLine) is NetTopologySuite.Geometries.MultiLineString lastDiff && lastDiff.Geometries?.Length == 2)
                    {
                        geometries[0] = lastDiff.Geometries[1];
                    }
                    cl.AddRange(geometries[0].Coordinates);
                }
                else
                {
                    nextLine = geometries[i + 1] as NetTopologySuite.Geometries.LineString;
                    if (nextLine == null)
                    {
                        continue;
                    }

                    /// Reverse nextLine if this leads to a better match
                    var nextLineCoords = nextLine.Coordinates;
                    // Example: the current line ends at (10,0) and the next runs from (10,5) to
                    // (10,1). The start is 5 away and the end only 1, so the next line is reversed
                    // to begin at (10,1).
                    var geomEndPoint = geom.Coordinates[^1];
                    var nextLineStartPoint = nextLineCoords[0];
                    var nextLineEndPoint = nextLineCoords[^1];
                    var startDistance = geomEndPoint.Distance(nextLineStartPoint);
                    var endDistance = geomEndPoint.Distance(nextLineEndPoint);
                    if (startDistance > endDistance)
                    {
                        nextLine = nextLine.Reverse() as NetTopologySuite.Geometries.LineString;
                        if (nextLine == null)
                        {
                            continue;
                        }
                    }

                    // With exactly two pieces, the second replaces the current entry. A result
                    // that is not a MultiLineString stores a copy of the current line, and a
                    // MultiLineString with any other number of pieces leaves the entry as it is.
                    var first = geom.Difference(nextLine) as NetTopologySuite.Geometries.MultiLineString;
                    if (first != null && first.Geometries?.Length == 2)
                    {
                        geometries[i] = first.Geometries[1];
                    }
                    else if (first == null)
                    {
                        geometries[i] = geom.Copy();
                    }

                    // The trimmed, possibly reversed successor is written back to index i + 1, so
                    // the next iteration starts from it and not from the original line.
                    var second = nextLine.Difference(geom) as NetTopologySuite.Geometries.MultiLineString;
                    if (second != null && second.Geometries?.Length == 2)
                    {
                        geometries[i + 1] = second.Geometries[1];
                    }
                    else if (second == null)
                    {
                        geometries[i + 1] = nextLine.Copy();
                    }

                    cl.AddRange(geometries[i].Coordinates);
                    // The SRID comes from the first entry that is written back in the loop.
                    if (srid == -1)
                    {
                        srid = geometries[i].SRID;
                    }
                }
            }

            var sliceLineString = NetTopologySuite.Geometries.GeometryFactory.Default.CreateLineString(cl.ToArray());
            /**
                TMP code!!!
            **/
            try
            {
                ShapefileDataWriter writer = new ShapefileDataWriter(@"C:\Users\exampleuser\OneDrive - Zaltafen AB\Intrasis\IK-94\result.shp", NetTopologySuite.Geometries.GeometryFactory.Default);
                Feature feature = new Feature(sliceLineString, new AttributesTable());
                writer.Header = new DbaseFileHeader();
                writer.Header.NumFields = 0;
                writer.Write(new List<Feature>() { feature });
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            /**
                END TMP
            **/
            var polygon = NetTopologySuite.Geometries.GeometryFactory.Default.CreatePolygon(cl.ToArray());
            // The polygon is finished the same way as in LinesToPolygon: Z/M aware, M values
            // applied, simplified when not simple, and the SRID set when one was found.
            polygon = polygon.MakeZMAware();
            polygon.ApplyMValues();
            if (!polygon.IsSimple)
            {
                polygon = (NetTopologySuite.Geometries.Polygon)SimplifyGeometry(polygon);
            }

            if (srid != -1)
            {
                polygon.SRID = srid;
            }

            return polygon;
        }

        /// <summary>
        /// Returns null for null input. A geometry that is already simple, or of a type not listed
        /// here, is returned unchanged. Non-simple polygons and multipolygons go through
        /// TopologyPreservingSimplifier. Linestrings, and each part of a multilinestring, go
        /// through DouglasPeuckerLineSimplifier and are rebuilt with the Floating factory. No
        /// tolerance is set on either simplifier here.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry SimplifyGeometry(NetTopologySuite.Geometries.Geometry geom)
        {
            /*
             * Simplifies the geometry, for instance by removing a vertex preceding a self cross
             */

            if (geom == null)
            {
                return null;
            }


            if (!geom.IsSimple)
            {
                if (geom.OgcGeometryType == OgcGeometryType.Polygon || geom.OgcGeometryType == OgcGeometryType.MultiPolygon)
                {
                    var simplifier = new TopologyPreservingSimplifier(geom);
                    geom = simplifier.GetResultGeometry();

                }
                else if(geom.OgcGeometryType == OgcGeometryType.LineString)
                {
                    var simplifier = new DouglasPeuckerLineSimplifier(geom.Coordinates);
                    geom = NetTopologySuite.Geometries.GeometryFactory.Floating.CreateLineString(simplifier.Simplify());
                }
                else if (geom.OgcGeometryType == OgcGeometryType.MultiLineString)
                {
                    var mls = (MultiLineString)geom;
                    var lineStrings = new List<LineString>();
                    foreach (var line in mls.Geometries.OfType<LineString>())
                    {
                        var simplifier = new DouglasPeuckerLineSimplifier(line.Coordinates);
                        lineStrings.Add(NetTopologySuite.Geometries.GeometryFactory.Floating.CreateLineString(simplifier.Simplify()));
                    }
                    geom = NetTopologySuite.Geometries.GeometryFactory.Floating.CreateMultiLineString(lineStrings.ToArray());
                }
            }
            return geom;
        }

        /// <summary>
        /// Collects every problem in one row into errorMsg, and each message ends with a newline.
        /// First it checks that the relation column's value is accepted by TryStringToInt. Then it
        /// checks each mapped class attribute and, when a subclass is given, each mapped subclass
        /// attribute. Mappings are keyed by attribute MetaId, and Item2 of each mapping value names
        /// the row column. Empty cells are skipped.
        /// </summary>
        public static void ValidateAttributes(IObject obj, DataRow row, ObjectFileMapping fileMapping, IClassDef classDef, ISubClassDef subClassDef, out string errorMsg)
        {
            errorMsg = string.Empty;
            
            // Verify that relation-fields match existing ids
            if (!string.IsNullOrEmpty(fileMapping.RelationObjectField))
            {
                var value = row[fileMapping.RelationObjectField];
                if (!AttributeExtensions.TryStringToInt(value.ToString()))
                {
                    errorMsg += string.Format(Strings.IncorrectDataType_0_ForValue_1_, ZentafenDataType.Numerical, value) + "\n";
                }
            }
            
            foreach (var key in fileMapping.ClassAttributeFieldMappings.Keys)
            {
                // Each mapped MetaId is expected to be a member of the class, because
                // ValidateAttribute reads classMember without a null check.
                var classMember = classDef.ObjectDef.AttributeMembers.FirstOrDefault(a => a.AttributeDef.MetaId == key);
                var value = row[fileMapping.ClassAttributeFieldMappings[key].Item2];
                if(value.ToString() == "")
                {
                    continue;
                }
                // A date cell that the reader already turned into a DateTime needs no text
                // validation.
                if (classMember != null && classMember.AttributeDef?.ZentafenDataType == ZentafenDataType.Date && value is DateTime)
                {
                    //no need for validation when value is datetime
                    continue;
                }
                ValidateAttribute(obj, classMember, value.ToString(), ref errorMsg);
            }
            if (subClassDef == null)
            {
                return;
            }
            foreach (var key in fileMapping.SubClassAttributeFieldMappings.Keys)
            {
                var classMember = subClassDef.ObjectDef.AttributeMembers.FirstOrDefault(a => a.AttributeDef.MetaId == key);
                var value = row[fileMapping.SubClassAttributeFieldMappings[key].Item2];

                if (value.ToString() == "")
                {
                    continue;
                }

                ValidateAttribute(obj, classMember, value.ToString(), ref errorMsg);
            }
        }

        /// <summary>
        /// Appends one line per failed check, so a single value can collect several messages. The
        /// type is checked first, then the length. Text may hold up to 32758 characters and IsLink
        /// up to 5. Other types are limited by the attribute's Length when one is set. Example: a
        /// Text value of 32759 characters fails, and a type with Length 10 fails on an 11-character
        /// value.
        /// </summary>
        public static void ValidateAttribute(IObject obj, IAttributeMember classMember, string value, ref string errorMsg)
        {
            // validate the value, the type and the length //
            //add error string if errors
            var attrType = classMember.AttributeDef.ZentafenDataType;
            if (!value.IsValidValueType(attrType))
            {
                errorMsg += string.Format(Strings.IncorrectDataType_0_ForValue_1_, attrType, value) + "\n";
            }

            if ((attrType == ZentafenDataType.Text && value.Length > 32758) || (attrType == ZentafenDataType.IsLink && value.Length > 5))
            {
                errorMsg += string.Format(Strings.AttributeValue_0_TooLongForAttribute_1_, value, classMember.AttributeDef.Label) + "\n";
            }
            else if (!(attrType == ZentafenDataType.IsLink || attrType == ZentafenDataType.Text) && classMember.AttributeDef.Length != null && classMember.AttributeDef.Length < value.Length)
            {
                errorMsg += string.Format(Strings.AttributeValue_0_TooLongForAttribute_1_, value, classMember.AttributeDef.Label) + "\n";
            }


            // Only the two selection types and Numerical are compared with alternatives. They are
            // compared only when free values are not allowed and the member offers at least one
            // alternative for obj.
            if (attrType != ZentafenDataType.AlfaNumSelection && attrType != ZentafenDataType.ZentafenSelection &&
                attrType != ZentafenDataType.Numerical)
            {
                return;
            }

            if (classMember.AttributeDef.FreeValueAllowed)
            {
                return;
            }

            // obj is null when rows for new objects are checked, and it is passed to
            // GetAvailableAlternatives as it is.
            var alternatives = classMember.GetAvailableAlternatives(obj);
            if (!alternatives.Any())
            {
                return;
            }

            // The comparison uses the current culture and is case-sensitive, so with alternatives
            // "A" and "B" the value "a" is reported.
            if (alternatives.FirstOrDefault(alm => string.Compare(alm.AlternativeDef.Value, value, StringComparison.CurrentCulture) == 0) == null)
            {
                errorMsg += string.Format(Strings.AttributeValue_0_IsNotAValidAlternativeForAttribute_1_, value, classMember.AttributeDef.Label) + "\n";
            }
        }

        /// <summary>
        /// Checks each row of the object file against the file's class and subclass: the rows
        /// without errors go to ValidDataTable, the others to ErrorDataTable with their errors in
        /// the column ErrorsInImportFile. When updating, a row's id must name an existing object
        /// of the file's class.
        /// </summary>
        public static void ValidateObjectFile(IDbSession dbSession, IObjectImportFile importFile, bool updateOnly)
        {
            var mapping = importFile.ObjectFileMapping;
            // Clone copies the columns but no rows, so both tables start empty with the import
            // table's schema. The error table then gains one extra string column for the messages.
            importFile.ValidDataTable = importFile.ImportedDataTable.Clone();
            importFile.ErrorDataTable = importFile.ImportedDataTable.Clone();
            importFile.ErrorDataTable.Columns.Add(Strings.ErrorsInImportFile, typeof(string));
            foreach (DataRow row in importFile.ImportedDataTable.Rows)
            {
                var errorMsg = string.Empty;
                IObject obj = null;
                if (updateOnly)
                {
                    // An id that is not an integer gets the same "does not exist" message as an
                    // unknown id. A found object must also belong to the file's class.
                    obj = int.TryParse(row[mapping.IdField].ToString(), out var publicId) ? dbSession.DbFacade.GetObjectByPublicId(publicId) : null;
                    if (obj == null)
                        errorMsg += string.Format(Strings.ObjectWithIdDoesNotExist, row[mapping.IdField]) + "\n";
                    else if (obj.ClassId != importFile.Class.MetaId)
                        errorMsg += string.Format(Strings.ExistingObjectWithId_0_IsNotOfClass_1, publicId, importFile.Class.Name) + "\n";
                }
                ValidateAttributes(obj, row, mapping, importFile.Class, importFile.SubClass, out var attributeErrors);
                errorMsg += attributeErrors;
                // A row is valid only when neither the id check nor the attribute checks added any
                // text.
                if (errorMsg.Length == 0)
                {
                    importFile.ValidDataTable.ImportRow(row);
                }
                else
                {
                    // Rows.Add fills the original columns in order, and the indexer then sets the
                    // extra error column. The last newline is trimmed, so "A\nB\n" is stored as
                    // "A\nB".
                    importFile.ErrorDataTable.Rows.Add(row.ItemArray)[Strings.ErrorsInImportFile] = errorMsg.TrimEnd('\n');
                }
            }
        }

        /// <summary>
        /// The object a valid row of an object file gives: when updating, the existing object its id
        /// names, else a new object of the file's class and subclass (or the subclass the row's
        /// designator names or codes). Its name and mapped attributes are set from the row, and it
        /// is related to the row's relation object (the relation added to relations, to be saved
        /// with the object).
        /// </summary>
        public static IObject ObjectFromRow(IDbSession dbSession, IObjectImportFile importFile, DataRow row, bool updateOnly, ICollection<IObjectRel> relations)
        {
            var mapping = importFile.ObjectFileMapping;
            var dataDao = dbSession.DbFacade.DataDAO;
            IObject obj;
            if (updateOnly)
            {
                // int.Parse with the invariant culture throws on a non-integer id. The row is
                // expected to have passed ValidateObjectFile, which already checked the id.
                obj = dbSession.DbFacade.GetObjectByPublicId(int.Parse(row[mapping.IdField].ToString(), CultureInfo.InvariantCulture));
            }
            else
            {
                var subClass = importFile.SubClass;
                if (!string.IsNullOrEmpty(mapping.DesignatorField))
                {
                    var designator = row[mapping.DesignatorField].ToString();
                    subClass = importFile.Class.SubClassDefs.FirstOrDefault(sc => sc.Name == designator || sc.ObjectDef.Code == designator);
                }
                obj = dataDao.CreateObject(importFile.Class, subClass, true);
            }

            if (!string.IsNullOrEmpty(mapping.NameField))
                obj.Name = row[mapping.NameField].ToString();

            // Class and subclass mappings are applied together, and empty cells leave their
            // attribute untouched. DateTime cells go through the typed setter, which overwrites
            // the first value; all other cells go through the string setter.
            foreach (var attributeMapping in mapping.ClassAttributeFieldMappings.Concat(mapping.SubClassAttributeFieldMappings))
            {
                var value = row[attributeMapping.Value.Item2];
                if (value.ToString() == "")
                    continue;
                var attribute = obj.GetAttribute(attributeMapping.Key);
                if (value is DateTime date)
                    dataDao.SetAttributeValue(attribute, (DateTime?)date, AttributeHandling.OverwriteFirst);
                else
                    dataDao.SetAttributeValueFromString(attribute, value.ToString(), false);
            }

            // A relation is made only when a relation rule is chosen, a relation column is mapped
            // and its cell parses as an integer. The related object is looked up by that public
            // id.
            if (mapping.RelationSelection != null && !string.IsNullOrEmpty(mapping.RelationObjectField) &&
                int.TryParse(row[mapping.RelationObjectField].ToString(), out var relationObjectId))
            {
                AddRelation(relations, dataDao.CreateObjectRelation(obj, dbSession.DbFacade.GetObjectByPublicId(relationObjectId), mapping.RelationSelection, Strings.ImportWizard));
            }
            return obj;
        }

        /// <summary>
        /// The object a document file is imported to: when connecting to existing objects, the
        /// object its name codes, else a new object of the file's class (with the coded id when its
        /// name gives one). The document goes into the object's BLOB attribute when it is stored in
        /// the database (its file name as reference), else its folder is set as the object's path;
        /// the file name is set, and the object is related to the file's relation object (the
        /// relation added to relations).
        /// </summary>
        public static IObject ObjectFromDocument(IDbSession dbSession, DocumentImportFile documentFile, bool updateOnly, ICollection<IObjectRel> relations)
        {
            var facade = dbSession.DbFacade;
            var dataDao = facade.DataDAO;
            var fileName = Path.GetFileName(documentFile.FullPath);
            IObject obj;
            if (updateOnly)
            {
                // In update mode the coded object must already exist, and its name is left
                // unchanged.
                obj = documentFile.CodedObject.Object;
            }
            else
            {
                // A PublicId of -1 creates the object with a new id; any other value is passed on
                // as the new object's id.
                obj = documentFile.CodedObject.PublicId == -1
                    ? dataDao.CreateObject(documentFile.Class, documentFile.SubClass, true)
                    : dataDao.CreateObject(documentFile.Class, documentFile.SubClass, documentFile.CodedObject.PublicId, true);
                // The name is the file name, trimmed by TrimFileName to the DAO's
                // ObjectNameMaxLength.
                obj.Name = fileName.TrimFileName(dataDao.ObjectNameMaxLength, true);
            }

            // Only attributes of the object's class or subclass are set.
            var members = obj.Class.ObjectDef.AttributeMembers.Concat(obj.SubClass?.ObjectDef.AttributeMembers ?? new List<IAttributeMember>()).ToList();
            // Writes a text attribute only when a class or subclass member has that MetaId. System
            // attributes the class does not have are skipped without any message.
            void SetText(int metaId, string value)
            {
                if (members.Any(am => am.AttributeDef.MetaId == metaId))
                    dataDao.SetAttributeValue(obj.GetAttribute(metaId), value, AttributeHandling.OverwriteFirst);
            }

            if (documentFile.StoreDocumentInDatabase)
            {
                // The first BLOB member that is not the thumbnail attribute receives the whole
                // file, read into memory, together with the file name. With no such member, the
                // document is not stored.
                var thumbnailMetaId = facade.SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
                var blobMember = members.FirstOrDefault(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB && am.AttributeDef.MetaId != thumbnailMetaId);
                if (blobMember != null)
                    dataDao.SetAttributeValue(obj.GetAttribute(blobMember.AttributeDef.MetaId), File.ReadAllBytes(documentFile.FullPath), fileName, AttributeHandling.OverwriteFirst);
            }
            else
            {
                // When the document stays on disk, only its folder is written to the path
                // attribute; the file name is written separately below.
                SetText(facade.SysDefs.GetMetaId(SystemDefinitions.AttributePathMetaId), Path.GetDirectoryName(documentFile.FullPath));
            }
            SetText(facade.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId), fileName);

            if (documentFile.RelationSelection != null)
                AddRelation(relations, dataDao.CreateObjectRelation(obj, documentFile.RelationObject, documentFile.RelationSelection, Strings.ImportWizard));
            return obj;
        }

        /// <summary>
        /// The object a raster file is imported to: the existing object its name codes, else a new
        /// object of the file's class. The raster geo object made for the file in the wizard's
        /// editing step is kept out of saving, so a new one with its definition and symbol is given
        /// the raster (PostGIS raster WKB) and attached to the object, which is related to the
        /// file's relation object (the relation added to relations).
        /// </summary>
        public static IObject ObjectFromRaster(IDbSession dbSession, IRasterImportFile rasterFile, IGeoObject rasterGeoObject, byte[] rasterWkb, ICollection<IObjectRel> relations)
        {
            var dataDao = dbSession.DbFacade.DataDAO;
            // A file with no coded object, or a coded object that holds no object, gets a new
            // object named after the file.
            var obj = rasterFile.CodedObject?.Object;
            if (obj == null)
            {
                obj = dataDao.CreateObject(rasterFile.Class, rasterFile.SubClass, true);
                obj.Name = Path.GetFileName(rasterFile.FullPath).TrimFileName(dataDao.ObjectNameMaxLength, true);
            }

            // The new geo object takes the editing object's definition and symbol, but not the
            // editing object itself.
            var geoObject = dataDao.CreateGeoObject(rasterGeoObject.Meta, rasterGeoObject.Symbol, null);
            geoObject.Raster = new Raster(rasterWkb);
            dataDao.AddGeoObject(geoObject, obj);

            if (rasterFile.RelationSelection != null)
                AddRelation(relations, dataDao.CreateObjectRelation(obj, rasterFile.RelationObject, rasterFile.RelationSelection, Strings.ImportWizard));
            return obj;
        }

        /// <summary>
        /// A relation of an object not saved yet is not kept in the object's relation lists, so it is
        /// saved from the list it is added to (none is made for a rule that does not fit).
        /// </summary>
        public static void AddRelation(ICollection<IObjectRel> relations, IObjectRel relation)
        {
            // A null relation, which is returned when no rule fits, is not added to the list.
            if (relation != null)
                relations.Add(relation);
        }

        /// <summary>
        /// Converts a geometry to the other kind. A polygon or multipolygon becomes a polyline, a
        /// linestring becomes a polygon, and a multipoint is split into separate points. Any other
        /// type, such as Point or MultiLineString, gives an empty list.
        /// </summary>
        public static List<Geometry> ConvertGeometry(Geometry oldGeom, IGeoObjectDef def)
        {
            Geometry newGeom;
            List<Geometry> geomList = new List<Geometry>();
            switch (oldGeom.OgcGeometryType)
            {
                case OgcGeometryType.Polygon:
                    newGeom = (oldGeom as NetTopologySuite.Geometries.Polygon).PolygonToPolyline();
                    geomList.Add(newGeom);
                    break;
                case OgcGeometryType.MultiPolygon:
                    newGeom = (oldGeom as MultiPolygon).PolygonToPolyline();
                    geomList.Add(newGeom);
                    break;
                case OgcGeometryType.LineString:
                    newGeom = (oldGeom as LineString).PolylineToPolygon();
                    geomList.Add(newGeom);
                    break;
                case OgcGeometryType.MultiPoint:
                    geomList = (oldGeom as MultiPoint).MultiPointToPoint().Select(pt => (Geometry)pt).ToList();
                    break;

            }
            return geomList;
        }

        public static void CopyShape(string source, string dest)
        {
            // Every file in the source's bundle is copied to dest's folder. Each copy takes dest's
            // base name and keeps its own extension, and existing files are overwritten. Example:
            // a.shp, a.dbf and a.prj copied to out/b.shp give b.shp, b.dbf and b.prj in out.
            var files = GetShapeFileBundle(source);
            var dir = Path.GetDirectoryName(dest);
            if (dir == null)
            {
                return;
            }
            foreach (var fileSource in files)
            {
                var fileDest = Path.Combine(dir, Path.GetFileNameWithoutExtension(dest) + Path.GetExtension(fileSource));
                File.Copy(fileSource, fileDest, true);
            }
        }
        /// <summary>
        /// Take one file path from a shape file and return files with same FileNameWithoutExtension and extension .shp, .shx, .sbn, .dbf, .sbx, .prj, .cpg, .qmd and .shp.xml
        /// </summary>
        public static IEnumerable<string> GetShapeFileBundle(string source)
        {
            // A path with no directory part, such as a root path, gives an empty list.
            var dir = Path.GetDirectoryName(source);
            if (dir == null)
            {
                return new List<string>();
            }
            // Only parentheses are escaped, so that a name like "x(1)" matches literally in the
            // pattern.
            var filenamedWithParenthesis = Path.GetFileNameWithoutExtension(source).Replace("(", @"\(").Replace(")", @"\)");
            // The pattern is anchored at the start of the file name, so only files with exactly
            // this base name match.
            var searchPattern = @"(^" + filenamedWithParenthesis + @"(?i)(.shp|.shx|.sbn|.dbf|.sbx|.prj|.cpg|.qmd|.shp.xml)$)";
            // The extensions are matched case-insensitively through (?i), while the base name
            // stays case-sensitive. The filter runs only when the result is enumerated.
            return Directory.GetFiles(dir).Where(path => Regex.Match(Path.GetFileName(path), searchPattern).Success);
        }

        /// <summary>
        /// Writes error codes to a seperate file.
        /// </summary>
        public static void WriteErrors(IList<string> codes, string inPath, string outPath)
        {
            try
            {
                // A shapefile is copied to outPath with its whole bundle, and the copy is edited
                // in place. Every feature whose combined code contains none of the given codes is
                // deleted, so only the listed features remain.
                if (string.Compare(Path.GetExtension(inPath), ".shp", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    CopyShape(inPath, outPath);
                    var shapeFile = new ShapefileClass();
                    shapeFile.Open(outPath);
                    shapeFile.StartEditingShapes(true);
                    var fc = shapeFile.Search(null);
                    var feat = fc.NextFeature();
                    while (feat != null)
                    {
                        string code = string.Empty;

                        if (feat.GetValue(shapeFile.FindField("GEOCODE")).ToString() != " ")
                        {
                            code = feat.GetValue(shapeFile.FindField("GEOCODE")).ToString();  //geocode = ägarinternt id
                        }
                        if (feat.GetValue(shapeFile.FindField("OBJECTCODE")).ToString() != " ")
                        {
                            code += feat.GetValue(shapeFile.FindField("OBJECTCODE")).ToString();  //objektkoden
                        }
                        if (feat.GetValue(shapeFile.FindField("ID")).ToString() != " ")
                        {
                            code += feat.GetValue(shapeFile.FindField("ID")).ToString();  //unik id
                        }
                        if (feat.GetValue(shapeFile.FindField("OBJECTREF")).ToString() != " ")
                        {
                            code += feat.GetValue(shapeFile.FindField("OBJECTREF")).ToString();  //refererat id
                        }

                        //. !!! check 4 codes and all can be present, no 'else if'
                        if (!codes.Any(code.Contains))
                        {
                            // The code is GEOCODE, OBJECTCODE, ID and OBJECTREF joined together,
                            // and it is matched by substring. Example: parts A, B, 7 and 3 give
                            // AB73, which is kept when codes holds B7.
                            feat.Delete();
                        }

                        feat = fc.NextFeature();
                    }
                    // The deletions are written when editing stops, before the file is closed.
                    shapeFile.StopEditingShapes(true, true);
                    shapeFile.Close();
                }
                else
                {
                    // For text formats, the matching lines are gathered in sb and appended to
                    // outPath, which AppendText creates when it is missing. Any other extension
                    // appends nothing.
                    var sb = new StringBuilder();
                    var writer = File.AppendText(outPath);

                    var lines = File.ReadAllLines(inPath);
                    if (string.Compare(Path.GetExtension(inPath), ".gsi", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        var regexList = new List<Regex>();
                        foreach (var code in codes)
                        {
                            var s = Regex.Escape(code);
                            // A line matches when it contains 71, up to eight literal dots, a plus
                            // sign, up to fifteen zeros and then the escaped code. Example: code
                            // AB matches "71..+000AB". Each line is written only once, at its
                            // first matching code.
                            var regex = new Regex(@"71\.{0,8}\+0{0,15}" + s, RegexOptions.Compiled | RegexOptions.CultureInvariant);
                            regexList.Add(regex);
                        }
                        foreach (var line in lines)
                        {
                            foreach (var regex in regexList)
                            {
                                if (regex.Match(line).Success)
                                {
                                    sb.Append(line);
                                    sb.Append(Environment.NewLine);
                                    break;
                                }
                            }
                        }
                    }
                    else if (string.Compare(Path.GetExtension(inPath), ".isd", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        //Header is only written when the out file is empty
                        int i = 0;
                        FileInfo outFile = new FileInfo(outPath);
                        // outPath already exists at this point because AppendText created it, so a
                        // new file reads as length 0 and gets the header lines.
                        bool emptyOut = outFile.Length == 0;

                        //forward until line with 5
                        while (i < lines.Length && lines[i].Split('=')[0] != "5")
                        {
                            if (emptyOut)
                            {
                                sb.Append(lines[i]);
                                sb.Append(Environment.NewLine);
                            }
                            i++;
                        }
                        //forwardloop
                        for (int j = i; j < lines.Length; j++)
                        {
                            // The code is the text between the first and second '=' of the line,
                            // with trailing blanks removed. For example, "5=AB12  " gives "AB12".
                            var code = lines[j].Split('=')[1].TrimEnd();
                            if (codes.Contains(code))
                            {
                                // On a match, the line before it, the matching line and every
                                // following line up to the next line starting with "5=" are
                                // copied.
                                sb.Append(lines[j - 1]);
                                sb.Append(Environment.NewLine);
                                sb.Append(lines[j++]);
                                sb.Append(Environment.NewLine);
                                for (; j < lines.Length && lines[j].Split('=')[0] != "5"; j++)
                                {
                                    sb.Append(lines[j]);
                                    sb.Append(Environment.NewLine);
                                }
                            }
                        }
                    }
                    // All of the gathered text is written in one call, then the file is closed.
                    writer.Write(sb.ToString());
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with Kernel32.DebugLog and not rethrown, so the caller
                // gets no error and output already written stays in place.
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Appends every row whose CODE column contains one of the codes as a substring. Values are
        /// tab-separated, with a tab after the last one too, and each row is one line. Example: a
        /// row with CODE AB7 and X 12.5 is written as "AB7\t12.5\t".
        /// </summary>
        public static void WriteErrors(IList<string> codes, DataTable source, string outPath)
        {

            try
            {
                var sb = new StringBuilder();
                var writer = File.AppendText(outPath);
                foreach (DataRow dr in source.Rows)
                {
                    if (codes.Any(dr["CODE"].ToString().Contains) == false)
                    {
                        continue;
                    }
                    for (int i = 0; i < source.Columns.Count; i++)
                    {
                        sb.Append(dr[i] + "\t");
                    }
                    sb.Append(Environment.NewLine);
                }
                writer.Write(sb.ToString());
                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        //A generic function to transform a geometry from one CRS to another.
        public static NetTopologySuite.Geometries.Geometry TransformGeometry(NetTopologySuite.Geometries.Geometry inGeom, int fromSrid, int toSrid)
        {
            // The EPSG codes are loaded into SpatialReference objects and handed to the overload
            // below.
            var from = new SpatialReference();
            from.ImportFromEpsg(fromSrid);
            var to = new SpatialReference();
            to.ImportFromEpsg(toSrid);
            return TransformGeometry(inGeom, from, to);
        }
        /// <summary>
        /// Returns the input unchanged when both references have the same non-blank Tag. Otherwise
        /// both are exported to WKT and read by ProjNet, and all coordinates are transformed in one
        /// TransformList call. Multilinestrings and multipolygons are instead transformed part by
        /// part through this same method. A Z that becomes NaN is taken from the input, and M is
        /// carried over unchanged.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry TransformGeometry(NetTopologySuite.Geometries.Geometry inGeom, ISpatialReference fromSr, ISpatialReference toSr)
        {
            if (!String.IsNullOrWhiteSpace(fromSr.Tag) && !String.IsNullOrWhiteSpace(toSr.Tag) && fromSr.Tag == toSr.Tag)
            {
                return inGeom;
            }

            var csFac = new CoordinateSystemFactory();
            var ctFac = new CoordinateTransformationFactory();
            var from = csFac.CreateFromWkt(fromSr.ExportToWkt());
            var to = csFac.CreateFromWkt(toSr.ExportToWkt());
            var ct = ctFac.CreateFromCoordinateSystems(from, to);
            List<Coordinate> outCoords = new List<NetTopologySuite.Geometries.Coordinate>();
            if (inGeom.OgcGeometryType != OgcGeometryType.MultiPolygon && inGeom.OgcGeometryType != OgcGeometryType.MultiLineString) // làzy method only works on non-multi geoms
            {
                // Each coordinate is passed as an [x, y, z] array, so a 2D coordinate passes NaN
                // as z.
                var inLnCoords = inGeom.Coordinates.Select(cd => new[] { cd.X, cd.Y, cd.Z }).ToList();
                var transf = ct.MathTransform.TransformList(inLnCoords);
                for (var i = 0; i < inGeom.Coordinates.Length; i++)
                {
                    var transCoord = new GeoApiCoordinate(transf[i][0], transf[i][1], transf[i][2]);
                    var inCoord = inGeom.Coordinates[i];
                    var z = transCoord.Z;
                    if (double.IsNaN(z) && !double.IsNaN(inCoord.Z))
                    {
                        z = inCoord.Z;
                    }

                    outCoords.Add(new CoordinateZM(transCoord.X, transCoord.Y, z, inCoord.M));
                }
            }
            switch (inGeom.OgcGeometryType)
            {
                case NetTopologySuite.Geometries.OgcGeometryType.Point:
                    return NetTopologySuite.Geometries.GeometryFactory.Default.CreatePoint(outCoords[0]);
                case NetTopologySuite.Geometries.OgcGeometryType.MultiPoint:
                    return NetTopologySuite.Geometries.GeometryFactory.Default.CreateMultiPoint(outCoords.Select(cd => cd.ToPointZM()).ToArray());
                case NetTopologySuite.Geometries.OgcGeometryType.LineString:
                    return GeometryFactory.Default.CreateLineString(outCoords.ToArray());
                case NetTopologySuite.Geometries.OgcGeometryType.MultiLineString:
                    var multiLine = (MultiLineString)inGeom;
                    var outLines = new List<LineString>();
                    foreach (var line in multiLine.Geometries)
                    {
                        var tranLine = TransformGeometry(line, fromSr, toSr);
                        outLines.Add((LineString)tranLine);
                    }
                    return GeometryFactory.Default.CreateMultiLineString(outLines.ToArray());
                case NetTopologySuite.Geometries.OgcGeometryType.Polygon:
                    // The coordinate list holds the shell followed by each hole, so it is split
                    // back into rings by their point counts.
                    var inPolygon = (NetTopologySuite.Geometries.Polygon)inGeom;
                    // Example: a shell of 5 points and one hole of 4 points take coordinates 0 to
                    // 4 and 5 to 8.
                    var offset = inPolygon.Shell.NumPoints;
                    var shell = GeometryFactory.Default.CreateLinearRing(outCoords.Take(offset).ToArray());
                    var holes = new List<NetTopologySuite.Geometries.LinearRing>();
                    foreach (var hole in inPolygon.Holes)
                    {
                        holes.Add(GeometryFactory.Default.CreateLinearRing(outCoords.Skip(offset).Take(hole.NumPoints).ToArray()));
                        offset += hole.NumPoints;
                    }
                    return GeometryFactory.Default.CreatePolygon(shell, holes.ToArray());
                case NetTopologySuite.Geometries.OgcGeometryType.MultiPolygon:
                    var multiPolgon = (MultiPolygon)inGeom;
                    var outPolygons = new List<NetTopologySuite.Geometries.Polygon>();
                    foreach (var polgonPart in multiPolgon.Geometries)
                    {
                        var tranPolgonPart = TransformGeometry(polgonPart, fromSr, toSr);
                        outPolygons.Add((NetTopologySuite.Geometries.Polygon)tranPolgonPart);
                    }
                    return GeometryFactory.Default.CreateMultiPolygon(outPolygons.ToArray());

                default:
                    // Other types, such as GeometryCollection, reach here after their coordinates
                    // have already been transformed, and then throw.
                    throw new NotSupportedException($"TransformGeometry() does not support: {inGeom.OgcGeometryType}");
            }
        }

        /// <summary>
        /// Takes in an Intrasis object. returns a string of object def code + subclass code + publicid
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string BuildIntrasisCode(IObject obj)
        {
            // Example: class code AB, subclass code C and public id 12 give "ABC12". Without a
            // subclass the result is "AB12".
            var code = obj.Class.ObjectDef.Code;
            if (obj.SubClass != null)
            {
                code += obj.SubClass.ObjectDef.Code;
            }
            code += obj.PublicId.ToString();

            return code;

        }
        /// <param name="srid"> the desired srid of the raster, can be null to don't care</param>
        public static string RasterFileToHexWkb(int? srid, string fullfileName)
        {
            string hexWkbString = null;
            try
            {
                // raster2pgsql from the PostgreSQL bin folder prints SQL for the raster. When an
                // SRID is given it is passed with -s.
                string pgInstallDir = RegistryUtils.GetPostgreSQLBinDir();
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(pgInstallDir, "raster2pgsql.exe"),
                    Arguments = srid != null ? $"-s {srid.Value} \"{fullfileName}\"" : $"\"{fullfileName}\"",
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                Process process = new Process { StartInfo = startInfo };
                process.Start();
                string sLine;
                // Output is read line by line until the first line that starts with INSERT and
                // contains VALUES. The hex text is cut from that line at fixed offsets after
                // VALUES and before the end of the line.
                while (hexWkbString == null && (sLine = process.StandardOutput.ReadLine()) != null)
                {
                    if (sLine.Length > 10 && (sLine.Substring(0, 10)).StartsWith("INSERT"))
                    {
                        int pos = sLine.IndexOf("VALUES", StringComparison.Ordinal);
                        if (pos > 0)
                        {
                            pos += 9; // set startpos to the start of the string
                            hexWkbString = sLine.Substring(pos, sLine.Length - pos - 11); // shorten the string to exclude header and tail
                        }
                    }
                }
                // The rest of the output is read to its end before WaitForExit, so the tool cannot
                // block writing into a full pipe.
                process.StandardOutput.ReadToEnd();

                process.WaitForExit();
                // Returns null when no INSERT line was found.
                return hexWkbString;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// If possible, this method should not be used. use RasterFileToHexWkb instead.  To use this one, RasterImportConverter.exe must be located in the GDAL_bin directory beside this assembly
        /// </summary>
        /// <param name="srid"> the desired srid of the raster, can be null to don't care</param>
        /// <param name="worldFile">fullFilename with the worldfile, can be null</param>
        public static byte[] RasterFileToWkbBytes(int? srid, string fullFileName, string worldFile = null)
        {
            try
            {
                // A missing GDAL_bin folder throws, but the exception is caught below, so the
                // method returns null.
                string outputPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GDAL_bin");
                if (!Directory.Exists(outputPath))
                {
                    throw new ApplicationException("Failed to find GDAL_bin directory!");
                }
                // Example: an SRID of 4326 with a world file w gives the arguments -srid 4326 -i
                // "file" -w "w". Without an SRID, only -i and the optional -w are passed.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(outputPath, "RasterImportConverter.exe"),
                    Arguments = srid != null ? $"-srid {srid.Value} -i \"{fullFileName}\"" + (worldFile != null ? " -w \"" + worldFile + "\" " : "") :
                                               "-i \"" + fullFileName + "\"" + (worldFile != null ? " -w \"" + worldFile + "\" " : ""),
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };

                Process process = new Process { StartInfo = startInfo };

                process.Start();
                string sLine;
                StringBuilder bWKB = new StringBuilder();
                while ((sLine = process.StandardOutput.ReadLine()) != null)
                {
                    bWKB.Append(sLine);
                }
                string tmpFileName = process.StandardOutput.ReadToEnd();
                // All of the tool's standard output, joined without line breaks, is taken as the
                // path of a file that holds the WKB bytes.
                string convertedFileName = bWKB.ToString() + tmpFileName;
                process.WaitForExit();

                if (!File.Exists(convertedFileName))
                {
                    Kernel32.DebugLog("RasterFileToWkbBytes() file \"{0}\" does not exist, returning null!", convertedFileName);
                    return null;
                }

                // The file is read and then deleted, so each conversion's file is used only once.
                var result = File.ReadAllBytes(convertedFileName);
                File.Delete(convertedFileName);
                Kernel32.DebugLog("RasterFileToWkbBytes() returning {0} bytes!", result.Length);
                return result;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }
        /// <summary>
        ///  Uses gdalwarp.exe to perform a warping of a raster, the source crs must be defined or the warping will not work. Source and destination crs must be different for the warping to succeed. 
        /// </summary>
        /// <param name="dbSession"> Used to determine where to temporarily store destination file</param>
        /// <param name="srcSrid">The projected crs of the source raster</param>
        /// <param name="dstSrid">The projected crs to warp into</param>
        /// <param name="fileName">The full path of the source raster</param>
        /// <param name="errorMessage">If the method fails it returns null and an error message in the string</param>
        /// <returns>Returns a string to the temporary location if success and null if fail</returns>
        public static string WarpRaster(SessionBase dbSession, int srcSrid, int dstSrid, string fileName, out string errorMessage)
        {
            errorMessage = null;
            // Unlike the other raster helpers, this method lets the ApplicationException for a
            // missing GDAL_bin folder reach the caller.
            string outputPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GDAL_bin");
            if (!Directory.Exists(outputPath))
            {
                throw new ApplicationException("Failed to find GDAL_bin directory!");
            }
            string extension = Path.GetExtension(fileName);
            // The temporary name is a random base name with the source's extension, such as
            // ".tif". It is placed in the session site's Temp folder.
            string tmpName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + extension;
            string tmpOutFile = Path.Combine(dbSession.IdfFile.SitePath, "Temp", tmpName);
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = Path.Combine(outputPath, "gdalwarp.exe"),
                Arguments = $@"-r cubic -srcnodata ""-32768"" -dstnodata ""-32768"" -s_srs EPSG:{srcSrid} -t_srs EPSG:{dstSrid} ""{fileName}"" ""{tmpOutFile}""",
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true
            };
            Process process = new Process { StartInfo = startInfo };
            process.Start();

            // Stderr is read to its end first, so the warp is waited for however long it takes and
            // cannot block on a full pipe; a non-zero exit code or a missing output file returns null.
            string stdErr = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode == 0 && File.Exists(tmpOutFile))
            {
                return tmpOutFile;
            }

            // On failure the tool's error output is both returned through errorMessage and logged.
            errorMessage = stdErr;
            Kernel32.DebugLog("WarpRaster() failed: {0}", errorMessage);
            return null;
        }
    }
}
