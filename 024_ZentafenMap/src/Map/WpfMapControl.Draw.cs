using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Map
{
    /// <summary>
    /// The draw layers: in-memory shapefiles on the map (not in the layer tree) holding the graphics
    /// drawn in a GIS view, one per DrawLayerType; Label and LabelExtent share the layer of the text
    /// extents (fields CatId, Key, Extra), a selection layer holds copies (fields CatId, Fid), the
    /// others a CatId field naming the shape's own category. The texts are the labels of a drawing
    /// layer of the map.
    /// </summary>
    public partial class WpfMapControl
    {
        public const int NonLabelIdxCatId = 0;
        public const int SelectionIdxFid = 1;
        public const int IdxCatId = 0;
        public const int IdxKey = 1;
        public const int IdxLblExtExtra = 2;

        private readonly Dictionary<DrawLayerType, IFeatureLayer> _drawLayers = new Dictionary<DrawLayerType, IFeatureLayer>();
        private int _textDrawingLayerHandle = -1;

        /// <summary>Makes the draw layers the map lacks (none twice).</summary>
        public void SetupDrawLayers()
        {
            if (Map == null) return;
            foreach (var type in new[] { DrawLayerType.Point, DrawLayerType.PointSelection, DrawLayerType.Polyline, DrawLayerType.PolylineSelection,
                         DrawLayerType.Polygon, DrawLayerType.PolygonSelection, DrawLayerType.Label, DrawLayerType.Correction, DrawLayerType.DrawTemp,
                         DrawLayerType.DrawSnap, DrawLayerType.NoteLines, DrawLayerType.NoteLinesSelection })
            {
                if (_drawLayers.ContainsKey(type)) continue;
                var shapeType = type.FromSelectionType() switch
                {
                    DrawLayerType.Point => ShpfileType.SHP_POINT,
                    DrawLayerType.Polyline => ShpfileType.SHP_POLYLINE,
                    _ => type is DrawLayerType.NoteLines or DrawLayerType.NoteLinesSelection or DrawLayerType.Correction ? ShpfileType.SHP_POLYLINE
                        : type is DrawLayerType.DrawSnap ? ShpfileType.SHP_POINT : ShpfileType.SHP_POLYGON
                };
                var sf = new ShapefileClass();
                sf.CreateNew("", shapeType);
                sf.EditAddField("CatId", FieldType.INTEGER_FIELD, 0, 10);
                if (type == DrawLayerType.Label)
                {
                    sf.EditAddField("Key", FieldType.INTEGER_FIELD, 0, 10);
                    sf.EditAddField("Extra", FieldType.STRING_FIELD, 0, 20);
                }
                else if (type.IsSelectionType())
                    sf.EditAddField("Fid", FieldType.INTEGER_FIELD, 0, 10);
                var layer = new FeatureLayer(sf, type.ToString(), true);
                layer.AttachLayer(this, Map.AddLayer(sf, true));
                _drawLayers[type] = layer;
                if (type == DrawLayerType.Label)
                    _drawLayers[DrawLayerType.LabelExtent] = layer;
            }
        }

        public Dictionary<DrawLayerType, IFeatureLayer> GetDrawLayers() => _drawLayers;

        public IFeatureLayer GetDrawLayer(DrawLayerType drawLayerType) => _drawLayers.TryGetValue(drawLayerType, out var layer) ? layer : null;

        /// <summary>The kind of draw layer the layer is; NotSet for a layer of data.</summary>
        public DrawLayerType IsDrawLayer(IFeatureLayer layer) =>
            layer == null ? DrawLayerType.NotSet : _drawLayers.Where(p => ReferenceEquals(p.Value, layer)).Select(p => p.Key).DefaultIfEmpty(DrawLayerType.NotSet).Min();

        /// <summary>The map's layers but the draw layers.</summary>
        public int NonDrawLayerCount => LayerCount - _drawLayers.Values.Distinct().Count();

        /// <summary>The map's drawing layer of the texts, made on first use.</summary>
        public int GetTextDrawingLayerHandle()
        {
            if (_textDrawingLayerHandle < 0 && Map != null)
                _textDrawingLayerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
            return _textDrawingLayerHandle;
        }

        public void SetTextDrawingLayerHandle(int handle) => _textDrawingLayerHandle = handle;

        /// <summary>Selects the texts whose key is in keys (the others unselected) and their extents in the label layer.</summary>
        public void SetSelectedLabels(HashSet<int> keys, int layerHandle)
        {
            var labels = Map?.get_DrawingLabels(GetTextDrawingLayerHandle());
            for (int i = 0; labels != null && i < labels.Count; i++)
            {
                var label = labels.get_Label(i, 0);
                label.Selected = int.TryParse(label.Key, out var key) && keys.Contains(key);
            }
            var extents = GetDrawLayer(DrawLayerType.Label)?.Shapefile;
            for (int i = 0; extents != null && i < extents.NumShapes; i++)
                extents.set_ShapeSelected(i, keys.Contains(System.Convert.ToInt32(extents.get_CellValue(IdxKey, i) ?? -1)));
        }

        /// <summary>The first layer of the tree (groups too) with that name.</summary>
        public ILayer GetLayer(string name) => name == null ? null : GetAllLayers(true).FirstOrDefault(l => l.Name == name);

        public void FlashInMap(List<NetTopologySuite.Geometries.Geometry> geometries, int times = 2) => Utils.MapUtils.FlashInMap(this, geometries, times);

        /// <summary>Flashes the geometries times, each shown delay milliseconds (drawn in the map's own flash style).</summary>
        public void FlashInMap(List<NetTopologySuite.Geometries.Geometry> geometries, LibSymbol.Symbol.ISymbol symbol, int times, int delay) => Utils.MapUtils.FlashInMap(this, geometries, times, false, delay);

        /// <summary>Flashes the geometries times, each shown delay milliseconds, in color: lines lineWidth, points pointSize pixels.</summary>
        public void FlashInMap(List<NetTopologySuite.Geometries.Geometry> geometries, System.Windows.Media.Color color, float lineWidth, float pointSize, int times, int delay) =>
            Utils.MapUtils.FlashInMap(this, geometries, times, false, delay, Utils.ColorUtils.ColorToUInt(color), lineWidth, pointSize);

        public void FlashObjectInMap(IList<Zentafen.Db.Common.IObject> objects) => Utils.MapUtils.FlashObjectInMap(this, objects);

        /// <summary>The count of selected graphics in the draw layers (not the selection copies) and the layers holding them.</summary>
        public int SelectedGraphicsElementCount(out List<IFeatureLayer> layers)
        {
            layers = _drawLayers.Where(p => !p.Key.IsSelectionType() && p.Value.Shapefile.NumSelected > 0).Select(p => p.Value).Distinct().ToList();
            return layers.Sum(l => l.Shapefile.NumSelected);
        }
    }

    public static class DrawLayerExtensions
    {
        /// <summary>The kind of draw layer of its map the layer is; NotSet for a layer of data.</summary>
        public static DrawLayerType ToDrawLayerType(this IFeatureLayer layer) => layer?.MapControl?.IsDrawLayer(layer) ?? DrawLayerType.NotSet;
    }
}
