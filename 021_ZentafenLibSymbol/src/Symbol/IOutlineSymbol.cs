/*
 * Border width and color, which AsLineSymbol turns into a line symbol.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface IOutlineSymbol
{
    float BorderWidth { get; set; }
    SymbolColor BorderColor { get; set; }
    ILineSymbol AsLineSymbol();
}
