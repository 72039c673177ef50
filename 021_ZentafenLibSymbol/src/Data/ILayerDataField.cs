/*
 * Read-only description of one layer attribute field, with alias and type.
 */
using MapWinGIS;

namespace Zentafen.LibSymbol.Data;

public interface ILayerDataField
{
    string Name { get; }
    string AliasName { get; }
    FieldType FieldType { get; }
    string DataType { get; }
}
