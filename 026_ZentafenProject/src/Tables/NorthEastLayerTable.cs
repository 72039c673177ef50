/*
 * Derives a point layer from another table by reading a north and an east column as coordinates.
 * Assigning SourceTable records its id and rebuilds this table's field properties from the
 * source's, exposing geo-info fields under their alias. ReloadSource copies every source column
 * into a new point shapefile and adds one point for each row whose north and east values are both
 * present and non-zero. It creates the feature layer on the first successful reload only. Clone
 * relies on the base CloneTo for the shared state and then copies this table's own settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Serialization;
using MapWinGIS;
using Zentafen.SystemUtils;


namespace Zentafen.Project.Tables
{
    /// <summary>
    /// Sealed and serialized under the contract name "NorthEastLayerTable".
    /// </summary>
    [DataContract(Name = "NorthEastLayerTable", Namespace = ZentafenSerializer.IntrasisNamespace)]
    public sealed class NorthEastLayerTable : ZentafenDataTable
    {
        /// <summary>
        /// Not serialized: only SourceTableId is, so after deserialization SourceTable stays null
        /// until it is assigned.
        /// </summary>
        private GISTable _sourceTable;

        /// <summary>
        /// Used only by Clone.
        /// </summary>
        private NorthEastLayerTable()
        {
        }

        public NorthEastLayerTable(IDynamicFactory dynamicFactory, IDbSession dbSession, GisSource gisSource, GISTable sourceTable, string northField, string eastField, bool skipZeroRows)
        {
            this.SourceTable = sourceTable;
            this.NorthFieldName = northField;
            this.EasthFieldName = eastField;
            this.SkipZeroRows = skipZeroRows;
            this.LayerName = "neDataLayer_" + sourceTable.TableName;
            this.HasZentafenIdColumn = sourceTable.HasZentafenIdColumn;
            this.Type = TableType.NorthEastLayerTable;
            this.Source = gisSource;
            this.IsCreated = false;

            // Definitions are looked up only for ids the source actually holds; otherwise null is
            // passed on.
            var classDef = this.Source.ClassId.HasValue ? dbSession.DbFacade.Get<IClassDef>(this.Source.ClassId.Value) : null;
            var subClassDef = this.Source.SubClassId.HasValue ? dbSession.DbFacade.Get<ISubClassDef>(this.Source.SubClassId.Value) : null;
            TableFieldProperties.Initialize(dbSession, sourceTable.HasZentafenIdColumn, classDef, subClassDef, true, null, null);
            Initialize(dynamicFactory, dbSession);
        }

        /// <summary>
        /// The property name passed to OnPropertyChanged when SourceTable changes.
        /// </summary>
        public static string SourceTableProperty
        {
            get { return "SourceTable"; }
        }

        [DataMember]
        public string LayerName { get; set; }

        [DataMember]
        public string SourceTableId { get; internal set; }

        [IgnoreDataMember]
        public GISTable SourceTable
        {
            get { return _sourceTable; }
            // Assigning null raises the change notification but keeps the old SourceTableId and
            // the current field properties.
            set
            {
                _sourceTable = value;
                if (_sourceTable != null)
                {
                    this.SourceTableId = _sourceTable.TableId;
                }
                this.OnPropertyChanged(SourceTableProperty);

                if (_sourceTable != null)
                {
                    this.CreateFields();
                }
            }
        }

        [DataMember]
        public string NorthFieldName { get; set; }

        [DataMember]
        public string EasthFieldName { get; set; }

        [DataMember]
        public bool SkipZeroRows { get; set; }

        public override TableSource ReloadSource(bool forceInMemory)
        {
            try
            {
                HasLayer = true;

                // Stays -1 when there is no system object or it has no coordinate-system
                // attribute, and is then passed to MakeShapefile.
                var epsg = -1;

                var ft = DbSession.DbFacade.GetSystemObject();
                if (ft != null)
                {
                    var sysEpsg = ft.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId);
                    if (sysEpsg.HasValue)
                    {
                        epsg = sysEpsg.Value;
                    }
                }

                var fields = new List<GisTableField>();
                // The master table is preferred when present; otherwise the source's current table
                // is read.
                var srcTable = this.SourceTable.GisTableData.MasterTable;
                srcTable ??= this.SourceTable.GisTableData.Table;

                var fieldNames = new SortedList<int, string>();
                // Maps a source column index to its output field index. Because every column is
                // added, column 3 maps to field 3.
                var indexB = new SortedList<int, int>();

                var idxN = -1;
                var idxE = -1;

                var ignoredFields = new HashSet<int>();

                var gisAreaFields = this.SourceTable.TableFieldProperties.ListGeoInfoFields(true);

                // If two columns share the north or east name, the later column's index is kept.
                for (var colIdxA = 0; colIdxA < srcTable.NumFields; colIdxA++)
                {
                    var fld = srcTable.get_Field(colIdxA);

                    if (fld.Name == NorthFieldName)
                        idxN = colIdxA;

                    if (fld.Name == this.EasthFieldName)
                        idxE = colIdxA;

                    GisTableField gf;
                    // Geo-info fields are named by their alias, matching the renamed external
                    // fields that CreateFields adds.
                    if (gisAreaFields.Any(tf => tf.Name == fld.Name))
                    {
                        gf = new GisTableField(fld.Alias, fld.Alias, fld.Type);
                    }
                    else
                    {
                        gf = new GisTableField(fld.Name, fld.Alias, fld.Type);
                    }
                    fields.Add(gf);

                    fieldNames.Add(colIdxA, fld.Name);
                    indexB.Add(colIdxA, fields.Count - 1);
                }


                // Create data layer
                var dataShp = MakeShapefile("NorthEastLayerTable_{0}", fields, ShpfileType.SHP_POINT, epsg);
                // A failed shapefile raises ApplicationException, which the outer catch turns into
                // a logged null result.
                if (dataShp == null)
                {
                    throw new ApplicationException("Failed to create Shapefile!");
                }

                for (var rowIdx = 0; rowIdx < srcTable.NumRows; rowIdx++)
                {
                    var north = srcTable.get_CellValue(idxN, rowIdx);
                    var east = srcTable.get_CellValue(idxE, rowIdx);

                    double? n = north == null ? null : Convert.ToDouble(north);
                    double? e = east == null ? null : Convert.ToDouble(east);

                    // Rows with a missing coordinate, or one within 0.0001 of zero, get no point.
                    // For example, north 6500000.5 with east 0 is skipped. Otherwise x is the east
                    // value and y the north value.
                    if (n != null && e != null && !(Math.Abs(n.Value - 0) < 0.0001) && !(Math.Abs(e.Value - 0) < 0.0001))
                    {
                        var x = Convert.ToDouble(srcTable.get_CellValue(idxE, rowIdx));
                        var y = Convert.ToDouble(srcTable.get_CellValue(idxN, rowIdx));

                        var shpClass = new ShapeClass { ShapeType = ShpfileType.SHP_POINT };

                        shpClass.AddPoint(x, y);
                        var shpIdx = dataShp.EditAddShape(shpClass);
                        // Every column is copied to the new shape. A cell that fails to write is
                        // logged and skipped, and the rest of the row is still copied.
                        for (var colIdx = 0; colIdx < srcTable.NumFields; colIdx++)
                        {
                            if (indexB.ContainsKey(colIdx))
                            {
                                try
                                {
                                    dataShp.EditCellValue(indexB[colIdx], shpIdx, srcTable.get_CellValue(colIdx, rowIdx));
                                }
                                catch (Exception e1)
                                {
                                    Kernel32.DebugLog(e1.ToString());
                                }
                            }
                            else
                            {
                                Kernel32.DebugLog("Missing idx: {0}", colIdx);
                            }
                        }
                    }
                }
                // Only the first successful reload creates the feature layer; later reloads return
                // a new TableSource without replacing it.
                if (this.GisTableData.FeatureLayer == null)
                {
                    this.GisTableData.FeatureLayer = new FeatureLayer(dataShp, LayerName, false, null);
                }
                return new TableSource(dataShp);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// The base CloneTo copies the shared state first. Only SourceTableId is copied, so the
        /// setter and CreateFields do not run on the clone.
        /// </summary>
        public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
        {
            var newTable = new NorthEastLayerTable();
            this.CloneTo(newTable, ref slTableIdMapping);
            newTable.LayerName = this.LayerName;
            newTable.SourceTableId = this.SourceTableId;
            newTable.HasZentafenIdColumn = this.HasZentafenIdColumn;
            newTable.NorthFieldName = this.NorthFieldName;
            newTable.EasthFieldName = this.EasthFieldName;
            return newTable;
        }

        /// <summary>
        /// Returns null until a reload has created the layer.
        /// </summary>
        public IFeatureLayer GetLayer()
        {
            return GisTableData.FeatureLayer;
        }

        /// <summary>
        /// Works on a clone of the source's field properties, so the source table is left
        /// unchanged. Each geo-info field gets an external copy named by its alias and is hidden in
        /// the clone. A failed clone leaves the current properties in place.
        /// </summary>
        private void CreateFields()
        {
            var tableFieldProperties = this._sourceTable.TableFieldProperties.Clone() as TableFieldProperties;
            if (tableFieldProperties == null)
            {
                return;
            }

            foreach (var gisField in tableFieldProperties.ListGeoInfoFields(true))
            {
                var gf = gisField.Clone() as TableField;
                gf.Name = gf.Alias;
                tableFieldProperties.ExternalFields.Add(gf);
                gisField.IsVisible = false;
            }

            this.TableFieldProperties = tableFieldProperties;
        }
    }
}
