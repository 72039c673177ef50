/*
 * Implements a map tool that selects features by clicking or dragging a rectangle and then moves
 * them by dragging. Activate gathers the source draw layers and their paired selection layers and
 * hooks the map's mouse events. A press records the start point and decides whether the gesture is
 * a move, by checking if the point lies inside an already selected shape. Moves redraw a temporary
 * preview on a scratch drawing layer. The release either shifts the selected shapes (and their
 * source shapes or labels) by the dragged offset, or selects by the swept box through
 * SelectByExtent, which fills _slSelectedItems for the next move.
 */
using Zentafen.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.IO;
using AxMapWinGIS;
using ShapeClass = MapWinGIS.ShapeClass;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands;

public class SelectElementsTool : DrawToolBase
{
    /// <summary>
    /// Supplies the draw layers and, when it is a GISViewMapViewModel, the coordinate system SRID.
    /// </summary>
    private readonly IMapViewModel _mapViewModel;

    /// <summary>
    /// Handle of the scratch drawing used for the rubber band or move preview; -1 means no drawing
    /// is currently held.
    /// </summary>
    private int _layerHandle;

    /// <summary>
    /// Source draw layers by type, filled in Activate, so every mouse handler depends on Activate
    /// having run first.
    /// </summary>
    private SortedList<DrawLayerType, IFeatureLayer?> _layers;

    /// <summary>
    /// Maps a source layer type to the layer that holds copies of its selected shapes; LabelExtent
    /// maps to a layer fetched with its own type.
    /// </summary>
    private SortedList<DrawLayerType, IFeatureLayer?> _selectionLayers;
    /// <summary>
    /// Selected items per source layer type, rebuilt on each SelectByExtent; a type gets an entry
    /// only when the box hit something in it.
    /// </summary>
    private readonly SortedList<DrawLayerType, List<DrawSelectionObject>> _slSelectedItems;

    /// <summary>
    /// True between press and release when the press landed on a selected shape, switching the drag
    /// from box selection to moving.
    /// </summary>
    private bool _isMoving;
    /// <summary>
    /// Start of the current press in map units; null when no press is in progress, which makes move
    /// and release do nothing.
    /// </summary>
    private double? _startX;
    private double? _startY;

    private readonly int _lineWidth;
    private readonly uint _selectionColor;
    private readonly uint _verticesColor;
    /// <summary>
    /// Used to turn selection shapes into geometries for the move preview; 0 unless the view model
    /// is a GISViewMapViewModel.
    /// </summary>
    private int _srid;

    public SelectElementsTool(IMapViewModel mapViewModel, WpfMapControl map) : base(map)
    {
        _mapViewModel = mapViewModel;
        // A drawing is created up front so the first Draw or release has a handle to clear.
        _layerHandle = base.Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
        Kernel32.DebugTrace($"SelectElementsTool() NewDrawing() layerHandle: {_layerHandle}");
        _lineWidth = 1;
        _selectionColor = ColorUtils.ColorToUInt(ZentafenOptions.Instance.SelectionColor);
        _verticesColor = ColorUtils.ColorToUInt(System.Windows.Media.Colors.Blue);
        _slSelectedItems = new SortedList<DrawLayerType, List<DrawSelectionObject>>();
        if (_mapViewModel is GISViewMapViewModel gisMapViewModel)
        {
            _srid = gisMapViewModel.GisViewContent.CoordinateSystemSrid;
        }
    }

    private void Map_MouseDownEvent(object sender, _DMapEvents_MouseDownEvent e)
    {
        if (e.button == 2)
        { // Ignore dragging by mouse wheel
            return;
        }
        // Suppresses the control's after-drawing handling while the press and drag are in
        // progress; the release sets it back to false.
        MapControl.IgnoreAfterDrawingEvent = true;
        double x = 0;
        double y = 0;
        // Pixel coordinates are converted to map units so the start point matches shape
        // coordinates and the offsets computed later.
        Map.PixelToProj(e.x, e.y, ref x, ref y);
        _startX = x;
        _startY = y;
        _isMoving = PointIsInsideSelectedItem(x, y);
        Kernel32.DebugLog($"Map_MouseDownEvent() _isMoving: {_isMoving}");
    }

