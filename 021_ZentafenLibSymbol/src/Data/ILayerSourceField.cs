/*
 * Minimal field description: its name, display alias and MapWinGIS field type.
 */
using MapWinGIS;

namespace Zentafen.LibSymbol.Data;

public interface ILayerSourceField
{
    string Name { get; }
    string AliasName { get; }
    FieldType FieldType { get; }
}
