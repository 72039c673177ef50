/*
 * Lets the user draw a circle on the map by pressing at the centre and releasing on the rim, and
 * stores it as a polygon in the polygon draw layer's shapefile. Activate hooks the map's mouse
 * events and Deactivate removes them, so the tool reacts only between those two calls. Mouse-down
 * records the centre in _center. Each mouse-move redraws a semi-transparent preview circle in a
 * temporary drawing layer. Mouse-up buffers the centre by the radius, adds the shape with its fill
 * symbol and discards the preview, while _center being non-null marks a drag in progress.
 */
using Zentafen.Geometry;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using Point = MapWinGIS.Point;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class NewCircleTool : DrawToolBase
    {
        private readonly IMapViewModel _mapViewModel;
        /// <summary>
        /// Looked up on each Activate and dereferenced on mouse-up without a null check, so
        /// Activate must run before any drag.
        /// </summary>
        IFeatureLayer? _featureLayer;
        Point? _center;
        /// <summary>
        /// Handle of the temporary drawing layer holding the preview, or -1 when none exists.
        /// </summary>
        int _layerHandle;
        private readonly ISimpleFillSymbol _fillSymbol;
        /// <summary>
        /// Packed colour for the preview drawn with DrawCircleEx; the saved shape gets _fillSymbol
        /// instead.
        /// </summary>
        private readonly uint _fillColor;

        // Initializes a new instance of NewCircleTool.
        // You would pass the form instead if you need access to the buttons.
        public NewCircleTool(IMapViewModel mapViewModel, Zentafen.Map.Map.WpfMapControl map) : base(map)
        {
            _mapViewModel = mapViewModel;
            MapControl.RestoreSelectable();
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Kernel32.DebugTrace($"NewCircleTool() NewDrawing() layerHandle: {_layerHandle}");

            _fillColor = ColorUtils.ColorToUInt(System.Drawing.Color.DimGray);
            _fillSymbol = new SimpleFillSymbol(1.0f,
                new SymbolColor(System.Drawing.Color.Blue),
                new SymbolColor(System.Drawing.Color.DimGray), 
                Db.Common.FillSymbolStyle.Hollow);
        }

        // Activate the tool.
        public override void Activate()
        {
            _featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Polygon);

            MapControl.Map.CursorMode = tkCursorMode.cmNone;
            MapControl.Map.MapCursor = tkCursor.crsrCross;
            MapControl.Map.SendMouseDown = true;
            MapControl.Map.SendMouseUp = true;
            MapControl.Map.SendMouseMove = true;
            MapControl.Map.MouseDownEvent +=
                new AxMapWinGIS._DMapEvents_MouseDownEventHandler(Map_MouseDownEvent);
            MapControl.Map.MouseUpEvent +=
                new AxMapWinGIS._DMapEvents_MouseUpEventHandler(Map_MouseUpEvent);
            MapControl.Map.MouseMoveEvent +=
                new AxMapWinGIS._DMapEvents_MouseMoveEventHandler(Map_MouseMoveEvent);
        }

        // Deactivate the tool.
        public override void Deactivate()
        {
            // A new delegate for the same method on the same instance compares equal, so this
            // removes the handler added in Activate.
            MapControl.Map.MouseDownEvent -=
                new AxMapWinGIS._DMapEvents_MouseDownEventHandler(Map_MouseDownEvent);
            MapControl.Map.MouseUpEvent -=
                new AxMapWinGIS._DMapEvents_MouseUpEventHandler(Map_MouseUpEvent);
            MapControl.Map.MouseMoveEvent -=
                new AxMapWinGIS._DMapEvents_MouseMoveEventHandler(Map_MouseMoveEvent);
        }

        private void Map_MouseDownEvent(object sender, AxMapWinGIS._DMapEvents_MouseDownEvent e)
        {
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            // The press point, in map coordinates, becomes the centre and arms the move and up
            // handlers.
            _center = new PointClass() { x = projX, y = projY };
        }
        private void Map_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
        {
            if (_center == null)
            {
                // Center is null if you didn't click the Circle button before
                // clicking on the map.
                return;
            }
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            IShapefile sf = _featureLayer!.Shapefile;
            ShapeClass shape = new();
            shape.Create(sf.ShapefileType);
            NetTopologySuite.Geometries.Point point = 
                GeometryFactory.Default.CreatePoint(new Coordinate(_center.x, _center.y));
            double distance = DrawToolBase.Distance(_center.x, _center.y, projX, projY);

            // Buffering a point gives a polygon approximating a circle: a radius of 5 around
            // (100,200) spans roughly x 95 to 105 and y 195 to 205, and a release at the press
            // point gives radius 0 and an empty buffer.
            NetTopologySuite.Geometries.Geometry geometry = point.Buffer(distance);
            MapWinGisGeomExtensions.ImportFromGeometry(shape, geometry);
            // EditAddShape returns the index of the new shape, and AddCategorySymbol gives the
            // shape at that index the fill symbol.
            DrawToolBase.AddCategorySymbol(sf.EditAddShape(shape), sf, _fillSymbol);               
            // Clearing the centre ends the drag, so later moves draw nothing until the next press.
            _center = null;
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewCircleTool: ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }
            // -1 marks that no preview layer exists, and the next Draw creates one.
            _layerHandle = -1;
            Map.Redraw();
        }
        private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
        {
            if (_center == null)
            {
                // Center is null if you didn't click the Circle button before
                // clicking on the map.              
                return;
            }
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            Draw(projX, projY);
        }

        private void Draw(double x, double y)
        {
            if (_center == null)
            {
                // Center is null if you didn't click the Circle button before
                // clicking on the map.               
                return;
            }         
            // Each move replaces the previous preview instead of stacking circles: the old layer
            // is cleared and a new one drawn with the current radius, filled at alpha 128 of 255
            // so the map shows through.
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewCircleTool.Draw() ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Kernel32.DebugTrace($"NewCircleTool.Draw() NewDrawing() layerHandle: {_layerHandle}");
            double radius = Distance(_center.x, _center.y, x, y);
            Map.DrawCircleEx(_layerHandle, _center.x, _center.y, radius, _fillColor, true, 128);      
        }
    }
}
