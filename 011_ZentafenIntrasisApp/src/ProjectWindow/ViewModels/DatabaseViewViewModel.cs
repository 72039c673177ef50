/*
 * Presents one project database as a document: a map whose layers are built from the database's
 * classes, plus an object tree and two layer trees that share the same session. SetDbSession and
 * SetMapControl may arrive in either order; a map control given before the session is parked and
 * replayed once the session and its GisDb exist. The first real SetMapControl creates one layer
 * per class and geometry type and fills three lookups: layer name to class id, "classId|geomType"
 * key to cached public ids, and class id to its layer per geometry type. Selection flows both ways
 * through those lookups: code selects shapes by public id, and map selection changes are read back
 * into public ids grouped by class and raised through OnSelectionChanged. Database edit and delete
 * events are turned into a set of class ids whose layers UpdateLayers reloads, creates or
 * re-symbolizes.
 */
using GongSolutions.Wpf.DragDrop;
using EventType = GongSolutions.Wpf.DragDrop.EventType;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Map.Map.Events;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;
using Zentafen.IntrasisApp.Wizards.Summation.ViewModels;
using Zentafen.Imaging;
using Zentafen.LibSymbol;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Acts as the map view model for the database view, builds its layer trees and handles
    /// drag-drop info for it. Most map work is forwarded to WpfMapControl and MapUtils, while the
    /// class, layer and public id bookkeeping lives in the private lookups below.
    /// </summary>
    public class DatabaseViewViewModel : DocumentViewModel, IMapViewModel, IObjectParentView, IDropInfoBuilder
    {
        /// <summary>
        /// Keys are class ids and values are the public ids selected in that class's layers.
        /// SelectionChanged builds the keys from layer names through _slLayerNameToClassId, so the
        /// same class id is never listed twice.
        /// </summary>
        public delegate void MapSelectionChangedHandler(SortedList<int?, HashSet<int>> slClassIdToPublicIds, SelectionChange selectionChange);

        /// <summary>
        /// Raised with an empty list and SelectionChange.Clear whenever the map reports a change,
        /// then with null and Updated when nothing is selected, or with the per-class list and
        /// PublicIdOnly otherwise.
        /// </summary>
        public event MapSelectionChangedHandler OnSelectionChanged;

        private ProjectWindowViewModel _projectWindowViewModel;
        /// <summary>
        /// Null until SetDbSession runs, and SetMapControl only builds layers once this is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IDbSession _dbSession;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WpfMapControl _mapControl;
        /// <summary>
        /// Holds a map control that arrived before the session. SetDbSession passes it to
        /// SetMapControl, which clears this field once it can use it.
        /// </summary>
        private WpfMapControl _mapControlFromEarlyLoad;
        /// <summary>
        /// Resolved from the session's connection string in SetDbSession. It supplies the Srid, the
        /// per-class geometry types and the raster class ids that layer building reads, so it must
        /// exist before SetMapControl does real work.
        /// </summary>
        private GisDb _gisDb;
        /// <summary>
        /// Calls DbEventUpdateHandler with queued database events. It is switched on and off with
        /// Activate and Deactivate and unregistered in DisposeAndCleanUp.
        /// </summary>
        private readonly DbEventListener _dbEventListener;
        private readonly ICommand _editViewCommand;
        /// <summary>
        /// Layer name to class MetaId, filled whenever a class layer is created. SelectionChanged
        /// uses it to group selected public ids by class, so a layer missing here drops out of the
        /// per-class event data.
        /// </summary>
        private readonly SortedList<string, int> _slLayerNameToClassId;

        /// <summary>
        /// Selected featureId's that use PublicId's in IdName field.
        /// </summary>
        private HashSet<int> _hsSelectedPublicIds;
        /// <summary>
        /// SortedList&lt;$"{ classId}|{ geomType}", hsPublicIds in that layer&gt;
        /// </summary>
        private SortedList<string, HashSet<int>> _slLyrToPublicIds;
        /// <summary>
        /// For each class we may need a couple/few (or more) different layers, this is where we keep track of all those layers,
        /// one for each GeometryType. Layers are created with CreateLayerFromClassDef() and added by
        /// calling AddClassDefLayerNode(classDef, lyr).
        /// </summary>
        private SortedList<int, SortedList<GeometryType, ILayer>> _slClassGeomLayers;
        /// <summary> All layers holding one or more selected features are listed here </summary>
        private readonly HashSet<string> _hsLayerWithSelection;

        /// <summary>
        /// Each of these static names is passed to OnPropertyChanged, so its string must match the
        /// name of the instance property it announces or bindings will not refresh.
        /// </summary>
        public static string StatusBarTextProperty
        {
            get { return "StatusBarText"; }
        }

        public static string HiddenLayersTextProperty
        {
            get { return "HiddenLayersText"; }
        }

        public static string CoordinateSystemTextProperty
        {
            get { return "CoordinateSystemText"; }
        }

        public static string CoordinateXProperty
        {
            get { return "CoordinateX"; }
        }

        public static string CoordinateYProperty
        {
            get { return "CoordinateY"; }
        }

        public static string MapScaleProperty
        {
            get { return "MapScale"; }
        }

        public static string StatusBarColorBrushProperty
        {
            get { return "StatusBarColorBrush"; }
        }

        public static string StatusBarTextColorBrushProperty
        {
            get { return "StatusBarTextColorBrush"; }
        }

        /// <summary>
        /// Builds the child view models and the map context menu only; no session, GisDb or map
        /// exists yet, so the lookups used by selection are created later in SetMapControl.
        /// </summary>
        public DatabaseViewViewModel(DatabaseViewContent databaseViewContent,
            ProjectWindowViewModel projectWindowViewModel,
            ICommand closeCommand, ICommand browseObjectCommand, ICommand openThumbnailCommand,
            ICommand openTableViewCommand,
            ICommand queryDialogCommand,
            ICommand dbAdminCommand,
            ICommand newObjectCommand, ICommand editViewCommand) :
            base(string.Format(Strings.DatabaseView_0, databaseViewContent.Name), closeCommand,
                ImageCacheMgr.GetImage("Database"))
        {
            _projectWindowViewModel = projectWindowViewModel;
            // The context menu's CanExecute lambdas read MapToolsContainer.HaveSelectedFeatures,
            // so every map menu entry is disabled while no map feature is selected.
            MapToolsContainer = new MapToolsContainer(browseObjectCommand, this);
            ObjectTreeViewModel = new ObjectTreeViewModel(this, databaseViewContent, browseObjectCommand,
                openThumbnailCommand, openTableViewCommand, queryDialogCommand, dbAdminCommand, newObjectCommand);
            MapLayerTreeViewModel = new MapLayerTreeViewModel(databaseViewContent, this);
            MapLayerTreeViewModel.PropertyChanged += MapLayerTreeViewModel_PropertyChanged;
            SelectableLayerTreeViewModel = new SelectableLayerTreeViewModel(databaseViewContent);
            SelectableLayerTreeViewModel.PropertyChanged += SelectableLayerTreeViewModel_PropertyChanged;

            MapContextMenu = new List<MenuItem>();
            MapContextMenu.Add(new MenuItemCommand(Strings.AddToSelectionFolder,
                                                   ImageCacheMgr.GetImage("AddToSelectionsFolder"), new RelayCommand(AddToSelectionFolderAction, _ => MapToolsContainer.HaveSelectedFeatures)));
            MapContextMenu.Add(new MenuItemCommand(Strings.ClearSelectedFeatures,
                  ImageCacheMgr.GetImage("SelectionClearSelected16"), new RelayCommand(ClearSelectedFeaturesAction, _ => MapToolsContainer.HaveSelectedFeatures)));
            MapContextMenu.Add(new MenuItemCommand(Strings.Browse, ImageCacheMgr.GetImage("TableBrowse"),
                                                   new RelayCommand(BrowseAction,
                                                       _ => MapToolsContainer.HaveSelectedFeatures)));
            MapContextMenu.Add(new MenuItemCommand(Strings.AddToEditView,
                                                   new RelayCommand(AddToEditViewAction,
                                                       _ => MapToolsContainer.HaveSelectedFeatures), false));

            // This is a static setting on MapUtils, so it applies to every map that reads it and
            // not only to this view.
            MapUtils.LegendAutoConfiguration = false;
            _editViewCommand = editViewCommand;
            _dbEventListener = new DbEventListener(DbEventUpdateHandler);
            _slLayerNameToClassId = new SortedList<string, int>();
            _hsLayerWithSelection = new HashSet<string>();
            _hsSelectedPublicIds = new HashSet<int>();

            // Removed again in both Unload and DisposeAndCleanUp. The handler updates the map
            // selection color and the status bar brushes when the options change.
            ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_OnPropertyChanged;
        }

        public ObjectTreeViewModel ObjectTreeViewModel { get; private set; }

        public MapLayerTreeViewModel MapLayerTreeViewModel { get; private set; }

        public SelectableLayerTreeViewModel SelectableLayerTreeViewModel { get; private set; }

        public List<MenuItem> MapContextMenu { get; }

        public string StatusBarText
        {
            // Returns an empty string while every selectable layer is checked and the filter text
            // otherwise; SelectableLayerTreeViewModel_PropertyChanged raises it when
            // AllItemsChecked changes.
            get { return SelectableLayerTreeViewModel.AllItemsChecked ? "" : Zentafen.Translations.Strings.SelectionFilterON; }
        }

        public SolidColorBrush StatusBarColorBrush
        {
            // A new brush is made on every read from the current option color, so raising the
            // property is enough to pick up a changed option.
            get { return new SolidColorBrush(ZentafenOptions.Instance.DbViewColor); }
        }

        public SolidColorBrush StatusBarTextColorBrush
        {
            get
            {
                // Chooses white text on a dark status bar color and black on a light one. Because
                // it reads StatusBarColorBrush, both properties are raised together when the view
                // color option changes.
                return new SolidColorBrush(StatusBarColorBrush.Color.IsDarkColor()
                    ? System.Windows.Media.Colors.White
                    : System.Windows.Media.Colors.Black);
            }
        }

        public string HiddenLayersText
        {
            get
            {
                return MapLayerTreeViewModel.AllItemsChecked
                    ? Zentafen.Translations.Strings.AllLayersVisible
                    : Zentafen.Translations.Strings.SomeLayersAreHidden;
            }
        }

        public string CoordinateSystemText
        {
            get
            {
                // Shows the NotSet text until a map control with a spatial reference is present;
                // SetMapControl and SignalCoordinateSystemUpdated raise it.
                return Zentafen.Translations.Strings.CoordinateSystem_colon + " " + (
                    _mapControl?.SpatialReference != null
                        ? _mapControl.SpatialReference.Name
                        : Zentafen.Translations.Strings.NotSet);
            }
        }

        public bool SupportAddTo { get { return true; } }

        public string CoordinateX { get; private set; }

        public string CoordinateY { get; private set; }

        public override bool SupportPrint
        {
            get { return false; }
        }

        public IDbSession DbSession
        {
            get { return _dbSession; }
        }

        /// <summary>
        /// The three trees get the session first, so if no GisDb is found they already hold it when
        /// the ApplicationException is thrown. The GisDb must be set before a parked map control is
        /// replayed, because SetMapControl reads its Srid and class geometries.
        /// </summary>
        public void SetDbSession(SessionBase dbSession)
        {
            _dbSession = dbSession;
            ObjectTreeViewModel.SetDbSession(dbSession);
            MapLayerTreeViewModel.SetDbSession(dbSession);
            SelectableLayerTreeViewModel.SetDbSession(dbSession);

            string connectionString = dbSession.IdfFile.BuildConnectionString(null, null, null);
            _gisDb = GisDb.GetGisDbForConnectionString(connectionString);
            if (_gisDb == null)
            {
                throw new ApplicationException("Failed to get a GisDb, GisDb.GetGisDbForConnectionString() returned null!");
            }

            // Runs before any layer is built, with both the session and the GisDb already set.
            MapUtils.SaveMissingRasterfilesToTempDirectory(_dbSession, _gisDb);

            if (_mapControlFromEarlyLoad != null)
            {
                SetMapControl(_mapControlFromEarlyLoad);
            }
        }

        public SessionBase GetDbSession()
        {
            // The as cast yields null when the stored session is not a SessionBase.
            return _dbSession as SessionBase;
        }

        /// <summary>
        /// Returns early when there is no map. Otherwise the map window is locked before all layers
        /// are removed, and it is left locked afterwards.
        /// </summary>
        public void Close()
        {
            if (MapControl?.Map == null)
            {
                return;
            }

            MapControl?.Map?.LockWindow(tkLockMode.lmLock);
            MapControl?.Map?.RemoveAllLayers();
        }

        public void AddToSelectionAction(int objectPublicId)
        {
            ObjectTreeViewModel.AddToSelectionAction(objectPublicId);
        }

        /// <summary>
        /// A null list is ignored; an empty list is still passed to the object tree.
        /// </summary>
        public void AddToSelectionAction(List<int> objectPublicIds)
        {
            if (objectPublicIds != null)
            {
                ObjectTreeViewModel?.AddToSelectionAction(objectPublicIds);
            }
        }

        /// <summary>
        /// Detaches the option and tree handlers, unloads both layer trees and disposes the map
        /// once. The IsDisposed check lets Unload run after the map was already disposed elsewhere.
        /// </summary>
        public void Unload()
        {
            ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_OnPropertyChanged;

            if (MapLayerTreeViewModel != null)
            {
                MapLayerTreeViewModel.PropertyChanged -= MapLayerTreeViewModel_PropertyChanged;
                MapLayerTreeViewModel.Unload();
            }

            if (SelectableLayerTreeViewModel != null)
            {
                SelectableLayerTreeViewModel.PropertyChanged -= SelectableLayerTreeViewModel_PropertyChanged;
                SelectableLayerTreeViewModel.Unload();
            }

            _gisDb = null;

            if (_mapControl?.Map != null && !_mapControl.Map.IsDisposed)
            {
                _mapControl.Map.Dispose();
            }
        }

        public MapWinGIS.Extents GetFullExtent()
        {
            return MapLayerTreeViewModel.GetDatabaseLayersExtent();
        }

        /// <summary>
        /// Sends the public ids selected in the map to the object tree's selection folder. Errors
        /// are only logged, so a failing menu action leaves the selection unchanged.
        /// </summary>
        private void AddToSelectionFolderAction(object param)
        {
            try
            {
                List<int> selectedFeatures = GetSelectedFeatures();
                if (selectedFeatures != null && selectedFeatures.Count > 0)
                {
                    // make list values unique
                    selectedFeatures = selectedFeatures.Distinct().ToList();
                    AddToSelectionAction(selectedFeatures);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        private void ClearSelectedFeaturesAction(object param)
        {
            ClearSelectedFeatures();
        }

        /// <summary>
        /// With exactly one selected feature the object is looked up by public id and opened
        /// through the browse command; with any other count the identify tool is run over all
        /// selected features. If the one feature yields no id, the action stops quietly.
        /// </summary>
        private void BrowseAction(object param)
        {
            try
            {
                if (_mapControl.FeatureSelectionCount() == 1)
                {
                    List<int> selectedFeatures = GetSelectedFeatures();
                    if (selectedFeatures == null || selectedFeatures.Count == 0) return;

                    IObject foundObject = _dbSession.DbFacade.GetObjectByPublicId(selectedFeatures[0]);
                    if (foundObject != null)
                    {
                        ObjectTreeViewModel.BrowseObjectCommand.Execute(foundObject);
                    }
                }
                else
                {
                    MapLayerTreeViewModel.IdentifySelectedFeatures(MapToolsContainer.IntrasisIdentifyToolInstance);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Every selected public id is looked up and the results are passed on in one list; a
        /// lookup that returns null is still added to that list.
        /// </summary>
        private void AddToEditViewAction(object param)
        {
            try
            {
                List<int> selectedFeatures = GetSelectedFeatures();
                if (selectedFeatures == null || selectedFeatures.Count == 0) return;

                List<IObject> objects = new List<IObject>();
                foreach (var selectedFeature in selectedFeatures)
                {
                    IObject foundObject = _dbSession.DbFacade.GetObjectByPublicId(selectedFeature);
                    objects.Add(foundObject);
                }
                AddToEditView(objects);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        internal void ShowSelectionNodeObjects()
        {
            if (ObjectTreeViewModel != null)
            {
                ObjectTreeViewModel.ShowSelectionNodeObjects();
            }
        }

        /// <summary>
        /// Chooses the dialog owner and the target GIS view. A wizard passed as the parameter
        /// becomes the owner and overrides parentVm; with no wizard and no parentVm the view itself
        /// owns the dialog. If the wizard already has an active GIS view, the content goes straight
        /// there and no dialog is shown.
        /// </summary>
        public void AddToGisView(object parameter, GisViewContentType contentType, BaseViewModel parentVm = null)
        {
            BaseViewModel parent = parentVm;
            bool foundGisView = false;
            ChildRelationsWizardViewModel wizVm = parameter as ChildRelationsWizardViewModel;
            SummationWizardViewModel sumVm = parameter as SummationWizardViewModel;

            if (wizVm != null)
            {
                parent = wizVm;
                if (wizVm.ActiveGisView != null)
                {
                    foundGisView = true;
                }
            }
            else if (sumVm != null)
            {
                parent = sumVm;
                if (sumVm.ActiveGisView != null)
                {
                    foundGisView = true;
                }
            }
            else if (parentVm == null)
            {
                parent = this;
            }

            if (foundGisView)
            {
                if (wizVm != null)
                {
                    wizVm.ActiveGisView.Add(parameter, contentType);
                }
                else
                {
                    sumVm.ActiveGisView.Add(parameter, contentType);
                }
                return;
            }

            var model = new AddToGISViewDialogViewModel(_projectWindowViewModel.Project.GISViewContents.ToList());
            var result = DialogService.Instance.ShowDialog<AddToGISViewDialog>(parent, model);
            // A null or false dialog result, or no chosen entry, adds nothing.
            if (result.HasValue && result.Value)
            {
                if (model.SelectedGisView != null)
                {
                    GISViewViewModel targetVm;
                    // An entry without content stands for a new GIS view; this relies on
                    // CreateNewGisView appending its view model, so Last() returns it.
                    if (model.SelectedGisView.GISViewContent == null)
                    {
                        _projectWindowViewModel.CreateNewGisView(parameter);
                        targetVm = _projectWindowViewModel.GisViewViewModels.Last();
                    }
                    else
                    {
                        GisViewContent gvc = model.SelectedGisView.GISViewContent;
                        // An already open view for the chosen content is reused, and only if none
                        // is open is the content opened as a new view.
                        targetVm = _projectWindowViewModel.GisViewViewModels.FirstOrDefault(gvVm => gvVm.GisViewContent == gvc);
                        if (targetVm == null)
                        {
                            targetVm = _projectWindowViewModel.OpenGisView(gvc);
                        }
                    }
                    targetVm.Add(parameter, contentType);
                    // Only the summation wizard remembers the chosen view, so its next call skips
                    // the dialog; the child relations wizard is not updated here.
                    if (sumVm != null)
                    {
                        sumVm.ActiveGisView = targetVm;
                    }
                }
            }
        }

        public void AddToNewGraphView(int publicId)
        {
            _projectWindowViewModel.AddToNewGraphView(publicId);
        }

        public void AddToEditView(object parameter)
        {
            _editViewCommand.Execute(parameter);
        }

        /// <summary>
        /// These three members only forward background layer changes to the layer trees; this class
        /// keeps no background layer state of its own.
        /// </summary>
        internal void AddBackgroundLayer(IBackgroundLayer bgLayer, ILayer layer, int? index, GeometryType geomType)
        {
            SelectableLayerTreeViewModel.AddBackgroundLayer(bgLayer, layer, index, null, geomType);
        }

        internal void RemoveBackgroundLayer(ILayer layer)
        {
            SelectableLayerTreeViewModel.LayerRemoved(layer);
        }

        internal void AddNewBackgroundLayer(BackgroundLayer bgLayer)
        {
            MapLayerTreeViewModel.AddNewBackgroundLayer(bgLayer);
        }

        public WpfMapControl MapControl
        {
            get { return _mapControl; }
        }

        /// <summary>
        /// Runs its full setup only on the first call with a session present while MapEngine.UseMap
        /// is true. A later call only replaces _mapControl, without re-attaching events or
        /// rebuilding layers.
        /// </summary>
        internal void SetMapControl(WpfMapControl mapControl)
        {
            if (_dbSession is null)
            {
                _mapControlFromEarlyLoad = mapControl;
                return;
            }

            _mapControlFromEarlyLoad = null;

            bool bFirtsSet = _mapControl == null;
            _mapControl = mapControl;

            if (bFirtsSet && MapEngine.UseMap)
            {
                _mapControl.Map.Name = $"DatabaseView#{_mapControl.Id}";

                MapToolsContainer.SetMapControl(_mapControl, _dbSession);
                // The spatial reference comes from the GisDb Srid; if no reference is found, map
                // units fall back to meters.
                var sr = MapUtils.GetSpatialReference(_gisDb.Srid);
                // The window stays locked while every layer is built, so the map is not redrawn
                // per layer; it is unlocked again near the end of this method.
                _mapControl.Map.LockWindow(tkLockMode.lmLock);
                _mapControl.SpatialReference = sr;
                _mapControl.Map.MapUnits = sr?.GetMapUnit() ?? tkUnitsOfMeasure.umMeters;
                OnPropertyChanged(CoordinateSystemTextProperty);

                _mapControl.OnMouseMove += _mapControl_OnMouseMove;
                _mapControl.OnMouseDown += _mapControl_OnMouseDown;
                // With MapWinGIS, mouse-down events are raised only while SendMouseDown is true,
                // and the context menu handler depends on them.
                _mapControl.Map.SendMouseDown = true;
                _mapControl.OnExtentUpdated += _mapControl_OnExtentUpdated;
                _mapControl.OnSelectionChanged += _mapControl_OnSelectionChanged;
                // These two lookups are created only here, so SelectInMapByPublicId, UnselectInMap
                // and UpdateLayers need a completed first SetMapControl.
                _slLyrToPublicIds = new SortedList<string, HashSet<int>>();
                _slClassGeomLayers = new SortedList<int, SortedList<GeometryType, ILayer>>();
                MapLayerTreeViewModel.SetMapControl(_mapControl);
                // Class nodes sit two levels below each ObjectsNode child of the first tree root:
                // root, info group, group, then class node, and the query flattens the last two
                // levels into class definitions.
                foreach (ObjectTreeItemViewModel infoGrpItem in ObjectTreeViewModel.ObjectTreeItems.First().Children)
                {
                    if (infoGrpItem.NodeType == TreeItemNodeType.ObjectsNode)
                    {
                        foreach (var clsDef in from grpItem in infoGrpItem.Children from clsNode in grpItem.Children select clsNode.GetSourceClass())
                        {
                            // One feature layer is made per geometry type listed for the class.
                            // For class 12 with GeometryType.Symbol the layer's key becomes
                            // "12|Symbol", because the enum is written by name into the
                            // interpolated string.
                            if (_gisDb.ClassGeometries.TryGetValue(clsDef.MetaId, out List<GeometryType> geomTypes))
                            {
                                _slClassGeomLayers.Add(clsDef.MetaId, new SortedList<GeometryType, ILayer>());
                                foreach (GeometryType geomType in geomTypes)
                                {
                                    var lyr = MapLayerTreeViewModel.CreateLayerFromClassDef(_gisDb, clsDef, geomType);
                                    // A layer that cannot be created is logged and skipped; the
                                    // class keeps any other geometry layers it got.
                                    if (lyr == null)
                                    {
                                        Kernel32.DebugLog($"Failed to create FeatureLayer for Class: #{clsDef.MetaId} \"{clsDef.Name}\"");
                                        continue;
                                    }
                                    MapLayerTreeViewModel.AddClassDefLayerNode(clsDef, lyr);
                                    SelectableLayerTreeViewModel.AddClassDefLayer(clsDef, lyr);

                                    _slLayerNameToClassId.Add(lyr.Name, clsDef.MetaId);

                                    // Only layers with a public id field are entered in
                                    // _slClassGeomLayers and _slLyrToPublicIds. A layer without it
                                    // is still shown and named in _slLayerNameToClassId, but
                                    // selection by public id cannot reach it.
                                    int piIdIx = lyr.FindField(TableFieldKeys.PublicId);
                                    if (piIdIx != -1)
                                    {
                                        try
                                        {
                                            // If reading the ids throws, neither lookup gets this
                                            // layer; the exception is logged and the loop goes on
                                            // with the next geometry type.
                                            HashSet<int> hsLyrPublicIds = MapUtils.ReadPublicIdsFromLayer(piIdIx, lyr);
                                            _slClassGeomLayers[clsDef.MetaId].Add(geomType, lyr);
                                            _slLyrToPublicIds.Add($"{clsDef.MetaId}|{geomType}", hsLyrPublicIds);
                                        }
                                        catch (Exception ex)
                                        {
                                            Kernel32.DebugLog(ex.ToString());
                                        }
                                    }
                                }
                            }
                            // An empty inner list is removed, so a class id present in
                            // _slClassGeomLayers always has at least one selectable layer;
                            // SelectInMapByPublicId relies on that for its early return.
                            if (_slClassGeomLayers.ContainsKey(clsDef.MetaId) && _slClassGeomLayers[clsDef.MetaId].Count == 0) _slClassGeomLayers.Remove(clsDef.MetaId);

                            // Raster classes get their own layer list in the trees but no entry in
                            // the selection lookups, so they cannot be selected by public id.
                            if (_gisDb.RasterClasses.Contains(clsDef.MetaId))
                            {
                                var lyrList = MapLayerTreeViewModel.CreateRasterLayerFromClassDef(_gisDb, clsDef);
                                if (lyrList != null)
                                {
                                    MapLayerTreeViewModel.AddClassDefLayerNode(clsDef, lyrList);
                                    SelectableLayerTreeViewModel.AddClassDefLayer(clsDef, lyrList);
                                }
                            }
                        }
                    }
                }

                // Background layers are read from Gisdata/MapBackground.xml under the site path.
                // After loading, their order is applied, and the file is saved back only when
                // loading flagged at least one layer as Updated.
                string mapBgPath = System.IO.Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata", "MapBackground.xml");
                if (File.Exists(mapBgPath))
                {
                    MapBackground mapBackground = MapBackground.Load(mapBgPath);
                    if (mapBackground != null && mapBackground.IsValid)
                    {
                        foreach (var bgLayer in mapBackground.Layers)
                        {
                            MapLayerTreeViewModel.LoadBackgroundLayer(bgLayer, null, null, true);
                        }
                        MapLayerTreeViewModel.UpdateBackgroundLayerOrder();
                        if (mapBackground.Layers.Any(bgl => bgl.Updated))
                        {
                            mapBackground.Save();
                        }
                    }
                }

                // Zoom-in becomes the default tool, then the window is unlocked and the configured
                // selection color applied before the first redraw.
                MapToolsContainer.ZoomInTool();
                _mapControl.Map.LockWindow(tkLockMode.lmUnlock);
                MapUtils.SetSelectionColor(_mapControl, ZentafenOptions.Instance.SelectionColor, false);
                _mapControl.Refresh();
                _mapControl.Map.Redraw();

                MapToolsContainer.Refresh();
                OnPropertyChanged(MapStateProperty);
                MapToolsContainer.IgnoreExtentChange = false;
                // The start extent is taken from the first layer with non-empty extents; if every
                // layer is empty, the map keeps its current extent.
                MapWinGIS.Extents extent = _mapControl.Layers.FirstOrDefault(lyr => !lyr.Extents.IsEmpty())?.Extents;
                if (extent != null)
                {
                    _mapControl.Extents = extent;
                }
                _mapControl.Refresh();
            }
        }

        /// <summary>
        /// Unlike the internal overload, this one does not set IgnoreSelectionChangesInMap, so map
        /// selection events raised by these calls are processed. When clearExistingSelections is
        /// false, the ids are merged into the cached selection.
        /// </summary>
        public void SelectInMapByPublicId(HashSet<int> hsPublicIds, bool clearExistingSelections = true)
        {
            try
            {
                if (clearExistingSelections)
                {
                    MapUtils.ClearSelectedFeatures(_mapControl, false);
                    _hsSelectedPublicIds.Clear();
                }

                foreach (int pId in hsPublicIds.Where(pId => !_hsSelectedPublicIds.Contains(pId)))
                {
                    _hsSelectedPublicIds.Add(pId);
                }

                // Only layers whose cached ids contain a requested id are touched. With request
                // {5} and cache {"12|Symbol": {5, 6}, "13|Symbol": {7}}, only the class 12 Symbol
                // layer is selected.
                foreach (KeyValuePair<string, HashSet<int>> ltp in _slLyrToPublicIds.Where(ltp => ltp.Value.Any(hsPublicIds.Contains)))
                {
                    //  layer key has format:  classId + "|" + geomType
                    string[] arrLayer = ltp.Key.Split('|');
                    // The key is split back into class id and geometry type name; a key that does
                    // not parse, or has no matching layer, is skipped.
                    if (int.TryParse(arrLayer[0], out int classId) &&
                        Enum.TryParse<GeometryType>(arrLayer[1], out GeometryType geomType) &&
                        _slClassGeomLayers.ContainsKey(classId) && _slClassGeomLayers[classId].ContainsKey(geomType))
                    {
                        ILayer selLayer = _slClassGeomLayers[classId][geomType];
                        MapUtils.SelectByPublicId(_dbSession, new List<ILayer>() { selLayer }, hsPublicIds, clearExistingSelections);
                    }
                }
                _mapControl?.Refresh();
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Set while the map selection is changed from code, so that <see cref="SelectionChanged"/> ignores the change.
        /// </summary>
        public bool IgnoreSelectionChangesInMap { get; set; }

        /// <summary>
        /// A null set clears the whole map selection. With a class id only that class's layers are
        /// handled, and an empty set clears just them. Without a class id every layer holding a
        /// requested id is selected, and clearSelectionFirst is not used on that path.
        /// </summary>
        internal void SelectInMapByPublicId(HashSet<int> hsPublicIds, int? layerClassId, bool clearSelectionFirst)
        {
            try
            {
                // While true, SelectionChanged returns at once, so selections made here are not
                // read back and raised again; the flag is reset at the end even after an
                // exception.
                IgnoreSelectionChangesInMap = true;
                if (hsPublicIds == null)
                {
                    MapUtils.ClearSelectedFeatures(_mapControl, false);
                }
                else
                {
                    if (layerClassId.HasValue)
                    {
                        // Returns early for a class with no geometry layers; the flag is reset
                        // before that return, since the reset after the try/catch is not reached.
                        if (!_slClassGeomLayers.ContainsKey(layerClassId.Value)) { IgnoreSelectionChangesInMap = false; return; }

                        foreach (KeyValuePair<GeometryType, ILayer> geomLyr in _slClassGeomLayers[layerClassId.Value])
                        {
                            string layerKey = $"{layerClassId.Value}|{geomLyr.Key}";
                            // An empty set deselects every shape of this class's layers and drops
                            // the layer from _hsLayerWithSelection.
                            if (hsPublicIds.Count == 0)
                            {
                                (geomLyr.Value as IFeatureLayer)?.Shapefile?.SelectNone();
                                _hsLayerWithSelection.Remove(layerKey);
                            }
                            else
                            if (_slLyrToPublicIds.ContainsKey(layerKey))
                            {
                                MapUtils.SelectByPublicId(_dbSession, new List<ILayer>() { geomLyr.Value }, hsPublicIds, clearSelectionFirst);
                                _hsLayerWithSelection.Add(layerKey);
                            }
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<string, HashSet<int>> ltp in _slLyrToPublicIds.Where(ltp => ltp.Value.Any(hsPublicIds.Contains)))
                        {
                            //  layer key has format:  classId + "|" + geomType
                            string[] arrLayer = ltp.Key.Split('|');
                            if (int.TryParse(arrLayer[0], out int classId) &&
                                Enum.TryParse<GeometryType>(arrLayer[1], out GeometryType geomType) &&
                                _slClassGeomLayers.ContainsKey(classId) && _slClassGeomLayers[classId].ContainsKey(geomType))
                            {
                                ILayer selLayer = _slClassGeomLayers[classId][geomType];
                                MapUtils.SelectByPublicId(_dbSession, new List<ILayer>() { selLayer }, hsPublicIds, false);
                            }
                        }
                    }
                }
                // The caller's set instance itself becomes the cached selection, or a new empty
                // set when null was given.
                _hsSelectedPublicIds = hsPublicIds ?? new HashSet<int>();

                _mapControl.Refresh();
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            IgnoreSelectionChangesInMap = false;
        }

        /// <summary>
        /// Forwards the geo object ids to the map control with the flag set to true, then refreshes
        /// the map.
        /// </summary>
        public void SelectInMapByGeoObjectId(HashSet<int> hsGeoObjectIds)
        {
            _mapControl.SelectByGeoObjectId(hsGeoObjectIds, true);
            _mapControl.Refresh();
        }

        /// <summary>
        /// With mapShouldSignalChange false, the map's own selection events are ignored while
        /// deselecting. The map refreshes only when the selected count changed; unselecting ids
        /// with 4 shapes selected before and after causes no refresh.
        /// </summary>
        internal void UnselectInMap(HashSet<int> hsPublicIds, bool mapShouldSignalChange = true)
        {
            try
            {
                IgnoreSelectionChangesInMap = !mapShouldSignalChange;
                long prevCount = _mapControl.FeatureSelectionCount();

                foreach (KeyValuePair<string, HashSet<int>> ltp in _slLyrToPublicIds.Where(ltp => ltp.Value.Any(hsPublicIds.Contains)))
                {
                    //  layer key has format:  classId + "|" + geomType
                    string[] arrLayer = ltp.Key.Split('|');
                    if (int.TryParse(arrLayer[0], out int classId) &&
                        Enum.TryParse<GeometryType>(arrLayer[1], out GeometryType geomType) &&
                        _slClassGeomLayers.ContainsKey(classId) && _slClassGeomLayers[classId].ContainsKey(geomType))
                    {
                        ILayer selLayer = _slClassGeomLayers[classId][geomType];
                        MapUtils.UnselectByPublicId(_dbSession, new List<ILayer>() { selLayer }, hsPublicIds);
                    }
                }

                if (prevCount != _mapControl.FeatureSelectionCount())
                {
                    _mapControl.Refresh();
                    CommandManager.InvalidateRequerySuggested();
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            IgnoreSelectionChangesInMap = false;
        }

        internal void SelectFromCurrentSelectionInMap(HashSet<int> hsPublicIds)
        {
            _mapControl.SelectFromCurrentSelectionByPublicId(hsPublicIds);
        }

        /// <summary>
        /// A geo object can flash both parts: its vector geometry, and its raster as a polygon made
        /// from the raster header's envelope.
        /// </summary>
        public void FlashGeoObjectInMap(IGeoObject geoObject)
        {
            if (geoObject == null)
            {
                return;
            }

            if (geoObject.Geometry != null)
            {
                _mapControl.FlashInMap(new List<NetTopologySuite.Geometries.Geometry>() { geoObject.Geometry }, 2);
            }

            if (geoObject.Raster != null)
            {
                Polygon pl = geoObject.Raster.Header.MakeEnvelope().ToPolygon();
                _mapControl.FlashInMap(new List<NetTopologySuite.Geometries.Geometry>() { pl }, 2);
            }
        }

        public void FlashObjectInMap(IList<IObject> objects)
        {
            _mapControl.FlashObjectInMap(objects);
        }

        /// <summary>
        /// The values are used as public ids by the menu actions above, which look objects up with
        /// GetObjectByPublicId.
        /// </summary>
        internal List<int> GetSelectedFeatures()
        {
            return _mapControl.Map.GetSelectedFeatures();
        }

        internal List<ILayer> GetLayersForClassId(int classId)
        {
            return MapLayerTreeViewModel.GetLayersForClassId(classId);
        }

        /// <summary>
        /// A null set reloads every class, while an empty set returns at once. Existing feature
        /// layers of the chosen classes are reloaded, re-symbolized and re-cached; then layers are
        /// created for geometry types and raster classes not already shown. The map window stays
        /// locked throughout and is unlocked in finally.
        /// </summary>
        internal void UpdateLayers(HashSet<int> hsClassIds)
        {
            bool needMapRefresh = false;
            try
            {
                if (_dbSession?.DbFacade == null) return;
                if (hsClassIds != null && hsClassIds.Count <= 0) return;

                _mapControl.Map.LockWindow(tkLockMode.lmLock);

                Kernel32.DebugLog("UpdateLayers({0}), Thread: {1}",
                    hsClassIds == null ? "<null>" : hsClassIds.Count.ToString(),
                    $"ThreadId: {Kernel32.GetCurrentThreadId()}");

                // The state from before and after the Reset calls is held separately so each
                // existing layer can be compared against both.
                SortedList<int, List<GeometryType>> oldClassGeometries = _gisDb.ClassGeometries.Clone();
                HashSet<int> oldClassRasters = _gisDb.RasterClasses.Clone();

                SortedList<int, List<GeometryType>> newClassGeometries = _gisDb.ResetClassGeometries().Clone();
                HashSet<int> newClassRasters = _gisDb.ResetClassRasters().Clone();
                _gisDb.ResetClassSymbolIds();

                foreach (IFeatureLayer fil in _mapControl.GetAllLayers(false).Where(lyr => lyr.LayerType == LayerType.FeatureLayer).ToList().OfType<IFeatureLayer>())
                {
                    GeometryType geomType = fil.GeometryType;
                    if (fil.LayerDef == null) continue;
                    if (hsClassIds != null && !hsClassIds.Contains(fil.LayerDef.ClassId)) continue;

                    // Both flags are true only when the class had geometry before and still has it
                    // after the reset.
                    bool wasPreviousLayer = oldClassGeometries.ContainsKey(fil.LayerDef.ClassId);
                    bool isStillGeometryClass = newClassGeometries.ContainsKey(fil.LayerDef.ClassId);

                    if (wasPreviousLayer && isStillGeometryClass)
                    {
                        //! Removing layer geom type since it is now obsolete
                        newClassGeometries[fil.LayerDef.ClassId].Remove(geomType);
                        oldClassGeometries[fil.LayerDef.ClassId].Remove(geomType);

                        if (newClassGeometries[fil.LayerDef.ClassId].Count == 0 && oldClassGeometries[fil.LayerDef.ClassId].Count == 0 &&
                            hsClassIds != null && 
                            (newClassRasters == null || !newClassRasters.Contains(fil.LayerDef.ClassId)) &&
                            (oldClassRasters == null || !oldClassRasters.Contains(fil.LayerDef.ClassId)))
                        {
                            hsClassIds.Remove(fil.LayerDef.ClassId);
                        }
                    }

                    // Every existing layer of a chosen class is reloaded, even one whose class no
                    // longer has geometry.
                    fil.ReloadFromSource();
                    needMapRefresh = true;

                    if (fil.LayerDef?.ClassId > 0)
                    {
                        //The code below fixed issue where we would loose symbols, this is if we delete a class then add a new
                        //with the same name. but since we reset the class symbols the layer doesn't get the correct symbol.
                        HashSet<int> hsSymbolIds = _gisDb.GetSymbolsForClasses(_gisDb.GeometryClasses[fil.GeometryType], fil.GeometryType);
                        var clsDef = _dbSession.DbFacade.Get<IClassDef>(fil.LayerDef.ClassId);
                        UniqueValueSymbol uniqueValSymbol = SymbolsUtils.MakeUniqueValueSymbol(new() { clsDef }, hsSymbolIds, fil.GeometryType);
                        fil.Symbol = uniqueValSymbol;
                    }

                    // The cached ids for the layer are replaced or added under "classId|geomType",
                    // so later selection by public id sees the reloaded contents.
                    int piIdIx = fil.FindField(TableFieldKeys.PublicId);
                    if (piIdIx != -1)
                    {
                        HashSet<int> hsLyrPublicIds = MapUtils.ReadPublicIdsFromLayer(piIdIx, fil);
                        string layerClassGeomType = $"{fil.LayerDef.ClassId}|{geomType}";
                        if (_slLyrToPublicIds.ContainsKey(layerClassGeomType))
                        {
                            _slLyrToPublicIds[layerClassGeomType] = hsLyrPublicIds;
                        }
                        else
                        {
                            _slLyrToPublicIds.Add(layerClassGeomType, hsLyrPublicIds);
                        }
                    }
                }

                // For a given set, only the chosen classes get new layers, one for each geometry
                // type left after the removal step above.
                if (hsClassIds != null)
                {
                    foreach (int classId in hsClassIds)
                    {
                        if (newClassGeometries.ContainsKey(classId))
                        {
                            if (0 < newClassGeometries[classId].Count)
                            {
                                // One or more geometry layers in source database
                                foreach (GeometryType geomType in newClassGeometries[classId])
                                {
                                    IClassDef clsDef = _dbSession.DbFacade.Get<IClassDef>(classId);
                                    IFeatureLayer lyr = MapLayerTreeViewModel.CreateLayerFromClassDef(_gisDb, clsDef, geomType);
                                    if (lyr != null)
                                    {
                                        MapLayerTreeViewModel.AddClassDefLayerNode(clsDef, lyr);
                                        SelectableLayerTreeViewModel.AddClassDefLayer(clsDef, lyr);
                                        needMapRefresh = true;

                                        int piIdIx = lyr.FindField(TableFieldKeys.PublicId);
                                        if (piIdIx != -1)
                                        {
                                            HashSet<int> hsLyrPublicIds = MapUtils.ReadPublicIdsFromLayer(piIdIx, lyr);
                                            if (!_slClassGeomLayers.ContainsKey(clsDef.MetaId)) _slClassGeomLayers.Add(clsDef.MetaId, new SortedList<GeometryType, ILayer>());
                                            if (!_slClassGeomLayers[clsDef.MetaId].ContainsKey(geomType)) 
                                                _slClassGeomLayers[clsDef.MetaId].Add(geomType, lyr);
                                            else 
                                                _slClassGeomLayers[clsDef.MetaId][geomType] = lyr;
                                            if (!_slLayerNameToClassId.ContainsKey(lyr.Name)) 
                                                _slLayerNameToClassId.Add(lyr.Name, clsDef.MetaId);
                                            // Annotation and Annotation_M layers are cached under
                                            // the Symbol and Symbol_M key names: an Annotation
                                            // layer of class 7 is stored as "7|Symbol" in
                                            // _slLyrToPublicIds, while _slClassGeomLayers keeps it
                                            // under Annotation.
                                            GeometryType lyrExtKey = geomType;
                                            if (lyrExtKey == GeometryType.Annotation) lyrExtKey = GeometryType.Symbol;
                                            if (lyrExtKey == GeometryType.Annotation_M) lyrExtKey = GeometryType.Symbol_M;
                                            string geomTypeStr = $"{classId}|{lyrExtKey}";
                                            if (_slLyrToPublicIds.ContainsKey(geomTypeStr)) _slLyrToPublicIds[$"{classId}|{lyrExtKey}"] = hsLyrPublicIds;
                                            else _slLyrToPublicIds.Add(geomTypeStr, hsLyrPublicIds);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Raster layers are created for every chosen class listed as a raster class
                    // after the reset.
                    foreach (int classId in hsClassIds.Where(classId => newClassRasters != null && newClassRasters.Contains(classId)))
                    {
                        IClassDef clsDef = _dbSession.DbFacade.Get<IClassDef>(classId);
                        ILayer rasterLyr = MapLayerTreeViewModel.CreateRasterLayerFromClassDef(_gisDb, clsDef);
                        if (rasterLyr != null)
                        {
                            MapLayerTreeViewModel.AddClassDefLayerNode(clsDef, rasterLyr);
                            SelectableLayerTreeViewModel.AddClassDefLayer(clsDef, rasterLyr);
                        }
                    }
                }
                else
                {
                    // With no set given, layers are created for all remaining geometry types of
                    // every class, with the same lookup updates as above.
                    foreach (KeyValuePair<int, List<GeometryType>> geometries in newClassGeometries)
                    {
                        foreach (GeometryType geomType in geometries.Value)
                        {
                            IClassDef clsDef = _dbSession.DbFacade.Get<IClassDef>(geometries.Key);
                            IFeatureLayer lyr = MapLayerTreeViewModel.CreateLayerFromClassDef(_gisDb, clsDef, geomType);
                            if (lyr != null)
                            {
                                MapLayerTreeViewModel.AddClassDefLayerNode(clsDef, lyr);
                                SelectableLayerTreeViewModel.AddClassDefLayer(clsDef, lyr);
                                needMapRefresh = true;

                                int piIdIx = lyr.FindField(TableFieldKeys.PublicId);
                                if (piIdIx != -1)
                                {
                                    HashSet<int> hsLyrPublicIds = MapUtils.ReadPublicIdsFromLayer(piIdIx, lyr);
                                    if (!_slClassGeomLayers.ContainsKey(clsDef.MetaId)) _slClassGeomLayers.Add(clsDef.MetaId, new SortedList<GeometryType, ILayer>());
                                    if (!_slClassGeomLayers[clsDef.MetaId].ContainsKey(geomType))
                                        _slClassGeomLayers[clsDef.MetaId].Add(geomType, lyr);
                                    else
                                        _slClassGeomLayers[clsDef.MetaId][geomType] = lyr;
                                    if (!_slLayerNameToClassId.ContainsKey(lyr.Name)) 
                                        _slLayerNameToClassId.Add(lyr.Name, clsDef.MetaId);
                                    GeometryType lyrExtKey = geomType;
                                    if (lyrExtKey == GeometryType.Annotation) lyrExtKey = GeometryType.Symbol;
                                    if (lyrExtKey == GeometryType.Annotation_M) lyrExtKey = GeometryType.Symbol_M;
                                    string geomTypeStr = $"{clsDef.MetaId}|{lyrExtKey}";
                                    if (_slLyrToPublicIds.ContainsKey(geomTypeStr)) _slLyrToPublicIds[geomTypeStr] = hsLyrPublicIds;
                                    else _slLyrToPublicIds.Add(geomTypeStr, hsLyrPublicIds);
                                }
                            }
                        }
                    }

                    foreach (int classId in newClassRasters)
                    {
                        IClassDef clsDef = _dbSession.DbFacade.Get<IClassDef>(classId);
                        ILayer rasterLyr = MapLayerTreeViewModel.CreateRasterLayerFromClassDef(_gisDb, clsDef);
                        if (rasterLyr != null)
                        {
                            MapLayerTreeViewModel.AddClassDefLayerNode(clsDef, rasterLyr);
                            SelectableLayerTreeViewModel.AddClassDefLayer(clsDef, rasterLyr);
                        }
                    }

                    // Rasters in the Temp folder whose id is no longer in the database are
                    // deleted; the files are found by matching the folder's list against the
                    // database list.
                    List<RasterId> dbList = _dbSession.DbFacade.ListGeoObjectIdsWithRaster();
                    string tempDataPath = Path.Combine(_dbSession.IdfFile.SitePath, "Temp");
                    List<RasterId> tempList = GeoTiff.ListExistingGeoObjectIdRasters(tempDataPath);
                    foreach (RasterId dbId in dbList)
                    {
                        tempList.Remove(dbId);
                    }
                    foreach (RasterId oldRasterId in tempList)
                    {
                        string filename = GeoTiff.MakeFileName(tempDataPath, oldRasterId.PublicId, oldRasterId.GeoObjectId);
                        if (File.Exists(filename))
                        {
                            try
                            {
                                // A file that cannot be deleted because of an IOException is left
                                // in place and the cleanup goes on with the next one.
                                File.Delete(filename);
                            }
                            catch (System.IO.IOException)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog($"UpdateLayers() Exception: {ex}");
            }
            finally
            {
                // The lock set at the start is released even after an exception, and the map
                // redraws only when a layer was reloaded or created.
                _mapControl.Map.LockWindow(tkLockMode.lmUnlock);

                if (needMapRefresh)
                {
                    _mapControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Both unit getters throw when no map control is set yet.
        /// </summary>
        public MapWinGIS.tkUnitsOfMeasure GetMapUnit()
        {
            if (_mapControl != null)
            {
                return _mapControl.Map.MapUnits;
            }
            throw new ApplicationException("MapControl not set!");
        }

        /// <summary>
        /// Returns the same map units as GetMapUnit.
        /// </summary>
        public MapWinGIS.tkUnitsOfMeasure GetMapHeightUnit()
        {
            if (_mapControl != null)
            {
                return _mapControl.Map.MapUnits;
            }
            throw new ApplicationException("MapControl not set!");
        }

        internal void SignalCoordinateSystemUpdated()
        {
            OnPropertyChanged(CoordinateSystemTextProperty);
        }

        private void _mapControl_OnMouseMove(object sender, MapMouseArgs e)
        {
            // Formatted with two decimals in the current culture, so 6543210.456 shows as
            // "6543210.46".
            CoordinateX = e.MapX.ToString("0.00");
            CoordinateY = e.MapY.ToString("0.00");
            OnPropertyChanged(CoordinateXProperty);
            OnPropertyChanged(CoordinateYProperty);
        }

        private void _mapControl_OnMouseDown(object sender, MapMouseArgs e)
        {
            // Button code 2 opens the context menu, except while a zoom-by-bounds tool is active.
            // A new menu is built on each click and bound to the shared MapContextMenu list.
            if (e.Button == 2 &&
                 MapToolsContainer.CurrentMapTool != MapTool.ZoomInByBounds &&
                 MapToolsContainer.CurrentMapTool != MapTool.ZoomOutByBounds)
            {
                ContextMenu contextMenu = new ContextMenu();
                contextMenu.SetResourceReference(ItemsControl.ItemContainerStyleProperty, "MenuItemStyle");
                contextMenu.ItemsSource = MapContextMenu;
                contextMenu.IsOpen = true;
            }
        }

        private void _mapControl_OnExtentUpdated(object sender, ExtentUpdatedArgs e)
        {
            OnPropertyChanged(MapScaleProperty);
        }

        /// <summary>
        /// Subscribers first receive a Clear with an empty list and then, through SelectionChanged,
        /// the new state. The Clear is raised even while IgnoreSelectionChangesInMap is set,
        /// because that flag is checked only inside SelectionChanged.
        /// </summary>
        private void _mapControl_OnSelectionChanged(object sender, AxMapWinGIS._DMapEvents_SelectionChangedEvent e)
        {
            OnSelectionChanged?.Invoke(new SortedList<int?, HashSet<int>>(), SelectionChange.Clear);
            SelectionChanged();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Reads the selection back from every layer's shapes, since the map event carries no ids.
        /// The ids are grouped by layer name, then by class, and the whole set replaces
        /// _hsSelectedPublicIds.
        /// </summary>
        internal void SelectionChanged()
        {
            try
            {
                if (IgnoreSelectionChangesInMap)
                {
                    return;
                }

                uint before = Kernel32.GetTickCount();
                HashSet<int> hsPublicIds = new HashSet<int>();
                SortedList<string, HashSet<int>> layerNamePublicIds = new SortedList<string, HashSet<int>>();
                foreach (ILayer ilyr in _mapControl.GetAllLayers(true))
                {
                    if (ilyr is IFeatureLayer fLyr)
                    {
                        int piIdIndex = fLyr.FindField(TableFieldKeys.PublicId);
                        // Layers that have neither field name contribute nothing to the selection.
                        if (piIdIndex == -1)
                        {
                            // Legacy field name
                            piIdIndex = fLyr.FindField("IntrasisId");
                        }

                        if (piIdIndex != -1)
                        {
                            string lyrName = fLyr.Name;
                            if (!layerNamePublicIds.ContainsKey(lyrName)) layerNamePublicIds.Add(lyrName, new HashSet<int>());
                            IShapefile shapefile = fLyr.Shapefile;
                            for (int shpIx = 0; shpIx < shapefile.NumShapes; shpIx++)
                            {
                                if (shapefile.get_ShapeSelected(shpIx))
                                {
                                    object piIdObj = shapefile.CellValue[piIdIndex, shpIx];
                                    if (piIdObj != null)
                                    {
                                        if (int.TryParse(piIdObj.ToString(), out var piId) || piId != 0)
                                        {
                                            hsPublicIds.Add(piId);
                                            layerNamePublicIds[lyrName].Add(piId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // GetTickCount is in milliseconds, so dividing by 1000.0 yields seconds for the
                // log.
                double delta = (Kernel32.GetTickCount() - before) / 1000.0;
                Kernel32.DebugLog("To read all {0} selected objects took {1} seconds!", hsPublicIds.Count, delta.ToString("0.00"));

                if (hsPublicIds.Count == 0)
                {
                    OnSelectionChanged?.Invoke(null, SelectionChange.Updated);
                }
                else
                {
                    SortedList<int?, HashSet<int>> clsIdPublicIds = new SortedList<int?, HashSet<int>>();
                    // Layers of one class are merged: layers "A" {1, 2} and "B" {3}, both class
                    // 12, give {12: {1, 2, 3}}. Layers not listed in _slLayerNameToClassId are
                    // left out here but still count in _hsSelectedPublicIds.
                    foreach (KeyValuePair<string, HashSet<int>> lnPubIds in layerNamePublicIds.Where(lnPubIds => _slLayerNameToClassId.ContainsKey(lnPubIds.Key)))
                    {
                        int classId = _slLayerNameToClassId[lnPubIds.Key];
                        if (clsIdPublicIds.ContainsKey(classId))
                        {
                            foreach (int pId in lnPubIds.Value)
                            {
                                clsIdPublicIds[classId].Add(pId);
                            }
                            continue;
                        }
                        clsIdPublicIds.Add(classId, lnPubIds.Value);
                    }
                    OnSelectionChanged?.Invoke(clsIdPublicIds, SelectionChange.PublicIdOnly);
                }
                _hsSelectedPublicIds = hsPublicIds;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in SelectionChanged(): {0}", ex.ToString());
            }
        }

        /// <summary>
        /// With fromMap the live map selection is read; otherwise the cached set from the last
        /// selection change or code selection is returned, or an empty set if there is none.
        /// </summary>
        internal HashSet<int> GetSelectedPublicIds(bool fromMap = false)
        {
            return fromMap
                ? MapUtils.GetSelectedPublicIds(_mapControl)
                : _hsSelectedPublicIds ?? new HashSet<int>();
        }

        internal long GetMapSelectionCount()
        {
            return _mapControl.FeatureSelectionCount();
        }

        /// <summary>
        /// Only changes to AllItemsChecked matter, since they decide the status bar filter text.
        /// </summary>
        private void SelectableLayerTreeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SelectableLayerTreeViewModel.AllItemsCheckedProperty)
            {
                OnPropertyChanged(StatusBarTextProperty);
            }
        }

        private void MapLayerTreeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == MapLayerTreeViewModel.AllItemsCheckedProperty)
            {
                OnPropertyChanged(HiddenLayersTextProperty);
            }
        }

        /// <summary>
        /// A selection color change is applied straight to the map; a view color change raises both
        /// brushes so the text color is recomputed against the new background.
        /// </summary>
        private void IntrasisOptions_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ZentafenOptions.SelectionColorProperty)
            {
                MapUtils.SetSelectionColor(_mapControl, ZentafenOptions.Instance.SelectionColor, false);
            }
            else if (e.PropertyName == ZentafenOptions.DbViewColorProperty)
            {
                OnPropertyChanged(StatusBarColorBrushProperty);
                OnPropertyChanged(StatusBarTextColorBrushProperty);
            }
        }

        /// <summary>
        /// Database events are handled only while the view is active; Deactivate stops them again.
        /// </summary>
        public override void Activate()
        {
            _dbEventListener.Activate();

            if (ObjectTreeViewModel != null)
            {
                ObjectTreeViewModel.Activate();
            }
        }

        public override void Deactivate()
        {
            _dbEventListener.Deactivate();

            if (ObjectTreeViewModel != null)
            {
                ObjectTreeViewModel.Deactivate();
            }
        }

        /// <summary>
        /// Turns queued database events into class ids and passes them to UpdateLayers. Nothing
        /// runs without an open session with a facade, and UpdateLayers is only called when at
        /// least one class id was found.
        /// </summary>
        private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
        {
            if (_dbSession == null || _dbSession.SessionState == SessionState.Closed || _dbSession.DbFacade == null)
            {
                return;
            }

            HashSet<int> hsGeometryClassIds = new HashSet<int>();

            DbaSession dbaSession = DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);

            int clsGeoObjectMetaId = _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId);

            foreach (var deletedObject in _dbEventListener.GetDeletedObjectsFromQueue())
            {
                // Deleted objects are matched to a class by class name, and the first class with
                // that name is used.
                IClassDef clsDef = _dbSession.DbFacade.ListEntitiesOfIType<IClassDef>().FirstOrDefault(cd => cd.Name == deletedObject.Class);
                if (clsDef != null)
                {
                    // A deleted geo object stands for the class of the object that owned it, found
                    // through the first historic geo object with an ObjectId; other deleted
                    // objects stand for their own class.
                    if (clsDef.MetaId == clsGeoObjectMetaId && deletedObject.Event.HistoricGeoObjects.Any(hgo => hgo.ObjectId.HasValue))
                    {
                        IHistoricGeoObject histGeoObj = deletedObject.Event.HistoricGeoObjects.FirstOrDefault(hgo => hgo.ObjectId.HasValue);
                        IObject obj = histGeoObj?.ObjectId != null ? _dbSession.DbFacade.GetObjectByObjectId(histGeoObj.ObjectId.Value) : null;
                        if (obj != null)
                        {
                            hsGeometryClassIds.Add(obj.ClassId);
                        }
                    }
                    else
                    {
                        hsGeometryClassIds.Add(clsDef.MetaId);
                    }
                }
            }
            List<IObject> geoRelObjects = new List<IObject>();
            foreach (int newObjPublicId in _dbEventListener.GetEditedObjectsFromQueue())
            {
                IObject obj = _dbSession.DbFacade.Get<IObject>(newObjPublicId);
                if (obj != null)
                {
                    // An edited ordinary object marks its own class. An edited geo object marks
                    // the classes of all objects it is related to through its geo objects'
                    // GeoRels.
                    if (obj.ClassId != clsGeoObjectMetaId)
                    {
                        hsGeometryClassIds.Add(obj.ClassId);
                    }
                    else
                    {
                        foreach (IGeoRel geoRel in obj.GeoObject.SelectMany(geoObject => geoObject.GeoRels))
                        {
                            hsGeometryClassIds.Add(geoRel.Object.ClassId);
                        }
                    }

                    if (obj.GeoRels.Any())
                    {
                        geoRelObjects.Add(obj);
                    }
                }
            }

            // The cache of the separate DBA session is cleared, and objects with GeoRels are
            // refreshed in this view's session, before the layers are rebuilt.
            dbaSession.DbFacade.ClearCache();
            foreach (Zentafen.DataAccess.Entities.Object obj in geoRelObjects.OfType<Zentafen.DataAccess.Entities.Object>())
            {
                _dbSession.DbFacade.Refresh(obj);
            }
            if (hsGeometryClassIds.Any())
            {
                this.UpdateLayers(hsGeometryClassIds);
            }
        }
        #region 3D engine

        public double MapScale { get { return MapToolsContainer.MapScale; } }
        public MapToolsContainer MapToolsContainer { get; }
        /// <summary>
        /// Always null; this view has no 3D scene.
        /// </summary>
        public SceneToolsContainer SceneToolsContainer
        {
            get
            {
                return null;
            }
        }
        #endregion 3D engine

        public void ClearSelectedFeatures()
        {
            MapUtils.ClearSelectedFeatures(_mapControl, true);
        }

        public void LayerRemoved(ILayer layer)
        {
        }

        public void UpdateLayerRendering(ILayer layer)
        {
        }

        public void RefreshMap()
        {
            _mapControl.Map.Redraw();
        }

        /// <summary>
        /// Returns null, so this view offers no draw layer of any type.
        /// </summary>
        public IFeatureLayer GetDrawLayer(DrawLayerType drawLayerType)
        {
            return null;
        }

        public void DeleteButtonClick() { }

        public void DumpTocLayers()
        {
        }

        /// <summary>
        /// Built on each read from the selectable layer tree's ListSelectedLayers.
        /// </summary>
        public IList<ILayer> SelectableLayers
        {
            get { return SelectableLayerTreeViewModel.ListSelectedLayers(); }
        }

        /// <summary>
        /// A new empty list on every read; this view offers no raster group layers for selection.
        /// </summary>
        public IList<IGroupLayer> SelectableRasterGroupLayers
        {
            get
            {
                return new List<IGroupLayer>();
            }
        }

        /// <summary>
        /// Runs the base cleanup first, then disposes the three trees and drops the session, GisDb
        /// and project references. The listener is unregistered, and the map is disposed before its
        /// mouse and extent handlers are detached.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();

            ObjectTreeViewModel.Dispose();
            ObjectTreeViewModel = null;
            MapLayerTreeViewModel.Dispose();
            MapLayerTreeViewModel = null;
            SelectableLayerTreeViewModel.Dispose();
            SelectableLayerTreeViewModel = null;

            _projectWindowViewModel = null;
            _dbSession = null;
            _gisDb = null;
            _dbEventListener.Unregister();

            ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_OnPropertyChanged;
            if (_mapControl?.Map != null)
            {
                _mapControl.Map.Dispose();
                _mapControl.OnMouseMove -= _mapControl_OnMouseMove;
                _mapControl.OnMouseDown -= _mapControl_OnMouseDown;
                _mapControl.OnExtentUpdated -= _mapControl_OnExtentUpdated;
                _mapControl = null;
            }
        }

        #region Selection
        /// <summary>
        /// Returns null; no custom drop info is built here.
        /// </summary>
        public IDropInfo CreateDropInfo(object sender, DragEventArgs e, DragInfo dragInfo, EventType eventType)
        {
            return null;
        }
        #endregion

    }
}
