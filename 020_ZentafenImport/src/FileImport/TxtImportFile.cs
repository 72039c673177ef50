using System;
using System.Collections.Generic;
using System.IO;
using Zentafen.Db.Common;
using Zentafen.Import.Utils;
using Zentafen.Translations;

/// <summary>
/// The Import namespace.
/// </summary>
namespace Zentafen.Import.FileImport;

/// <summary>
/// TxtImportFile Class (FileTypeEnum.TEXT)
/// </summary>
/// <seealso cref="ImportFile" />
public class TxtImportFile : ImportFile, IObjectImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TxtImportFile" /> class.
	/// </summary>
	/// <param name="dbSession">The database session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="System.IO.IOException"></exception>
	public TxtImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, fullPath, ImportFileType.Object)
	{
		ObjectFileMapping = new ObjectFileMapping();

		// TableIO.FileToDataTable signals failure with null rather than an exception, and this
		// check turns that into an IOException.
		ImportedDataTable = Utils.TableIO.FileToDataTable(fullPath);
		if (ImportedDataTable == null)
		{
			throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
		}
		// ErrorsInImportFile is added to the result table when we perform a partial import and importing farther is not wanted
		// therefore the column added need to be removed again
		if (ImportedDataTable.Columns.Contains(Strings.ErrorsInImportFile))
			ImportedDataTable.Columns.Remove(ImportedDataTable.Columns[Strings.ErrorsInImportFile]);
	}

	/// <summary>
	/// Determines whether the specified extension has a valid TXT extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <returns><c>true</c> if the specified extension has a valid TXT extension; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension)
	{
		return string.Compare(".txt", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
	}

	/// <summary>
	/// Gets the object file mapping.
	/// </summary>
	/// <value>The object file mapping.</value>
	public ObjectFileMapping ObjectFileMapping { get; }

	/// <summary>
	/// Gets the imported data table.
	/// </summary>
	/// <value>The imported data table.</value>
	public System.Data.DataTable ImportedDataTable { get; }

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
