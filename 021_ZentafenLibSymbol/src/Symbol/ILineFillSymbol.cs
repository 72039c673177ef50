/*
 * Line-based fill settings: color, line symbol, angle, separation and offset; not an ISymbol.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface ILineFillSymbol
{
    SymbolColor Color { get; set; }
    ILineSymbol LineSymbol { get; set; }
    double Angle { get; set; }
    double Separation { get; set; }
    double Offset { get; set; }
}
