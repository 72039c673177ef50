/*
 * Identifies a workspace by a guid plus an optional idf or ipf file path, and converts it to and
 * from strings made of the prefix, the guid, an optional pipe-separated file and the extension.
 * ToWksString parses these strings, and GetFullString, GetWksString and GetShortString build them.
 * XML serialization writes the full form and reads it back through ToWksString. Comparison and
 * equality look only at the guid, ignoring case and files.
 */
using Zentafen.Db.Common;
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zentafen.Map;

/// <summary>
/// Class used for defining Zentafen specific workspaces. This is required because technically these should be implemented as plugins not layers nor layergroups.
/// </summary>
public class WorkspaceString : IXmlSerializable, IComparable<WorkspaceString>
{
	public const string VersionStringForAoPlugin = "1_0_001000";

	/// <summary>
	/// Ends the guid in the short form; ToWksString uses it to cut the guid out.
	/// </summary>
	public const string WorkspaceStringExtension = ".pgPlug_" + VersionStringForAoPlugin;

	public string GuidString { get; set; }

	public string? IdfFile { get; set; }
	public string? IpfFile { get; set; }

	internal WorkspaceString(string guidString)
	{
		GuidString = guidString;
	}

	/// <summary>
	/// No-arg constructor.
	/// </summary>
	public WorkspaceString()
		: this(null)
	{ }

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="guidString">The guid to set.</param>
	/// <param name="idfFile">the idfFile to set.</param>
	/// <param name="ipfFile">The ipfFile to set.</param>
	public WorkspaceString(string guidString, string? idfFile, string? ipfFile)
		: this(guidString)
	{
		IdfFile = idfFile;
		IpfFile = ipfFile;
	}

	
	/// <remarks>
	/// The workspace prefix can be changed to include a unique identifier, be all un-amigous, if they can be trusted or not is difficult to say.
	/// Probably they cannot.
	/// </remarks>
	public static string ZentafenWorkspacePrefix = ":<Zentafen>:";

	/// <summary>
	/// Splits on '|': three parts mean prefix and guid, a file, and the extension; one part means
	/// the short form. Any other count, or a first part without the prefix, gives null.
	/// </summary>
	public static WorkspaceString? ToWksString(string wksString)
	{
		var sa = wksString.Split('|');
		var startIndex = sa[0].IndexOf(ZentafenWorkspacePrefix, StringComparison.Ordinal);
		if (startIndex == -1)
		{
			return null;
		}

		string? idfFile = null;
		string? ipfFile = null;

		if (sa.Length == 3)
		{
			var fileName = sa[1];
			if (fileName.EndsWith(".idf", StringComparison.CurrentCultureIgnoreCase))
			{
				idfFile = fileName;
			}
			else if (fileName.EndsWith(".ipf", StringComparison.CurrentCultureIgnoreCase))
			{
				ipfFile = fileName;
			}

			// The file is kept as idf or ipf by its ending, ignoring case; any other ending keeps
			// neither, but the guid is still returned.
			return new WorkspaceString(sa[0][(startIndex + ZentafenWorkspacePrefix.Length)..], idfFile, ipfFile);
		}
		else if (sa.Length == 1)
		{
			var str = sa[0][(startIndex + ZentafenWorkspacePrefix.Length)..];
			var endIndex = str.IndexOf(WorkspaceStringExtension, StringComparison.Ordinal);
			return new WorkspaceString(str[..endIndex]);
		}

		return null;
	}

	/// <summary>
	/// A null name still gives a fresh guid with no file, while a name ending in neither .idf nor
	/// .ipf gives null.
	/// </summary>
	public static WorkspaceString? MakeUniqueWksString(string? fileName)
	{
		if (fileName == null)
		{
			return new WorkspaceString(Guid.NewGuid().ToString());
		}

		if (fileName.EndsWith(".idf", StringComparison.CurrentCultureIgnoreCase))
		{
			return MakeUniqueWksString(fileName, null);
		}
		else if (fileName.EndsWith(".ipf", StringComparison.CurrentCultureIgnoreCase))
		{
			return MakeUniqueWksString(null, fileName);
		}

		return null;
	}

	public static WorkspaceString? MakeUniqueWksString(string? idfFileName, string? ipfFileName)
	{
		if (idfFileName == null && ipfFileName == null)
		{
			return new WorkspaceString(Guid.NewGuid().ToString());
		}

		// A mapped drive path is turned into UNC form when the helper returns one; otherwise the
		// path is kept.
		var idfFile = UtilFunctions.MountedDrivePathToUnc(idfFileName) ?? idfFileName;
		var ipfFile = UtilFunctions.MountedDrivePathToUnc(ipfFileName) ?? ipfFileName;

		return new WorkspaceString(Guid.NewGuid().ToString(), idfFile, ipfFile);
	}

	/// <summary>
	/// Null sorts before any instance, and two nulls are equal.
	/// </summary>
	public static int Compare(WorkspaceString? ws1, WorkspaceString? ws2)
	{
		if (ws1 == null && ws2 == null)
		{
			return 0;
		}

		if (ws1 != null && ws2 == null)
		{
			return 1;
		}

		if (ws1 == null && ws2 != null)
		{
			return - 1;
		}

		return ws1.CompareTo(ws2);
	}

	public override string ToString()
	{
		return GetShortString();
	}

	public string GetFullString()
	{
		if (IdfFile == null && IpfFile == null)
		{
			return GetShortString();
		}

		// Only one file is written, the ipf one if set, so an instance holding both files comes
		// back from ToWksString with only the ipf path.
		return $"{ZentafenWorkspacePrefix}{GuidString}|{IpfFile ?? IdfFile}|{WorkspaceStringExtension}";
	}

	public string GetWksString()
	{
		// Unlike the full form, only the ipf file name without its folder is used, and an idf file
		// is ignored.
		if (!string.IsNullOrWhiteSpace(IpfFile))
		{
			var fname = Path.GetFileName(IpfFile);
			return $"{ZentafenWorkspacePrefix}{GuidString}|{fname}|{WorkspaceStringExtension}";
		}

		return $"{ZentafenWorkspacePrefix}{GuidString}{WorkspaceStringExtension}";
	}

	public string GetShortString()
	{
		return $"{ZentafenWorkspacePrefix}{GuidString}{WorkspaceStringExtension}";
	}

	/// <summary>
	/// A string not in workspace form is returned unchanged.
	/// </summary>
	public static string MakeShortString(string wksString)
	{
		var wks = ToWksString(wksString);
		if (wks == null)
		{
			return wksString;
		}
		return wks.GetShortString();
	}

	public int CompareTo(WorkspaceString? other)
	{
		return string.Compare(GuidString, other.GuidString, StringComparison.CurrentCultureIgnoreCase);
	}

	/// <summary>
	/// Parses the string and matches the guid only, so a different file part still counts as equal.
	/// </summary>
	public bool Equals(string wksString)
	{
		WorkspaceString? wks = ToWksString(wksString);
		if (wks == null)
		{
			return false;
		}
		return CompareTo(wks) == 0;
	}

	public XmlSchema? GetSchema()
	{
		return null;
	}

	/// <summary>
	/// An empty element leaves the instance as constructed.
	/// </summary>
	public void ReadXml(XmlReader reader)
	{
		if (reader.IsEmptyElement)
		{
			return;
		}

		var wks = ToWksString(reader.ReadElementContentAsString());
		GuidString = wks.GuidString;
		IdfFile = wks.IdfFile;
		IpfFile = wks.IpfFile;
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteString(GetFullString());
	}
}
