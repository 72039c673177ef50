using System;
using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Map.Interfaces;
using NtsPoint = NetTopologySuite.Geometries.Point;

namespace Zentafen.Map.Map
{
    /// <summary>What the GIS and edit views ask of the map: sketching, the shape under edit, QLR layer order, visibility snapshots.</summary>
    public partial class WpfMapControl
    {
        private readonly Dictionary<string, SortedList<string, int>> _inQlrGroupLayerOrder = new Dictionary<string, SortedList<string, int>>();
        private Dictionary<int, bool> _storedLayerVisibility;

        /// <summary>The table of contents showing this map's layers.</summary>
        public ILayerTocTree TocView { get; private set; }

        public void SetTocView(ILayerTocTree tocView) => TocView = tocView;

        /// <summary>The kind of geo object the current sketch makes.</summary>
        public GeoObjectType SketchGeoObjectType { get; private set; }

        /// <summary>Ends the current tool and lets the map digitize a new shape of the kind.</summary>
        public void StartSketchTool(GeoObjectType geoObjectType)
        {
            SetMapTool(null);
            SketchGeoObjectType = geoObjectType;
            MapCursor = Commands.CursorType.Sketch;
            if (Map == null) return;
            Map.ShapeEditor.Clear();
            Map.CursorMode = tkCursorMode.cmAddShape;
        }

        /// <summary>Unselects every feature; with redraw the map is drawn again.</summary>
        public void ClearSelectedFeatures(bool redraw) => ClearSelection(redraw);

        public void DeleteLayer(int layerHandle) => RemoveLayer(layerHandle);

        /// <summary>x, y lies within the mouse tolerance of a vertex of the shape under edit.</summary>
        public bool IsOnVertexOfEditObject(double x, double y)
        {
            var shape = Map?.ShapeEditor.RawData;
            if (shape == null) return false;
            var tolerance = GetSearchDistanceInMapUnits();
            return Enumerable.Range(0, shape.NumPoints).Select(shape.get_Point).Any(p => Math.Sqrt((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y)) <= tolerance);
        }

        /// <summary>x, y lies within the mouse tolerance of a line (or ring) of the shape under edit.</summary>
        public bool IsOnLineOfEditObject(double x, double y)
        {
            var shape = Map?.ShapeEditor.RawData;
            if (shape == null || shape.NumPoints < 2) return false;
            var geometry = Zentafen.Geometry.MapWinGisGeomExtensions.ToGeometry(shape);
            var line = geometry.Dimension == NetTopologySuite.Geometries.Dimension.Surface ? geometry.Boundary : geometry;
            return line.Distance(new NtsPoint(x, y)) <= GetSearchDistanceInMapUnits();
        }

        public void DrawLine(int drawHandle, List<NtsPoint> points, uint color, int width)
        {
            for (int i = 1; Map != null && i < points.Count; i++)
                Map.DrawLineEx(drawHandle, points[i - 1].X, points[i - 1].Y, points[i].X, points[i].Y, width, color);
        }

        /// <summary>A filled polygon through the points, outlined when a line colour and width are given.</summary>
        public void DrawPolygon(int drawHandle, List<NtsPoint> points, uint? lineColor, int lineWidth, uint fillColor)
        {
            if (Map == null || points.Count < 3) return;
            object xs = points.Select(p => p.X).ToArray(), ys = points.Select(p => p.Y).ToArray();
            Map.DrawPolygonEx(drawHandle, ref xs, ref ys, points.Count, fillColor, true);
            if (lineColor != null && lineWidth > 0)
                DrawLine(drawHandle, points.Append(points[0]).ToList(), lineColor.Value, lineWidth);
        }

        /// <summary>Hides every layer of the map but the one, keeping their visibility for RestoreAllLayersVisibleStatus.</summary>
        public void HideAllLayersExcept(int layerHandle)
        {
            if (Map == null) return;
            _storedLayerVisibility = new Dictionary<int, bool>();
            for (int pos = 0; pos < Map.NumLayers; pos++)
            {
                int handle = Map.get_LayerHandle(pos);
                _storedLayerVisibility[handle] = Map.get_LayerVisible(handle);
                Map.set_LayerVisible(handle, handle == layerHandle);
            }
        }

        public void RestoreAllLayersVisibleStatus()
        {
            if (Map == null || _storedLayerVisibility == null) return;
            foreach (var (handle, visible) in _storedLayerVisibility)
                Map.set_LayerVisible(handle, visible);
            _storedLayerVisibility = null;
        }

        /// <summary>Keeps the place (index) of a layer inside the QLR group it is loaded into.</summary>
        public void AddInQlrGroupLayerIndex(string groupLayer, string layerId, int index)
        {
            if (string.IsNullOrEmpty(groupLayer) || layerId == null) return;
            if (!_inQlrGroupLayerOrder.TryGetValue(groupLayer, out var order))
                _inQlrGroupLayerOrder[groupLayer] = order = new SortedList<string, int>();
            order[layerId] = index;
        }

        /// <summary>The places of the layers of a QLR group (layer id to index); null when none were kept.</summary>
        public SortedList<string, int> GetInQlrGroupLayerOrder(string groupLayer) =>
            groupLayer != null && _inQlrGroupLayerOrder.TryGetValue(groupLayer, out var order) ? order : null;

        public void ResetInQlrGroupLayerIndex() => _inQlrGroupLayerOrder.Clear();
    }
}
