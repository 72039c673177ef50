using System;
using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Map
{
    /// <summary>The parts of WpfMapControl that the main program's views and tools call.</summary>
    public partial class WpfMapControl
    {
        /// <summary>The map's tile cache (null before the map is made).</summary>
        public Tiles Tiles => Map?.Tiles;

        /// <summary>The map's extent as an envelope.</summary>
        public IEnvelope Extent
        {
            get => Map == null ? null : new Envelope3D(Map.Extents);
            set { if (Map != null && value?.InternalObject is Extents extents) Map.Extents = extents; }
        }

        /// <summary>While set (a tool's press is active), OnAfterDraw is held back.</summary>
        public bool IgnoreAfterDrawingEvent { get; set; }

        /// <summary>The group layer the table of contents shows the map's layers under.</summary>
        public IGroupLayer LayersGroupLayer { get; set; }

        /// <summary>True while the map holds no layer yet, so the next layer added is the first.</summary>
        public bool IsInitialLayer => Layers.Count == 0;

        /// <summary>The last layer of the tree (group layers included), or null when there is none.</summary>
        public ILayer GetLastLayer() => GetAllLayers(true).LastOrDefault();

        public bool IsLastLayer(ILayer layer) => layer != null && ReferenceEquals(GetLastLayer(), layer);

        /// <summary>Raises OnSelectionChanged for the layer's selection.</summary>
        public void SendSelectionChanged(IFeatureLayer featureLayer) =>
            OnSelectionChanged?.Invoke(this, new AxMapWinGIS._DMapEvents_SelectionChangedEvent(featureLayer.LayerHandle));

        /// <summary>Zooms to the joined extents of the visible layers.</summary>
        public void ZoomToMaxVisibleExtents()
        {
            if (Map == null) return;
            Extents all = null;
            for (int pos = 0; pos < Map.NumLayers; pos++)
            {
                int handle = Map.get_LayerHandle(pos);
                if (!Map.get_LayerVisible(handle) || Map.get_layerExtents(handle) is not { } ext) continue;
                if (all == null) { all = new ExtentsClass(); all.SetBounds(ext.xMin, ext.yMin, 0, ext.xMax, ext.yMax, 0); }
                else all.SetBounds(Math.Min(all.xMin, ext.xMin), Math.Min(all.yMin, ext.yMin), 0, Math.Max(all.xMax, ext.xMax), Math.Max(all.yMax, ext.yMax), 0);
            }
            if (all != null) Map.Extents = all;
        }

        /// <summary>Draws a point on a drawing layer; redraws the map when asked.</summary>
        public void DrawPoint(int drawHandle, double x, double y, int pixelSize, uint color, bool redraw)
        {
            if (Map == null) return;
            Map.DrawPointEx(drawHandle, x, y, pixelSize, color);
            if (redraw) Map.Redraw();
        }

        /// <summary>Selects the shapes whose GeoObjectId is in the set, in every feature layer;
        /// a new selection clears the others first.</summary>
        public void SelectByGeoObjectId(HashSet<int> geoObjectIds, bool newSelection) =>
            SelectByField("GeoObjectId", geoObjectIds, newSelection, false);

        /// <summary>Keeps selected only the selected shapes whose PublicId is in the set.</summary>
        public void SelectFromCurrentSelectionByPublicId(HashSet<int> publicIds) =>
            SelectByField("PublicId", publicIds, false, true);

        private void SelectByField(string fieldName, HashSet<int> ids, bool newSelection, bool fromSelection)
        {
            foreach (var layer in GetAllLayers(false).OfType<IFeatureLayer>())
            {
                var sf = layer.Shapefile;
                if (sf == null) continue;
                int field = sf.get_FieldIndexByName(fieldName);
                for (int i = 0; i < sf.NumShapes; i++)
                {
                    bool hit = field >= 0 && sf.get_CellValue(field, i) is { } v && ids.Contains(Convert.ToInt32(v));
                    if (fromSelection) { if (!hit) sf.set_ShapeSelected(i, false); }
                    else if (hit) sf.set_ShapeSelected(i, true);
                    else if (newSelection) sf.set_ShapeSelected(i, false);
                }
            }
        }
    }
}
