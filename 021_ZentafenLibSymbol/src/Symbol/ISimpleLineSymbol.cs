/*
 * Line symbol with a style, an offset and a value field. GetPolylineStyle takes a value string and
 * returns a concrete SimpleLineSymbol, and Clone returns the simple line type.
 */
using System.Drawing;
using Zentafen.Db.Common;
using MapWinGIS;

namespace Zentafen.LibSymbol.Symbol;

public interface ISimpleLineSymbol : ILineSymbol
{
    LibSymbolType SymbolType { get; }
    string ValueField { get; }
    double Width { get; set; }
    float Offset { get; }
    SymbolColor Color { get; set; }
    LineSymbolStyle LineStyle { get; }

    SimpleLineSymbol GetPolylineStyle(string value);

    ISimpleLineSymbol Clone();
}
