using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;

// The source types the informational Layer hands out: each wraps the MapWinGIS object of a layer
// handle (shapefile, image, OGR layer) and answers from it.
namespace Zentafen.Map.Entities
{
    public enum ZMValueType { None = 0 }

    /// <summary>
    /// What a layer was made from: a file, an OGR query on a connection, or a WMS source. Two
    /// layers with equal identities show the same data.
    /// </summary>
    public record LayerIdentity(string Filename, string ConnectionString = null, string Query = null,
        ShpfileType GeometryType = ShpfileType.SHP_NULLSHAPE, ZMValueType ZMType = ZMValueType.None, WmsSource WmsSource = null)
    {
        public LayerIdentity(WmsSource wmsSource) : this(null, WmsSource: wmsSource) { }

        public LayerIdentity(string connectionString, string query, ShpfileType geometryType, ZMValueType zmType)
            : this(null, connectionString, query, geometryType, zmType) { }
    }

    /// <summary>An OGR layer: its connection, query and the geometry type it shows.</summary>
    public class VectorLayer(OgrLayer ogrLayer) : ComWrapper(ogrLayer)
    {
        public string ConnectionString => ogrLayer.GetConnectionString();
        public string SourceQuery => ogrLayer.GetSourceQuery();
        public ShpfileType ActiveGeometryType => ogrLayer.ActiveShapeType;
    }

    /// <summary>The shapes of a shapefile layer, for querying and selecting.</summary>
    public class FeatureSet(Shapefile shapefile) : ComWrapper(shapefile), IFeatureSet
    {
        public System.Drawing.Color SelectionColor
        {
            get => System.Drawing.ColorTranslator.FromOle((int)shapefile.SelectionColor);
            set => shapefile.SelectionColor = Utils.ColorUtils.ColorToUInt(value);
        }
    }

    /// <summary>An image layer's pixels; an image read as a grid is also a raster source.</summary>
    public interface IRasterSource : IImageSource { }

    public class BitmapSource : ComWrapper, IImageSource
    {
        private BitmapSource(Image image) : base(image) { }
        public static IImageSource Wrap(Image image) => image.NeedsGridRendering() ? new RasterSource(image) : new BitmapSource(image);
        private class RasterSource(Image image) : ComWrapper(image), IRasterSource { }
    }

    public static class LayerSourceUtils
    {
        /// <summary>
        /// The layer source of a map object; no layer source type is built over MapWinGIS objects
        /// here, so there is none.
        /// </summary>
        public static ILayerSource ConvertToLayer(object mapObject) => mapObject as ILayerSource;
    }

    public static class FeatureSetUtils
    {
        /// <summary>
        /// Selects the shapes at the indices: New replaces the selection, Add adds to it, Exclude
        /// removes them from it, Invert flips each of them.
        /// </summary>
        public static void UpdateSelection(IFeatureSet featureSet, IEnumerable<int> indices, SelectionOperation mode)
        {
            if (featureSet?.InternalObject is not Shapefile sf)
                return;
            if (mode == SelectionOperation.New)
                sf.SelectNone();
            foreach (var i in indices.Where(i => i >= 0 && i < sf.NumShapes))
                sf.set_ShapeSelected(i, mode switch
                {
                    SelectionOperation.Exclude => false,
                    SelectionOperation.Invert => !sf.get_ShapeSelected(i),
                    _ => true,
                });
        }
    }
}
