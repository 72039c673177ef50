/*
 * Looks up symbols by value or by label within one value field, and replaces the symbol for a
 * given value.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface IValueBasedSymbol
{
    ISymbol GetSymbol(string value);
    ISymbol GetFirstSymbol();
    string ValueField { get; }
    string AliasValueField { get; }
    ISymbol GetSymbolByLabel(string label);
    ISymbol GetSymbolByValue(string value);
    void ReplaceSymbol(string value, ISymbol singleStyle);
}
