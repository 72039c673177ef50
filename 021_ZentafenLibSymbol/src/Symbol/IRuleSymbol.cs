/*
 * One rule: a label, a filter string and a single symbol.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface IRuleSymbol : ISymbol
{
    string Label { get; }
    string Filter { get; }
    ISingleSymbol Symbol { get; }
}
