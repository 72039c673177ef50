using System;
using System.IO;
using Zentafen.Db.Common;
using Zentafen.Import.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Class XlsImportFile.
/// </summary>
public class XlsImportFile : ImportFile, IObjectImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="XlsImportFile" /> class.
	/// </summary>
	/// <param name="dbSession">The databse session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="System.IO.IOException"></exception>
	public XlsImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, fullPath, ImportFileType.Object)
	{
		ObjectFileMapping = new ObjectFileMapping();
		// A null result means the workbook could not be read, and it is reported as an
		// IOException.
		ImportedDataTable = Utils.TableIO.FileToDataTable(fullPath);
		if (ImportedDataTable == null)
		{
			throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
		}
	}

	/// <summary>
	/// Determines whether the specified extension has a valid XLS/XLSX extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <param name="onlyCheckForXls"></param>
	/// <returns><c>true</c> if the specified extension has a valid XLS/XLSX extension; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension, bool onlyCheckForXls = false)
	{
		// With onlyCheckForXls set, ".xlsx" is rejected.
		if (onlyCheckForXls)
			return string.Compare(".xls", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
		return string.Compare(".xls", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0
		|| string.Compare(".xlsx", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
	}

	/// <summary>
	/// Gets the object file mapping.
	/// </summary>
	/// <value>The import file worksheet.</value>
	public ObjectFileMapping ObjectFileMapping
	{
		get;
		private set;
	}

	/// <summary>
	/// Gets the imported data table.
	/// </summary>
	/// <value>The imported data table.</value>
	public System.Data.DataTable ImportedDataTable
	{
		get;
		private set;
	}

	/// <summary>
	/// Gets or sets the valid data table.
	/// </summary>
	/// <value>The valid data table.</value>
	public System.Data.DataTable ValidDataTable { get; set; }

	/// <summary>
	/// Gets or sets the error data table.
	/// </summary>
	/// <value>The error data table.</value>
	public System.Data.DataTable ErrorDataTable { get; set; }

	/// <summary>
	/// Gets or sets the parent class.
	/// </summary>
	/// <value>The parent class.</value>
	public IClassDef Class { get; set; }

	/// <summary>
	/// Gets or sets the parent subclass.
	/// </summary>
	/// <value>The parent subclass.</value>
	public ISubClassDef SubClass { get; set; }
}
