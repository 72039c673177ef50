/*
 * Sorts map tools into two sets with switch statements: sticky tools (zoom in and out, pan,
 * measure and the four shape-adding tools) and layout tools. Any other tool belongs to neither
 * set.
 */
namespace Zentafen.Map.Commands;

public static class MapToolExtensions
{
    /// <summary>
    /// Unlike IsLayoutTool, this has no this modifier, so it is called as a plain static method and
    /// not as an extension.
    /// </summary>
    public static bool IsStickyTool(MapTool mapTool)
    {
        switch (mapTool)
        {
            case MapTool.ZoomIn:
            case MapTool.ZoomOut:
            case MapTool.Pan:
            case MapTool.Measure:
            case MapTool.AddCircle:
            case MapTool.AddLine:
            case MapTool.AddPoint:
            case MapTool.AddPolygon:
                return true;
            default:
                return false;
        }
    }

    public static bool IsLayoutTool(this MapTool mapTool)
    {
        switch (mapTool)
        {
            case MapTool.ZoomLayout:
            case MapTool.PanLayout:
            case MapTool.SelectElementsLayout:
            case MapTool.InteractiveLegend:
            case MapTool.LayoutMeasure:
                return true;
            default:
                return false;
        }
    }
}
