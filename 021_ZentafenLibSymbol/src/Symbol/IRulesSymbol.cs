/*
 * Symbol that holds a list of concrete RuleSymbol entries.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface IRulesSymbol : ISymbol
{
    List<RuleSymbol> Rules { get; }
}
