using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using MapWinGIS;

namespace Zentafen.Import.Utils;

/// <summary>
/// Identify the target type for the OleDb
/// </summary>
public enum OleDbTargetType
{
	/// <summary>
	/// Type of the access MDB
	/// </summary>
	AccessMdb = 0,
	/// <summary>
	/// Access 2007 file format
	/// </summary>
	Accdb = 1,
	/// <summary>
	/// Type of the excel
	/// </summary>
	Excel = 2,
	/// <summary>The wizards' names for the same targets</summary>
	MDB = AccessMdb,
	ACCDB = Accdb,
	XLS = Excel
}
