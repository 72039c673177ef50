/*
 * Wraps one data source as a layer of a 3D scene, holding its definition, style, visibility, label
 * style and the table that supplies its rows and selection. The constructors differ by source: a
 * database layer definition, an external shapefile, an OGR layer buffered into a shapefile, or a
 * child-relations or summation table. Layer ids come from a static counter shared with SceneModel,
 * and deserialization draws a new id as well. After loading, Initialize must be called with a
 * factory and a session to link the table back to the layer and restore its selection.
 * SelectObjects updates the table's selected ids, and extents given to SetObjectExtents feed
 * GetSelectedExtent3D.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.Project.Scene.Style;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Input;
using System.Xml.Serialization;

namespace Zentafen.Project.Scene
{

    [Serializable]
    [DataContract(Name = "SceneLayer", Namespace = "http://www.heritage.example/Intrasis")]

    public class SceneLayer : NotifyPropertyChangedBase
    {
        #region unserialized
        /// <summary>
        /// Counter for LayerId, drawn through GetNextLayerId by layers and models alike; LayerId is
        /// not serialized, so ids stay unique within one run only.
        /// </summary>
        private static int _nextLayerId = 1;

        /// <summary>
        /// Not serialized, so after loading it is set again through SetDbSession or Initialize.
        /// </summary>
        private IDbSession _dbSession;
        #endregion


        #region serialized
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LayerDef _layerDef;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Style.Style _layerStyle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _visible;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LabelStyle _labelStyle;
        #endregion


        public event EventHandler OnNeedRedraw;


        /// <summary>
        /// Leaves SceneTable and Shapefile unset, so this form relies on them being assigned later,
        /// as Clone does for SceneTable.
        /// </summary>
        public SceneLayer(IDbSession dbSession, LayerDef layerDef)
        {
            _dbSession = dbSession;
            LayerId = GetNextLayerId();
            Extent3D = new Extent3D();

            LayerDef = layerDef;
            Name = LayerDef.MakeLayerName();
            _visible = true;
            Transparency = 0f;
        }


        public SceneLayer(IDbSession dbSession, LayerDef layerDef, IDynamicFactory dynamicFactory)
        {
            _dbSession = dbSession;
            LayerId = GetNextLayerId();
            Extent3D = new Extent3D();

            LayerDef = layerDef;
            Name = LayerDef.MakeLayerName();
            _visible = true;
            Transparency = 0f;

            // The table is built from a GisSource over the same definition and session, and the
            // layer's Shapefile is then taken from that table's data.
            SceneTable = new SceneTable(this, dbSession, new GisSource(layerDef, _dbSession), dynamicFactory);

            Shapefile = SceneTable.GisTableData.Shapefile;
        }


        public SceneLayer(IDbSession dbSession, LayerDef layerDef, IDynamicFactory dynamicFactory, string sourcePath, IShapefile shapefile)
        {
            _dbSession = dbSession;
            LayerId = GetNextLayerId();
            Extent3D = new Extent3D();

            LayerDef = layerDef;
            // For a file such as "roads.shp" the layer name becomes "roads".
            Name = System.IO.Path.GetFileNameWithoutExtension(shapefile.Filename);
            _visible = true;
            Transparency = 0f;

            Shapefile = shapefile;
            SceneTable = new ExternalSceneTable(dynamicFactory, dbSession, sourcePath, shapefile);
        }


        public SceneLayer(IDbSession dbSession, LayerDef layerDef, IDynamicFactory dynamicFactory, string sourcePath, IOgrLayer ogrLayer)
        {
            _dbSession = dbSession;
            LayerId = GetNextLayerId();
            Extent3D = new Extent3D();

            LayerDef = layerDef;
            Name = System.IO.Path.GetFileNameWithoutExtension(sourcePath);
            _visible = true;
            Transparency = 0f;

            OgrLayer = ogrLayer;
            // The OGR data is read into a shapefile buffer, and the external table is built over
            // that same buffer.
            Shapefile = ogrLayer.GetBuffer();
            SceneTable = new ExternalSceneTable(dynamicFactory, dbSession, sourcePath, Shapefile);
        }


        public SceneLayer(IDbSession dbSession, ChildRelationsLayerTable childRelationsLayerTable, IDynamicFactory dynamicFactory)
        {
            _dbSession = dbSession;
            LayerId = GetNextLayerId();
            Extent3D = new Extent3D();
            _visible = true;
            Transparency = 0f;

            // The definition comes from the table's source and stays null when there is no source.
            LayerDef = childRelationsLayerTable.Source?.LayerDef;
            Name = childRelationsLayerTable.LayerName;
            Shapefile = childRelationsLayerTable.Shapefile;
            SceneTable = new SceneTable(this, childRelationsLayerTable, dbSession,
                childRelationsLayerTable.Source, dynamicFactory);
        }


        public SceneLayer(IDbSession dbSession, SummationLayerTable summationLayerTable, IDynamicFactory dynamicFactory)
        {
            _dbSession = dbSession;
            LayerId = GetNextLayerId();
            Extent3D = new Extent3D();
            _visible = true;
            Transparency = 0f;

            LayerDef = summationLayerTable.Source?.LayerDef;
            Name = summationLayerTable.LayerName;
            Shapefile = summationLayerTable.Shapefile;
            SceneTable = new SceneTable(this, summationLayerTable, dbSession,
                summationLayerTable.Source, dynamicFactory);
        }


        /// <summary>
        /// Names passed to OnPropertyChanged, so listeners can compare against them instead of
        /// literal strings.
        /// </summary>
        public static string LayerDefProperty => "LayerDef";

        public static string LayerStyleProperty => "LayerStyle";

        public static string VisibleProperty => "Visible";

        public static string LabelStyleProperty => "LabelStyle";


        
        [XmlIgnore]
        public int LayerId { get; set; }


        [XmlIgnore]
        public bool DelayLoaded { get; set; }


        [DataMember]
        public string TableId { get; private set; }


        [DataMember]
        public SelectionLinkObject SelectionLinkObject { get; set; }


        [DataMember]
        public string Name { get; set; }


        [DataMember]
        public LayerDef LayerDef
        {
            get => _layerDef;
            set 
            {
                _layerDef = value;
                OnPropertyChanged(LayerDefProperty);
            }
        }

        
        [DataMember]
        public Style.Style LayerStyle
        {
            get => _layerStyle;
            set
            {
                // Unhooking the old style stops it from raising change events for this layer once
                // it has been replaced.
                if (_layerStyle != null)
                {
                    _layerStyle.PropertyChanged -= LayerStyle_PropertyChanged;
                }

                _layerStyle = value;

                if (_layerStyle != null)
                {
                    // Any change inside the style is raised again as a LayerStyle change through
                    // LayerStyle_PropertyChanged.
                    _layerStyle.PropertyChanged += LayerStyle_PropertyChanged;
                }

                OnPropertyChanged(LayerStyleProperty);
            }
        }


        [DataMember]
        public BaseSceneTable SceneTable { get; set; }


        [DataMember]
        public bool DisplayInLegend { get; set; }


        [DataMember]
        public bool Visible
        {
            get => _visible;
            set 
            {
                _visible = value;
                OnPropertyChanged(VisibleProperty);
            }
        }


        [DataMember]
        public LabelStyle LabelStyle
        {
            get => _labelStyle;
            set 
            {
                _labelStyle = value;
                OnPropertyChanged(LabelStyleProperty);
            }
        }


        [DataMember]
        public float Transparency { get; set; }


        [DataMember]
        public bool Selectable { get; set; }


        [XmlIgnore]
        public GisSource Source => SceneTable?.Source;


        [XmlIgnore]
        public Extent3D Extent3D { get; set; }


        /// <summary>
        /// True for point cloud layers, and for layers without their own SQL whose source comes
        /// from child relations or summation data. A null LayerDef is treated as a layer without
        /// its own SQL.
        /// </summary>
        public bool AdjustOid
        {
            get
            {
                if (LayerDef?.SpecialLayerQuery == SpecialLayerQuery.PointCloud)
                {
                    return true;
                }

                if (string.IsNullOrWhiteSpace(LayerDef?.Sql) 
                    && ((SceneTable as SceneTable)?.Source?.ChildRelationsData != null 
                    || (SceneTable as SceneTable)?.Source?.SummationData != null))
                {
                    return true;
                }

                return false;
            }
        }


        [XmlIgnore]
        public bool PointCloudePointSizeOnly { get; set; }


        public IShapefile Shapefile { get; }


        internal IOgrLayer OgrLayer { get; }


        public GeoObjectType GeoObjectType => LayerDef?.GeoObjectType ?? GeoObjectType.NotSet;


        /// <summary>
        /// Runs before the members are read; data contract deserialization does not call a
        /// constructor, so without this LayerId would stay 0 and Extent3D null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            // init values
            LayerId = GetNextLayerId();
            Extent3D = new Extent3D();
        }


        private void LayerStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(LayerStyleProperty);
        }


        public bool IsDataSourceBroken()
        {
            // Is layer based on exernal source?
            if (SceneTable is ExternalSceneTable)
            {
                // True when the external source path no longer exists; database-backed tables
                // never count as broken.
                return !MapUtils.SourcePathExist(Source?.Path, null);
            }

            // no it's not
            return false;
        }


        /// <summary>
        /// Getting the mapwingis table
        /// </summary>
        /// <returns></returns>
        public ITable GetTable()
        {
            return SceneTable?.GetTable();
        }


        /// <summary>
        /// Getting the project gis table
        /// </summary>
        /// <returns></returns>
        public GISTable GetGisTable()
        {
            // The scene table is returned as it is, typed as its GISTable base.
            return SceneTable;
        }


        public DbLayerReader GetDbLayerReader()
        {
            // Needs a non-null LayerDef; point cloud and terrain layers have no database layer to
            // read, so they return null.
            var specialLayerQuery = LayerDef.SpecialLayerQuery;
            if (specialLayerQuery == SpecialLayerQuery.PointCloud || specialLayerQuery == SpecialLayerQuery.Terrain)
            {
                return null;
            }

            // The GIS database is chosen by the session's connection string, so the session must
            // be set first.
            var gisDb = GisDb.GetGisDbForConnectionString(_dbSession.ConnectionString);
            var dbLayer = new DbLayer(gisDb, LayerDef, LayerDef.GeometryType, true);
            return dbLayer.ReadLayer();
        }


        public SceneLayer Clone(ref SortedList<string, string> slTableIdMapping)
        {
            // The constructor already draws one id and the initializer draws another, so each
            // clone moves the counter on by two; slTableIdMapping is passed on so the table clone
            // can record its id mapping.
            var res = new SceneLayer(_dbSession, LayerDef.Clone())
            {
                LayerId = GetNextLayerId(),
                Name = Name,
                Extent3D = new Extent3D(),
                LayerStyle = LayerStyle.Clone(),
                LabelStyle = LabelStyle?.Clone(),
                SceneTable = SceneTable.Clone(ref slTableIdMapping) as SceneTable,
                DisplayInLegend = DisplayInLegend,
                Transparency = Transparency,
                Selectable = Selectable,
                Visible = Visible,
                SelectionLinkObject = SelectionLinkObject?.Clone(),
            };

            if (res.SceneTable != null)
            {
                // Marking the copy as not created makes the next Initialize run the full table
                // setup instead of returning early.
                res.SceneTable.IsCreated = false;
            }

            return res;
        }


        public void SetDbSession(IDbSession dbSession)
        {
            _dbSession = dbSession;
            SceneTable?.SetDbSession(dbSession);
        }


        public void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession)
        {
            _dbSession = dbSession;

            if (SceneTable == null)
            {
                Kernel32.DebugLog($"SceneLayer.SceneTable is null");
                return;
            }

            // The back-reference is set before the IsCreated check, so a table that is already
            // created still points at this layer.
            SceneTable.SceneLayer = this;

            if (SceneTable.IsCreated)
            {
                return;
            }

            SceneTable.SetDbSession(dbSession);
            SceneTable.Initialize(dynamicFactory, dbSession);

            // after initialization, setup selection...
            if (SceneTable.SelectedObjectIds.Any())
            {
                // Selection ids that were restored from saved data are applied only after the
                // table has been initialized; InvalidateRequerySuggested then makes WPF
                // re-evaluate command availability.
                SceneTable.InitialSelectionSetup(SceneTable.SelectedObjectIds.ToHashSet());
                CommandManager.InvalidateRequerySuggested();
            }
        }


        public void ReplaceShapefile(IDynamicFactory dynamicFactory, IShapefile shapefile)
        {
            // The old extent no longer matches the new data, so it is reset; only an external
            // table takes the new shapefile.
            Extent3D = new Extent3D();

            // Re-open...
            (SceneTable as ExternalSceneTable)?.SetShapefile(shapefile);

            SceneTable.SceneLayer = this;
        }


        public void SelectObjects(SelectionMethod selectionMethod, HashSet<int> hsOids)
        {
            if (SceneTable?.Rows == null)
            {
                return;
            }

            // When FirstFtOid is 1, the incoming ids are shifted up by one before they are stored,
            // e.g. {0, 4} becomes {1, 5}; the booster delegates still receive the unshifted ids.
            var hsOids2 = hsOids;
            if (SceneTable.FirstFtOid == 1)
            {
                hsOids2 = hsOids.Select(oid => oid + 1).ToHashSet();
            }

            // Replacing the selection with the same set returns at once and raises no redraw.
            if (selectionMethod == SelectionMethod.Replace && hsOids2.SetEquals(SceneTable.SelectedObjectIds))
            {
                return;
            }

            var tableRows = SceneTable.Rows.UnwrappedItems;

            switch (selectionMethod)
            {
                case SelectionMethod.Replace:
                    SceneTable.SelectionBoosterDelegate?.Invoke(hsOids, false, false);
                    SceneTable.SelectedObjectIds = hsOids2.ToList();
                    break;
                case SelectionMethod.Add:
                    SceneTable.SelectionBoosterDelegate?.Invoke(hsOids, false, true);
                    // Only ids that are not yet selected are appended, so the list stays free of
                    // duplicates.
                    SceneTable.SelectedObjectIds.AddRange(hsOids2.Where(oid => !SceneTable.SelectedObjectIds.Contains(oid)));
                    break;
                case SelectionMethod.Subtract:
                    SceneTable.DeselectionBoosterDelegate?.Invoke(false, hsOids);
                    foreach (var oid in hsOids2.Where(oid => SceneTable.SelectedObjectIds.Contains(oid)))
                    {
                        SceneTable.SelectedObjectIds.Remove(oid);
                    }
                    break;
                case SelectionMethod.Intersect:
                    // The current selection is read from the rows and shifted back down when
                    // FirstRowOid is 1. Example: rows 3 and 6 selected give {2, 5}; intersected
                    // with input {2, 7} this gives {2}, which is stored as {3} when FirstFtOid is
                    // 1.
                    var currentSelectedOids = tableRows.Where(row => row.IsSelected).Select(row => SceneTable.FirstRowOid == 1 ? row.Oid - 1 : row.Oid).ToHashSet();
                    var intersectedOids = hsOids.Intersect(currentSelectedOids).ToHashSet();
                    SceneTable.SelectionBoosterDelegate?.Invoke(intersectedOids, false, false);
                    if (SceneTable.FirstFtOid == 1)
                    {
                        intersectedOids = intersectedOids.Select(oid => oid + 1).ToHashSet();
                    }

                    SceneTable.SelectedObjectIds = intersectedOids.ToList();
                    break;
            }

            // Every path that changes the selection ends here, so listeners redraw once per call.
            OnNeedRedraw?.Invoke(this, EventArgs.Empty);
        }


        public void SetObjectExtents(SortedList<int, Extent3D> slExtent3Ds)
        {
            _slExtent3Ds = slExtent3Ds;
        }


        public Extent3D GetObjectExtent(int oid)
        {
            // An oid without an entry yields the default Extent3D value; SetObjectExtents must
            // have been called first.
            return _slExtent3Ds.GetValueOrDefault(oid);
        }


        public Extent3D GetSelectedExtent3D()
        {
            // Returns null when nothing is selected. Selected ids without a stored extent add
            // nothing, so the result can be an empty extent; ids are looked up exactly as stored
            // in SelectedObjectIds.
            Extent3D res = null;
            foreach (var oid in SceneTable.SelectedObjectIds)
            {
                if (res == null)
                {
                    res = new Extent3D();
                }

                if (_slExtent3Ds.TryGetValue(oid, out Extent3D e))
                {
                    res.Expand(e);
                }
            }

            return res;
        }

        internal static int GetNextLayerId()
        {
            return _nextLayerId++;
        }

        private SortedList<int, Extent3D> _slExtent3Ds;
    }


    public static class LayerFaceCullingExtension
    {
        /// <summary>
        /// Gives the text for a face culling mode: "back" or "front" for the hiding modes, and null
        /// for ViewBothSides or any other value, meaning no culling text.
        /// </summary>
        public static string ToText(this LayerFaceCulling layerFaceCulling)
        {
            switch (layerFaceCulling)
            {
                case LayerFaceCulling.ViewBothSides:
                    // not needed
                    return null;

                case LayerFaceCulling.HideBackSide:
                    return "back";

                case LayerFaceCulling.HideFrontSide:
                    return "front";
            }

            return null;
        }
    }
}
