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
            if (Path.GetExtension(path).Length < 3 || !File.Exists(path + ".aux.xml"))
                return;
            if (WorldFileNames(path).Any(File.Exists))
                File.Delete(path + ".aux.xml");
        }

        /// <summary>The world files a raster may have beside it: for site.tif site.tfw, site.tifw, site.wld.</summary>
        public static string[] WorldFileNames(string path)
        {
            var ext = Path.GetExtension(path);
            return new[] { $".{ext[1]}{ext[^1]}w", ext + "w", ".wld" }.Select(w => Path.ChangeExtension(path, w)).ToArray();
        }

        /// <summary>The raster's world file: the one beside it, else the first its extension names.</summary>
        public static string WorldFileName(string path) => WorldFileNames(path).FirstOrDefault(File.Exists) ?? WorldFileNames(path)[0];
    }
}
