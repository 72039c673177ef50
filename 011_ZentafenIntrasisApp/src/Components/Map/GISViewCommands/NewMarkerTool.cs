/*
 * Places point features on the map, one per click. The mouse-down position is converted to map
 * coordinates and becomes a new point shape in the point draw layer, styled with a green circle
 * symbol. Between clicks, each mouse move redraws a preview marker at the cursor in its own
 * drawing layer. That layer's handle is kept in _layerHandle, where -1 means none is open.
 * Activate fetches the target layer and subscribes both handlers, and Deactivate removes the
 * preview and unsubscribes them.
 */
using AxMapWinGIS;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using System.Drawing;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class NewMarkerTool : DrawToolBase
    {
        private readonly IMapViewModel _mapViewModel;
        private IFeatureLayer? _featureLayer;
        private int _layerHandle;
        private readonly ISimpleMarkerSymbol _markerSymbol;

        private readonly uint _color;
        private readonly int _size;

        public NewMarkerTool(IMapViewModel mapViewModel, Zentafen.Map.Map.WpfMapControl map) : base(map)
        {
            _mapViewModel = mapViewModel;
            // Starting at -1 lets the first Draw skip ClearDrawing.
            _layerHandle = -1;
            _color = ColorUtils.ColorToUInt((Color.ForestGreen));
            _size = 6;
            _markerSymbol = new SimpleMarkerSymbol(6, new SymbolColor(Color.ForestGreen), Db.Common.PointSymbolStyle.Circle);
        }

        private void Map_MouseDownEvent(object? sender, _DMapEvents_MouseDownEvent e)
        {
            double projX = 0;
            double projY = 0;

            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            // Assumes Activate already set _featureLayer and that the layer has a shapefile.
            var shapefile = _featureLayer!.Shapefile;

            var shape = new ShapeClass();
            shape.Create(shapefile!.ShapefileType);
            // A single vertex is enough for a point shapefile.
            shape.AddPoint(projX, projY);

            var shapeIndex = shapefile.EditAddShape(shape);
            AddCategorySymbol(shapeIndex, shapefile, _markerSymbol);
            // The preview marker is removed once the feature is added; the next mouse move opens a
            // new preview.
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewMarkerTool: ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }

            _layerHandle = -1;
            Map.Redraw();
        }

        private void Map_MouseMoveEvent(object? sender, _DMapEvents_MouseMoveEvent e)
        {
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);

            Draw(projX, projY);
        }

        /// <summary>
        /// Each call replaces the previous preview with one marker at (x, y), so at most one
        /// preview marker is visible at a time.
        /// </summary>
        private void Draw(double x, double y)
        {
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewMarkerTool.Draw() ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }

            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Kernel32.DebugTrace($"NewMarkerTool.Draw() NewDrawing() layerHandle: {_layerHandle}");
            DrawPoint(_layerHandle, x, y, _color, _size);
        }

        public override void Activate()
        {
            _featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Point);
            // cmNone leaves clicks to this tool's handlers rather than to a built-in map action.
            Map.CursorMode = MapWinGIS.tkCursorMode.cmNone;
            Map.MapCursor = MapWinGIS.tkCursor.crsrCross;
            Map.SendMouseDown = true;
            Map.SendMouseMove = true;
            Map.MouseDownEvent += Map_MouseDownEvent;
            Map.MouseMoveEvent += Map_MouseMoveEvent;
        }

        public override void Deactivate()
        {
            // Clears any remaining preview so it does not stay on the map after the tool is
            // switched.
            if (_layerHandle != -1)
            {
                Map.ClearDrawing(_layerHandle);
            }

            _layerHandle = -1;
            Map.MouseDownEvent -= Map_MouseDownEvent;
            Map.MouseMoveEvent -= Map_MouseMoveEvent;
        }
    }
}
