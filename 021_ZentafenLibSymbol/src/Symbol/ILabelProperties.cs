/*
 * Label settings for a layer. The text comes from FieldName, Expression and an IsExpression flag,
 * and the rest covers font, color, size, halo, frame, scale range and collision avoidance. Clone
 * and Equals let callers copy and compare settings. LabelTransparency is read-only, while
 * FrameTransparency can be set. Colors are held as uint values.
 */
using System.ComponentModel;
using MapWinGIS;

namespace Zentafen.LibSymbol.Symbol;

public interface ILabelProperties
{
    bool Display { get; set; }
    string Description { get; set; }
    string Expression { get; set; }
    string FieldName { get; set; }
    bool IsExpression { get; set; }
    string RotationField { get; set; }
    string SizeField { get; set; }
    System.Drawing.Font LabelFont { get; set; }
    uint LabelColor { get; set; }
    int LabelSize { get; set; }
    bool AvoidCollisions { get; set; }
    float LabelTransparency { get; }
    string Title { get; set; }
    bool HaloVisible { get; set; }
    uint HaloColor { get; set; }
    int HaloSize { get; set; }
    bool FrameVisible { get; set; }
    uint FrameBgColor { get; set; }
    uint FrameOutlineColor { get; set; }
    int FrameOutlineWidth { get; set; }
    tkDashStyle FrameOutlineStyle { get; set; }
    float FrameTransparency { get; set; }
    int FramePaddingX { get; set; }
    int FramePaddingY { get; set; }
    double MinScale { get; set; }
    double MaxScale { get; set; }
    bool Converted { get; set; }

    ILabelProperties Clone();

    bool Equals(ILabelProperties labelProperties);
}
