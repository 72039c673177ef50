/*
 * Fill symbol with a FillSymbolStyle, a border width and color, and a border line symbol. Color,
 * SymbolType and Clone are redeclared here.
 */
using System.Drawing;
using System.Text.Json.Serialization;
using Zentafen.Db.Common;
using MapWinGIS;

namespace Zentafen.LibSymbol.Symbol;

public interface ISimpleFillSymbol : IFillSymbol
{
    LibSymbolType SymbolType { get; }
    new SymbolColor Color { get; }
    FillSymbolStyle FillStyle { get; }
    float BorderWidth { get; }
    SymbolColor BorderColor { get; }
    ILineSymbol BorderLineSymbol { get; }

    ISimpleFillSymbol Clone();
}
