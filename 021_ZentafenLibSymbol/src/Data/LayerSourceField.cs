/*
 * Immutable field description built from a name and a type. AliasName always equals Name, and
 * ToString returns Name.
 */
using MapWinGIS;

namespace Zentafen.LibSymbol.Data;

public class LayerSourceField : ILayerSourceField
{
    public LayerSourceField(string name, FieldType fieldType)
    {
        Name = name;
        AliasName = name;
        FieldType = fieldType;
    }

    public string Name { get; }
    public string AliasName { get; }
    public FieldType FieldType { get; }

    public override string ToString()
    {
        return Name;
    }
}
