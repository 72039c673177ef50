/*
 * Marker with a PointSymbolStyle, size, color, angle, offsets and a border. BorderWidth is
 * nullable, so a marker can leave its border width unset, and Clone returns the simple marker
 * type.
 */
using System.Drawing;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

public interface ISimpleMarkerSymbol : ISingleSymbol
{
    PointSymbolStyle Style { get; set; }
    float Size { get; set; }
    SymbolColor Color { get; set; }
    float Angle { get; set; }
    double XOffset { get; set; }
    double YOffset { get; set; }
    double? BorderWidth { get; set; }
    SymbolColor BorderColor { get; set; }

    ISimpleMarkerSymbol Clone();
}
