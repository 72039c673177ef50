/*
 * Lets the user sketch a polygon on the MapWinGIS map and choose grid settings. The user then
 * rotates a preview grid around the polygon's bounding-box centre, and the tool stores one square
 * object per grid cell in the database and in the Square target layer. Activate hooks the map's
 * mouse events, and the private state machine in CommandState routes each click, move and
 * double-click. Clicks in PreClick and RubberBand add vertices, and the first double-click closes
 * the ring in FinishSketch and opens the grid dialog. A press, drag and release in PreRotate
 * rotates the preview, and a second double-click runs CompleteGrid. The vertices, Z value,
 * polygon, pivot, angles and drawing-layer handles are shared fields that Reset and RemoveElements
 * clear between runs.
 */
using AxMapWinGIS;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using Point = NetTopologySuite.Geometries.Point;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    /// <summary>
    /// Map tool that runs the whole grid workflow; it reacts to the map only while Activate has its
    /// handlers attached, and Deactivate detaches them again.
    /// </summary>
    public class CreateGridAndSquareTool : ToolBase
    {
        #region Constants
        /// <summary>
        /// Step in degrees used when UpdateGridElements snaps the rotation while the modifier bit
        /// is held.
        /// </summary>
        private const int AngleStep = 5;

        #endregion Constants
        #region Fields
        private readonly EditViewMapViewModel _editViewMapVm;
        private readonly IDbSession _dbSession;
        /// <summary>
        /// Cell size taken from the grid dialog; Reset puts it back to 1.0.
        /// </summary>
        private double _gridSize;
        /// <summary>
        /// Closed sketch polygon built in FinishSketch, with every vertex at _zValue.
        /// </summary>
        private Polygon _polygon;
        /// <summary>
        /// Polygon object kept only when the dialog asks to reduce the grid area to it;
        /// CompleteGrid passes its geometry on to the square builder.
        /// </summary>
        private IGeoObject _geoObject;

        private IClassDef _classDef;
        private ISubClassDef _subClassDef;
        /// <summary>
        /// Classes whose object definition has a Square geo object definition, loaded once in
        /// Activate and reused by later activations; set back to null when empty so the next
        /// activation loads again.
        /// </summary>
        private IList<IClassDef> _classDefs;

        /// <summary>
        /// Angle of the press point around the pivot at the start of a rotate drag; each drag
        /// measures its rotation from here.
        /// </summary>
        private double _startAngle;
        /// <summary>
        /// Rotation of the most recent drag, the one CompleteGrid applies to the real squares.
        /// </summary>
        private double _lastAngle;
        /// <summary>
        /// Pivot for rotation: the centroid of the polygon's envelope, not of the polygon itself.
        /// </summary>
        private Point _polygonCenter;
        /// <summary>
        /// Unrotated preview grid; UpdateGridElements rotates a copy of it, so every move starts
        /// from the same base.
        /// </summary>
        private Geometry _gridSquareGeometry;

        /// <summary>
        /// Square layer looked up when the tool starts; CompleteGrid compares its name with the
        /// current target layer and stops if they differ.
        /// </summary>
        private IFeatureLayer _targetLayer;

        /// <summary>
        /// Handles of temporary drawing layers for the sketch or polygon, the grid preview and the
        /// pivot link line; -1 means no layer is drawn.
        /// </summary>
        private int _layerHandle;
        private int _gridLayerHandle;
        private int _linkLineLayerHandle;
        private readonly int _lineWidth;
        private readonly uint _lineColor;
        private readonly uint _vertexColor;
        private readonly int _vertexSize;

        #endregion Fields
        #region Properties
        /// <summary>
        /// Z given to every vertex of the sketch; null until GetZValue succeeds, and FinishSketch
        /// does nothing while it is null.
        /// </summary>
        private double? _zValue;
        /// <summary>
        /// Clicked vertices in map coordinates, created on the first mouse down.
        /// </summary>
        private List<PointD> _points;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CommandEnumState _commandState;
        /// <summary>
        /// Current step of the sketch and rotate workflow; every change is written to the debug
        /// log.
        /// </summary>
        private CommandEnumState CommandState
        {
            get => _commandState;
            set
            {
                _commandState = value;
                Kernel32.DebugLog("CommandState: {0}", value);
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Only stores dependencies and drawing defaults; nothing is attached to the map until
        /// Activate.
        /// </summary>
        public CreateGridAndSquareTool(EditViewMapViewModel editViewMapVm, IDbSession dbSession, WpfMapControl mapControl)
            : base(mapControl)
        {
            _editViewMapVm = editViewMapVm;
            _dbSession = dbSession;

            // -1 marks every drawing layer as absent, so the first clear of each one is skipped.
            _layerHandle = -1;
            _gridLayerHandle = -1;
            _linkLineLayerHandle = -1;

            _lineWidth = 1;
            _lineColor = ColorUtils.ColorToUInt(Color.Green);
            _vertexColor = ColorUtils.ColorToUInt(Color.Green);
            _vertexSize = 6;
        }

        #endregion Constructors

        #region Event Handlers
        /// <summary>
        /// Converts the click from pixels to map coordinates, then advances the state machine.
        /// </summary>
        private void Map_MouseDownEvent(object sender, _DMapEvents_MouseDownEvent e)
        {
            double projX = 0d;
            double projY = 0d;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);

            _points ??= [];

            switch (CommandState)
            {
                case CommandEnumState.PreClick:
                case CommandEnumState.RubberBand:
                    // Fetches the Z value before a vertex is stored; once set it is cached, and if
                    // the Z dialog is cancelled it stays null so the next click asks again.
                    GetZValue();
                    break;
            }

            switch (CommandState)
            {
                // The first vertex starts rubber-banding, and Draw without a cursor point shows
                // just that vertex.
                case CommandEnumState.PreClick:
                    _points.Add(new PointD(projX, projY));
                    CommandState = CommandEnumState.RubberBand;
                    Draw();
                    break;

                case CommandEnumState.RubberBand:
                    _points.Add(new PointD(projX, projY));
                    Draw();
                    break;

                // A press on the finished polygon starts a rotate drag; the press direction seen
                // from the pivot becomes the zero for this drag.
                case CommandEnumState.PreRotate:

                    CommandState = CommandEnumState.Rotate;

                    _startAngle = CalculateAngle(projX, projY, _polygonCenter.X, _polygonCenter.Y);

                    DrawLinkLine(new Point(projX, projY));

                    uint linkColor = ColorUtils.ColorToUInt(Color.Red);
                    // Marks the pivot in red on the polygon's drawing layer.
                    MapControl.DrawPoint(_layerHandle, _polygonCenter.X, _polygonCenter.Y, 6, linkColor, true);

                    break;

                case CommandEnumState.Rotate:
                    CommandState = CommandEnumState.Done;
                    break;
            }
        }

        /// <summary>
        /// Releasing ends the drag: the state returns to PreRotate so another drag or a
        /// double-click can follow, and the yellow link line is removed while the rotated preview
        /// stays.
        /// </summary>
        private void Map_MouseUpEvent(object sender, _DMapEvents_MouseUpEvent e)
        {
            if (CommandState == CommandEnumState.Rotate)
            {
                CommandState = CommandEnumState.PreRotate;


                if (_linkLineLayerHandle != -1)
                    Map.ClearDrawing(_linkLineLayerHandle);

                _linkLineLayerHandle = -1;
                MapControl.Refresh();
            }
        }

        /// <summary>
        /// While sketching, redraws the outline with the cursor as a provisional vertex; while
        /// dragging, rotates the preview.
        /// </summary>
        private void Map_MouseMoveEvent(object sender, _DMapEvents_MouseMoveEvent e)
        {
            double projX = 0d;
            double projY = 0d;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);

            if (CommandState == CommandEnumState.PreClick || CommandState == CommandEnumState.RubberBand)
                Draw(projX, projY);
            else if (CommandState == CommandEnumState.Rotate)
            {
                // Bit 0x02 of the ActiveX shift mask, the Ctrl key, turns on snapping to
                // AngleStep.
                UpdateGridElements((e.shift & 0x02) > 0, new Point(projX, projY));
            }
        }

        /// <summary>
        /// A double-click in RubberBand closes the sketch and opens the grid dialog; in PreRotate
        /// it builds the squares and hands the map back by clearing the map tool.
        /// </summary>
        private void Map_DblClick(object sender, EventArgs e)
        {
            Kernel32.DebugLog($"Map_DblClick() CommandState: {CommandState}");

            if (CommandState == CommandEnumState.PreRotate)
            {
                _editViewMapVm.StatusBarText = "";
                CommandState = CommandEnumState.Done;
                CompleteGrid();
                MapControl.SetMapTool(null);
            }
            else if (CommandState == CommandEnumState.RubberBand)
            {
                FinishSketch();
            }
        }

        #endregion Event Handlers

        #region Methods
        /// <summary>
        /// Redraws the sketch from scratch on a new drawing layer; x and y, when given, are the
        /// cursor position added as a trailing, uncommitted vertex.
        /// </summary>
        private void Draw(double? x = null, double? y = null)
        {
            if (_points == null || !_points.Any())
                return;

            if (_layerHandle != -1)
                Map.ClearDrawing(_layerHandle);

            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            // Copies the points so the cursor vertex never enters _points.
            List<PointD> pts = _points.Select(pt => new PointD(pt.X, pt.Y)).ToList();

            if (x != null && y != null)
                pts.Add(new PointD((double)x, (double)y));

            // Three or more points draw as a polygon and fewer as a line: one click plus the
            // cursor gives two points and a line, two clicks plus the cursor give three and a
            // polygon.
            if (pts.Count > 2)
                DrawPolygon(_layerHandle, pts, _lineColor, _lineColor, _lineWidth);
            else
                DrawLine(_layerHandle, pts, null, null, _lineColor, _lineWidth);

            foreach (PointD pt in _points)
                DrawPoint(_layerHandle, pt.X, pt.Y, _vertexColor, _vertexSize, 255);

            if (x != null && y != null)
                DrawPoint(_layerHandle, (double)x, (double)y, _vertexColor, _vertexSize, 255);
        }

        /// <summary>
        /// Turns the sketch into a polygon and asks for grid settings, or, when called during
        /// rotation, builds the squares; does nothing until a Z value exists.
        /// </summary>
        public void FinishSketch()
        {
            if (!_zValue.HasValue)
                return;

            if (CommandState == CommandEnumState.Rotate || CommandState == CommandEnumState.PreRotate)
            {
                // Called while rotating, it finishes exactly as a double-click in PreRotate does.
                _editViewMapVm.StatusBarText = "";
                CommandState = CommandEnumState.Done;
                CompleteGrid();
                MapControl.SetMapTool(null);
            }
            else
            {
                CommandState = CommandEnumState.PreRotate;

                if (_points.Count == 0)
                    return;

                // NTS rings must end on their first coordinate, so the first point is appended
                // unless the sketch already closes.
                if (!_points.First().Equals(_points.Last()))
                    _points.Add(_points.First().Clone());

                // Every vertex gets the same Z and an M of 0.
                List<Coordinate> coords = [];
                foreach (PointD pt in _points)
                    coords.Add(new CoordinateZM(pt.X, pt.Y, _zValue.Value, 0d));

                Polygon p = GeometryFactory.Floating.CreatePolygon(coords.ToArray());

                // A self-intersecting polygon is only logged; the workflow goes on with it.
                if (!p.IsSimple)
                    Kernel32.DebugLog("Fix polygon!");

                // The rubber-band drawing is removed here; CreatePolygonElement draws the final
                // outline later.
                if (_layerHandle != -1)
                {
                    Map.ClearDrawing(_layerHandle);
                    _layerHandle = -1;
                }

                _polygon = p;
                // Example: vertices (0,0), (10,0) and (0,10) give an envelope centroid of (5,5),
                // while the polygon's own centroid would be about (3.33,3.33).
                _polygonCenter = _polygon.Envelope.Centroid;

                // A selected polygon object, if any, is offered in the dialog as the area the grid
                // may be reduced to.
                IGeoObject geoObject = GetSelectedGeoObject();

                SetGridPropertiesDialogViewModel vm = new SetGridPropertiesDialogViewModel(_dbSession, _classDefs, geoObject);

                bool? ok = DialogService.Instance.ShowDialog<SetGridPropertiesDialog>(_editViewMapVm, vm);
                if (ok != null && (bool)ok)
                {
                    _gridSize = vm.GridSize;
                    _classDef = vm.SelectedClass;
                    _subClassDef = vm.SelectedSubClass.SubClassDef;
                    _geoObject = vm.ReduceGridAreaToObject ? geoObject : null;

                    CreatePolygonElement(Color.DarkCyan);
                    // The preview grid covers the polygon's envelope, not its outline, and starts
                    // unrotated.
                    CreateGridSquareElement(_polygon.EnvelopeInternal);

                    CommandState = CommandEnumState.PreRotate;

                    MapControl.Refresh();

                    SetCursor(CursorType.Rotate);
                }
                else
                {
                    // Cancel discards the sketch, including the cached Z value, and waits for a
                    // new first vertex on a freshly looked-up Square layer.
                    Reset(true);
                    _targetLayer = _editViewMapVm.FindTargetLayer(GeoObjectType.Square);

                    SetCursor(CursorType.Default);
                    MapControl.Refresh();

                    CommandState = CommandEnumState.PreClick;
                }
                // Both paths clear the vertices; on the OK path the shape lives on in _polygon.
                _points.Clear();
            }
        }
        /// <summary>
        /// Prepares the map for sketching; if no class can hold squares, it reports an error and
        /// detaches instead.
        /// </summary>
        public override void Activate()
        {
            SetCursor(CursorType.Default);

            _targetLayer = _editViewMapVm.FindTargetLayer(GeoObjectType.Square);

            if (_classDefs == null)
            {
                // Queried only when the cache is empty.
                _classDefs = _dbSession.DbFacade.LoadClassDefs()
                    .Where(cd => cd.ObjectDef.GeoObjectDefs.Any(god => god.GeoObjectType == GeoObjectType.Square))
                    .ToList();

                if (!_classDefs.Any())
                {
                    DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.NoClassWithGeoObjectTypeSquareConnected, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);

                    Deactivate();
                    MapControl.Map.MapCursor = tkCursor.crsrMapDefault;
                    CommandState = CommandEnumState.Done;

                    // Clearing the cache makes the next activation query the database again.
                    _classDefs = null;

                    return;
                }
            }

            _editViewMapVm.UseDefaultContextMenu = false;
            _editViewMapVm.SelectedGeoObjectTyp = _editViewMapVm.GeoObjectTypes.First(got => got.GeoObjectType == GeoObjectType.Square);

            SetCursor(CursorType.Sketch);
            // cmNone stops the map's own cursor handling, and the Send flags make the control
            // raise the mouse events that the handlers below rely on.
            MapControl.Map.CursorMode = tkCursorMode.cmNone;
            MapControl.Map.SendMouseMove = true;
            MapControl.Map.SendMouseDown = true;
            MapControl.Map.SendMouseUp = true;
            MapControl.Map.MouseDownEvent += Map_MouseDownEvent;
            MapControl.Map.MouseUpEvent += Map_MouseUpEvent;
            MapControl.Map.MouseMoveEvent += Map_MouseMoveEvent;
            MapControl.Map.DblClick += Map_DblClick;
        }

        /// <summary>
        /// Removes every temporary drawing, restores the view model's flags and context menu, and
        /// detaches the handlers that Activate attached.
        /// </summary>
        public override void Deactivate()
        {
            RemoveElements();

            _editViewMapVm.CreateGridAndSquare = false;
            _editViewMapVm.UseDefaultContextMenu = true;

            MapControl.Map.MouseDownEvent -= Map_MouseDownEvent;
            MapControl.Map.MouseUpEvent -= Map_MouseUpEvent;
            MapControl.Map.MouseMoveEvent -= Map_MouseMoveEvent;
            MapControl.Map.DblClick -= Map_DblClick;
            MapControl.Map.MapCursor = tkCursor.crsrMapDefault;
            MapControl.Map.UDCursorHandle = 0;
        }

        /// <summary>
        /// Rotates the preview by the angle swept since the press, which is the current angle
        /// around the pivot minus _startAngle; a press at (10,-10) and a cursor at (10,10) relative
        /// to the pivot give 135 - 45 = 90 degrees.
        /// </summary>
        private void UpdateGridElements(bool ctrlActive, Point pt)
        {
            double angle = CalculateAngle(pt.X, pt.Y, _polygonCenter.X, _polygonCenter.Y) - _startAngle;

            if (ctrlActive)
            {
                angle = MapUtils.RoundToClosest(angle, AngleStep);
            }

            // Acts only while a link line exists, which MouseDown draws and MouseUp removes.
            if (_linkLineLayerHandle != -1)
            {
                string degreesMsg = string.Format(Strings.Rotate_0_degrees, angle.ToString("0.0"));
                _editViewMapVm.StatusBarText = degreesMsg + "  " + Strings.DoubleClickWhenFinishedToBuildTheSquares;

                DrawLinkLine(pt);

                // Rotation always starts from the unrotated copy, so the preview shows this drag's
                // angle alone and _lastAngle keeps only the latest drag.
                MultiPolygon tmpGeometry = (MultiPolygon)_gridSquareGeometry.Copy();

                // Rotates about the pivot, with the angle converted from degrees to radians.
                AffineTransformation transformation = new AffineTransformation(AffineTransformation.RotationInstance(Functions.DegreesToRadians(angle), _polygonCenter.X, _polygonCenter.Y));
                tmpGeometry = (MultiPolygon)transformation.Transform(tmpGeometry);

                _lastAngle = angle;
                Map.ClearDrawing(_gridLayerHandle);
                _gridLayerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
                uint color = ColorUtils.ColorToUInt(Color.DarkRed);
                foreach (Polygon poly in tmpGeometry.Geometries.OfType<Polygon>())
                    DrawPolygon(_gridLayerHandle, poly, null, color, 1);
            }
        }

        /// <summary>
        /// Builds the preview grid over the envelope with the chosen cell size and draws each cell
        /// in dark red on a new layer; the result is cast to MultiPolygon, so any other geometry
        /// type throws.
        /// </summary>
        private void CreateGridSquareElement(Envelope env)
        {
            _gridSquareGeometry = MapUtils.CreateGridAndSquare(_gridSize, env);

            uint color = ColorUtils.ColorToUInt(Color.DarkRed);
            MultiPolygon tmpGeometry = (MultiPolygon)_gridSquareGeometry;

            _gridLayerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            foreach (Polygon poly in tmpGeometry.Geometries.OfType<Polygon>())
                DrawPolygon(_gridLayerHandle, poly, null, color, 1);
        }
        /// <summary>
        /// Replaces the sketch drawing with the closed polygon outline and marks each coordinate,
        /// including the repeated closing one.
        /// </summary>
        private void CreatePolygonElement(Color color)
        {
            if (_layerHandle != -1)
                Map.ClearDrawing(_layerHandle);

            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            uint c = ColorUtils.ColorToUInt(color);
            DrawPolygon(_layerHandle, _polygon, null, c, 1);

            foreach (Coordinate coord in _polygon.Coordinates)
                DrawPoint(_layerHandle, coord.X, coord.Y, _vertexColor, _vertexSize, 255);
        }
        /// <summary>
        /// Draws a yellow line of width 2 from the pivot to the given point, replacing any earlier
        /// one.
        /// </summary>
        private void DrawLinkLine(Point pt)
        {
            uint color = ColorUtils.ColorToUInt(Color.Yellow);

            if (_linkLineLayerHandle != -1)
                Map.ClearDrawing(_linkLineLayerHandle);

            _linkLineLayerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Map.DrawLineEx(_linkLineLayerHandle, _polygonCenter.X, _polygonCenter.Y, pt.X, pt.Y, 2, color);
        }
        /// <summary>
        /// Finds one polygon object to offer for limiting the grid: first from the object tree
        /// selection, then from a single selected shape in the Polygon layer; returns null when
        /// nothing matches or anything throws.
        /// </summary>
        private IGeoObject GetSelectedGeoObject()
        {
            try
            {
                if (_editViewMapVm.SelectedObjectTreeItem != null)
                {
                    // Uses the node itself if it carries a polygon, otherwise its first child that
                    // does; if neither matches, the layer check below still runs.
                    if (_editViewMapVm.SelectedObjectTreeItem.GeoObject != null &&
                        _editViewMapVm.SelectedObjectTreeItem.GeoObject.Meta.GeoObjectType == GeoObjectType.Polygon)
                    {
                        return _editViewMapVm.SelectedObjectTreeItem.GeoObject;
                    }
                    else
                    {
                        EditObjectTreeItemViewModel vm = _editViewMapVm.SelectedObjectTreeItem.Children.FirstOrDefault(ch =>
                            ch.GeoObject != null && ch.GeoObject.Meta.GeoObjectType == GeoObjectType.Polygon);

                        if (vm != null)
                            return vm.GeoObject;
                    }
                }

                IFeatureLayer layer = _editViewMapVm.FindTargetLayer(GeoObjectType.Polygon);
                IShapefile shp = layer?.Shapefile;
                // The layer lookup is used only when exactly one shape is selected.
                if (shp != null && shp.NumSelected == 1)
                {
                    for (int i = 0; i < shp.NumShapes; i++)
                    {
                        if (shp.ShapeSelected[i])
                        {
                            IFeature selFeature = layer.GetFeature(i);
                            // Maps the shape to its tree node through the object id field.
                            int objectId = selFeature.GetInt32(_editViewMapVm.IdxObjObjectId);
                            EditObjectTreeItemViewModel vm = _editViewMapVm.EditViewMapDocumentViewModel.FindObjectNode(objectId, null);
                            if (vm != null)
                            {
                                // Falls back to the first child only; a node without children
                                // makes the index throw, and the catch then returns null.
                                if (vm.GeoObject != null && vm.GeoObject.Meta.GeoObjectType == GeoObjectType.Polygon)
                                    return vm.GeoObject;
                                else if (vm.Children[0].GeoObject != null && vm.Children[0].GeoObject.Meta.GeoObjectType == GeoObjectType.Polygon)
                                    return vm.Children[0].GeoObject;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Sets _zValue at most once per sketch, either asking or reusing the saved dialog model:
        /// UseForAllVertices or UseForEntireSession reuse its ZValue, otherwise the dialog is shown
        /// again.
        /// </summary>
        private void GetZValue()
        {
            if (_zValue != null)
                return;

            if (_editViewMapVm.SetZValueViewModel == null)
                _zValue = QueryForZValue();
            else
            {
                if (!_editViewMapVm.SetZValueViewModel.UseForAllVertices)
                    _zValue = _editViewMapVm.SetZValueViewModel.UseForEntireSession == false
                        ? QueryForZValue()
                        : _editViewMapVm.SetZValueViewModel.ZValue;
                else
                    _zValue = _editViewMapVm.SetZValueViewModel.ZValue;
            }
        }
        /// <summary>
        /// Shows the Z dialog; on OK the model is stored on the view model so later sketches can
        /// reuse it, and on cancel null is returned.
        /// </summary>
        private double? QueryForZValue()
        {
            SetZValueViewModel vm = new SetZValueViewModel();

            bool? ok = DialogService.Instance.ShowDialog<SetZValueDialog>(_editViewMapVm, vm);
            if (ok == null || !(bool)ok)
                return null;

            _editViewMapVm.SetZValueViewModel = vm;

            return _editViewMapVm.SetZValueViewModel.ZValue;
        }
        /// <summary>
        /// Clears all three temporary layers, marks them absent, forgets the vertices and the
        /// preview grid, and repaints.
        /// </summary>
        private void RemoveElements()
        {
            if (_layerHandle != -1)
                Map.ClearDrawing(_layerHandle);

            _layerHandle = -1;

            if (_gridLayerHandle != -1)
                Map.ClearDrawing(_gridLayerHandle);

            _gridLayerHandle = -1;

            if (_linkLineLayerHandle != -1)
                Map.ClearDrawing(_linkLineLayerHandle);

            _linkLineLayerHandle = -1;

            _points = null;
            _gridSquareGeometry = null;

            MapControl.Refresh();
        }

        /// <summary>
        /// Returns the direction of (x, y) seen from (startX, startY) in degrees, measured from
        /// straight down (negative Y) and growing counterclockwise: from the origin, (10,-10) gives
        /// 45, (10,10) gives 180 - 45 = 135, (-10,10) gives 180 + 45 = 225 and (-10,-10) gives -45.
        /// </summary>
        private static double CalculateAngle(double x, double y, double startX, double startY)
        {
            // Exact axis cases return fixed values without an arctangent: level to the left gives
            // 45, level to the right gives -45, and directly above or below gives 0.
            if (x < startX)
            {
                //                     /|
                //                    / |
                //                   /  |   W
                //                  /   |
                //                 /    |
                //                /     |
                //                ------.   (startX, startY)
                double opp = startX - x;

                if (y < startY)
                {
                    // \  |
                    //  \ |
                    //   \|
                    //    ------.
                    double adj = startY - y;
                    // Lower-left points give 0 to -90.
                    return -Functions.RadiansToDegrees(Math.Atan(opp / adj));
                }
                else if (y > startY)
                {
                    //             .------
                    //            /|
                    //           / |
                    //          /  |
                    double adj = y - startY;
                    // Upper-left points give 180 to 270.
                    return 180.0 + Functions.RadiansToDegrees(Math.Atan(opp / adj));
                }
                else
                    return 45.0;
            }
            else if (x > startX)
            {
                //                     _|  W
                //                    / |
                //                   /  |
                //                  /   |
                //                 /    |
                //                /     |
                //      (startX, startY).
                double opp = x - startX;

                if (y < startY)
                {
                    //    -------.
                    //     \    |
                    //      \   |
                    //       \  |
                    //        \ |
                    //         \|
                    double adj = startY - y;
                    // Lower-right points give 0 to 90.
                    return Functions.RadiansToDegrees(Math.Atan(opp / adj));
                }
                else if (y > startY)
                {
                    //       .------
                    //       |\
                    //       | \
                    //       |  \
                    double adj = y - startY;
                    // Upper-right points give 90 to 180.
                    return 180.0 - Functions.RadiansToDegrees(Math.Atan(opp / adj));
                }
                else
                    return -45.0;
            }
            else
                return 0.0;
        }
        /// <summary>
        /// Builds the real squares: it checks the target layer, gets the rotated cell polygons,
        /// then for each one creates a database object, a shapefile feature and a geo object, and
        /// registers them with the tree, the undo list and the edit events; errors are logged, and
        /// the finally block restores the view model either way.
        /// </summary>
        private void CompleteGrid()
        {
            // Saved so the finally block can restore it after it is switched off below.
            bool editMode = _editViewMapVm.IntrasisObjectEditMode;
            try
            {
                uint nt0 = Kernel32.GetTickCount();

                // Preview drawings are removed before the building starts.
                RemoveElements();

                SetCursor(CursorType.Default);

                CommandState = CommandEnumState.Done;
                MapControl.Refresh();

                ProgressDialogManager.ShowProgress(_editViewMapVm, Strings.CreatingSquaresForGrids, Strings.Intrasis, ProgressType.Busy);

                // A missing layer, or one that changed since activation, ends the run here; the
                // finally block still restores state.
                IFeatureLayer layer = _editViewMapVm.FindTargetLayer(GeoObjectType.Square);
                //If the user has cancelled the operation after this dialog is closed - do not complete. 
                if (layer == null || layer.Name != _targetLayer.Name)
                    return;

                Geometry geometry = _geoObject?.Geometry;
                // Passes the kept polygon object's geometry, or null, and the last drag's angle,
                // which rotates the grid.
                List<Polygon> squares = MapUtils.CreateGridAndSquare(null, _zValue, _gridSize, _polygon, geometry, _lastAngle);

                if (squares == null)
                {
                    DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.ErrorCreatingGrid, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                ProgressDialogManager.SetProgressMessage(Strings.BuildingGeoObjectsForAll_0_Squares, squares.Count);

                // must be zero, or else we start looping back to the original method when creating objects
                _editViewMapVm.CreateFeatureMethod = CreateFeatureMethod.New;

                // -1 means the class has no matching attribute; both X and Y must exist for
                // coordinates to be written.
                int xIdx = -1, yIdx = -1;
                List<IAttributeMember> ams = _classDef.ObjectDef.AttributeMembers
                    .Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType == ZentafenDataType.Decimal)
                    .ToList();

                // Matches only visible decimal attributes labelled X or Y, in any letter case.
                IAttributeMember xAttDef = ams.FirstOrDefault(am => am.AttributeDef.Label.ToUpper() == @"X");
                IAttributeMember yAttDef = ams.FirstOrDefault(am => am.AttributeDef.Label.ToUpper() == @"Y");

                if (xAttDef != null)
                    xIdx = xAttDef.AttributeDefId;

                if (yAttDef != null)
                    yIdx = yAttDef.AttributeDefId;

                // we don't need to see the attribute dialog window and a pop up menu when drawing the shape
                _editViewMapVm.IntrasisObjectEditMode = false;

                // First throws if no Square geo object definition or default Square symbol exists;
                // the catch logs it.
                IGeoObjectDef geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().First(god => god.GeoObjectType == GeoObjectType.Square);
                ISymbolDef symbolDef = _classDef.DefaultSymbolDefs.First(sd => sd.GeoDef.GeoObjectType == GeoObjectType.Square);

                // Passed by ref into GenerateGeoObject, so whatever it stores there carries over
                // to the next square.
                IObject geoObjectType = null;
                int geoObjectTypeId = geoObjectDef.MetaId;
                foreach (Polygon poly in squares)
                {
                    Zentafen.Db.Common.IObject iObject = _dbSession.DbFacade.DataDAO.CreateObject(_classDef, _subClassDef, true, false);
                    _editViewMapVm.EditViewMapDocumentViewModel.AddObjectNode(iObject);

                    IFeature newShape = layer.Shapefile.CreateFeature();
                    newShape.Shape = poly.ToShape();
                    // The object id is written as 0, while the public id links the feature to the
                    // new object.
                    newShape.SetInt32(_editViewMapVm.IdxGeoObjectId, _dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject());
                    newShape.SetInt32(_editViewMapVm.IdxObjObjectId, 0);
                    newShape.SetInt32(_editViewMapVm.IdxObjPublicId, iObject.PublicId);
                    newShape.SetInt32(_editViewMapVm.IdxSymbolId, symbolDef.SymbolId);
                    newShape.SetInt32(_editViewMapVm.IdxClassId, _classDef.MetaId);

                    IGeoObject geoObject = _editViewMapVm.GenerateGeoObject(OgcGeometryType.Polygon, ref geoObjectType, ref geoObjectTypeId, ref geoObjectDef, newShape, symbolDef.SymbolId);
                    geoObject.Symbol = symbolDef;
                    _editViewMapVm.EditViewMapDocumentViewModel.GeoObjectChanged(geoObject.Object.PublicId);

                    // Each feature is added to the map's undo list as a shape addition.
                    MapControl.Map.UndoList.Add(tkUndoOperation.uoAddShape, layer.LayerHandle, newShape.Index);

                    _editViewMapVm.engineEditEvents_OnCreateFeature(newShape);

                    geoObject.ObjectId = iObject.ObjectId;

                    _dbSession.DbFacade.DataDAO.AddGeoObject(geoObject, iObject);

                    // Populate X and Y fields
                    if (xIdx != -1 && yIdx != -1)
                    {
                        // X and Y are the lower-left corner of the square's envelope: a cell
                        // spanning (100,200) to (105,205) gets X 100, Y 200 and the name "X= 100
                        // Y= 200".
                        double xValue = geoObject.Geometry.EnvelopeInternal.MinX;
                        double yValue = geoObject.Geometry.EnvelopeInternal.MinY;

                        iObject.GetAttribute(xIdx).AttributeValues[0].Value = UtilFunctions.DoubleToString(xValue);
                        iObject.GetAttribute(yIdx).AttributeValues[0].Value = UtilFunctions.DoubleToString(yValue);
                        iObject.Name = $"X= {xValue} Y= {yValue}";
                    }

                    _editViewMapVm.EditViewMapDocumentViewModel.AddNewGeoObject(iObject.PublicId, geoObject, poly);
                }

                // A Z value chosen for all vertices but not for the whole session applies to this
                // grid only; clearing the flag makes the next sketch ask again.
                if (_editViewMapVm.SetZValueViewModel != null)
                {
                    if (!_editViewMapVm.SetZValueViewModel.UseForEntireSession && _editViewMapVm.SetZValueViewModel.UseForAllVertices)
                        _editViewMapVm.SetZValueViewModel.UseForAllVertices = false;
                }

                // GetTickCount counts milliseconds as an unsigned value, so the subtraction stays
                // correct across a wrap; 12500 ms logs as 12.5.
                double tmpTime = (Kernel32.GetTickCount() - nt0) / 1000D;
                Kernel32.DebugLog("CompleteGrid() completed in {0} seconds", tmpTime.ToString("0.0"));

                // Re-evaluates the category expressions so the new features get their categories.
                layer.Shapefile.Categories.ApplyExpressions();

                MapControl.Refresh();
                // Returns to PreClick with all sketch data and the Z value cleared.
                Reset();
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                // Runs on success, early return and error alike.
                _editViewMapVm.CreateGridAndSquare = false;
                _editViewMapVm.IntrasisObjectEditMode = editMode;

                if (ProgressDialogManager.IsOpen)
                    ProgressDialogManager.CloseProgress();
            }
        }

        /// <summary>
        /// Clears all per-sketch data; isDone true leaves the state at Done, while false or null
        /// gives PreClick.
        /// </summary>
        private void Reset(bool? isDone = false)
        {
            CommandState = isDone != null && (bool)isDone ? CommandEnumState.Done : CommandEnumState.PreClick;
            _classDef = null;
            _subClassDef = null;
            SetCursor(CursorType.Default);
            _targetLayer = null;
            _geoObject = null;
            // Default cell size until the dialog sets a new one.
            _gridSize = 1.0;
            _gridSquareGeometry = null;
            _points = [];
            _polygon = null;
            _polygonCenter = null;
            _startAngle = 0.0f;
            _zValue = null;
        }
        #endregion Methods

        #region Other Stuff
        /// <summary>
        /// Workflow steps: PreClick waits for the first vertex, RubberBand collects vertices,
        /// PreRotate shows the polygon and grid and waits for a drag or double-click, Rotate is a
        /// drag in progress, and Done ends the run.
        /// </summary>
        private enum CommandEnumState
        {
            PreClick,
            RubberBand,
            PreRotate,
            Rotate,
            Done
        }
        #endregion Other Stuff
    }
}
