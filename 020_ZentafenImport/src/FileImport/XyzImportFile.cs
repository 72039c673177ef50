using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.SystemUtils;
using Zentafen.Translations;

/// <summary>
/// The Import namespace.
/// </summary>
namespace Zentafen.Import.FileImport;

/// <summary>
/// Class XYZImportFile.
/// </summary>
public class XyzImportFile : ImportFile, ISurveyImportFile
{
	/// <summary>
	/// Initializes a new instance of the <see cref="XyzImportFile" /> class.
	/// </summary>
	/// <param name="dbSession">The database session.</param>
	/// <param name="fullPath">The full path.</param>
	/// <exception cref="System.IO.IOException"></exception>
	public XyzImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, fullPath, ImportFileType.Survey)
	{
		// LoadXYZ returns null on any parse error, which becomes the IOException below.
		// CodedObjects starts as an empty list.
		ImportedDataTable = LoadXYZ(fullPath);
		CodedObjects = [];
		ImportObjects = [];
		FailingObjects = [];

		if (ImportedDataTable == null)
		{
			throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
		}
	}

	/// <summary>
	/// Determines whether the specified extension has a valid XYZ extension.
	/// </summary>
	/// <param name="extension">The extension.</param>
	/// <returns><c>true</c> if the specified extension has a valid XYZ extension; otherwise, <c>false</c>.</returns>
	public static bool IsValidExtension(string extension)
	{
		return string.Compare(".xyz", extension, true, CultureInfo.CurrentCulture) == 0;
	}

	/// <summary>
	/// Gets the imported data table.
	/// </summary>
	/// <value>The imported data table.</value>
	public DataTable ImportedDataTable { get; }

	/// <summary>
	/// Gets or sets the survey coordinate system.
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

	/// <summary>
	/// Loads the XYZ.
	/// </summary>
	/// <param name="path">The path.</param>
	/// <returns>System.Data.DataTable.</returns>
	private static DataTable LoadXYZ(string path)
	{
		// The column order ID, CODE, X, Y, Z is also the order of the tab-separated fields, and it
		// sets the expected count of 5.
		var dataTable = new DataTable(Path.GetFileNameWithoutExtension(path));

		// Define columns
		var column = new DataColumn { ColumnName = "ID", DataType = typeof(int), ReadOnly = false };
		dataTable.Columns.Add(column);

		column = new DataColumn { ColumnName = "CODE", DataType = typeof(string), ReadOnly = false };
		dataTable.Columns.Add(column);

		column = new DataColumn { ColumnName = "X", DataType = typeof(double), ReadOnly = false };
		dataTable.Columns.Add(column);

		column = new DataColumn { ColumnName = "Y", DataType = typeof(double), ReadOnly = false };
		dataTable.Columns.Add(column);

		column = new DataColumn { ColumnName = "Z", DataType = typeof(double), ReadOnly = false };
		dataTable.Columns.Add(column);

		try
		{
			var fileLines = System.IO.File.ReadAllLines(path);
			for (var rowLine = 0; rowLine < fileLines.Length; rowLine++)
			{
				// Trim also strips leading and trailing tabs, so an empty leading or trailing
				// field changes the column count and fails the row.
				var fileLine = fileLines[rowLine].Trim();
				var cols = fileLine.Split('\t');

				// A blank line splits into a single field and fails too; the reported row number
				// is zero-based.
				if (cols.Length != dataTable.Columns.Count)
				{
					throw new ApplicationException("Error parsing XYZFile at row " + rowLine);
				}

				var dr = dataTable.NewRow();
				dr.BeginEdit();
				for (var col = 0; col < cols.Length; col++)
				{
					// ID and CODE are assigned as strings; the DataTable converts ID to int, and a
					// non-numeric ID throws.
					if (col < 2)
					{
						dr[col] = cols[col];
					}
					else
					{
						// Numbers are parsed with the current culture, so for example "1,5" means
						// 1.5 only under a comma-decimal culture.
						dr[col] = double.Parse(cols[col], NumberStyles.Any, CultureInfo.CurrentCulture);
					}
				}
				dr.EndEdit();
				dataTable.Rows.Add(dr);
			}

			dataTable.AcceptChanges();
		}
		catch (Exception ex)
		{
			// Any failure, including a bad row or an unreadable file, is logged and yields null
			// instead of a partly filled table.
			Kernel32.DebugLog("Exception in XYZImportFile.Load(): {0}", ex.ToString());
			return null;
		}

		return dataTable;
	}
}
