/*
 * Draws a rectangle by dragging. Mouse-down stores the start corner in both map coordinates and
 * screen pixels. Mouse moves redraw a filled preview and remember the latest cursor position, and
 * mouse-up writes the rectangle as a closed polygon into the polygon draw layer. Drags shorter
 * than MinPixels on both axes are discarded. _point marks a drag in progress: it is null
 * otherwise, so moves and releases without a preceding press do nothing.
 */
using AxMapWinGIS;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Linq;
using Point = MapWinGIS.Point;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
	public class NewRectangleTool : DrawToolBase
	{
		private const int MinPixels = 5;
		private readonly IMapViewModel _mapViewModel;
		private IFeatureLayer _featureLayer;
		private Point _point;
		/// <summary>
		/// Start position in screen pixels, used only for the MinPixels drag-length test.
		/// </summary>
		private int _firstX, _firstY;
		/// <summary>
		/// Projected cursor position from the last mouse move. Mouse-up builds the rectangle from
		/// these values, not from the release position.
		/// </summary>
		private double _lastX, _lastY;
		private int _layerHandle;
		private readonly ISimpleFillSymbol _fillSymbol;

		private readonly int _lineWidth;
		private readonly uint _rectColor;
		private readonly uint _lineColor;

		public NewRectangleTool(IMapViewModel mapViewModel, WpfMapControl map) : base(map)
		{
			_mapViewModel = mapViewModel;
			_layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
			Kernel32.DebugTrace($"NewRectangleTool() NewDrawing() layerHandle: {_layerHandle}");
			_lineWidth = 1;
			_rectColor = ColorUtils.ColorToUInt(System.Drawing.Color.DarkSeaGreen);
			_lineColor = ColorUtils.ColorToUInt(System.Drawing.Color.Black);
			_fillSymbol = new SimpleFillSymbol(1,
				new SymbolColor(System.Drawing.Color.Black),
				new SymbolColor(System.Drawing.Color.DarkSeaGreen),
				Db.Common.FillSymbolStyle.Cross);
		}

		private void Map_MouseDownEvent(object sender, _DMapEvents_MouseDownEvent e)
		{
			double projX = 0;
			double projY = 0;
			_firstX = e.x;
			_firstY = e.y;
			Map.PixelToProj(e.x, e.y, ref projX, ref projY);
			var point = new PointClass()
			{
				x = projX,
				y = projY
			};
			_point = point;
		}

		private void Map_MouseUpEvent(object? sender, _DMapEvents_MouseUpEvent e)
		{
			if (_point == null) { return; }

			double projX = 0;
			double projY = 0;
			Map.PixelToProj(e.x, e.y, ref projX, ref projY);
			var offsetX = Math.Abs(_firstX - e.x);
			var offsetY = Math.Abs(_firstY - e.y);
			// The larger axis offset decides. Pressing at (100, 100) and releasing at (103, 102)
			// gives max(3, 2) = 3, which is below 5, so the drag is dropped without a shape.
			var offset = Math.Max(offsetX, offsetY);
			if (offset < MinPixels)
			{
				// Resetting _point ends the drag, so later moves stop drawing.
				_point = null;
				return;
			}
			var rectangle = RectangleD.FromPoints(_point.x, _point.y, _lastX, _lastY);
            List<PointD> points = rectangle.Points;
            // Add closing point.
            points.Add(points.First());
			// Assumes Activate already set _featureLayer.
			var shapefile = _featureLayer!.Shapefile;
			var shape = new ShapeClass();
			shape.Create(shapefile!.ShapefileType);
			foreach (var pointD in points)
			{
				shape.AddPoint(pointD.X, pointD.Y);
			}

			var shapeIndex = shapefile.EditAddShape(shape);
			AddCategorySymbol(shapeIndex, shapefile, _fillSymbol);
			_point = null;
			// Removes the preview; -1 makes the next Draw open a drawing without clearing first.
			Map.ClearDrawing(_layerHandle);
			_layerHandle = -1;
			Map.Redraw();
		}

		private void Map_MouseMoveEvent(object sender, _DMapEvents_MouseMoveEvent e)
		{
			if (_point == null) { return; }

			double projX = 0;
			double projY = 0;
			Map.PixelToProj(e.x, e.y, ref projX, ref projY);
			Draw(projX, projY);
			// Stored after drawing, so mouse-up uses the corner that was last shown.
			_lastX = projX;
			_lastY = projY;
		}

		private void Draw(double? lastX = null, double? lastY = null)
		{
			// Nothing is drawn outside a drag or without a cursor position.
			if (_point == null || lastX == null || lastY == null) { return; }

			if (_layerHandle != -1)
			{
				Map.ClearDrawing(_layerHandle);
			}

			_layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

			var rectangle = RectangleD.FromPoints(_point.x, _point.y, lastX.Value, lastY.Value);
            List<PointD> points = rectangle.Points;
            // Add closing point.
            points.Add(points.First());
			DrawPolygon(_layerHandle, points, _rectColor, _lineColor, _lineWidth);
		}

		public override void Activate()
		{
			_featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Polygon);

			Map.CursorMode = MapWinGIS.tkCursorMode.cmNone;
			this.SetCursor(CursorType.Cross);
			Map.SendMouseDown = true;
			Map.SendMouseUp = true;
			Map.SendMouseMove = true;
			Map.MouseDownEvent += Map_MouseDownEvent;
			Map.MouseUpEvent += Map_MouseUpEvent;
			Map.MouseMoveEvent += Map_MouseMoveEvent;
		}

		public override void Deactivate()
		{
			Map.MouseDownEvent -= Map_MouseDownEvent;
			Map.MouseUpEvent -= Map_MouseUpEvent;
			Map.MouseMoveEvent -= Map_MouseMoveEvent;
		}
	}
}
