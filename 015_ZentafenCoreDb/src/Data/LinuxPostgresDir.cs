/*
 * Names four directory kinds with fixed values from zero to three.
 */
using System.Xml.Serialization;

namespace Zentafen.Db.Common.Data
{
	public enum LinuxPostgresDir
	{
		Bin = 0,
		Lib = 1,
		PkgLib = 2,
		Locale = 3,
	}
}
