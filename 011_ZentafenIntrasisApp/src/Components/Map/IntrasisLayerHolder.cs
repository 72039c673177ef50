/*
 * Pairs a layer source with the map layer built from it, and exposes the source layer definition's
 * WKS value as a string.
 */
using Zentafen.Map;
using Zentafen.Map.Interfaces;

namespace Zentafen.IntrasisApp.Components.Map
{
    public  class ZentafenLayerHolder
    {
        public ZentafenLayerHolder(IIntrasisLayerSource layerSource, IFeatureLayer mapLayer)
        {
            LayerSource = layerSource;
            Layer = mapLayer;
        }

        public string WksString => LayerSource.LayerDef.WksString.ToString();

        public IIntrasisLayerSource LayerSource { get; }
        public ILayer Layer { get; }
    }
}
