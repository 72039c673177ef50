/*
 * Base for named project items. It raises a Name notification only on an ordinal, case-sensitive
 * change and keeps the name from before the last change in PreviousName, which the project
 * compares against default layout names when a view is renamed.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Zentafen.Common;

namespace Zentafen.ProjectConversion.Project;

public abstract class ProjectContent : NotifyPropertyChangedBase
{
	#region Property names
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _name;
	public static string NameProperty => nameof(Name);
	[XmlIgnore]
	internal string? PreviousName { get; private set; }
	#endregion //Property names

	public ProjectContent(string name)
	{
		_name = name;
	}

	public string Name {
		get => _name;
		set
		{
			if (string.CompareOrdinal(_name, value) == 0)
			{
				return;
			}
			PreviousName = _name; //Store the current to be able to verify name change for layout
			_name = value;
			OnPropertyChanged(NameProperty);
		}
	}
}
