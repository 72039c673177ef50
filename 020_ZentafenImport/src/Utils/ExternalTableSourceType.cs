using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using MapWinGIS;

namespace Zentafen.Import.Utils;

/// <summary>
/// Identify the file type input
/// </summary>
/// <remarks>Must be kept sync'ed with db table</remarks>
public enum ExternalTableSourceType
{
	/// <summary>
	/// Type of the unknown
	/// </summary>
	Unknown = 0,
	/// <summary>
	/// MS Access 2007 format - Either ACCDB or MDB
	/// </summary>
	ACCDB = 1,
	/// <summary>
	/// Type of the dBASE
	/// </summary>
	DBF = 2,
	/// <summary>
	/// Type of the GDB
	/// </summary>
	GDB = 3,
	/// <summary>
	/// Type of the MDB
	/// </summary>
	MDB = 4,
	/// <summary>
	/// Type of the shapefile
	/// </summary>
	SHP = 5,
	/// <summary>
	/// Text file
	/// </summary>
	TXT = 6,
	/// <summary>
	/// Type of the XLS
	/// </summary>
	XLS = 7,
	/// <summary>
	/// Type of the XLSX
	/// </summary>
	XLSX = 8
}
