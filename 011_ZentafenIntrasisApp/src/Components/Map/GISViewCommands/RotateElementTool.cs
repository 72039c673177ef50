/*
 * Rotates one selected graphics element around its centroid by dragging, and otherwise acts as a
 * box or click selection tool. Activate gathers the draw layers and their selection layers, and
 * ActivateActiveLayer sets _activeGeometry only when exactly one element is selected. A null,
 * point or multipoint _activeGeometry makes mouse-up select by extent; any other geometry makes a
 * drag rotate it. During a drag, mouse-move redraws a rotated preview on a temporary drawing
 * layer. Mouse-up applies the angle turned since mouse-down to the shape, and then to its copy in
 * the matching selection layer or to its text label. Non-null _startX and _startY mark a drag in
 * progress and are cleared once a selection or rotation finishes.
 */
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class RotateElementTool : DrawToolBase
    {
        private readonly IMapViewModel _mapViewModel;
        /// <summary>
        /// Layer, shape, geometry and selection object of the single selected element; all are set
        /// together in ActivateActiveLayer.
        /// </summary>
        private IFeatureLayer? _activeLayer;
        private MapWinGIS.Shape? _activeShape;
        private NetTopologySuite.Geometries.Geometry? _activeGeometry;
        /// <summary>
        /// Selection layer holding the copy of the active shape; it stays null for the label-extent
        /// layer, and rotation then turns the text label instead.
        /// </summary>
        private Zentafen.Map.Interfaces.IFeatureLayer? _selectionLayer;


        private SortedList<DrawLayerType, IFeatureLayer> _layers;
        private SortedList<DrawLayerType, IFeatureLayer> _selectionLayers;
        /// <summary>
        /// Result of the last SelectByExtent, one list per draw layer that received an entry.
        /// </summary>
        private readonly SortedList<DrawLayerType, List<DrawSelectionObject>> _slSelectedItems;
        private DrawSelectionObject? _activeSelectionObject;

        /// <summary>
        /// Handle of the preview drawing; -1 means no preview exists and nothing needs clearing.
        /// </summary>
        private int _layerHandle;
        private double _mouseDownX;
        private double _mouseDownY;
        /// <summary>
        /// In selection mode this is the press point; in rotation mode it is the centroid, the
        /// pivot for Angle.
        /// </summary>
        private double? _startX;
        private double? _startY;
        /// <summary>
        /// Angle from the centroid to the press point; the rotation applied is the current angle
        /// minus this value.
        /// </summary>
        private double _initialAngle;
        private readonly uint _color;

        public RotateElementTool(IMapViewModel mapViewModel, Zentafen.Map.Map.WpfMapControl map) : base( map)
        {
            _mapViewModel = mapViewModel;
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            _color = Zentafen.Map.Utils.ColorUtils.ColorToUInt(System.Drawing.Color.DarkKhaki);

            _slSelectedItems = new SortedList<DrawLayerType, List<DrawSelectionObject>>();
        }

        private void Map_MouseDownEvent(object sender, AxMapWinGIS._DMapEvents_MouseDownEvent e)
        {
            double x = 0;
            double y = 0;

            // With no single active geometry, or a single point, mouse-down starts a selection
            // box. Otherwise it starts a rotation.
            if (_activeGeometry == null || _activeGeometry.OgcGeometryType == OgcGeometryType.Point || _activeGeometry.OgcGeometryType == OgcGeometryType.MultiPoint)
            {
                // Button value 2 is ignored and does not start a selection box.
                if (e.button == 2)
                {
                    return;
                }

                Map.PixelToProj(e.x, e.y, ref x, ref y);

                _mouseDownX = x;
                _mouseDownY = y;

                _startX = x;
                _startY = y;

                Kernel32.DebugLog($"Map_MouseDownEvent() x: {x} y: {y}");
            }
            else
            {
                if (_activeGeometry.OgcGeometryType == OgcGeometryType.Point || _activeGeometry.OgcGeometryType == OgcGeometryType.MultiPoint)
                {
                    return;
                }

                // In rotation mode both the press point and the centroid are kept: the centroid
                // for the angle, the press point for a click-select.
                Map.PixelToProj(e.x, e.y, ref x, ref y);

                NetTopologySuite.Geometries.Point point = _activeGeometry.Centroid;

                _mouseDownX = x;
                _mouseDownY = y;

                _startX = point.X;
                _startY = point.Y;

                _initialAngle = Angle(point.X, point.Y, x, y);

                Kernel32.DebugLog($"Map_MouseDownEvent() x: {x} y: {y}");
            }
        }

        private void Map_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
        {
            // No drag in progress, e.g. after a right press in selection mode, so release does
            // nothing.
            if (!_startX.HasValue || !_startY.HasValue)
            {
                return;
            }

            double x = 0;
            double y = 0;
            Map.PixelToProj(e.x, e.y, ref x, ref y);

            Kernel32.DebugLog($"Map_MouseUpEvent() _startX: {_startX.Value} _startY: {_startY.Value}");
            Kernel32.DebugLog($"Map_MouseUpEvent() x: {x} y: {y}");


            if (_activeGeometry == null || _activeGeometry.OgcGeometryType == OgcGeometryType.Point || _activeGeometry.OgcGeometryType == OgcGeometryType.MultiPoint)
            {
                double minX = Math.Min(_startX.Value, x);
                double minY = Math.Min(_startY.Value, y);
                double maxX = Math.Max(_startX.Value, x);
                double maxY = Math.Max(_startY.Value, y);

                ExtentsClass bBox = new ();
                bBox.SetBounds(minX, minY, 0, maxX, maxY, 0);

                // A click without dragging gives a zero-size box; it is widened by an 8-pixel map
                // distance so shapes near the click can still hit.
                if(bBox.Width == 0 || bBox.Height == 0)
                {
                    double expandX = MapControl.PixelDistanceToMapDistanceX(MapControl.ActualWidth, 8);
                    double expandY = MapControl.PixelDistanceToMapDistanceY(MapControl.ActualHeight, 8);
                    bBox.Expand(expandX, expandY,  false);
                }

                // The shift state is cast straight to the selection mode; value 0 replaces the
                // current selection.
                MouseSelectMode selectMode = (MouseSelectMode)e.shift;

                SelectByExtent(_layers, _selectionLayers, selectMode, bBox);

                return;
            }

            // Angle is measured from the centroid held in _startX and _startY. Pressing at angle
            // 30 and releasing at angle 120 gives 90, which is converted to radians.
            double deltaAngle = Angle(_startX.Value, _startY.Value, x, y) - _initialAngle;

            // A turn below 0.1 counts as a click: the preview is removed and a selection by box
            // runs from the press point to the release point.
            if (Math.Abs(deltaAngle) < 0.1)
            {
                // erase image
                if (_layerHandle != -1)
                {
                    Map.ClearDrawing(_layerHandle);
                }
                _layerHandle = -1;

                // perform select
                MouseSelectMode selectMode = (MouseSelectMode)e.shift;

                ExtentsClass bBox = new();
                double minX = Math.Min(_mouseDownX, x);
                double minY = Math.Min(_mouseDownY, y);
                double maxX = Math.Max(_mouseDownX, x);
                double maxY = Math.Max(_mouseDownY, y);

                bBox.SetBounds(minX, minY, 0, maxX, maxY, 0);
                if (bBox.Width == 0 || bBox.Height == 0)
                {
                    double expandX = MapControl.PixelDistanceToMapDistanceX(MapControl.ActualWidth, 8);
                    double expandY = MapControl.PixelDistanceToMapDistanceY(MapControl.ActualHeight, 8);
                    bBox.Expand(expandX, expandY, false);
                }

                SelectByExtent(_layers, _selectionLayers, selectMode, bBox);
                _startX = null;
                _startY = null;
                return;
            }


            AffineTransformation? affineTransformation = new AffineTransformation();
            double ar = Zentafen.SystemUtils.Functions.DegreesToRadians(deltaAngle);

            NetTopologySuite.Geometries.Point point = _activeGeometry.Centroid;
            affineTransformation.Rotate(ar, point.X, point.Y);

            // The shape type is taken from the original shape, so the rotated geometry is written
            // back as the same type at the same index.
            NetTopologySuite.Geometries.Geometry transformedGeometry = affineTransformation.Transform(_activeGeometry);

            ShapeClass shpRotated = new ShapeClass();
            shpRotated.Create(_activeShape.ShapeType);
            shpRotated.ImportFromGeometry(transformedGeometry);
            _activeLayer.Shapefile.EditUpdateShape(_activeSelectionObject.DrawShpId, shpRotated);

            // Storing the rotated geometry lets the next drag start from the new orientation.
            _activeGeometry = transformedGeometry;

            if(_selectionLayer == null)
            {
                // Label index equals DrawShpId because NewTextTool appends extent shapes in label
                // order. Label rotation is reduced by the angle, opposite in sign to the rotation
                // applied to the geometry.
                int layerHandle = MapControl.GetTextDrawingLayerHandle();
                MapWinGIS.Labels? labels = MapControl.Map.get_DrawingLabels(layerHandle);
                MapWinGIS.Label? label = labels.get_Label(_activeSelectionObject.DrawShpId, 0);
                label.Rotation -= deltaAngle;
            }

            if (_selectionLayer != null)
            {
                // The selection copy is rotated with the same transform and pivot, so it stays on
                // top of the rotated element.
                MapWinGIS.Shape selectionShape = _selectionLayer.Shapefile.get_Shape(_activeSelectionObject.SelectShpId);

                transformedGeometry = affineTransformation.Transform(selectionShape.ToGeometry());
                shpRotated = new ShapeClass();
                shpRotated.Create(_activeShape.ShapeType);
                shpRotated.ImportFromGeometry(transformedGeometry);
                _selectionLayer.Shapefile.EditUpdateShape(_activeSelectionObject.SelectShpId, shpRotated);
            }

            if (_layerHandle != -1)
            {
                Map.ClearDrawing(_layerHandle);
            }
            _layerHandle = -1;

            // Preview is cleared before the redraw so only the updated shapes remain visible.
            Map.Redraw();

            _startX = null;
            _startY = null;
        }

        private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
        {
            // Preview runs only in rotation mode; a selection drag draws no box.
            if (_activeGeometry == null)
            {
                return;
            }
            if (!_startX.HasValue || !_startY.HasValue)
            {
                return;
            }
            double projectedX = 0;
            double projectedY = 0;
            Map.PixelToProj(e.x, e.y, ref projectedX, ref projectedY);
            Draw(projectedX, projectedY);
        }

        private void Draw(double x, double y)
        {
            if (_startX == null || _startY == null)
            {
                return;
            }

            if (_layerHandle != -1)
            {
                Map.ClearDrawing(_layerHandle);
            }
            // A new drawing is created on each move after clearing the previous one, so one
            // preview frame is shown at a time.
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            double r = Angle(_startX.Value, _startY.Value, x, y) - _initialAngle;

            AffineTransformation? affineTransformation = new AffineTransformation();
            double ar = Zentafen.SystemUtils.Functions.DegreesToRadians(r);

            NetTopologySuite.Geometries.Point point = _activeGeometry.Centroid;
            affineTransformation.Rotate(ar, point.X, point.Y);

            NetTopologySuite.Geometries.Geometry transformedGeometry = affineTransformation.Transform(_activeGeometry);

            // Only single polygons and line strings get a preview; other geometry types move
            // without one.
            if (transformedGeometry is Polygon polygon)
            {
                DrawPolygon(_layerHandle, polygon, _color, null, null, 128);
            }
            else if (transformedGeometry is LineString lineString)
            {
                DrawLineString(_layerHandle, lineString, _color, 3);
            }
        }

        public void SelectByExtent(SortedList<DrawLayerType, IFeatureLayer> layers, SortedList<DrawLayerType, IFeatureLayer> selectionLayers, MouseSelectMode selectMode, MapWinGIS.ExtentsClass bBox)
        {
            try
            {
                // Entries are rebuilt from scratch, so each draw layer key is added at most once
                // in the loop below.
                _slSelectedItems.Clear();
                foreach (DrawLayerType drawLayerType in layers.Keys)
                {
                    MapWinGIS.IShapefile shapeFile = layers[drawLayerType].Shapefile;

                    if (!selectionLayers.TryGetValue(drawLayerType, out Zentafen.Map.Interfaces.IFeatureLayer? selectionLayer))
                    {
                        continue;
                    }

                    // For LabelExtent the selection layer is the label-extent layer itself, so
                    // clearing it would delete the label extents.
                    if (drawLayerType != DrawLayerType.LabelExtent)
                    {
                        selectionLayer.Shapefile.EditClear();
                    }

                    // set
                    selectionLayer.Visible = true;

                    // Replace mode drops the previous selection before the box is tested; add and
                    // toggle modes keep it.
                    if (selectMode == 0)
                    {
                        shapeFile.SelectNone();
                    }

                    shapeFile.SelectionAppearance = tkSelectionAppearance.saDrawingOptions;

                    // store result
                    object resultObject = new object();

                    // In replace mode, layers with no hits get no entry in the selected-items list.
                    if (!shapeFile.SelectShapes(bBox, 0, SelectMode.INTERSECTION, ref resultObject) && selectMode == 0)
                    {
                        continue;
                    }

                    // select labels if draw layer is LabelExtent
                    MapWinGIS.Labels? drawLabels = drawLayerType == DrawLayerType.LabelExtent ? _mapViewModel.MapControl.Map.get_DrawingLabels(MapControl.GetTextDrawingLayerHandle()) : null;

                    _slSelectedItems.Add(drawLayerType, new List<DrawSelectionObject>());

                    if (resultObject is int[] shpIndexes)
                    {
                        // LabelExtentLayer
                        if (DrawLayerType.LabelExtent == drawLayerType)
                        {
                            // Label-extent hits are listed here; this layer gets no copy in a
                            // selection layer because it is its own selection layer.
                            foreach (int shpIndex in shpIndexes)
                            {
                                // Toggle flips each hit, so a shape that is hit twice ends up
                                // deselected; other modes set it selected.
                                if (selectMode == MouseSelectMode.ToggleSelected)
                                {
                                    shapeFile.set_ShapeSelected(shpIndex, !shapeFile.get_ShapeSelected(shpIndex));
                                }
                                else
                                {
                                    shapeFile.set_ShapeSelected(shpIndex, true);
                                }

                                if (shapeFile.get_ShapeSelected(shpIndex))
                                {
                                    Kernel32.DebugLog($"Selected# {shpIndex}");
                                }

                                if (shapeFile.get_ShapeSelected(shpIndex))
                                {
                                    _slSelectedItems[drawLayerType].Add(new DrawSelectionObject(drawLayerType, shpIndex));
                                    if (drawLabels != null)
                                    {
                                        drawLabels.get_Label(shpIndex, 0);
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (int shpIndex in shpIndexes)
                            {
                                if (selectMode == MouseSelectMode.ToggleSelected)
                                {
                                    shapeFile.set_ShapeSelected(shpIndex, !shapeFile.get_ShapeSelected(shpIndex));
                                }
                                else
                                {
                                    shapeFile.set_ShapeSelected(shpIndex, true);
                                }
                            }
                        }
                    }

                    // Every shape selected now gets an entry and a copy, so shapes kept selected by
                    // the add and toggle modes keep theirs.
                    for (int shpIndex = 0; drawLayerType != DrawLayerType.LabelExtent && shpIndex < shapeFile.NumShapes; shpIndex++)
                    {
                        if (shapeFile.get_ShapeSelected(shpIndex))
                        {
                            _slSelectedItems[drawLayerType].Add(new DrawSelectionObject(drawLayerType, shpIndex));

                            MapWinGIS.Shape shape = shapeFile.get_Shape(shpIndex).Clone();
                            int addedShpIndex = selectionLayer.Shapefile.EditAddShape(shape);

                            // Field 0 of the copy stores the source shape index, linking it back
                            // to the element.
                            selectionLayer.Shapefile.EditCellValue(0, addedShpIndex, shpIndex);
                        }
                    }

                    // show
                    selectionLayer.Visible = true;
                }

                // The new selection may leave exactly one element, switching the tool into
                // rotation mode, or several, switching it back to selection.
                ActivateActiveLayer();

                _startX = null;
                _startY = null;

                Map.Redraw();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure skips ActivateActiveLayer and
                // the redraw.
                Kernel32.DebugLog($"SelectByExtent() Exception: {ex}");
            }
        }

        public override void Activate()
        {
            // Draw layers that do not exist are left out, so SelectByExtent iterates only existing
            // layers.
            _layers = new SortedList<DrawLayerType, IFeatureLayer>();
            foreach (var layer in DrawLayerTypes)
            {
                IFeatureLayer? featureLayer = _mapViewModel.GetDrawLayer(layer);
                if(featureLayer != null)
                {
                    _layers.Add(layer, featureLayer);
                }
            }

            // Each draw layer maps to the layer that shows its selected copies; LabelExtent maps
            // to itself.
            _selectionLayers = new SortedList<DrawLayerType, IFeatureLayer>()
            {
                {DrawLayerType.Point, _mapViewModel.GetDrawLayer(DrawLayerType.PointSelection)},
                {DrawLayerType.Polyline, _mapViewModel.GetDrawLayer(DrawLayerType.PolylineSelection) },
                {DrawLayerType.Polygon, _mapViewModel.GetDrawLayer(DrawLayerType.PolygonSelection) },
                { DrawLayerType.LabelExtent, _mapViewModel.GetDrawLayer(DrawLayerType.LabelExtent ) }
            };

            // A selection made before activation puts the tool straight into rotation mode.
            ActivateActiveLayer();

            MapControl.Map.CursorMode = tkCursorMode.cmNone;
            SetCursor(Zentafen.Map.Commands.CursorType.Rotate);
            MapControl.Map.SendMouseDown = true;
            MapControl.Map.SendMouseUp = true;
            MapControl.Map.SendMouseMove = true;
            MapControl.Map.MouseDownEvent += Map_MouseDownEvent;
            MapControl.Map.MouseUpEvent += Map_MouseUpEvent;
            MapControl.Map.MouseMoveEvent += Map_MouseMoveEvent;
        }

        private void ActivateActiveLayer()
        {
            int selectionHandle = MapControl.SelectedGraphicsElementCount(out var resultLayers);
            // Rotation mode requires exactly one selected element in exactly one layer; anything
            // else clears the active state.
            if (resultLayers.Count == 1 && selectionHandle == 1)
            {
                _activeLayer = resultLayers.First();

                // The first selected shape index becomes the active element and its selection
                // object.
                for (int i = 0; i < _activeLayer.Shapefile.NumShapes; i++)
                {
                    if (_activeLayer.Shapefile.get_ShapeSelected(i))
                    {
                        _activeShape = _activeLayer.Shapefile.get_Shape(i);
                        DrawLayerType drawLayerType = _activeLayer.ToDrawLayerType();
                        _activeSelectionObject = new DrawSelectionObject(drawLayerType, i);
                        _activeGeometry = _activeShape.ToGeometry();
                        break;
                    }
                }

                _selectionLayer = null;
                // The layer named "LabelExtent" gets no selection layer, so rotation goes to the
                // text label.
                if (_activeLayer != null && _activeLayer.Name != "LabelExtent")
                {
                    switch (_activeLayer.GeoObjectType)
                    {
                        case GeoObjectType.Bb:
                            _selectionLayer = _mapViewModel.GetDrawLayer(DrawLayerType.PointSelection);
                            break;
                        case GeoObjectType.Spr:
                            _selectionLayer = _mapViewModel.GetDrawLayer(DrawLayerType.PolylineSelection);
                            break;
                        case GeoObjectType.Bbb:
                            _selectionLayer = _mapViewModel.GetDrawLayer(DrawLayerType.PolygonSelection);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                _activeLayer = null;
                _activeShape = null;
                _activeSelectionObject = null;
                _activeGeometry = null;
            }
        }

        public override void Deactivate()
        {
            // Removes the three handlers that Activate added, so mouse events stop reaching this
            // tool.
            MapControl.Map.MouseDownEvent -= Map_MouseDownEvent;
            MapControl.Map.MouseUpEvent -= Map_MouseUpEvent;
            MapControl.Map.MouseMoveEvent -= Map_MouseMoveEvent;
        }
    }
}
