namespace Zentafen.LibSymbol.Utils;

/// <summary>
/// Has the same members as SymbolContext but is a distinct type.
/// </summary>
public enum SymbolContext2
{
    ContentTreeItemPreview,
    UniqueValueList,
    SymbolPreview,
}
