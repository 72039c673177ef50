/*
 * Declares the cursor kinds a tool can ask for and the list of map and layout tools; members take
 * values in declaration order, so inserting one renumbers every member after it.
 */
using Zentafen.Map.Commands;

namespace Zentafen.Map.Commands;

/// <summary>
/// ToolBase.SetCursor maps Arrow, Cross and IBeam to built-in map cursors and loads cursor files
/// for the other non-Default members.
/// </summary>
public enum CursorType {Default, Arrow, Cross, IBeam, EditTool, Sketch, Square, Rotate}

public enum MapTool
{
    None,
    ZoomIn,
    ZoomOut,
    Pan,
    IntrasisIdentify,
    Identify,
    SelectFeatures,
    MeasureLength,
    MeasureArea,
    EditShape,
    Sketch,

    //Shape - Layout editing
    SelectElements,
    NewMarker,
    NewLine,
    NewCurve,
    NewFreehandLine,
    NewRectangle,
    NewPolygon,
    NewCircle,
    NewEllipse,
    NewText,
    RotateElement,

    //Layout view
    ZoomInLayout,
    ZoomOutLayout,
    PanLayout,
    SelectElementsLayout,

    FullExtent,
    Navigation,
    SetPivot,
    SetObserver,
    MeasureCoordinates,
    MapRotate,
    Measure,
    AddCircle,
    AddLine,
    AddPoint,
    AddPolygon,
    ZoomLayout,
    InteractiveLegend,
    LayoutMeasure,
    Undefined,
    ZoomInByBounds,
    ZoomOutByBounds
}
