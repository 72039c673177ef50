/*
 * Lets the user sketch a freehand line by dragging on the map and stores it in the polyline draw
 * layer's shapefile. Mouse-down starts a new point list in map coordinates. Each mouse-move
 * appends the cursor position and draws the new segment into a temporary drawing layer. Mouse-up
 * turns the collected points into a shape, and _points being non-null marks a drag in progress.
 * Activate must run first, since every handler returns early while _featureLayer is null.
 */
using Zentafen.Map.Enums;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class NewFreehandLineTool : DrawToolBase
    {
        private readonly IMapViewModel _mapViewModel;
        IFeatureLayer? _featureLayer;
        List<PointD>? _points;
        int _layerHandle;
        private readonly ISimpleLineSymbol _lineSymbol;

        // This part sets the colors that are used to draw the graphics to the map
        private readonly int _lineWidth;
        private readonly uint _lineColor;

        // Initializes a new instance of NewFreehandLineTool.
        // You would pass the form instead if you need access to the buttons.
        public NewFreehandLineTool(IMapViewModel mapViewModel, Zentafen.Map.Map.WpfMapControl map) : base(map)
        {
            _mapViewModel = mapViewModel;
            // -1 means no preview drawing layer exists yet; mouse-down creates one, or clears and
            // reuses an existing one.
            _layerHandle = -1;
            _lineWidth = 2;
            _lineColor = ColorUtils.ColorToUInt(System.Drawing.Color.DarkRed);
            _lineSymbol = new SimpleLineSymbol(2, System.Windows.Media.Colors.DarkRed, Db.Common.LineSymbolStyle.None);
        }

        private void Map_MouseDownEvent(object sender, AxMapWinGIS._DMapEvents_MouseDownEvent e)
        {
            if (_featureLayer == null)
            {
                return;
            }
            // An existing preview layer is cleared and kept rather than replaced, so its handle
            // stays valid for the move handler.
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewFreehandLineTool.Map_MouseDownEvent() ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }            
            else
            {
                _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
                Kernel32.DebugTrace($"NewFreehandLineTool.Map_MouseDownEvent() NewDrawing() layerHandle: {_layerHandle}");
            }
            // Save the screen locaiton.
            int mouseX = e.x;
            int mouseY = e.y;
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(mouseX, mouseY, ref projX, ref projY);
            // A fresh list holding only the press point replaces any earlier list, which also arms
            // the move handler.
            _points = [new(projX, projY)];
        }

        private void Map_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
        {
            if (_featureLayer == null)
            {
                return;
            }
            IShapefile sf = _featureLayer.Shapefile;
            ShapeClass sh = new ();
            sh.Create(sf.ShapefileType);
            if (_points is not null)
            {
                foreach (PointD point in _points)
                {
                    sh.AddPoint(point.X, point.Y);
                }
                // A press without movement collects one point and is not saved, since one point
                // makes no line, so the shape built above is then discarded.
                if (_points.Count > 1)
                {
                    AddCategorySymbol(sf.EditAddShape(sh), sf, _lineSymbol);
                }
                _points = null;
                if (_layerHandle != -1)
                {
                    Kernel32.DebugTrace($"NewFreehandLineTool.Map_MouseUpEvent() ClearDrawing({_layerHandle})");
                    Map.ClearDrawing(_layerHandle);
                }                
                // Reset so the next press creates a new drawing layer.
                _layerHandle = -1;
                Map.Redraw();
            }
        }
        private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
        {
            if (_featureLayer == null || _points == null)
            {
                return;
            }
            // Save the screen locaiton.
            int mouseX = e.x;
            int mouseY = e.y;
            double projMouseX = 0;
            double projMouseY = 0;
            Map.PixelToProj(mouseX, mouseY, ref projMouseX, ref projMouseY);
            if (_points is not null)
            {
                // Only the newest segment is drawn, from the last stored point to the cursor, so
                // the preview grows by one segment per move without redrawing the whole line.
                PointD prevPoint = _points.Last();
                Map.DrawLineEx(_layerHandle, prevPoint.X, prevPoint.Y, projMouseX, projMouseY, _lineWidth, _lineColor);
                _points.Add(new(projMouseX, projMouseY));
            }            
        }      
         // Activate the tool.
        public override void Activate()
        {
            _featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Polyline);
            MapControl.Map.CursorMode = tkCursorMode.cmNone;
            MapControl.Map.MapCursor = tkCursor.crsrCross;
            MapControl.Map.SendMouseDown = true;
            MapControl.Map.SendMouseUp = true;
            MapControl.Map.SendMouseMove = true;
            // Method-group subscription; Deactivate removes the same handlers, so the tool reacts
            // only between the two calls.
            MapControl.Map.MouseDownEvent += Map_MouseDownEvent;

            MapControl.Map.MouseUpEvent   += Map_MouseUpEvent;
          
            MapControl.Map.MouseMoveEvent += Map_MouseMoveEvent;
        }
        // Deactivate the tool.
        public override void Deactivate()
        {
            MapControl.Map.MouseDownEvent -= Map_MouseDownEvent;
            MapControl.Map.MouseUpEvent -= Map_MouseUpEvent;
            MapControl.Map.MouseMoveEvent -= Map_MouseMoveEvent;
        }
    }
}
