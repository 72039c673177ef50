/*
 * Contract for a layer's identity, geometry type and symbol type, and for index-based access to
 * its attribute fields and column values. FindField turns a field name into the index that the
 * other calls take. ReadUniqueStringValues also returns a haveNullValue flag and accepts an
 * optional maxRows limit.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using MapWinGIS;

namespace Zentafen.LibSymbol.Data;

public interface ILayerDataSource
{
    int Id { get; }
    string Name { get; }
    int FieldCount { get; }
    bool IsSceneLayer { get; }
    GeometryType GeometryType { get; }
    SymbolType SymbolType { get; }
    int FindField(string name);
    ILayerDataField GetField(int index);
    string GetFieldName(int index);
    FieldType GetFieldType(int index);
    List<double> ReadAllValues(int index);
    List<int> ReadAllIntValues(int index);
    List<double> ReadAllDoubleValues(int index);
    List<int> ReadUniqueIntValues(int index);
    List<double> ReadUniqueDoubleValues(int index);
    List<string> ReadUniqueStringValues(int index, out bool haveNullValue, int? maxRows = null);
}
