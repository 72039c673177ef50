/*
 * Line symbol with a settable color and width; Clone returns an ILineSymbol.
 */
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol;

public interface ILineSymbol : ISymbol
{
    SymbolColor Color { get; set; }
    double Width { get; set; }
    ILineSymbol Clone();
}
