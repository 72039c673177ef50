/*
 * Decodes PostGIS binary geometries row by row from an IDataReader and checks the M value of every
 * coordinate against a fixed numeric pattern, collecting error text per object id.
 * ValidateGeometries parses each geometry column with one shared PostGisReader and hands the
 * result to ValidateGeometry, which dispatches on the geometry type to a Check method. Each Check
 * method walks the coordinates and stops at the first M value that IsValidMvalue rejects. Failures
 * are merged into a SortedList keyed by object id, and any exception ends the read loop while
 * still returning what was collected.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Implementation;
using NetTopologySuite.IO;
using System.Data;
using Zentafen.SystemUtils;

namespace Zentafen.Geometry
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    public class GeometryMValidator
    {
        /// <summary>
        /// Created once per validator and reused for every row; it reads into packed double
        /// coordinate sequences with a floating precision model.
        /// </summary>
        private readonly PostGisReader _pgReader;
        public GeometryMValidator()
        {
            _pgReader = new(PackedCoordinateSequenceFactory.DoubleFactory, new PrecisionModel(PrecisionModels.Floating));
        }

        /// <summary>
        /// Reads all rows and validates the Geometry from the IDataReader.
        /// </summary>
        /// <param name="idxObjectId">Ordinal position of ObjectId column in IDataReader</param>
        /// <param name="idxGeom">Ordinal position of Geometry column in IDataReader</param>
        /// <returns>A sorted list of ObjectIds with geometry errors. Key: ObjectId Value: Message/description of error.</returns>
        public SortedList<int, string> ValidateGeometries(int idxObjectId, int idxGeom, IDataReader reader)
        {
            int objectId = 0;
            SortedList<int, string> result = new();
            try
            {
                int n = 0;
                // Rows with a null geometry are counted in n but never validated or reported.
                while (reader.Read())
                {
                    ++n;
                    objectId = reader.GetInt32(idxObjectId);
                    if (reader.IsDBNull(idxGeom))
                    {
                        continue;
                    }
                    // The geometry column must come back as a byte array; any other value type
                    // makes the cast throw, which the outer catch logs, so the remaining rows are
                    // not read.
                    byte[] buffer = (byte[])reader.GetValue(idxGeom);
                    Geometry? geom = _pgReader.Read(buffer);
                    // Only the first bad coordinate's message per geometry is recorded, since each
                    // Check method returns at its first failure; the entry is prefixed with the
                    // geometry type, e.g. "Point: M-value is 0".
                    if (!ValidateGeometry(geom, out string? errorMessage))
                    {
                        // A second faulty row with the same ObjectId is appended to the existing
                        // entry.
                        AddError(result, objectId, $"{geom.OgcGeometryType}: {errorMessage}");
                    }
                } // eo while(reader.Read())

                Kernel32.DebugLog("Validated {0} rows and found {1} errors", n, result.Count);
            }
            catch (Exception ex)
            {
                // Any exception, including the ApplicationException for an unsupported geometry
                // type, is logged and swallowed, so the caller receives only the errors found
                // before that row with no sign the read stopped early.
                Kernel32.DebugLog(ex.ToString());
            }

            return result;

        } // eom ValidateGeometries

        private static void AddError(SortedList<int, string> result, int objectId, string entry)
        {
            // Example: a first error for ObjectId 7 stores "Point: M-value is 0"; a second one for
            // 7 makes the value "Point: M-value is 0; Point: M-value is negative".
            result[objectId] = result.TryGetValue(objectId, out string? prev) ? prev + "; " + entry : entry;
        }

        public bool ValidateGeometry(Geometry? geom, out string? errorMessage)
        {
            // Every handled branch overwrites isValid and the default branch throws, so this
            // starting value is never what gets returned.
            bool isValid = false; // Assume failed validation
            errorMessage = null;
            switch (geom.OgcGeometryType)
            {
                case OgcGeometryType.Point:
                    isValid = CheckPoint(geom as Point, out errorMessage);
                    break;
                case OgcGeometryType.MultiPoint:
                    isValid = CheckMultiPoint(geom as MultiPoint, out errorMessage);
                    break;
                case OgcGeometryType.LineString:
                    isValid = CheckLineString(geom as LineString, out errorMessage);
                    break;
                case OgcGeometryType.MultiLineString:
                    isValid = CheckMultiLineString(geom as MultiLineString, out errorMessage);
                    break;
                case OgcGeometryType.Polygon:
                    isValid = CheckPolygon(geom as Polygon, out errorMessage);
                    break;
                case OgcGeometryType.MultiPolygon:
                    isValid = CheckMultiPolygon(geom as MultiPolygon, out errorMessage);
                    break;
                default:
                    // Not supported geometry type.
                    string msg = $"ValidateGeometry() Unsupported geometryType: {geom.OgcGeometryType}";
                    Kernel32.DebugLog(msg);
                    // The message is logged before throwing; inside ValidateGeometries this
                    // exception ends the row loop.
                    throw new ApplicationException(msg);
            }
            return isValid;
        }

        private bool CheckPoint(Point? pt, out string? errorMessage)
        {
            errorMessage = null;
            if (pt == null)
            {
                throw new ArgumentNullException("pt is null");
            }

            // The message set by IsValidMvalue is passed straight out as this method's
            // errorMessage.
            if (!IsValidMvalue(pt.M, out errorMessage))
            {
                return false;
            }
            return true;
        }

        private bool CheckMultiPoint(MultiPoint? mPt, out string? errorMessage)
        {
            errorMessage = null;
            // Each member is read by index and cast to Point, and its single M value is checked;
            // the loop returns at the first rejected value.
            for (int i = 0; i < mPt.NumPoints; i++)
            {
                if (!IsValidMvalue((mPt[i] as Point).M, out errorMessage))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckLineString(LineString? lineString, out string? errorMessage)
        {
            errorMessage = null;
            if (lineString == null)
            {
                throw new ArgumentNullException("lineString is null");
            }

            // lineString[i] yields the i-th coordinate, and each M is checked in order until the
            // first failure.
            for (int i = 0; i < lineString.NumPoints; i++)
            {
                var coord = lineString[i];
                if (!IsValidMvalue(coord.M, out errorMessage))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckMultiLineString(MultiLineString? multiLineString, out string? errorMessage)
        {
            errorMessage = null;
            if (multiLineString == null)
            {
                throw new ArgumentNullException("multiLineString is null");
            }

            // Members are checked in turn, and the first bad M in any member ends the whole check
            // with that member's message.
            for (int n = 0; n < multiLineString.Count; n++)
            {
                LineString? ls = multiLineString[n] as LineString;
                for (int i = 0; i < ls.NumPoints; i++)
                {
                    var coord = ls[i];
                    if (!IsValidMvalue(coord.M, out errorMessage))
                    {
                        return false;
                    }
                }
            } // eo for n
            return true;
        }

        private bool CheckPolygon(Polygon? polygon, out string? errorMessage)
        {
            errorMessage = null;
            if (polygon == null)
            {
                throw new ArgumentNullException("polygon is null");
            }
            // NumPoints and Coordinates both span the shell followed by every hole, so hole
            // vertices are checked too, and each ring's closing vertex, equal to its start, is
            // checked twice.
            for (int i = 0; i < polygon.NumPoints; i++)
            {
                var coord = polygon.Coordinates[i];
                // A coordinate without M reads its M-value as NaN and is reported as a row error.
                if (coord == null)
                {
                    throw new ApplicationException("Coordinates in Polygon is not of type ExtendedCoordinate.");
                }
                if (!IsValidMvalue(coord.M, out errorMessage))
                {
                    return false;
                }
            } // eo for i
            return true;
        }

        private bool CheckMultiPolygon(MultiPolygon? multiPolygon, out string? errorMessage)
        {
            errorMessage = null;
            if (multiPolygon == null)
            {
                throw new ArgumentNullException("multiPolygon is null");
            }

            for (int n = 0; n < multiPolygon.Count; n++)
            {
                // Same per-vertex walk as CheckPolygon, repeated for each member polygon; the
                // first failure in any member ends the check.
                Polygon? polygon = multiPolygon[n] as Polygon;
                for (int i = 0; i < polygon.NumPoints; i++)
                {
                    var coord = polygon.Coordinates[i];
                    if (coord == null)
                    {
                        throw new ApplicationException("Coordinates in Polygon is not of type ExtendedCoordinate.");
                    }
                    if (!IsValidMvalue(coord.M, out errorMessage))
                    {
                        return false;
                    }
                } // eo for i
            } // eo for n
            return true;
        }

        public static bool IsValidMvalue(double mValue, out string message)
        {
            try
            {
                message = string.Empty;
                // Checks run in the order NaN, negative, above int.MaxValue, zero, and the first
                // that fails returns with its message.
                if (double.IsNaN(mValue))
                {
                    message = "M-value is not a number (NaN).";
                    return false;
                }
                if (mValue < 0)
                {
                    message = "M-value is negative";
                    return false;
                }
                if (mValue > 2147483647)
                {
                    message = $"M-value is to big {mValue}";
                    return false;
                }
                if (mValue == 0)
                {
                    message = $"M-value is 0";
                    return false;
                }

                // int can accept 2,147,483,647
                int intValue = Convert.ToInt32(mValue); // Should not fail.
                // Convert.ToInt32 rounded to the nearest integer with ties to even, so 212.5
                // becomes 212 and 0.4, which passed the zero check, becomes 0 and is rejected
                // below as too short. The decimal digit count picks the case: fewer or more than 3
                // digits is rejected.
                string strValue = intValue.ToString();
                if (strValue.Length < 3)
                {
                    message = "M-value has to few numbers: " + strValue;
                }
                else if (strValue.Length == 3)
                {
                    // Digits are read from the right: n1 is the units digit, n2 the tens, n3 the
                    // hundreds. Accepted values thus have hundreds 1-4, tens 1-2 and units 1-4,
                    // e.g. 213 passes with n1=3, n2=1, n3=2.
                    int n1 = Convert.ToInt32(strValue[2].ToString()); // first figure
                    int n2 = Convert.ToInt32(strValue[1].ToString()); // second figure
                    int n3 = Convert.ToInt32(strValue[0].ToString()); // third figure
                    bool v1 = false, v2 = false, v3 = false;
                    if (n1 >= 1 && n1 <= 4)
                    {
                        v1 = true;
                    }
                    if (n2 >= 1 && n2 <= 2)
                    {
                        v2 = true;
                    }
                    if (n3 >= 1 && n3 <= 4)
                    {
                        v3 = true;
                    }

                    // Only the first failing digit is reported, units first: 150 gives "First
                    // figure is invalid (0)" and 131 gives "Second figure is invalid (3)".
                    if (!v1)
                    {
                        message = $"First figure is invalid ({n1})";
                    }
                    else if (!v2)
                    {
                        message = $"Second figure is invalid ({n2})";
                    }
                    else if (!v3)
                    {
                        message = $"Third figure is invalid ({n3})";
                    }
                }
                else
                {
                    message = $"M-value has to manny numbers# {strValue.Length}";
                } // eo switch strValue.Length

                // An empty message means every check passed, since each rejection above sets a
                // non-empty one.
                return message.Length == 0;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as an invalid value with the fixed message
                // "Exception!".
                Kernel32.DebugLog(ex.ToString());
                message = "Exception!";
                return false;
            }
        }

    }
}
