/*
 * Polyline settings: a read-only color and a settable float width; not an ISymbol.
 */
using System.Drawing;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

public interface ISinglePolylineSymbol
{
    SymbolColor Color { get; }
    float Width { get; set; }
}
