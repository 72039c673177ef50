/*
 * Base for map tools that draw temporary graphics on a MapWinGIS AxMap hosted by a WpfMapControl.
 * Activate turns on mouse-down events and attaches a handler. That handler converts the pressed
 * pixel to map coordinates and logs the event only when the point falls inside the map bounds.
 * Deactivate detaches the handler, so each Activate needs a matching Deactivate to remove it
 * again. SetCursor keeps the control's recorded cursor type and the map's own cursor in step. The
 * Draw methods turn point lists or NetTopologySuite geometries into DrawPolygonEx, DrawLineEx and
 * DrawPointEx calls on a caller-supplied drawing layer handle, drawing each polyline as one
 * segment per consecutive point pair.
 */
using System.Drawing;
using System.Windows.Forms;
using AxMapWinGIS;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;
using MapWinGIS;

namespace Zentafen.Map.Commands;

public class ToolBase
{
    public ToolBase(WpfMapControl mapControl)
    {
        MapControl = mapControl;
    }

    /// <summary>
    /// The cursor and draw methods reach the map through this control without a null check, so it
    /// must be set before they run.
    /// </summary>
    protected WpfMapControl MapControl { get; set; }

    /// <summary>
    /// Evaluates to null when MapControl is null, because of the null-conditional access.
    /// </summary>
    protected AxMap Map => MapControl?.Map;

    public virtual void Activate()
    {
        // SendMouseDown has to be on for the AxMap to raise MouseDownEvent; otherwise the handler
        // attached next would not be called.
        MapControl.Map.SendMouseDown = true;
        MapControl.Map.MouseDownEvent += Map_MouseDownEvent;
    }

    public virtual void Deactivate()
    {
        MapControl.Map.MouseDownEvent -= Map_MouseDownEvent;
    }

    public void SetCursor(CursorType cursorType)
    {
        System.Windows.Forms.Cursor? cursor = null;
        var mapCursorType = tkCursor.crsrMapDefault;
        // The requested type is stored on the control before the switch, so it is recorded even
        // for Default, which leaves the map on crsrMapDefault.
        MapControl.MapCursor = cursorType;

        switch (cursorType)
        {
            case CursorType.Arrow:
                mapCursorType = tkCursor.crsrArrow;
                break;
            case CursorType.Cross:
                mapCursorType = tkCursor.crsrCross;
                break;
            case CursorType.IBeam:
                mapCursorType = tkCursor.crsrIBeam;
                break;
            case CursorType.EditTool:
                // These four cases load a cursor from a resource and leave mapCursorType at its
                // default; the non-null cursor then selects the user-defined branch below.
                cursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/EditTool.cur");
                break;
            case CursorType.Sketch:
                cursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/SketchCursor.cur");
                break;
            case CursorType.Square:
                cursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/SquareCursor.cur");
                break;
            case CursorType.Rotate:
                cursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/RotateCursor32.cur");
                break;
            case CursorType.Default:
                //Handled by default
                break;           
        }

        if (cursor != null)
        {
            // A loaded cursor is shown by switching the map to crsrUserDefined and handing it the
            // native cursor handle cast to int.
            MapControl.Map.MapCursor = tkCursor.crsrUserDefined;
            MapControl.Map.UDCursorHandle = (int)cursor.Handle;
        }
        else
        {
            MapControl.Map.MapCursor = mapCursorType;
            // Zeroing the handle drops any custom cursor left by an earlier call, so going from
            // Sketch to Arrow shows the built-in arrow.
            MapControl.Map.UDCursorHandle = 0;
        }
    }

    private void Map_MouseDownEvent(object? sender, _DMapEvents_MouseDownEvent e)
    {
        double projX = 0;
        double projY = 0;
        // PixelToProj fills projX and projY by reference with the map coordinates of the pressed
        // pixel.
        MapControl.Map.PixelToProj(e.x, e.y, ref projX, ref projY);
        // The coordinates are truncated toward zero before the bounds test, so 10.9 is tested as
        // 10 and -10.9 as -10.
        if (!MapControl.Map.Bounds.Contains((int)projX, (int)projY))
        {
            return;
        }

        Kernel32.DebugLog("Map_MouseDownEvent()");
    }

    public void DrawPolygon(
        int layerHandle,
        NetTopologySuite.Geometries.Polygon polygon,
        uint? fillColor,
        uint? lineColor = null,
        int? lineWidth = null,
        byte alpha = 128)
    {
        // A null fillColor skips the fill, leaving only the outline if one is requested.
        if (fillColor != null)
        {
            // The arrays are typed as object because DrawPolygonEx takes its coordinate arrays by
            // reference as COM variants, and a ref argument needs a variable of exactly that type.
            object xPoints = polygon.Coordinates.Select(cr => cr.X).ToArray();
            object yPoints = polygon.Coordinates.Select(cr => cr.Y).ToArray();

            Map.DrawPolygonEx(layerHandle, ref xPoints, ref yPoints, polygon.Coordinates.Length, fillColor.Value, true, alpha);
        }

        // The lifted comparison is false when lineWidth is null, so an outline needs both a color
        // and a width above zero.
        if (lineColor != null && lineWidth > 0)
        {
            // For a polygon with one closed ring, Coordinates repeat the first point at the end,
            // so a square's five coordinates give four segments that close the outline.
            for (int i = 0; i < polygon.Coordinates.Length - 1; i++)
            {
                var point1 = polygon.Coordinates[i];
                var point2 = polygon.Coordinates[i + 1];

                Map.DrawLineEx(layerHandle, point1.X, point1.Y, point2.X, point2.Y, lineWidth.Value, lineColor.Value);
            }
        }
    }

