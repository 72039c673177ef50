/*
 * Marker settings: size, color, angle, font name, a nullable character index and Unicode value,
 * and X/Y offsets.
 */
using System.Drawing;
using Zentafen.Db.Common;
using MapWinGIS;

namespace Zentafen.LibSymbol.Symbol;

public interface ICharacterMarkerSymbol : ISingleSymbol
{
    float Size { get; set; }
    SymbolColor Color { get; set; }
    float Angle { get; set; }
    string Font { get; set; }
    int? CharacterIndex { get; set; }
    int? UnicodeValue { get; set; }
    double XOffset { get; set; }
    double YOffset { get; set; }
}
