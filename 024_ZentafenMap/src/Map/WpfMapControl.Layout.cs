using System.Collections.Generic;
using System.Linq;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Map
{
    /// <summary>The draw layers as the layout's map frame and legend ask for them.</summary>
    public partial class WpfMapControl
    {
        /// <summary>Whether the map layer with that handle is one of the draw layers.</summary>
        public bool IsDrawLayer(int layerHandle) => _drawLayers.Values.Any(l => l.LayerHandle == layerHandle);

        /// <summary>The draw layers; without includeEmpty only those holding shapes.</summary>
        public Dictionary<DrawLayerType, IFeatureLayer> GetDrawLayers(bool includeEmpty) =>
            includeEmpty ? _drawLayers : _drawLayers.Where(p => p.Value.Shapefile?.NumShapes > 0).ToDictionary(p => p.Key, p => p.Value);
    }
}
