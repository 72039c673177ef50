/*
 * Builds a map layer from summation results. The constructor records the geometry type and filter
 * value, loads the summation entities and fills the external field list. ReloadSource turns the
 * summation rows into an in-memory shapefile. It copies row values into fields whose names match
 * row keys and computes the remaining known fields from each geometry. It then creates the feature
 * layer, or restyles it, with a class-breaks symbol. ClassBreakSymbolField and
 * FilterAttributeValue shape both the columns and the symbology, and FromRefreshLayer is a
 * one-shot flag that each reload clears.
 */
using MapWinGIS;
using NetTopologySuite.Geometries;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Geometry;
using GeometryConverter = Zentafen.Geometry.GeometryConverter;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Zentafen.Project.Tables;

/// <summary>
/// The Summation layer
/// </summary>
[Serializable]
[XmlRoot(Namespace = ProjectConsts.ProjectNameSpace)]
[XmlInclude(typeof(ZentafenDataTable))]
[DataContract(Name = nameof(SummationLayerTable), Namespace = ProjectConsts.ProjectNameSpace)]
[KnownType(typeof(ZentafenDataTable))]
public class SummationLayerTable : ZentafenDataTable
{
    /// <summary>
    /// Parameterless constructor, needed for XML serialization and used by Clone, which fills the
    /// settings after construction.
    /// </summary>
    public SummationLayerTable()
    {
    }

   /// <summary>
   /// GeoObjectType and FilterAttributeValue are set before InitFields because InitFields reads
   /// FilterAttributeValue to pick which filter values get sum columns. The entities are loaded
   /// before the fields are built from the summation data's attributes.
   /// </summary>
   public SummationLayerTable(IDynamicFactory dynamicFactory, IDbSession dbSession, SummationData summationData,
      WpfMapControl mapControl, SummationLayerTableType typeToCreate, string layerName)
      : base(dynamicFactory, dbSession, layerName, new GisSource(summationData, dbSession, typeToCreate.GeoObjectType),
            IntrasisObjectTableType.Summation)
    {
        GeoObjectType = typeToCreate.GeoObjectType;
        FilterAttributeValue = typeToCreate.AttributeValue;

        LayerName = layerName;

        summationData.LoadEntities(dbSession);

        InitFields(TableFieldProperties, dbSession, summationData);

        IsCreated = false;

        Initialize(dynamicFactory, dbSession);
    }

    /// <summary>
    /// Holds the shapefile from the last successful ReloadSource; it stays null until then, and a
    /// failed reload does not clear it.
    /// </summary>
    internal IShapefile? Shapefile { get; set; }

    /// <summary>
    /// Starts as NotSet, and ReloadSource returns null while it stays so.
    /// </summary>
    [XmlIgnore] private GeoObjectType geoObjectType = GeoObjectType.NotSet;

    [DataMember]
    public string LayerName { get; set; }



    /// <summary>
    /// Name of the field that drives the class-breaks symbol. InitFields sets it to the first sum
    /// column when it is null, and ReloadSource falls back to "Count" if it is still null.
    /// </summary>
    [DataMember]
    public string? ClassBreakSymbolField { get; set; }

    /// <summary>
    /// The getter always returns false and the setter discards its value, so the assignments in
    /// ReloadSource and Clone leave it false.
    /// </summary>
    public bool HasZentafenIdColumn
    {
        get { return false; }
        protected set { }
    }

    /// <summary>
    /// Null means every filter attribute value. Otherwise only that value gets sum columns in
    /// SeveralFields mode, and it is passed on to RefreshRowValues and GetRowValues.
    /// </summary>
    [DataMember]
    public string? FilterAttributeValue { get; set; }

    [DataMember]
    public GeoObjectType GeoObjectType
    {
        get { return geoObjectType; }
        set { geoObjectType = value; }
    }

    [XmlIgnore] public SortedList<GeoObjectType, HashSet<int>>? GeoObjClasses { get; private set; }

