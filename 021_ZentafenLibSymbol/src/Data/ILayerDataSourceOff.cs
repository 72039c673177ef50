/*
 * Index-based reading of a source's fields and column values, together with the LibSymbolType
 * suited to it. In LayerSourceOff, each Read method returns null when the field has the wrong
 * type.
 */
using Zentafen.LibSymbol.Symbol;
using MapWinGIS;

namespace Zentafen.LibSymbol.Data;

public interface ILayerDataSourceOff
{
    int FieldCount { get; }
    LibSymbolType SymbolType { get; }

    ILayerSourceField GetField(int index);
    string GetFieldName(int index);
    FieldType GetFieldType(int index);
    List<double> ReadAllDoubleValues(int index);
    List<int> ReadAllIntValues(int index);
    List<int> ReadUniqueIntValues(int index);
    List<double> ReadUniqueDoubleValues(int index);
    List<string> ReadUniqueStringValues(int index);
}
