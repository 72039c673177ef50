/*
 * Symbol keyed on the values of one field. Its ValueSymbol entries sit in an ObservableCollection,
 * so bound views see additions and removals, and it also holds a default symbol, a default label
 * and a color scheme name.
 */
using System.Collections.ObjectModel;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

public interface IUniqueValueSymbol : ISymbol
{
    LibSymbolType SymbolType { get; }
    GeoObjectType GeoObjectType { get; }
    string Field { get; }
    ObservableCollection<ValueSymbol> ValueStyles { get; }
    int ValueCount { get; }
    int FieldCount { get; }
    ISymbol DefaultSymbol { get; }
    string DefaultLabel { get; }
    string ColorScheme { get; }
}
