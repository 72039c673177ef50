/*
 * Root symbol contract: key, edited flag, kind, geometry type and unique id, plus conversion to a
 * SymbolInfo list, cloning and equality.
 */
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

public interface ISymbol
{
    string Key { get; set; }
    bool Edited { get; set; }
    LibSymbolType SymbolType { get; }
    GeoObjectType GeoObjectType { get; }
    string UniqueId { get; }

    List<SymbolInfo> MakeSymbolInfos();
    ISymbol Clone();

    bool Equals(ISymbol symbol);
}
