/*
 * Lets the user select shapes by dragging a rectangle and start vertex editing by double-clicking,
 * across the edit view's target layers and other editable .shp layers. Activate builds the layer
 * lists and hooks the mouse handlers, so it must run before any event arrives. A left press stores
 * _startPoint. Moves with a button held draw a rubber band into drawing layer _layerHandle and
 * record _lastX/_lastY. The release selects the shapes inside the rectangle and clears the
 * drawing. A double-click searches around the last recorded position and hands the first hit to
 * the ShapeEditor, whose changes FinishSketch saves.
 */
using System.Drawing;

using MapWinGIS;

using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
  /// <summary>
  /// Toolbar command for editing shapes in the map
  /// </summary>
  public class EditShapeTool : ToolBase
  {
    /// <summary>
    /// Shared by all instances, so the first tool gets Id 1 and the next gets 2.
    /// </summary>
    protected static int NextId = 1;

    public int Id { get; protected set; }
    private readonly EditViewMapViewModel _editViewMapVm;

    private double _lastX;
    private double _lastY;

    private MapWinGIS.Point _startPoint;
    /// <summary>
    /// Being a SortedList, its Values come out in GeoObjectType key order, and that order, with the
    /// external layers after it, is the handlers' search order.
    /// </summary>
    private SortedList<GeoObjectType, IFeatureLayer> _targetLayers;
    private List<IFeatureLayer> _externalTargetLayers;

    private int _layerHandle;
    private readonly int _lineWidth;
    private readonly uint _rectColor;
    private readonly uint _lineColor;

    public EditShapeTool(EditViewMapViewModel editViewMapVm, WpfMapControl map)
      : base(map)
    {
      Id = NextId++;
      _editViewMapVm = editViewMapVm;

      ShapeEditor.SnapTolerance = 10;
      ShapeEditor.SnapBehavior = tkLayerSelection.lsActiveLayer;
      ShapeEditor.SnapMode = tkSnapMode.smVerticesAndLines;
      ShapeEditor.ShowBearing = false;

      _layerHandle = -1;
      _lineWidth = 1;
      _rectColor = ColorUtils.ColorToUInt(Color.Yellow);
      _lineColor = ColorUtils.ColorToUInt(Color.DarkGoldenrod);
    }

    private ShapeEditor ShapeEditor => MapControl.Map?.ShapeEditor;

    private void Map_MouseDownEvent(object sender, AxMapWinGIS._DMapEvents_MouseDownEvent e)
    {
      if (e.button == 1)
      {
        var pt = new PointClass();
        double x = 0;
        double y = 0;
        Map.PixelToProj(e.x, e.y, ref x, ref y);
        pt.x = x;
        pt.y = y;
        _startPoint = pt;
      }
    }

    private void Map_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
    {
      // A release does nothing without a recorded left press, or after a move with no button held
      // has cleared the start.
      if (_startPoint == null)
      {
        return;
      }
      double x = 0;
      double y = 0;
      Map.PixelToProj(e.x, e.y, ref x, ref y);
      // Straight-line distance between press and release in map units, only written to the debug
      // log; a press at (0,0) and a release at (3,4) give 5.
      var distance = Math.Sqrt(
        Math.Pow(Math.Abs(_startPoint.x - x), 2) +
        Math.Pow(Math.Abs(_startPoint.y - y), 2));
      Kernel32.DebugLog($"Map_MouseUpEvent() distance: {distance}");

      var box = MapUtils.CreateBoundingBoxShapefile(_startPoint.x, _startPoint.y, x, y) as Shapefile;

      // Each layer's old selection is cleared first, then only shapes lying wholly within the box
      // are selected, so every drag replaces the selection rather than adding to it.
      foreach (var layer in _targetLayers.Values.Union(_externalTargetLayers))
      {
        var selectResult = new object();
        layer.Shapefile.SelectNone();
        var lyrResult = layer.Shapefile.SelectByShapefile(box, tkSpatialRelation.srWithin,
          false, ref selectResult, MapCallback.Instance);
        if (lyrResult)
        {
          if (selectResult is int[] shapeIndexes)
          {
            foreach (var shapeIdx in shapeIndexes)
            {
              layer.Shapefile.set_ShapeSelected(shapeIdx, true);
            }
          }
        }
      }
      _startPoint = null;

      if (_layerHandle != -1)
      {
        Map.ClearDrawing(_layerHandle);
      }
      _layerHandle = -1;
      MapControl.Refresh();
    }

    private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
    {
      // With a vertex selected in the shape editor, or no editor at all, the move is left alone,
      // and the same happens when no drag has started.
      if (ShapeEditor?.SelectedVertex != -1 || _startPoint == null)
      {
        return;
      }
      // Button 0 means no button is held, so the drag is dropped without selecting anything.
      if (e.button == 0)
      {
        _startPoint = null;
        return;
      }
      Map.PixelToProj(e.x, e.y, ref _lastX, ref _lastY);
      Draw(_lastX, _lastY);
    }

    private void Draw(double? lastX = null, double? lastY = null)
    {
      if (_startPoint == null)
      {
        return;
      }
      if (lastX is null || lastY is null)
      {
        return;
      }
      if (_layerHandle != -1)
      {
        Map.ClearDrawing(_layerHandle);
      }
      _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

      var points = RectangleD.FromPoints(_startPoint.x, _startPoint.y, lastX.Value, lastY.Value).Points;
      points.Add(points.First());
      DrawPolygon(_layerHandle, points, _rectColor, _lineColor, _lineWidth, 128);
    }

    private void MapControl_MouseDoubleClick(object sender, EventArgs e)
    {
      // A 0.2 by 0.2 map-unit square around the last recorded drag position; with _lastX 100 and
      // _lastY 200 it spans 99.9 to 100.1 by 199.9 to 200.1, and shapes containing it are hits.
      var box = MapUtils.CreateBoundingBoxShapefile(
        _lastX - 0.1, _lastY - 0.1, _lastX + 0.1, _lastY + 0.1) as Shapefile;

      var found = false;

      // Layers are tried in order, target layers first, and after the first hit every later layer
      // only has its selection cleared.
      foreach (var layer in _targetLayers.Values.Union(_externalTargetLayers))
      {
        if (found)
        {
          layer.Shapefile.SelectNone();
          continue;
        }
        var selectResult = new object();
        var lyrResult = layer.Shapefile.SelectByShapefile(box, tkSpatialRelation.srContains,
          false, ref selectResult, MapCallback.Instance);
        if (lyrResult)
        {
          if (selectResult is int[] shapeIndexes && shapeIndexes.Any())
          {
            // Only the first hit index is edited, and the layer's selection is cleared before the
            // editor takes the shape.
            var shapeIndex = shapeIndexes[0];
            layer.Shapefile.SelectNone();
            lyrResult = ShapeEditor.StartEdit(layer.LayerHandle, shapeIndex);
            Kernel32.DebugLog($"EditShapeTool: StartEdit({layer.LayerHandle}): {lyrResult}");
            Map.CursorMode = tkCursorMode.cmSplitByPolyline;
            Map.MapCursor = tkCursor.crsrMapDefault;
            MapControl.Map.UDCursorHandle = 0;
            found = true;
          }
        }
      }
    }

    public void FinishSketch()
    {
      MapControl.Map.ShapeEditor.SaveChanges();
      MapControl.Map.ShapeEditor.Clear();
      _startPoint = null;
      if (_layerHandle != -1)
      {
        Map.ClearDrawing(_layerHandle);
      }
      _layerHandle = -1;
      MapControl.Refresh();
    }

    public override void Activate()
    {
      _targetLayers =
        new SortedList<GeoObjectType, IFeatureLayer>
        {
          { GeoObjectType.Point, _editViewMapVm.FindTargetLayer(GeoObjectType.Point) },
          { GeoObjectType.Point3D, _editViewMapVm.FindTargetLayer(GeoObjectType.Point3D) },
          { GeoObjectType.Polyline, _editViewMapVm.FindTargetLayer(GeoObjectType.Polyline) },
          { GeoObjectType.Line3D, _editViewMapVm.FindTargetLayer(GeoObjectType.Line3D) },
          { GeoObjectType.Polygon, _editViewMapVm.FindTargetLayer(GeoObjectType.Polygon) },
        };
      _externalTargetLayers = new();
      // Other layers qualify when their handle matches no target layer, they are editable and
      // their file name ends in .shp in any letter case; a layer without a file name is skipped.
      foreach (var ftLayer in MapUtils.ListAllFeatureLayers(MapControl).Where(ftLayer => _targetLayers.Values.All(lyr => lyr.LayerHandle != ftLayer.LayerHandle)))
      {
        if (MapUtils.IsEditable(ftLayer))
        {
          if (ftLayer.Filename?.ToLower().EndsWith(".shp") ?? false)
          {
            _externalTargetLayers.Add(ftLayer);
          }
        }
      }
      SetCursor(CursorType.EditTool);
      MapControl.Map.MapCursor = tkCursor.crsrMapDefault;
      MapControl.Map.CursorMode = tkCursorMode.cmSplitByPolyline;
      // The map raises MouseDownEvent and MouseUpEvent only with these flags set, and the handlers
      // hooked below depend on those events.
      MapControl.Map.SendMouseDown = true;
      MapControl.Map.SendMouseUp = true;

      MapControl.Map.MouseDownEvent += Map_MouseDownEvent;
      MapControl.Map.MouseUpEvent += Map_MouseUpEvent;
      MapControl.MouseDoubleClick += MapControl_MouseDoubleClick;
      MapControl.Map.MouseMoveEvent += Map_MouseMoveEvent;
    }

    public override void Deactivate()
    {
      if (_layerHandle != -1)
      {
        Map.ClearDrawing(_layerHandle);
      }
      _layerHandle = -1;
      _targetLayers.Clear();

      MapControl.Map.MouseDownEvent -= Map_MouseDownEvent;
      MapControl.Map.MouseUpEvent -= Map_MouseUpEvent;
      MapControl.MouseDoubleClick -= MapControl_MouseDoubleClick;
      MapControl.Map.MouseMoveEvent -= Map_MouseMoveEvent;
    }
  }
}
