/*
 * Describes a summation layer table. From a SummationData it builds the external fields: relation
 * columns, class and subclass, a summation label, one Double column per summed numerical
 * attribute, and count and coordinate columns for per-coordinate summation. Later it resets field
 * data types by name. InitFields appends to ExternalFields and records the first sum column as
 * ClassBreakSymbolField unless one is already set. SetupFields reads Source.SummationData, so
 * Source must hold it first.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.Common;
using Zentafen.Db.Common;
using Zentafen.Common;
using Zentafen.Translations;
using System.Linq;

namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// The table that will end up as a potential new GIS layer in Zentafen GIS
/// </summary>
[XmlRoot(Namespace = "http://www.heritage-records.example/Zentafen")]
[Serializable]
public sealed class SummationLayerTable : ZentafenGISLayerTable
{
    /// <summary>
    /// The value is serialized through the public GeoObjectType property; NotSet marks a table
    /// whose type has not been decided yet.
    /// </summary>
    [XmlIgnore]
    private GeoObjectType _geoObjectType = GeoObjectType.NotSet;

    public SummationLayerTable()
    {
        //Needed for XML serialization
    }

    #region properties
    public string LayerName { get; set; }
    
    public string ClassBreakSymbolField { get; set; }
    /// <summary>
    /// When set, InitFields creates sum columns for this one filter value only; when null, it
    /// creates them for every value of the filter attribute.
    /// </summary>
    public string FilterAttributeValue { get; set; }
    /// <summary>
    /// GeoObjectType is defained when first fill method makes access to summationData for the first time.
    /// </summary>
    public GeoObjectType GeoObjectType
    {
        get => _geoObjectType;
        set => _geoObjectType = value;
    }

    /// <summary>
    /// Dictionary containing all included classes and subclasses present in a certain table for use in the Classprefix.
    /// </summary>
    [XmlIgnore]
    public SortedList<GeoObjectType, HashSet<int>> GeoObjClasses { get; private set; }
    #endregion
    #region private methods

    /// <summary>
    /// Appends columns in a fixed order. Example: a summation that is not per-coordinate, with no
    /// subclass, ValueHandling other than SeveralFields, and attributes with MetaId 7 and 3 gives
    /// Rel_Id, Rel_Class, Rel_Subclass, GeoObjId, Count, Class, Summation_for, then the sum column
    /// for MetaId 3, then the one for MetaId 7.
    /// </summary>
    private void InitFields(SummationData summationData)
    {
        if (summationData.SummationType != Tables.SummationType.PerCoordinate)
        {
            ExternalFields.Add(new TableField(Strings.Rel_Id, true, TableFieldDataType.Int, Strings.Rel_Id, 32));
            ExternalFields.Add(new TableField(Strings.Rel_Class, true, TableFieldDataType.String, Strings.Rel_Class, 50));
            ExternalFields.Add(new TableField(Strings.Rel_Subclass, true, TableFieldDataType.String, Strings.Rel_Subclass, 50));
            ExternalFields.Add(new TableField(Strings.GeoObjId, true, TableFieldDataType.Int, Strings.GeoObjId, 32));
            ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 32));
        }
        ExternalFields.Add(new TableField(Strings.Class, true, TableFieldDataType.String, Strings.Class, 50));
        // Per-coordinate summation always gets a Subclass column; other types get one only when a
        // subclass is chosen.
        if (summationData.SummationType == Tables.SummationType.PerCoordinate || summationData.SubClass != null)
        {
            ExternalFields.Add(new TableField(Strings.Subclass, true, TableFieldDataType.String, Strings.Subclass, 50));
        }
        ExternalFields.Add(new TableField(Strings.Summation_for, true, TableFieldDataType.String, Strings.Summation_for, 60));

        //Define a column for each of the summation attributes
        if (summationData.ValueHandling != ValueHandlingType.SeveralFields)
        {
            // Sorting by MetaId makes the column order depend on the attribute ids, not on the
            // order in which attributes were selected.
            foreach (var sumAttrField in summationData.NumericalAttributes
                         .OrderBy(numAttr => numAttr.MetaId)
                         .Select(numAttr => string.Format(Strings.Sum_0, numAttr.Name)))
            {
                ExternalFields.Add(new TableField(sumAttrField, true, TableFieldDataType.Double, sumAttrField, 18));
                // ??= keeps any existing ClassBreakSymbolField, so only the first generated sum
                // column is assigned, and only when none was set.
                ClassBreakSymbolField ??= sumAttrField;
            }
        }
        else
        {
            // SeveralFields makes one column per filter value and attribute, with values outer and
            // attributes inner. Values A and B with attributes X and Y give X of A, Y of A, X of
            // B, Y of B. The width is 60 because the name includes the value.
            foreach (var attributeValue in summationData.FilterAttribute.Values.Where(aValue => FilterAttributeValue == null || FilterAttributeValue == aValue))
            {
                foreach (var sumAttrField in summationData.NumericalAttributes
                             .OrderBy(numAttr => numAttr.MetaId)
                             .Select(numAttr => string.Format(Strings.Sum_0_of_1, numAttr.Name, attributeValue)))
                {
                    ExternalFields.Add(new TableField(sumAttrField, true, TableFieldDataType.Double, sumAttrField, 60));
                    ClassBreakSymbolField ??= sumAttrField;
                }
            }
        }

        // Count comes at the end for per-coordinate summation; other types added it near the
        // start, so each layout has exactly one Count column.
        if (summationData.SummationType == Tables.SummationType.PerCoordinate)
        {
            ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 16));
            ExternalFields.Add(new TableField(Strings.Count_GeoObj, true, TableFieldDataType.Int, Strings.Count_GeoObj, 16));
            ExternalFields.Add(new TableField(Strings.Easting, true, TableFieldDataType.Int, Strings.Easting, 16));
            ExternalFields.Add(new TableField(Strings.Northing, true, TableFieldDataType.Int, Strings.Northing, 16));
        }
    }





    /// <summary>
    /// Matches field names against the localized name strings and sets each match's type. Fields
    /// that match nothing keep their current type. The branch is chosen by summation type, because
    /// the two field sets differ.
    /// </summary>
    private void SetupFields()
    {
        //External Fields of summation layer files will normally have default datatype Text,
        //so that can be ignored here. It is only time critical columns that need a different set.
        if (Source.SummationData.SummationType != Tables.SummationType.PerCoordinate)
        {
            foreach (var externaField in ExternalFields)
            {
                if (externaField.Name == Strings.Rel_Id)      
                {
                    externaField.DataType = TableFieldDataType.Int;       //FilterSetting
                }
                else if (externaField.Name == Strings.Rel_Class)      
                {
                    externaField.DataType = TableFieldDataType.String;      //FilterSetting
                }
                else if (externaField.Name == Strings.Rel_Subclass)      
                {
                    externaField.DataType = TableFieldDataType.String;     
                }
                else if (externaField.Name == Strings.GeoObjId)      
                {
                    externaField.DataType = TableFieldDataType.Int;      
                }
                else if (externaField.Name == Strings.Count)      
                {
                    externaField.DataType = TableFieldDataType.Int;     
                }
                else if (externaField.Name == Strings.Class)      
                {
                    externaField.DataType = TableFieldDataType.String;  
                }
                else if (externaField.Name == Strings.Subclass)      
                {
                    externaField.DataType = TableFieldDataType.String;     
                }
                else if (externaField.Name == Strings.Summation_for)      
                {
                    externaField.DataType = TableFieldDataType.String;     
                }
                else if (externaField.Name.StartsWith(string.Format(Strings.Sum_0, ""))) 
                {
                    // string.Format(Strings.Sum_0, "") gives the sum pattern with an empty
                    // attribute name, so StartsWith catches every single-attribute sum column
                    // whatever the attribute is called.
                    externaField.DataType = TableFieldDataType.Double;     

                }

            }
        }
        else
        {
            foreach (var externaField in ExternalFields)
            {
                if (externaField.Name == Strings.Class)      
                {
                    externaField.DataType = TableFieldDataType.String;     
                }
                else if (externaField.Name == Strings.Subclass)      
                {
                    externaField.DataType = TableFieldDataType.String;    
                }
                else if (externaField.Name == Strings.Summation_for)      
                {
                    externaField.DataType = TableFieldDataType.String;   
                }
                else if (externaField.Name.StartsWith(string.Format(Strings.Sum_0, ""))) 
                {
                    // Same prefix match for sum columns as in the per-object branch; it is checked
                    // before the Count names.
                    externaField.DataType = TableFieldDataType.Double;    

                }
                else if (externaField.Name == Strings.Count)      
                {
                    externaField.DataType = TableFieldDataType.Int;      
                }
                else if (externaField.Name == Strings.Count_GeoObj)      
                {
                    externaField.DataType = TableFieldDataType.Int;      
                }
                else if (externaField.Name == Strings.Easting)      
                {
                    externaField.DataType = TableFieldDataType.Double;      
                }
                else if (externaField.Name == Strings.Northing)      
                {
                    externaField.DataType = TableFieldDataType.Double;     
                }
            }
        }

    }






    #endregion
}
