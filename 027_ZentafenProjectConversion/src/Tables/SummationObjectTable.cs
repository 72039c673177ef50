/*
 * Describes the relation table linking summed objects to positions. InitFields builds the external
 * column list from the Source's SummationData, and SetupFields later resets data types by column
 * name. SummationData is read through Source and is null when Source is null, so both methods need
 * Source set first. Per-object summation gets relation id, class and subclass columns;
 * per-coordinate summation gets E_den, N_den and position id, class and subclass columns. Both
 * layouts end with Easting and Northing.
 */
using System.Xml.Serialization;
using System.Data.Common;
using Zentafen.Db.Common;
using Zentafen.Common;
using Zentafen.Translations;

namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// The table that will end up as a GeoObject->X  relation in Zentafen
/// </summary>
[XmlRoot(Namespace = "http://www.heritage-records.example/Zentafen")]
[Serializable]
public class SummationObjectTable : ZentafenGISTable
{
    [XmlIgnore]
    public SummationData SummationData => Source?.SummationData;

    #region Private Initializers

    private void InitFields()
    {
        // This relation table has no Zentafen id column of its own.
        HasZentafenIdColumn = false;
        // Each summation type adds its own identifying columns here; the shared coordinate pair
        // follows after the branch.
        if (SummationData.SummationType != SummationType.PerCoordinate)
        {
            ExternalFields.Add(new TableField(Strings.Rel_object_Id, true, TableFieldDataType.Int, Strings.Rel_object_Id, 32));
            ExternalFields.Add(new TableField(Strings.Rel_Class, true, TableFieldDataType.String, Strings.Rel_Class, 50));
            ExternalFields.Add(new TableField(Strings.Rel_Subclass, true, TableFieldDataType.String, Strings.Rel_Subclass, 50));
        }
        else
        {
            ExternalFields.Add(new TableField(Strings.E_den, true, TableFieldDataType.Double, Strings.E_den, 18));
            ExternalFields.Add(new TableField(Strings.N_den, true, TableFieldDataType.Double, Strings.N_den, 18));
            ExternalFields.Add(new TableField(Strings.Pos_Id, true, TableFieldDataType.Int, Strings.Pos_Id, 32));
            ExternalFields.Add(new TableField(Strings.Pos_class, true, TableFieldDataType.String, Strings.Pos_class, 50));
            ExternalFields.Add(new TableField(Strings.Pos_subclass, true, TableFieldDataType.String, Strings.Pos_subclass, 50));
        }
        // Easting and Northing are added for both summation types, as Double with width 18.
        ExternalFields.Add(new TableField(Strings.Easting, true, TableFieldDataType.Double, Strings.Easting, 18));
        ExternalFields.Add(new TableField(Strings.Northing, true, TableFieldDataType.Double, Strings.Northing, 18));
    }
    #endregion

    /// <summary>
    /// One chain covers the names of both summation types and gives each the same type InitFields
    /// gave it. Names that match nothing keep their type.
    /// </summary>
    private void SetupFields()
    {
        foreach (var field in ExternalFields)
        {

            if (field.Name == Strings.Rel_object_Id)      
            {
                field.DataType = TableFieldDataType.Int;       //FilterSetting
            }
            else if (field.Name == Strings.Rel_Class)      
            {
                field.DataType = TableFieldDataType.String;      //FilterSetting
            }
            else if (field.Name == Strings.Rel_Subclass)      
            {
                field.DataType = TableFieldDataType.String;     
            }
            else if (field.Name == Strings.E_den)      
            {
                field.DataType = TableFieldDataType.Double;     
            }
            else if (field.Name == Strings.N_den)      
            {
                field.DataType = TableFieldDataType.Double;      
            }
            else if (field.Name == Strings.Pos_Id)      
            {
                field.DataType = TableFieldDataType.Int;      
            }
            else if (field.Name == Strings.Pos_class)      
            {
                field.DataType = TableFieldDataType.String;  
            }
            else if (field.Name == Strings.Pos_subclass)      
            {
                field.DataType = TableFieldDataType.String;     
            }
            else if (field.Name == Strings.Easting)      
            {
                field.DataType = TableFieldDataType.Double;     
            }
            else if (field.Name == Strings.Northing)      
            {
                field.DataType = TableFieldDataType.Double;      
            }

        }
    }

    public SummationObjectTable()
    {
        //Needed for XML serialization
    }
}
