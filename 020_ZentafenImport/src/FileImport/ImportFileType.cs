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
	Survey = 3,

	/// <summary>
	/// No type chosen yet (the wizard's default)
	/// </summary>
	Individual = 4,

	/// <summary>
	/// Object files (XLS/XLSX, DBF, TXT, MDB): the wizard's name for Object
	/// </summary>
	XLS = Object,

	/// <summary>
	/// Shape file survey
	/// </summary>
	Shape = 5,

	/// <summary>
	/// Map
	/// </summary>
	Map = 6,

	/// <summary>
	/// DXF (CAD)
	/// </summary>
	Dxf = 7
}
