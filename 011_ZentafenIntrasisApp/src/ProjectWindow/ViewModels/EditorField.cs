/*
 * Describes one table field for attribute editing: its name, its alias and the edit type derived
 * from the field's data type. The edit type is fixed at construction, so creating an EditorField
 * for an unsupported data type throws.
 */
using System;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class EditorField
{
    public EditorField(ITableField tableField)
    {
        Name = tableField.Name;
        Alias = tableField.Alias;
        FieldType = GetFieldType(tableField);
    }
    
    public string Name { get; }
    public string Alias { get; }
    public GISAttributeEditorViewModel.AttributeEditFieldType FieldType { get; }
    
    private static GISAttributeEditorViewModel.AttributeEditFieldType GetFieldType(ITableField tableField)
    {
        // Single and Double both map to Double, Short maps to Short and Int maps to Integer. Any
        // other data type throws a NotSupportedException that names it.
        return tableField.DataType switch
        {
            TableFieldDataType.Geometry => GISAttributeEditorViewModel.AttributeEditFieldType.Geometry,
            TableFieldDataType.Short => GISAttributeEditorViewModel.AttributeEditFieldType.Short,
            TableFieldDataType.Int => GISAttributeEditorViewModel.AttributeEditFieldType.Integer,
            TableFieldDataType.Single => GISAttributeEditorViewModel.AttributeEditFieldType.Double,
            TableFieldDataType.Double => GISAttributeEditorViewModel.AttributeEditFieldType.Double,
            TableFieldDataType.String => GISAttributeEditorViewModel.AttributeEditFieldType.String,
            TableFieldDataType.DateTime => GISAttributeEditorViewModel.AttributeEditFieldType.Date,
            _ => throw new NotSupportedException($"GetFieldType() does not support DataType: {tableField.DataType}")
        };
    }
}
