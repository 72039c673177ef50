/*
 * Base marker contract: settable color and size, read-only angle and rotation expression, and a
 * typed Clone.
 */
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol;

public interface IMarkerSymbol : ISymbol
{
    SymbolColor Color { get; set; }
    float Size { get; set; }
    float Angle { get; }
    string RotationExpression { get; }

    IMarkerSymbol Clone();
}
