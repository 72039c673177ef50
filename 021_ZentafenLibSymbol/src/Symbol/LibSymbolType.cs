/*
 * Every symbol kind the library handles, numbered from 0 in declaration order, plus alias names
 * equal to their targets. ToString may return any of the equal names, and a switch can use only
 * one name per value. GraduatedColor and ColorBreaks are both GraduateColor, which is 11.
 * Inserting a member shifts every value after it.
 */
using Zentafen.Common.Utils;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

public enum LibSymbolType
{
    SimpleMarkerSymbol = 0,
    CharacterMarkerSymbol,
    SimpleLineSymbol,
    SimpleFillSymbol,
    PictureFillSymbol,
    PictureMarkerSymbol,
    UniqueValue,
    MultiLayerMarkerSymbol,
    MultiLayerLineSymbol,
    MarkerLineSymbol,
    ClassBreaksSymbol,
    GraduateColor,
    GraduateSymbol,
    RulesSymbol,
    LinePatternFillSymbol,
    // Other names callers use for the kinds above.
    Marker = SimpleMarkerSymbol, Character = CharacterMarkerSymbol, Line = SimpleLineSymbol, Simple = SimpleFillSymbol,
    GraduatedColor = GraduateColor, ColorBreaks = GraduateColor, GraduateBreaks = GraduateSymbol
}
