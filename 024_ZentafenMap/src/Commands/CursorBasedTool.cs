/*
 * Wraps a MapWinGIS cursor mode in a tool bound to a map control. The static factories are the
 * only way to create one, and they fix the mode for good, with shortcuts for pan, zoom in, zoom
 * out and measure.
 */
using MapWinGIS;

using Zentafen.Map.Map;

namespace Zentafen.Map.Commands;

public class CursorBasedTool : ToolBase
{
    /// <summary>
    /// Private, so callers go through GetTool or a named factory, and CursorMode stays read-only
    /// after construction.
    /// </summary>
    private CursorBasedTool(WpfMapControl map, tkCursorMode cursorMode) : base(map)
    {
        this.CursorMode = cursorMode;
    }

    public tkCursorMode CursorMode { get; }


    public static CursorBasedTool GetTool(WpfMapControl mapControl, tkCursorMode cursorMode)
    {
        return new CursorBasedTool(mapControl, cursorMode);
    }

    public static CursorBasedTool GetPanTool(WpfMapControl mapControl)
    {
        return new CursorBasedTool(mapControl, tkCursorMode.cmPan);
    }

    public static CursorBasedTool GetZoomInTool(WpfMapControl mapControl)
    {
        return new CursorBasedTool(mapControl, tkCursorMode.cmZoomIn);
    }

    public static CursorBasedTool GetZoomOutTool(WpfMapControl mapControl)
    {
        return new CursorBasedTool(mapControl, tkCursorMode.cmZoomOut);
    }

    public static CursorBasedTool GetMeasureTool(WpfMapControl mapControl)
    {
        return new CursorBasedTool(mapControl, tkCursorMode.cmMeasure);
    }
}
