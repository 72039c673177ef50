/*
 * Fill patterns; NotSet is -1, so Solid is 0 and DiagonalCross 7.
 */
namespace Zentafen.Db.Common;

public enum FillSymbolStyle {
    NotSet = -1,
    Solid,
    Hollow,
    Horizontal,
    Vertical,
    ForwardDiagonal,
    BackwardDiagonal,
    Cross,
    DiagonalCross
}