    /// <summary>
    /// When true, the next ReloadSource rebuilds the symbol even on an existing layer; the finally
    /// block clears it after every reload attempt, successful or not.
    /// </summary>
    [XmlIgnore] public bool FromRefreshLayer { get; set; } = false;

    /// <summary>
    /// Null until the first successful ReloadSource creates the feature layer.
    /// </summary>
    public IFeatureLayer? GetLayer()
    {
        return GisTableData.FeatureLayer;
    }

    /// <summary>
    /// Returns a TableSource wrapping a freshly built shapefile. It returns null when GeoObjectType
    /// is NotSet or when any step throws, because the outer catch logs the exception and swallows
    /// it.
    /// </summary>
    public override TableSource? ReloadSource(bool forceInMemory)
    {
        HasZentafenIdColumn = false;
        try
        {
            // Entities are loaded lazily, only when the summation data reports they are needed.
            if (Source.SummationData.LoadEntitiesNeeded)
            {
                Source.SummationData.LoadEntities(base.DbSession);
            }

            // Fields are built only when the list is empty; InitFields also returns early on its
            // own when fields exist.
            if (TableFieldProperties.ExternalFields.Count == 0)
            {
                InitFields(TableFieldProperties, base.DbSession, base.Source.SummationData);
            }

            if (GeoObjectType == GeoObjectType.NotSet)
            {
                return null;
            }


            // The values are refreshed before they are read. A null result throws, the outer catch
            // logs it, and the method returns null.
            Source.SummationData.RefreshRowValues(FilterAttributeValue);
            List<Dictionary<string, object>>? rowValues =
                Source.SummationData.GetRowValues(GeoObjectType, FilterAttributeValue);

            if (rowValues == null)
            {
                throw new ApplicationException($"Failed to refresh values for summationType: {Source.SummationData.SummationType}");
            }

            HasLayer = true;

            ShpfileType shpFileType = GeoObjectType.ToShpfileType(true, true);
            // The value stays -1 when there is no system object or when it has no coordinate
            // system attribute.
            int metaCoordinateSystem = -1;
            IObject? systemObject = this.DbSession.DbFacade.GetSystemObject();
            int? shpFileCoordinateSystem = systemObject?.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true);

            if (shpFileCoordinateSystem != null)
            {
                metaCoordinateSystem = shpFileCoordinateSystem.Value;
            }

            IShapefile res = MakeEmptyShapefile("SummationLayerTable_{0}", out var fieldNameToShpIdx, true, true,
                metaCoordinateSystem, shpFileType);

            // Finds the position of the "Shape" key in the first row. An empty row list makes
            // rowValues[0] throw, so the method returns null rather than an empty layer. A missing
            // "Shape" key leaves -1, and the indexing at 222 then throws outside the per-row try,
            // which also ends in null.
            int shapeValueIndex = -1;
            int valueIndexCounter = 0;
            foreach (var value in rowValues[0].Keys)
            {
                if (value == "Shape")
                {
                    shapeValueIndex = valueIndexCounter;
                    break;
                }

                valueIndexCounter++;
            }

            // The class-breaks symbol uses this field, defaulting to "Count" when no sum column
            // was chosen.
            string classBreakField = ClassBreakSymbolField ?? "Count";
            int maxShpFileIdx = fieldNameToShpIdx.Values.Max();

            // Mean-point coordinates and heights are rounded to 3 decimals, e.g. 6581234.56789
            // becomes 6581234.568; area and length are written unrounded.
            int roundDecimals = 3;
            // Each index is -1 when the shapefile has no such field, so the matching block in the
            // field loop never fires.
            int northIndex = -1;
            int eastindex = -1;
            int maxHeightIdx = -1;
            int minHeightIdx = -1;
            int areaindex = -1;
            int perimeterIndex = -1;
            int derivedFromIndex = -1;
            NetTopologySuite.Geometries.Point? meanPoint = null;
            SortedList<int, int>? slShpIdxToValueIdx = null;

            foreach (Dictionary<string, object> row in rowValues)
            {
                // Values are addressed by position, so every row must enumerate its keys in the
                // same order as the first row, from which the mapping is built.
                object[] objValues = row.Select(keyValue => keyValue.Value).ToArray();

                // Built once, from the first row. It maps a shapefile field index to the position
                // of the row value with the same name. For example, shapefile field "Count" at
                // index 2 and row key "Count" at position 1 give the entry 2→1.
                if (slShpIdxToValueIdx == null)
                {
                    slShpIdxToValueIdx = new SortedList<int, int>();
                    List<string> slValueIndex = row.Select(keyValue => keyValue.Key).ToList();

                    for (int idx = 0; idx < slValueIndex.Count; idx++)
                    {
                        if (fieldNameToShpIdx.ContainsKey(slValueIndex[idx]))
                        {
                            slShpIdxToValueIdx.Add(fieldNameToShpIdx[slValueIndex[idx]], idx);
                        }
                    }

                    // Shapefile fields with no matching row key are filled from the geometry. This
                    // loop records the indices of the known derived fields, and any other
                    // unmatched field is left unwritten.
                    var nonDefinedFields = fieldNameToShpIdx.Where(nv => !slShpIdxToValueIdx.ContainsKey(nv.Value));

                    foreach (var nonDefined in nonDefinedFields)
                    {
                        if (nonDefined.Key == TableFieldKeys.NCoordinate)
                        {
                            northIndex = nonDefined.Value;
                        }
                        else if (nonDefined.Key == TableFieldKeys.ECoordinate)
                        {
                            eastindex = nonDefined.Value;
                        }
                        else if (nonDefined.Key == TableFieldKeys.MaxHeight)
                        {
                            maxHeightIdx = nonDefined.Value;
                        }
                        else if (nonDefined.Key == TableFieldKeys.MinHeight)
                        {
                            minHeightIdx = nonDefined.Value;
                        }
                        else if (nonDefined.Key == TableFieldKeys.Area)
                        {
                            areaindex = nonDefined.Value;
                        }
                        else if (nonDefined.Key == TableFieldKeys.LengthPerimeter)
                        {
                            perimeterIndex = nonDefined.Value;
                        }
                        else if (nonDefined.Key == TableFieldKeys.GeoInfoDerivedFrom)
                        {
                            derivedFromIndex = nonDefined.Value;
                        }
                    }
                }

                // Rows whose geometry is null or empty are skipped, and no shape is added for
                // them.
                NetTopologySuite.Geometries.Geometry? geo = objValues[shapeValueIndex] as NetTopologySuite.Geometries.Geometry;

                if ((geo != null) && (!geo.IsEmpty))
                {
                    try
                    {
                        ShapeClass shape = new();

                        // An import failure is only logged; the shape is still added and its cells
                        // are still written.
                        if (!shape.ImportFromGeometry(geo, true, true))
                        {
                            Kernel32.DebugLog("Failed to import geometry to Shape!");
                        }

                        int addedShapeIdx = res.EditAddShape(shape);

                        // Each field either copies the mapped row value or, when unmapped,
                        // receives a value computed from the geometry.
                        for (int shpFileFieldIdx = 0; shpFileFieldIdx < res.NumFields; shpFileFieldIdx++)
                        {
                            if (slShpIdxToValueIdx.ContainsKey(shpFileFieldIdx))
                            {
                                int valueIdx = slShpIdxToValueIdx[shpFileFieldIdx];

                                res.EditCellValue(shpFileFieldIdx, addedShapeIdx, objValues[valueIdx]);
                            }
                            else
                            {
                                // The mean point is computed at most once per shape, and only if a
                                // northing or easting field exists.
                                if (meanPoint == null)
                                {
                                    meanPoint = ((northIndex != -1) || (eastindex != -1)) ? GeometryConverter.ToMeanPoint(geo) : null;
                                }

                                // Northing takes the mean point's Y and easting its X. An empty or
                                // missing mean point writes null.
                                if (northIndex == shpFileFieldIdx)
                                {
                                    if ((meanPoint != null) && !meanPoint.IsEmpty)
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx, Math.Round(meanPoint.Y, roundDecimals));
                                    }
                                    else
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx, null);
                                    }
                                }

                                if (eastindex == shpFileFieldIdx)
                                {
                                    if ((meanPoint != null) && !meanPoint.IsEmpty)
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx, Math.Round(meanPoint.X, roundDecimals));
                                    }
                                    else
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx, null);
                                    }
                                }

                                if (maxHeightIdx == shpFileFieldIdx)
                                {
                                    // Heights are written only for Z-aware geometry; otherwise the
                                    // cell is set to null.
                                    if (geo.IsZAware() == true)
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx,
                                           Math.Round(geo.GetMaxZ(), roundDecimals));
                                    }
                                    else
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx, null);
                                    }
                                }

                                if (minHeightIdx == shpFileFieldIdx)
                                {
                                    if (geo.IsZAware() == true)
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx,
                                           Math.Round(geo.GetMinZ(), roundDecimals));
                                    }
                                    else
                                    {
                                        res.EditCellValue(shpFileFieldIdx, addedShapeIdx, null);
                                    }
                                }

                                // Length and area come from NetTopologySuite in the geometry's
                                // units, so a polygon gets its perimeter and a line gets an area
                                // of 0.
                                if (perimeterIndex == shpFileFieldIdx)
                                {
                                    res.EditCellValue(shpFileFieldIdx, addedShapeIdx, geo.Length);
                                }

                                if (areaindex == shpFileFieldIdx)
                                {
                                    res.EditCellValue(shpFileFieldIdx, addedShapeIdx, geo.Area);
                                }

                                // The derived-from field is always written as null.
                                if (derivedFromIndex == shpFileFieldIdx)
                                {
                                    res.EditCellValue(shpFileFieldIdx, addedShapeIdx, null);
                                }
                            }
                        }

                        // Cleared so the next shape computes its own mean point.
                        meanPoint = null;
                    }
                    catch (Exception ex)
                    {
                        Kernel32.DebugLog(ex.ToString());
                    }
                }
            }

            bool isNew = false;

            // The first reload creates a visible, expanded layer; later reloads keep the existing
            // layer object.
            if (GisTableData.FeatureLayer == null)
            {
                GisTableData.FeatureLayer = new FeatureLayer(res, LayerName);
                ((FeatureLayer)GisTableData.FeatureLayer).SetVisible(true);
                GisTableData.FeatureLayer.Expanded = true;

                isNew = true;
            }

            // A width of 2 for polylines and 4 otherwise, used only by the fallback simple symbol.
            double symbolSize = GisTableData.FeatureLayer.GeoObjectType == GeoObjectType.Polyline ? 2.0 : 4.0;

            // The symbol is rebuilt only for a new layer, on an explicit refresh, or when
            // MapUtils.IsIntrasisLayerSymbol reports the layer's symbol; any other symbol on an
            // existing layer is kept.
            if (isNew || FromRefreshLayer || MapUtils.IsIntrasisLayerSymbol(GisTableData.FeatureLayer))
            {
                var layerDataSource = new LayerDataSource(res);
                // Builds quantile class breaks with 5 classes on classBreakField, from the new
                // shapefile's data.
                IClassBreaksSymbol? classBreaksSymbol= SymbolsUtils.MakeClassBreaksSymbol(
                  classBreakField, classBreakField, layerDataSource, ClassBreakMethod.Quantile, 5, 1, 0,
                  GeoObjectType);

                // If class breaks cannot be built, the fields are dumped for debugging and a plain
                // black symbol of the geometry type is used instead.
                if (classBreaksSymbol != null)
                {
                    GisTableData.FeatureLayer.Symbol = classBreaksSymbol;
                }
                else
                {
                    res.Table.DumpFieldsEx("Failed MakeClassBreaksSymbol()");
                    var symbol = SymbolsUtils.MakeSimpleSymbol(Zentafen.Geometry.MapWinGisGeomExtensions.ToGeoObjectType(res.ShapefileType), Colors.Black, 0,
                        (float)symbolSize, null, 0f);

                    GisTableData.FeatureLayer.Symbol = symbol;
                }
            }


            // The stored shapefile is replaced only here, after the layer and symbol steps have
            // succeeded.
            Shapefile = res;
            return new TableSource(Shapefile);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
        finally
        {
            // The flag is cleared whether the reload returned a source, returned null or failed.
            FromRefreshLayer = false;
        }
    }

    /// <summary>
    /// CloneTo copies the base state, then this class's settings are copied. Shapefile and
    /// FromRefreshLayer are not copied, so the clone has no shapefile until it is reloaded.
    /// </summary>
    public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
    {
        var res = new SummationLayerTable();
        CloneTo(res, ref slTableIdMapping);

        res.LayerName = LayerName;
        res.ClassBreakSymbolField = ClassBreakSymbolField;
        res.HasZentafenIdColumn = HasZentafenIdColumn;
        res.FilterAttributeValue = FilterAttributeValue;
        res.GeoObjectType = GeoObjectType;

        return res;
    }

    /// <summary>
    /// Resets each external field's data type by matching its alias and leaves sizes untouched.
    /// Aliases that match none of the cases keep their type, and the first matching case wins.
    /// </summary>
    public void SetupFields()
    {
        // Formats the sum template with an empty name, and any alias starting with that text is
        // typed as a double.
        string sum0Txt = string.Format(Strings.Sum_0, string.Empty);

        foreach (var tableField in TableFieldProperties.ExternalFields)
        {
            if (tableField.Alias == Strings.Rel_Id)
            {
                tableField.DataType = TableFieldDataType.Int;
            }
            else if (tableField.Alias == Strings.Rel_Class)
            {
                tableField.DataType = TableFieldDataType.String;
            }
            else if (tableField.Alias == Strings.Rel_Subclass)
            {
                tableField.DataType = TableFieldDataType.String;
            }
            else if (tableField.Alias == Strings.GeoObjId)
            {
                tableField.DataType = TableFieldDataType.Int;
            }
            else if (tableField.Alias == Strings.Count)
            {
                tableField.DataType = TableFieldDataType.Int;
            }
            else if (tableField.Alias == Strings.Class)
            {
                tableField.DataType = TableFieldDataType.String;
            }
            else if (tableField.Alias == Strings.Subclass)
            {
                tableField.DataType = TableFieldDataType.String;
            }
            else if (tableField.Alias == Strings.Summation_for)
            {
                tableField.DataType = TableFieldDataType.String;
            }
            else if (tableField.Alias == Strings.Count_GeoObj)
            {
                tableField.DataType = TableFieldDataType.Int;
            }
            else if (tableField.Alias == Strings.Easting)
            {
                tableField.DataType = TableFieldDataType.Double;
            }
            else if (tableField.Alias == Strings.Northing)
            {
                tableField.DataType = TableFieldDataType.Double;
            }
            else if (tableField.Alias.StartsWith(sum0Txt))
            {
                tableField.DataType = TableFieldDataType.Double;
            }
        }
    }

    /// <summary>
    /// Does nothing when external fields already exist, so repeated calls never duplicate columns.
    /// The layout depends on the summation type. Non-PerCoordinate gets relation id, class and
    /// subclass, GeoObjId, Count, Class, an optional Subclass, Summation_for and then the sum
    /// columns. PerCoordinate gets Class, Subclass, Summation_for, the sum columns, then Count,
    /// Count_GeoObj, Easting and Northing.
    /// </summary>
    private void InitFields(TableFieldProperties tableFieldProperties, IDbSession dbSession, SummationData summationData)
    {
        if (TableFieldProperties.ExternalFields.Count > 0)
        {
            return;
        }

        tableFieldProperties.BaseInitialization(dbSession);

        if (summationData.SummationType != SummationType.PerCoordinate)
        {
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Id, true, TableFieldDataType.Int, Strings.Rel_Id, 32));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Class, true, TableFieldDataType.String, Strings.Rel_Class, 50));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Subclass, true, TableFieldDataType.String, Strings.Rel_Subclass, 50));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.GeoObjId, true, TableFieldDataType.Int, Strings.GeoObjId,  32));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 32));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Class, true, TableFieldDataType.String, Strings.Class, 50));

            // Subclass is added here only when the summation data has a subclass, unlike the
            // PerCoordinate branch, which always adds it.
            if (summationData.SubClass != null)
            {
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Subclass, true, TableFieldDataType.String, Strings.Subclass, 50));
            }

            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Summation_for, true, TableFieldDataType.String, Strings.Summation_for, 60));

            // One sum column per numerical attribute, ordered by MetaId, with width 18. The first
            // one becomes ClassBreakSymbolField if none is set, and if there are no numerical
            // attributes the field stays null.
            if (summationData.ValueHandling != ValueHandlingType.SeveralFields)
            {
               foreach (string sumField in summationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId)
                  .Select(numAttr => string.Format(Strings.Sum_0, numAttr.Name)))
                {
                    TableFieldProperties.ExternalFields.Add(new TableField(sumField,
                        true, TableFieldDataType.Double, sumField, 18));

                    if (ClassBreakSymbolField == null)
                    {
                        ClassBreakSymbolField = sumField;
                    }
                }
            }
            else
            {
                // In SeveralFields mode there is one width-60 column per filter value and
                // attribute pair. For example, values {A, B} and two attributes with no filter
                // give four columns: A with each attribute, then B with each attribute. A set
                // filter keeps only the matching value.
                foreach (string attributeValue in summationData.FilterAttribute.Values.Where(aValue => (FilterAttributeValue == null) || (FilterAttributeValue == aValue)))
                {
                   foreach (string sumField in summationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId)
                           .Select(numAttr => string.Format(Strings.Sum_0_of_1, numAttr.Name, attributeValue)))
                   {
                       TableFieldProperties.ExternalFields.Add(new TableField(sumField,
                           true, TableFieldDataType.Double, sumField, 60));

                       if (ClassBreakSymbolField == null)
                       {
                           ClassBreakSymbolField = sumField;
                       }
                   }
                }
            }
        }
        else
        {
            // PerCoordinate rows carry no relation or object id columns and always include
            // Subclass.
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Class, true, TableFieldDataType.String, Strings.Class, 50));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Subclass, true, TableFieldDataType.String, Strings.Subclass, 50));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Summation_for, true, TableFieldDataType.String, Strings.Summation_for, 60));

            // Sum columns follow the same rules as the other branch: one per attribute, or one per
            // filter value and attribute pair in SeveralFields mode.
            if (summationData.ValueHandling != ValueHandlingType.SeveralFields)
            {
               foreach (string sumField in summationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId)
                   .Select(numAttr => string.Format(Strings.Sum_0, numAttr.Name)))
                {
                    TableFieldProperties.ExternalFields.Add(new TableField(sumField,
                        true, TableFieldDataType.Double, sumField, 18));

                    if (ClassBreakSymbolField == null)
                    {
                        ClassBreakSymbolField = sumField;
                    }

                }
            }
            else
            {
                foreach (string attributeValue in summationData.FilterAttribute.Values.Where(aValue => (FilterAttributeValue == null) || (FilterAttributeValue == aValue)))
                {
                   foreach (string sumField in summationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId)
                          .Select(numAttr => string.Format(Strings.Sum_0_of_1, numAttr.Name, attributeValue)))
                   {
                       TableFieldProperties.ExternalFields.Add(new TableField(sumField,
                         true, TableFieldDataType.Double, sumField, 60));

                       if (ClassBreakSymbolField == null)
                       {
                           ClassBreakSymbolField = sumField;
                       }
                   }
                }
            }

            // Count, Count_GeoObj and the coordinate columns come after the sum columns in this
            // layout, each with width 16.
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 16));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Count_GeoObj, true, TableFieldDataType.Int, Strings.Count_GeoObj, 16));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Easting, true, TableFieldDataType.Double, Strings.Easting, 16));
            TableFieldProperties.ExternalFields.Add(new TableField(Strings.Northing, true, TableFieldDataType.Double, Strings.Northing, 16));
        }
    }
}