    /// <summary>
    /// Searches, for each layer type with recorded items, the paired selection layer for a shape
    /// that is both recorded by SelectShpId and contains the point. For example, items with
    /// SelectShpId 2 and 5 only test shapes 2 and 5.
    /// </summary>
    private bool PointIsInsideSelectedItem(double x, double y)
    {
        if (_slSelectedItems.Count == 0)
        { // no items selected
            return false;
        }
        if (_mapViewModel is not GISViewMapViewModel gisMap)
        {
            Kernel32.DebugLog("PointIsInsideSelectedItem(): false, _mapViewModel is not GISViewMapViewModel");
            return false;
        }
        // Refreshes the SRID in case the view's coordinate system changed since construction.
        _srid = gisMap.GisViewContent.CoordinateSystemSrid;
        var point = new ShapeClass();
        point.Create(ShpfileType.SHP_POINT);
        point.AddPoint(x, y);
        foreach (DrawLayerType drawLayerType in _slSelectedItems.Keys)
        {
            IFeatureLayer? layer = _selectionLayers[drawLayerType];
            List<DrawSelectionObject> drawShapes = _slSelectedItems[drawLayerType];
            for (int shpIdx = 0; shpIdx < layer!.NumShapes; shpIdx++)
            {
                if (drawShapes.Any(si => si.SelectShpId == shpIdx) &&
                    layer.Shapefile!.Shape[shpIdx].Contains(point))
                {
                    return true;
                }
            }
        }
        Kernel32.DebugLog("PointIsInsideSelectedItem() search done, found none!");
        return false;
    }

