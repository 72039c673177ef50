using System;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Import file types
/// </summary>
public enum ImportFileType
{
	/// <summary>
	/// Type of the document
	/// </summary>
	Document = 0,

	/// <summary>
	/// Type of the object
	/// </summary>
	Object = 1,

	/// <summary>
	/// Type of the raster
	/// </summary>
	Raster = 2,

	/// <summary>
	/// Type of the survey
	/// </summary>
	Survey = 3
}
