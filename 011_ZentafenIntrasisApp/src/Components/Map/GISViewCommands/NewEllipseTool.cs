/*
 * Lets the user drag out an ellipse on the map and saves it as a polygon in the polygon draw
 * layer's shapefile. Between Activate and Deactivate the map's mouse events drive it, and
 * mouse-down stores the start point in _startPt. Each move rebuilds the ellipse and redraws it as
 * a semi-transparent preview in a temporary drawing layer. Mouse-up builds the ellipse once more,
 * adds it with the hollow fill symbol and clears the preview. CreateEllipse is the shared geometry
 * step, so the preview and the saved shape come from the same inputs.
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
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Utilities;
using System;
using Point = MapWinGIS.Point;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class NewEllipseTool : DrawToolBase
    {
        private readonly IMapViewModel _mapViewModel;
        /// <summary>
        /// Looked up on each Activate and dereferenced on mouse-up without a check, so Activate
        /// must come first.
        /// </summary>
        IFeatureLayer? _featureLayer;
        Point? _startPt;
        /// <summary>
        /// Preview drawing layer handle, -1 when none exists.
        /// </summary>
        int _layerHandle;

        private readonly ISimpleFillSymbol _fillSymbol;

        // This part sets the colors that are used to draw the graphics to the map
        private readonly int _lineWidth;
        private readonly uint _fillColor;
        private readonly uint _lineColor;

        // Initializes a new instance of NewEllipseTool.
        // You would pass the form instead if you need access to the buttons.
        public NewEllipseTool(IMapViewModel mapViewModel, Zentafen.Map.Map.WpfMapControl map) : base(map)
        {
            _mapViewModel = mapViewModel;
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Kernel32.DebugTrace($"NewEllipseTool() NewDrawing() layerHandle: {_layerHandle}");
            _fillColor = ColorUtils.ColorToUInt(System.Drawing.Color.DarkSeaGreen);
            _lineColor = ColorUtils.ColorToUInt(System.Drawing.Color.Black);
            _lineWidth = 1;       
            _fillSymbol = new SimpleFillSymbol(1.0f, 
                new SymbolColor(System.Drawing.Color.Black),
                new SymbolColor(System.Drawing.Color.DarkSeaGreen), 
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
            // Projected press point; while it is non-null a drag is in progress.
            _startPt = new PointClass() { x = projX, y = projY };
        }

        private void Map_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
        {
            if (_startPt == null)
            {
                return;
            }
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            IShapefile sf = _featureLayer!.Shapefile;
            ShapeClass shape = new();
            shape.Create(sf.ShapefileType);
            // A drag shorter than the threshold in CreateEllipse yields null, and the method then
            // returns without saving a shape, clearing the preview or resetting _startPt.
            Polygon? ellipse = CreateEllipse(_startPt, projX, projY);
            if (ellipse == null)
            {
                return;
            }
            MapWinGisGeomExtensions.ImportFromGeometry(shape, ellipse);
            // EditAddShape returns the index of the added shape, and the shape at that index
            // receives the fill symbol.
            DrawToolBase.AddCategorySymbol(sf.EditAddShape(shape), sf, _fillSymbol);
            _startPt = null;
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewEllipseTool: ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }
            // -1 marks that no preview layer exists, so the next Draw starts a new one.
            _layerHandle = -1;
            Map.Redraw();
        }

        private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
        {
            if (_startPt == null)
            {
                // Start point is null if you didn't press the mouse button on the map.
                return;
            }
            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            Draw(projX, projY);
        }

        private void Draw(double x, double y)
        {
            if (_startPt == null)
            {
                // Start point is null if you didn't press the mouse button on the map.
                return;
            }
            // The previous preview is cleared and a fresh layer created on every move, so only the
            // current ellipse is shown, drawn at alpha 128 of 255.
            if (_layerHandle != -1)
            {
                Kernel32.DebugTrace($"NewEllipseTool.Draw() ClearDrawing({_layerHandle})");
                Map.ClearDrawing(_layerHandle);
            }
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            Kernel32.DebugTrace($"NewEllipseTool.Draw() NewDrawing() layerHandle: {_layerHandle}");
            Polygon? ellipse = CreateEllipse(_startPt, x, y);
            if(ellipse == null)
            {
                return;
            }
            DrawPolygon(_layerHandle, ellipse, fillColor: _fillColor, lineColor: _lineColor, lineWidth: _lineWidth, alpha: 128);
        }
        /// <summary>
        /// Builds an ellipse whose bounding box comes from the drag from startPt to (x, y), or
        /// returns null when the drag is shorter than 0.000001 map units.
        /// </summary>
        private static Polygon? CreateEllipse(IPoint startPt, double x, double y)
        {
            double distance = DrawToolBase.Distance(startPt.x, startPt.y, x, y);
            Coordinate crdStart = new(startPt.x, startPt.y);
            Coordinate crdEnd = new(x, y);
            LineString line = GeometryFactory.Default.CreateLineString([crdStart, crdEnd]);
            Coordinate crdMid = new((startPt.x + x) / 2, (startPt.y + y) / 2);
            // A vertical segment as long as the drag is centred on its midpoint, and buffering it
            // by half the drag length gives a box as wide as the drag and twice as tall. For a
            // drag from (0,0) to (10,0) the length is 10 and the midpoint (5,0), so the segment
            // runs from (5,-5) to (5,5) and the buffered box spans x 0 to 10 and y -10 to 10.
            Coordinate crdLow = new(crdMid.X, crdMid.Y - line.Length / 2);
            Coordinate coordinate = new(crdMid.X, crdMid.Y + line.Length / 2);
            LineString verticalLine = GeometryFactory.Default.CreateLineString([crdLow, coordinate]);
            if (line.Length < .000001)
            {
                return null;
            }
            // Only the envelope of this buffer is used, as the ellipse's bounding box below.
            NetTopologySuite.Geometries.Geometry ca = verticalLine.Buffer(line.Length / 2);

            // Create an ellipse sized to the buffer with an axis aligned with the long axis of the line.
            GeometricShapeFactory shapeFact = new(NetTopologySuite.Geometries.GeometryFactory.Default);
            shapeFact.NumPoints = 64;
            shapeFact.Centre = new Coordinate(startPt.x, startPt.y);
            shapeFact.Base = new Coordinate(x, y);
            shapeFact.Width = distance/2;
            shapeFact.Width = distance / 2;

            // Get the geometry of the ellipse.
            double angle = Angle(startPt.x, startPt.y, x, y);
            // The angle is handled as degrees. Subtracting 90 turns the tall axis of the box,
            // which points at 90 degrees, toward the drag direction, and dividing by
            // 57.29577951308232, the degrees in one radian, gives radians for Rotation. The
            // example drag at 0 degrees rotates by -90.
            angle -= 90;
            shapeFact.Rotation = angle / 57.29577951308232;
            // Set last, so the buffer's box takes the place of the Centre, Base and Width set
            // above; with the example drag the ellipse is fit to the 10-by-20 box around (5,0).
            shapeFact.Envelope = ca.EnvelopeInternal;
            return shapeFact.CreateEllipse();
        }
    }
}
