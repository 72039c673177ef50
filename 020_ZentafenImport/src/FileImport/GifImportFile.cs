/*
 * Imports a georeferenced GIF raster. The path is normalised before the base constructor runs, so
 * a ".gif.aux.xml" side-car selects its ".gif" image. The constructor then requires a georeference
 * and a valid image, and throws an IOException if either is missing.
 */
using System;
using System.IO;
using System.Globalization;

using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport
{
    public class GifImportFile : RasterImportFile
    {
        #region Constructors

        public GifImportFile(IDbSession dbSession, string fullPath)
            : base(dbSession, ImportFile.FixFileName(ref fullPath, ".gif", ".gif.aux.xml"))
        {
            // This check sees the normalised path, because FixFileName rewrote fullPath through
            // its ref parameter.
            if (!ImportUtils.RasterHasGeoRef(fullPath))
                throw new IOException(string.Format(Strings.TheFile_0_DoesNotHaveAGeoReference,Path.GetFileName(fullPath)));
            if (!DocumentUtils.IsValidImage(fullPath))
                throw new IOException(string.Format(Strings._0_IsNotAValidImageFile, Path.GetFileName(fullPath)));
        }
        #endregion Constructors

        #region Methods

        public static bool IsValidExtension(string extension)
        {
            // Accepts either the image extension or the side-car extension, both ignoring case.
            return String.Compare(@".gif", extension, true, CultureInfo.CurrentCulture) == 0
                || String.Compare(@".gif.aux.xml", extension, true, CultureInfo.CurrentCulture) == 0;
        }
        #endregion Methods
    }
}
