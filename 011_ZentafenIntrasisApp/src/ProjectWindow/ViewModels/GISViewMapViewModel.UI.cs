/*
 * Connects a map control to a GIS view document and keeps the two in step. The first time
 * MapControl is set, it applies the view's coordinate system or map unit and subscribes to the
 * control's events. It then drains the queue of layers requested before the control existed, on
 * worker tasks with a progress dialog, initialises the database layers and restores or fits the
 * extent. Saved label, point, line and polygon draw layers are replayed onto the control's draw
 * layers. Afterwards, map events flow back into GisViewContent as layer-change signals, dirty
 * flags, the stored extent and the coordinate readout, and label outlines are rebuilt after
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.Components.Map.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.Map;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Map.Events;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents.Dialogs;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Entities;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
    {
        public const int SelectUpdateDelay = 250;

        /// <summary>
        /// Session passed to MapToolsContainer and to _controlManager.InitializeGISLayers during
        /// the first control assignment, and exposed through DbSession.
        /// </summary>
        private SessionBase _dbSession;
        private GisDb _gisDb;
        private readonly GISViewViewModel _gisViewViewModel;
        private readonly bool _firstLayerAdded;
        /// <summary>
        /// True only while the first control assignment loads queued layers; reset to false right
        /// after the queue is processed.
        /// </summary>
        private bool _progressBarLoading;
        private WpfMapControl _mapControl;
        private IGroupLayer _databaseLayersGroup;
        private IGroupLayer _selectionFolderGroup;
        private IGroupLayer _externalLayersGroup;
        private QGisLayerTreeGroup _loadingLayerTreeGroup;
        /// <summary>
        /// Nullable so that "not recorded" can be told apart from a recorded visible or hidden
        /// state.
        /// </summary>
        private bool? _onLoadingDbRootNodeVisible;
        private readonly List<ClassLayerInfo> _classDefOrderList;
        private readonly SortedList<string, ZentafenLayerHolder> _slZentafenLayers;
        private SortedList<int, IGroupLayer> _slClassRasterGroupLayers;
        private readonly SortedList<ComparableLayer, VisibilityChangedDelegate> _slVisibilityChangedDelegates;
        /// <summary>
        /// Layer additions waiting for the map control. The MapControl setter drains the queue on
        /// first assignment and then clears it, so items are never replayed twice.
        /// </summary>
        private readonly Queue<AddToGisViewDataInfo> _toBeAddedQueue;
        private readonly SortedList<string, Timer> _slSelectUpdateTimers;
        private bool _ignoreSelectionChange;
        /// <summary>
        /// When set, MapControl_OnExtentUpdated returns at once, so extent changes are neither
        /// stored nor announced.
        /// </summary>
        private bool _ignoreExtentUpdated;
        private bool _needToLoadSelectableLayers;
        /// <summary>
        /// When set, layer moves on the control are not forwarded to GisViewContent as reorder
        /// signals.
        /// </summary>
        private bool _ignoreLayerReorder;
        /// <summary>
        /// Project IPF path captured at construction and handed to ChangeWorkspaceStrings when
        /// ChangeWorkspaceStringsOnLoad is set.
        /// </summary>
        private string _ipfFileName;
        private GISViewControlManager _controlManager;
        private readonly List<MenuItem> _mapContextMenu;
        private readonly List<MenuItem> _mapContextMenuGraphics;
        /// <summary>
        /// While true, GisViewContent ignores layer changes and extent updates are not written
        /// back. The first AfterLayers event clears it.
        /// </summary>
        private bool _loadingSavedUnchangedGisView;
        /// <summary>
        /// Map extent at the last label-outline rebuild. UpdateLabelExtents returns early while the
        /// current extent equals this one.
        /// </summary>
        private MapWinGIS.IExtents _lastDrawnLabels;
        private bool _selectionIsSyncing;
        private bool _isLoadingProgress;
        private bool _limitedRange;

        /// <summary>
        /// Builds every collection and subscribes to content and project changes before any map
        /// control exists, so layers requested early can wait in _toBeAddedQueue.
        /// </summary>
        public GISViewMapViewModel(GISViewViewModel gisViewViewModel, ICommand browseObjectCommand)
            : base(Strings.Map, null, ImageCacheMgr.GetImage("Map"))
        {
            _gisViewViewModel = gisViewViewModel;
            GisViewContent = gisViewViewModel.GisViewContent;
            MapToolsContainer = new MapToolsContainer(browseObjectCommand, this);
            _toBeAddedQueue = new Queue<AddToGisViewDataInfo>();
            _classDefOrderList = new List<ClassLayerInfo>();
            _slZentafenLayers = new SortedList<string, ZentafenLayerHolder>();
            _firstLayerAdded = false;
            GisViewContent.PropertyChanged += GISViewContent_PropertyChanged;
            GisViewContent.ZentafenProject.PropertyChanged += ZentafenProject_PropertyChanged;
            _ipfFileName = GisViewContent.ZentafenProject.IpfFilePath;
            _slClassRasterGroupLayers = new SortedList<int, IGroupLayer>();
            _slVisibilityChangedDelegates = new SortedList<ComparableLayer, VisibilityChangedDelegate>();

            _mapContextMenu = new List<MenuItem>();
            _mapContextMenu.Add(new MenuItemCommand(Strings.Export, new RelayCommand(ExportAction), false));

            _mapContextMenuGraphics = new List<MenuItem>();
            // Rotate and Properties are enabled only when exactly one graphics element is
            // selected. Export needs at least one.
            _mapContextMenuGraphics.Add(new MenuItemCommand(Strings.GraphicCmdNameRotateRight, new RelayCommand(RotateRightAction, _ => SelectedGraphicsElementCount(out var _) == 1), false));
            _mapContextMenuGraphics.Add(new MenuItemCommand(Strings.GraphicCmdNameRotateLeft, new RelayCommand(RotateLeftAction, _ => SelectedGraphicsElementCount(out var _) == 1), false));
            _mapContextMenuGraphics.Add(new MenuItemCommand(Strings.Export, new RelayCommand(ExportGraphicsAction, _ => SelectedGraphicsElementCount(out var _) > 0), false));
            _mapContextMenuGraphics.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), new RelayCommand(PropertiesAction, _ => SelectedGraphicsElementCount(out var _) == 1)));

            _slSelectUpdateTimers = new SortedList<string, Timer>();
            GeoReferenceViewModel = new GeoReferenceViewModel(false);
            GeoReferenceViewModel.PropertyChanged += GeoReferenceViewModelOnPropertyChanged;
        }

        /// <summary>
        /// Property-name strings passed to OnPropertyChanged so that bindings on these values
        /// refresh.
        /// </summary>
        public static string MapScaleProperty
        {
            get { return "MapScale"; }
        }

        public static string CoordinateXProperty
        {
            get { return "CoordinateX"; }
        }

        public static string CoordinateYProperty
        {
            get { return "CoordinateY"; }
        }

        public static string CoordinateSystemTextProperty
        {
            get { return "CoordinateSystemText"; }
        }

        public IEnvelope CurrentExtent { get; private set; }

        public GisViewContent GisViewContent { get; }

        public GeoReferenceViewModel GeoReferenceViewModel { get; }

        /// <summary>
        /// Always true for the map document.
        /// </summary>
        public bool HasContent
        {
            get { return true; }
        }

        public string CoordinateX { get; private set; }

        public string CoordinateY { get; private set; }

        public string CoordinateSystemText
        {
            get
            {
                // Null-conditional because the control may not be assigned yet. In that case the
                // text ends with the NotSet string instead of a reference name.
                return Strings.CoordinateSystem_colon + " " + (_mapControl?.SpatialReference != null ? _mapControl.SpatialReference.Name : Strings.NotSet);
            }
        }

        public int LayerCount
        {
            // Reads through _mapControl directly, so it throws if called before a control has been
            // assigned.
            get { return _mapControl.Map.NumLayers; }
        }

        public bool ChangeWorkspaceStringsOnLoad { get; set; }

        public override bool SupportPrint
        {
            get { return false; }
        }

        /// <summary>
        /// Counts the queued items that count toward progress. An item is skipped only when its
        /// Parameter is an IGroupLayer and its ExtraParameter is a QGisLayerTreeGroup. For example,
        /// a queue of three items with one such pair gives 2.
        /// </summary>
        private int CountItemsInQueue()
        {
            return _toBeAddedQueue.Count(item => !(item.ExtraParameter is QGisLayerTreeGroup) || !(item.Parameter is IGroupLayer));
        }

        public WpfMapControl MapControl
        {
            get
            {
                return _mapControl;
            }
            // Every assignment renames the map, updates the georeference model, reapplies the
            // selection colour, reloads draw layers and raises MapState. Only the first assignment
            // subscribes events and loads layers. Any exception is logged and swallowed, so setup
            // can stop part way without the caller knowing.
            set
            {
                try
                {
                    bool firstAssignment = _mapControl == null;
                    _mapControl = value;
                    _mapControl.Map.Name = Strings.Layers;
                    GeoReferenceViewModel.MapControl = _mapControl;
                    if (firstAssignment)
                    {
                        // Suppresses change tracking while a saved, unchanged view is being
                        // rebuilt, so reloading its layers does not mark it modified.
                        GisViewContent.IgnoreLayerChanges(_loadingSavedUnchangedGisView);
                        MapToolsContainer.IgnoreExtentChange = _loadingSavedUnchangedGisView;
                        if (_gisViewViewModel != null && GisViewContent != null)
                        {
                            // The precedence is a positive SRID first, using the reference's own
                            // unit or metres if it has none. Next comes a non-negative stored
                            // MapUnit, cast straight to the MapWinGIS enum. Otherwise the unit
                            // falls back to metres.
                            if (GisViewContent.CoordinateSystemSrid > 0)
                            {
                                _mapControl.SpatialReference = MapUtils.GetSpatialReference(GisViewContent.CoordinateSystemSrid);
                                _mapControl.MapUnits = _mapControl.SpatialReference.GetMapUnit() ?? MapWinGIS.tkUnitsOfMeasure.umMeters;
                            }
                            else if (GisViewContent.MapUnit >= 0)
                            {
                                _mapControl.MapUnits = (MapWinGIS.tkUnitsOfMeasure)GisViewContent.MapUnit;
                            }
                            else
                            {
                                _mapControl.MapUnits = MapWinGIS.tkUnitsOfMeasure.umMeters;
                            }

                            base.OnPropertyChanged(CoordinateSystemTextProperty);
                        }

                        // These checks come after GisViewContent has already been read above. If
                        // one throws, the catch logs it and the rest of the first-time setup is
                        // skipped.
                        if (_gisViewViewModel == null)
                        {
                            throw new ApplicationException("_gisViewViewModel is null!");
                        }

                        if (GisViewContent == null)
                        {
                            throw new ApplicationException("GISViewContent is null!");
                        }

                        // Subscriptions are made once because they sit inside the first-assignment
                        // branch. OnLayerReordered gets two handlers: one signals the content and
                        // one marks the document dirty.
                        _mapControl.PreviewMouseDown += MapControl_PreviewMouseDown;
                        _mapControl.MouseUp += MapControl_MouseUp;
                        _gisViewViewModel.SetMapControl(_mapControl);
                        MapToolsContainer.SetMapControl(_mapControl, _dbSession);
                        _gisViewViewModel.PropertyChanged += _gisViewViewModel_PropertyChanged;
                        _mapControl.OnMouseMove += MapControl_MouseMoveEvent;
                        _mapControl.OnExtentUpdated += MapControl_OnExtentUpdated;
                        _mapControl.OnSelectionChanged += MapControl_OnSelectionChanged;
                        _mapControl.OnLayerReordered += MapControl_OnLayerReordered;
                        _mapControl.OnLayerAdded += MapControl_OnLayerAdded;
                        _mapControl.OnLayerRemoved += MapControl_OnLayerRemoved;
                        _mapControl.OnAfterDraw += MapControl_OnAfterDraw;
                        _mapControl.OnAfterLayers += MapControl_OnAfterLayers;
                        _mapControl.TilesLoaded += MapControl_TilesLoaded;
                        _mapControl.OnLayerReordered += MapControl_LayerMoved;

                        // When a map file exists, selectable layers are loaded later from the
                        // after-draw handler rather than here.
                        if (File.Exists(GisViewContent.MapFileName))
                        {
                            _needToLoadSelectableLayers = true;
                        }

                        // totalCount is a double so that count / totalCount is not integer
                        // division. Progress maps onto 25–100: with 2 of 4 done, 2/4*75+25 = 62.5.
                        double totalCount = CountItemsInQueue();
                        int count = 0;
                        bool hasItemsToLoad = totalCount > 0d;
                        _progressBarLoading = true;
                        bool queueHadItems = _toBeAddedQueue.Any();
                        _gisViewViewModel.GISViewMapViewModel.SetIsLoadingProgress(true, true);
                        List<AddToGisViewDataInfo> queuedItems = _toBeAddedQueue.ToList();
                        if (queuedItems.Count > 0)
                        {
                            List<AddToGisViewDataInfo> qlrRoots = new List<AddToGisViewDataInfo>();
                            List<AddToGisViewDataInfo> normalItems = new List<AddToGisViewDataInfo>();
                            List<AddToGisViewDataInfo> mapLayerItems = new List<AddToGisViewDataInfo>();
                            // Splits the queue in order. QLR roots, and items
                            // AddToGisViewDataInfo.Contains matches against the roots collected so
                            // far, go to mapLayerItems; everything else goes to normalItems.
                            // Because roots are collected as the loop runs, an item placed before
                            // its root ends up in normalItems.
                            foreach (AddToGisViewDataInfo item in queuedItems)
                            {
                                if (item.IsQlrRoot())
                                {
                                    qlrRoots.Add(item);
                                }

                                if (item.IsQlrRoot() || AddToGisViewDataInfo.Contains(qlrRoots, item))
                                {
                                    mapLayerItems.Add(item);
                                }
                                else
                                {
                                    normalItems.Add(item);
                                }
                            }

                            // Normal items are added on a worker task, and the setter waits on it
                            // through TaskUtils.WaitWithPumping before the QLR items start.
                            TaskUtils.WaitWithPumping(Task.Factory.StartNew(() =>
                            {
                                foreach (AddToGisViewDataInfo item in normalItems)
                                {
                                    count++;
                                    if (ProgressDialogManager.IsOpen)
                                    {
                                        ProgressDialogManager.UpdateProgress(count / totalCount * 75d + 25d, Strings.LoadingLayers_0_of_1, count, totalCount);
                                    }

                                    Add(item);
                                }
                            }));

                            if (mapLayerItems.Count > 0)
                            {
                                // OgrShareConnection is switched off for the QLR additions and
                                // restored to its previous value once they finish.
                                bool ogrShareConnection = MapSettings.OgrShareConnection;
                                MapSettings.OgrShareConnection = false;
                                _dbSession.DbFacade.ListEntitiesOfType<RelationTypeDef>();
                                // The first map-layer entry is taken out and handled on this
                                // thread. If it carries AddDataInfo, its group layer is added as a
                                // Layer item before the remaining entries run on a worker task.
                                AddToGisViewDataInfo rootItem = mapLayerItems[0];
                                mapLayerItems.RemoveAt(0);
                                AddDataInfo addInfo = rootItem.ExtraParameter as AddDataInfo;
                                if (addInfo != null)
                                {
                                    Add(new AddToGisViewDataInfo(addInfo.GroupLayer, GisViewContentType.Layer, addInfo));
                                }

                                TaskUtils.WaitWithPumping(Task.Factory.StartNew(() =>
                                {
                                    foreach (AddToGisViewDataInfo item in mapLayerItems)
                                    {
                                        Add(item);
                                        // The counter update and the progress message are done
                                        // under a lock on this instance.
                                        lock (this)
                                        {
                                            count++;
                                            if (ProgressDialogManager.IsOpen)
                                            {
                                                ProgressDialogManager.UpdateProgress(count / totalCount * 75d + 25d, Strings.LoadingLayers_0_of_1, count, totalCount);
                                            }
                                        }
                                    }
                                }));

                                // Resets the control's in-QLR group-layer index after all QLR
                                // items have been added.
                                _mapControl.ResetInQlrGroupLayerIndex();
                                MapSettings.OgrShareConnection = ogrShareConnection;
                            }
                        }

                        _toBeAddedQueue.Clear();
                        // InitializeGISLayers returns the extent of the layers it sets up, which
                        // is used below when the queue had items.
                        IEnvelope layersExtent = _controlManager.InitializeGISLayers(_dbSession, MapControl);
                        // A stored view extent is used only when no current extent exists. It is
                        // then replaced by the layers' extent, scaled by factors of 1.05, whenever
                        // the queue was not empty.
                        if (CurrentExtent == null && GisViewContent.MapExtent != null)
                        {
                            CurrentExtent = GisViewContent.MapExtent.ToEnvelope(true);
                        }

                        if (queueHadItems)
                        {
                            CurrentExtent = layersExtent.Expand(1.05, 1.05, true);
                        }

                        _progressBarLoading = false;
                        // MapFileLoadingDone runs only when at least one counted item was queued.
                        if (hasItemsToLoad)
                        {
                            _controlManager.MapFileLoadingDone();
                        }

                        // Workspace strings are rewritten once with the project's IPF path. The
                        // flag is cleared and the map document marked dirty so the change is kept.
                        if (ChangeWorkspaceStringsOnLoad)
                        {
                            ChangeWorkspaceStrings(_ipfFileName);
                            ChangeWorkspaceStringsOnLoad = false;
                            GisViewContent.IsMapDocumentDirty = true;
                        }

                        // A non-empty extent is applied, an empty one leaves the control as it is,
                        // and no extent at all zooms to the full extent.
                        if (CurrentExtent != null)
                        {
                            if (!CurrentExtent.IsEmpty)
                            {
                                _mapControl.Extent = CurrentExtent;
                            }
                        }
                        else
                        {
                            MapToolsContainer.ZoomFullExtent();
                        }

                        _mapControl.Map.Refresh();
                    }

                    MapUtils.SetSelectionColor(_mapControl, ZentafenOptions.Instance.SelectionColor, false);
                    LoadDrawLayers();
                    base.OnPropertyChanged(DocumentViewModel.MapStateProperty);
                    // Later assignments stop here. Visibility tracking, tool reset and closing the
                    // progress dialog happen only once.
                    if (!firstAssignment)
                    {
                        return;
                    }

                    foreach (ILayer layer in MapControl.GetAllLayers(false))
                    {
                        TrackVisibilityChanged(layer);
                    }

                    // Extent changes from the tools are accepted again now that loading is over,
                    // and the current tool is reapplied to the new control.
                    MapToolsContainer.IgnoreExtentChange = false;
                    MapToolsContainer.SetCurrentTool(MapToolsContainer.CurrentMapTool, MapToolsContainer);
                    if (ProgressDialogManager.IsOpen)
                    {
                        ProgressDialogManager.CloseProgress();
                    }
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Does nothing without draw layers. Otherwise it prepares the control's draw layers and
        /// replays each saved layer by its runtime type; other types are ignored.
        /// </summary>
        private void LoadDrawLayers()
        {
            if (GisViewContent.DrawLayers == null || GisViewContent.DrawLayers.Count == 0)
            {
                return;
            }

            _mapControl.SetupDrawLayers();
            foreach (DrawLayerBase drawLayer in GisViewContent.DrawLayers)
            {
                if (drawLayer is LabelDrawLayer labelDrawLayer)
                {
                    // Labels go into the control's text drawing layer. The Labels collection key
                    // is set to that layer's handle as text.
                    int handle = MapControl.GetTextDrawingLayerHandle();
                    MapWinGIS.Labels labels = MapControl.Map.get_DrawingLabels(handle);
                    IFeatureLayer textLayer = _mapControl.GetDrawLayer(DrawLayerType.Label);
                    if (labels == null)
                    {
                        Kernel32.DebugLog($"LoadDrawLayers() get_DrawingLabels({handle}) returned null");
                    }
                    else
                    {
                        labels.Key = handle.ToString();
                        foreach (LabelFeature labelFeature in labelDrawLayer.Labels)
                        {
                            // The key is the label count read before SetSymbol runs for this
                            // feature.
                            string key = $"{labels.Count}";
                            MapWinGIS.Label label = SymbolsUtils.SetSymbol(labels, labelFeature.Symbol);
                            label.Key = key;
                            labelDrawLayer.AddLabelExtent(label, labelFeature, textLayer.Shapefile);
                        }

                        // The AfterDrawing handler is attached for each label draw layer that is
                        // found.
                        MapControl.Map.AfterDrawing += Map_AfterDrawing;
                    }
                }
                else if (drawLayer is PointDrawLayer pointDrawLayer)
                {
                    IFeatureLayer pointLayer = _mapControl.GetDrawLayer(DrawLayerType.Point);
                    foreach (PointFeature point in pointDrawLayer.Points)
                    {
                        pointDrawLayer.AddPoint(point, pointLayer.Shapefile);
                    }
                }
                else if (drawLayer is LineStringDrawLayer lineStringDrawLayer)
                {
                    IFeatureLayer lineLayer = _mapControl.GetDrawLayer(DrawLayerType.Polyline);
                    foreach (LineStringFeature lineString in lineStringDrawLayer.LineStrings)
                    {
                        lineStringDrawLayer.AddLineString(lineString, lineLayer.Shapefile);
                    }
                }
                else if (drawLayer is PolygonDrawLayer polygonDrawLayer)
                {
                    IFeatureLayer polygonLayer = _mapControl.GetDrawLayer(DrawLayerType.Polygon);
                    foreach (PolygonFeature polygon in polygonDrawLayer.Polygons)
                    {
                        polygonDrawLayer.AddPolygon(polygon, polygonLayer.Shapefile);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the same AfterDrawing handler that LoadDrawLayers uses for label layers.
        /// </summary>
        public void TrackLabels()
        {
            MapControl.Map.AfterDrawing += Map_AfterDrawing;
        }

        private void Map_AfterDrawing(object sender, AxMapWinGIS._DMapEvents_AfterDrawingEvent e)
        {
            // Only opens and disposes a log session whose text includes the current scale to one
            // decimal.
            using (new AutoLogSession($"Map_AfterDrawing() Scale: {_mapControl.CurrentScale:0.0}"))
            {
            }
        }

        public IDbSession DbSession
        {
            get { return _dbSession; }
        }

        private void SetDocumentDirty()
        {
            if (GisViewContent != null)
            {
                GisViewContent.IsMapDocumentDirty = true;
            }
        }

        /// <summary>
        /// Forwards the target position unless _ignoreLayerReorder is set.
        /// </summary>
        private void MapControl_OnLayerReordered(object sender, LayerMovedEventArgs e)
        {
            if (!_ignoreLayerReorder)
            {
                GisViewContent.SignalLayerChanged(e.Layer, new LayerChangedEventArg(e.TargetPosition));
            }
        }

        private void MapControl_OnLayerAdded(object sender, LayerCollectionEventArgs e)
        {
            GisViewContent.SignalLayerChanged(e.Layer, new LayerChangedEventArg(ChangeType.Added));
        }

        private void MapControl_OnLayerRemoved(object sender, LayerCollectionEventArgs e)
        {
            GisViewContent.SignalLayerChanged(e.Layer, new LayerChangedEventArg(ChangeType.Deleted));
        }

        /// <summary>
        /// Runs only while selectable layers are pending. The load is retried on each draw until
        /// LoadSelectableLayers returns true, and label outlines are refreshed only on these draws.
        /// </summary>
        private void MapControl_OnAfterDraw(object sender, AxMapWinGIS._DMapEvents_AfterDrawingEvent e)
        {
            if (!_needToLoadSelectableLayers)
            {
                return;
            }

            if (_gisViewViewModel.LoadSelectableLayers())
            {
                _needToLoadSelectableLayers = false;
            }

            UpdateLabelExtents();
        }

        /// <summary>
        /// The first AfterLayers event ends the saved-view phase and turns layer-change tracking
        /// back on, then refreshes label outlines.
        /// </summary>
        private void MapControl_OnAfterLayers(object sender, AxMapWinGIS._DMapEvents_AfterLayersEvent e)
        {
            if (_loadingSavedUnchangedGisView)
            {
                _loadingSavedUnchangedGisView = false;
                GisViewContent.IgnoreLayerChanges(_loadingSavedUnchangedGisView);
            }

            UpdateLabelExtents();
        }

        /// <summary>
        /// Rebuilds the label draw layer's shapefile with one outline shape per drawing label,
        /// keeping the selection. It returns early if the extent has not changed since the last
        /// rebuild, or if there is no label shapefile or no labels.
        /// </summary>
        private void UpdateLabelExtents()
        {
            if (_lastDrawnLabels != null && MapWinGIS.MapWinGISExtensions.IsEqual(MapControl.Extents, _lastDrawnLabels, false))
            {
                return;
            }

            IFeatureLayer labelLayer = MapControl.GetDrawLayer(DrawLayerType.Label);
            if (labelLayer?.Shapefile == null)
            {
                return;
            }

            MapWinGIS.Labels labels = MapControl.Map.get_DrawingLabels(MapControl.GetTextDrawingLayerHandle());
            if (labels == null || labels.Count == 0)
            {
                return;
            }

            // Keys of the selected shapes are read before the shapefile is replaced. The Key field
            // index is looked up only once, on the first selected shape.
            int keyFieldIndex = -1;
            HashSet<int> selectedKeys = new HashSet<int>();
            if (labelLayer.Shapefile.NumSelected > 0)
            {
                for (int i = 0; i < labelLayer.Shapefile.NumShapes; i++)
                {
                    if (labelLayer.Shapefile.get_ShapeSelected(i))
                    {
                        if (keyFieldIndex == -1)
                        {
                            keyFieldIndex = labelLayer.Shapefile.get_FieldIndexByName("Key");
                        }

                        selectedKeys.Add(Convert.ToInt32(labelLayer.Shapefile.get_CellValue(keyFieldIndex, i)));
                    }
                }
            }

            double inversePixelPerProjection = MapControl.GetInversePixelPerProjectionX();
            bool labelsAdded = false;
            // Outlines are written into a clone of the label layer's shapefile, which then
            // replaces the layer's shapefile through UpdateShapefile.
            MapWinGIS.IShapefile labelShapes = MapWinGIS.MapWinGISExtensions.ShallowClone(labelLayer.Shapefile);
            // A screen device context is taken for text measuring and released once the new
            // shapefile has been set.
            IntPtr hdc = User32.GetDC(IntPtr.Zero);
            for (int i = 0; i < labels.Count; i++)
            {
                MapWinGIS.Label label = labels.get_Label(i, 0);
                MapWinGIS.Extents extents;
                string extentSource;
                // Labels that have not been drawn have no screen extents, so their outline is
                // calculated with fixed factors. Drawn labels convert their screen box with the
                // inverse pixel scale. The source used is stored in an extra field.
                if (label.ScreenExtents == null)
                {
                    extents = NewTextTool.CalculateLabelExtent(MapControl, hdc, labels, label, 1.4298713, 1.5217391);
                    extentSource = "Calculated";
                }
                else
                {
                    extents = label.get_MapExtents(inversePixelPerProjection);
                    extentSource = "MapExtents";
                }

                labelsAdded = true;
                int shapeIndex = labelShapes.EditAddShape(MapWinGIS.MapWinGISExtensions.ToShape(extents));
                // Key and category id are both the label index, so shape key i always refers to
                // label i.
                labelShapes.EditCellValue(WpfMapControl.IdxKey, shapeIndex, i);
                labelShapes.EditCellValue(WpfMapControl.IdxCatId, shapeIndex, i);
                labelShapes.EditCellValue(WpfMapControl.IdxLblExtExtra, shapeIndex, extentSource);
            }

            labelLayer.UpdateShapefile(labelShapes, null, null);
            User32.ReleaseDC(IntPtr.Zero, hdc);
            // Selection is restored by key. A label that was selected at index 3 is selected again
            // at index 3 after the rebuild.
            if (selectedKeys.Count > 0)
            {
                Kernel32.DebugLog($"Restoring selection on {selectedKeys.Count}");
                keyFieldIndex = -1;
                for (int i = 0; i < labelShapes.NumShapes; i++)
                {
                    if (keyFieldIndex == -1)
                    {
                        keyFieldIndex = labelShapes.get_FieldIndexByName("Key");
                    }

                    int key = Convert.ToInt32(labelShapes.get_CellValue(keyFieldIndex, i));
                    if (selectedKeys.Contains(key))
                    {
                        labelShapes.set_ShapeSelected(i, true);
                    }
                }
            }

            // The extent is remembered only when outlines were written, so the next call at the
            // same extent returns early.
            labelLayer.Visible = true;
            if (labelsAdded)
            {
                _lastDrawnLabels = MapWinGIS.MapWinGISExtensions.Clone(MapControl.Extents);
            }
        }

        private void MapControl_TilesLoaded(object sender, AxMapWinGIS._DMapEvents_TilesLoadedEvent e)
        {
        }

        private void MapControl_LayerMoved(object sender, EventArgs e)
        {
            GisViewContent.IsMapDocumentDirty = true;
        }

        private void MapControl_MouseMoveEvent(object sender, MapMouseArgs e)
        {
            // Coordinates are formatted with two decimals, so 1234.5 becomes "1234.50".
            CoordinateX = e.MapX.ToString("0.00");
            CoordinateY = e.MapY.ToString("0.00");
            base.OnPropertyChanged(CoordinateXProperty);
            base.OnPropertyChanged(CoordinateYProperty);
        }

        private void MapControl_OnExtentUpdated(object sender, ExtentUpdatedArgs e)
        {
            if (_ignoreExtentUpdated)
            {
                return;
            }

            // Empty or infinite extents are logged and dropped without notifying anyone.
            if (MapWinGIS.MapWinGISExtensions.IsEmpty(e.NewExtents))
            {
                Kernel32.DebugLog("MapControl_OnExtentUpdated() NewExtents is Empty!");
                return;
            }

            if (MapWinGIS.MapWinGISExtensions.HaveInfinity(e.NewExtents))
            {
                Kernel32.DebugLog("MapControl_OnExtentUpdated() NewExtents contains Infinity values.");
                return;
            }

            // The extent is stored in the content only outside saved-view loading and while the
            // view is not being invalidated. MapState and MapScale are announced in either case.
            if (!_loadingSavedUnchangedGisView && !_gisViewViewModel.InValidateGisView)
            {
                GisViewContent.MapExtent = new MapExtent(e.NewExtents);
            }

            Kernel32.DebugLog("MapControl_OnExtentUpdated(): " + MapWinGIS.MapWinGISExtensions.ToText(e.NewExtents, true));
            base.OnPropertyChanged(DocumentViewModel.MapStateProperty);
            base.OnPropertyChanged(MapScaleProperty);
        }
    }
}
