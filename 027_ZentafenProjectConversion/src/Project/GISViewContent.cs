/*
 * Holds the settings of one GIS view in a project: coordinate system, map unit, tables, layers,
 * layout and map extent. It turns changes to these settings into property-change notifications.
 * The constructor subscribes to both the collection events and the child-property events of Tables
 * and Layers. Adding, removing or editing a table or layer therefore surfaces as one
 * TablesProperty or LayersProperty notification on the view. A different MapExtent does not notify
 * directly; it sets IsMapDocumentDirty, which does. BuildMapFileName needs the owning project,
 * which the project assigns to ZentafenProject.
 */
using System.Collections.Specialized;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Zentafen.Common.Utils;
using Zentafen.ProjectConversion.Tables;
using Zentafen.Translations;

namespace Zentafen.ProjectConversion.Project;

[Serializable]
public class GISViewContent : ProjectContent
{
	#region Property names
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _coordinateSystemSrid;
	/// <summary>
	/// These property-name strings are what OnPropertyChanged receives, so listeners compare
	/// against them rather than against literal text.
	/// </summary>
	public static string CoordinateSystemSridProperty => nameof(CoordinateSystemSrid);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _mapUnit;
	public static string MapUnitProperty => nameof(MapUnit);

	public static string TablesProperty => nameof(Tables);
	public static string LayersProperty => nameof(Layers);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MapExtent? _mapExtent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LayoutContent? _layoutContent;
	public static string LayoutContentProperty => nameof(LayoutContent);

	private bool _isMapDocumentDirty;
	public static string IsMapDocumentDirtyProperty => nameof(IsMapDocumentDirty);

	#endregion //Property names

	/// <summary>
	/// Index -1 only fills the default name from GetGisViewName.
	/// </summary>
	public GISViewContent() : this(-1)
	{
		
	}

	public GISViewContent(int index)
		:base(GetGisViewName(index))
	{
		// The handlers are attached to these two instances only; a collection assigned later
		// through the public setters gets none of them.
		Tables = [];
		Tables.CollectionChanged += Tables_CollectionChanged;
		Tables.ChildPropertyChanged += TableChildPropertyChanged;

		Layers = [];
		Layers.CollectionChanged += Layers_CollectionChanged;
		Layers.ChildPropertyChanged += LayerChildPropertyChanged;

		// Id is not stored in XML, so each construction, including each load from file, gives a
		// new Id.
		Id = Guid.NewGuid();
	}

	[XmlIgnore]
	public Guid Id { get; }

	public static string GetGisViewName(int idx)
	{
		// The localized format string gets idx in its {0} placeholder, so index 3 yields that
		// template with 3 inserted.
		return string.Format(Strings.GISView_0, idx);
	}
	public DateTime CreationDate { get; set; }

    public int CoordinateSystemSrid
	{
		get => _coordinateSystemSrid;
		set
		{
			// An equal value returns early, so no redundant notification is raised.
			if (_coordinateSystemSrid == value) { return; }
			_coordinateSystemSrid = value;
			OnPropertyChanged(CoordinateSystemSridProperty);
		}
	}

	public int MapUnit
	{
		get => _mapUnit;
		set
		{
			if (_mapUnit == value) { return; }
			_mapUnit = value;
			OnPropertyChanged(MapUnitProperty);
		}
	}

	[XmlIgnore]
	public bool IsMapDocumentDirty
	{
		get => _isMapDocumentDirty;
		set
		{
			// This setter notifies on every assignment, even when the value is unchanged, so each
			// new MapExtent raises it again.
			_isMapDocumentDirty = value;
			OnPropertyChanged(IsMapDocumentDirtyProperty);
		}	
	}

    public TrulyObservableCollection<GISTable> Tables { get; set; }

	public TrulyObservableCollection<GISLayer> Layers { get; set; }

	private void Tables_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		// The collection handler and the child-property handler raise the same name, so listeners
		// cannot tell an add from an edit.
		OnPropertyChanged(TablesProperty);
	}

	private void TableChildPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		OnPropertyChanged(TablesProperty);
	}

	private void Layers_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		OnPropertyChanged(LayersProperty);
	}

	private void LayerChildPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		OnPropertyChanged(LayersProperty);
	}
	public string MapFileName { get; set; }

	public LayoutContent? LayoutContent
	{
		get => _layoutContent;
		set
		{
			_layoutContent = value;
			OnPropertyChanged(LayoutContentProperty);
		}
	}

	public MapExtent? MapExtent
	{
		get => _mapExtent;
		set
		{
			// The extent counts as unchanged only when old and new are both non-null and all four
			// bounds match exactly. A null on either side counts as a change, so assigning null
			// twice still marks the map dirty.
			if(_mapExtent is not null && value is not null
				&& _mapExtent.XMax == value.XMax
				&& _mapExtent.YMax == value.YMax
				&& _mapExtent.XMin == value.XMin
				&& _mapExtent.YMin == value.YMin)
			{
				return;
			}
			_mapExtent = value;
			IsMapDocumentDirty = true;
		}
	}

	[XmlIgnore]
	public ZentafenProject? ZentafenProject { get; internal set; }

    public string BuildMapFileName()
	{
		// Throws when the view is not attached to a project.
		if (ZentafenProject == null)
			throw new ApplicationException("BuildMxdFileName() ZentafenProject is null!");
		return BuildMapFileName(ZentafenProject!.IpfFilePath, Name);
	}

	public static string BuildMapFileName(string? ipfFilePath, string gisViewName)
	{
		// For ipfFilePath C:\proj\site.ipf and view name View1, this gives C:\proj\site_View1.mxd.
		if (ipfFilePath != null)
			return Path.Combine(Path.GetDirectoryName(ipfFilePath) ?? string.Empty, ipfFilePath != null ? Path.GetFileNameWithoutExtension(ipfFilePath) : string.Empty) + "_" + gisViewName + ".mxd";
		// Path.GetTempFileName creates an empty .tmp file. Only the text before its last dot is
		// kept and .mxd is appended, so the returned path names a file that does not exist yet.
		var tempName = Path.GetTempFileName();
		var extensionStart = tempName.LastIndexOf('.');
		return tempName.Substring(0, extensionStart) + ".mxd";
	}

	public class MxdFileRequestEventArgs : EventArgs
	{
		public string FileName { get; set; }
	}
}
