/*
 * Lets the user draw a polygon. Each mouse release adds a vertex, and each mouse move redraws a
 * preview that treats the cursor as a tentative vertex. A double-click closes the ring and writes
 * it as a shape to the polygon draw layer with a cross-hatched fill symbol. The preview is drawn
 * in a MapWinGIS drawing layer whose handle is replaced on every redraw. Activate must run first,
 * to fetch the target layer and subscribe the handlers.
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
	public class NewPolygonTool : DrawToolBase
	{
		private readonly IMapViewModel _mapViewModel;
		private IFeatureLayer _featureLayer;
		/// <summary>
		/// Clicked vertices in map coordinates. The list is null until the first mouse release, so
		/// mouse moves draw nothing before then.
		/// </summary>
		private List<Point> _points;
		private int _layerHandle;
		private readonly ISimpleFillSymbol _fillSymbol;

		private readonly int _lineWidth;
		private readonly uint _rectColor;
		private readonly uint _lineColor;

		public NewPolygonTool(IMapViewModel mapViewModel, WpfMapControl map) : base(map)
		{
			_mapViewModel = mapViewModel;
			MapControl.RestoreSelectable();
			// Opened here so Draw and Map_DblClick always have a handle to clear; this tool never
			// sets the handle to -1.
			_layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
			Kernel32.DebugTrace($"NewPolygonTool() NewDrawing() layerHandle: {_layerHandle}");
			_lineWidth = 1;
			_rectColor = ColorUtils.ColorToUInt(System.Drawing.Color.DarkKhaki);
			_lineColor = ColorUtils.ColorToUInt(System.Drawing.Color.Black);
			_fillSymbol = new SimpleFillSymbol(1, 
				new SymbolColor(System.Drawing.Color.Black), 
				new SymbolColor(System.Drawing.Color.DarkKhaki), 
				Db.Common.FillSymbolStyle.Cross);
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
			if(_points == null) { return; }

			double projX = 0;
			double projY = 0;
			Map.PixelToProj(e.x, e.y, ref projX, ref projY);
			Draw(projX, projY);
		}

		private void Map_DblClick(object? sender, EventArgs e)
		{
			// Assumes Activate already set _featureLayer.
			var shapefile = _featureLayer!.Shapefile;

			var shape = new ShapeClass();
			shape.Create(shapefile!.ShapefileType);
			// Close the path as last point.
			_points.Add(_points.First());

			// For example, clicked vertices A, B and C are written as the ring A, B, C, A.
			foreach (var point in _points)
			{
				shape.AddPoint(point.x, point.y);
			}
			var shapeIndex = shapefile.EditAddShape(shape);
			AddCategorySymbol(shapeIndex, shapefile, _fillSymbol);
			// Emptying the list makes later mouse moves skip drawing until a new vertex is
			// clicked.
			_points.Clear();
            Kernel32.DebugTrace($"NewPolygonTool: ClearDrawing({_layerHandle})");
            Map.ClearDrawing(_layerHandle);
			Map.Redraw();
		}


		private void Draw(double? lastX = null, double? lastY = null)
		{
			if (_points == null || _points.Count == 0) { return; }

            Kernel32.DebugTrace($"NewPolygonTool.Draw() ClearDrawing({_layerHandle})");
            Map.ClearDrawing(_layerHandle);
			_layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
			Kernel32.DebugTrace($"NewPolygonTool.Draw() NewDrawing() layerHandle: {_layerHandle}");
			// Works on clones so that the cursor vertex and the closing point added below never
			// enter _points.
			var localPoints = _points.Select(pt => pt.Clone()).ToList();
			if (lastX.HasValue && lastY.HasValue)
			{
				var point = new PointClass() { x = lastX.Value, y = lastY.Value };
				localPoints.Add(point);
			}

			// A fill needs three corners. Two clicked vertices plus the cursor give a filled
			// triangle, while fewer points draw only the outline.
			if (localPoints.Count >= 3)
			{
				localPoints.Add(localPoints.First()); // close the path.
				DrawPolygon(_layerHandle, localPoints, _rectColor);
			}
			// The outline is drawn in every case; with one vertex and a cursor position it is a
			// single segment.
			DrawLine(_layerHandle, localPoints, null, null, _lineColor, _lineWidth);
		}

		public override void Activate()
		{
			_featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Polygon);

			Map.CursorMode = MapWinGIS.tkCursorMode.cmAddShape;
			this.SetCursor(CursorType.Cross);
			Map.SendMouseMove = true;
			Map.SendMouseUp = true;
			Map.MouseUpEvent += Map_MouseUpEvent;
			Map.MouseMoveEvent += Map_MouseMoveEvent;
			Map.DblClick += Map_DblClick;
		}

		public override void Deactivate()
		{
			Map.MouseUpEvent -= Map_MouseUpEvent;
			Map.MouseMoveEvent -= Map_MouseMoveEvent;
			Map.DblClick -= Map_DblClick;
		}
	}
}
