/*
 * Holds the state of one map view in a project: its coordinate system, map unit, extent,
 * standalone tables, layers with their own tables, a layout and a scene. Changes in any of these
 * become property-change notifications, and some also set a dirty flag for the map document.
 * Instances come from a constructor or from deserialization, and both paths run Init, which
 * creates missing collections and hooks their change events. After loading, Initialize must be
 * called to resolve table references by id, attach database sessions and share selection link
 * objects between map and scene layers. Saving to map files is left to subscribers of the request
 * events, and Clone returns a copy whose cross-table references point at the copied tables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Table = Zentafen.Project.Tables.Table;
using DbaSession = Zentafen.DataAccess.DbaSession;

namespace Zentafen.Project
{
    /// <summary>
    ///     GIS view content. A map view containing a map document and a list of feature based tables.
    /// </summary>
    [Serializable]
    [DataContract(Name = "GISViewContent", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class GisViewContent : ProjectContent
    {
        /// <summary>
        /// Payload for MxdFileRequested; it carries only the target path passed to SaveToMxd.
        /// </summary>
        public class MxdFileRequestEventArgs : EventArgs
        {
            public string FileName { get; set; }
        }

        /// <summary>
        /// Payload for QGisFileRequested; SaveToQGis copies its three arguments into these
        /// properties unchanged.
        /// </summary>
        public class QGisFileRequestEventArgs : EventArgs
        {
            public string FileName { get; set; }

            public float StartProc { get; set; }

            public float EndProc { get; set; }
        }

        /// <summary>
        /// These names are passed to OnPropertyChanged, so listeners can compare the changed
        /// property name against them instead of literal strings.
        /// </summary>
        public static string WorkspaceGdbFileNameProperty => "WorkspaceGdbFileName";
        public static string CoordinateSystemSridProperty => "CoordinateSystemSrid";
        public static string MapUnitProperty => "MapUnit";
        public static string TablesProperty => "Tables";
        public static string LayersProperty => "Layers";
        public static string MapExtentProperty => "MapExtent";
        public static string DrawLabelsProperty => "DrawLabels";
        public static string LayoutContentProperty => "LayoutContent";
        public static string SceneContentProperty => "SceneContent";
        public static string IsMapDocumentDirtyProperty => "IsMapDocumentDirty";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _workspaceGdbFileName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _coordinateSystemSrid;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _mapUnit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MapExtent _mapExtent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LayoutContent _layoutContent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isMapDocumentDirty;

        /// <summary>
        /// Backing field of the ZentafenProject property; in this class it is written only through
        /// that property's setter, which also repairs the map path.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ZentafenProject _intrasisProject;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SceneContent _sceneContent;

        public event EventHandler<MxdFileRequestEventArgs> MxdFileRequested;
        public event EventHandler<QGisFileRequestEventArgs> QGisFileRequested;
        public event EventHandler<LayerChangedEventArg> LayerChanged;
        public event EventHandler<EventArgs> NeedDrawLayers;

        /// <summary>
        /// LayerChanged is raised with the layer as sender before the dirty flag is checked, so
        /// subscribers are notified even while IgnoreLayerChanges(true) is in effect. Only the
        /// marking of the map document as dirty is suppressed. The three overloads differ only in
        /// the type passed as sender.
        /// </summary>
        public void SignalLayerChanged(ILayer layer, LayerChangedEventArg e)
        {
            LayerChanged?.Invoke(layer, e);

            if (!_ignoreLayerChanges)
            {
                IsMapDocumentDirty = true;
            }
        }

        public void SignalLayerChanged(GISLayer gisLayer, LayerChangedEventArg e)
        {
            LayerChanged?.Invoke(gisLayer, e);

            if (!_ignoreLayerChanges)
            {
                IsMapDocumentDirty = true;
            }
        }

        /// <summary>
        /// A symbol change counts as a layer change: it is forwarded with the SymbolInfo as sender
        /// and dirties the map document in the same way.
        /// </summary>
        public void SignalLayerChanged(SymbolInfo symbolInfo, LayerChangedEventArg e)
        {
            LayerChanged?.Invoke(symbolInfo, e);

            if (!_ignoreLayerChanges)
            {
                IsMapDocumentDirty = true;
            }
        }

        /// <summary>
        /// When true, SignalLayerChanged still raises LayerChanged but leaves IsMapDocumentDirty
        /// untouched; only IgnoreLayerChanges changes it.
        /// </summary>
        private bool _ignoreLayerChanges;

        /// <summary>
        /// Delegates with index -1, so the initial name is GetGisViewName(-1); Clone overwrites
        /// Name right after construction.
        /// </summary>
        public GisViewContent()
            : this(-1)
        {
        }

        /// <summary>
        /// The deserialization path calls Init but not this constructor, so a loaded view keeps its
        /// serialized CreationDate instead of getting the current time.
        /// </summary>
        public GisViewContent(int index) : base(GetGisViewName(index))
        {
            Init();

            CreationDate = DateTime.Now;
        }

        /// <summary>
        /// Deserialization does not run constructors, so this hook creates missing collections,
        /// subscribes to Tables and Layers and assigns a fresh Id after loading.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            Init();
        }

        /// <summary>
        /// Tables, Layers and SceneContent are created only when absent, so deserialized contents
        /// are kept. The change handlers are attached in either case, so running Init twice on one
        /// instance would subscribe them twice and double each notification.
        /// </summary>
        private void Init()
        {
            if (Tables == null)
            {
                Tables = new TrulyObservableCollection<GISTable>();
            }

            Tables.CollectionChanged += Tables_CollectionChanged;
            Tables.ChildPropertyChanged += TableChildPropertyChanged;

            if (Layers == null)
            {
                Layers = new TrulyObservableCollection<GISLayer>();
            }

            Layers.CollectionChanged += Layers_CollectionChanged;
            Layers.ChildPropertyChanged += LayerChildPropertyChanged;

            // Assigned through the property so that SceneContentOnPropertyChanged is hooked as
            // well.
            if (SceneContent == null)
            {
                SceneContent = new SceneContent();
            }

            // not serialized but should be unique on every load
            Id = Guid.NewGuid();
        }

        /// <summary>
        ///     Unique Id for this gis view. Generated on creation and is not serialized.
        /// </summary>
        [XmlIgnore]
        public Guid Id { get; private set; }

        /// <summary>
        /// A notification is raised only when the value actually differs; unlike SRID and map unit,
        /// this value does not dirty the map document.
        /// </summary>
        [DataMember]
        public string WorkspaceGdbFileName
        {
            get
            {
                return _workspaceGdbFileName;
            }
            set
            {
                if (_workspaceGdbFileName == value)
                {
                    return;
                }

                _workspaceGdbFileName = value;

                OnPropertyChanged(WorkspaceGdbFileNameProperty);
            }
        }

        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        ///     EPSG SRID for the coordinate system used in this view.
        /// </summary>
        [DataMember]
        public int CoordinateSystemSrid
        {
            get
            {
                return _coordinateSystemSrid;
            }
            // A real change notifies listeners and then marks the map document dirty; assigning
            // the same SRID again does neither.
            set
            {
                if (_coordinateSystemSrid == value)
                {
                    return;
                }

                _coordinateSystemSrid = value;
                OnPropertyChanged(CoordinateSystemSridProperty);
                IsMapDocumentDirty = true;
            }
        }

        [DataMember]
        public int MapUnit
        {
            get
            {
                return _mapUnit;
            }
            set
            {
                if (_mapUnit == value)
                {
                    return;
                }

                _mapUnit = value;
                OnPropertyChanged(MapUnitProperty);
                IsMapDocumentDirty = true;
            }
        }

        [XmlIgnore]
        public bool IsMapDocumentDirty
        {
            get
            {
                return _isMapDocumentDirty;
            }
            // Only transitions raise notifications. Clearing the flag also clears the layout's
            // dirty flag, so a clean map document implies a clean layout; setting it to true
            // leaves the layout flag as it is.
            set
            {
                if (_isMapDocumentDirty == value)
                {
                    return;
                }

                _isMapDocumentDirty = value;
                OnPropertyChanged(IsMapDocumentDirtyProperty);

                if (!_isMapDocumentDirty)
                {
                    if (LayoutContent != null)
                    {
                        LayoutContent.IsLayoutDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// This is a plain auto-property: assigning a new collection does not move the
        /// CollectionChanged and ChildPropertyChanged handlers. Code that replaces it must hook
        /// them itself, as Clone does.
        /// </summary>
        [DataMember]
        public TrulyObservableCollection<GISTable> Tables { get; set; }

        [DataMember]
        public TrulyObservableCollection<GISLayer> Layers { get; set; }

        /// <summary>
        ///     Gets or sets the map file name.
        /// </summary>
        [DataMember]
        public string MapFileName { get; set; }

        /// <summary>
        /// Init, Initialize and Clone never touch this list, so it may be null and a clone starts
        /// without it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<DrawLayerBase> DrawLayers { get; set; }

        [DataMember]
        public LayoutContent LayoutContent
        {
            get
            {
                return _layoutContent;
            }
            // Moves the PropertyChanged subscription from the old layout to the new one. Only the
            // current layout passes its changes up as LayoutContent changes, and a replaced layout
            // stops notifying this view.
            set
            {
                if (_layoutContent == value)
                {
                    return;
                }

                if (_layoutContent != null)
                {
                    _layoutContent.PropertyChanged -= LayoutContentOnPropertyChanged;
                }

                _layoutContent = value;

                if (_layoutContent != null)
                {
                    _layoutContent.PropertyChanged += LayoutContentOnPropertyChanged;
                }

                OnPropertyChanged(LayoutContentProperty);
            }
        }

        [DataMember]
        public SceneContent SceneContent
        {
            get
            {
                return _sceneContent;
            }
            // Uses the same subscription handover as LayoutContent; Init relies on this setter to
            // hook a newly created scene.
            set
            {
                if (_sceneContent == value)
                {
                    return;
                }

                if (_sceneContent != null)
                {
                    _sceneContent.PropertyChanged -= SceneContentOnPropertyChanged;
                }

                _sceneContent = value;

                if (_sceneContent != null)
                {
                    _sceneContent.PropertyChanged += SceneContentOnPropertyChanged;
                }

                OnPropertyChanged(SceneContentProperty);
            }
        }

        /// <summary>
        ///     Map extent.
        /// </summary>
        [DataMember]
        public MapExtent MapExtent
        {
            get
            {
                return _mapExtent;
            }
            // The first assignment only stores the value, with no notification. Later values are
            // ignored when every edge moves by less than 0.001. For example, moving XMin from
            // 100.0 to 100.0005 with the other edges equal is dropped, while 100.002 is stored and
            // notified. Extent changes never mark the map document dirty.
            set
            {
                if (_mapExtent == null)
                {
                    _mapExtent = value;
                    return;
                }

                var diffXMax = Math.Abs(_mapExtent.XMax - value.XMax);
                var diffXMin = Math.Abs(_mapExtent.XMin - value.XMin);
                var diffYMin = Math.Abs(_mapExtent.YMin - value.YMin);
                var diffYMax = Math.Abs(_mapExtent.YMax - value.YMax);

                if (diffXMin < 0.001 && diffXMax < 0.001 && diffYMin < 0.001 && diffYMax < 0.001)
                {
                    return;
                }   // ignore small changes

                _mapExtent = value;
                OnPropertyChanged(MapExtentProperty);
            }
        }

        /// <summary>
        ///     Gets or sets ZentafenProject this gis view content belongs to.
        /// </summary>
        [XmlIgnore]
        public ZentafenProject ZentafenProject
        {
            get
            {
                return _intrasisProject;
            }
            // On a real change, the setter tries to repair a map path that no longer exists by
            // looking for a file of the same name beside the project file. A missing
            // C:\Old\dig_View.qgs with the project at D:\New\dig.ipf becomes D:\New\dig_View.qgs
            // if that file exists; otherwise MapFileName is left unchanged.
            internal set
            {
                if (_intrasisProject == value)
                {
                    return;
                }

                _intrasisProject = value;

                // project changed, try to correct broken prj filename
                if (ZentafenProject != null && !string.IsNullOrEmpty(ZentafenProject.IpfFilePath))
                {
                    if (!string.IsNullOrEmpty(MapFileName) && !File.Exists(MapFileName))
                    {
                        var prjPath = Path.GetDirectoryName(ZentafenProject.IpfFilePath);
                        var mapPath = Path.Combine(prjPath, Path.GetFileName(MapFileName));

                        if (File.Exists(mapPath))
                        {
                            MapFileName = mapPath;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Untyped slot that this class never reads or writes; it is not serialized.
        /// </summary>
        [XmlIgnore]
        public object TocTree { get; set; }

        /// <summary>
        /// Sets the flag read by SignalLayerChanged; the setting stays in effect until this is
        /// called again with the opposite value.
        /// </summary>
        public void IgnoreLayerChanges(bool ignore)
        {
            _ignoreLayerChanges = ignore;
        }

        /// <summary>
        /// Must run after loading, because serialized tables and joins keep only ids. The order
        /// matters: links are resolved first, and map-layer tables that point at an Idf file get
        /// their own session. Next, standalone tables are initialized on the given session, and
        /// scene layers get that session and their links. Finally, selection link objects are
        /// shared. FindTable returns null for an unknown id, so a dangling id leaves the reference
        /// null.
        /// </summary>
        internal void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession)
        {
            foreach (var gisTable in Tables)
            {
                if (!string.IsNullOrEmpty(gisTable.LinkedTableId))
                {
                    gisTable.LinkedTable = FindTable(gisTable.LinkedTableId);
                }

                if (gisTable.TableJoins != null)
                {
                    foreach (var tableJoin in gisTable.TableJoins)
                    {
                        tableJoin.JoinTable = FindTable(tableJoin.JoinTableId);
                    }
                }
            }

            // Tables owned by layers are resolved the same way; a NorthEastLayerTable also gets
            // its SourceTable from SourceTableId.
            foreach (var gisLayer in Layers.Where(gisLayer => gisLayer.GISTable != null))
            {
                if (!string.IsNullOrEmpty(gisLayer.GISTable.LinkedTableId))
                {
                    gisLayer.GISTable.LinkedTable = FindTable(gisLayer.GISTable.LinkedTableId);
                }

                if (gisLayer.GISTable.TableJoins != null)
                {
                    foreach (var tableJoin in gisLayer.GISTable.TableJoins)
                    {
                        tableJoin.JoinTable = FindTable(tableJoin.JoinTableId);
                    }
                }

                if (gisLayer.GISTable is NorthEastLayerTable nELayerTable)
                {
                    nELayerTable.SourceTable = FindTable(nELayerTable.SourceTableId);
                }
            }

            // Only layers with a ZentafenGISLayerTable whose Idf file exists on disk get a session
            // built from that file's connection string. When the file is missing, the table's
            // session is left as it was.
            foreach (var sLayer in Layers.Where(gl => gl.GISTable is ZentafenGISLayerTable && gl.LayerDef != null && gl.LayerDef.IdfFile != null))
            {
                if (File.Exists(sLayer.LayerDef.IdfFile))
                {
                    var idfFile = IdfFile.Load(sLayer.LayerDef.IdfFile);
                    var connectionString = idfFile.BuildConnectionString();
                    var dba = DbaSession.GetDbaSession(connectionString, sLayer.LayerDef.IdfFile);
                    // ska alltid finnas en databaskoppling här
                    sLayer.GISTable.SetDbSession(dba);
                }
            }

            // A table is initialized only if it has no session yet or its session uses the same
            // Idf file id as the given session; tables bound to another database are skipped. A
            // SummarizeTable's base table is initialized before the table itself.
            foreach (var gisTable in this.Tables)
            {
                if (gisTable.DbSession == null || gisTable.DbSession.IdfFile.Id == dbSession.IdfFile.Id)
                {
                    if (gisTable is SummarizeTable summarizeTable)
                    {
                        summarizeTable.BaseTable.Initialize(dynamicFactory, dbSession);
                    }
                    gisTable.Initialize(dynamicFactory, dbSession, gisTable.Source.WspManager, null, null);
                }
            }

            // Every scene layer is bound to the given session regardless of its own source, and
            // then its linked table and joins are resolved against this view's tables.
            foreach (var sceneLayer in this.SceneContent.Layers)
            {
                // ska alltid finnas en databaskoppling här
                sceneLayer.SetDbSession(dbSession);

                if (!string.IsNullOrEmpty(sceneLayer.SceneTable.LinkedTableId))
                {
                    sceneLayer.SceneTable.LinkedTable = FindTable(sceneLayer.SceneTable.LinkedTableId);
                }

                if (sceneLayer.SceneTable.TableJoins != null)
                {
                    foreach (var tableJoin in sceneLayer.SceneTable.TableJoins)
                    {
                        tableJoin.JoinTable = FindTable(tableJoin.JoinTableId);
                    }
                }
            }
            // Shared by both loops below and keyed by LinkedId, so map and scene layers saved with
            // the same LinkedId end up holding one SelectionLinkObject instance.
            var slSelLinkObjects = new SortedList<string, SelectionLinkObject>();

            // Only placeholders that are not yet initialized are replaced; each is swapped for the
            // shared instance, and the layer then connects to it.
            foreach (var gisLayer in Layers.Where(gisLayer => gisLayer.SelectionLinkObject is { Initialized: false }))
            {
                gisLayer.SelectionLinkObject = GetSelectionLinkObject(gisLayer.SelectionLinkObject.LinkedId, gisLayer.LayerDef.GeoObjectType, ref slSelLinkObjects);
                gisLayer.SelectionLinkObject.ConnectGisLayer(gisLayer);
            }

            foreach (var sceneLayer in this.SceneContent.Layers.Where(sceneLayer => sceneLayer.SelectionLinkObject is { Initialized: false }))
            {
                sceneLayer.SelectionLinkObject = GetSelectionLinkObject(sceneLayer.SelectionLinkObject.LinkedId, sceneLayer.LayerDef.GeoObjectType, ref slSelLinkObjects);
                sceneLayer.SelectionLinkObject.ConnectSceneLayer(sceneLayer);
            }
        }

        /// <summary>
        /// Nested layout changes surface as a change of the LayoutContent property itself.
        /// </summary>
        private void LayoutContentOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnPropertyChanged(LayoutContentProperty);
        }

        private void SceneContentOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnPropertyChanged(SceneContentProperty);
        }

        private void Tables_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(TablesProperty);
        }

        /// <summary>
        /// Row changes in a table are filtered out, so filling or editing rows does not raise a
        /// Tables change; any other table property does.
        /// </summary>
        private void TableChildPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != Table.RowsProperty)
            {
                OnPropertyChanged(TablesProperty);
            }
        }

        private void Layers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(LayersProperty);
        }

        /// <summary>
        /// Unlike tables, every child property change of a layer is forwarded.
        /// </summary>
        private void LayerChildPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(LayersProperty);
        }

        /// <summary>
        /// Standalone Tables are searched first, and layer-owned tables only when none matches, so
        /// a standalone table wins on a duplicate id. Returns null when no table has the id.
        /// </summary>
        private GISTable FindTable(string tableId)
        {
            var table = Tables.FirstOrDefault(tbl => tbl.TableId == tableId);
            if (table != null)
            {
                return table;
            }

            var gisLayer = Layers.FirstOrDefault(lyr => lyr.GISTable?.TableId == tableId);
            return gisLayer?.GISTable;
        }

        /// <summary>
        /// Returns the cached instance for an id, or creates one with the given geometry type,
        /// stores it and returns it. The first call for "A" creates the object; a second call for
        /// "A" returns the same object and ignores its geoObjectType argument.
        /// </summary>
        private SelectionLinkObject GetSelectionLinkObject(string linkObjId, GeoObjectType geoObjectType, ref SortedList<string, SelectionLinkObject> slSelLinkObjects)
        {
            SelectionLinkObject res;
            if (slSelLinkObjects.ContainsKey(linkObjId) == false)
            {
                res = new SelectionLinkObject(geoObjectType);
                res.LinkedId = linkObjId;
                slSelLinkObjects.Add(linkObjId, res);
            }
            else
            {
                res = slSelLinkObjects[linkObjId];
            }
            return res;
        }

        /// <summary>
        /// Only raises MxdFileRequested; subscribers do the writing, and with none attached nothing
        /// happens.
        /// </summary>
        public void SaveToMxd(string fileName)
        {
            MxdFileRequested?.Invoke(this, new MxdFileRequestEventArgs { FileName = fileName });
        }

        /// <summary>
        /// Uses the same request pattern for QGIS project files; without subscribers nothing is
        /// written.
        /// </summary>
        public void SaveToQGis(string fileName, float startProc, float endProc)
        {
            QGisFileRequested?.Invoke(this, new QGisFileRequestEventArgs { FileName = fileName, StartProc = startProc, EndProc = endProc });
        }

        /// <summary>
        /// Tables are cloned first, so slTableIdMapping (old table id to new id) is filled before
        /// layers and the scene are cloned with the same mapping. Joins and linked tables are then
        /// repointed through it. Copying SRID and map unit through their setters marks the clone's
        /// map document dirty whenever they are non-zero.
        /// </summary>
        public GisViewContent Clone(string gisViewName)
        {
            // The new instance runs Init, so it gets its own Id and scene; its default name is
            // replaced right away.
            var gisViewContent = new GisViewContent();

            gisViewContent.Name = gisViewName;
            gisViewContent.CreationDate = DateTime.Now;
            gisViewContent.CoordinateSystemSrid = _coordinateSystemSrid;
            gisViewContent.MapUnit = _mapUnit;

            // Replaces the collections Init created, so the handlers have to be attached here by
            // hand.
            gisViewContent.Tables = new TrulyObservableCollection<GISTable>();
            gisViewContent.Tables.CollectionChanged += gisViewContent.Tables_CollectionChanged;
            gisViewContent.Tables.ChildPropertyChanged += gisViewContent.TableChildPropertyChanged;
            // slTableIdMapping is filled by the clone calls; slGisTables indexes only the cloned
            // standalone tables by their new id.
            var slTableIdMapping = new SortedList<string, string>();
            var slGisTables = new SortedList<string, GISTable>();

            foreach (var gisTable in Tables)
            {
                var gisTableClone = gisTable.Clone(ref slTableIdMapping);
                gisViewContent.Tables.Add(gisTableClone);
                slGisTables.Add(gisTableClone.TableId, gisTableClone);
            }

            gisViewContent.Layers = new TrulyObservableCollection<GISLayer>();
            gisViewContent.Layers.CollectionChanged += gisViewContent.Layers_CollectionChanged;
            gisViewContent.Layers.ChildPropertyChanged += gisViewContent.LayerChildPropertyChanged;

            foreach (var gisLayer in Layers)
            {
                gisViewContent.Layers.Add(gisLayer.Clone(ref slTableIdMapping));
            }

            if (SceneContent != null)
            {
                // Scene layers are cloned in the same order, so index idx addresses the matching
                // layer in both the source and the clone.
                gisViewContent.SceneContent = SceneContent.Clone(gisViewContent, ref slTableIdMapping);

                for (var idx = 0; idx < SceneContent.Layers.Count; idx++)
                {
                    string newGisLayerId;
                    var sLayer = SceneContent.Layers[idx];
                    if (sLayer.SelectionLinkObject != null)
                    {
                        // The selection link is reconnected to the cloned map layer whose table
                        // carries the new id; if no such layer exists, no connection is made.
                        newGisLayerId = slTableIdMapping[sLayer.SelectionLinkObject.GisLayerId];
                        var sLayerClone = gisViewContent.SceneContent.Layers[idx];
                        var gisLayer = gisViewContent.Layers.FirstOrDefault(gl => gl.GISTable?.TableId == newGisLayerId);
                        if (gisLayer != null)
                        {
                            sLayerClone.SelectionLinkObject.ConnectGisLayer(gisLayer);
                        }
                    }
                }
            }

            // Covers both standalone and layer-owned cloned tables. Joins whose id is absent from
            // the mapping, or whose new id is not a standalone clone, keep their current
            // JoinTable. A linked table that is not a standalone clone is set to null instead.
            foreach (var gisTable in gisViewContent.Tables.Union(gisViewContent.Layers.Where(gl => gl.GISTable != null).Select(gl => gl.GISTable)))
            {
                if (gisTable.TableJoins != null)
                {
                    foreach (var tableJoin in gisTable.TableJoins.Where(tj => slTableIdMapping.ContainsKey(tj.JoinTableId)))
                    {
                        var newJoinTableId = slTableIdMapping[tableJoin.JoinTableId];
                        if (slGisTables.ContainsKey(newJoinTableId))
                        {
                            tableJoin.JoinTable = slGisTables[newJoinTableId];
                        }
                    }
                }

                if (gisTable.LinkedTableId != null)
                {
                    var newLinkedTableId = slTableIdMapping[gisTable.LinkedTableId];
                    gisTable.LinkedTable = slGisTables.ContainsKey(newLinkedTableId) ? slGisTables[newLinkedTableId] : null;
                }
            }

            // The clone initially points at the same map file as the source.
            gisViewContent.MapFileName = MapFileName;
            if (LayoutContent != null)
            {
                gisViewContent.LayoutContent = LayoutContent.Clone(gisViewContent);
            }

            // The clone's extent is still null, so this assignment stores the value without a
            // notification.
            gisViewContent.MapExtent = MapExtent;

            // Assigned last, so the setter can repair MapFileName if the copied path no longer
            // exists.
            gisViewContent.ZentafenProject = ZentafenProject;

            return gisViewContent;
        }

        /// <summary>
        /// Throws ApplicationException when the view is not attached to a project; otherwise builds
        /// the name from the project file path and this view's Name.
        /// </summary>
        public string BuildMapFileName()
        {
            if (ZentafenProject == null)
            {
                throw new ApplicationException("BuildMxdFileName() ZentafenProject is null!");
            }

            return BuildMapFileName(ZentafenProject.IpfFilePath, Name);
        }

        /// <summary>
        /// Formats the localized Strings.GISView_0 pattern with the index; the parameterless
        /// constructor passes -1.
        /// </summary>
        public static string GetGisViewName(int idx)
        {
            return string.Format(Strings.GISView_0, idx);
        }

        /// <summary>
        /// With a project path, the result sits beside the project file: C:\Proj\dig.ipf and the
        /// view "View 1" give C:\Proj\dig_View 1.qgs. Without one, Path.GetTempFileName creates an
        /// empty temporary file whose extension is then swapped for .qgs; the .qgs path itself is
        /// not created here.
        /// </summary>
        public static string BuildMapFileName(string ipfFilePath, string gisViewName)
        {
            if (ipfFilePath != null)
            {
                return Path.Combine(Path.GetDirectoryName(ipfFilePath), (ipfFilePath != null ? Path.GetFileNameWithoutExtension(ipfFilePath) : string.Empty)) +
                       "_" + gisViewName + ".qgs";
            }

            var tempFile = Path.GetTempFileName();
            var lastDot = tempFile.LastIndexOf('.');
            return tempFile.Substring(0, lastDot) + ".qgs";
        }

        /// <summary>
        /// Public form of the same lookup as FindTable: standalone tables win over layer tables
        /// with the same id, and null means no match.
        /// </summary>
        public GISTable GetTableByTableId(string tableId)
        {
            var table = Tables.FirstOrDefault(tbl => tbl.TableId == tableId);
            if (table != null)
            {
                return table;
            }

            var gisLayer = Layers.FirstOrDefault(l => l.GISTable?.TableId == tableId);
            return gisLayer?.GISTable;
        }

        /// <summary>
        /// Only raises NeedDrawLayers; drawing is left to subscribers.
        /// </summary>
        public void RequestDrawLayers()
        {
            NeedDrawLayers?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Finds the first layer whose LayerDef.WksString equals the given string and returns
        /// GetWksString() of it, or null when no layer matches.
        /// </summary>
        public string GetPluginWksString(string fullWksString)
        {
            return Layers.FirstOrDefault(t => t.LayerDef?.WksString != null && t.LayerDef.WksString.Equals(fullWksString))?.LayerDef.WksString.GetWksString();
        }
    }
}
