/*
 * Symbol contexts; ItemList is an alias of UniqueValueList, and both equal 1.
 */
namespace Zentafen.LibSymbol.Utils;

public enum SymbolContext
{ 
    ContentTreeItemPreview, 
    UniqueValueList,
    ItemList = UniqueValueList,
    SymbolPreview,
    Marker,
}
