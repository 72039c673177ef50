/*
 * Lets the user draw a polyline on the map. Each mouse release adds a vertex in map coordinates,
 * and each mouse move redraws a temporary sketch that runs on to the cursor. A double-click turns
 * the collected vertices into a shape in the polyline draw layer. The sketch lives in a MapWinGIS
 * drawing layer whose handle is kept in _layerHandle, where -1 means no drawing is open. Activate
 * must run before any clicks, since it fetches the target layer and subscribes the handlers that
 * Deactivate removes.
 */
using AxMapWinGIS;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using Point = MapWinGIS.Point;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class NewLineTool : DrawToolBase
    {
        private readonly IMapViewModel _mapViewModel;
        private IFeatureLayer _featureLayer;
        /// <summary>
        /// Vertices collected so far, in projected map coordinates. The list is null until the
        /// first mouse release, which lets Map_MouseMoveEvent skip drawing before any vertex
        /// exists.
        /// </summary>
        private List<Point> _points;
        private int _layerHandle;
        private readonly ISimpleLineSymbol _lineSymbol;

        private readonly int _lineWidth;
        private readonly uint _lineColor;
        private readonly uint _vertexColor;
        private readonly int _vertexSize;

        public NewLineTool(IMapViewModel mapViewModel, Zentafen.Map.Map.WpfMapControl map) : base(map)
        {
            _mapViewModel = mapViewModel;
            MapControl.RestoreSelectable();
            // A drawing is opened up front so that the first Draw has a handle to clear.
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Kernel32.DebugTrace($"NewLineTool() NewDrawing() layerHandle: {_layerHandle}");
            _lineWidth = 2;
            _lineColor = ColorUtils.ColorToUInt(System.Drawing.Color.DarkRed);
            _vertexColor = ColorUtils.ColorToUInt(System.Drawing.Color.Blue);
            _vertexSize = 5;
            _lineSymbol = new SimpleLineSymbol(2, System.Windows.Media.Colors.DarkRed, Db.Common.LineSymbolStyle.Solid);
        }


        private void Map_DblClick(object? sender, EventArgs e)
        {
            // Assumes Activate already set _featureLayer and that the layer has a shapefile.
            var shapefile = _featureLayer!.Shapefile;
            var shape = new ShapeClass();
            shape.Create(shapefile!.ShapefileType);
            foreach (var point in _points)
            {
                // AddPoint returns the new vertex index, and set_Point uses it to store the
                // collected Point object at that position.
                var pointIndex = shape.AddPoint(point.x, point.y);
                shape.set_Point(pointIndex, point);
            }

            var shapeindex = shapefile.EditAddShape(shape);
            AddCategorySymbol(shapeindex, shapefile, _lineSymbol);
            // The list is emptied, not nulled, so later mouse moves still call Draw, which returns
            // at once while the list is empty.
            _points.Clear();
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewLineTool: ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }

            // -1 tells Draw not to clear a drawing that is already gone; the next vertex opens a
            // fresh one.
            _layerHandle = -1;
            Map.Redraw();
        }


        private void Map_MouseUpEvent(object? sender, _DMapEvents_MouseUpEvent e)
        {
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            var point = new PointClass()
            {
                x = projX,
                y = projY
            };
            _points ??= new List<Point>();
            _points.Add(point);
            Draw();
        }

        private void Map_MouseMoveEvent(object? sender, _DMapEvents_MouseMoveEvent e)
        {
            if (_points == null) { return; }
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            Draw(projX, projY);
        }

        /// <summary>
        /// Replaces the sketch with a marker at every vertex and a line through them all, passing
        /// the optional cursor position on to DrawLine.
        /// </summary>
        private void Draw(double? lastX = null, double? lastY = null)
        {
            // Returns when the list is null or empty.
            if (!(_points?.Count > 0)) { return; }
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewLineTool.Draw() ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }

            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Kernel32.DebugTrace($"NewLineTool.Draw() NewDrawing() layerHandle: {_layerHandle}");
            foreach (var point in _points!)
            {
                DrawPoint(_layerHandle, point.x, point.y, _vertexColor, _vertexSize);
            }

            DrawLine(_layerHandle, _points, lastX, lastY, _lineColor, _lineWidth);
        }

        public override void Activate()
        {
            _featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Polyline);
            // Map_MouseUpEvent to set a vertex.
            // Map_MouseMove to create rubber band line
            // Map_DblCick to create an Item.
            Map.CursorMode = MapWinGIS.tkCursorMode.cmAddShape;
            Map.MapCursor = MapWinGIS.tkCursor.crsrCross;
            // These flags make the control raise the mouse move and mouse up events that the
            // handlers below depend on.
            Map.SendMouseMove = true;
            Map.SendMouseUp = true;
            Map.MouseUpEvent += Map_MouseUpEvent;
            Map.MouseMoveEvent += Map_MouseMoveEvent;
            Map.DblClick += Map_DblClick;
        }

        /// <summary>
        /// Only unsubscribes the handlers; the current sketch and the collected vertices are left
        /// as they are.
        /// </summary>
        public override void Deactivate()
        {
            Map.MouseUpEvent -= Map_MouseUpEvent;
            Map.MouseMoveEvent -= Map_MouseMoveEvent;
            Map.DblClick -= Map_DblClick;
        }
    }
}
