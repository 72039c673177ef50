namespace Zentafen.LibSymbol.Utils;

/// <summary>
/// Where SymbolUtilsOff's previews are shown: SymbolContext's first members and the layer list.
/// </summary>
public enum SymbolContext2
{
    ContentTreeItemPreview,
    UniqueValueList,
    SymbolPreview,
    LayerListSymbol,
}
