/*
 * Represents a project read from an XML file and tracks whether it is new or modified. Load
 * deserializes the file, clears both flags, records the path, takes the name from the file name
 * and links each GIS view back to the project. The private constructor creates GISViewContents and
 * subscribes to it. As a result, every collection change sets IsModified, new views receive their
 * ZentafenProject back-reference, and renaming a view renames its layout while that layout keeps
 * its default name. Any change to IsModified also clears IsNew.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.SystemUtils;

namespace Zentafen.ProjectConversion.Project;

[Serializable()]
[XmlRootAttribute("IntrasisProject", Namespace = "http://www.heritage.example/Intrasis", IsNullable = false)]
public class ZentafenProject : NotifyPropertyChangedBase
{
	#region Property names

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isModified;
	public static string IsModifiedProperty => nameof(IsModified);

	public static string IsNewProperty => nameof(IsNew);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isNew = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _name;
	public static string NameProperty => nameof(Name);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _ipfFilePath;
	public static string IpfFilePathProperty => nameof(IpfFilePath);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _dataFolder;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DatabaseViewContent? _dbViewContent;
	public static string DatabaseViewContentProperty => nameof(DatabaseViewContent);

	#endregion		//Property names

	/// <summary>
	/// Handlers are attached to this collection instance only.
	/// </summary>
	private ZentafenProject()
	{
		var contents = new TrulyObservableCollection<GISViewContent>();
		contents.CollectionChanged += Contents_CollectionChanged;
		contents.ChildPropertyChanged += Contents_ChildPropertyChanged;
		GISViewContents = contents;
	}

	public static ZentafenProject? Load(string fileName)
	{
		try
		{
			using var sr = new StreamReader(fileName, Encoding.UTF8);
			// A null XmlResolver keeps the reader from resolving external DTDs or entities while
			// it reads the file.
			XmlReader reader = new XmlTextReader(sr) { XmlResolver = null };

			var ipfSerializer = new XmlSerializer(typeof(ZentafenProject));
			var p = (ZentafenProject?)ipfSerializer.Deserialize(reader);
			// Fields are set directly, so both flags end false without raising notifications; the
			// IsModified setter would also touch IsNew.
			p._isNew = false;
			p._isModified = false;
			p.IpfFilePath = fileName;
			// Name is not stored in the file but taken from it, so site.ipf gives site and
			// Filename rebuilds site.ipf.
			p._name = Path.GetFileNameWithoutExtension(fileName);
			if (p.GISViewContents != null)
			{
				// The back-reference is excluded from XML, so it has to be restored here for
				// BuildMapFileName to work on loaded views.
				foreach (var gvc in p.GISViewContents)
				{
					gvc.ZentafenProject = p;
				}
			}
			return p;
		}
		catch (Exception ex)
		{
			// Any failure, such as a missing file or malformed XML, is logged and becomes a null
			// return instead of an exception.
			Kernel32.DebugLog("Exception in ZentafenProject.Load(): {0}", ex.ToString());
		}
		return null;
	}

	[XmlIgnore]
	public bool IsUnsaved => string.IsNullOrWhiteSpace(IpfFilePath);

	[XmlIgnore]
	public bool IsNew
	{
		get => _isNew;
		private set
		{
			if (_isNew == value) { return; }
			_isNew = value;
			OnPropertyChanged(IsNewProperty);
		}
	}

	[XmlIgnore]
	public bool IsModified
	{
		get => _isModified;
		private set
		{
			if (_isModified == value) { return; }
			_isModified = value;
			// Any change to IsModified, to true or to false, clears IsNew, and the IsNew
			// notification fires before the IsModified one.
			IsNew = false;
			OnPropertyChanged(IsModifiedProperty);
		}
	}

	[XmlIgnore]
	public string Name
	{
		get => _name;
		private set
		{
			if (_name == value) { return; }
			_name = value;
			OnPropertyChanged(NameProperty);
		}
	}

	[XmlIgnore]
	public string Filename => _name + ".ipf";
	public DateTime CreationDate { get; set; }

	public XmlVersionInfo Version { get; set; }

	public string? DataFolder
	{
		get => _dataFolder;
		set
		{
			// Paths are compared case-insensitively in the current culture, so changing only
			// letter case does not mark the project modified.
			if (string.Compare(_dataFolder, value, true, CultureInfo.CurrentCulture) == 0) { return; }
			_dataFolder = value;
			IsModified = true;
		}
	}
	[XmlIgnore]
	public string? IpfFilePath
	{
		get => _ipfFilePath;
		private set
		{
			if (_ipfFilePath == value) { return; }
			_ipfFilePath = value;
			OnPropertyChanged(IpfFilePathProperty);
		}
	}

	public DatabaseViewContent? DatabaseViewContent
	{
		get => _dbViewContent;
		set
		{
			// The comparison is by reference. The handler moves from the old content to the new
			// one, so only the current content marks the project modified.
			if (_dbViewContent == value) { return; }
			if (_dbViewContent != null) { _dbViewContent.PropertyChanged -= DatabaseViewContent_PropertyChanged; }
			_dbViewContent = value;
			IsModified = true;
			if (_dbViewContent != null)
			{
				_dbViewContent.PropertyChanged += DatabaseViewContent_PropertyChanged;
			}
			OnPropertyChanged(DatabaseViewContentProperty);
		}
	}
	public TrulyObservableCollection<GISViewContent> GISViewContents { get; set; }
	public TrulyObservableCollection<LayoutContent> LayoutContents { get; set; }

	private void Contents_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		// Every collection change, including a removal with no new items, marks the project
		// modified before new views are linked back.
		IsModified = true;
		if (e.NewItems == null)
			return;

		var nic = e.NewItems.OfType<GISViewContent>();
		foreach (var newContent in nic)
		{
			newContent.ZentafenProject = this;
		}
	}
	private void Contents_ChildPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		IsModified = true;
		//Update name of layout if name of GISView is changed.
		if (sender == GISViewContents && e.PropertyName == ProjectContent.NameProperty)
		{
			var gvc = (sender as TrulyObservableCollection<GISViewContent>)!;
			foreach (var tContent in gvc)
			{
				// The event does not say which view changed, so all views are checked. A layout is
				// renamed only while its name equals the default built from the view's previous
				// name, which keeps user-chosen layout names.
				if (tContent.LayoutContent != null && tContent.LayoutContent.Name == LayoutContent.GetDefaultName(tContent.PreviousName))
				{
					tContent.LayoutContent.Name = LayoutContent.GetDefaultName(tContent.Name);
				}
			}
		}
	}
	private void DatabaseViewContent_PropertyChanged(object? sender, EventArgs e)
	{
		// Any property change on the database content marks the project modified.
		IsModified = true;
	}
}
