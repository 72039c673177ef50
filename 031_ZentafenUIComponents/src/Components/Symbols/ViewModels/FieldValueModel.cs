/*
 * Wraps one layer data field for field lists, keeping its name, display alias, type and its
 * ordinal position, which is later used to read the field's values by index.
 */
using Zentafen.LibSymbol.Data;
using Zentafen.UIBase;
using MapWinGIS;
using System.Diagnostics;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

[DebuggerDisplay("Name: {Name}  FieldType: {FieldType}  Index: {Index}")]
public class FieldValueModel : BaseViewModel
{
    public FieldValueModel(ILayerDataField field, int index)
    {
        Name = field.Name;
        // An empty or whitespace-only alias falls back to the field name.
        Alias = string.IsNullOrWhiteSpace(field.AliasName) ? field.Name : field.AliasName;
        FieldType = field.FieldType;
        Index = index;
    }

    public string Name { get; }
    public string Alias { get; }
    public int Index { get; }
    public FieldType FieldType { get; }
}
