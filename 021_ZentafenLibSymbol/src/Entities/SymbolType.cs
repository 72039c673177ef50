/*
 * Symbol kinds whose names match LibSymbolType members but whose numbers differ, so convert
 * between the two by name.
 */
namespace Zentafen.LibSymbol.Entities;

public enum SymbolType
{ 
    SimpleMarkerSymbol,
    SimpleLineSymbol,
    SimpleFillSymbol,
    CharacterMarkerSymbol,
    GraduateSymbol,
}
