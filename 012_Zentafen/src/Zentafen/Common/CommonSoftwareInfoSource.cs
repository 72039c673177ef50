/*
 * Builds a new list of name, version and URL entries for four third-party libraries on each call,
 * passing a type from each library to SoftwareInfo helpers to get its version string.
 */
using System.Collections.Generic;

using Zentafen.SystemUtils;

namespace Zentafen.Common
{
	public class CommonSoftwareInfoSource : ISoftwareInfoSource
	{
		/// <summary>
		/// Compile a full list of Software Information, including its name, version, and URL.
		/// </summary>
		public List<SoftwareInfo> BuildSoftwareInfo()
		{
			// Entries are added in a fixed order, so callers see them in the same order every
			// time.
			var list = new List<SoftwareInfo>();

			string tVersion;

			tVersion = SoftwareInfo.GetAssemblyVersion(typeof(ColorMine.ColorSpaces.ColorSpace), 3);
			list.Add(new SoftwareInfo("ColorMineStandard", tVersion, @"https://github.com/Thraka/ColorMinePortable"));

			// Unlike the other three entries, this one reads the file version helper instead of
			// the assembly version helper.
			tVersion = SoftwareInfo.GetAssemblyFileVersion(typeof(Iesi.Collections.Generic.LinkedHashSet<>), 3);
			list.Add(new SoftwareInfo("Iesi.Collections", tVersion, @"https://github.com/nhibernate/iesi.collections"));

			tVersion = SoftwareInfo.GetAssemblyVersion(typeof(RJCP.IO.Ports.SerialPortStream), 3);
			list.Add(new SoftwareInfo("SerialPortStream", tVersion, @"https://github.com/jcurl/RJCP.DLL.SerialPortStream"));

			tVersion = SoftwareInfo.GetAssemblyVersion(typeof(System.Data.SQLite.SQLiteConnection), 3);
			list.Add(new SoftwareInfo("System.Data.SQLite.Core", tVersion, @"https://system.data.sqlite.org/"));

			return list;
		}
	}
}
