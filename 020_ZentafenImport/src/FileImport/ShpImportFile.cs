using System;
using System.Collections.Generic;
using System.IO;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Import.Utils;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using MapWinGIS;

namespace Zentafen.Import.FileImport;


/// <summary>
/// Class ShpImportFile.
/// </summary>
public class ShpImportFile : ImportFile, ISurveyImportFile, IObjectImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ShpImportFile" /> class.
	/// </summary>
	/// <param name="dbSession">The database session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="IOException">Throws if unable to extract tabular data</exception>
	/// <exception cref="System.IO.IOException"></exception>
	/// <exception cref="System.ApplicationException"></exception>
	public ShpImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, fullPath, ImportFileType.Survey)
	{
		ObjectFileMapping = new ObjectFileMapping();
		CodedObjects = [];
		ImportObjects = [];
		FailingObjects = [];

		// Each required column maps to its accepted MapWinGIS field types; ID and Z accept either
		// of two types.
		Dictionary<string, FieldType[]> validFields = new()
			{
				{ "GEOCODE", [FieldType.STRING_FIELD] },
				{ "OBJECTREF", [FieldType.DOUBLE_FIELD] },
				{ "ID", [FieldType.INTEGER_FIELD, FieldType.DOUBLE_FIELD] },
				{ "OBJECTCODE", [FieldType.DOUBLE_FIELD] },
				{ "Z", [FieldType.DOUBLE_FIELD, FieldType.INTEGER_FIELD] },
			};

		try
		{
			// The data table is read before the header check, so a null result is only reported
			// after the required fields have passed.
			ImportedDataTable = Utils.TableIO.FileToDataTable(fullPath);

			var vTable = TableIO.ShpToITable(fullPath, false);
			try
			{
			// MapUtils.DumpFieldsEx is given the table's fields before validation, so they are
			// passed on even when the file is later rejected.
			MapUtils.DumpFieldsEx(vTable, Path.GetFileName(fullPath));
			// using shape file headers to consider valiad file.
			foreach (var requiredField in validFields)
			{
				var index = vTable.FindField(requiredField.Key);

				if (index < 0)
				{
					// The first missing or wrongly typed field throws at once; vTable is still
					// closed in the finally block.
					throw new IOException(string.Format(Strings.RequiredField_0_wasNotFoundInFile_1, requiredField.Key, Path.GetFileName(fullPath)));
				}

				var f = vTable.Field[index];

				if (!requiredField.Value.Contains(f.Type))
				{
					throw new IOException(string.Format(Strings.RequiredField_0_wasNotOfCorrectDatatypeInFile_1, requiredField.Key, Path.GetFileName(fullPath)));
				}
			}
			}
			finally
			{
				vTable.Close();
			}
		}
		catch (ApplicationException ex)
		{
			Kernel32.DebugLog($"{ex}");
			// Only ApplicationException is logged before being rethrown; the IOExceptions thrown
			// above pass through without logging.
			throw;
		}

		if (ImportedDataTable == null)
		{
			throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
		}

		// An srid with no matching spatial system leaves CoordinateSystem null.
		var srid = ImportUtils.GetShapeSrid(fullPath);
		var spatialSystemsList = _dbSession.DbFacade.ListSpatialSystems();
		if (spatialSystemsList != null && spatialSystemsList.ContainsKey(srid))
		{
			CoordinateSystem = spatialSystemsList[srid];
		}
	}

	/// <summary>
	/// Determines whether the specified extension has a valid SHP extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <returns><c>true</c> if the specified extension has a valid SHP extension; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension)
	{
		return string.Compare(".shp", extension, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
	}

	/// <summary>
	/// Gets the object file mapping.
	/// </summary>
	/// <value>The object file mapping.</value>
	public ObjectFileMapping ObjectFileMapping { get; }

	/// <summary>
	/// Gets the survey coordinate system.
	/// </summary>
	/// <value>The survey coordinate system.</value>
	public SpatialSystem CoordinateSystem { get; set; }

	/// <summary>Gets or sets the survey date.</summary>
	/// <value>The survey date.</value>
	public DateTime SurveyDate { get; set; }

	/// <summary>Gets or sets the survey time.</summary>
	/// <value>The survey time.</value>
	public DateTime SurveyTime { get; set; }

	/// <summary>
	/// Gets or sets the rms error.
	/// </summary>
	/// <value>The rms error.</value>
	public double? RMSError { get; set; }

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
	/// Gets the class.
	/// </summary>
	/// <value>The class.</value>
	public IClassDef Class { get; set; }

	/// <summary>
	/// Gets the sub class.
	/// </summary>
	/// <value>The sub class.</value>
	public ISubClassDef SubClass { get; set; }

	/// <summary>
	/// Gets the coded objects.
	/// </summary>
	/// <value>The coded objects.</value>
	public IList<ZentafenCodedObject> CodedObjects { get; }

	/// <summary>
	/// Gets or sets the import objects.
	/// </summary>
	/// <value>The import objects.</value>
	public List<ZentafenCodedObject> ImportObjects { get; }

	/// <summary>
	/// Gets or sets the failing objects.
	/// </summary>
	/// <value>The failing objects.</value>
	public IList<string> FailingObjects { get; }
}
