using System.IO;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport;



/// <summary>
/// ImportFile Class (FileTypeEnum.Png)
/// </summary>
public class PngImportFile : RasterImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PngImportFile" /> class.
	/// </summary>
	/// <param name="dbSession">The db session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="System.IO.IOException"></exception>
	public PngImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, FixFileName(ref fullPath, ".png", ".pgw"))
	{
		// fullPath may already have been adjusted by FixFileName through ref in the base call, so
		// these checks use that path.
		if (!ImportUtils.RasterHasGeoRef(fullPath))
		{
			// the file isn't a map
			throw new IOException(string.Format(Strings.TheFile_0_DoesNotHaveAGeoReference, Path.GetFileName(fullPath)));
		}
		// Georeference is checked before image validity, so a file failing both gets the
		// georeference message.
		if (!DocumentUtils.IsValidImage(fullPath))
		{
			throw new IOException(string.Format(Strings._0_IsNotAValidImageFile, Path.GetFileName(fullPath)));
		}
	}

	/// <summary>
	/// Determines whether the specified extension has a valid PNG extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <returns><c>true</c> if the specified extension has a valid PNG extension; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension)
	{
		// Either the PNG or its world file is accepted as a selection for a PNG import; case is
		// ignored.
		return string.Compare(".png", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0
		|| string.Compare(".pgw", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
	}
}
