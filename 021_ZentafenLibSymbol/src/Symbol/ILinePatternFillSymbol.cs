/*
 * Fill symbol that adds a line symbol and a distance, both read-only.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface ILinePatternFillSymbol : IFillSymbol
{
    double Distance { get; }
    ILineSymbol LineSymbol { get; }
}
