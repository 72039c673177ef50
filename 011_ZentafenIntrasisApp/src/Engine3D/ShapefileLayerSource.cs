/*
 * Reads a MapWinGIS shapefile as a forward-only row cursor. Read advances a shape index that
 * starts at -1, so it must be called once before any getter. The attribute getters, GetGeometry
 * and GetObjectId all use that current index. Geometry comes from exporting the current shape to
 * shapefile binary and parsing it with a NetTopologySuite ShapeHandler chosen from the shapefile's
 * type, built by a factory that stamps SRID 3006.
 */
using System;
using System.IO;
using System.Text;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Implementation;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Handlers;

namespace Zentafen.IntrasisApp.Engine3D
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    class ShapefileLayerSource : ILayerSource
    {
        private ShapeHandler _shpHandler;
        private readonly GeometryFactory _geomFact;
        private IShapefile _shapefile;
        /// <summary>
        /// Zero-based row of the current shape; -1 means Read has not yet been called.
        /// </summary>
        private int _shpIndex;

        public ShapefileLayerSource(IShapefile shapefile)
        {
            _shapefile = shapefile;
            _shpIndex = -1;
            _geomFact = new GeometryFactory(new PrecisionModel(), 3006, PackedCoordinateSequenceFactory.DoubleFactory);
        }

        private ShapeHandler ShapeHandler
        {
            // Created on first use and then cached, so the shapefile type is inspected only once;
            // for a type with no case below it stays null and is looked up again on each access.
            get { return _shpHandler ?? (_shpHandler = GetShapeHandler(_shapefile.ShapefileType)); }
        }

        public bool Read()
        {
            _shpIndex++;
            // Example: with three shapes, the calls return true at indexes 0, 1 and 2 and false at
            // 3.
            return _shapefile.NumShapes > _shpIndex;
        }

        public int GetInt32(int index)
        {
            // Cells are addressed by field index, then shape index; Convert turns a null cell into
            // 0 here and into an empty string in ReadAsString.
            return Convert.ToInt32(_shapefile.CellValue[index, _shpIndex]);
        }

        public string ReadAsString(int index)
        {
            return Convert.ToString(_shapefile.CellValue[index, _shpIndex]);
        }

        public Geometry GetGeometry()
        {
            var shape = _shapefile.Shape[_shpIndex];
            // ExportToBinary fills this by reference with a byte array; the placeholder object is
            // there only to satisfy the ref parameter.
            object byteArr = new object();
            if (!shape.ExportToBinary(ref byteArr))
            {
                return null;
            }
            var myArr = (byte[]) byteArr;
            var ms = new MemoryStream(myArr);

            // The full exported length is passed as the record length the handler reads.
            return ShapeHandler.Read(new BigEndianBinaryReader(ms, Encoding.UTF8), myArr.Length, _geomFact);
        }

        public int GetObjectId()
        {
            // The row index doubles as the object id, so ids run from 0 to NumShapes-1 in file
            // order, and GetObjectIdIndex reports column 0 for it.
            return _shpIndex;
        }

        public int GetObjectIdIndex()
        {
            return 0;
        }

        public int GetOrdinal(string columnName)
        {
            return _shapefile.FieldIndexByName[columnName];
        }

        public void Dispose()
        {
            // Only drops the reference; the MapWinGIS shapefile itself is not closed here.
            _shapefile = null;
        }

        private static ShapeHandler GetShapeHandler(ShpfileType shapeFileType)
        {
            ShapeHandler shpHandler;
            switch (shapeFileType)
            {
                case ShpfileType.SHP_POINT:
                    shpHandler = new PointHandler(ShapeGeometryType.Point);
                    break;
                case ShpfileType.SHP_POINTM:
                    shpHandler = new PointHandler(ShapeGeometryType.PointM);
                    break;
                case ShpfileType.SHP_POINTZ:
                    // Z shapefile types map to the ZM geometry types, as do the multipoint,
                    // polyline and polygon Z cases below.
                    shpHandler = new PointHandler(ShapeGeometryType.PointZM);
                    break;
                case ShpfileType.SHP_MULTIPOINT:
                    shpHandler = new MultiPointHandler(ShapeGeometryType.MultiPoint);
                    break;
                case ShpfileType.SHP_MULTIPOINTM:
                    shpHandler = new MultiPointHandler(ShapeGeometryType.MultiPointM);
                    break;
                case ShpfileType.SHP_MULTIPOINTZ:
                    shpHandler = new MultiPointHandler(ShapeGeometryType.MultiPointZM);
                    break;
                case ShpfileType.SHP_POLYLINE:
                    shpHandler = new MultiLineHandler(ShapeGeometryType.LineString);
                    break;
                case ShpfileType.SHP_POLYLINEM:
                    shpHandler = new MultiLineHandler(ShapeGeometryType.LineStringM);
                    break;
                case ShpfileType.SHP_POLYLINEZ:
                    shpHandler = new MultiLineHandler(ShapeGeometryType.LineStringZM);
                    break;
                case ShpfileType.SHP_POLYGON:
                    shpHandler = new PolygonHandler(ShapeGeometryType.Polygon);
                    break;
                case ShpfileType.SHP_POLYGONM:
                    shpHandler = new PolygonHandler(ShapeGeometryType.PolygonM);
                    break;
                case ShpfileType.SHP_POLYGONZ:
                    shpHandler = new PolygonHandler(ShapeGeometryType.PolygonZM);
                    break;
                default:
                    shpHandler = null;
                    break;
            }
            return shpHandler;
        }
    }
}
