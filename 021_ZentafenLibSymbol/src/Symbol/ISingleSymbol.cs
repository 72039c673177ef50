/*
 * Adds a settable SymbolColor to ISymbol for single-symbol kinds.
 */
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol;

public interface ISingleSymbol : ISymbol
{
    new SymbolColor Color { get; set; }
}
