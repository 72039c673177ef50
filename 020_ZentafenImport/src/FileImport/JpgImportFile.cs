using System.IO;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Class JpgImportFile.
/// </summary>
public class JpgImportFile : RasterImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="JpgImportFile" /> class.
	/// </summary>
	/// <param name="dbSession">The database session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="System.IO.IOException"></exception>
	public JpgImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, FixFileName(ref fullPath, ".jpg", ".jgw"))
	{
		// FixFileName may rewrite fullPath by ref before the base constructor runs, so these
		// checks see the adjusted path rather than the one the caller passed.
		if (!ImportUtils.RasterHasGeoRef(fullPath))
		{
			// the file isn't a map
			throw new IOException(string.Format(Strings.TheFile_0_DoesNotHaveAGeoReference, Path.GetFileName(fullPath)));
		}
		// The georeference check comes first, so a file lacking one is reported as not a map even
		// when the image itself is also unreadable.
		if (!DocumentUtils.IsValidImage(fullPath))
		{
			throw new IOException(string.Format(Strings._0_IsNotAValidImageFile, Path.GetFileName(fullPath)));
		}
	}

	/// <summary>
	/// Determines whether the specified extension has a valid JPG extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <returns><c>true</c> if the specified extension is valid; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension)
	{
		// Both the image and its world-file extension count as valid, so choosing either file of
		// the pair starts a JPG import; the comparison ignores case.
		return string.Compare(".jpg", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0 ||
			string.Compare(".jgw", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
	}
}
