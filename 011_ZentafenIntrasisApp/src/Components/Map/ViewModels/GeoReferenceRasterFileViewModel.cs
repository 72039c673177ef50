using System.IO;

using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Components.Map.ViewModels
{
    public class GeoReferenceRasterFileViewModel : BaseViewModel
    {
        /// <summary>
        /// The raster as it lies when georeferencing starts: its place is kept as the world file
        /// that a reset goes back to.
        /// </summary>
        public GeoReferenceRasterFileViewModel(IRasterLayer rasterLayer)
        {
            RasterLayer = rasterLayer;
            FullFileName = rasterLayer.Filename;
            OriginalWorldFile = WorldFile.FromExtents(rasterLayer.Image.Extents, rasterLayer.Image.Width, rasterLayer.Image.Height);
            WorldFile = OriginalWorldFile;
        }

        public IRasterLayer RasterLayer { get; }
        public string? FullFileName { get; private set; }

        /// <summary>
        /// FileName is the bare file name without folder or extension, e.g. "C:\maps\site.tif"
        /// gives "site".
        /// </summary>
        public string FileName { get { return Path.GetFileNameWithoutExtension(FullFileName); } }

        /// <summary>Where the raster lies now: its pixels' map points.</summary>
        public WorldFile WorldFile { get; private set; }

        public WorldFile OriginalWorldFile { get; }

        /// <summary>Lays the raster by the world file: the image takes the extents it covers.</summary>
        public void Place(WorldFile worldFile)
        {
            WorldFile = worldFile;
            RasterLayer.Image.Extents = worldFile.CalculateExtents(RasterLayer.Image.Width, RasterLayer.Image.Height);
        }
    }
}
