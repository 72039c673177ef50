/*
 * Adapts a map layer, given as a shapefile, a feature layer or a scene layer, to ILayerDataSource
 * so callers can read field metadata and column values the same way. Each constructor assigns a
 * sequential Id and picks a default symbol type from the layer's geometry. Field and value methods
 * try their sources in a fixed order: the shapefile first, then a column list, then a database
 * reader or the scene layer's table. The scene table's field set is fetched on first demand and
 * cached in _sceneLayerFields. Read methods build a list row by row and, if anything throws, log
 * the exception and return null instead of a partial list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Data;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using MapWinGIS;
using Shapefile = MapWinGIS.Shapefile;
using LayerSourceField = Zentafen.Map.LayerSourceField;

namespace Zentafen.Project
{
    public class LayerDataSource : ILayerDataSource
    {
        /// <summary>
        /// Shared by every instance and every constructor; the post-increment gives the first
        /// source Id 0, the next 1, and so on.
        /// </summary>
        private static int _nextId;
        private readonly IShapefile _shapefile;
        /// <summary>
        /// Consulted by the read methods only after the shapefile; when it is null those branches
        /// are skipped.
        /// </summary>
        private readonly DbLayerReader _dbReader;
        /// <summary>
        /// Checked after the shapefile by the field methods; when it is null, lookups fall through
        /// to the scene layer.
        /// </summary>
        private readonly List<Column> _columns;

        private readonly SceneLayer _sceneLayer;
        /// <summary>
        /// Filled lazily by FieldCount, GetField and GetFieldName. If the scene layer or its table
        /// is null it stays null, so each later call tries again.
        /// </summary>
        private IFields _sceneLayerFields;

        /// <summary>
        /// Polygon types map to a fill symbol, polyline types to a line symbol, and point and
        /// multipoint types to a marker. Any other type, such as a null-shape file, also gets a
        /// marker.
        /// </summary>
        public LayerDataSource(IShapefile shapefile)
        {
            Id = _nextId++;
            _shapefile = shapefile;
            switch (_shapefile.ShapefileType)
            {
                case ShpfileType.SHP_POLYGON:
                case ShpfileType.SHP_POLYGONZ:
                case ShpfileType.SHP_POLYGONM:
                    SymbolType = SymbolType.SimpleFillSymbol;
                    break;

                case ShpfileType.SHP_POLYLINE:
                case ShpfileType.SHP_POLYLINEZ:
                case ShpfileType.SHP_POLYLINEM:
                    SymbolType = SymbolType.SimpleLineSymbol;
                    break;

                case ShpfileType.SHP_POINT:
                case ShpfileType.SHP_POINTZ:
                case ShpfileType.SHP_POINTM:
                case ShpfileType.SHP_MULTIPOINT:
                case ShpfileType.SHP_MULTIPOINTZ:
                case ShpfileType.SHP_MULTIPOINTM:
                    SymbolType = SymbolType.SimpleMarkerSymbol;
                    break;

                default:
                    SymbolType = SymbolType.SimpleMarkerSymbol;
                    break;
            }
        }

        /// <summary>
        /// Keeps only the feature layer's shapefile, not the layer itself, so later calls behave
        /// like the shapefile constructor apart from the chosen symbol type.
        /// </summary>
        public LayerDataSource(IFeatureLayer featureLayer)
        {
            Id = _nextId++;
            IsSceneLayer = false;

            _shapefile = featureLayer.Shapefile;
            switch (featureLayer.GeometryType)
            {
                case GeometryType.Point:
                case GeometryType.MultiPoint:
                    SymbolType = SymbolType.SimpleMarkerSymbol;
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    SymbolType = SymbolType.SimpleLineSymbol;
                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    SymbolType = SymbolType.SimpleFillSymbol;
                    break;
                default:
                    SymbolType = SymbolType.SimpleMarkerSymbol;
                    break;
            }
        }

        /// <summary>
        /// SceneTable and Shapefile are used here without null checks, so a scene layer must supply
        /// both. Because _shapefile is set as well, the shapefile branches of every accessor take
        /// precedence over the scene table for this source.
        /// </summary>
        public LayerDataSource(SceneLayer sceneLayer)
        {
            Id = _nextId++;
            IsSceneLayer = true;

            _sceneLayer = sceneLayer;
            _sceneLayer.SceneTable.RefreshTableIfNull();
            _shapefile = sceneLayer.Shapefile;
            // Writes to the shapefile object the scene layer holds, replacing any Key already on
            // it.
            _shapefile.Key = "From: SceneLayer";
            // Other maps to a marker and Color to a fill, alongside the plain point, polyline and
            // polygon cases.
            switch (sceneLayer.LayerDef.GeoObjectType)
            {
                case GeoObjectType.Other:
                case GeoObjectType.Point:
                    SymbolType = SymbolType.SimpleMarkerSymbol;
                    break;
                case GeoObjectType.Polyline:
                    SymbolType = SymbolType.SimpleLineSymbol;
                    break;
                case GeoObjectType.Polygon:
                case GeoObjectType.Color:
                    SymbolType = SymbolType.SimpleFillSymbol;
                    break;
                default:
                    SymbolType = SymbolType.SimpleMarkerSymbol;
                    break;
            }
        }

        #region ILayerDataSource

        public int Id { get; }

        /// <summary>
        /// The shapefile's Filename wins. If the shapefile or its Filename is null, the scene
        /// layer's name is used.
        /// </summary>
        public string Name => _shapefile?.Filename ?? _sceneLayer.Name ?? _sceneLayer.Name;

        public SymbolType SymbolType { get; }

        /// <summary>
        /// Returns the count from the first source present, in the same order the other accessors
        /// use. With no shapefile, no columns and no scene fields it returns 0.
        /// </summary>
        public int FieldCount
        {
            get
            {
                if (_shapefile != null)
                {
                    return _shapefile.NumFields;
                }
                if (_columns != null)
                {
                    return _columns.Count;
                }
                _sceneLayerFields ??= _sceneLayer?.SceneTable?.GetFields();

                return _sceneLayerFields?.FieldCount ?? 0;
            }
        }

        public GeometryType GeometryType
        {
            get
            {
                if (_shapefile != null)
                {
                    // This mapping differs from the constructor's: multipoints report MultiPoint and
                    // every polyline reports MultiLineString, while polygons report Polygon even when
                    // Z-aware.
                    switch (_shapefile.ShapefileType)
                    {
                        case ShpfileType.SHP_POINT:
                        case ShpfileType.SHP_POINTZ:
                        case ShpfileType.SHP_POINTM:
                            return GeometryType.Point;

                        case ShpfileType.SHP_MULTIPOINT:
                        case ShpfileType.SHP_MULTIPOINTZ:
                        case ShpfileType.SHP_MULTIPOINTM:
                            return GeometryType.MultiPoint;

                        case ShpfileType.SHP_POLYLINE:
                        case ShpfileType.SHP_POLYLINEZ:
                        case ShpfileType.SHP_POLYLINEM:
                            return GeometryType.MultiLineString;

                        case ShpfileType.SHP_POLYGON:
                        case ShpfileType.SHP_POLYGONZ:
                        case ShpfileType.SHP_POLYGONM:
                            return GeometryType.Polygon;

                        // Unlike the constructors, which fall back to a marker, any other
                        // shapefile type throws ApplicationException here.
                        default:
                            throw new ApplicationException(
                                "Unsupported ShapefileType: " +
                                _shapefile.ShapefileType.ToString());
                    }
                }
                // Reached only when there is no shapefile; then the scene layer's definition
                // supplies the geometry.
                return _sceneLayer.LayerDef.GeometryType;
            }
        }

        public bool IsSceneLayer { get; }

        /// <summary>
        /// The index is passed to the source unchecked, so range errors come from the underlying
        /// collection. Null is returned only when scene fields cannot be obtained.
        /// </summary>
        public ILayerDataField GetField(int index)
        {
            if (_shapefile != null)
            {
                return new LayerSourceField(_shapefile.Field[index]);
            }
            if (_columns != null)
            {
                return new LayerSourceField(_columns[index]);
            }
            _sceneLayerFields ??= _sceneLayer?.SceneTable?.GetFields();
            if (_sceneLayerFields == null)
                return null;

            return new LayerSourceField(_sceneLayerFields.Field[index]);
        }

        public string GetFieldName(int index)
        {
            if (_shapefile != null)
            {
                return _shapefile.Field[index].Name;
            }
            if (_columns != null)
            {
                return _columns[index].Name;
            }
            _sceneLayerFields ??= _sceneLayer?.SceneTable?.GetFields();
            return _sceneLayerFields?.Field[index].Name;
        }

        /// <summary>
        /// Uses the concrete MapWinGIS Shapefile, so an IShapefile of another implementation skips
        /// to the column and scene-table lookups.
        /// </summary>
        public int FindField(string name)
        {
            var shapefile = _shapefile as Shapefile;
            if (shapefile != null)
            {
                return TableExtensions.FindField(shapefile, name);
            }
            if (_columns != null)
            {
                // The name match is exact and case-sensitive. The result is the column's
                // FeatureColumnIndex, not its position in the list, or -1 when no column matches.
                Column column = _columns.FirstOrDefault(col => col.Name == name);

                return column?.FeatureColumnIndex ?? -1;
            }

            // Last resort; it needs a scene layer with a SceneTable.
            return _sceneLayer.SceneTable.GetFieldIndex(name);
        }

        /// <summary>
        /// Only a shapefile reports its real field type. Every other source reports STRING_FIELD,
        /// whatever its data is.
        /// </summary>
        public FieldType GetFieldType(int index)
        {
            if (_shapefile != null)
            {
                return _shapefile.Field[index].Type;
            }
            return FieldType.STRING_FIELD;
        }

        /// <summary>
        /// DBNull cells are skipped, so the list can be shorter than NumShapes and its positions
        /// need not match shape indexes. A source with neither a shapefile nor a reader returns an
        /// empty list. Callers must tell null (failure) apart from empty (no data).
        /// </summary>
        public List<double> ReadAllValues(int index)
        {
            var values = new List<double>();
            try
            {
                if (_shapefile != null)
                {
                    for (int i = 0; i < _shapefile.NumShapes; i++)
                    {
                        object value = _shapefile.CellValue[index, i];
                        if (value != DBNull.Value)
                        {
                            values.Add(Convert.ToDouble(value));
                        }
                    }
                }
                else
                {
                    if (_dbReader != null)
                    {
                        // Reads until the reader is exhausted and then closes it.
                        while (_dbReader.Read())
                        {
                            double value = _dbReader.ReadAsDouble(index);
                            values.Add(value);
                        }
                        _dbReader.Close(false);
                    }
                }
                return values;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds fractional values to the nearest even integer (2.5 gives 2, 3.5
        /// gives 4). Values outside the int range throw OverflowException, which makes the method
        /// return null.
        /// </summary>
        public List<int> ReadAllIntValues(int index)
        {
            var values = new List<int>();
            try
            {
                if (_shapefile != null)
                {
                    for (int i = 0; i < _shapefile.NumShapes; i++)
                    {
                        object value = _shapefile.CellValue[index, i];
                        if (value != DBNull.Value)
                        {
                            values.Add(Convert.ToInt32(value));
                        }
                    }
                }
                else
                {
                    if (_dbReader != null)
                    {
                        while (_dbReader.Read())
                        {
                            int value = _dbReader.GetInt32(index);
                            values.Add(value);
                        }
                        _dbReader.Close(false);
                    }
                }
                return values;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same shapefile path as ReadAllValues. The database path calls GetDouble rather than
        /// ReadAsDouble.
        /// </summary>
        public List<double> ReadAllDoubleValues(int index)
        {
            var values = new List<double>();
            try
            {
                if (_shapefile != null)
                {
                    for (int i = 0; i < _shapefile.NumShapes; i++)
                    {
                        object value = _shapefile.CellValue[index, i];
                        if (value != DBNull.Value)
                        {
                            values.Add(Convert.ToDouble(value));
                        }
                    }
                }
                else
                {
                    if (_dbReader != null)
                    {
                        while (_dbReader.Read())
                        {
                            double value = _dbReader.GetDouble(index);
                            values.Add(value);
                        }
                        _dbReader.Close(false);
                    }
                }
                return values;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// The HashSet drops repeats: cells 3, 1, 3 yield two values. The returned list follows set
        /// enumeration order, which is not sorted.
        /// </summary>
        public List<int> ReadUniqueIntValues(int index)
        {
            var uniqueValues = new HashSet<int>();
            try
            {
                if (_shapefile != null)
                {
                    for (int i = 0; i < _shapefile.NumShapes; i++)
                    {
                        object value = _shapefile.CellValue[index, i];
                        if (value != DBNull.Value)
                        {
                            // Fractional cells are rounded before deduplication, so 2.4 and 1.6
                            // both become 2 and count once.
                            var val = Convert.ToInt32(value);
                            uniqueValues.Add(val);
                        }
                    }
                }
                else
                {
                    if (_dbReader != null)
                    {
                        while (_dbReader.Read())
                        {
                            int val = _dbReader.GetInt32(index);
                            uniqueValues.Add(val);
                        }
                        _dbReader.Close(false);
                    }
                }
                return new List<int>(uniqueValues);
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// Doubles are deduplicated by exact equality, so values that differ only in the last bits,
        /// such as 0.1 + 0.2 and 0.3, remain separate entries.
        /// </summary>
        public List<double> ReadUniqueDoubleValues(int index)
        {
            var uniqueValues = new HashSet<double>();
            try
            {
                if (_shapefile != null)
                {
                    for (int i = 0; i < _shapefile.NumShapes; i++)
                    {
                        object value = _shapefile.CellValue[index, i];
                        if (value != DBNull.Value)
                        {
                            double val = Convert.ToDouble(value);
                            uniqueValues.Add(val);
                        }
                    }
                }
                else
                {
                    if (_dbReader != null)
                    {
                        while (_dbReader.Read())
                        {
                            double val = _dbReader.GetDouble(index);
                            uniqueValues.Add(val);
                        }
                        _dbReader.Close(false);
                    }
                }
                return new List<double>(uniqueValues);
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// Read unique string values from fieldindex.
        /// </summary>
        /// <param name="index">Fieldindex.</param>
        /// <param name="haveNullValue">True if empty values.</param>
        /// <param name="maxRows">Maximum number of unique values to read. Null reads all values.</param>
        /// <returns></returns>
        public List<string> ReadUniqueStringValues(int index, out bool haveNullValue, int? maxRows = null)
        {
            // The set keeps one copy of each distinct string; the returned list's order follows
            // the set, not the rows.
            var uniqueValues = new HashSet<string>();
            // Only the shapefile and scene-table branches can set this to true. The database
            // branch adds whatever it reads without setting the flag.
            haveNullValue = false;
            try
            {
                if (_shapefile != null)
                {
                    Kernel32.DebugLog($"ReadUniqueStringValues() _shapefile.NumShapes: {_shapefile.NumShapes}");
                    for (int i = 0; i < _shapefile.NumShapes; i++)
                    {
                        object value = _shapefile.CellValue[index, i];
                        if (value != DBNull.Value)
                        {
                            // Convert.ToString formats numbers with the current culture, so 1.5
                            // can come back as "1,5" under a comma-decimal locale.
                            string val = Convert.ToString(value);
                            uniqueValues.Add(val);
                        }
                        else
                        {
                            haveNullValue = true;
                        }
                    }
                }
                else if (_dbReader != null)
                {
                    while (_dbReader.Read())
                    {
                        string val = _dbReader.ReadAsString(index);
                        uniqueValues.Add(val);
                    }
                    _dbReader.Close(false);
                }
                else if (_sceneLayer != null)
                {
                    // Rows come from the table returned by GetTable, indexed as field first and
                    // row second, matching the shapefile branch.
                    ITable table = _sceneLayer.GetTable();

                    for (int i = 0; i < table.NumRows; i++)
                    {
                        object value = table.CellValue[index, i];
                        if (value != DBNull.Value)
                        {
                            string val = Convert.ToString(value);
                            uniqueValues.Add(val);
                        }
                        else
                        {
                            haveNullValue = true;
                        }
                    }
                    // Logs only the managed thread id for diagnostics; it has no effect on the
                    // result.
                    string threadInfo = $"Id: {System.Threading.Thread.CurrentThread.ManagedThreadId}";
                    Kernel32.DebugLog($"Thread {threadInfo}");
                }
                return new List<string>(uniqueValues);
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                return null;
            }
        }
        #endregion ILayerDataSource
    }
}
