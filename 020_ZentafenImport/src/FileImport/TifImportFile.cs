using System.IO;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Class TifImportFile.
/// </summary>
/// <seealso cref="RasterImportFile" />
public class TifImportFile : RasterImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TifImportFile"/> class.
	/// </summary>
	/// <param name="dbSession">The database session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="System.IO.IOException"></exception>
	public TifImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, FixFileName(ref fullPath, ".tif", ".tfw"))
	{
		// FixFileName may change fullPath through ref in the base call; these checks use the
		// changed path.
		if (!ImportUtils.RasterHasGeoRef(fullPath))
		{
			// the file isn't a map
			throw new IOException(string.Format(Strings.TheFile_0_DoesNotHaveAGeoReference, Path.GetFileName(fullPath)));
		}
		// A file without a georeference is rejected before its image validity is checked.
		if (!DocumentUtils.IsValidImage(fullPath))
		{
			throw new IOException(string.Format(Strings._0_IsNotAValidImageFile, Path.GetFileName(fullPath)));
		}
	}

	/// <summary>
	/// Determines whether the specified extension has a valid TIF extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <returns><c>true</c> if the specified extension has a valid TIF extension; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension)
	{
		// Both the TIF and its TFW world file select a TIF import; case is ignored.
		return string.Compare(".tif", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0
		|| string.Compare(".tfw", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
	}
}
