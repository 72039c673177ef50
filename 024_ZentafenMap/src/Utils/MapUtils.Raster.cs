using System.IO;
using System.Linq;

namespace Zentafen.Map.Utils
{
    /// <summary>MapUtils members over raster files.</summary>
    public static partial class MapUtils
    {
        /// <summary>
        /// A raster placed by a world file (.tfw, .jgw, .tifw, .wld ...) is read by GDAL through the
        /// georeference of its .aux.xml side file first; a stale side file is removed so the world
        /// file places the raster.
        /// </summary>
        public static void FixRasterGeoreference(string path)
        {
            var ext = Path.GetExtension(path);
            if (ext.Length < 3 || !File.Exists(path + ".aux.xml"))
                return;
            var worldExtensions = new[] { $".{ext[1]}{ext[^1]}w", ext + "w", ".wld" };
            if (worldExtensions.Any(w => File.Exists(Path.ChangeExtension(path, w))))
                File.Delete(path + ".aux.xml");
        }
    }
}
