using System.Collections.Generic;
using System.Linq;

namespace Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;

/// <summary>
/// Which summary entries GetFilter adds around the file types: none, one for all supported
/// types first, or that and "All files (*.*)" last.
/// </summary>
public enum AllOptions
{
	Disabled,
	AllSupported,
	AllSupportedAndAllFiles
}

/// <summary>
/// Builds the Filter string of a file dialog ("Text (*.txt)|*.txt|...") from descriptions and
/// extensions given with or without the leading dot.
/// </summary>
public class FileDialogFilterBuilder
{
	private readonly string _allSupportedDescription;
	private readonly List<(string Description, string[] Patterns)> _filters = new();

	public FileDialogFilterBuilder(string allSupportedDescription = null)
	{
		_allSupportedDescription = allSupportedDescription ?? "All supported files";
	}

	public void Add(string description, params string[] extensions)
	{
		_filters.Add((description, extensions.Select(e => "*." + e.TrimStart('*').TrimStart('.')).ToArray()));
	}

	public string GetFilter(AllOptions allOptions = AllOptions.AllSupportedAndAllFiles)
	{
		var parts = new List<string>();
		if (allOptions != AllOptions.Disabled && _filters.Count > 1)
		{
			parts.Add(Entry(_allSupportedDescription, _filters.SelectMany(f => f.Patterns).Distinct().ToArray()));
		}
		parts.AddRange(_filters.Select(f => Entry(f.Description, f.Patterns)));
		if (allOptions == AllOptions.AllSupportedAndAllFiles)
		{
			parts.Add("All files (*.*)|*.*");
		}
		return string.Join("|", parts);
	}

	/// <summary>
	/// The first extension added, with its dot; empty when nothing was added.
	/// </summary>
	public string GetDefaultExt()
	{
		return _filters.Count == 0 ? string.Empty : _filters[0].Patterns[0].Substring(1);
	}

	// A description that already names its patterns, "GML File (*.gml)", is kept as it is.
	private static string Entry(string description, string[] patterns)
	{
		var list = string.Join(";", patterns);
		return (description.Contains("*.") ? description : $"{description} ({list})") + "|" + list;
	}
}