    public void DrawPolygon(
        int layerHandle,
        List<MapWinGIS.Point> points,
        uint fillColor,
        uint? lineColor = null,
        int? lineWidth = null,
        byte fillAlpha = 128)
    {
        // Unlike the geometry overload, this one always draws the fill, with fillAlpha as its
        // opacity out of 255 (128 is about half).
        object xPoints = points.Select(pt => pt.x).ToArray();
        object yPoints = points.Select(pt => pt.y).ToArray();

        Map.DrawPolygonEx(layerHandle, ref xPoints, ref yPoints, points.Count, fillColor, true, fillAlpha);

        if (lineColor != null && lineWidth > 0)
        {
            // Segments join consecutive points only, so the outline closes only when the last
            // point repeats the first; three distinct points give two edges.
            for (int i = 0; i < points.Count - 1; i++)
            {
                var point1 = points[i];
                var point2 = points[i + 1];

                Map.DrawLineEx(layerHandle, point1.x, point1.y, point2.x, point2.y, lineWidth.Value, lineColor.Value);
            }
        }
    }

    public void DrawLineString(
        int layerHandle,
        NetTopologySuite.Geometries.LineString lineString,
        uint lineColor,
        int pixelWidth)
    {
        // Forwards the line's coordinate array to the DrawLine overload below.
        DrawLine(layerHandle, lineString.Coordinates, lineColor, pixelWidth);
    }

    public void DrawLine(
        int layerHandle,
        NetTopologySuite.Geometries.Coordinate[] coordinates,
        uint lineColor,
        int pixelWidth)
    {
        // One segment per consecutive pair: n coordinates give n-1 segments, and fewer than two
        // draw nothing.
        for (int i = 0; i < coordinates.Length - 1; i++)
        {
            var point1 = coordinates[i];
            var point2 = coordinates[i + 1];

            Map.DrawLineEx(layerHandle, point1.X, point1.Y, point2.X, point2.Y, pixelWidth, lineColor);
        }
    }

    public void DrawLine(
        int layerHandle,
        List<Zentafen.Map.Entities.PointD> points,
        uint lineColor,
        int pixelWidth)
    {
        for (int i = 0; i < points.Count - 1; i++)
        {
            var point1 = points[i];
            var point2 = points[i + 1];

            Map.DrawLineEx(layerHandle, point1.X, point1.Y, point2.X, point2.Y, pixelWidth, lineColor);
        }
    }

    /// <summary>
    /// Drawing a line by mouse
    /// </summary>
    /// <param name="layerHandle"></param>
    /// <param name="points">Points of line</param>
    /// <param name="lastX">Last position from the cursor</param>
    /// <param name="lastY">Last position from the cursor</param>
    /// <param name="lineColor"></param>
    /// <param name="pixelWidth"></param>
    public void DrawLine(
        int layerHandle,
        List<MapWinGIS.Point> points,
        double? lastX,
        double? lastY,
        uint lineColor,
        int pixelWidth)
    {
        // The fixed segments between the clicked points are drawn first, then the segment from the
        // last point to the cursor position.
        for (int i = 0; i < points.Count - 1; i++)
        {
            var point1 = points[i];
            var point2 = points[i + 1];

            Map.DrawLineEx(layerHandle, point1.x, point1.y, point2.x, point2.y, pixelWidth, lineColor);
        }

        //Draw last part up to (x, y)
        if (lastX == null || lastY == null)
        {
            return;
        }

        // Last() throws on an empty list, so at least one point is needed whenever both cursor
        // coordinates are given.
        var lastPoint = points.Last();
        Map.DrawLineEx(layerHandle, lastPoint.x, lastPoint.y, lastX.Value, lastY.Value, pixelWidth, lineColor);
    }

    public void DrawLine(
        int layerHandle,
        List<Zentafen.Map.Entities.PointD> points,
        double? lastX,
        double? lastY,
        uint lineColor,
        int pixelWidth)
    {
        // Works like the MapWinGIS.Point overload above, reading X and Y from PointD instead of x
        // and y.
        for (int i = 0; i < points.Count - 1; i++)
        {
            var point1 = points[i];
            var point2 = points[i + 1];

            Map.DrawLineEx(layerHandle, point1.X, point1.Y, point2.X, point2.Y, pixelWidth, lineColor);
        }

        //Draw last part up to (x, y)
        if (lastX == null || lastY == null)
        {
            return;
        }

        var lastPoint = points.Last();
        Map.DrawLineEx(layerHandle, lastPoint.X, lastPoint.Y, lastX.Value, lastY.Value, pixelWidth, lineColor);
    }

    public void DrawPoint(
        int layerHandle,
        double x,
        double y,
        uint color,
        int pixelSize,
        byte alpha = 255)
    {
        // alpha defaults to 255, a fully opaque point, while the polygon fills default to 128.
        Map.DrawPointEx(layerHandle, x, y, pixelSize, color, alpha);
    }

    public void DrawPolygon(
        int layerHandle,
        List<Entities.PointD> points,
        uint fillColor,
        uint? lineColor = null,
        int? lineWidth = null,
        byte fillAlpha = 128)
    {
        object xPoints = points.Select(pt => pt.X).ToArray();
        object yPoints = points.Select(pt => pt.Y).ToArray();

        // The outline segments are drawn after the fill, on the same layer handle.
        Map.DrawPolygonEx(layerHandle, ref xPoints, ref yPoints, points.Count, fillColor, true, fillAlpha);

        if (lineColor != null && lineWidth > 0)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                var point1 = points[i];
                var point2 = points[i + 1];

                Map.DrawLineEx(layerHandle, point1.X, point1.Y, point2.X, point2.Y, lineWidth.Value, lineColor.Value);
            }
        }
    }
}
