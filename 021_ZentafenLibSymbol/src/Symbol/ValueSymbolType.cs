/*
 * Two value kinds: a single value or a value range.
 */
namespace Zentafen.LibSymbol.Symbol;

public enum ValueSymbolType
{
    SingleValue,
    ValueRange,
}
