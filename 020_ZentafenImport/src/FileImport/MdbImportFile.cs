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
/// MdbImportFile Class (FileTypeEnum.Mdb)
/// </summary>
public class MdbImportFile : ImportFile, IObjectImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MdbImportFile" /> class.
	/// </summary>
	/// <param name="dbSession">The database session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="System.IO.IOException"></exception>
	public MdbImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, fullPath, ImportFileType.Object)
	{
		ObjectFileMapping = new ObjectFileMapping();
		// Only an exact ".mdb" extension (compared lower-cased) takes this branch; every other
		// extension, including ".accdb", is read through the AccDb path.
		if (Path.GetExtension(fullPath).ToLower() == ".mdb")
		{
			// Only the first extracted table becomes ImportedDataTable; TableNames keeps the full
			// list of names.
			var lstTables = TableIO.MdbToITables(fullPath, false);
			// An empty table list means nothing could be read, so this throws rather than indexing
			// an empty list.
			if (lstTables.Count == 0)
			{
				throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
			}
			ImportedDataTable = Utils.TableIO.ConvertITableToDataTable(lstTables[0], Path.GetFileNameWithoutExtension(fullPath), false, false);
			// Conversion can still fail after tables were found, so a null result is treated as
			// the same extraction error.
			if (ImportedDataTable == null)
			{
				throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
			}
			TableNames = TableIO.MdbTableNames(fullPath, false);
		}
		else
		{
			// Non-".mdb" files follow the same sequence: read the tables, take the first one,
			// convert it, then collect the names.
			var lstTables = TableIO.AccDbToITables(fullPath);
			if (lstTables.Count == 0)
			{
				throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
			}
			ImportedDataTable = Utils.TableIO.ConvertITableToDataTable(lstTables[0], Path.GetFileNameWithoutExtension(fullPath), false, false);
			if (ImportedDataTable == null)
			{
				throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
			}
			TableNames = TableIO.AccDbTableNames(fullPath);
		}
	}

	/// <summary>
	/// Determines whether the specified extension has a valid MDB/ACCDB extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <returns><c>true</c> if the specified extension has a valid MDB/ACCDB extension; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension)
	{
		return string.Compare(".mdb", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0
		|| string.Compare(".accdb", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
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
	public System.Data.DataTable ImportedDataTable { get; set; }

	/// <summary>
	/// Gets the valid data table.
	/// </summary>
	/// <value>The valid data table.</value>
	public System.Data.DataTable ValidDataTable { get; set; }

	/// <summary>
	/// Gets or sets the error data table.
	/// </summary>
	/// <value>The error data table.</value>
	public System.Data.DataTable ErrorDataTable { get; set; }

	/// <summary>
	/// Gets or sets the class.
	/// </summary>
	/// <value>The class.</value>
	public IClassDef Class { get; set; }

	/// <summary>
	/// Gets or sets the sub class.
	/// </summary>
	/// <value>The sub class.</value>
	public ISubClassDef SubClass { get; set; }

	/// <summary>
	/// Gets or sets the table names.
	/// </summary>
	/// <value>The table names.</value>
	public List<string> TableNames { get; set; }
}
