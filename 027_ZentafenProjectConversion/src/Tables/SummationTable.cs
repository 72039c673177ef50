/*
 * Defines a summation result table whose columns come from the SummationData of its GIS source.
 * InitFields builds the column list in one of two layouts: one for per-coordinate summation and
 * one for every other summation type. In both, sum columns are generated from the numerical
 * attributes. SetupFields walks the existing columns and reassigns each data type from the column
 * name, which is needed because TableField does not write DataType to XML.
 */
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.Translations;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables
{
    [Serializable]
    [XmlRoot(Namespace = "http://schemas.example/Intrasis")]

    public class SummationTable : ZentafenGISTable
    {
        public string Description { get; set; }

        /// <summary>
        /// Returns null when Source is null. InitFields reads members of this value without a
        /// check, so Source and its SummationData must be set before InitFields runs.
        /// </summary>
        [XmlIgnore]
        public SummationData SummationData
        { get { return Source?.SummationData; } }

        /// <summary>
        /// Null keeps every value of the filter attribute when sum columns are generated per value;
        /// any other string keeps only the value equal to it.
        /// </summary>
        public string FilterAttributeValue
        { get; set; }

        private void InitFields()
        {
            HasZentafenIdColumn = false;
            // StaticFields is emptied here, while ExternalFields is only appended to below and is
            // not cleared.
            StaticFields.Clear();
            // Every summation type except PerCoordinate gets the relation-based layout, which
            // starts with the relation id, class and subclass columns.
            if (SummationData.SummationType != SummationType.PerCoordinate)
            {
                ExternalFields.Add(new TableField(Strings.Rel_Id, true, TableFieldDataType.Int, Strings.Rel_Id, 32));
                ExternalFields.Add(new TableField(Strings.Rel_Class, true, TableFieldDataType.String, Strings.Rel_Class, 50));
                ExternalFields.Add(new TableField(Strings.Rel_Subclass, true, TableFieldDataType.String, Strings.Rel_Subclass, 50));
                ExternalFields.Add(new TableField(Strings.GeoObjId, true, TableFieldDataType.Int, Strings.GeoObjId, 16));
                ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 32));
                ExternalFields.Add(new TableField(Strings.Class, true, TableFieldDataType.String, Strings.Class, 50));
                // In this layout the Subclass column is added only when the summation has a
                // subclass; the per-coordinate layout adds it unconditionally.
                if (SummationData.SubClass != null)
                    ExternalFields.Add(new TableField(Strings.Subclass, true, TableFieldDataType.String, Strings.Subclass, 50));
                ExternalFields.Add(new TableField(Strings.Summation_for, true, TableFieldDataType.String, Strings.Summation_for, 60));
                // Unless values are split into several fields, one Double column of length 18 is
                // added per numerical attribute, named through Sum_0 and sorted by MetaId. With
                // SeveralFields, the outer loop runs over filter attribute values and the inner
                // loop over attributes, giving length-60 columns named through Sum_0_of_1. For
                // example, values A and B with attributes of MetaId 1 and 2 yield four columns in
                // the order 1-A, 2-A, 1-B, 2-B, or only two when FilterAttributeValue is B.
                if (SummationData.ValueHandling != ValueHandlingType.SeveralFields)
                {

                    foreach (var f in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => string.Format(Strings.Sum_0, numAttr.Name)))
                        ExternalFields.Add(new TableField(f, true, TableFieldDataType.Double, f, 18));
                }
                else
                    foreach (var attributeValue in SummationData.FilterAttribute.Values.Where(aValue => (FilterAttributeValue == null) || (FilterAttributeValue == aValue)))
                        foreach (var f in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => string.Format(Strings.Sum_0_of_1, numAttr.Name, attributeValue)))
                            ExternalFields.Add(new TableField(f, true, TableFieldDataType.Double, f, 60));
                // The geo object column is added after all sum columns.
                ExternalFields.Add(new TableField(Strings.Geo_object, true, TableFieldDataType.String, Strings.Geo_object, 10));
            }
            else
            {
                // The per-coordinate layout adds class, subclass and summation columns, then the
                // sums built the same way as above, then the counts and the easting and northing
                // coordinates.
                ExternalFields.Add(new TableField(Strings.Class, true, TableFieldDataType.String, Strings.Class, 50));
                ExternalFields.Add(new TableField(Strings.Subclass, true, TableFieldDataType.String, Strings.Subclass, 50));
                ExternalFields.Add(new TableField(Strings.Summation_for, true, TableFieldDataType.String, Strings.Summation_for, 60));
                if (SummationData.ValueHandling != ValueHandlingType.SeveralFields)
                {

                    foreach (var f in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => String.Format(Strings.Sum_0, numAttr.Name)))
                        ExternalFields.Add(new TableField(f, true, TableFieldDataType.Double, f, 18));
                }
                else
                    foreach (var attributeValue in SummationData.FilterAttribute.Values.Where(aValue => (FilterAttributeValue == null) || (FilterAttributeValue == aValue)))
                        foreach (var f in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => String.Format(Strings.Sum_0_of_1, numAttr.Name, attributeValue)))
                            ExternalFields.Add(new TableField(f, true, TableFieldDataType.Double, f, 60));
                // Count has length 16 here, against 32 in the relation-based layout.
                ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 16));
                ExternalFields.Add(new TableField(Strings.Count_GeoObj, true, TableFieldDataType.Int, Strings.Count_GeoObj, 16));
                ExternalFields.Add(new TableField(Strings.Easting, true, TableFieldDataType.Double, Strings.Easting, 18));
                ExternalFields.Add(new TableField(Strings.Northing, true, TableFieldDataType.Double, Strings.Northing, 18));
            }
        }

        /// <summary>
        /// Reassigns DataType for the fields already in ExternalFields by matching exact names in
        /// an if-else chain where the first match wins. A field whose name matches nothing keeps
        /// its current type, and Length is not touched. Source.SummationData is read directly, so a
        /// null Source throws here.
        /// </summary>
        private void SetupFields()
        {
            if (Source.SummationData.SummationType != SummationType.PerCoordinate)
            {
                foreach (TableField f in ExternalFields)
                {
                    // Sum columns are recognised by prefix: Sum_0 formatted with an empty name
                    // gives the text that every Sum_0 name starts with, which works as a prefix
                    // only when the placeholder ends the template.
                    if (f.Name == Strings.Rel_Id)
                        f.DataType = TableFieldDataType.Int;
                    else if (f.Name == Strings.Rel_Class)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name == Strings.Rel_Subclass)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name == Strings.GeoObjId)
                        f.DataType = TableFieldDataType.Int;
                    else if (f.Name == Strings.Count)
                        f.DataType = TableFieldDataType.Int;
                    else if (f.Name == Strings.Class)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name == Strings.Subclass)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name == Strings.Summation_for)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name.StartsWith(String.Format(Strings.Sum_0, "")))
                        f.DataType = TableFieldDataType.Double;
                    else if (f.Name == Strings.Geo_object)
                        f.DataType = TableFieldDataType.String;
                }
            }
            else
            {
                // Applies the same reassignment to the per-coordinate columns, with Count_GeoObj,
                // Easting and Northing in place of the relation and geo object columns.
                foreach (TableField f in ExternalFields)
                {
                    if (f.Name == Strings.Class)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name == Strings.Subclass)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name == Strings.Summation_for)
                        f.DataType = TableFieldDataType.String;
                    else if (f.Name.StartsWith(String.Format(Strings.Sum_0, "")))
                        f.DataType = TableFieldDataType.Double;
                    else if (f.Name == Strings.Count)
                        f.DataType = TableFieldDataType.Int;
                    else if (f.Name == Strings.Count_GeoObj)
                        f.DataType = TableFieldDataType.Int;
                    else if (f.Name == Strings.Easting)
                        f.DataType = TableFieldDataType.Double;
                    else if (f.Name == Strings.Northing)
                        f.DataType = TableFieldDataType.Double;
                }
            }
        }
    }
}