    private void Map_MouseUpEvent(object sender, _DMapEvents_MouseUpEvent e)
    {
        // A press ignored by the mouse down handler never sets the start point, so its release is
        // ignored too.
        if (!_startX.HasValue || !_startY.HasValue)
        {
            return;
        }
        try
        {
            MapControl.IgnoreAfterDrawingEvent = false;
            Kernel32.DebugLog($"SelectElementsTool.Map_MouseUpEvent() _isMoving: {_isMoving} shift: {e.shift}");
            double endX = 0;
            double endY = 0;
            Map.PixelToProj(e.x, e.y, ref endX, ref endY);
            if (_isMoving)
            {
                // The offset is in map units, for example a press at (100, 200) and release at
                // (103, 195) gives dx 3 and dy -5.
                double dx = endX - _startX.Value;
                double dy = endY - _startY.Value;
                Kernel32.DebugLog($"SelectElementsTool.Map_MouseUpEvent() dx: {dx} dy: {dy}");
                foreach (DrawLayerType drawLayerType in _slSelectedItems.Keys)
                {
                    IFeatureLayer? layer = _selectionLayers[drawLayerType];

                    // The base type decides what else must follow the selection copy: a source
                    // shape in _layers, or, for Label, a text drawing label.
                    var baseDrawLayerType = drawLayerType.FromSelectionType();
                    IFeatureLayer? baseLayer = baseDrawLayerType != DrawLayerType.Label ? _layers[baseDrawLayerType] : null;

                    var labels = baseDrawLayerType == DrawLayerType.Label ?
                        _mapViewModel.MapControl!.Map.get_DrawingLabels(MapControl.GetTextDrawingLayerHandle()) : null;
                    if (labels != null)
                    {
                        Kernel32.DebugLog($"labels.Count: {labels.Count} pre move");
                    }
                    if (labels != null)
                    {
                        object dummy = new object();
                        labels.SelectNotDrawn(Map.Extents, ref dummy);
                        if (dummy is int[] debugResult)
                        {
                            Kernel32.DebugLog($"NotDrawn labels: {debugResult.Length}");
                        }
                    }
                    foreach (DrawSelectionObject drawShpItem in _slSelectedItems[drawLayerType])
                    {
                        // The selection copy moves first so the highlighted shape stays in step
                        // with the source shape.
                        layer!.Shapefile!.Shape[drawShpItem.SelectShpId].Move(dx, dy);
                        if (baseLayer is not null)
                        {
                            // Field 0 of the selection copy is read as the index of its source
                            // shape in the base layer, so the source moves by the same offset.
                            int baseShpId = Convert.ToInt32(layer.Shapefile!.CellValue[0, drawShpItem.SelectShpId]);
                            baseLayer.Shapefile!.Shape[baseShpId].Move(dx, dy);
                        }
                        else if (labels is not null)
                        {
                            // Labels are addressed by DrawShpId in category 0 and moved by
                            // shifting their coordinates directly.
                            Label label = labels.Label[drawShpItem.DrawShpId, 0];
                            Kernel32.DebugLog($"Label#{drawShpItem.DrawShpId}: X: {label.x} Y: {label.y} pre");
                            label.x += dx;
                            label.y += dy;
                            Kernel32.DebugLog($"Label#{drawShpItem.DrawShpId}: X: {label.x} Y: {label.y} post");
                        }
                    }
#pragma warning disable CS0618 // Type or member is obsolete
                    // Draw hides the selection layer during the drag to show only the preview, so
                    // it is made visible again here.
                    layer!.Visible = true;
#pragma warning restore CS0618 // Type or member is obsolete
                    if (labels != null)
                    {
                        Kernel32.DebugLog($"labels.Count: {labels.Count} post move");
                    }
                }

                _isMoving = false;
            }
            else
            {
                // Normalising the corners lets the box be dragged in any direction.
                var minX = Math.Min(_startX.Value, endX);
                var minY = Math.Min(_startY.Value, endY);
                var maxX = Math.Max(_startX.Value, endX);
                var maxY = Math.Max(_startY.Value, endY);

                // BBox creation based on mouse screen pixel
                var bBox = new MapWinGIS.ExtentsClass();
                bBox.SetBounds(minX, minY, 0.0, maxX, maxY, 0.0);

                // Handle clicks, creates small envolope.
                if (bBox.Width == 0 || bBox.Height == 0)
                {
                    // A click yields a zero-sized box, so it is widened by a margin of 8 pixels
                    // converted to map distance, making a click pick shapes near the cursor.
                    var xEps = MapControl.PixelDistanceToMapDistanceX(MapControl.ActualWidth, 8.0);
                    var yEps = MapControl.PixelDistanceToMapDistanceY(MapControl.ActualHeight, 8.0);
                    bBox.Expand(xEps, yEps, false);
                }

                // The shift state from the event is cast straight to the select mode, which
                // decides whether to replace, add to or toggle the selection.
                var selectMode = (MouseSelectMode)e.shift;

                SelectByExtent(_layers, _selectionLayers, selectMode, bBox);
            }
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"SelectElementsTool: ClearDrawing({_layerHandle})");
                // Removes the rubber band or move preview so only the real layers remain after the
                // redraw.
                Map.ClearDrawing(_layerHandle);
            }
            _layerHandle = -1;
            Map.Redraw();
            // Clearing the start point ends the gesture, so later mouse moves draw nothing until
            // the next press.
            _startX = null;
            _startY = null;
        }
        catch (Exception ex)
        {
            // Errors are only logged, and the rest of the release handling is skipped.
            Kernel32.DebugLog($"SelectElementsTool.Map_MouseUpEvent() Exception: {ex}");
        }
    }

    private void Map_MouseMoveEvent(object sender, _DMapEvents_MouseMoveEvent e)
    {
        if (!_startX.HasValue || !_startY.HasValue)
        {
            return;
        }
        double endX = 0;
        double endY = 0;
        Map.PixelToProj(e.x, e.y, ref endX, ref endY);
        Draw(endX, endY);
    }

    /// <summary>
    /// Runs a box selection over every source layer with a paired selection layer. It selects hits
    /// in the source shapefile and, except for label extents, copies them into the selection layer.
    /// It records the selected items per type, and for label extents also pushes selected label ids
    /// to the map control.
    /// </summary>
    public void SelectByExtent(SortedList<DrawLayerType, IFeatureLayer> layers, SortedList<DrawLayerType, IFeatureLayer> selectionLayers, MouseSelectMode selectMode, MapWinGIS.ExtentsClass bBox)
    {
        try
        {
            // Earlier recorded items are dropped even in add or toggle mode; only shapes hit by
            // this box are recorded.
            _slSelectedItems.Clear();
            MapControl.IgnoreAfterDrawingEvent = true;
            foreach (DrawLayerType drawLayerType in layers.Keys)
            {
                IFeatureLayer? layer = layers[drawLayerType];
                IShapefile? shp = layer.Shapefile;
                IFeatureLayer? selectionLayer;
                if (!selectionLayers.TryGetValue(drawLayerType, out selectionLayer))
                {
                    continue; // no selection layer, nothing to select
                }

                if (drawLayerType != DrawLayerType.LabelExtent)
                {
                    // Selection layers are emptied before refilling; LabelExtent is skipped
                    // because its selection layer is fetched with the same type as the source.
                    selectionLayer.Shapefile!.EditClear();
                }

#pragma warning disable CS0618 // Type or member is obsolete
                selectionLayer.Visible = true; // Selected shapes are in selection layers
#pragma warning restore CS0618 // Type or member is obsolete
                if (selectMode == MouseSelectMode.SetSelected)
                {
                    // Only the replace mode clears the previous source selection; other modes keep
                    // it and add or toggle the hits.
                    shp.SelectNone();
                }

                if (drawLayerType == DrawLayerType.LabelExtent)
                {
                    Kernel32.DebugLog(bBox.ToShape().ToGeometry(3006, false).ToText());
                    int textLayerHandle = MapControl.GetTextDrawingLayerHandle();
                    MapControl.Map.get_DrawingLabels(textLayerHandle);
                }
                shp.SelectionAppearance = tkSelectionAppearance.saDrawingOptions;
                var results = new object();
                // Shapes intersecting the box with zero tolerance are returned as indices; when
                // nothing is hit, the layer's selected labels are cleared and no entry is recorded
                // for the type.
                if (!shp.SelectShapes(bBox, 0.0, MapWinGIS.SelectMode.INTERSECTION, ref results))
                {
                    MapControl.SetSelectedLabels(new HashSet<int>(), layer.LayerHandle);
                    continue;
                }
                Kernel32.DebugLog($"SelectByExtent() drawLayerType: {drawLayerType} results: {((int[])results).Length}");
                var labels = drawLayerType == DrawLayerType.LabelExtent ?
                    _mapViewModel.MapControl!.Map.get_DrawingLabels(MapControl.GetTextDrawingLayerHandle()) : null;

                _slSelectedItems.Add(drawLayerType, new List<DrawSelectionObject>());
                if (results is int[] arrResults)
                {
                    if (drawLayerType == DrawLayerType.LabelExtent)
                    {
                        List<int> fids = new List<int>();
                        foreach (var shpIdx in arrResults)
                        {
                            // Any mode other than toggle forces a hit shape on; toggle flips it,
                            // so a shape hit twice in toggle mode ends up unselected.
                            if (selectMode != MouseSelectMode.ToggleSelected)
                            {
                                shp.ShapeSelected[shpIdx] = true;
                            }
                            else
                            {
                                shp.ShapeSelected[shpIdx] = !shp.ShapeSelected[shpIdx];
                            }
                            if (shp.ShapeSelected[shpIdx])
                            {
                                // The id in the WpfMapControl.IdxKey field is collected only when
                                // it is an int; other values are skipped.
                                object cellValue = shp.CellValue[WpfMapControl.IdxKey, shpIdx];
                                if (cellValue is int fid)
                                {
                                    fids.Add(fid);
                                }
                            }
                            if (shp.ShapeSelected[shpIdx])
                            {
                                _slSelectedItems[drawLayerType].Add(new DrawSelectionObject(drawLayerType, shpIdx));
                            }
                        }

                        if (labels != null)
                        {
                            object dummy = new object();
                            // Labels not drawn inside the box are also gathered, so hidden labels
                            // can be selected along with the visible extents.
                            labels.SelectNotDrawn(bBox, ref dummy);
                            var indexes = new List<int>();

                            object results2 = new object();
                            if (labels.SelectNotDrawn(bBox, ref results2))
                            {
                                if (results2 is int[] arrGeom)
                                {
                                    foreach (var index in arrGeom)
                                    {
                                        Label label = labels.Label[index, 0];
                                        if (!string.IsNullOrWhiteSpace(label.Key))
                                        {
                                            // The label key must parse as an integer; a
                                            // non-numeric key throws and ends the selection in the
                                            // outer handler.
                                            int idx = Convert.ToInt32(label.Key);
                                            indexes.Add(idx);
                                        }
                                    }
                                    layer.SetSelectHiddenLabels(indexes.ToArray());
                                } // otherwise no label is hit
                            }

                            // Ids from hit extents and hidden labels are merged without
                            // duplicates, for example {3, 5} and {5, 7} give {3, 5, 7}.
                            var fidList = fids.Union(indexes).Distinct().ToHashSet();
                            MapControl.SetSelectedLabels(fidList, layer.LayerHandle);
                        }
                    }
                    else
                    {
                        foreach (var shpIdx in arrResults)
                        {
                            if (selectMode != MouseSelectMode.ToggleSelected)
                            {
                                shp.ShapeSelected[shpIdx] = true;
                            }
                            else
                            {
                                shp.ShapeSelected[shpIdx] = !shp.ShapeSelected[shpIdx];
                            }
                            // Each hit is cloned into the selection layer, and the source index is
                            // written into the WpfMapControl.SelectionIdxFid field so the copy can
                            // lead back to its source.
                            var origShp = shp.Shape[shpIdx].Clone();
                            int newShpIdx = selectionLayer.Shapefile.EditAddShape(origShp);
                            selectionLayer.Shapefile.EditCellValue(WpfMapControl.SelectionIdxFid, newShpIdx, shpIdx);
                            if (shp.ShapeSelected[shpIdx])
                            {
                                // The item keeps both the source index and the copy's index; the
                                // move code uses the copy's index to find shapes.
                                _slSelectedItems[drawLayerType].Add(new DrawSelectionObject(drawLayerType, shpIdx, newShpIdx));
                            }
                        }
                    }
                }
#pragma warning disable CS0618 // Type or member is obsolete
                selectionLayer.Visible = true; // Selected shapes are in selection layers
#pragma warning restore CS0618 // Type or member is obsolete
            }

            MapControl.IgnoreAfterDrawingEvent = false;
            Map.Redraw();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog($"SelectByExtent() Exception: {ex}");
        }
    }

    /// <summary>
    /// Redraws the preview for the current cursor position: either the selected shapes offset by
    /// the drag, or the selection rectangle.
    /// </summary>
    private void Draw(double x, double y)
    {
        if (!_startX.HasValue || !_startY.HasValue)
        {
            return;
        }
        if (_layerHandle != -1)
        {
            // Each call drops the previous preview and starts a fresh drawing, so only the latest
            // position is shown.
            Map.ClearDrawing(_layerHandle);
        }
        _layerHandle = base.Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
        List<PointD> drawnPoints;
        if (_isMoving)
        {
            double dx = x - _startX.Value;
            double dy = y - _startY.Value;
            // User is moving the selected items
            foreach (DrawLayerType drawLayerType in _slSelectedItems.Keys)
            {
                IFeatureLayer? layer = _selectionLayers[drawLayerType];
                foreach (DrawSelectionObject drawShpItem in _slSelectedItems[drawLayerType])
                {
                    Shape shape = layer!.Shapefile!.Shape[drawShpItem.SelectShpId];

                    // Shapes that cannot be converted to a geometry are skipped and simply not
                    // previewed.
                    var geom = shape.ToGeometry(_srid, false);
                    if (geom == null)
                    {
                        Kernel32.DebugLog("geom == null");
                        continue;
                    }
                    // Every vertex is shifted by the drag offset, and consecutive vertices are
                    // joined, so n points give n - 1 segments.
                    drawnPoints = geom.Coordinates.Select(cd => new PointD(cd.X + dx, cd.Y + dy)).ToList();
                    for (int idx = 0; idx < drawnPoints.Count - 1; idx++)
                    {
                        PointD start = drawnPoints[idx];
                        PointD end = drawnPoints[idx + 1];
                        Map.DrawLine(start.X, start.Y, end.X, end.Y, _lineWidth, _selectionColor);
                    }
                    // Draw circles at vertices
                    foreach (PointD p in drawnPoints)
                    {
                        Map.DrawPoint(p.X, p.Y, 4, _verticesColor);
                    }
                }
                // hide the selection layer while moving
#pragma warning disable CS0618 // Type or member is obsolete
                layer!.Visible = false;
#pragma warning restore CS0618 // Type or member is obsolete
            }

            return;
        }

        drawnPoints = RectangleD.FromPoints(_startX.Value, _startY.Value, x, y).Points;
        // Repeating the first corner closes the outline, so four corners give four edges.
        drawnPoints.Add(drawnPoints.First());
        for (int idx = 0; idx < drawnPoints.Count - 1; idx++)
        {
            PointD start = drawnPoints[idx];
            PointD end = drawnPoints[idx + 1];
            Map.DrawLine(start.X, start.Y, end.X, end.Y, _lineWidth, _selectionColor);
        }
        // Draw circles at vertices
        foreach (PointD p in drawnPoints)
        {
            Map.DrawPoint(p.X, p.Y, 4, _verticesColor);
        }
    }

    public override void Activate()
    {
        // Only draw layer types the view model can supply are kept, so types with no layer are
        // absent from the list.
        _layers = new SortedList<DrawLayerType, IFeatureLayer?>();
        foreach (DrawLayerType drawLayerType in DrawLayerTypes)
        {
            var featureLayer = _mapViewModel.GetDrawLayer(drawLayerType);
            if (featureLayer != null)
            {
                _layers.Add(drawLayerType, featureLayer);
            }
        }
        _selectionLayers = new SortedList<DrawLayerType, IFeatureLayer?>
        {
            // We cannot select from RecordsPoints.
            { DrawLayerType.Polyline, _mapViewModel.GetDrawLayer(DrawLayerType.PolylineSelection) },
            { DrawLayerType.NoteLines, _mapViewModel.GetDrawLayer(DrawLayerType.NoteLinesSelection) },
            { DrawLayerType.Polygon, _mapViewModel.GetDrawLayer(DrawLayerType.PolygonSelection) },
            { DrawLayerType.LabelExtent, _mapViewModel.GetDrawLayer(DrawLayerType.LabelExtent) }
        };

        // With no built-in cursor action, the map doesn't pan or zoom on its own, and the tool's
        // handlers alone act on the mouse.
        Map.CursorMode = tkCursorMode.cmNone;
        base.SetCursor(CursorType.Arrow);
        // The map only raises these mouse events when the matching Send flags are on.
        base.Map.SendMouseDown = true;
        base.Map.SendMouseUp = true;
        base.Map.SendMouseMove = true;
        base.Map.MouseDownEvent += Map_MouseDownEvent;
        base.Map.MouseUpEvent += Map_MouseUpEvent;
        base.Map.MouseMoveEvent += Map_MouseMoveEvent;
    }

    public override void Deactivate()
    {
        // Turns the mouse events off and unhooks the handlers, so a later Activate does not
        // subscribe them twice.
        base.Map.SendMouseDown = false;
        base.Map.SendMouseUp = false;
        base.Map.SendMouseMove = false;
        base.Map.MouseDownEvent -= Map_MouseDownEvent;
        base.Map.MouseUpEvent -= Map_MouseUpEvent;
        base.Map.MouseMoveEvent -= Map_MouseMoveEvent;
    }

    /// <summary>
    /// For each selected shape, copies the CatId field value into ViewId, then clears the
    /// shapefile's selection.
    /// </summary>
    private static void ResetSelection(IShapefile shp)
    {
        var idxCatIdArray = shp.FindFieldIndex("CatId");
        var idxViewIdArray = shp.FindFieldIndex("ViewId");
        for (int idx = 0; idx < shp.NumShapes; idx++)
        {
            if (shp.ShapeSelected[idx])
            {
                shp.EditCellValue(idxViewIdArray, idx, shp.CellValue[idxCatIdArray, idx]);
            }
        }
        shp.SelectNone();
    }

    public void SelectElementsDeleted()
    {
        // Dropping the recorded items makes the next press start a box selection, since no point
        // is then inside a selected item.
        _slSelectedItems.Clear();
    }
}
