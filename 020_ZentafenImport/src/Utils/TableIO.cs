/*
 * Moves tables between files and in-memory tables. Readers dispatch either on the file extension
 * or on a multi-part path of the form "file|table" or "file|table|password". They cover Excel,
 * dBase, Access, shapefile, tab-delimited text, GeoPackage and OGR sources, and return either
 * DataTables or ITables wrapped as TableSource or MemTable. Writers run the other way:
 * DataTableToFile dispatches by extension, and DataTableToOleDb and DataTableToGdb target Access,
 * Excel and file geodatabases. CorrectMaxLengthForDataTable must run before GetColumnType builds
 * SQL column types, because those types are taken from the string column lengths it sets. Most
 * methods log failures through Kernel32.DebugLog and return null, but FileToDataTable, ExecuteSQL
 * and AccdbListTables let exceptions reach the caller.
 */
using NetTopologySuite.IO;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.GeoPackage;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace Zentafen.Import.Utils
{
	/// <summary>
	/// Reads and writes tables in various file formats.
	/// </summary>
	public class TableIO
	{
		/// <summary>
		/// Read table at given path into a DataTable. On failure null is returned.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static DataTable FileToDataTable(string path)
		{
			DataTable table = null;
			ITable tab = null;
			try
			{
				// A path such as "data.accdb|Parcels" or "data.accdb|Parcels|secret" names one
				// table inside an Access file. The test here looks at the whole string, so the
				// first part is checked again before dispatching.
				if (path.Contains('|') && path.ToLower().Contains(".accdb"))
				{
					string[] tableInfo = path.Split('|');
					// Only two or three parts are accepted. Any other count throws, because the
					// code could not tell which part is the table name.
					if (!(tableInfo.Length == 2 || tableInfo.Length == 3))
					{
						throw new ApplicationException("Invalid mulit part path: " + path);
					}
					// If ".accdb" appears only in a later part, nothing is returned here and
					// control falls through to the extension test below, using the whole path.
					if (tableInfo[0].ToLower().EndsWith(".accdb"))
					{
						return AccdbToDataTable(tableInfo[0], tableInfo[1], tableInfo.Length == 3 ? tableInfo[2] : null);
					}
				}
				// Excel files are read directly into a DataTable. Every other format goes through
				// an ITable and ConvertITableToDataTable, so those results start with the extra
				// Oid column.
				string ext = Path.GetExtension(path).ToLower();
				if (ext == ".xls" || ext == ".xlsx")
				{
					return ExcelToDataTable(path, ext == ".xlsx");
				}
				else
				{
					tab = FileToITable(path);
					if (tab == null)
					{
						return null;
					}
					// The DataTable is named after the file without its extension:
					// "C:\data\roads.dbf" gives "roads".
					string name = Path.GetFileNameWithoutExtension(path);
					table = ConvertITableToDataTable(tab, name);
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and then rethrown, so failures reach the caller as
				// exceptions. A reader that returns a null ITable instead makes this method return
				// null.
				Kernel32.DebugLog(ex.ToString());
				throw;
			}
			finally
			{
				// The source table is closed in every case. The DataTable rows were already filled
				// cell by cell from it, so they do not depend on it staying open.
				if (tab != null)
				{
					tab.Close();
					tab = null;
				}
			}
			return table;
		}

		/// <summary>
		/// Read the dBase file at the given path into a DataTable. Trailing blanks of text values are trimmed.
		/// Returns null if the file does not exist or cannot be read.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static DataTable DbfToDataTable(string path)
		{
			// A missing file gives null without anything being logged.
			if (!File.Exists(path))
			{
				return null;
			}
			DataTable table = new DataTable();
			try
			{
				// The header is read first so that the columns exist before records are added.
				// Each record comes back as an ArrayList whose positions match the header fields.
				DbaseFileReader reader = new DbaseFileReader(path);
				DbaseFileHeader header = reader.GetHeader();

				// create columns
				for (int i = 0; i < header.NumFields; i++)
				{
					DbaseFieldDescriptor field = header.Fields[i];
					table.Columns.Add(new DataColumn(
						field.Name /* column name */
						, field.Type /* type */
						));
				}
				// load records
				foreach (ArrayList a in reader)
				{
					DataRow row = table.NewRow();
					for (int i = 0; i < header.NumFields; i++)
					{
						// A cell whose value the column rejects is logged and keeps the new row's
						// default value; the row is still added.
						if (a[i] != null)
						{
							try
							{
								row[i] = a[i];
							}
							catch (Exception ex)
							{
								Kernel32.DebugLog(ex.ToString());
							}
						}
						else
						{
							row[i] = DBNull.Value;
						}
					}
					table.Rows.Add(row);
				}
			}
			catch (Exception ex)
			{
				// Any other failure while reading discards everything read so far, and the method
				// returns null.
				Kernel32.DebugLog(ex.ToString());
				table = null;
			}
			if (table != null)
			{
				// dBase character fields have a fixed width, so text values can come back padded.
				// This pass trims them, turning "Oak   " into "Oak". Non-string cells are left
				// alone.
				foreach (DataRow r in table.Rows)
				{
					for (int i = 0; i < r.ItemArray.Length; i++)
					{
						string elem = r.ItemArray[i] as string;
						if (elem != null)
						{
							r.SetField(i, elem.TrimEnd());
						}
					}
				}
			}
			return table;
		}

		/// <summary>
		/// Reads every row of one Access table through the ACE OLE DB provider. A password, if
		/// given, is sent as the database password; otherwise Persist Security Info is set to
		/// False. Any failure is logged and the method returns null.
		/// </summary>
		public static DataTable AccdbToDataTable(string path, string tableName, string password = null)
		{
			try
			{
				OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
				builder.Provider = "Microsoft.ACE.OLEDB.12.0";
				builder.DataSource = path;
				if (password == null)
				{
					builder.Add("Persist Security Info", "False");
				}
				else
				{
					builder.Add("Jet OLEDB:Database Password", password);
				}
				OleDbConnection connection = new OleDbConnection(builder.ConnectionString);
				connection.Open();

				// The table name is wrapped in brackets so that names containing spaces still work
				// in the SELECT.
				OleDbCommand command = new OleDbCommand("SELECT * FROM [" + tableName + "]", connection);
				OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                System.Data.DataTable table = new System.Data.DataTable();
				adapter.Fill(table);
				// The DataTable takes the Access table name, which the writers in this class later
				// reuse as dt.TableName.
				table.TableName = tableName;
				adapter.Dispose();
				connection.Close();

				return table;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// .xlsx files go to ExcelMgr. .xls files are read on the WPF application's dispatcher
		/// thread; Invoke blocks until the read finishes, so dt is set by the time it is returned.
		/// Without a running WPF application, Application.Current is null, the call fails in the
		/// catch, and the method returns null.
		/// </summary>
		public static DataTable ExcelToDataTable(string path, bool xFormat)
		{
            try
            {
				if (xFormat)
				{
					return ExcelMgr.ExcelToDataTable(path);
				}
				else
				{
					DataTable dt = null;
					// The lambda assigns the outer dt, which is the only way the result leaves the
					// dispatcher call.
					System.Windows.Application.Current.Dispatcher.Invoke(() => {
						dt = OldExcelToDataTable(path, false);
					});
					return dt;
				}
			}
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
		}

		/// <summary>
		/// Opens the workbook with OLE DB and reads only the sheet in the first row of the "Tables"
		/// schema. HDR=Yes makes the first sheet row supply the column names. A workbook with no
		/// entry in the schema fails on Rows[0], and the method returns null.
		/// </summary>
		private static DataTable OldExcelToDataTable(string path, bool xFormat)
		{
			try
			{
				if (!File.Exists(path))
				{
					return null;
				}
				string connectionString;
				// Set connection string based on file type, reference:
				//http://www.connectionstrings.com/excel
				if (!xFormat)
				{
					// xFormat only chooses between the Excel 8.0 and Excel 12.0 Xml extended
					// properties; the path is placed into the connection string unchanged.
					connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=0\"";
				}
				else
				{
					connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 12.0 Xml;HDR=YES;IMEX=0\"";
				}
				// Create connection object by using the preceding connection string
				OleDbConnection conn = new OleDbConnection(connectionString);
				// Open connection with the database.
				conn.Open();
				// Get the data table containg the schema
				DataTable schemaTable = conn.GetSchema("Tables");
				// Get the table name of the first sheet
				string tableName = schemaTable.Rows[0]["TABLE_NAME"].ToString();    //  this is a fix to pull the right sheet, and not just any column name

				// Create OleDbDataAdapter to fill DataTable
				OleDbCommand cmd = new OleDbCommand("SELECT * FROM [" + tableName + @"]", conn);
				OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
				System.Data.DataTable table = new System.Data.DataTable();
				adapter.Fill(table);
				if (tableName != null) table.TableName = tableName;
				// Release resources
				adapter.Dispose();
				conn.Close();
				// After the connection is closed, each string column gets MaxLength set to the
				// text length of its longest value. For example, values "ab" and "abcde" give 5,
				// and a column holding only nulls gets 0.
				SortedList<string, int> maxLengths = new SortedList<string, int>();
				foreach (DataColumn column in table.Columns)
				{
					if (column.DataType == typeof(string))
					{
						maxLengths.Add(column.ColumnName, 0);
					}
				}
				// Get max lengths
				List<string> cols = maxLengths.Keys.ToList();
				foreach (DataRow row in table.Rows)
				{
					foreach (string key in cols)
					{
						object value = row[key];
						if (value != DBNull.Value)
						{
							int length = value.ToString()?.Length ?? -1;
							if (length != -1)
							{
								if (maxLengths[key] < length)
								{
									maxLengths[key] = length;
								}
							}
						}
					}
				}
				foreach (string colName in maxLengths.Keys)
				{
					DataColumn column = table.Columns[colName];
					if (column != null)
					{
						column.MaxLength = maxLengths[colName];
					}
				}
				return table;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Convert the table or layer at the specified path into an IOgrLayer. The path can be a .GDB or .MDB layer.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static IOgrLayer FileToIoOgrLayer(string path)
		{
			// Only multi-part paths whose first part ends in .mdb or .gdb produce a layer; the
			// second part is the layer name. A third part is accepted by the count check but not
			// used here. Every other path gives null.
			if (path.Contains('|') /*is multi part path */)
			{
				string[] tableInfo = path.Split('|');
				if (!(tableInfo.Length == 2 || tableInfo.Length == 3))
				{
					throw new ApplicationException("Invalid multi part path: " + path);
				}
				if (tableInfo[0].ToLower().EndsWith(".mdb")
					|| tableInfo[0].ToLower().EndsWith(".gdb"))
				{
					ShpfileType shpType;
					return MapUtils.CreateOgrLayerFromGdb(tableInfo[0], tableInfo[1], out shpType);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a TableSource for the table named by path, or null when no reader matches or the
		/// reader fails. Multi-part paths throw when they do not have two or three parts.
		/// </summary>
		public static TableSource FileToITable(string path)
		{
			ITable tab = null;

			// The endings tested below exclude each other, so at most one of the multi-part
			// readers runs.
			if (path.Contains('|') /*is multi part path */)
			{
				string[] tableInfo = path.Split('|');
				if (!(tableInfo.Length == 2 || tableInfo.Length == 3))
				{
					throw new ApplicationException("Invalid multi part path: " + path);
				}
				if (tableInfo[0].ToLower().EndsWith(".mdb")
					|| tableInfo[0].ToLower().EndsWith(".gdb"))
				{
					tab = MapUtils.CreateTableFromGdb(tableInfo[0], tableInfo[1]); // table name
				}
				if (tableInfo[0].ToLower().EndsWith(".accdb"))
				{
					tab = MapUtils.ToTable(AccdbToDataTable(tableInfo[0], tableInfo[1], tableInfo.Length == 3 ? tableInfo[2] : null));
				}
				if (tableInfo[0].ToLower().EndsWith(".gpkg"))
				{
					// GpkgToITable receives the whole multi-part path, not just its file part.
					tab = GpkgToITable(path);
				}
			}
			else
			{
				string ext = Path.GetExtension(path);
				ext = ext.ToLower();

				// Plain paths are dispatched by their lower-cased extension. An extension not
				// listed here leaves tab null, so the method returns null.
				if (ext == ".xls" || ext == ".xlsx")
				{
					tab = ExcelToITable(path, ext == ".xlsx" ? true : false);
				}
				else if (ext == ".shp")
				{
					ShpfileType shpType;
					// A shapefile is wrapped and returned directly, skipping the null check below.
					return new TableSource(MapUtils.OpenShapefile(path, out shpType));
				}
				else if (ext == ".dbf")
				{
					tab = DbfToITable(path);
				}
				else if (ext == ".mdb")
				{
					tab = MdbToITable(path);
				}
				else if (ext == ".txt")
				{
					tab = TxtToITable(path);
				}
			}
			if (tab == null)
			{
				return null;
			}
			return new TableSource(tab);
		}

		/// <summary>
		/// Convert an Excel spreadsheet of the given file path to an ITable
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private static ITable ExcelToITable(string path, bool xFormat)
		{
			// .xlsx goes straight to ExcelMgr without the catch in ExcelToDataTable, so exceptions
			// from it reach the caller. .xls goes through ExcelToDataTable, which returns null on
			// failure.
			DataTable tableData;
            if (xFormat)
			{
				tableData = ExcelMgr.ExcelToDataTable(path);
			}
			else
			{
				tableData = ExcelToDataTable(path, xFormat: false);
			}
			if (tableData != null)
			{
				return MapUtils.ToTable(tableData);
			}
			return null;
		}

		/// <summary>
		/// Read a tab delimited text file into an ITable
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static ITable TxtToITable(string path)
		{
			try
			{
				// The table is created from the first line, so an empty file leaves it null and
				// the method returns null.
				MemTable table = null;

				using StreamReader reader = new StreamReader(path, System.Text.Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					// Fields are split on every tab; no quoting is recognised.
					string[] values = line.Split('\t');
					if (table == null)
					{
						// Create the table columns from the first line of text
						List<Zentafen.Map.Column> cols = new List<Zentafen.Map.Column>();
						int colIndex = 0;
						foreach (string name in values)
						{
							AttributeType at = AttributeType.None;
							ColumnDataType dt = ColumnDataType.String;
							// A column named ZentafenId becomes an Int32 root attribute. Name,
							// Class and Subclass become string root attributes. Every other column
							// is a string column with AttributeType.None.
							switch (name)
							{
								case "ZentafenId":
									dt = ColumnDataType.Int32;
									at = AttributeType.Root;
									break;
								case "Name":
								case "Class":
								case "Subclass":
									at = AttributeType.Root;
									break;
							}
							Zentafen.Map.Column c = new Zentafen.Map.Column(name, colIndex++, at);
							c.SetColumnDataType(dt);
							cols.Add(c);
						}
						// Unlike FileToDataTable, the table name keeps the extension: "list.txt"
						// stays "list.txt".
						table = new MemTable(Path.GetFileName(path), cols);
					}
					else
					{
						// Create row from values
						var row = table.DataTable.NewRow();
						// Values are placed by position. A line with more fields than the header
						// throws, and the whole read then returns null. A line with fewer fields
						// leaves the remaining cells at their default.
						for (int i = 0; i < values.Length; i++)
						{
							row[i] = values[i];
						}
						table.DataTable.Rows.Add(row);
					}
				}
				return table;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Reading a table of an mdb file is not supported; always returns null.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static ITable MdbToITable(string path)
		{
			string tableName = Path.GetFileNameWithoutExtension(path);
			try
			{
                    return null;
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		public static List<ITable> AccDbToITables(string path)
		{
			List<string> tableNames = new List<string>();
			List<ITable> tables = new List<ITable>();
			try
			{
				return tables;
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}


		/// <summary>
		/// Read all layers of the mdb file of the supplied path into ITables
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static List<ITable> MdbToITables(string path, bool isGeoDb = false)
		{
			List<string> tableNames = new List<string>();
			List<ITable> tables = new List<ITable>();
			try
			{
				OgrDatasourceClass ogr = new OgrDatasourceClass();
				if (!ogr.Open(path))
				{
					Kernel32.DebugLog("Failed to open Mdb file: {0}", path);
					return null;
				}
				Kernel32.DebugLog($"{path} have LayerCount: {ogr.LayerCount}");

				for (int i = 0; i < ogr.LayerCount; i++)
				{
					string tableName = ogr.GetLayerName(i);
					OgrLayer layer = ogr.GetLayer(i, false);
					tables.Add(new TableSource(layer));
				}
				return tables;
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Read the first table of the dbase file of the supplied path into an ITable
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static ITable DbfToITable(string path)
		{
			// Construction by MemTable does the reading. Any exception is logged and the method
			// returns null.
			try
			{
				return new MemTable(path);
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Read a shapefile and convert it into the ITable
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static ITable ShpToITable(string fileName, bool toMemory = false)
		{
			// Opens a shapefile and wraps it as a TableSource. A missing file or a failed open is
			// logged and gives null.
			try
			{
				if (!File.Exists(fileName))
				{
					Kernel32.DebugLog("ShpToITable(\"{0}\") Warning shapefile does not exist!", fileName);
					return null;
				}

				int err;

				// OpenFilename can return other kinds of objects; anything that is not an
				// IShapefile fails this cast, and the MapWinGIS error text for err is logged.
				IShapefile shp = MapUtils.OpenFilename(fileName, out err) as IShapefile;
				if (shp == null)
				{
					string msg = MapUtils.GetMapWinGisError(err);
					Kernel32.DebugLog("ShpToITable() shp.Open() failed: " + msg);
					return null;
				}
				IShapefile outShp;
				// With toMemory, the TableSource gets the result of Clone and the opened shapefile
				// is closed afterwards. Without it, the opened shapefile itself stays open inside
				// the TableSource.
				if (toMemory)
				{
					outShp = shp.Clone();
				}
				else
				{
					outShp = shp;
				}
				TableSource ts = new TableSource(outShp);
				if (toMemory)
				{
					shp.Close();
				}
				return ts;
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (ApplicationException ex)
			{
				// Unlike COM and other exceptions, an ApplicationException is logged and then
				// rethrown to the caller.
				Kernel32.DebugLog(ex.ToString());
				throw;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Opens the file as an OGR datasource and wraps only its first layer. A file that cannot
		/// be opened, or that has no layers, gives null.
		/// </summary>
		public static ITable DxfToITable(string path)
		{
			try
			{
				OgrDatasourceClass ogr = new OgrDatasourceClass();
				if (!ogr.Open(path))
				{
					Kernel32.DebugLog("Failed to open CAD file: {0}", path);
					return null;
				}
				if (ogr.LayerCount == 0)
				{
					ogr.Close();
					return null;
				}
				// The datasource is closed right after the layer is fetched, before the layer is
				// wrapped.
				OgrLayer layer = ogr.GetLayer2(0, false, true);
				ogr.Close();
				return new TableSource(layer);
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}


		/// <summary>
		/// Save the contents of a DataTable in the given path. Format is based on the file extension
		/// </summary>
		/// <param name="table"></param>
		/// <param name="path"></param>
		public static void DataTableToFile(DataTable table, string path)
		{
			// A path with no extension gives an empty string, and an extension not listed below
			// makes the method return without writing anything. .shp throws
			// NotImplementedException.
			string ext = Path.GetExtension(path);
			ext = (ext != null ? ext.ToLower() : string.Empty);

			if (ext == ".xls")
			{
				DataTableToXls(table, path);
			}
			else if (ext == ".xlsx")
			{
				DataTableToXlsx(table, path);
			}
			else if (ext == ".shp")
			{
				throw new NotImplementedException("Shape files are not implemented yet");
			}
			else if (ext == ".dbf")
			{
				DataTableToDbf(table, path);
			}
			else if (ext == ".mdb")
			{
				DataTableToMdb(table, path);
			}
			else if (ext == ".txt")
			{
				DataTableToTxt(table, path);
			}
		}

		/// <summary>
		/// Save a DataTable as a DBase file. Removes an already existing file at path.
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="path"></param>
		public static void DataTableToDbf(DataTable dt, string path, bool preserveFieldLengths = false)
		{
			// Any existing file is deleted first, so the writer always starts a new file.
			if (File.Exists(path))
			{
				File.Delete(path);
			}

			// Every column, whatever its type, is sized by the text length of its longest non-null
			// value. This length becomes the field width in the header.
			SortedList<string, int> maxLengths = new SortedList<string, int>();
			foreach (DataColumn column in dt.Columns)
			{
				maxLengths.Add(column.ColumnName, 0);
			}
			// Get max lengths
			var cols = maxLengths.Keys.ToList();
			foreach (DataRow row in dt.Rows)
			{
				foreach (var key in cols)
				{
					object value = row[key];
					if (value != DBNull.Value)
					{
						int length = value.ToString()?.Length ?? -1;
						if (length != -1)
						{
							if (maxLengths[key] < length)
							{
								maxLengths[key] = length;
							}
						}
					}
				}
			}
			HashSet<string> fieldNames = new HashSet<string>();
			// Code page 1252 is used for both the header and the record values.
			Encoding enc = Encoding.GetEncoding(1252);
			var shapefileDataWriter = new DbaseFileWriter(path, enc);
			var header = new DbaseFileHeader(enc);
			header.NumRecords = dt.Rows.Count;
			foreach (DataColumn col in dt.Columns)
			{
				int fieldLength = maxLengths[col.ColumnName];
#pragma warning disable CA1307 // Specify StringComparison for clarity
				// Names are trimmed, special characters are replaced and dots are removed, then
				// TrimName shortens them to 10 characters, the dBase field name limit. fieldNames
				// holds the names already used, so TrimName can see them.
				string fieldName = col.ColumnName.Trim().ReplaceSpecialChars().Replace(".", "").TrimName(fieldNames, 10);
#pragma warning restore CA1307 // Specify StringComparison for clarity
				fieldNames.Add(fieldName);

				// String maps to C and DateTime to D. int and long map to N with no decimals.
				// double is written as a C field declared with 10 decimals. Types not listed are
				// logged and get no header column.
				if (col.DataType == typeof(string))
				{
					header.AddColumn(fieldName, 'C', fieldLength, 0);
				}
				else if (col.DataType == typeof(DateTime))
				{
					header.AddColumn(fieldName, 'D', fieldLength, 0);
				}
				else if (col.DataType == typeof(int))
				{
					header.AddColumn(fieldName, 'N', fieldLength, 0);
				}
				else if (col.DataType == typeof(long))
				{
					header.AddColumn(fieldName, 'N', fieldLength, 0);
				}
				else if (col.DataType == typeof(double))
				{
					// decimal
#pragma warning disable CA1305 // Specify IFormatProvider
					header.AddColumn(fieldName, 'C', fieldLength, 10);
#pragma warning restore CA1305 // Specify IFormatProvider
				}
				else if (col.DataType == typeof(float))
				{
#pragma warning disable CA1305 // Specify IFormatProvider
					// float fields are at least 19 wide with 11 decimals: a longest text of 8
					// gives width 19, and one of 25 keeps 25.
					fieldLength = Math.Max(fieldLength, 19);
					header.AddColumn(fieldName, 'F', fieldLength, 11);
#pragma warning restore CA1305 // Specify IFormatProvider
				}
				else
				{
					Kernel32.DebugLog($"DataTableToDbf() Unhandled column.DataType: {col.DataType}");
				}
			}
			// NumRecords was set from the row count before the header is written. Each record is
			// then written from its ItemArray in column order.
			shapefileDataWriter.Write(header);
			foreach (DataRow row in dt.Rows)
			{
				shapefileDataWriter.Write(row.ItemArray.ToList());
			}
			shapefileDataWriter.Close();
		}

		/// <summary>
		/// Sets the MaxLength of each string column to the length of its longest value (at least 2)
		/// and returns, by column ordinal, the SQL type ("date" or "datetime") to use for each DateTime column.
		/// </summary>
		/// <param name="dt">Table whose column lengths are corrected.</param>
		/// <param name="preserveFieldLengths">Keep existing positive MaxLengths as minimum.</param>
		public static SortedList<int, string> CorrectMaxLengthForDataTable(DataTable dt, bool preserveFieldLengths = false)
		{
			// Initialize SortedLists to store max lengths
			SortedList<int, int> maxLengths = new SortedList<int, int>();
			SortedList<int, string> dateColumnFormat = new SortedList<int, string>();

			// Retrieve all string-type columns from the DataTable
			var stringColumns = from col in dt.Columns.Cast<DataColumn>()
								where col.DataType == typeof(string)
								select col;
			// Retrieve all DateTime-type columns from the DataTable
			var dateColumns = from col in dt.Columns.Cast<DataColumn>()
							  where col.DataType == typeof(DateTime)
							  || col.DataType == typeof(DateTime?)
							  select col;

			// Populate SortedList with existing MaxLengths from DataTable
			foreach (DataColumn c in stringColumns)
			{
				// With preserveFieldLengths, an existing positive MaxLength is the starting
				// minimum. Otherwise every string column starts at 0.
				maxLengths.Add(c.Ordinal, preserveFieldLengths && c.MaxLength > 0 ? c.MaxLength : 0);
			}

			// Populate SortedList with existing Date from DataTable
			foreach (DataColumn c in dateColumns)
			{
				// Every date column starts as "date" and is upgraded to "datetime" below as soon
				// as one value has a time of day, for example 14:30.
				dateColumnFormat.Add(c.Ordinal, "date");
			}

			// Retrieve keys of the maxLengths SortedList
			List<int> ordinals = new List<int>(maxLengths.Keys);
			// The keys are copied into lists, so the loops below can update the SortedList values
			// without enumerating the collection they change.
			List<int> dateOrdinals = new List<int>(dateColumnFormat.Keys);

			// Iterate rows of the DataTable
			foreach (DataRow row in dt.Rows)
			{
				// Iterate columns for string type MaxLength
				foreach (int c in ordinals)
				{
					if (!row.IsNull(c))
					{
						int? newLength = Convert.ToString(row[c])?.Length;
						if (maxLengths[c] < newLength)
						{
							maxLengths[c] = newLength.Value;
						}
					}
				}
				// Iterate columns for DateTime type Time
				foreach (int c in dateOrdinals)
				{
					if (!row.IsNull(c))
					{
						DateTime time = Convert.ToDateTime(row[c]);
						// Fractional seconds are not checked, so a value at exactly midnight plus
						// milliseconds still counts as a pure date.
						if (time.Hour != 0 || time.Minute != 0 || time.Second != 0)
						{
							dateColumnFormat[c] = "datetime";
						}
					}
				}
			}
			// Update DataTable MaxLength
			foreach (int ord in maxLengths.Keys)
			{
				// The floor of 2 means a column whose values are all null, or all one character
				// long, still ends with MaxLength 2.
				dt.Columns[ord].MaxLength = Math.Max(maxLengths[ord], 2);
			}
			return dateColumnFormat;
		}



		/// <summary>
		/// Save a DataTable as an Excel formatted file. Removes already existing file at path.
		/// </summary>
		/// <param name="dt">Table to save in XLS format.</param>
		/// <param name="path">Name to save as.</param>
		public static void DataTableToXls(DataTable dt, string path)
		{
			// Writes the table through the ACE provider as an .xls workbook. It sends one CREATE
			// TABLE and then one INSERT per row, all through ExecuteSQL in a single transaction,
			// so a failure rolls everything back and throws.
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			CorrectMaxLengthForDataTable(dt);

			List<string> statements = new List<string>();
			List<string> columnTypes = new List<string>();

			// CleanString removes quotes and brackets from the table name; the INSERT below cleans
			// the name the same way, so both statements name the same sheet.
			string tableStatement = "CREATE TABLE [" + CleanString(dt.TableName) + "] (";

			foreach (DataColumn c in dt.Columns)
			{
				// Brackets in column names become underscores, so a name cannot close its own [ ]
				// quoting.
				string fieldName = c.ColumnName.Replace('[', '_').Replace(']', '_');
				tableStatement = tableStatement + "[" + fieldName + "]";
				tableStatement = tableStatement + " " + GetColumnType(c) + ",";
				columnTypes.Add(fieldName);
			}

			tableStatement = tableStatement.TrimEnd(',');
			tableStatement += ")";

			statements.Add(tableStatement);

			foreach (DataRow row in dt.Rows)
			{
				string valueStatement = "(";
				string valueStatement2 = "(";
				for (int i = 0; i < row.ItemArray.Length; i++)
				{
					object o = row.ItemArray[i];
					DataColumn c = dt.Columns[i];
					// int values are written bare, doubles through UtilFunctions.DoubleToString,
					// and every other type as a quoted string. EscapeString doubles the quotes, so
					// O'Brien becomes 'O''Brien'. null and DBNull become NULL.
					if (c.DataType != typeof(int) && c.DataType != typeof(double))
					{
						valueStatement = valueStatement + (o == null || o is DBNull ? "NULL," : "'" + EscapeString(o.ToString()) + "',");
					}
					else if (c.DataType == typeof(double))
					{
						valueStatement = valueStatement + (o == null || o is DBNull ? "NULL," : UtilFunctions.DoubleToString(Convert.ToDouble(o)) + ",");
					}
					else
					{
						valueStatement = valueStatement + (o == null || o is DBNull ? "NULL," : o + ",");
					}
					valueStatement2 = valueStatement2 + "[" + columnTypes[i] + "],";
				}
				valueStatement = valueStatement.TrimEnd(',');
				valueStatement += ")";
				valueStatement2 = valueStatement2.TrimEnd(',');
				valueStatement2 += ")";
				// No column list is given, so values must follow the column order of the CREATE
				// TABLE.
				string valueStatement3 = "INSERT INTO [" + CleanString(dt.TableName) + "]  VALUES " + valueStatement;
				statements.Add(valueStatement3);
			}
			ExecuteSQL(statements, "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=2\"");
		}

        /// <summary>
        /// Save a DataTable as an Excel file of the .XLSX format.
        /// </summary>
        /// <param name="table">Data to save within the file.</param>
        /// <param name="path">Name of the file to save the table into.</param>
        private static void DataTableToXlsx(DataTable table, string path)
		{
			ExcelMgr.DataTableToExcel(table, path);
        }

        /// <summary>
        /// Writes the input string with valid SQL quotes.
        /// </summary>
        /// <param name="inString"></param>
        /// <returns></returns>
        public static string EscapeString(string inString)
		{
			// Doubles every single quote so that the text can sit inside a quoted SQL literal:
			// "it's" becomes "it''s".
			return inString.Replace("'", "''");
		}

		/// <summary>
		/// Save a DataTable as the table dt.TableName of the file geodatabase at path (a folder),
		/// through OGR: the rows are written as a shapefile without shapes. String fields are as
		/// wide as their longest value (at least their set length when preserveFieldLengths).
		/// </summary>
		public static void DataTableToGdb(DataTable dt, string path, bool preserveFieldLengths = false)
		{
			// The string column lengths are set first, because they become the string field widths
			// below.
			CorrectMaxLengthForDataTable(dt, preserveFieldLengths);
			IShapefile shapefile = new ShapefileClass();
			// The shapefile is created with an empty file name and null shapes; it only carries
			// the attributes for the OGR import.
			shapefile.CreateNew("", ShpfileType.SHP_NULLSHAPE);
			shapefile.StartEditingShapes();
			foreach (DataColumn column in dt.Columns)
			{
				var fieldType = column.DataType.ToFieldType();
				// Arguments are precision then width. Double fields get precision 10 and width 20,
				// string fields width MaxLength, and every other field width 20.
				shapefile.EditAddField(column.ColumnName, fieldType, fieldType == FieldType.DOUBLE_FIELD ? 10 : 0, fieldType == FieldType.STRING_FIELD ? column.MaxLength : 20);
			}
			foreach (DataRow row in dt.Rows)
			{
				var shape = new ShapeClass();
				shape.Create(ShpfileType.SHP_NULLSHAPE);
				// One null shape is added per row, which gives each row the shape index that
				// EditCellValue needs.
				int shapeIndex = shapefile.EditAddShape(shape);
				for (int i = 0; i < dt.Columns.Count; i++)
				{
					// DBNull is passed as null so that the cell stays empty.
					shapefile.EditCellValue(i, shapeIndex, row[i] == DBNull.Value ? null : row[i]);
				}
			}
			shapefile.StopEditingShapes();

			var datasource = new OgrDatasourceClass();
			try
			{
				// Open2 with true opens the geodatabase for writing, and the import creates a
				// layer named dt.TableName. Failures are only logged with the GDAL message; the
				// caller is not told.
				if (!datasource.Open2(path, true) ||
					!datasource.ImportShapefile((Shapefile)shapefile, dt.TableName, "", tkShapeValidationMode.NoValidation))
				{
					Kernel32.DebugLog("DataTableToGdb(\"{0}\") failed: {1}", path, datasource.GdalLastErrorMsg);
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
			finally
			{
				// Both objects are closed whether or not the import worked.
				datasource.Close();
				shapefile.Close();
			}
		}

		/// <summary>
		/// Save the given DataTable as an Access mdb, Access accdb or Excel file based on targetType.
		/// Returns the name of the created table. Returns null for failure.
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="path"></param>
		/// <param name="targetType"></param>
		public static string DataTableToOleDb(DataTable dt, string path, OleDbTargetType targetType, IList<PropertyDescriptor> propertyDescriptors, bool preserveFieldLengths = false, bool deleteOld = true)
		{
			OleDbConnection con = null!;
			OleDbTransaction trans = null!;
			try
			{
				// With deleteOld, any existing file is removed. If no file exists afterwards, an
				// empty Access database is created for the two Access targets; no file is created
				// here for Excel.
				if (File.Exists(path) & deleteOld)
				{
					// Delete old database
					File.Delete(path);
				}
				if (!File.Exists(path))
				{
					// Create new db file
					if (targetType == OleDbTargetType.AccessMdb)
					{
						CreateMdb(path);
					}
					else if (targetType == OleDbTargetType.Accdb)
					{
						CreateAccdb(path);
					}
				}
				// Field names are cut to 64 characters for Excel only; Access field names are only
				// cleaned, not shortened.
				int? maxLength = (targetType == OleDbTargetType.Excel ? 64 : null);

				// Besides sizing string columns, this returns "date" or "datetime" for each
				// DateTime column ordinal, which chooses the SQL type below.
				var dateColumns = CorrectMaxLengthForDataTable(dt, preserveFieldLengths);

				StringBuilder str1 = new StringBuilder();
				StringBuilder str2 = new StringBuilder();
				OleDbCommand cmd = new OleDbCommand();

				// Create strings for OleDb, parameterized creation for MS Access
				string tableName = CleanTableName(dt.TableName);
				str2.Append($"CREATE TABLE [{tableName}] (");
				// The INSERT uses one positional ? per column, because OLE DB binds parameters by
				// position. The @ names on the parameters are only labels.
				str1.Append($"INSERT INTO [{CleanTableName(dt.TableName)}] VALUES(");

				var timeColumns = new List<int>();

				for (int i = 0; i < dt.Columns.Count; i++)
				{
					DataColumn col = dt.Columns[i];
					if (col.DataType == typeof(DateTime) || col.DataType == typeof(DateTime?))
					{
						timeColumns.Add(i);
					}

					bool lastCol = ((i + 1) >= dt.Columns.Count);
					var fieldName = ClearMdbTableField(col.ColumnName, maxLength);
					OleDbParameter parameter = new OleDbParameter("@" + fieldName, col.DataType.ToOleDataType());
					string? format;

					// propertyDescriptors is indexed like the columns, so it needs at least as
					// many entries. A non-blank StringFormat forces the "date" type. Otherwise a
					// DateTime column uses the format found in its data, and any other column
					// passes null so GetColumnType uses its default.
					if (string.IsNullOrWhiteSpace((propertyDescriptors[i] as Zentafen.Db.Common.DynamicCollection.DynamicPropertyDescriptor)?.StringFormat))
					{
						format = (dateColumns.ContainsKey(col.Ordinal) ? dateColumns[col.Ordinal] : null);
					}
					else
					{
						format = "date";
					}
					// For example, a string column Name whose longest value has 5 characters and a
					// DateTime column Start holding times give "CREATE TABLE [T] ([Name]
					// VARCHAR(5), [Start] datetime);" and "INSERT INTO [T] VALUES(?, ?);".
					str2.Append($"[{fieldName}] {GetColumnType(col, format)}{(lastCol ? ");" : ", ")}");
					str1.Append($"?{(lastCol ? ");" : ", ")}");

					cmd.Parameters.Add(parameter);
				}

				string conString;

				// Any target type not listed throws, which is caught below and gives null.
				switch (targetType)
				{
					case OleDbTargetType.AccessMdb:
						conString = "Provider=Microsoft.ACE.OLEDB.12.0;OLE DB Services=-4;Data Source=" + path;
						break;
					case OleDbTargetType.Accdb:
						conString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Persist Security Info=False;";
						break;
					case OleDbTargetType.Excel:
						conString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 8.0;HDR=Yes\"";
						break;
					default:
						throw new ApplicationException("DataTableToOleDb() Unsupported targetType: " + targetType.ToString());
				}
				con = new OleDbConnection(conString);
				con.Open();
				// The table is created before the transaction begins, so it is not part of the
				// transaction that inserts the rows.
				var createCmd = new OleDbCommand(str2.ToString(), con);
				createCmd.ExecuteNonQuery();
				createCmd.Dispose();
				cmd.CommandText = str1.ToString();
				cmd.Connection = con;

				// do transaction
				trans = con.BeginTransaction();
				cmd.Transaction = trans;
				int recordNumber = 0;
				Kernel32.DebugLog("Rows: {0}", dt.Rows.Count);
				foreach (DataRow r in dt.Rows)
				{
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						if (timeColumns.Contains(i))
						{
							Kernel32.DebugLog("DateTime!");
						}
						// The same command and parameters are reused for every row; only their
						// values change.
						cmd.Parameters[i].Value = r[i];
					}
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						Kernel32.DebugLog(ex.ToString());
						throw;
					}
					recordNumber++;
				}
				trans.Commit();

				return tableName;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				// trans is still null if the failure happened before BeginTransaction, so there is
				// nothing to roll back.
				if (trans != null)
				{
					trans.Rollback();
				}
				return null;
			}
			finally
			{
				if (con != null)
				{
					con.Close();
				}
				con?.Dispose();
			}
		}

		/// <summary>
		/// Makes a column name usable inside brackets for Access or Excel. For example, " Area
		/// (m2).total" becomes "Area m2_total": the dot becomes an underscore, the parentheses are
		/// dropped and the leading blank is trimmed.
		/// </summary>
		private static string ClearMdbTableField(string fieldName, int? maxLength = null)
		{
			fieldName = fieldName.Replace('.', '_')
								 .Replace('!', '_')
								 .Replace('[', '_')
								 .Replace(']', '_')
								 .Replace("(", "")
								 .Replace(")", "")
								 .Replace('`', '_')
								 .Replace("'", "")
								 .TrimStart(' ');

			// Without maxLength the name keeps its full length.
			if (maxLength != null)
				if (fieldName.Length > maxLength)
					fieldName = fieldName.Substring(0, (int)maxLength);

			return fieldName;
		}

		/// <summary>
		/// Writes the table into an Access .mdb using literal SQL: one CREATE TABLE followed by one
		/// INSERT per row, all run by ExecuteSQL in one transaction that throws on failure.
		/// </summary>
		public static void DataTableToMdb(DataTable dt, string path, bool deleteOld = true)
		{
			if (File.Exists(path) & deleteOld)
				File.Delete(path);
			if (!File.Exists(path))
				CreateMdb(path);

			CorrectMaxLengthForDataTable(dt);

			List<string> queries = new List<string>();
			// columnTypes keeps each column's SQL type text, which decides below how each value is
			// quoted.
			List<string> columnTypes = new List<string>();

			string tableStatement = "CREATE TABLE [" + CleanString(dt.TableName) + "] (";

			foreach (DataColumn c in dt.Columns)
			{
				var fieldName = ClearMdbTableField(c.ColumnName);

				tableStatement = tableStatement + "[" + fieldName + "]";
				tableStatement = tableStatement + " " + GetColumnType(c) + ",";
				columnTypes.Add(GetColumnType(c));
			}

			tableStatement = tableStatement.TrimEnd(',');
			tableStatement += ")";

			queries.Add(tableStatement);

			foreach (DataRow row in dt.Rows)
			{
				StringBuilder valueStatement = new StringBuilder("(");

				for (int i = 0; i < row.ItemArray.Length; i++)
				{
					string v = row.ItemArray[i].ToString();

					// A DBNull cell converts to empty text, so it becomes NULL, or NO in a YesNo
					// column. VARCHAR and MEMO values are quoted. decimal, double and float values
					// have commas turned into dots, so "3,5" is written as 3.5. Every other value
					// is written bare.
					if (columnTypes[i] == "YesNo")
						valueStatement.Append(string.IsNullOrEmpty(v) ? "NO," : System.Security.SecurityElement.Escape(v) + ",");
					else if (columnTypes[i].StartsWith("VARCHAR"))
						valueStatement.Append(string.IsNullOrEmpty(v) ? "NULL," : "'" + System.Security.SecurityElement.Escape(v) + "',");
					else if (columnTypes[i] == "MEMO")
						valueStatement.Append(string.IsNullOrEmpty(v) ? "NULL," : "'" + System.Security.SecurityElement.Escape(v) + "',");
					else if (columnTypes[i] == "decimal(10,3)"
							 || columnTypes[i] == "double" || columnTypes[i] == "float")
						valueStatement.Append(string.IsNullOrEmpty(v) ? "NULL," : System.Security.SecurityElement.Escape(v.Replace(",", ".")) + ",");
					else
						valueStatement.Append(string.IsNullOrEmpty(v) ? "NULL," : System.Security.SecurityElement.Escape(v) + ",");
				}

				string valueStatement2 = valueStatement.ToString().TrimEnd(',');
				valueStatement2 += ")";
				string valueStatement3 = "Insert into [" + CleanString(dt.TableName) + "] VALUES " + valueStatement2;
				queries.Add(valueStatement3);
			}

			// All statements run in one transaction, and any failure rolls them all back and
			// rethrows.
			ExecuteSQL(queries, "Provider=Microsoft.ACE.OLEDB.12.0;OLE DB Services=-4;Data Source=" + path);
		}

		/// <summary>
		/// Writes a tab-delimited UTF-8 file in the layout TxtToITable reads: a header line of
		/// column names, then one line per row. Failures are only logged.
		/// </summary>
		public static void DataTableToTxt(DataTable dt, string path)
		{
			try
			{
				StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8);
				int icolcount = dt.Columns.Count;
				for (int i = 0; i < icolcount; i++)
				{
					// Writing the DataColumn object prints its ToString, which is the column name.
					sw.Write(dt.Columns[i]);
					if (i < icolcount - 1)
					{
						sw.Write("\t");
					}
				}
				sw.Write(sw.NewLine);
				foreach (DataRow dr in dt.Rows)
				{
					for (int i = 0; i < icolcount; i++)
					{
						// Tabs inside values become four spaces so that each line keeps one field
						// per column. Null cells become empty fields.
						if (!Convert.IsDBNull(dr[i]))
							sw.Write(dr[i].ToString().Replace("\t", "    "));
						else
							sw.Write(string.Empty);
						if (i < icolcount - 1)
						{
							sw.Write("\t");
						}
					}
					sw.Write(sw.NewLine);
				}
				sw.Close();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Maps a path to its source type the same way the readers dispatch. Multi-part paths are
		/// recognised only for mdb, gdb and accdb; plain paths only for the six extensions listed.
		/// Everything else gives Unknown.
		/// </summary>
		public ExternalTableSourceType GetExternalTableSourceType(string path)
		{
			if (path.Contains('|') /*is multi part path */)
			{
				string[] tableInfo = path.Split('|');
				if (!(tableInfo.Length == 2 || tableInfo.Length == 3))
				{
					throw new ApplicationException("Invalid mulit part parth: " + path);
				}
				if (tableInfo[0].ToLower().EndsWith(".mdb"))
				{
					return ExternalTableSourceType.MDB;
				}
				if (tableInfo[0].ToLower().EndsWith(".gdb"))
				{
					return ExternalTableSourceType.GDB;
				}
				if (tableInfo[0].ToLower().EndsWith(".accdb"))
				{
					return ExternalTableSourceType.ACCDB;
				}
			}
			// Multi-part paths with other endings, such as .gpkg, fall through to the extension
			// test on the whole path.
			string ext = Path.GetExtension(path);
			ext = (ext != null ? ext.ToLower() : string.Empty);

			if (ext == ".xls")
			{
				return ExternalTableSourceType.XLS;
			}
			else if (ext == ".xlsx")
			{
				return ExternalTableSourceType.XLSX;
			}
			else if (ext == ".shp")
			{
				return ExternalTableSourceType.SHP;
			}
			else if (ext == ".dbf")
			{
				return ExternalTableSourceType.DBF;
			}
			else if (ext == ".mdb")
			{
				return ExternalTableSourceType.MDB;
			}
			else if (ext == ".txt")
			{
				return ExternalTableSourceType.TXT;
			}
			return ExternalTableSourceType.Unknown;
		}

		public static ITable ConvertDataTableToITable(DataTable dt)
		{
			return MapUtils.ToTable(dt);
		}

		/// <summary>
		/// Copies every cell of the ITable into a new DataTable named tableName. An int column
		/// named Oid is placed first, and each source field follows in order, shifted by one
		/// position.
		/// </summary>
		public static DataTable ConvertITableToDataTable(ITable table, string tableName, bool useAliasNameAsName = false, bool adjustOid=false)
		{
			DataTable dt = new DataTable(tableName);

			SortedList<int, int> originalColumns = new SortedList<int, int>();
			int outputColumnIndex = 0;

			// Add Oid column for consistency and sorting
			DataColumn dataColumn = new DataColumn("Oid", typeof(int));
			// Oid is read-only and holds the zero-based row index, which gives rows a stable order
			// even when the source has no key column.
			dataColumn.Caption = "Oid";
			dataColumn.ReadOnly = true;
			dt.Columns.Add(dataColumn);
			outputColumnIndex++;

			for (int tableFieldIndex = 0; tableFieldIndex < table.NumFields; tableFieldIndex++)
			{
				Field col = table.Field[tableFieldIndex];
				dataColumn = new DataColumn();
				// With useAliasNameAsName the alias becomes the column name. Two fields sharing an
				// alias then make Columns.Add throw. Otherwise the name is used and the alias
				// becomes the caption.
				dataColumn.ColumnName = useAliasNameAsName ? col.Alias : col.Name;
				if (!useAliasNameAsName)
				{
					dataColumn.Caption = col.Alias;
				}
				switch (col.Type)
				{
					case FieldType.STRING_FIELD:
						dataColumn.DataType = typeof(string);
						dataColumn.AllowDBNull = true;
						break;
					case FieldType.INTEGER_FIELD:
						dataColumn.DataType = typeof(int);
						dataColumn.AllowDBNull = true;
						break;
					case FieldType.DOUBLE_FIELD:
						dataColumn.DataType = typeof(double);
						dataColumn.AllowDBNull = true;
						break;
					case FieldType.BOOLEAN_FIELD:
						dataColumn.DataType = typeof(bool);
						dataColumn.AllowDBNull = true;
						break;
					case FieldType.DATE_FIELD:
						dataColumn.DataType = typeof(DateTime);
						dataColumn.AllowDBNull = true;
						break;
					// Field types not listed are read as strings, limited to the field's width.
					default:
						dataColumn.DataType = typeof(string);
						dataColumn.MaxLength = col.Width;
						dataColumn.AllowDBNull = true;
						break;
				}
				dataColumn.ReadOnly = false;
				dt.Columns.Add(dataColumn);
				originalColumns.Add(outputColumnIndex, tableFieldIndex);
				outputColumnIndex++;
			}

			int accepted = 0;
			// Added to mitgate problems with Windows 7 add may be obsolete
			HashSet<int> fieldIndecesMarkedAsNull = new HashSet<int>();
			for (int rowIndex = 0; rowIndex < table.NumRows; rowIndex++)
			{
				DataRow row = dt.NewRow();

				row.BeginEdit();
				// Column 0 of each row gets the Oid: the first row gets 0, the tenth gets 9.
				int outputCol = 0;
				// Oid column
				row[outputCol++] = rowIndex;

				for (int fieldIndex = 0; fieldIndex < table.NumFields; fieldIndex++)
				{
					object value = table.CellValue[fieldIndex, rowIndex];
					// A null cell is stored as DBNull.
					row[outputCol++] = value ?? DBNull.Value;

					// Added to mitgate problems with Windows 7 add may be obsolete
					if (value == DBNull.Value)
					{
                        fieldIndecesMarkedAsNull.Add(fieldIndex);
                        accepted++;
					}
				}
				row.EndEdit();
				dt.Rows.Add(row);
			}
			// AcceptChanges marks every row as Unchanged, so later change tracking only sees edits
			// made after the conversion.
			dt.AcceptChanges();

			return dt;
		}

		public static DataTable GetMdbTableByName(string tableName, string path, bool isGeoDb = false)
		{
			try
			{
				return null;
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		public static List<string> MdbTableNames(string path, bool isGeoDb = false)
		{
			List<string> tableNames = new List<string>();
			try
			{
				return new List<string>();
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

        /// <summary>
        /// Lists the user tables of an Access file. The restriction array filters on the fourth
        /// schema column, table type, keeping only "Table" entries. Any failure is logged and gives
        /// null.
        /// </summary>
        public static List<string> AccDbTableNames(string path)
        {
            var tableNames = new List<string>();

            try
            {
                string connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Jet OLEDB:Engine Type=5;";

                using (var con = new OleDbConnection(connStr))
                {
                    con.Open();

                    var tables = con.GetSchema("Tables", new string[] { null, null, null, "Table" });

                    foreach (System.Data.DataRow row in tables.Rows)
                    {
                        tableNames.Add(row.Field<string>("TABLE_NAME"));
                    }
                    return tableNames;
                }
            }
            catch (COMException ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Lists the tables of an Access file, using the password when one is given. There is no
        /// catch here, so open failures reach the caller.
        /// </summary>
        public static List<string> AccdbListTables(string path, string password = null)
		{
			// Create connection string
			string connectionString;
			if (password == null)
			{
				connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Persist Security Info=False;";
			}
			else
			{
				connectionString = $@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={path};Jet OLEDB:Database Password={password};";
			}

			using OleDbConnection conn = new OleDbConnection
			{
				ConnectionString = connectionString
			};
			conn.Open();

			// Get list with schema info
			DataTable schemaList = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

			List<string> tables = new List<string>();
			if (schemaList == null)
			{
				return tables;
			}
			foreach (DataRow s in schemaList.Rows)
			{
				// TABLE_TYPE is compared after ToUpper, so "table" and "TABLE" both match; views
				// and other types are skipped.
				if (Convert.ToString(s["TABLE_TYPE"])?.ToUpper() == "TABLE")
				{
					tables.Add(Convert.ToString(s["TABLE_NAME"]));
				}
			}

			return tables;
		}

		/// <summary>
		/// Read the table of the supplied GPKG file path.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static ITable GpkgToITable(string path)
		{
			// Reads every row of one GeoPackage table into a DataTable and converts it to an
			// ITable. The database path and the table name are both taken from the path by
			// MapUtils. Any failure is logged and gives null.
			try
			{
				string connectionString = GpkgUtility.CreateConnectionString(MapUtils.GetGeoPackageDbPath(path));
				GpkgContent content = new GpkgContent(MapUtils.GetGeoPackageTableName(path), ContentType.Features, connectionString);
				SQLiteDataReader reader = GpkgUtility.ExecuteReader(content, @"SELECT * FROM [{0}]", content.TableName);
				System.Data.DataTable table = new System.Data.DataTable();
				foreach (System.Data.DataRow row in reader.GetSchemaTable().Rows)
				{
					var typ = (Type)row["DataType"];
					// Int64 columns are declared as Int32, so the Int64 branch below is never
					// reached and such values are read with GetInt32.
					DataColumn col = new DataColumn(row["ColumnName"].ToString(), (Type)row["DataType"] == typeof(System.Int64) ? typeof(Int32) : (Type)row["DataType"]);
					table.Columns.Add(col);
				}
				while (reader.Read())
				{
					DataRow row2 = table.NewRow();
					for (int i = 0; i < table.Columns.Count; i++)
					{
						// Only the listed types are copied. Null cells, and columns of any other
						// type such as byte arrays, keep the new row's default value.
						if (!reader.IsDBNull(i))
						{
							var col = table.Columns[i];
							if (col.DataType == typeof(Boolean))
							{
								row2[i] = reader.GetBoolean(i);
							}
							else if (col.DataType == typeof(Int32))
							{
								row2[i] = reader.GetInt32(i);
							}
							else if (col.DataType == typeof(Int64))
							{
								row2[i] = reader.GetInt64(i);
							}
							else if (col.DataType == typeof(Int16))
							{
								row2[i] = reader.GetInt16(i);
							}
							else if (col.DataType == typeof(Double))
							{
								row2[i] = reader.GetDouble(i);
							}
							else if (col.DataType == typeof(DateTime))
							{
								row2[i] = reader.GetDateTime(i);
							}
							else if (col.DataType == typeof(String))
							{
								row2[i] = reader.GetString(i);
							}
						}
					}
					table.Rows.Add(row2);
				}
				return MapUtils.ToTable(table);
			}
			catch (COMException ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}
		/// <summary>
		/// Maps a CLR type, nullable or not, to a field type. byte maps to Blob, and any type not
		/// listed, for example long or bool, falls back to String.
		/// </summary>
		public static Zentafen.Map.esriFieldType SystemTypeToEsriType(Type t)
		{
			esriFieldType fieldType;
			if (t == typeof(int) || t == typeof(int?))
			{
				fieldType = esriFieldType.esriFieldTypeInteger;
			}
			else if (t == typeof(double) || t == typeof(double?))
			{
				fieldType = esriFieldType.esriFieldTypeDouble;
			}
			else if (t == typeof(DateTime) || t == typeof(DateTime?))
			{
				fieldType = esriFieldType.esriFieldTypeDate;
			}
			else if (t == typeof(float) || t == typeof(float?))
			{
				fieldType = esriFieldType.esriFieldTypeSingle;
			}
			else if (t == typeof(short) || t == typeof(short?))
			{
				fieldType = esriFieldType.esriFieldTypeSmallInteger;
			}
			else if (t == typeof(byte) || t == typeof(byte?))
			{
				fieldType = esriFieldType.esriFieldTypeBlob;
			}
			else
			{	// Default to string
				fieldType = esriFieldType.esriFieldTypeString;
			}
			return fieldType;
		}

		#region Helper Methods

		/// <summary>
		/// Removes quotes, brackets, hyphens and colons, so "Roads-2:a" becomes "Roads2a".
		/// CleanString below removes only quotes and brackets.
		/// </summary>
		private static string CleanTableName(string source)
		{
			return source
				.Replace("'", "")
				.Replace("[", "")
				.Replace("]", "")
				.Replace("-", "")
				.Replace(":", "");
		}

		private static string CleanString(string source)
		{
			return source
				.Replace("'", "")
				.Replace("[", "")
				.Replace("]", "");
		}

		/// <summary>
		/// Picks the SQL column type. decimal maps to decimal(10,3), int and long both to INT,
		/// double to double, float to float and bool to YesNo. DateTime uses dateFormat when given
		/// and "datetime" otherwise. Every other type is sized from its MaxLength.
		/// </summary>
		private static string GetColumnType(DataColumn dataColumn, string? dateFormat = null)
		{
			string result;
			if (dataColumn.DataType == typeof(decimal))
			{
				result = "decimal(10,3)";
			}
			else if (dataColumn.DataType == typeof(int))
			{
				result = "INT";
			}
			else if (dataColumn.DataType == typeof(long))
			{
				result = "INT";
			}
			else if (dataColumn.DataType == typeof(double))
			{
				result = "double";
			}
			else if (dataColumn.DataType == typeof(float))
			{
				result = "float";
			}
			else if (dataColumn.DataType == typeof(DateTime))
			{
				result = dateFormat ?? "datetime";
			}
			else if (dataColumn.DataType == typeof(bool))
			{
				result = "YesNo";
			}
			else if (dataColumn.MaxLength > 255)
			{
				// Over 255 characters the column becomes MEMO, so MaxLength 300 gives MEMO.
				result = "MEMO";
			}
			else
			{
				// An unset MaxLength of -1 gives VARCHAR(255); MaxLength 40 gives VARCHAR(40).
				// Callers run CorrectMaxLengthForDataTable first so that these values reflect the
				// data.
				int length = (dataColumn.MaxLength < 0 ? 255 : dataColumn.MaxLength);
				result = "VARCHAR(" + length.ToString() + ")";
			}
			return result;
		}

		/// <summary>
		/// Creates an empty database file at name through ADOX, using the Jet 4.0 provider;
		/// CreateAccdb below does the same through the ACE provider.
		/// </summary>
		private static void CreateMdb(string name)
		{
			ADOX.Catalog cat = new ADOX.Catalog();
			cat.Create("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + name + ";Jet OLEDB:Engine Type=5");
		}

		private static void CreateAccdb(string path)
		{
			ADOX.Catalog cat = new ADOX.Catalog();
			cat.Create("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Jet OLEDB:Engine Type=5;");
		}

		/// <summary>
		/// Runs all statements on one connection inside one transaction, reusing a single command.
		/// Null or empty statements are skipped. The first failing statement is logged and
		/// rethrown, the transaction is rolled back, and the exception reaches the caller. The
		/// connection is closed in every case.
		/// </summary>
		private static void ExecuteSQL(IEnumerable<string> sqlStr, string conString)
		{
			OleDbConnection con = new OleDbConnection(conString);
			con.Open();
			OleDbTransaction trans = con.BeginTransaction();
			try
			{
				OleDbCommand cmd = null;
				foreach (string s in sqlStr)
				{
					// An empty sequence commits an empty transaction and changes nothing.
					if (!string.IsNullOrEmpty(s))
					{
						if (cmd == null)
						{
							cmd = new OleDbCommand(s, con, trans);
						}
						else
						{
							cmd.CommandText = s;
						}

						try
						{
							cmd.ExecuteNonQuery();
						}
						catch (Exception ex)
						{
							Kernel32.DebugLog(ex.ToString());
							throw;
						}
					}
				}
				trans.Commit();
			}
			catch (Exception ex)
			{
				trans.Rollback();
				Kernel32.DebugLog(ex.ToString());
				throw;
			}
			finally
			{
				con.Close();
				con.Dispose();
			}
		}
		#endregion


	}


}
