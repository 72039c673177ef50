using System.IO;

using Zentafen.Map.Interfaces;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Components.Map.ViewModels
{
    public class GeoReferenceRasterFileViewModel : BaseViewModel
    {
        public GeoReferenceRasterFileViewModel(IRasterLayer rasterLayer)
        {
            RasterLayer = rasterLayer;
        }

        public IRasterLayer RasterLayer { get; }
        public string? FullFileName { get; private set; }

        /// <summary>
        /// FileName is the bare file name without folder or extension, e.g. "C:\maps\site.tif"
        /// gives "site".
        /// </summary>
        public string FileName { get { return Path.GetFileNameWithoutExtension(FullFileName); } }
    }
}
