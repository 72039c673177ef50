using MapWinGIS;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Map
{
    /// <summary>The parts of WpfMapControl that build layer and projection objects.</summary>
    public partial class WpfMapControl
    {
        /// <summary>The map's projection (null before the map is made).</summary>
        public ISpatialReference SpatialReference
        {
            get => Map == null ? null : new SpatialReference(Map.GeoProjection);
            set { if (Map != null && value?.GeoProjection != null) Map.GeoProjection = value.GeoProjection; }
        }

        public ISpatialReference Projection => SpatialReference;

        /// <summary>
        /// Opens a raster file as a layer on the map; adds it to the group, or to the top level of
        /// the tree when asked. A file that does not open gives an invalid layer keeping its name.
        /// </summary>
        public IRasterLayer CreateLayerFromRasterfile(string fileName, bool visible = true, IGroupLayer groupLayer = null, bool addToLayers = true)
        {
            var image = new ImageClass();
            if (Map == null || !image.Open(fileName))
                return new RasterLayer(this, fileName);
            int handle = Map.AddLayer(image, visible);
            var layer = new RasterLayer(this, image, handle);
            if (groupLayer != null) groupLayer.Add(layer);
            else if (addToLayers) AddLayer(layer);
            return layer;
        }
    }
}
