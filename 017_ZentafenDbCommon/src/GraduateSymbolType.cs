/*
 * Two grading modes, by colour or by symbol, numbered 0 and 1.
 */
namespace Zentafen.Db.Common;

public enum GraduateSymbolType {
    GraduateColors,
    GraduateSymbols
}
