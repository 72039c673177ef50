/*
 * Base read-only contract for area fills: a fill color plus a border width and color.
 */
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol;

public interface IFillSymbol : ISymbol
{
    SymbolColor Color { get; }
    float BorderWidth { get; }
    SymbolColor BorderColor { get; }
}
