/*
 * Three gray fill shades plus NotSet, each with a fixed numeric value.
 */
namespace Zentafen.LibSymbol.Symbol;

public enum GrayFillStyle
{
    NotSet = 0,
    LightGrayFill = 8,
    GrayFill = 9,
    DarkGrayFill = 10
}
