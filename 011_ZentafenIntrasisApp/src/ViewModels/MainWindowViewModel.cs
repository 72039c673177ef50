/*
 * Main-window view model that owns the open project, the database session and the docked document
 * collection, and routes menu, toolbar and keyboard commands to whichever document is active.
 * Commands are RelayCommands whose can-execute predicates read the session, the user type, the
 * project and the active map's tool containers, and state changes call
 * CommandManager.InvalidateRequerySuggested so the UI re-evaluates them. Documents enter Documents
 * either from the project window's collections or through UpdateSingleDocument for single-instance
 * views. Table-row selection changes are gathered in two locked sets and pushed to the map and to
 * the other tables from a timer callback.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using AvalonDock.Layout;
using BruTile.Web;
using GongSolutions.Wpf.DragDrop;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.TableWindow.ViewModels;
using Zentafen.IntrasisApp.Wizards.AddData;
using Zentafen.IntrasisApp.Wizards.AddData.ViewModels;
using Zentafen.IntrasisApp.Wizards.ChildRelations;
using Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;
using Zentafen.IntrasisApp.Wizards.Export;
using Zentafen.IntrasisApp.Wizards.Export.ViewModels;
using Zentafen.IntrasisApp.Wizards.Import.Components;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels;
using Zentafen.IntrasisApp.Wizards.Summation;
using Zentafen.IntrasisApp.Wizards.Summation.ViewModels;
using Zentafen.Common; // IntrasisUser
using Zentafen.Common.Utils;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.Map;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Components.Printing;
using Zentafen.UIComponents.Components.Printing.ViewModels;
using Zentafen.UIComponents.Dialogs;
using MapWinGIS;
using Table = Zentafen.Project.Tables.Table;
using PdfSharp.Snippets.Font;
using System.Data;
using Zentafen.IntrasisApp.Dialogs;
using AvalonDock;
using Zentafen.Common;
using Zentafen.Map.Map;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;
using MapSettings = Zentafen.Map.Map.MapSettings;
using EventType = Zentafen.Db.Common.EventType;
using LayoutContent = AvalonDock.Layout.LayoutContent;

namespace Zentafen.IntrasisApp.ViewModels
{
    /// <summary>
    /// Implements IDropTarget for the GongSolutions drag-and-drop handlers DragOver and Drop,
    /// IDataErrorInfo so the map scale box can show a validation error, and ISoftwareInfoSource so
    /// BuildSoftwareInfo can add this assembly's libraries to the third-party list.
    /// </summary>
    public class MainWindowViewModel : BaseViewModel,
                                       IDropTarget,
                                       IDataErrorInfo,
                                       ISoftwareInfoSource
    {

        #region Fields

        /// <summary>
        /// If true The NewTable is aktive If false The NewTable button is hidden
        /// </summary>
        private const bool NewTableEnabled = false;
        /// <summary>
        /// Current database session; null means disconnected, and most can-execute predicates test
        /// it. Replace it only through SetDBSession, which moves the PropertyChanged subscription
        /// and tells the project and the project window about the change.
        /// </summary>
        private SessionBase _dbSession;
        /// <summary>
        /// Backing field of CurrentProject; its setter moves the PropertyChanged subscription and
        /// may open a database session, so assign through the property, not this field.
        /// </summary>
        private ZentafenProject _currentProject;
        /// <summary>
        /// The only object browser document; the private property setter keeps it in Documents
        /// through UpdateSingleDocument, so there is never more than one.
        /// </summary>
        private ObjectBrowserWindowViewModel _objectBrowserWindowViewModel;
        /// <summary>
        /// The only edit view document, kept in Documents the same way as the object browser;
        /// UpdateAction and ImportAction refuse to run while it is set.
        /// </summary>
        private EditViewViewModel _editViewViewModel;
        /// <summary>
        /// Document whose tab has focus; the ActiveContentViewModel setter deactivates the old one,
        /// activates the new one and moves the PropertyChanged subscription between them.
        /// </summary>
        private DocumentViewModel _activeContentViewModel;
        /// <summary>
        /// Non-modal find dialog started by FindAction; SetDBSession closes it by setting
        /// DialogResult to false when the session goes away.
        /// </summary>
        private FindDialogViewModel _findDialogViewModel;
        /// <summary>
        /// Created in the constructor with DbEventUpdateHandler as its callback. Its queues of
        /// deleted and edited objects are drained in that handler, and the object itself is the
        /// lock held while SelectionTimeProc flushes a selection batch.
        /// </summary>
        private readonly DbEventListener _dbEventListener;
        /// <summary>
        /// One-shot timer that delays pushing table-row selections to the map; null when no batch
        /// is pending. DbRowTable_OnSelectionChanged creates or postpones it and SelectionTimeProc
        /// sets it back to null.
        /// </summary>
        private Timer _selectionDelayTimer;
        /// <summary>
        /// Public IDs of rows marked in a table since the last flush; this set also serves as the
        /// lock that guards both pending sets.
        /// </summary>
        private readonly HashSet<int> _hsSelectedRows;
        /// <summary>
        /// Public IDs of rows unmarked since the last flush. Each add to one set removes the ID
        /// from the other, so an ID is in at most one of them.
        /// </summary>
        private readonly HashSet<int> _hsUnselectedRows;

        /// <summary>
        /// Tool shown as current in the toolbar. It is applied again to whichever map becomes
        /// active, and SetDBSession resets it to ZoomIn through the field without raising a change
        /// notification.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MapTool _currentMapTool;

        /// <summary>
        /// Built lazily by SceneViewModes and kept, so that SelectedSceneViewMode compares against
        /// the same instances the combo box holds.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<EnumViewModel> _sceneViewModes;

        /// <summary>
        /// Combo selection for the 3D view mode; the SceneViewMode setter writes it directly so
        /// that SetSceneViewMode is not called.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnumViewModel _selectedSceneViewMode;

        /// <summary>
        /// Built lazily by PredefinedViews on first read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<EnumViewModel> _predefinedViews;

        /// <summary>
        /// Built lazily by PredefinedViewMenu on first read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<MenuItem> _predefinedViewMenu;

        /// <summary>
        /// Local copy of the view-mode toggle; ViewModeChecked also passes it to the active scene
        /// tools container when one exists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _viewModeChecked;

        /// <summary>
        /// Windows virtual-key codes compared with keyParam in ProcessGlobalKeyEvent; the letter
        /// keys equal their uppercase ASCII codes, for example 68 for D and 83 for S.
        /// </summary>
        const int VK_DEL = 0X2E;
        const int VK_F1 = 0X70;
        const int VK_D = 68;
        const int VK_F = 70;
        const int VK_N = 78;
        const int VK_O = 79;
        const int VK_P = 80;
        const int VK_S = 83;
        const int VK_F2 = 0X71;
        const int VK_F5 = 0X74;

        /// <summary>
        /// Result of the last Is3DToolsEnabled read, kept so that the getter raises its change
        /// notifications only when the value flips.
        /// </summary>
        private bool _lastIs3DToolsEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the command-line file and credentials for later, registers third-party info, then
        /// builds every command before creating ProjectWindowViewModel, because that constructor
        /// receives many of the same command instances. No project is opened here;
        /// ProcessInputArguments does that once the window has loaded.
        /// </summary>
        public MainWindowViewModel(string inputFile, string user, string password)
        {
            // Only stored here; ProcessInputArguments and the CurrentProject setter read them
            // later to open a file and to try an automatic login.
            _inputFile = inputFile;
            _user = user;
            _password = password;

            // Add 3:rd party software information
            ThirdPartyInformation.AddUsedThirdPartyInfo(this);
            // Each registered source contributes its own list of libraries; this instance was
            // registered first and supplies its list through BuildSoftwareInfo.
            ThirdPartyInformation.AddUsedThirdPartyInfo(new Zentafen.Common.CommonSoftwareInfoSource());
            ThirdPartyInformation.AddUsedThirdPartyInfo(new Zentafen.Map.Utils.MapSoftwareInfoSource());
            ThirdPartyInformation.AddUsedThirdPartyInfo(new Zentafen.DbModel.DbModelSoftwareInfoSource());
            ThirdPartyInformation.AddUsedThirdPartyInfo(new Zentafen.Imaging.ImagingSoftwareInfoSource());
            ThirdPartyInformation.AddUsedThirdPartyInfo(new Zentafen.Geometry.GeometrySoftwareInfoSource());
            ThirdPartyInformation.AddUsedThirdPartyInfo(new Zentafen.UIComponents.UIComponentsSoftwareInfoSource());
            ThirdPartyInformation.AddUsedThirdPartyInfo(new Zentafen.Import.Utils.ImportSoftwareInfoSource());

            // The collection and its handler are set up before any code can add a document, so
            // Documents_CollectionChanged sees every change.
            Documents = new ObservableCollection<DocumentViewModel>();
            Documents.CollectionChanged += Documents_CollectionChanged;

            // Database events reach DbEventUpdateHandler through this listener.
            _dbEventListener = new DbEventListener(DbEventUpdateHandler);

            // Both flags are read from the options once here; the extra drawing tool commands test
            // EnableExtraDrawTools in their predicates.
            EnableExtraDrawTools = ZentafenOptions.GetEnableAllDrawTools();
            IsDebugBuild = ZentafenOptions.GetEnableDebugTools();

            #region

            // Login is enabled only while a session already exists: it logs another user into that
            // connection, and LoginAction throws if it is run without one.
            LoginCommand = new RelayCommand(LoginAction, p => _dbSession != null);
            // Logoff and backup need a logged-in user whose type is not Regular; LogoffAction
            // checks the same condition again and throws if it fails.
            LogoffCommand = new RelayCommand(LogoffAction, p => _dbSession?.DbUser != null && _dbSession.DbUser.UserType != ZentafenUserType.Regular);
            DBAdminCommand = new RelayCommand(DBAdminAction);
            BackupDBCommand = new RelayCommand(BackupDBAction, p => _dbSession?.DbUser != null && _dbSession.DbUser.UserType != ZentafenUserType.Regular);
            RestoreDBCommand = new RelayCommand(RestoreDBAction);
            AboutCommand = new RelayCommand(ShowAboutAction);

            // A new project can be started only when one is open, because OpenProject first asks
            // about saving the current one.
            NewProjectCommand = new RelayCommand(NewProjectAction, p => _currentProject != null);
            OpenProjectCommand = new RelayCommand(OpenProjectAction);
            // Save is enabled only when the project is modified or new;
            // CurrentProject_PropertyChanged requeries when IsModified or IsNew change.
            SaveProjectCommand = new RelayCommand(SaveProjectAction, p => _currentProject != null && (_currentProject.IsModified || _currentProject.IsNew));
            SaveProjectAsCommand = new RelayCommand(SaveProjectAsAction, p => _currentProject != null);

            // The command parameter becomes param2, and a string there starts the wizard on a test
            // file; the wizard always receives the active GIS view, and the predicate ensures one
            // is active.
            AddDataCommand = new RelayCommand(param2 => AddDataAction(ActiveMapViewModel as Zentafen.IntrasisApp.ProjectWindow.ViewModels.GISViewViewModel, param2),
                p => ActiveMapViewModel is GISViewViewModel);
            // NewTableEnabled is a false constant, so this predicate is always false and the table
            // dialog cannot be reached through the command.
            NewTableCommand = new RelayCommand(NewTableAction, p => _dbSession != null && NewTableEnabled);

            // Printing and preview follow the active document's SupportPrint flag, so both are
            // disabled when no document is active.
            PrintCommand = new RelayCommand(PrintAction, p => ActiveContentViewModel?.SupportPrint ?? false);
            PrintPreviewCommand = new RelayCommand(PrintPreviewAction, p => ActiveContentViewModel?.SupportPrint ?? false);
            // ExportAction casts its argument to GISViewViewModel; ExportEnabled is true only when
            // the active content is that type.
            ExportCommand = new RelayCommand(_ => ExportAction(ActiveContentViewModel), p => ExportEnabled);
            FindCommand = new RelayCommand(FindAction, p => _dbSession != null && _findDialogViewModel?.DialogResult == null);
            

            // Connect and disconnect are mutually exclusive: connect needs no session and
            // disconnect needs one.
            ConnectToDBCommand = new RelayCommand(ConnectToDBAction, p => _dbSession == null);
            DisconnectDBCommand = new RelayCommand(DisconnectDBAction, p => _dbSession != null);
            // _isUpdating disables the command for the length of UpdateAction, so the F5 shortcut,
            // which checks CanExecute, cannot start a second run.
            UpdateCommand = new RelayCommand(UpdateAction,
                p => _dbSession?.DbUser != null && !_isUpdating);
            ChildRelationsCommand = new RelayCommand(ChildRelationsAction, p => _dbSession != null && _dbSession.DbUser != null);
            SummationCommand = new RelayCommand(SummationAction, p => _dbSession?.DbUser != null);
            // Enabled only while no object browser is open.
            BrowseObjectCommand = new RelayCommand(OpenObjectBrowser, p => _dbSession != null && ObjectBrowserWindowViewModel == null);
            AddToSelectionCommand = new RelayCommand(AddToSelectionAction, p => _dbSession != null);

            NewShapeFileCommand = new RelayCommand(NewShapeFileAction);
            NewGeodatabaseCommand = new RelayCommand(NewGeodatabaseAction);
            // Also needs a table that is the active content inside a GIS view, because
            // DisplayNEDataAction passes ActiveTableWindowViewModel to the dialog.
            DisplayNEDataCommand = new RelayCommand(DisplayNEDataAction, p => _dbSession?.DbUser != null && ActiveTableWindowViewModel != null);
            GetSurveyCodesCommand = new RelayCommand(GetSurveyCodesAction, p => _dbSession != null);
            OptionsCommand = new RelayCommand(OptionsAction);
            // Creating objects, importing and opening the edit view need a user who is not
            // Regular; import and edit view also need MapEngine.UseMap, and the edit view command
            // is disabled while one is open.
            NewObjectCommand = new RelayCommand(NewObjectAction, p => _dbSession?.DbUser != null && _dbSession.DbUser.UserType != ZentafenUserType.Regular);
            ImportCommand = new RelayCommand(ImportAction, p => _dbSession?.DbUser != null && _dbSession.DbUser.UserType != ZentafenUserType.Regular && MapEngine.UseMap);
            EditViewCommand = new RelayCommand(OpenEditView, p => EditViewViewModel == null && _dbSession?.DbUser != null && _dbSession.DbUser.UserType != ZentafenUserType.Regular && MapEngine.UseMap);

            QueryCommand = new RelayCommand(QueryAction, p => _dbSession != null);
            // The parameter is cast to DocumentViewModel; OnSetActiveContent ignores null and any
            // document that is not in Documents.
            SetActiveContentCommand = new RelayCommand(p => OnSetActiveContent((DocumentViewModel)p));
            MapScaleEnterCommand = new RelayCommand(MapScaleEnterAction);

            // Selection works with a 2D tools container or with 3D tools; clearing and zooming to
            // the selection only need HaveSelectedFeatures.
            SelectFeaturesCommand = new RelayCommand(SelectFeaturesAction, p => IsMapToolsEnabled || Is3DToolsEnabled);
            ClearSelectedFeaturesCommand = new RelayCommand(ClearSelectedFeaturesAction, p => HaveSelectedFeatures);
            SwitchSelectionCommand = new RelayCommand(SwitchSelectionAction, p => IsMapToolsEnabled && HaveSelectedFeatures);

            // Interactive zoom and pan tools exist only for 2D maps; the fixed-step zooms and full
            // extent also work in 3D scenes.
            ZoomInToolCommand = new RelayCommand(p => SetMapTool(MapTool.ZoomIn), p => IsMapToolsEnabled);
            ZoomOutToolCommand = new RelayCommand(p => SetMapTool(MapTool.ZoomOut), p => IsMapToolsEnabled);
            ZoomFixedZoomInCommand = new RelayCommand(ZoomFixedZoomInAction, p => IsMapToolsEnabled || Is3DToolsEnabled);
            ZoomFixedZoomOutCommand = new RelayCommand(ZoomFixedZoomOutAction, p => IsMapToolsEnabled || Is3DToolsEnabled);
            PanToolCommand = new RelayCommand(p => SetMapTool(MapTool.Pan), p => IsMapToolsEnabled);
            ZoomToSelectionCommand = new RelayCommand(ZoomToSelectionAction, p => HaveSelectedFeatures);
            ZoomFullExtentCommand = new RelayCommand(ZoomFullExtentAction, p => IsMapToolsEnabled || Is3DToolsEnabled);
            // IsMapToolsEnabled is tested first, so the extent-history properties are read only
            // when the active map has a non-null tools container.
            PreviousExtentCommand = new RelayCommand(PreviousExtentAction, p => IsMapToolsEnabled && ActiveMapViewModel.MapToolsContainer.HavePreviousExtent);
            NextExtentCommand = new RelayCommand(NextExtentAction, p => IsMapToolsEnabled && ActiveMapViewModel.MapToolsContainer.HaveNextExtent);
            IntrasisIdentifyCommand = new RelayCommand(IntrasisIdentifyAction, p => IsMapToolsEnabled || Is3DToolsEnabled);
            IdentifyCommand = new RelayCommand(IdentifyAction, p => IsMapToolsEnabled || Is3DToolsEnabled);
            // The measure commands take the tool from the command parameter and cast it to
            // MapTool; length measuring is also allowed in a 3D scene inside a GIS view, where
            // SetMapTool switches the scene tool.
            MeasureLengthCommand = new RelayCommand(p => SetMapTool((MapTool)p), p => IsMeasureLengthEnabled);
            MeasureAreaCommand = new RelayCommand(p => SetMapTool((MapTool)p), p => IsMapToolsEnabled);
            // Selecting by graphics and selecting elements need drawing support and are disabled
            // when the active map is a layout.
            SelectByGraphicsCommand = new RelayCommand(SelectByGraphicsAction,
                                                       p => IsDrawToolsEnabled && !(ActiveMapViewModel is LayoutViewModel));
            SelectElementsCommand = new RelayCommand(p => SetMapTool(MapTool.SelectElements),
                                                       p => IsDrawToolsEnabled && !(ActiveMapViewModel is LayoutViewModel));
            NewMarkerCommand = new RelayCommand(p => SetMapTool(MapTool.NewMarker), p => IsDrawToolsEnabled);
            // Lines, curves, freehand lines, rectangles, polygons, circles and ellipses also need
            // EnableExtraDrawTools; markers, text and rotation need only drawing support.
            NewLineCommand = new RelayCommand(p => SetMapTool(MapTool.NewLine), p => IsDrawToolsEnabled && EnableExtraDrawTools);
            NewCurveCommand = new RelayCommand(p => SetMapTool(MapTool.NewCurve), p => IsDrawToolsEnabled && EnableExtraDrawTools);
            NewFreehandLineCommand = new RelayCommand(p => SetMapTool(MapTool.NewFreehandLine), p => IsDrawToolsEnabled && EnableExtraDrawTools);
            NewRectangleCommand = new RelayCommand(p => SetMapTool(MapTool.NewRectangle), p => IsDrawToolsEnabled && EnableExtraDrawTools);
            NewPolygonCommand = new RelayCommand(p => SetMapTool(MapTool.NewPolygon), p => IsDrawToolsEnabled && EnableExtraDrawTools);
            NewCircleCommand = new RelayCommand(p => SetMapTool(MapTool.NewCircle), p => IsDrawToolsEnabled && EnableExtraDrawTools);
            NewEllipseCommand = new RelayCommand(p => SetMapTool(MapTool.NewEllipse), p => IsDrawToolsEnabled && EnableExtraDrawTools);
            NewTextCommand = new RelayCommand(p => SetMapTool(MapTool.NewText), p => IsDrawToolsEnabled);
            RotateElementCommand = new RelayCommand(p => SetMapTool(MapTool.RotateElement), p => IsDrawToolsEnabled);

            // Scene tools and scene actions go to ActiveSceneToolsContainer, which includes a
            // scene shown inside the edit view.
            NavigationCommand = new RelayCommand(p => SetSceneTool(SceneTool.Navigation), p => Is3DToolsEnabled);
            SetPivotCommand = new RelayCommand(p => SetSceneTool(SceneTool.SetPivot), p => Is3DToolsEnabled);
            SetObserverCommand = new RelayCommand(p => SetSceneTool(SceneTool.SetObserver), p => Is3DToolsEnabled);
            ToggleViewModeCommand = new RelayCommand(ToggleViewModeAction, p => Is3DToolsEnabled);
            // Selects the navigation scene tool, the same as NavigationCommand; the synchronize
            // state itself is held in Synchronize3DScene.
            SynchronizeCommand = new RelayCommand(p => SetSceneTool(SceneTool.Navigation), p => Is3DToolsEnabled);
            ResetViewCommand = new RelayCommand(p => ExecuteSceneAction(SceneAction.ResetView), p => Is3DToolsEnabled);
            SnapshotCommand = new RelayCommand(p => ExecuteSceneAction(SceneAction.Snapshot), p => Is3DToolsEnabled);
            CustomSnapshotCommand = new RelayCommand(p => ExecuteSceneAction(SceneAction.CustomSnapshot), p => Is3DToolsEnabled);
            MeasureCoordinatesCommand = new RelayCommand(p => SetSceneTool(SceneTool.MeasureCoordinates), p => Is3DToolsEnabled);

            // The table window commands carry no predicate, so they are always enabled.
            OpenTableViewCommand = new RelayCommand(OpenTableViewWindow);
            CloseTableViewCommand = new RelayCommand(CloseTableViewWindow);
                       
            SummationWizardTestCommand = new RelayCommand(SummationWizardTestAction);
            ChildRelationTestCommand = new RelayCommand(ChildRelationTestAction);
            ImportWizardTestCommand = new RelayCommand(ImportWizardTestAction);

            SceneDevToolsCommand = new RelayCommand(ShowSceneDevToolsAction);
            Info3DGpuCommand = new RelayCommand(Show3DGpuInfoAction);
            TestAddCommand = new RelayCommand(TestAddAction);
            DebugTestCommand = new RelayCommand(DebugTestAction);

            #endregion

            // Both sets must exist before any table window can raise a row selection event into
            // DbRowTable_OnSelectionChanged.
            _hsSelectedRows = new HashSet<int>();
            _hsUnselectedRows = new HashSet<int>();

            // The project window receives the shared command instances, so its menus run the same
            // handlers and enablement rules as the main window.
            ProjectWindowViewModel = new ProjectWindowViewModel(this, LoginCommand, LogoffCommand, ConnectToDBCommand, DisconnectDBCommand,
                BrowseObjectCommand, AddToSelectionCommand, SetActiveContentCommand, AddDataCommand, EditViewCommand, OpenTableViewCommand,
                QueryCommand, PrintCommand, PrintPreviewCommand, SaveProjectCommand, DBAdminCommand, NewObjectCommand);
            // Database view and thumbnail changes come through PropertyChanged, while layouts, GIS
            // views and graphs come through their collections and are mirrored into Documents by
            // ProjectWindowViewModel_CollectionChanged.
            ProjectWindowViewModel.PropertyChanged += ProjectWindowViewModel_PropertyChanged;
            ProjectWindowViewModel.LayoutViewModels.CollectionChanged += ProjectWindowViewModel_CollectionChanged;
            ProjectWindowViewModel.GisViewViewModels.CollectionChanged += ProjectWindowViewModel_CollectionChanged;
            ProjectWindowViewModel.OnSelectionChanged += ProjectWindowViewModel_OnSelectionChanged;
            ProjectWindowViewModel.GraphViewModels.CollectionChanged += ProjectWindowViewModel_CollectionChanged;

            // The SceneViewMode setter only raises notifications and selects the matching combo
            // entry, so this sets up the toolbar without touching a scene.
            SceneViewMode = SceneViewMode.Perspective;
            // Is3DToolsEnabled has a getter with side effects, so raising it here makes the
            // bindings read it once at startup.
            OnPropertyChanged(Is3DToolsEnabledProperty);

            // Enable reading of external config files for getting world file positions for texture coordinates.
            Environment.SetEnvironmentVariable("GDAL_GEOREF_SOURCES", "WORLDFILE,PAM,INTERNAL,TABFILE,XML");

            // When the options name a tile request log file, an old log is deleted (a failure is
            // ignored so startup goes on), and logging then starts with errors-only logging off
            // and WMS disk caching disabled.
            string logFile = ZentafenOptions.TileRequestsLogFile;
            if (logFile != null)
            {
                // Set again after StartLogTileRequests, so the value is false once logging has
                // started.
                MapSettings.LogTileErrorsOnly = false;
                try
                {
                    if (File.Exists(logFile))
                    {
                        File.Delete(logFile);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }

                MapSettings.StartLogTileRequests(logFile, false);
                MapSettings.LogTileErrorsOnly = false;
                MapSettings.WmsDiskCaching = false;
            }
        }

        #endregion

        #region Public Properties & Commands

        public string TempStatusTitle => "This is not a stable release version. Only for internal use - Development version (" + VersionInfo.GetFullVersion() + ")";


        /// <summary>
        /// Call this method in the Loaded eventHandler of the main window
        /// </summary>
        public void ProcessInputArguments()
        {
            // Runs only once: the main window's Loaded event can fire more than once, and
            // _initialized stays true after the first call.
            if (_initialized)
            {
                return;
            }

            // The extension test ignores case, so "site.IPF" opens as a project file; any other
            // file, or none, leads to a new untitled project.
            if (!string.IsNullOrWhiteSpace(_inputFile)
                && string.Compare(Path.GetExtension(_inputFile), ".ipf", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Set before loading so that the CurrentProject setter, which connects
                // automatically only when _initialized is true, can log in to the project's
                // database.
                _initialized = true;
                ZentafenProject project = null;
                try
                {
                    // A load failure is only written to the debug log; the project stays null and
                    // nothing is opened.
                    project = ZentafenProject.Load(_inputFile, true);
                }
                catch (Exception exc)
                {
                    if (project == null)
                    {
                        Kernel32.DebugLog(exc.ToString());
                    }
                }
                if (project != null)
                {
                    OpenProject(project);
                }
            }
            else
            {
                // A fresh untitled project is opened first; _initialized is set afterwards, so
                // this step never tries to connect to a database.
                OpenProject(new ZentafenProject(Strings.Untitled));
                _initialized = true;
                if (!string.IsNullOrWhiteSpace(_inputFile)
                    && string.Compare(Path.GetExtension(_inputFile), ".idf", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Only a file with the .idf extension is loaded as a database file; nothing is
                    // connected if IdfFile.Load returns null.
                    IdfFile idfFile = IdfFile.Load(_inputFile);
                    if (idfFile != null)
                    {
                        // Credentials from the command line are tried first; if either is blank,
                        // or the session cannot be created or the login fails, the login dialog
                        // opens for the same database file.
                        if (!string.IsNullOrWhiteSpace(_user)
                            && !string.IsNullOrWhiteSpace(_password))
                        {
                            bool hasCommonLogin = true;
                            SessionBase session = 
                                DbSessionFactory.GetInstance(hasCommonLogin)
                                .CreateNewSession(DialogService.Instance, idfFile);
                            // On success the session is applied and the method returns, so no
                            // dialog is shown.
                            if (session != null && session.ZentafenLogin(_user, _password))
                            {
                                SetDBSession(session);
                                return;
                            }
                        }
                        // Whatever the dialog returns, including null, is passed to SetDBSession.
                        var tempSession = ConnectToDbViewModel.ShowLoginDialog(idfFile, this, true);
                        SetDBSession(tempSession);
                    }
                }
            }
        }

        public bool IsDebugBuild { get; set; }

        public string InputFile => _inputFile;

        /// <summary>
        /// Fixed at true.
        /// </summary>
        public bool IsInstallBuild => true;

        public bool IsProjectOpen => _currentProject != null;

        public bool IsConnectedToDB => _dbSession != null;

        /// <summary>
        /// True only when the active map has a 2D tools container; most 2D tool commands use this
        /// as their predicate.
        /// </summary>
        public bool IsMapToolsEnabled => ActiveMapViewModel?.MapToolsContainer != null;

        /// <summary>
        /// Also true for a 3D scene inside a GIS view, so measuring length stays possible there.
        /// </summary>
        public bool IsMeasureLengthEnabled
        {
            get
            {
                if (ActiveMapViewModel?.MapToolsContainer != null) return true;
                var viewModel3d = ((ActiveMapViewModel as GISViewViewModel)?.ActiveContentViewModel as GisView3DSceneViewModel);
                return viewModel3d != null;
            }
        }

        public MapTool CurrentMapTool
        {
            get => _currentMapTool;
            // Raises a change even when the value is unchanged.
            set
            {
                _currentMapTool = value;
                OnPropertyChanged(CurrentMapToolProperty);
            }
        }

        /// <summary>
        /// True only when the 3D engine is available and the user option allows 3D; Use3D below
        /// computes the same condition.
        /// </summary>
        public bool Have3DSupport => Map3DEngine.Have3DSupport && Use3DEnvironment;

        /// <summary>
        /// Reads and writes the shared options object directly.
        /// </summary>
        public bool Use3DEnvironment
        {
            get { return ZentafenOptions.Instance.Use3D; }
            set
            {
                ZentafenOptions.Instance.Use3D = value;
                OnPropertyChanged(Use3DEnvironmentProperty);
            }
        }

        /// <summary>
        /// False when the active map has no scene tools container; the setter does nothing in that
        /// case.
        /// </summary>
        public bool Synchronize3DScene
        {
            get {  return ActiveMapViewModel?.SceneToolsContainer?.Syncronize3DScene == true; }
            set
            {
                if (ActiveMapViewModel?.SceneToolsContainer?.Syncronize3DScene != null)
                {
                    ActiveMapViewModel.SceneToolsContainer.Syncronize3DScene = value;
                }
            }
        }

        public bool Use3D => Map3DEngine.Have3DSupport && ZentafenOptions.Instance.Use3D;

        /// <summary>
        /// True when the active map has a scene tools container, or when the active content is the
        /// edit view showing its scene. Raising its own notifications from inside the getter makes
        /// bindings read it again, but the second read finds no change and raises nothing.
        /// </summary>
        public bool Is3DToolsEnabled
        {
            get
            {
                bool _is3DToolsEnabled = ActiveMapViewModel?.SceneToolsContainer != null;
                if (!_is3DToolsEnabled && ActiveContentViewModel is EditViewViewModel vm)
                {
                    if (vm.ActiveContentViewModel is EditViewSceneViewModel)
                    {
                        _is3DToolsEnabled = true;
                    }
                }
                if (_lastIs3DToolsEnabled != _is3DToolsEnabled)
                {
                    _lastIs3DToolsEnabled = _is3DToolsEnabled;
                    OnPropertyChanged(Is3DToolsEnabledProperty);
                    OnPropertyChanged(Scene3DToolbarForegroundProperty);
                }
                return _is3DToolsEnabled;
            }
        }

        /// <summary>
        /// Fixed at false.
        /// </summary>
        public bool UseBigIcons => false;

        /// <summary>
        /// False without a 2D tools container; otherwise the container decides through
        /// SupportsDrawTools.
        /// </summary>
        public bool IsDrawToolsEnabled
        {
            get
            {
                var container = ActiveMapViewModel?.MapToolsContainer;
                if (container == null) return false;
                return container.SupportsDrawTools;
            }
        }

        public bool EnableExtraDrawTools { get; set; }

        /// <summary>
        /// True only when the active content is a GIS view and either its selected layer is an
        /// IFeatureLayer or it has a selected table.
        /// </summary>
        public bool ExportEnabled => 
            (ActiveContentViewModel is GISViewViewModel gvm && ((gvm.GetSelectedLayer() is IFeatureLayer) 
                                                                || gvm.GetSelectedTable() != null
                                                                || (false))); // Temporary disable export for layout views where items can be selected.

        /// <summary>
        /// Setting the same instance does nothing. A new project unsubscribes the old one, may
        /// connect to the new project's database, subscribes, passes the project to the project
        /// window and refreshes the title and commands.
        /// </summary>
        public ZentafenProject CurrentProject
        {
            get { return _currentProject; }
            set
            {
                if (_currentProject == value) return;
                // The handler is removed from the old project first, so its later changes no
                // longer update the title.
                if (_currentProject != null)
                {
                    _currentProject.PropertyChanged -= CurrentProject_PropertyChanged;
                }
                _currentProject = value;
                if (_currentProject != null)
                {
                    // An automatic connection happens only for a project that references a
                    // database file, and only after ProcessInputArguments has set _initialized;
                    // setting null connects nothing.
                    if (_currentProject.DatabaseViewContent?.IdfFile != null && _initialized)
                    {
                        SessionBase initialDbSession = null;
                        // Command-line credentials are tried against the project's database; a
                        // session that fails to log in is dropped so the dialog is shown instead.
                        if (!string.IsNullOrWhiteSpace(_user)
                             && !string.IsNullOrWhiteSpace(_password))
                        {
                            bool hasCommonLogin = true;
                            initialDbSession = 
                                DbSessionFactory.GetInstance(hasCommonLogin)
                                .CreateNewSession(DialogService.Instance, _currentProject.DatabaseViewContent.IdfFile);
                            if (initialDbSession == null || !initialDbSession.ZentafenLogin(_user, _password))
                            {
                                initialDbSession = null;
                            }
                        }
                        if (initialDbSession != null)
                        {
                            SetDBSession(initialDbSession);
                        }
                        else
                        {
                            // The login dialog's session is applied even when it is null, for
                            // example when the dialog gives none back.
                            var vm = new LoginViewModel(_currentProject.DatabaseViewContent.IdfFile, true);
                            DialogService.Instance.ShowDialog<LoginDialog>(this, vm);
                            SetDBSession(vm.DbSession);
                        }
                    }
                    // Subscribed after any connection, so title updates start from the project's
                    // state after initialization.
                    _currentProject.PropertyChanged += CurrentProject_PropertyChanged;
                }
                if (ProjectWindowViewModel != null)
                {
                    ProjectWindowViewModel.Project = _currentProject;
                }
                OnPropertyChanged(CurrentProjectProperty);
                OnPropertyChanged(IsProjectOpenProperty);
                OnPropertyChanged(TitleProperty);

                // Asks WPF to re-run every command's CanExecute, because most predicates depend on
                // the project.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Gets the constructed title
        /// </summary>
        public string Title
        {
            get
            {
                // Builds "Strings.Intrasis - <project>[ - <active document>]". A new project shows
                // its Name plus " *"; a saved one shows Filename, with " *" when modified.
                // Example: file site.ipf, modified, with "Map 1" active gives Strings.Intrasis + "
                // - site.ipf * - Map 1".
                if (CurrentProject == null) return Strings.Intrasis;
                string approjTitle;
                if (CurrentProject.IsNew)
                     approjTitle = CurrentProject.Name + " *";
                else
                {
                    if (CurrentProject.IsModified)
                        approjTitle = CurrentProject.Filename + " *";
                    else
                        approjTitle = CurrentProject.Filename;
                }

                // The active document's title is added only while there is at least one document,
                // which is why Documents_CollectionChanged refreshes the title on the zero-or-one
                // transitions.
                if (ActiveContentViewModel != null && Documents.Count > 0)
                {
                    approjTitle = approjTitle + " - " + ActiveContentViewModel.Title;
                }
                return Strings.Intrasis + " - " + approjTitle;
            }
        }

        public DocumentViewModel ActiveContentViewModel
        {
            get { return _activeContentViewModel; }
            set
            {
                // Same value returns early, so Activate and Deactivate are not called twice on one
                // document.
                if (_activeContentViewModel == value) return;

                Kernel32.DebugLog("ActiveContentViewModel: Current " + ((ActiveContentViewModel)?.GetType().Name ?? "<null>") + ", new value: " + (value?.GetType().Name ?? "<null>"));

                // Switching from a layout to a GIS view makes the layout delay its extent update.
                if (_activeContentViewModel is LayoutViewModel fromViewmodel && value is GISViewViewModel toViewmodel)
                {
                    fromViewmodel.DelayExtentUpdate();
                }

                // The old document is deactivated and unsubscribed before the new one is
                // activated, so only the focused document's property changes are forwarded.
                if (_activeContentViewModel != null)
                {
                    _activeContentViewModel.Deactivate();
                    _activeContentViewModel.PropertyChanged -= ActiveContentPropertyChanged;
                }
                _activeContentViewModel = value;
                if (_activeContentViewModel != null)
                {
                    _activeContentViewModel.Activate();
                    _activeContentViewModel.PropertyChanged += ActiveContentPropertyChanged;
                }
                // Drops any scale text typed by the user, so the box shows the newly active map's
                // scale.
                _userSetMapScale = null;

                OnPropertyChanged(ActiveContentViewModelProperty);
                OnPropertyChanged(MapScaleProperty);
                OnPropertyChanged(ScaleToolTipProperty);
                OnPropertyChanged(TitleProperty);
                OnPropertyChanged(Is3DToolsEnabledProperty);
                OnPropertyChanged(Scene3DToolbarForegroundProperty);

                // The toolbar's current tool is applied to the new map, so the chosen tool follows
                // the user from map to map.
                var activeMapViewModel = ActiveMapViewModel;
                if (IsMapToolsEnabled && activeMapViewModel != null)
                {
                    MapToolsContainer.SetCurrentTool(CurrentMapTool, activeMapViewModel.MapToolsContainer);
                }

                // For 3D the flow runs the other way: the scene container's own tool and view mode
                // are read back into the toolbar state.
                if (Is3DToolsEnabled && ActiveMapViewModel?.SceneToolsContainer != null)
                {
                    // Select current tool
                    var sceneTool = (SceneTool)ActiveMapViewModel?.SceneToolsContainer.GetSceneTool();
                    CurrentMapTool = sceneTool.ToMapTool();
                    var sceneViewMode = ActiveMapViewModel?.SceneToolsContainer.GetSceneViewMode();
                    // Assigning SelectedSceneViewMode also calls SetSceneViewMode, which writes
                    // the mode it just read back to the container.
                    SelectedSceneViewMode = SceneViewModes.First(svm => (SceneViewMode)svm.Value == sceneViewMode);
                }
                else if (_activeContentViewModel is EditViewViewModel)
                {
                    // An edit view without its own scene container resets the view mode combo to
                    // Perspective.
                    SelectedSceneViewMode = SceneViewModes.First(svm => (SceneViewMode)svm.Value == SceneViewMode.Perspective);
                }

                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Resolves which map the map commands act on. A document that is itself an IMapViewModel
        /// wins, then the edit view's map when its map document is showing. For the object browser
        /// it uses the last active map if that is still open, otherwise the database view. Example:
        /// activating GIS view A and then the browser keeps A as the target.
        /// </summary>
        public IMapViewModel ActiveMapViewModel
        {
            get
            {
                var editViewModel = ActiveContentViewModel as EditViewViewModel;
                var objectBrowserViewModel = ActiveContentViewModel as ObjectBrowserWindowViewModel;
                var mapViewModel = ActiveContentViewModel as IMapViewModel;
                if (mapViewModel != null)
                {
                    // Reading this property records the map as the last active one, and the object
                    // browser case depends on that.
                    _lastActiveMapViewModel = mapViewModel;    
                    return mapViewModel;
                }
                if (editViewModel != null && editViewModel.ActiveContentViewModel is EditViewMapDocumentViewModel)
                {
                    _lastActiveMapViewModel = editViewModel.EditViewMapDocumentViewModel.EditViewMapViewModel;
                    return editViewModel.EditViewMapDocumentViewModel.EditViewMapViewModel;
                }
                if (objectBrowserViewModel != null)
                {
                    // The remembered map is used only while it is still in Documents, so a closed
                    // map is never returned.
                    if (Documents.Contains(_lastActiveMapViewModel as DocumentViewModel))
                    {
                        return _lastActiveMapViewModel;
                    }
                    return Documents.OfType<DatabaseViewViewModel>().FirstOrDefault();
                }
                return null;
            }
        }

        /// <summary>
        /// The active map's scene container, or else the scene container of the edit view when its
        /// scene is showing; null when neither applies.
        /// </summary>
        public SceneToolsContainer ActiveSceneToolsContainer =>
            ActiveMapViewModel?.SceneToolsContainer ??
            ((ActiveContentViewModel as EditViewViewModel)?.ActiveContentViewModel as EditViewSceneViewModel)?.SceneToolsContainer;

        /// <summary>
        /// The 2D container is asked first; the scene container is asked only when the 2D container
        /// is missing or has no selection.
        /// </summary>
        public bool HaveSelectedFeatures
        {
            get
            {
                MapToolsContainer mapToolsContainer = ActiveMapViewModel?.MapToolsContainer;
                if (mapToolsContainer != null && mapToolsContainer.HaveSelectedFeatures) 
                {
                    return true;
                }
                SceneToolsContainer sceneToolsContainer = ActiveMapViewModel?.SceneToolsContainer;
                return sceneToolsContainer != null && sceneToolsContainer.HaveSelectedFeatures;
            }
        }

        /// <summary>
        /// Only a table that is the active content inside a GIS view counts; a standalone table
        /// window gives null.
        /// </summary>
        public TableWindowViewModel ActiveTableWindowViewModel => ((ActiveContentViewModel as GISViewViewModel)?.ActiveContentViewModel) as TableWindowViewModel;

        /// <summary>
        /// Keeps documents that implement IMapViewModel, are an EditViewViewModel showing its map
        /// document, and are not the active document; SetMapTool passes the chosen tool to each of
        /// them.
        /// </summary>
        public IEnumerable<IMapViewModel> InactiveMapViewModels =>
            Documents.Where(d => (d is IMapViewModel)
                && ((d as EditViewViewModel)?.ActiveContentViewModel is EditViewMapDocumentViewModel)
                && (d != ActiveContentViewModel)).Select(s => s as IMapViewModel);
        
        /// <summary>
        /// The project window is the only anchorable pane.
        /// </summary>
        public IEnumerable<AnchorableViewModel> Anchorables => new AnchorableViewModel[] { ProjectWindowViewModel };

        public ObservableCollection<DocumentViewModel> Documents { get; }

        /// <summary>
        /// Private setter: a new browser replaces any old one in Documents through
        /// UpdateSingleDocument, which disposes the old one and activates the new one; setting null
        /// only removes it.
        /// </summary>
        public ObjectBrowserWindowViewModel ObjectBrowserWindowViewModel 
        {
            get => _objectBrowserWindowViewModel;

            private set
            {
                if (_objectBrowserWindowViewModel == value) return;
                _objectBrowserWindowViewModel = value;
                OnPropertyChanged(ObjectBrowserWindowViewModelProperty);
                UpdateSingleDocument(_objectBrowserWindowViewModel);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ProjectWindowViewModel ProjectWindowViewModel { get; }

        /// <summary>
        /// Same single-document handling as the object browser, and it also moves the
        /// PropertyChanged subscription so edit view changes reach
        /// EditViewViewModelOnPropertyChanged.
        /// </summary>
        public EditViewViewModel EditViewViewModel
        {
            get { return _editViewViewModel; }
            private set
            {
                if (_editViewViewModel == value) return;

                if (_editViewViewModel != null)
                {
                    _editViewViewModel.PropertyChanged -= EditViewViewModelOnPropertyChanged;
                }
                _editViewViewModel = value;
                if (_editViewViewModel != null)
                {
                    _editViewViewModel.PropertyChanged += EditViewViewModelOnPropertyChanged;
                }

                OnPropertyChanged(EditViewViewModelProperty);

                UpdateSingleDocument(_editViewViewModel);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// When the edit view switches its inner content, the toolbar tool is applied to the map
        /// now showing; when its scene tool changes, the toolbar follows the scene.
        /// </summary>
        private void EditViewViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == EditViewViewModel.ActiveContentViewModelProperty)
            {
                IMapViewModel activeMapViewModel = ActiveMapViewModel;
                if (IsMapToolsEnabled && activeMapViewModel != null)
                {
                    MapToolsContainer.SetCurrentTool(CurrentMapTool, activeMapViewModel.MapToolsContainer);
                }
                CommandManager.InvalidateRequerySuggested();
            }
            else if (e.PropertyName == EditViewViewModel.ActiveSceneToolProperty 
                && ActiveSceneToolsContainer != null)
            {
                CurrentMapTool = ActiveSceneToolsContainer.GetSceneTool().ToMapTool();
            }
        }

        /// <summary>
        /// Reads the coordinate-system attribute of the database's system object on every access;
        /// only a value above zero counts, so a missing value or 0 means no coordinate system. The
        /// import wizard and the edit view refuse to open without it.
        /// </summary>
        private bool HasDbCoordinateSystem
        {
            get
            {
                if (_dbSession == null)
                {
                    return false;
                }
                int? id = _dbSession.DbFacade.GetSystemObject().GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true);
                return id.HasValue && id > 0;
            }
        }

        /// <summary>
        /// Gets the current map scale
        /// </summary>
        public string MapScale
        {
            // Text typed by the user wins until it is applied or cleared. Otherwise the active
            // map's scale is shown as "1 : " plus the value rounded to a whole number, for example
            // 2499.6 gives "1 : 2500". Math.Round rounds halves to even, so 2500.5 also gives
            // 2500.
            get
            {
                if (_userSetMapScale != null)
                {
                    return _userSetMapScale;
                }
                if (ActiveMapViewModel != null)
                {
                    // A map without a 2D tools container, such as a 3D scene, shows an empty box,
                    // which also disables the box through MapScaleBoxIsEnabled.
                    if (ActiveMapViewModel.MapToolsContainer == null)
                    {
                        return "";
                    }
                    double value = ActiveMapViewModel.MapToolsContainer.MapScale;
                    return "1 : " + Math.Round(value, 0);
                }
                return string.Empty;
            }
            // Stores the typed text without notifying; MapScaleEnterAction parses it when Enter is
            // pressed, and the indexer reports text that does not parse.
            set
            {
                _userSetMapScale = value;
            }
        }

        /// <summary>
        /// Returns a tool tip
        /// </summary>
        public string ScaleToolTip
        {
            // No tooltip while the box is usable; otherwise the tooltip says the map needs map
            // units, which covers an empty scale.
            get { return IsMapToolsEnabled && !string.IsNullOrWhiteSpace(MapScale) ? null : Strings.TheMapNeedsMapUnitsSetToEnableScale; }
        }

        public bool MapScaleBoxIsEnabled
        {
            get { return IsMapToolsEnabled && !string.IsNullOrWhiteSpace(MapScale); }
        }

        public string DebugTextValue { get; set; }

        public ComboBoxItem SummationType { get; set; }

        public ComboBoxItem GeoSummationType { get; set; }

        #region Commands

        public ICommand SummationWizardTestCommand { get; }

        public ICommand ChildRelationTestCommand { get; }

        public ICommand ImportWizardTestCommand { get; private set; }

        public ICommand SceneDevToolsCommand { get; }

        public ICommand Info3DGpuCommand { get; }

        public ICommand TestAddCommand { get; }

        public ICommand DebugTestCommand { get; }

        public ICommand LoginCommand { get; }

        public ICommand LogoffCommand { get; }

        public ICommand DBAdminCommand { get; }

        public ICommand BackupDBCommand { get; }

        public ICommand RestoreDBCommand { get; }

        public ICommand AboutCommand { get; }

        public ICommand NewProjectCommand { get; }

        public ICommand OpenProjectCommand { get; }

        public ICommand SaveProjectCommand { get; }

        public ICommand SaveProjectAsCommand { get; }

        public ICommand AddDataCommand { get; }

        public ICommand NewTableCommand { get; }

        public ICommand PrintCommand { get; }

        public ICommand PrintPreviewCommand { get; }

        public ICommand ExportCommand { get; }

        public ICommand FindCommand { get; }

        public ICommand ConnectToDBCommand { get; }

        public ICommand DisconnectDBCommand { get; }

        public ICommand UpdateCommand { get; }

        public ICommand ChildRelationsCommand { get; }

        public ICommand SummationCommand { get; }

        public ICommand NewObjectCommand { get; }

        public ICommand BrowseObjectCommand { get; }

        public ICommand AddToSelectionCommand { get; }

        public ICommand NewShapeFileCommand { get; }

        public ICommand NewGeodatabaseCommand { get; }

        public ICommand DisplayNEDataCommand { get; }

        public ICommand GetSurveyCodesCommand { get; }

        public ICommand OptionsCommand { get; }

        public ICommand ImportCommand { get; }

        public ICommand QueryCommand { get; }

        public ICommand EditViewCommand { get; }

        public ICommand IntrasisIdentifyCommand { get; }

        public ICommand SetActiveContentCommand { get; }

        public ICommand MapScaleEnterCommand { get; }

        public ICommand SelectFeaturesCommand { get; }

        public ICommand ClearSelectedFeaturesCommand { get; }

        public ICommand SwitchSelectionCommand { get; }

        public ICommand ZoomInToolCommand { get; }

        public ICommand ZoomOutToolCommand { get; }

        public ICommand ZoomFixedZoomInCommand { get; }

        public ICommand ZoomFixedZoomOutCommand { get; }

        public ICommand PanToolCommand { get; }

        public ICommand ZoomToSelectionCommand { get; }

        public ICommand ZoomFullExtentCommand { get; }

        public ICommand PreviousExtentCommand { get; }

        public ICommand NextExtentCommand { get; }

        public ICommand IdentifyCommand { get; }

        public ICommand MeasureLengthCommand { get; }

        public ICommand MeasureAreaCommand { get; }

        public ICommand OpenTableViewCommand { get; }
        
        public ICommand CloseTableViewCommand { get; }

        public ICommand SelectElementsCommand { get; }

        public ICommand SelectByGraphicsCommand { get; private set; }

        public ICommand NewMarkerCommand { get; }

        public ICommand NewLineCommand { get; }

        public ICommand NewCurveCommand { get; }

        public ICommand NewFreehandLineCommand { get; }

        public ICommand NewRectangleCommand { get; }

        public ICommand NewPolygonCommand { get; }

        public ICommand NewCircleCommand { get; }

        public ICommand NewEllipseCommand { get; }

        public ICommand NewTextCommand { get; }

        public ICommand RotateElementCommand { get; }

        #endregion

        #region 3D

        /// <summary>
        /// The toggle is also passed to the active scene tools container when one exists; with no
        /// scene it is only stored.
        /// </summary>
        public bool ViewModeChecked
        {
            get { return _viewModeChecked; }
            set
            {
                _viewModeChecked = value;
                if (ActiveSceneToolsContainer != null)
                {
                    ActiveSceneToolsContainer.ViewModeChecked = _viewModeChecked;
                }
                OnPropertyChanged(ViewModeCheckedProperty);
            }
        }

        public string ViewModeText =>
            SceneViewMode == SceneViewMode.Orthographic ? Strings.ViewMode + ": " + Strings.Orthographic :
            Strings.ViewMode + ": " + Strings.Perspective;

        /// <summary>
        /// The getter gives the enum's zero value when there is no scene container. The setter does
        /// not change any scene: it only raises notifications and sets the combo's selection field.
        /// </summary>
        public SceneViewMode SceneViewMode
        {
            get
            {
                var sceneViewMode = ActiveSceneToolsContainer?.GetSceneViewMode();
                return sceneViewMode.GetValueOrDefault();
            }

            set
            {
                OnPropertyChanged(ViewModeTextProperty);
                OnPropertyChanged(SceneViewModeProperty);
                // The field is written instead of SelectedSceneViewMode, because that setter would
                // call SetSceneViewMode and change the scene.
                _selectedSceneViewMode = SceneViewModes.First(svm => (SceneViewMode)svm.Value == value);
                OnPropertyChanged(SelectedSceneViewModeProperty);
            }
        }

        /// <summary>
        /// A new brush is built on every read: black when 3D tools are enabled, dark gray when they
        /// are not.
        /// </summary>
        public SolidColorBrush Scene3DToolbarForeground => new SolidColorBrush(Is3DToolsEnabled ? Colors.Black : Colors.DarkGray);

        /// <summary>
        /// Lists Orthographic and then Perspective, built once; the view mode lookups with First
        /// search this list.
        /// </summary>
        public List<EnumViewModel> SceneViewModes
        {
            get
            {
                if (_sceneViewModes == null)
                {
                    _sceneViewModes = new List<EnumViewModel>();
                    _sceneViewModes.Add(new EnumViewModel(Strings.Orthographic, SceneViewMode.Orthographic));
                    _sceneViewModes.Add(new EnumViewModel(Strings.Perspective, SceneViewMode.Perspective));
                }
                return _sceneViewModes;
            }
        }

        /// <summary>
        /// Unlike the SceneViewMode setter, this one passes the chosen mode to the active scene
        /// through SetSceneViewMode.
        /// </summary>
        public EnumViewModel SelectedSceneViewMode
        {
            get { return _selectedSceneViewMode; }
            set
            {
                _selectedSceneViewMode = value;
                OnPropertyChanged(SelectedSceneViewModeProperty);
                var sceneViewMode = (SceneViewMode)value.Value;
                OnPropertyChanged(SceneViewModeProperty);
                SetSceneViewMode(sceneViewMode);
            }
        }

        /// <summary>
        /// Seven entries, starting with ZoomToExtent under the PredefinedView label and followed by
        /// the six directional views.
        /// </summary>
        public List<EnumViewModel> PredefinedViews
        {
            get
            {
                if (_predefinedViews == null)
                {
                    _predefinedViews = new List<EnumViewModel>();
                    _predefinedViews.Add(new EnumViewModel(Strings.PredefinedView, Predefined3DView.ZoomToExtent));
                    _predefinedViews.Add(new EnumViewModel(Strings.Top, Predefined3DView.Top));
                    _predefinedViews.Add(new EnumViewModel(Strings.Bottom, Predefined3DView.Bottom));
                    _predefinedViews.Add(new EnumViewModel(Strings.Right, Predefined3DView.Right));
                    _predefinedViews.Add(new EnumViewModel(Strings.Left, Predefined3DView.Left));
                    _predefinedViews.Add(new EnumViewModel(Strings.Front, Predefined3DView.Front));
                    _predefinedViews.Add(new EnumViewModel(Strings.Back, Predefined3DView.Back));
                }
                return _predefinedViews;
            }
        }

        /// <summary>
        /// Six directional view items without the ZoomToExtent entry; each has its own command and
        /// is enabled only with 3D tools.
        /// </summary>
        public List<MenuItem> PredefinedViewMenu
        {
            get
            {
                if (_predefinedViewMenu == null)
                {
                    _predefinedViewMenu = new List<MenuItem>();
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Top, new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Top), p => Is3DToolsEnabled)));
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Bottom, new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Bottom), p => Is3DToolsEnabled)));
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Right, new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Right), p => Is3DToolsEnabled)));
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Left, new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Left), p => Is3DToolsEnabled)));
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Front, new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Front), p => Is3DToolsEnabled)));
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Back, new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Back), p => Is3DToolsEnabled)));
                }
                return _predefinedViewMenu;
            }
        }

        public ICommand NavigationCommand { get; }

        public ICommand SetPivotCommand { get; }

        public ICommand SetObserverCommand { get; }

        public ICommand ToggleViewModeCommand { get; }

        public ICommand SynchronizeCommand { get; }

        public ICommand ResetViewCommand { get; }

        public ICommand SnapshotCommand { get; }

        public ICommand CustomSnapshotCommand { get; }

        public ICommand MeasureCoordinatesCommand { get; }

        #endregion

        #endregion

        /// <summary>
        /// Returns true when the application may close. After a critical exception it closes
        /// without prompting; unsaved object-browser text can stop it; then the save prompt runs,
        /// and Cancel keeps the application open.
        /// </summary>
        public bool ConfirmExitApplication()
        {
            if (HasCriticalException)
            {
                return true;
            }
            if (ObjectBrowserWindowViewModel?.TextTabViewModel != null)
            {
                // ValidateModifications returning false means the text tab kept the window from
                // closing.
                if (!ObjectBrowserWindowViewModel.TextTabViewModel.RTFBoxViewModel.ValidateModifications(true, true))
                {
                    return false;
                }
            }
            // CloseProjectAndSave gives Cancel when the user cancels or when a requested save left
            // the project modified.
            var res = CloseProjectAndSave();
            // The browser engine is shut down only when exit goes ahead, because CefSharp cannot
            // be initialized again in the same process after Cef.Shutdown.
            if (Map3DEngine.Have3DSupport && res != MessageBoxResult.Cancel)
            {
                CefSharp.Cef.Shutdown();
            }
            if (res == MessageBoxResult.Cancel)
            {
                return false;
            }
            return true;
        }

        #region Private Methods

        /// <summary>
        /// Applies a new session or null. It moves the PropertyChanged subscription, closes every
        /// document on disconnect, initializes the project with the session, makes sure the site
        /// folders exist, and passes the session to the project window.
        /// </summary>
        private void SetDBSession(SessionBase session)
        {
            // Passing the current session does nothing, so a cancelled connect dialog that gives
            // null while already disconnected changes nothing.
            if (_dbSession == session) return;
            if (_dbSession != null)
            {
                _dbSession.PropertyChanged -= DbSession_PropertyChanged;
            }
            _dbSession = session;
            if (_dbSession != null)
            {
                // Each new session is made the main session before anything else uses it.
                _dbSession.SetAsMainSession();
                var dbaSession = _dbSession as DbaSession;
                var intrasisSession = _dbSession as Zentafen.Common.DbSession;
                // The handler is attached for both session types, so a close raised by either one
                // reaches DbSession_PropertyChanged.
                if (intrasisSession != null)
                {
                    intrasisSession.PropertyChanged += DbSession_PropertyChanged;
                }
                if (dbaSession != null)
                {
                    dbaSession.PropertyChanged += DbSession_PropertyChanged;
                }

                // During startup (_initialized false) no progress dialog is shown.
                if (_initialized)
                {
                    ProgressDialogManager.ShowProgress(this, string.Format(Strings.ConnectingTo_0, _dbSession.IdfFile.Database), Strings.LoadingInterface, ProgressType.Indeterminate);
                }
            }
            else
            {
                // A copy of Documents is iterated because each CloseCommand removes its document
                // from the collection.
                foreach (var docVm in Documents.ToList())
                {
                    docVm.CloseCommand.Execute(null);
                }
                // A find dialog that is still open is closed by setting DialogResult to false, and
                // the reference is cleared.
                if (_findDialogViewModel != null && _findDialogViewModel.DialogResult == null)
                {
                    _findDialogViewModel.DialogResult = false;
                    _findDialogViewModel = null;
                }
            }

            // The project is initialized with the new session even when it is null.
            if (_currentProject != null)
            {
                _currentProject.Initialize(DynamicFactory.Instance, _dbSession);
            }

            if (_dbSession != null)
            {
                // Creates a Temp folder under the database's site path, and the file data folder
                // if one is set, before any view uses them.
                string tempFolder = Path.Combine(_dbSession.IdfFile.SitePath, "Temp");
                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }
                if(_dbSession.IdfFile.FileDataPath != null && !Directory.Exists(_dbSession.IdfFile.FileDataPath))
                {
                    Directory.CreateDirectory(_dbSession.IdfFile.FileDataPath);
                }
            }

            if (ProjectWindowViewModel != null)
            {
                ProjectWindowViewModel.DbSession = _dbSession;
            }
            // Written to the field, so no change notification is raised; the next map activation
            // applies ZoomIn.
            _currentMapTool = MapTool.ZoomIn;
            OnPropertyChanged(IsConnectedToDBProperty);

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Closing a session, for example through DisconnectDBAction or CloseProjectAndSave,
        /// reaches this handler as a SessionState change; a Closed state clears the session and its
        /// documents through SetDBSession(null).
        /// </summary>
        private void DbSession_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Zentafen.Common.DbSession.SessionStateProperty)
            {
                if (_dbSession.SessionState == SessionState.Closed)
                {
                    SetDBSession(null);
                }
            }
        }

        /// <summary>
        /// Only changes to the modified flag, the name or the new flag affect the title and the
        /// save commands.
        /// </summary>
        private void CurrentProject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ZentafenProject.IsModifiedProperty ||
                e.PropertyName == ZentafenProject.NameProperty ||
                e.PropertyName == ZentafenProject.IsNewProperty)
            {
                OnPropertyChanged(TitleProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// The title shows the active document only while Documents is not empty, so it changes
        /// only when the count moves between 0 and 1. An empty collection also clears the active
        /// document.
        /// </summary>
        private void Documents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Documents.Count <= 1)
            {
                OnPropertyChanged(TitleProperty);
            }
            if (!Documents.Any())
            {
                ActiveContentViewModel = null;
            }
        }

        /// <summary>
        /// Keeps at most one document of type T in Documents. If another instance is present it is
        /// removed (a database view is closed, other types are disposed), the new one is added and
        /// made active. With newVm null only the removal happens. Passing the instance already
        /// present just activates it again.
        /// </summary>
        private void UpdateSingleDocument<T>(T newVm)
            where T: DocumentViewModel
        {
            var docVm = Documents.FirstOrDefault(d => d is T);
            if (docVm != newVm)
            {
                // Table windows are never removed here, so each call with a new table just adds it
                // and several tables can be open at once.
                if (docVm != null && !(docVm is TableWindowViewModel))
                {
                    Documents.Remove(docVm);
                    if (docVm is DatabaseViewViewModel dbViewViewModel)
                    {
                        dbViewViewModel.Close();    // To avoid dispose
                    }
                    else
                    {
                        docVm.Dispose();
                    }
                }
                if (newVm != null)
                {
                    Documents.Add(newVm);
                }
            }
            if (newVm != null)
            {
                ActiveContentViewModel = newVm;
            }
        }

        /// <summary>
        /// Forwards changes of the active document: a title change refreshes the window title; a
        /// map state change clears the typed scale, refreshes scale and tool bindings, and reads
        /// the scene tool back into the toolbar.
        /// </summary>
        private void ActiveContentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DocumentViewModel.TitleProperty)
            {
                OnPropertyChanged(TitleProperty);
                return;
            }
            if (e.PropertyName == DocumentViewModel.MapStateProperty)
            {
                _userSetMapScale = null;
                OnPropertyChanged(MapScaleProperty);
                OnPropertyChanged(MapScaleBoxIsEnabledProperty);
                OnPropertyChanged(ScaleToolTipProperty);
                OnPropertyChanged(TitleProperty);
                OnPropertyChanged(CurrentMapToolProperty);

                if (ActiveSceneToolsContainer != null)
                {
                    CurrentMapTool = ActiveSceneToolsContainer.GetSceneTool().ToMapTool();
                }

                CommandManager.InvalidateRequerySuggested();
                return;
            }
            // A database view reporting its own MapScale change only refreshes the scale box after
            // clearing typed text.
            if (e.PropertyName == DatabaseViewViewModel.MapScaleProperty)
            {
                _userSetMapScale = null;
                OnPropertyChanged(MapScaleProperty);
            }
        }

        /// <summary>
        /// Opening the database view adds or activates its document; closing it removes the
        /// database view through the explicit type argument, because there is no instance to infer
        /// T from.
        /// </summary>
        private void ProjectWindowViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ProjectWindowViewModel.IsDatabaseViewOpenProperty)
            {
                if (ProjectWindowViewModel.IsDatabaseViewOpen)
                {
                    UpdateSingleDocument(ProjectWindowViewModel.DatabaseViewViewModel);
                }
                else
                {
                    UpdateSingleDocument<DatabaseViewViewModel>(null);
                }
                return;
            }
            if (e.PropertyName == ProjectWindowViewModel.ThumbnailViewModelProperty)
            {
                UpdateSingleDocument(ProjectWindowViewModel.ThumbnailViewModel);
                return;
            }
        }

        /// <summary>
        /// Mirrors the project window's GIS view, layout and graph collections into Documents. Add
        /// appends the new items and activates the first one; Remove removes and disposes them. Any
        /// other action rebuilds that document type from the source collection and activates its
        /// last item.
        /// </summary>
        private void ProjectWindowViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DocumentViewModel newDvm = null;
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems == null)
                {
                    return;
                }
                foreach (DocumentViewModel item in e.NewItems)
                {
                    Documents.Add(item);
                }
                // When several items arrive at once, the first of them becomes the active
                // document.
                ActiveContentViewModel = e.NewItems[0] as DocumentViewModel;
                return;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems == null)
                {
                    return;
                }
                foreach (DocumentViewModel item in e.OldItems)
                {
                    Documents.Remove(item);
                    item.Dispose();
                }
                return;
            }

            // For a Reset or similar action, every document of the sender's type is removed and
            // disposed, then every item now in the source collection is added in order.
            if (sender == ProjectWindowViewModel.GisViewViewModels)
            {
                foreach (var viewModel in Documents.Where(dvm => dvm is GISViewViewModel).ToList())
                {
                    Documents.Remove(viewModel);
                    viewModel.Dispose();
                }
                foreach (GISViewViewModel item in ProjectWindowViewModel.GisViewViewModels)
                {
                    newDvm = item;
                    Documents.Add(newDvm);
                }
            }
            else if (sender == ProjectWindowViewModel.LayoutViewModels)
            {
                foreach (var viewModel in Documents.Where(dvm => dvm is LayoutViewModel).ToList())
                {
                    Documents.Remove(viewModel);
                    viewModel.Dispose();
                }
                foreach (LayoutViewModel item in ProjectWindowViewModel.LayoutViewModels)
                {
                    newDvm = item;
                    Documents.Add(newDvm);
                }
            }
            else if (sender == ProjectWindowViewModel.GraphViewModels)
            {
                foreach (var viewModel in Documents.Where(dvm => dvm is GraphWindowViewModel).ToList())
                {
                    Documents.Remove(viewModel);
                    viewModel.Dispose();
                }
                foreach (GraphWindowViewModel item in ProjectWindowViewModel.GraphViewModels)
                {
                    newDvm = item;
                    Documents.Add(newDvm);
                }
            }

            if (newDvm != null)
            {
                ActiveContentViewModel = newDvm;
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Pushes a map selection change into every open database table. A null map or a Clear
        /// change unselects all rows; otherwise each table gets the IDs of its own class or, if its
        /// class is not in the map, the union of all IDs.
        /// </summary>
        private void ProjectWindowViewModel_OnSelectionChanged(
            SortedList<int?, HashSet<int>> slClassIdToPublicIds, SelectionChange selectionChange)
        {
            OnPropertyChanged(HaveSelectedFeaturesProperty);
            if (slClassIdToPublicIds == null || selectionChange == SelectionChange.Clear)
            {
                foreach (var activeTable in Documents.OfType<TableWindowViewModel>())
                {
                    // A table that supplies a deselection delegate clears itself in one call;
                    // otherwise each row is unmarked in turn.
                    if (activeTable.Table.DeselectionBoosterDelegate != null)
                    {
                        activeTable.Table.DeselectionBoosterDelegate(false, null);
                    }
                    else
                    {
                        foreach (TableRow tRow in activeTable.Table.Rows.UnwrappedItems)
                        {
                            tRow.IsSelected = false;
                        }
                    }
                }
            }
            else
            {
                // Union of every public ID. Example: {5: {10, 11}, 7: {20}} gives the class-5
                // table {10, 11}, while a table with no class or another class gets {10, 11, 20}.
                HashSet<int> removeSetForUnknownLists = new HashSet<int>();
                foreach (var publicId in slClassIdToPublicIds.SelectMany(clsHsPubIds => clsHsPubIds.Value))
                {
                    removeSetForUnknownLists.Add(publicId);
                }
                foreach (var activeTable in Documents.OfType<TableWindowViewModel>())
                {
                    if (activeTable.Table is IntrasisDBTable dbTable)
                    {
                        if (dbTable.ClassDef != null && slClassIdToPublicIds.ContainsKey(dbTable.ClassDef.MetaId))
                        {
                            dbTable.UpdateSelectedRows(
                            slClassIdToPublicIds[dbTable.ClassDef.MetaId], selectionChange, true);
                        }
                        else
                        {
                            dbTable.UpdateSelectedRows(removeSetForUnknownLists, selectionChange, true);
                        }
                    }
                }
            }
        }

        #region Event Handlers

        /// <summary>
        /// Shows the login dialog on the existing connection, then points the project's database
        /// view content at the session's database file; it throws if no session exists.
        /// </summary>
        private void LoginAction(object param)
        {
            if (_dbSession == null)
            {
                throw new NotSupportedException();
            }
            var vm = new LoginViewModel(_dbSession, true);
            DialogService.Instance.ShowDialog<LoginDialog>(this, vm);
            _currentProject.DatabaseViewContent = new DatabaseViewContent(_dbSession.IdfFile);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Logs off by switching the session to a guest login, not by closing it, so the connection
        /// and documents stay open.
        /// </summary>
        private void LogoffAction(object param)
        {
            if (_dbSession?.DbUser == null || _dbSession.DbUser.UserType == ZentafenUserType.Regular)
            {
                throw new NotSupportedException();
            }
            _dbSession.ZentafenGuestLogin();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Starts the separate DatabaseAdmin.exe. A user who is not Regular passes "-l" with the
        /// database file, signature and password; a Regular user passes "-gl" with the database
        /// file; with no user it starts without arguments.
        /// </summary>
        private void DBAdminAction(object param)
        {
            try
            {
                ProcessStartInfo psi;

                if (_dbSession?.DbUser != null)
                {
                    if (_dbSession.DbUser.UserType != ZentafenUserType.Regular)
                    {
                        psi = new ProcessStartInfo("DatabaseAdmin.exe");
                        psi.ArgumentList.Add("-l");
                        psi.ArgumentList.Add(_dbSession.IdfFile.FileName);
                        psi.ArgumentList.Add(_dbSession.DbUser.Signature);
                        psi.ArgumentList.Add(_dbSession.DbUser.Pwd);
                    }
                    else
                    {
                        psi = new ProcessStartInfo("DatabaseAdmin.exe");
                        psi.ArgumentList.Add("-gl");
                        psi.ArgumentList.Add(_dbSession.IdfFile.FileName);
                    }
                }
                else
                {
                    psi = new ProcessStartInfo("DatabaseAdmin.exe");
                }

                // The working directory is the folder of the running assembly, and a start failure
                // is logged and shown in a message box.
                psi.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                Process p = new Process { StartInfo = psi };
                p.Start();
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                DialogService.Instance.ShowMessageBox(this, Strings.CannotStartDatabaseAdministratorNewLine + exc.Message, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Backup uses the session's site path; BackupDBCommand's predicate ensures there is a
        /// session.
        /// </summary>
        private void BackupDBAction(object param)
        {
            var vm = new BackUpDbViewModel(_dbSession.IdfFile.SitePath, _dbSession);
            DialogService.Instance.ShowDialog<BackUpDbDialog>(this, vm);
        }

        private void RestoreDBAction(object param)
        {
            var vm = new RestoreDbViewModel();
            DialogService.Instance.ShowDialog<RestoreDbDialog>(this, vm);
        }

        /// <summary>
        /// The about dialog gets the live session when connected, otherwise the project's database
        /// file when the project has database view content, otherwise neither.
        /// </summary>
        private void ShowAboutAction(object param)
        {
            var image = ImageCacheMgr.GetImage("Intrasis");
            AboutDialogViewModel vm;
            if (_dbSession != null)
                vm = new AboutDialogViewModel(_dbSession, Strings.Intrasis, image);
            else
            {
                if (_currentProject?.DatabaseViewContent != null)
                {
                    vm = new AboutDialogViewModel(_currentProject.DatabaseViewContent.IdfFile, Strings.Intrasis, image);
                }
                else
                {
                    vm = new AboutDialogViewModel(Strings.Intrasis, image);
                }
            }
            DialogService.Instance.ShowDialog<AboutDialog>(this, vm);
        }

        /// <summary>
        /// Refreshes every open view from the database. It refuses while the edit view is open,
        /// sets _isUpdating and a progress dialog, clears the caches, updates the project window
        /// nodes, refreshes each document by type, then clears the flag.
        /// </summary>
        private void UpdateAction(object param)
        {
            if (EditViewViewModel != null)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.CloseEditViewToPerformAnUpdate, Strings.Intrasis,
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // While true, UpdateCommand is disabled; every return path below resets it and
            // requeries.
            _isUpdating = true;
            CommandManager.InvalidateRequerySuggested();

            SetZValueViewModel zValueViewModel = null;
            bool openProgressDialog = ProgressDialogManager.ShowProgress(this, Strings.UpdateDatabase, Strings.UpdateProgress, ProgressType.Indeterminate);
            IList<IObject> objectsInEditView = new List<IObject>();
            foreach (var documentViewModel in Documents.ToList())
            {
                if (documentViewModel is EditViewViewModel editViewViewModel)
                {
                    if (EditViewViewModel?.EditViewMapDocumentViewModel != null)
                    {
                        foreach (IObject obj in EditViewViewModel.EditViewMapDocumentViewModel.EditViewTocViewModel.EditObjectTreeViewModel.Objects)
                        {
                            objectsInEditView.Add(obj);
                        }
                        if (!EditViewViewModel.EditViewMapDocumentViewModel.Closing())
                        {
                            if (openProgressDialog)
                            {
                                ProgressDialogManager.CloseProgress();
                            }
                            _isUpdating = false;
                            CommandManager.InvalidateRequerySuggested();
                            return;
                        }
                        ProjectWindowViewModel.DatabaseViewViewModel?.UpdateLayers(EditViewViewModel.EditViewMapDocumentViewModel.GetChangedClassIds());
                        zValueViewModel = EditViewViewModel.EditViewMapDocumentViewModel.EditViewMapViewModel?.SetZValueViewModel;
                        EditViewViewModel?.EditViewMapDocumentViewModel?.EditViewMapViewModel?.UnregisterEvents();
                        CloseEditView(null);
                    }
                }
            }

            // Both caches are cleared before any view reloads, so the refreshes below read current
            // data.
            DbaSession.ClearAllCaches();
            _dbSession.DbFacade.ClearCache();

            if (objectsInEditView.Any())
            {
                foreach (IObject obj in objectsInEditView)
                {
                    OpenEditView(obj);
                }
                if (EditViewViewModel?.EditViewMapDocumentViewModel?.EditViewMapViewModel != null && zValueViewModel != null)
                {
                    EditViewViewModel.EditViewMapDocumentViewModel.EditViewMapViewModel.SetZValueViewModel = zValueViewModel;
                }
            }

            // Layers
            ProjectWindowViewModel.UpdateNodes();

            // Tables (tables not bound to the Database view)
            foreach (var documentViewModel in Documents.ToList())
            {
                var tableViewModel = documentViewModel as TableWindowViewModel;
                var layoutViewModel = documentViewModel as LayoutViewModel;
                // Each document type is refreshed its own way: the database view receives the
                // session again and reloads its layers.
                if (documentViewModel is DatabaseViewViewModel databaseViewViewModel)
                {
                    databaseViewViewModel.SetDbSession(_dbSession);
                    databaseViewViewModel.UpdateLayers(null);
                }
                else if (documentViewModel is ObjectBrowserWindowViewModel objectBrowserWindowViewModel)
                {
                    if (objectBrowserWindowViewModel.CurrentObject != null)
                    {
                        // The browsed object is fetched again by object ID because the cached
                        // instance was just discarded.
                        objectBrowserWindowViewModel.CurrentObject = _dbSession.DbFacade.GetObjectByObjectId(objectBrowserWindowViewModel.CurrentObject.ObjectId);
                        objectBrowserWindowViewModel.Refresh(true);
                    }
                }

                else if (documentViewModel is GISViewViewModel gisVm)
                {
                    gisVm.MapToolsContainer?.Refresh();
                    gisVm.UpdateTocControl();  // Before!
                    // Updates every child of the first tree item in the GIS view's tables panel,
                    // then each table and map inside that GIS view.
                    foreach (var viewModel in (gisVm.GISViewTablesViewModel.TreeItems[0].Children))
                    {
                        viewModel.Update();
                    }
                    foreach (var item in gisVm.Documents)
                    {
                        if (item is TableWindowViewModel twvm)
                        {
                            ((GISTable)twvm.Table).Refresh();
                        }
                        else if (item is GISViewMapViewModel gvmvm)
                        {
                            gvmvm.UpdateLayers(null);
                        }
                    }
                }
                else if (tableViewModel != null)
                {
                    // Tables not bound to the database view reload from their own source.
                    tableViewModel.RefreshTableFromSource();
                }
                else if (documentViewModel is ThumbnailViewModel)
                {
                    ProjectWindowViewModel.UpdateThumbnailView();
                }
                else
                {
                    // For any other type layoutViewModel is null and nothing happens; a layout
                    // refreshes its map tools container.
                    layoutViewModel?.MapToolsContainer?.Refresh();
                }
            }

            // The progress dialog is closed only if this call opened it.
            if (openProgressDialog)
            {
                ProgressDialogManager.CloseProgress();
            }
            _isUpdating = false;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The wizard gets the database view and, when the active content is a GIS view, that view;
        /// otherwise null.
        /// </summary>
        private void SummationAction(object param)
        {
            var vm = new SummationWizardViewModel(_dbSession, ProjectWindowViewModel.DatabaseViewViewModel, ActiveContentViewModel as GISViewViewModel);
            DialogService.Instance.ShowDialog<SummationWizard>(this, vm);
        }

        /// <summary>
        /// Asks for a project file; if the user cancels or loading throws (the error is only
        /// logged), the open project stays as it is.
        /// </summary>
        private void OpenProjectAction(object param)
        {
            OpenFileDialogViewModel dlgVm = new OpenFileDialogViewModel();
            dlgVm.DefaultExt = ".ipf";
            dlgVm.Filter = Strings.IpfFileFilter;
            bool? showOpenFileDialog = DialogService.Instance.ShowOpenFileDialog(this, dlgVm);
            if (showOpenFileDialog != true)
            {
                return;
            }
            ZentafenProject newProject = null;
            try
            {
                newProject = ZentafenProject.Load(dlgVm.FileName, true);
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
            }
            if (newProject != null)
            {
                OpenProject(newProject);
            }
        }

        /// <summary>
        /// Handles key presses from a global hook. F5 runs before the modal-window check, so it
        /// works even when a modal window is open. Other keys are ignored while this window owns a
        /// modal one.
        /// </summary>
        internal void ProcessGlobalKeyEvent(bool keyDown, int keyParam)
        {
            if (keyParam == VK_F5 && UpdateCommand.CanExecute(null))
            {
                UpdateCommand.Execute(null);
            }

            if (OwnsModalWindow) return;

            // Modifiers are compared for equality, so Ctrl+Alt+S matches neither branch, while
            // Shift+Del and Alt+Del fall to the last branch and delete.
            if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                if (keyParam == VK_S && SaveProjectAsCommand.CanExecute(null))
                {
                    SaveProjectAsCommand.Execute(null);
                    return;
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (keyParam == VK_S && SaveProjectCommand.CanExecute(null))
                {
                    SaveProjectCommand.Execute(null);
                    return;
                }
                if (keyParam == VK_O && OpenProjectCommand.CanExecute(null))
                {
                    OpenProjectCommand.Execute(null);
                    return;
                }
                if (keyParam == VK_D && AddDataCommand.CanExecute(null))
                {
                    AddDataCommand.Execute(null);
                    return;
                }
                if (keyParam == VK_P && PrintCommand.CanExecute(null))
                {
                    PrintCommand.Execute(null);
                    return;
                }
                if (keyParam == VK_F && FindCommand.CanExecute(null))
                {
                    FindCommand.Execute(null);
                    return;
                }
                if (keyParam == VK_N && NewProjectCommand.CanExecute(null))
                {
                    NewProjectCommand.Execute(null);
                    return;
                }
            }
            else
            {
                // Edit
                if (keyParam == VK_DEL)
                {
                    // Del is sent to the active map, which deletes there; with no active map
                    // nothing happens.
                    ActiveMapViewModel?.DeleteButtonClick();
                    return;
                }
                // F2 goes to a GIS view, or else to an edit view map, and is then also offered to
                // a scene sketch.
                if (keyParam == VK_F2)
                {
                    var gisViewViewModel = ActiveMapViewModel as GISViewViewModel;
                    if (gisViewViewModel != null)
                    {
                        gisViewViewModel.OnKeyPress(Key.F2);
                    }
                    else
                    {
                        var editViewMapViewModel = ActiveMapViewModel as EditViewMapViewModel;
                        if (editViewMapViewModel != null)
                        {
                            editViewMapViewModel.OnKeyPress(Key.F2);
                        }
                    }
                    var editViewSceneViewModel = (ActiveMapViewModel as EditViewViewModel)?.ActiveContentViewModel as EditViewSceneViewModel;
                    editViewSceneViewModel?.FinnishSketchF2();
                }
            }
        }

        /// <summary>
        /// Called by the database event listener. A summation recalculation event runs
        /// UpdateCommand on the UI thread at idle priority and stops there. Otherwise, without an
        /// object browser or an open session, only a save event refreshes the database map.
        /// </summary>
        private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
        {
            if (dispatchedEvents.Any(de => de.TypeOfEvent == EventType.CalculateSummationObject))
            {
                Kernel32.DebugLog("Running UpdateCommand !");
                // Dispatcher.Invoke waits until the update has run on the UI thread; Execute is
                // called directly, so the _isUpdating predicate is not checked on this path.
                Application.Current.Dispatcher.Invoke(() => { UpdateCommand.Execute(null); },
                    DispatcherPriority.ApplicationIdle);
                EditViewMapViewModel.UpdateDbWasRequired = true;
                return;
            }
            if (ObjectBrowserWindowViewModel == null || _dbSession == null || _dbSession.SessionState == SessionState.Closed ||
                _dbSession.DbFacade == null)
            {
                // Just to update map
                if (dispatchedEvents.Any(de => de.TypeOfEvent == EventType.SaveDatabase))
                {
                    ProjectWindowViewModel.DatabaseViewViewModel.RefreshMap();
                }
                return;
            }
            // Deleted and edited objects are read from the listener's queues here.
            var deletedObjectIds = _dbEventListener.GetDeletedObjectsFromQueue().Select(obj => obj.ObjectId).ToHashSet();

            if (ObjectBrowserWindowViewModel.CurrentObject != null && deletedObjectIds.Contains(ObjectBrowserWindowViewModel.CurrentObject.ObjectId))
            {
                // If the browsed object was deleted, the browser is closed, which removes and
                // disposes it through UpdateSingleDocument.
                ObjectBrowserWindowViewModel = null;
            }

            HashSet<int> editedObjects = _dbEventListener.GetEditedObjectsFromQueue();

            // A browser is reactivated, which reloads it, when its current object or any child or
            // parent relation involves an edited object; otherwise it is skipped.
            foreach (var documentViewModel in Documents.ToList())
            {
                var viewModel = documentViewModel as ObjectBrowserWindowViewModel;
                if (viewModel?.CurrentObject != null)
                {
                    if (!editedObjects.Contains(viewModel.CurrentObject.ObjectId))
                    {
                        if (!viewModel.CurrentObject.Children.Any(or => editedObjects.Contains(or.ChildId)))
                        {
                            if (!viewModel.CurrentObject.Parent.Any(or => editedObjects.Contains(or.ParentId)))
                            {
                                continue;
                            }
                        }
                    }
                    viewModel.Activate();
                }
            }
        }

        /// <summary>
        /// Asks to save a modified project, then closes the session and clears the project unless
        /// the user cancelled. It returns None when there is no project or it is unmodified,
        /// otherwise the user's answer, or Cancel when a Yes-save left the project still modified.
        /// </summary>
        private MessageBoxResult CloseProjectAndSave()
        {
            MessageBoxResult result = MessageBoxResult.None;
            if (_currentProject == null)
            {
                return result;
            }

            // Check if need to save current project
            if (_currentProject.IsModified)
            {
                result = DialogService.Instance.ShowMessageBox(this, Strings.CurrentProjectHasUnsavedChanges,
                    Strings.ModifiedProjectOpenNewProjectCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    SaveProjectAction(null);
                }
                else
                {
                    // Answering No marks each GIS view as clean.
                    foreach (GisViewContent mapDoc in _currentProject.GISViewContents)
                    {
                        mapDoc.IsMapDocumentDirty = false;
                    }
                }
            }
            // If the save after Yes did not complete, for example because the Save As dialog was
            // cancelled, the project stays modified and the result becomes Cancel so the caller
            // stops.
            if (result == MessageBoxResult.Yes && _currentProject.IsModified)
            {
                return MessageBoxResult.Cancel;
            }
            if (result != MessageBoxResult.Cancel)
            {
                // If closing the session raises SessionState Closed, DbSession_PropertyChanged
                // clears the session and its documents before the project is set to null.
                _dbSession?.Close(true);
                CurrentProject = null;
            }

            return result;
        }

        /// <summary>
        /// The parameter is unboxed to int and passed to the database view as a one-element set; a
        /// parameter that is not an int throws.
        /// </summary>
        private void RefreshMapAction(object param)
        {
            var set = new HashSet<int> { (int)param };
            ProjectWindowViewModel.DatabaseViewViewModel.UpdateLayers(set);
        }

        private void CloseObjectBrowser(object param)
        {
            ObjectBrowserWindowViewModel = null;
        }

        /// <summary>
        /// Ignores null and documents not in Documents, so a stale tab cannot become active.
        /// </summary>
        private void OnSetActiveContent(DocumentViewModel dvm)
        {
            if (dvm == null || !Documents.Contains(dvm))
            {
                return;
            }
            ActiveContentViewModel = dvm;
        }

        #endregion

        /// <summary>
        /// The wizard gets the active GIS view and the database file name, or an empty string when
        /// disconnected; a string in param2 starts the wizard on that test file.
        /// </summary>
        private void AddDataAction(object param, object param2)
        {
            var vm = new AddDataWizardViewModel(null, null, param, null, _dbSession != null ? _dbSession.IdfFile.FileName : string.Empty);

            if (param2 is string testFile)
            {
                vm.StartWithTest(testFile);
            }

            DialogService.Instance.ShowDialog<AddDataWizard>(this, vm);
        }

        /// <summary>
        /// Only a List&lt;IObject&gt; is flashed in the database map; any other parameter is
        /// ignored.
        /// </summary>
        private void FlashInMapAction(object param)
        {
            var l = param as List<IObject>;
            if (l != null)
            {
                ProjectWindowViewModel.DatabaseViewViewModel.FlashObjectInMap(l);
            }
        }

        /// <summary>
        /// The session from the dialog is applied as is; if it is null and nothing was connected,
        /// SetDBSession returns without changing anything.
        /// </summary>
        private void ConnectToDBAction(object param)
        {
            var vm = new ConnectToDbViewModel(useDataAccess: true);
            DialogService.Instance.ShowDialog<ConnectToDbDialog>(this, vm);
            SetDBSession(vm.DbSession);
        }

        /// <summary>
        /// Only closes the session after the user confirms; the SessionState change does the
        /// cleanup through DbSession_PropertyChanged.
        /// </summary>
        private void DisconnectDBAction(object param)
        {
            MessageBoxResult res = DialogService.Instance.ShowMessageBox(this, Strings.DoYouWantToDisconnect,
                                                                         Strings.Intrasis, MessageBoxButton.YesNo,
                                                                         MessageBoxImage.Question);
            if (res != MessageBoxResult.Yes)
            {
                return;
            }
            _dbSession?.Close(true);
        }

        /// <summary>
        /// Opens the add-data wizard for the active map, preloaded with a fixed test file.
        /// </summary>
        private void TestAddAction(object param)
        {
            var activeMapViewModel = ActiveMapViewModel;
            var vm = new AddDataWizardViewModel(null, null, activeMapViewModel, null, _dbSession != null ? _dbSession.IdfFile.FileName : string.Empty);
            vm.StartWithTest(@"C:\Intrasis\StartGIS_utan_Terrangkartan.qlr");
            DialogService.Instance.ShowDialog<AddDataWizard>(this, vm);
        }

        /// <summary>
        /// Debug dispatcher keyed on the string parameter: "-" and "?" dump map and control layers
        /// ("?" also the table of contents and refreshes), "+" dumps layers only, and "M" or "m"
        /// logs the COM usage report with true or false; any other value does nothing.
        /// </summary>
        private void DebugTestAction(object param)
        {
            if (param as string == "-")
            {
                ActiveMapViewModel?.MapControl?.DumpMapLayers(false);
                ActiveMapViewModel?.MapControl?.DumpLayers();
            }
            else if (param as string == "+")
            {
                ActiveMapViewModel?.MapControl?.DumpLayers();
            }
            else if (param as string == "?")
            {
                ActiveMapViewModel?.MapControl?.DumpMapLayers(false);
                ActiveMapViewModel?.MapControl?.DumpLayers();
                ActiveMapViewModel?.DumpTocLayers();
                ActiveMapViewModel?.MapControl?.Refresh();
            }
            else if (param as string == "M")
            {
                string report = _utils.get_ComUsageReport(true);
                Kernel32.DebugLog($"ComUsageReport: {report}");
            }
            else if (param as string == "m")
            {
                string report = _utils.get_ComUsageReport(false);
                Kernel32.DebugLog($"ComUsageReport: {report}");
            }
        }

        /// <summary>
        /// Picks what the child-relations wizard starts from: the object browser's current object,
        /// every row of a table with an ID column (standalone or inside a GIS view), or, in any
        /// other case, object mode with no objects.
        /// </summary>
        private void ChildRelationsAction(object param)
        {
            ChildRelationsWizardViewModel vmChildRelations = null;
            if (ActiveContentViewModel is ObjectBrowserWindowViewModel && ObjectBrowserWindowViewModel.CurrentObject != null)
            {
                vmChildRelations = new ChildRelationsWizardViewModel(_dbSession, InputDataType.Object,
                                                                     objects: new List<IObject>() { ObjectBrowserWindowViewModel.CurrentObject },
                                                                     dbViewManager: ProjectWindowViewModel.DatabaseViewViewModel);
            }
            else if (ActiveContentViewModel is TableWindowViewModel tableWindowViewModel && tableWindowViewModel.Table.HasZentafenIdColumn)
            {
                var objs = new List<IObject>();
                // UnwrappedItems holds every row, and the wizard is told through
                // createRelationsForSelectedObjectsOnly to use only those that are selected.
                foreach (var tableRow in tableWindowViewModel.Table.Rows.UnwrappedItems)
                {
                    objs.Add(tableRow.ZentafenObject);
                }
                vmChildRelations = new ChildRelationsWizardViewModel(_dbSession, InputDataType.TableLayer,
                    createRelationsForSelectedObjectsOnly: true, objects: objs,
                    dbViewManager: ProjectWindowViewModel.DatabaseViewViewModel,
                    tableName: tableWindowViewModel.Table.TableName);
            }
            else
            {
                if (ActiveContentViewModel is GISViewViewModel gisViewViewModel)
                {
                    var objs = new List<IObject>();
                    if (gisViewViewModel.ActiveContentViewModel is TableWindowViewModel twvm && twvm.Table.HasZentafenIdColumn)
                    {
                        foreach (var tableRow in twvm.Table.Rows.UnwrappedItems)
                        {
                            objs.Add(tableRow.ZentafenObject);
                        }

                        vmChildRelations = new ChildRelationsWizardViewModel(_dbSession, InputDataType.TableLayer,
                            createRelationsForSelectedObjectsOnly: true, objects: objs,
                            dbViewManager: ProjectWindowViewModel.DatabaseViewViewModel,
                            tableName:twvm.Table.TableName,
                            gisViewViewModel: (GISViewViewModel)ActiveContentViewModel);
                    }
                    else
                    {
                        vmChildRelations = new ChildRelationsWizardViewModel(_dbSession, InputDataType.Object,
                        dbViewManager: ProjectWindowViewModel.DatabaseViewViewModel);
                    }
                }
                else
                {
                    vmChildRelations = new ChildRelationsWizardViewModel(_dbSession, InputDataType.Object,
                                                                         dbViewManager: ProjectWindowViewModel.DatabaseViewViewModel);
                }
            }
            DialogService.Instance.ShowDialog<ChildRelationsWizard>(this, vmChildRelations);
        }

        /// <summary>
        /// Creates the browser with the parameter when none is open. Otherwise the parameter, an
        /// IObject, a list of them or a public ID, sets ObjectName to a public ID, resets
        /// SelectedObjects and brings the browser to the front.
        /// </summary>
        private void OpenObjectBrowser(object param)
        {
            if (ObjectBrowserWindowViewModel == null)
            {
                ObjectBrowserWindowViewModel = new ObjectBrowserWindowViewModel(
                        _dbSession,
                        ProjectWindowViewModel.DatabaseViewViewModel,
                        AddToSelectionCommand,
                        new RelayCommand(RefreshMapAction),
                        new RelayCommand(CloseObjectBrowser),
                        false,
                        param);
            }
            else if (param is IObject obj)
            {
                ObjectBrowserWindowViewModel.ObjectName = $"{obj.PublicId}";
                ObjectBrowserWindowViewModel.SelectedObjects = 
                    new ObservableCollection<KeyValuePair<int, string>>();
            
                ActiveContentViewModel = ObjectBrowserWindowViewModel;
            }
            else if (param is IList<IObject> objs)
            {
                ObjectBrowserWindowViewModel.ObjectName = $"{objs[0].PublicId}";
                ObjectBrowserWindowViewModel.SelectedObjects = 
                    new ObservableCollection<KeyValuePair<int, string>>();
                // Each list entry is "public ID, name, class name"; for example 42, "Pit" and
                // class "Feature" give "42, Pit, Feature", and ObjectName takes the first object's
                // ID.
                foreach (var item in objs)
                {
                    ObjectBrowserWindowViewModel.SelectedObjects
                        .Add(new KeyValuePair<int, string>(item.PublicId, 
                            item.PublicId + ", " + item.Name + ", " + item.Class.Name));
                }
            
                ActiveContentViewModel = ObjectBrowserWindowViewModel;
            }
            else if (param is int)
            {
                int publicId = (int)param;
                ObjectBrowserWindowViewModel.ObjectName = $"{publicId}";
                ObjectBrowserWindowViewModel.SelectedObjects = 
                    new ObservableCollection<KeyValuePair<int, string>>();
                
                ActiveContentViewModel = ObjectBrowserWindowViewModel;
            }
        }

        /// <summary>
        /// Accepts one public ID or a List&lt;int&gt; of them; any other parameter throws, and
        /// nothing happens when the database view is not open.
        /// </summary>
        private void AddToSelectionAction(object param)
        {
            if (ProjectWindowViewModel.DatabaseViewViewModel != null)
            {
                if (param is int)
                {
                    var publicId = (int)param;
                    ProjectWindowViewModel.DatabaseViewViewModel.AddToSelectionAction(publicId);

                }
                else if (param is List<int> lst)
                {
                    ProjectWindowViewModel.DatabaseViewViewModel.AddToSelectionAction(lst);
                }
                else
                {
                    throw new NotSupportedException("Only allowed to add int or List<int> to selection!");
                }
            }
        }

        /// <summary>
        /// Shows a print preview for the active document. Top-level tables, tables inside a GIS
        /// view or the edit view, and layouts each have their own path; anything else is printed as
        /// the visual bound to it. Exceptions are only logged.
        /// </summary>
        private void PrintPreviewAction(object param)
        {
            try
            {
                if (!PrintFactory.HasPrinters())
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.NoPrintersWasFound, Strings.PrintPreview, MessageBoxButton.OK,
                                                          MessageBoxImage.Information);
                    return;
                }
                if (ActiveContentViewModel is TableWindowViewModel tableWindowViewModel)
                {
                    DataTable dataTable;
                    // BusySection is held only while the table is converted to a DataTable, before
                    // the dialog opens.
                    using (new BusySection())
                    {
                        dataTable = tableWindowViewModel.Table.ToDataTable(false, true);
                    }
                    
                    PrintTable(PrintFactory.GetPrintPreviewViewModel(dataTable,
                        tableWindowViewModel.ColumnWidths, tableWindowViewModel.RowHeight), true);
                    return;
                }
                if (ActiveContentViewModel is GISViewViewModel gisViewViewModel)
                {
                    if (gisViewViewModel.ActiveContentViewModel is TableWindowViewModel twvm)
                    {
                        DataTable dataTable;
                        using (new BusySection())
                        {
                            dataTable = twvm.Table.ToDataTable(false, true);
                        }
                        
                        PrintTable(PrintFactory.GetPrintPreviewViewModel(dataTable,
                            twvm.ColumnWidths, twvm.RowHeight), true);
                        return;
                    }
                }
                if (ActiveContentViewModel is EditViewViewModel editViewViewModel)
                {
                    if (editViewViewModel.ActiveContentViewModel is TableWindowViewModel twvm)
                    {
                        DataTable dataTable;
                        using (new BusySection())
                        {
                            dataTable = twvm.Table.ToDataTable(false, true);
                        }

                        PrintTable(PrintFactory.GetPrintPreviewViewModel(dataTable,
                            twvm.ColumnWidths, twvm.RowHeight), true);
                        return;
                    }
                }
                if (ActiveContentViewModel is LayoutViewModel layoutViewModel)
                {
                    PrintLayout(layoutViewModel, true);
                    return;
                }
                PrintUIComponent(ActiveContentViewModel, true);  // Default print
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
            }
        }

        /// <summary>
        /// With preview the dialog opens; without it the preview model's print command runs at
        /// once.
        /// </summary>
        private void PrintTable(PrintPreviewDialogViewModel pPrevDlgVm, bool withPreview)
        {
            if (withPreview)
            {
                DialogService.Instance.ShowDialog<PrintPreviewDialog>(this, pPrevDlgVm);
            }
            else
            {
                pPrevDlgVm.PrintCommand.Execute(null);
            }
        }

        /// <summary>
        /// Finds the first visual in the main window whose model is this view model and prints it
        /// under the active document's title; if none is found a warning is shown instead.
        /// </summary>
        private void PrintUIComponent(BaseViewModel viewModel, bool withPreview)
        {
            var elemToPrint = VisualSearch.FindFirstChildWithModel(Application.Current.MainWindow, viewModel);
            if (elemToPrint != null)
            {
                var pPrevDlgVm = PrintFactory.GetPrintPreviewViewModel(elemToPrint, ActiveContentViewModel.Title);
                if (withPreview)
                {
                    DialogService.Instance.ShowDialog<PrintPreviewDialog>(this, pPrevDlgVm);
                }
                else
                {
                    pPrevDlgVm.PrintCommand.Execute(null);
                }
            }
            else
            {
                DialogService.Instance.ShowMessageBox(this, Strings.NoPrintableContentFound, Strings.Print, MessageBoxButton.OK,
                                                      MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// A layout is printed as its page; a map (GIS view, edit view, database view) as the
        /// visual that shows it.
        /// </summary>
        private void PrintMap(BaseViewModel mapViewModel)
        {
            if (mapViewModel is LayoutViewModel layoutViewModel)
            {
                PrintLayout(layoutViewModel, false);
                return;
            }
            PrintUIComponent(mapViewModel, false);
        }

        /// <summary>
        /// Prints the active document without a preview, checking tables first, then GIS view and
        /// edit view content, then layouts and the database view, with printing the bound visual as
        /// the fallback.
        /// </summary>
        private void PrintAction(object param)
        {
            if (!PrintFactory.HasPrinters())
            {
                DialogService.Instance.ShowMessageBox(this, Strings.NoPrintersWasFound, Strings.Print, MessageBoxButton.OK,
                                                      MessageBoxImage.Information);
                return;
            }
            var gisViewmodel = ActiveContentViewModel as GISViewViewModel;
            var editViewViewModel = ActiveContentViewModel as EditViewViewModel;
            if (ActiveContentViewModel is TableWindowViewModel tableWindowViewModel)
            {
                DataTable dataTable = tableWindowViewModel.Table.ToDataTable(false, true);
                PrintTable(PrintFactory.GetPrintPreviewViewModel(dataTable,
                    tableWindowViewModel.ColumnWidths, tableWindowViewModel.RowHeight), false);
                return;
            }
            if (gisViewmodel != null)
            {
                if (gisViewmodel.ActiveContentViewModel is TableWindowViewModel twvm)
                {
                    DataTable dataTable = twvm.Table.ToDataTable(false, true);
                    PrintTable(PrintFactory.GetPrintPreviewViewModel(dataTable,
                        twvm.ColumnWidths, twvm.RowHeight), false);
                    return;
                }
                if (gisViewmodel.ActiveContentViewModel is GISViewMapViewModel)
                {
                    PrintMap(gisViewmodel.ActiveContentViewModel);
                    return;
                }
            }
            if (editViewViewModel != null)
            {
                if (editViewViewModel.ActiveContentViewModel is TableWindowViewModel twvm)
                {
                    DataTable dataTable = twvm.Table.ToDataTable(false, true);
                    PrintTable(PrintFactory.GetPrintPreviewViewModel(dataTable,
                        twvm.ColumnWidths, twvm.RowHeight), false);
                    return;
                }
                // An edit view whose inner content is null or its map document prints its map view
                // model.
                if (editViewViewModel.ActiveContentViewModel is null || editViewViewModel.ActiveContentViewModel is EditViewMapDocumentViewModel)
                {
                    PrintMap(editViewViewModel.EditViewMapDocumentViewModel.EditViewMapViewModel);
                    return;
                }
            }
            if (ActiveContentViewModel is LayoutViewModel || ActiveContentViewModel is DatabaseViewViewModel)
            {
                PrintMap(ActiveContentViewModel);
                return;
            }

            PrintUIComponent(ActiveContentViewModel, false);   // Default print 
            if (ActiveContentViewModel is LayoutViewModel layoutViewModel)
            {
                PrintLayout(layoutViewModel, false);
            }
        }

        /// <summary>
        /// Prints the first Viewbox found in the main window as the layout page. The print ticket
        /// is created once per layout and then reused.
        /// </summary>
        private void PrintLayout(LayoutViewModel layoutViewModel, bool withPreview)
        {
            var elemToPrint = VisualSearch.FindFirstChildOfType<Viewbox>(Application.Current.MainWindow);
            if (elemToPrint != null)
            {
                if (layoutViewModel.CurrentPrintTicket == null)
                {
                    // Orientation 1 gives portrait and any other value landscape; the media size
                    // is labelled ISO A4 but uses the Viewbox's actual size, so a 794×1123 Viewbox
                    // gives 794×1123 device-independent units.
                    layoutViewModel.CurrentPrintTicket = new System.Printing.PrintTicket
                    {
                        PageOrientation = layoutViewModel.Orientation == 1 ? System.Printing.PageOrientation.Portrait : System.Printing.PageOrientation.Landscape,
                        PageMediaSize = new System.Printing.PageMediaSize(System.Printing.PageMediaSizeName.ISOA4, elemToPrint.ActualWidth, elemToPrint.ActualHeight)    // Default print size
                    };
                }
                LayoutPrintPreviewDialogViewModel pPrevDlgVm =
                    PrintFactory.GetLayoutPrintPreviewViewModel(elemToPrint, layoutViewModel.CurrentPrintTicket);
                if (withPreview)
                {
                    DialogService.Instance.ShowDialog<PrintPreviewDialog>(this, pPrevDlgVm);
                }
                else
                {
                    pPrevDlgVm.PrintCommand.Execute(null);
                }
            }
            else
            {
                DialogService.Instance.ShowMessageBox(this, Strings.NoPrintableContentFound, Strings.Print, MessageBoxButton.OK,
                                                      MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// After the options dialog the 3D bindings are refreshed, because the dialog can change
        /// the 3D option.
        /// </summary>
        private void OptionsAction(object param)
        {
            var vm = new OptionsViewModel();
            DialogService.Instance.ShowDialog<OptionsDialog>(this, vm);
            OnPropertyChanged(Have3DSupportProperty);
            OnPropertyChanged(Use3DEnvironmentProperty);
        }

        private void NewTableAction(object param)
        {
            var vm = new NewTableDialogViewModel(ProjectWindowViewModel.DatabaseViewViewModel);
            DialogService.Instance.ShowDialog<NewTableDialog>(this, vm);
        }

        private void NewShapeFileAction(object param)
        {
            var vm = new CreateShapeFileViewModel(_dbSession);
            DialogService.Instance.ShowDialog<CreateShapeFileDialog>(this, vm);
        }

        /// <summary>
        /// The active document is deactivated while the modal dialog is open and activated
        /// afterwards. A CreateObjectDialogViewModel passed as parameter is used instead of a new
        /// one.
        /// </summary>
        private void NewObjectAction(object param)
        {
            ActiveContentViewModel.Deactivate();
            var vm = param as CreateObjectDialogViewModel ?? new CreateObjectDialogViewModel(_dbSession, ProjectWindowViewModel.DatabaseViewViewModel);
            DialogService.Instance.ShowDialog<CreateObjectDialog>(this, vm);
            ActiveContentViewModel.Activate();
        }

        private void NewGeodatabaseAction(object param)
        {
            var vm = new CreateGeoDatabaseViewModel(_dbSession);
            DialogService.Instance.ShowDialog<CreateGeoDatabaseDialog>(this, vm);
        }

        /// <summary>
        /// Opens the find dialog non-modally with no owner and keeps its view model so FindCommand
        /// and SetDBSession can check and close it.
        /// </summary>
        private void FindAction(object param)
        {
            _findDialogViewModel = new FindDialogViewModel(_dbSession, ProjectWindowViewModel.DatabaseViewViewModel, BrowseObjectCommand,
                                                           AddToSelectionCommand);
            DialogService.Instance.Show<FindDialog>(null, _findDialogViewModel);
        }

        /// <summary>
        /// The selected feature layer and a table are preloaded. With no selected table, the table
        /// of the GIS view layer equal to the selected layer is used; the GIS view's map control
        /// provides the graphics.
        /// </summary>
        private void ExportAction(object param)
        {
            GISViewViewModel viewModel = (GISViewViewModel)param;
            ExportWizardViewModel vm = new ExportWizardViewModel(viewModel, null);
            ILayer layer = viewModel.GetSelectedLayer();
            if (layer is IFeatureLayer)
            {
                vm.SetLayerToExport(layer);
            }
            GISTable table = viewModel.GetSelectedTable();
            if (table == null && layer is IFeatureLayer)
            {
                var gisLayer = viewModel.GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
                if (gisLayer != null)
                {
                    table = gisLayer.GISTable;
                }
            }
            if (table != null)
            {
                vm.SetTableToExport(table);
            }

            vm.SetGraphicsToExport(MapControlManager.GetExistingGISViewManager(viewModel.GisViewContent).MapControl);
            vm.GraphicsEnabled = true;

            DialogService.Instance.ShowDialog<ExportWizard>(this, vm);
        }

        /// <summary>
        /// Refuses while the edit view is open or while the connected database has no coordinate
        /// system, then stores the database's full extent in MapUtils.DbEnvelope before the wizard
        /// opens.
        /// </summary>
        private void ImportAction(object param)
        {
            if (EditViewViewModel != null)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.TheImportWisardCantBeOpenedWhenTheEditViewIsOpen_CloseTheEditViewBeforeUsingTheImportWizard, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.None);
                return;
            }
            if (_dbSession != null && !HasDbCoordinateSystem)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.ImportWizardRequiresThatProjection_coordinateSystemIsSetInDatabaseProperties, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            MapUtils.DbEnvelope = ProjectWindowViewModel.DatabaseViewViewModel.GetFullExtent();
            var vm = new ImportWizardViewModel(_dbSession, ProjectWindowViewModel.DatabaseViewViewModel,
                                               AddToSelectionCommand);
            // The active document is deactivated during the modal wizard and activated afterwards.
            ActiveContentViewModel.Deactivate();
            DialogService.Instance.ShowDialog<ImportWizard>(this, vm);
            ActiveContentViewModel.Activate();
        }

        /// <summary>
        /// When the dialog returns true, its view model is added as a layer to the active GIS view.
        /// </summary>
        private void DisplayNEDataAction(object param)
        {
            var vm = new DisplayNEDataDialogViewModel(_dbSession, ActiveTableWindowViewModel);
            bool? result = DialogService.Instance.ShowDialog<DisplayNEDataDialog>(this, vm);
            if (result == true)
            {
                ((ActiveContentViewModel as GISViewViewModel))?.Add(vm, GisViewContentType.Layer);
            }
        }

        /// <summary>
        /// Exports survey codes to a temporary .xlsx file and opens it in Excel; errors are only
        /// logged.
        /// </summary>
        private void GetSurveyCodesAction(object param)
        {
            try
            {
                string tempFile = Path.ChangeExtension(Path.GetTempFileName(), ".xlsx");
                var options = new SortedList<string, bool>();
                options.Add("IncludeBaseGeoObjectRow", true);
                options.Add("BgColorEntireClassBlock", false);
                ProgressDialogManager.ShowProgress(this, Strings.CompilingSurveCodes, Strings.CompilingSurveCodes, ProgressType.Busy);
                ExcelMgr.ExportSurveyCodesToExcel(_dbSession, tempFile, options);
                ExcelMgr.OpenInExcel(tempFile, true);
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
            }
            finally
            {
                // When the progress dialog is still open, it waits one second and then closes it.
                if (ProgressDialogManager.IsOpen)
                {
                    Thread.Sleep(1000);
                    ProgressDialogManager.CloseProgress();
                }
            }
        }

        private void QueryAction(object param)
        {
            var vm = new QueryDialogViewModel(_dbSession, param, ProjectWindowViewModel.DatabaseViewViewModel);
            DialogService.Instance.ShowDialog<QueryDialog>(this, vm);
        }

        /// <summary>
        /// Opens or reuses the single edit view. A Table parameter opens that table; anything else
        /// opens the map and adds the parameter as data. It refuses while the connected database
        /// has no coordinate system.
        /// </summary>
        internal void OpenEditView(object param)
        {
            if (_dbSession != null && !HasDbCoordinateSystem)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.EditViewRequiresThatProjection_coordinateSystemIsSetInDatabaseProperties, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (ProjectWindowViewModel.DatabaseViewViewModel != null)
            {
                // The database's full extent is stored in MapUtils.DbEnvelope before the edit view
                // is created.
                MapUtils.DbEnvelope = ProjectWindowViewModel.DatabaseViewViewModel.GetFullExtent();
            }
            if (EditViewViewModel == null)
            {
                EditViewViewModel = new EditViewViewModel(
                    _dbSession,
                    new RelayCommand(CloseEditView),
                    BrowseObjectCommand,
                    PrintPreviewCommand, AddToSelectionCommand);
            }

            if (param is Table table)
            {
                EditViewViewModel.OpenTable(param);
                return;
            }
            EditViewViewModel.OpenMap();
            EditViewViewModel.AddData(param);
        }

        /// <summary>
        /// The edit view's map document may refuse to close. On close, the classes it changed are
        /// sent to the database view's layers before the edit view is removed and disposed.
        /// </summary>
        private void CloseEditView(object param)
        {
            if (!EditViewViewModel.EditViewMapDocumentViewModel.Closing())
            {
                return;
            }
            ProjectWindowViewModel.DatabaseViewViewModel?.UpdateLayers(EditViewViewModel.EditViewMapDocumentViewModel.GetChangedClassIds());
            EditViewViewModel = null;
        }

        /// <summary>
        /// Ignores null and stops if the save prompt is cancelled. It then checks the project's
        /// stored paths: a missing database file stops the open, while other missing sources are
        /// listed in a warning and the project is still opened.
        /// </summary>
        private void OpenProject(ZentafenProject project)
        {
            if (project == null)
            {
                return;
            }

            if (CloseProjectAndSave() == MessageBoxResult.Cancel)
            {
                return;
            }

            Stopwatch st = Stopwatch.StartNew();
            var res = project.ValidateStoredPaths();
            st.Stop();
            var seconds = (double)st.ElapsedMilliseconds / 1000;
            Kernel32.DebugLog($"project.ValidateStoredPaths() done in {seconds} seconds");
            if (res.Any())
            {
                var idfProblemPath = res.FirstOrDefault(ip => ip.DatabaseViewContent != null && ip.IdfMissing);
                if (idfProblemPath != null)
                {
                    // Idf could not be found
                    var idfMsg = string.Format(Strings.IntrasisDatabaseFileIsMissing_0_ProjectFileCantBeOpened,
                                               idfProblemPath.Path);
                    DialogService.Instance.ShowMessageBox(
                        this, idfMsg, Strings.SorryYourProjectHasErrors, MessageBoxButton.OK, MessageBoxImage.Error);
                    CurrentProject = null;
                    return;
                }
                var sbMsg = new StringBuilder(Strings.SorryYourProjectHasErrors);
                sbMsg.AppendLine();
                sbMsg.AppendLine();
                // The counter adds a blank line between entries, so each missing source is one
                // paragraph naming a GIS view, a layer or a table.
                var i = 0;
                foreach (var missingSource in res)
                {
                    if (i++ > 0)
                    {
                        sbMsg.AppendLine();
                    }
                    if (missingSource.GisViewContent != null)
                    {
                        sbMsg.AppendLine(string.Format(Strings.GISView_0_hasInvalidPath_1, missingSource.GisViewContent.Name, missingSource.Path));
                    }
                    else if (missingSource.GisLayer != null)
                    {
                        sbMsg.AppendLine(string.Format(Strings.Layer_0_hasInvalidPath_1, missingSource.GisLayer.Name, missingSource.Path));
                    }
                    else if (missingSource.GisTable != null)
                    {
                        sbMsg.AppendLine(string.Format(Strings.Table_0_hasInvalidPath_1, missingSource.GisTable.TableName, missingSource.Path));
                    }
                }
                Kernel32.DebugLog(sbMsg.ToString());
                DialogService.Instance.ShowMessageBox(
                    this, sbMsg.ToString(), Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            
            CurrentProject = project;
        }

        /// <summary>
        /// Goes through OpenProject, so the current project still gets the save prompt.
        /// </summary>
        private void NewProjectAction(object param)
        {
            OpenProject(new ZentafenProject(Strings.Untitled));
        }

        /// <summary>
        /// Asks for a file and saves the project there, starting in the database file's folder
        /// when a session is open.
        /// </summary>
        private void SaveProjectAsAction(object param)
        {
            if (CurrentProject == null)
            {
                return;
            }
            SaveFileDialogViewModel dlgVm = new SaveFileDialogViewModel();
            dlgVm.DefaultExt = ".ipf";
            dlgVm.FileName = CurrentProject.Name;
            dlgVm.Filter = Strings.IpfFileFilter;
            // Starts in the database file's folder when connected; otherwise the dialog's own
            // default folder is used.
            dlgVm.InitialDirectory = _dbSession != null ? Path.GetDirectoryName(_dbSession.IdfFile.FileName) : null;

            if (DialogService.Instance.ShowSaveFileDialog(this, dlgVm) != true)
            {
                return;
            }
            using (new BusySection())
            {
                // The progress dialog is shown unless the options disable it, and it is closed
                // when the save returns.
                if (!ZentafenOptions.GetDisableSaveProgressBar())
                {
                    ProgressDialogManager.ShowProgress(this, Strings.SavingProject, Strings.SavingProject, ProgressType.Busy);
                }

                CurrentProject.SaveAs(_dbSession, dlgVm.FileName);

                ProgressDialogManager.CloseProgress();
            }
        }

        /// <summary>
        /// Prepares each GIS view and clears its dirty flag before saving. A project that has never
        /// been saved goes to Save As; otherwise it is saved, with a string parameter passed to
        /// Save as the file.
        /// </summary>
        private void SaveProjectAction(object param)
        {
            if (!ZentafenOptions.GetDisableSaveProgressBar())
            {
                ProgressDialogManager.ShowProgress(this, Strings.SavingProject, Strings.SavingProject, ProgressType.Busy);
            }
            foreach (var gvc in CurrentProject.GISViewContents)
            {
                ProjectWindowViewModel.PrepareGisView(gvc);
                gvc.IsMapDocumentDirty = false;
            }

            if (CurrentProject.IsUnsaved)
            {
                SaveProjectAsAction(null);
            }
            else
            {
                using (new BusySection())
                {
                    string projectFile = param as string;
                    CurrentProject.Save(_dbSession, projectFile);
                }
            }
            ProgressDialogManager.CloseProgress();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Applies a 2D tool. When MapToolsContainer.SetToolOnInactiveMapViewModel allows it, the
        /// tool is also set on each inactive map. The active map gets it in its 2D container, or,
        /// for a scene, only length measuring is passed on. The toolbar records the tool in every
        /// case.
        /// </summary>
        private void SetMapTool(MapTool tool)
        {
            if (MapToolsContainer.SetToolOnInactiveMapViewModel(tool))
            {
                var countInactiveMapViewModels = InactiveMapViewModels.Count();
                if (countInactiveMapViewModels == 2)
                {
                    Kernel32.DebugLog($"InactiveMapViewModels.Count(): {countInactiveMapViewModels}");
                }
                foreach (var inactiveMapViewModel in InactiveMapViewModels)
                {
                    if (inactiveMapViewModel != null && inactiveMapViewModel.MapToolsContainer != null)
                    {
                        Kernel32.DebugLog($"SetCurrentTool({tool}, {inactiveMapViewModel})");
                        MapToolsContainer.SetCurrentTool(tool, inactiveMapViewModel.MapToolsContainer);
                    }
                }
            }

            var activeViewModel = ActiveMapViewModel;
            if (activeViewModel != null)
            {
                if (activeViewModel.MapToolsContainer != null)
                {
                    MapToolsContainer.SetCurrentTool(tool, activeViewModel.MapToolsContainer);
                }
                else if (activeViewModel.SceneToolsContainer != null && tool == MapTool.MeasureLength)
                {
                    activeViewModel.SceneToolsContainer.SetSceneTool(SceneTool.MeasureLength);
                }
            }
            CurrentMapTool = tool;
        }

        /// <summary>
        /// Fixed-step zoom is sent to both the 2D container and the scene when present; the toolbar
        /// tool becomes None because zooming is a one-time action, not a mode.
        /// </summary>
        private void ZoomFixedZoomInAction(object param)
        {
            var mapViewModel = ActiveMapViewModel;
            if (mapViewModel != null)
            {
                mapViewModel.MapToolsContainer?.ZoomFixedZoomIn();
                mapViewModel.SceneToolsContainer?.Execute(SceneAction.FixedZoomIn);
            }
            CurrentMapTool = MapTool.None;
        }

        private void ZoomFixedZoomOutAction(object param)
        {
            var mapViewModel = ActiveMapViewModel;
            if (mapViewModel != null)
            {
                mapViewModel.MapToolsContainer?.ZoomFixedZoomOut();
                mapViewModel.SceneToolsContainer?.Execute(SceneAction.FixedZoomOut);
            }
            CurrentMapTool = MapTool.None;
        }

        private void ZoomToSelectionAction(object param)
        {
            var mapViewModel = ActiveMapViewModel;
            if (mapViewModel != null)
            {
                mapViewModel.MapToolsContainer?.ZoomToSelection();
                mapViewModel.SceneToolsContainer?.Execute(SceneAction.ZoomToSelection);
            }
            CurrentMapTool = MapTool.None;
        }

        private void ZoomFullExtentAction(object param)
        {
            var mapViewModel = ActiveMapViewModel;
            if (mapViewModel != null)
            {
                mapViewModel.MapToolsContainer?.ZoomFullExtent();
                mapViewModel.SceneToolsContainer?.Execute(SceneAction.ZoomFullExtent);
            }
            CurrentMapTool = MapTool.None;
        }

        /// <summary>
        /// Extent history is 2D only; the toolbar tool becomes None afterwards.
        /// </summary>
        private void PreviousExtentAction(object param)
        {
            ActiveMapViewModel?.MapToolsContainer.PreviousExtent();
            CurrentMapTool = MapTool.None;
        }

        private void NextExtentAction(object param)
        {
            ActiveMapViewModel?.MapToolsContainer.NextExtent();
            CurrentMapTool = MapTool.None;
        }

        /// <summary>
        /// Sets the 2D identify tool when there is a 2D container and the scene identify tool when
        /// there is a scene, then shows IntrasisIdentify as current.
        /// </summary>
        private void IntrasisIdentifyAction(object param)
        {
            var mapViewModel = ActiveMapViewModel;
            if (mapViewModel == null)
            {
                return;
            }
            if (ActiveMapViewModel.MapToolsContainer != null)
            {
                SetMapTool(MapTool.IntrasisIdentify);
            }
            mapViewModel.SceneToolsContainer?.SetSceneTool(SceneTool.Identify);
            CurrentMapTool = MapTool.IntrasisIdentify;
        }

        private void IdentifyAction(object param)
        {
            var mapViewModel = ActiveMapViewModel;
            if (mapViewModel == null)
            {
                return;
            }
            SetMapTool(MapTool.Identify);
            mapViewModel.SceneToolsContainer?.SetSceneTool(SceneTool.Identify);
            CurrentMapTool = MapTool.Identify;
        }

        /// <summary>
        /// A 2D map clears its selection itself; otherwise the scene container is asked to clear
        /// its features.
        /// </summary>
        private void ClearSelectedFeaturesAction(object param)
        {
            if (ActiveMapViewModel.MapToolsContainer != null)
            {
                ActiveMapViewModel?.ClearSelectedFeatures();
            }
            else
            {
                ActiveMapViewModel.SceneToolsContainer?.Execute(SceneAction.ClearSelectedFeatures);
            }
        }

        /// <summary>
        /// Parses the typed scale text. Text that does not parse is kept, so the indexer can report
        /// it; a valid value is applied to the map, the text is cleared and the map refreshed.
        /// </summary>
        private void MapScaleEnterAction(object param)
        {
            if (ActiveMapViewModel == null)
            {
                return;
            }
            var value = MapUtils.MapScaleTextToValue(_userSetMapScale);
            if (value == null)
            {
                return;
            }
            _userSetMapScale = null;
            ActiveMapViewModel.MapToolsContainer.MapScale = value.Value;
            ActiveMapViewModel.MapToolsContainer.Refresh();
        }

        private void SummationWizardTestAction(object param)
        {
        }

        private void ChildRelationTestAction(object param)
        {
        }


        private void ImportWizardTestAction(object param)
        {
        }

        private void ShowSceneDevToolsAction(object param)
        {
            (ActiveContentViewModel as GISViewViewModel)?.ShowSceneDevTools();
            (ActiveContentViewModel as EditViewViewModel)?.ShowSceneDevTools();
        }

        private void Show3DGpuInfoAction(object param)
        {
            (ActiveContentViewModel as GISViewViewModel)?.Show3DGpuInfoAction();
            (ActiveContentViewModel as EditViewViewModel)?.Show3DGpuInfoAction();
        }

        /// <summary>
        /// Does nothing without an active scene tools container.
        /// </summary>
        private void SetSceneTool(SceneTool sceneTool)
        {
            ActiveSceneToolsContainer?.SetSceneTool(sceneTool);
        }

        public void ExecuteSceneAction(SceneAction sceneAction)
        {
            ActiveSceneToolsContainer?.Execute(sceneAction);
        }

        private void ToggleViewModeAction(object param)
        {
            ViewModeChecked = !ViewModeChecked;
        }

        /// <summary>
        /// Passes the mode to the active scene and refreshes the text and mode bindings.
        /// </summary>
        private void SetSceneViewMode(SceneViewMode sceneViewMode)
        {
            ActiveSceneToolsContainer?.SetSceneViewMode(sceneViewMode);
            OnPropertyChanged(ViewModeTextProperty);
            OnPropertyChanged(SceneViewModeProperty);
        }

        private void SetPredefinedViewAction(Predefined3DView predefinedView)
        {
            ActiveSceneToolsContainer?.SetPredefinedView(predefinedView);
        }

        /// <summary>
        /// 2D selection takes precedence when both kinds of tools are available.
        /// </summary>
        private void SelectFeaturesAction(object param)
        {
            if (IsMapToolsEnabled)
            {
                SetMapTool(MapTool.SelectFeatures);
            }
            else if (Is3DToolsEnabled)
            {
                SetSceneTool(SceneTool.SelectFeatures);
            }
        }

        private void SwitchSelectionAction(object param)
        {
            ActiveMapViewModel?.MapToolsContainer.SwitchSelection();
            CurrentMapTool = MapTool.None;
        }

        private void SelectByGraphicsAction(object param)
        {
            ActiveMapViewModel?.MapToolsContainer.SelectByGraphics();
            CurrentMapTool = MapTool.None;
        }

        /// <summary>
        /// Builds a database table for the parameter: null for the database root, a class, a
        /// subclass, or a group or selection node. Rows already selected in the database view are
        /// marked. The table is wired to the selection handlers and added through
        /// UpdateSingleDocument.
        /// </summary>
        private void OpenTableViewWindow(object param)
        {
            Table table = null;
            using (new BusySection())
            {
                if (param == null)
                {
                    // Root of database
                    string title = string.Format(Strings.RootOf_0, _dbSession.IdfFile.Name);
                    table = new IntrasisDBTable(DynamicFactory.Instance, _dbSession, title, new GisSource(), IntrasisObjectTableType.DbRoot);
                }
                else
                {
                    var classDef = param as IClassDef;
                    if (classDef != null)
                    {
                        string title = string.Format(Strings.Class_0, classDef.Name);
                        table = new IntrasisDBTable(DynamicFactory.Instance, _dbSession, title, new GisSource(classDef), IntrasisObjectTableType.DbWithZ);
                    }
                    else
                    {
                        var subclassDef = param as ISubClassDef;
                        if (subclassDef != null)
                        {
                            string title = string.Format(Strings.Subclass_0, subclassDef.Name);
                            table = new IntrasisDBTable(DynamicFactory.Instance, _dbSession, title, new GisSource(subclassDef), IntrasisObjectTableType.DbSubClass);
                        }
                        else if (param is KeyValuePair<TreeItemNodeType, Tuple<string, GetTableObjectsDelegate>> kvp)
                        {
                            if (kvp.Key == TreeItemNodeType.GroupNode)
                            {
                                string title = string.Format(Strings.Group_0, kvp.Value.Item1);
                                table = new IntrasisDBTable(DynamicFactory.Instance, _dbSession, title, kvp.Value.Item2, IntrasisObjectTableType.DbGroup);
                            }
                            else if (kvp.Key == TreeItemNodeType.SelectionNode)
                            {
                                table = new IntrasisDBTable(DynamicFactory.Instance, _dbSession, Strings.Selection, kvp.Value.Item2, IntrasisObjectTableType.DbSelection);
                            }
                        }
                    }
                }
                if (table != null)
                {
                    // Rows are marked only when the database view has a selection, matching on
                    // each row's public ID.
                    var pubIds = ProjectWindowViewModel.DatabaseViewViewModel.GetSelectedPublicIds();
                    if (pubIds != null && pubIds.Count > 0)
                    {
                        foreach (var tRow in table.Rows.UnwrappedItems)
                        {
                            tRow.IsSelected = pubIds.Contains(tRow.ZentafenObject.PublicId);
                        }
                    }
                    // Both handlers are attached before the window opens, so row clicks and bulk
                    // changes reach the map and the other tables.
                    table.OnRowSelectionChanged += DbRowTable_OnSelectionChanged;
                    table.OnSelectionChanged += Table_OnSelectionChanged;
                    var twvm = new TableWindowViewModel(_dbSession, table, true, CloseTableViewCommand,
                                                        AddToSelectionCommand, BrowseObjectCommand, QueryCommand,
                                                        OpenTablePropertiesDialog, OpenTableViewCommand,
                                                        new RelayCommand(FlashInMapAction), PrintPreviewCommand, null, null,
                                                        ProjectWindowViewModel.DatabaseViewViewModel);
                    UpdateSingleDocument(twvm);
                }
            }
        }

        /// <summary>
        /// Passes a bulk selection change in a database table to the map and to every other table.
        /// Add selects each class's IDs; Remove unselects the union; Clear clears the map. Other
        /// tables get the source table's class IDs when present, otherwise the union.
        /// </summary>
        private void Table_OnSelectionChanged(
            Table table, SortedList<int, HashSet<int>> slClassPublicIds, SelectionChange selectionChange, bool selectionChangedFromMap)
        {
            var refDbTable = table as IntrasisDBTable;
            if (refDbTable == null || slClassPublicIds.Count == 0)
            {
                return;
            }
            HashSet<int> unknownClassRemoveSet = null;
            switch (selectionChange)
            {
                case SelectionChange.Add:
                    foreach (var clsId in slClassPublicIds.Keys)
                    {
                        ProjectWindowViewModel.DatabaseViewViewModel.SelectInMapByPublicId(slClassPublicIds[clsId]);
                    }
                    break;
                case SelectionChange.Remove:
                    unknownClassRemoveSet = slClassPublicIds.Values.CombineToSingleHashSet();
                    ProjectWindowViewModel.DatabaseViewViewModel.UnselectInMap(unknownClassRemoveSet);
                    break;
                case SelectionChange.Clear:
                    ProjectWindowViewModel.DatabaseViewViewModel.ClearSelectedFeatures();
                    break;
            }
            // The the selection column of all tables!
            foreach (var activeTable in Documents.OfType<TableWindowViewModel>())
            {
                var dbTable = activeTable.Table as IntrasisDBTable;
                if (dbTable != null && dbTable != refDbTable)
                {
                    if (refDbTable.ClassDef != null && slClassPublicIds.ContainsKey(refDbTable.ClassDef.MetaId))
                    {
                        dbTable.UpdateSelectedRows(
                            slClassPublicIds[refDbTable.ClassDef.MetaId], selectionChange, true);
                    }
                    else
                    {
                        if (unknownClassRemoveSet == null)
                        {
                            unknownClassRemoveSet = slClassPublicIds.Values.CombineToSingleHashSet();
                        }
                        dbTable.UpdateSelectedRows(unknownClassRemoveSet, selectionChange, true);
                    }
                }
            }
        }

        /// <summary>
        /// Gathers row clicks made in a table while the database view is open; changes coming from
        /// the map are not gathered. The first click starts a 750 ms timer, and each later click
        /// moves it to 250 ms from then, so a quick run of clicks is flushed once, 250 ms after the
        /// last.
        /// </summary>
        private void DbRowTable_OnSelectionChanged(Table table, TableRow tableRow, bool selectionChangedFromMap)
        {
            try
            {
                // The timer callback runs on a thread-pool thread, so the sets are changed only
                // while holding this lock.
                Monitor.Enter(_hsSelectedRows);

                // Different handling of selection when user marks row in table and when selection changed in map
                if (!selectionChangedFromMap && ProjectWindowViewModel?.IsDatabaseViewOpen == true)
                {
                    if (_selectionDelayTimer == null)
                    {
                        // The timer's state is the table of the first click in the batch, and
                        // SelectionTimeProc reads that table's rows.
                        _selectionDelayTimer = new Timer(SelectionTimeProc, table, 750, Timeout.Infinite);
                    }
                    else
                    {
                        _selectionDelayTimer.Change(250, Timeout.Infinite);
                    }
                    // Used, in a short time-speam, to check if rows where marked or unmarked
                    if (tableRow.ZentafenObject == null)
                    {
                        return;
                    }

                    if (tableRow.IsSelected)
                    {
                        _hsSelectedRows.Add(tableRow.ZentafenObject.PublicId);
                        _hsUnselectedRows.Remove(tableRow.ZentafenObject.PublicId);
                    }
                    else
                    {
                        _hsSelectedRows.Remove(tableRow.ZentafenObject.PublicId);
                        _hsUnselectedRows.Add(tableRow.ZentafenObject.PublicId);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                Monitor.Exit(_hsSelectedRows);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when a selection batch is due. It takes and clears the
        /// pending sets, marks the database view to ignore map selection events, selects the
        /// table's selected rows in the map class by class, unselects removed rows, and updates
        /// every other table.
        /// </summary>
        private void SelectionTimeProc(object state)
        {
            try
            {
                var refTable = state as Table;
                var refDbTable = refTable as IntrasisDBTable;
                if (refDbTable == null)  
                {
                    return;
                }

                Monitor.Enter(_dbEventListener);

                // Cleared first, so a click during this flush starts a new timer and a new batch.
                _selectionDelayTimer = null;
                IList<TableRow> rows = refTable.Rows.UnwrappedItems;
                HashSet<int> hsSelectedRows = null, hsUnselectedRows = null;

                try
                {
                    Monitor.Enter(_hsSelectedRows);

                    // Copies are taken under the lock and the originals cleared, so clicks during
                    // the rest of the flush go to the next batch.
                    hsSelectedRows = new HashSet<int>(_hsSelectedRows, _hsSelectedRows.Comparer);
                    hsUnselectedRows = new HashSet<int>(_hsUnselectedRows, _hsUnselectedRows.Comparer);
                    _hsSelectedRows.Clear();
                    _hsUnselectedRows.Clear();
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    Monitor.Exit(_hsSelectedRows);
                }

                // While true, the map's own selection events are not sent back to the tables; the
                // finally block always resets it.
                ProjectWindowViewModel.DatabaseViewViewModel.IgnoreSelectionChangesInMap = true;

                var objectsWithZValues = refDbTable.IntrasisObjectTableType == IntrasisObjectTableType.DbWithZ;

                // A root table starts by clearing the map, so its selected rows replace the map
                // selection instead of adding to it.
                if (refDbTable.IntrasisObjectTableType == IntrasisObjectTableType.DbRoot)
                {
                    ProjectWindowViewModel.DatabaseViewViewModel.ClearSelectedFeatures();
                }

                // Groups the selected rows' public IDs by class ID; for example rows (class 5,
                // 10), (5, 11), (7, 20) give {5: {10, 11}, 7: {20}}, and each class is selected
                // separately.
                SortedList<int, HashSet<int>> slClassPublicIds = new SortedList<int, HashSet<int>>();

                foreach (var obj in rows.Where(row => row.IsSelected).Select(tableRow => tableRow.ZentafenObject))
                {
                    if (!slClassPublicIds.ContainsKey(obj.ClassId))
                    {
                        slClassPublicIds.Add(obj.ClassId, new HashSet<int>());
                    }
                    slClassPublicIds[obj.ClassId].Add(obj.PublicId);
                }

                foreach (var item in slClassPublicIds)
                {
                    var classId = item.Key;
                    var hs = item.Value;
                    ProjectWindowViewModel.DatabaseViewViewModel.SelectInMapByPublicId(hs, classId, objectsWithZValues);
                }
                // Explicit unselects are sent only for tables that are neither root nor
                // class-with-Z tables.
                if (refDbTable.IntrasisObjectTableType != IntrasisObjectTableType.DbRoot && ! objectsWithZValues)
                {
                    ProjectWindowViewModel.DatabaseViewViewModel.UnselectInMap(hsUnselectedRows);
                }
                // Mark the selection column of all tables!
                foreach (var activeTable in Documents.OfType<TableWindowViewModel>())
                {
                    var dbTable = activeTable.Table as IntrasisDBTable;
                    if (dbTable != null && dbTable != refDbTable)
                    {
                        // Removals are sent before additions.
                        if (hsUnselectedRows != null && hsUnselectedRows.Count > 0)
                        {
                            dbTable.UpdateSelectedRows(hsUnselectedRows, SelectionChange.Remove, true);
                        }
                        if (hsSelectedRows != null && hsSelectedRows.Count > 0)
                        {
                            dbTable.UpdateSelectedRows(hsSelectedRows, SelectionChange.Add, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                Monitor.Exit(_dbEventListener);
                ProjectWindowViewModel.DatabaseViewViewModel.IgnoreSelectionChangesInMap = false;
            }
        }

        private void OpenTablePropertiesDialog(GISTable table)
        {
            GisContentPropertiesHelper.OpenTablePropertiesDialog(table, this, _dbSession, null);
        }

        /// <summary>
        /// Ignores any parameter that is not a table window; otherwise it detaches the row handler,
        /// removes the window from Documents and disposes it.
        /// </summary>
        private void CloseTableViewWindow(object param)
        {
            var viewModel = param as TableWindowViewModel;
            if (viewModel == null)
            {
                return;
            }
            viewModel.Table.OnRowSelectionChanged -= DbRowTable_OnSelectionChanged;
            Documents.Remove(viewModel);
            viewModel.Dispose();
        }

        #region DragDrop

        /// <summary>
        /// Allows copy and link effects only when the tab under the pointer belongs to a GIS view;
        /// the project window's tab returns without setting any effect.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            var item = VisualSearch.FindFirstChildOfType<TabItem>(dropInfo.VisualTarget);
            if (item == null)
            {
                return;
            }
            var lc = item.Header as LayoutContent;
            if (lc?.Content is ProjectWindowViewModel)
            {
                return;
            }
            var dp = item.DataContext as LayoutContent;  
            if (dp?.Content is GISViewViewModel)
            {
                Kernel32.DebugLog("Match!");
                dropInfo.Effects = DragDropEffects.Copy | DragDropEffects.Link;
            }
        }

        /// <summary>
        /// Only writes to the debug log whether a layout document is under the drop target.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var dp = VisualSearch.FindFirstChildOfType<LayoutDocument>(dropInfo.VisualTarget);
            if (dp != null)
            {
                Kernel32.DebugLog("MainWindowViewModel.DragOver() layDoc: {0}", dp);
            }
            else
            {
                Kernel32.DebugLog("MainWindowViewModel.DragOver() layDoc: is null");
            }
        }

        #endregion

        // IDataErrorInfo

        #region Properties

        public string Error => "";

        /// <summary>
        /// Validates only the MapScale column: text that is not blank and does not parse gives
        /// Strings.InvalidScale; every other column and blank text give null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (string.CompareOrdinal(columnName, (MapScaleProperty)) == 0)
                {
                    if (!string.IsNullOrWhiteSpace(MapScale))
                    {
                        var value = MapUtils.MapScaleTextToValue(MapScale);
                        if (value == null)
                        {
                            return Strings.InvalidScale;
                        }
                    }
                }
                return null;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Lists the libraries this assembly uses, each with a name, a version read from one of its
        /// types and a project link; the helper chosen decides which of the assembly's version
        /// numbers is shown.
        /// </summary>
        public List<SoftwareInfo> BuildSoftwareInfo()
        {
            var result = new List<SoftwareInfo>();

            var version = SoftwareInfo.GetAssemblyVersion(typeof(AvalonDock.DockingManager), 3);
            result.Add(new SoftwareInfo("AvalonDock", version, "https://github.com/Dirkster99/AvalonDock"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(AvalonDock.Themes.VS2010Theme), 3);
            result.Add(new SoftwareInfo("AvalonDock.Themes.VS2010", version, "https://github.com/Dirkster99/AvalonDock"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(SvgNet.SvgFactory), 3);
            result.Add(new SoftwareInfo("SvgNet", version, "https://github.com/managed-commons/SvgNet"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(BruTile.TileInfo), 3);
            result.Add(new SoftwareInfo("BruTile", version, "https://github.com/BruTile/BruTile"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(CefSharp.AssemblyInfo), 3);
            result.Add(new SoftwareInfo("CefSharp.Common.NETCore", version, "https://github.com/cefsharp/CefSharp"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(CefSharp.Wpf.ChromiumWebBrowser), 3);
            result.Add(new SoftwareInfo("CefSharp.Wpf.NETCore", version, "https://github.com/cefsharp/CefSharp"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(CefSharp.Core.ObjectFactory), 3);
            result.Add(new SoftwareInfo("chromiumembeddedframework.runtime", version, "https://github.com/cefsharp/cef-binary"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(Xceed.Wpf.Toolkit.Core.VersionResourceDictionary), 3);
            result.Add(new SoftwareInfo("DotNetProjects.Extended.Wpf.Toolkit", version, "https://github.com/dotnetprojects/WpfExtendedToolkit"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(SVGImage.SVG.SVG), 3);
            result.Add(new SoftwareInfo("DotNetProjects.SVGImage", version, "https://github.com/dotnetprojects/SVGImage"));

            version = SoftwareInfo.GetAssemblyInfoVersion(typeof(Microsoft.Extensions.Caching.Memory.MemoryCache), 3);
            result.Add(new SoftwareInfo("Microsoft.Extensions.Caching.Memory", version, "https://dot.net/"));

            version = SoftwareInfo.GetAssemblyInfoVersion(typeof(Microsoft.Extensions.Configuration.ConfigurationBuilder), 3);
            result.Add(new SoftwareInfo("Microsoft.Extensions.Configuration", version, "https://dot.net/"));

            version = SoftwareInfo.GetAssemblyInfoVersion(typeof(Microsoft.Extensions.Configuration.FileConfigurationExtensions), 3);
            result.Add(new SoftwareInfo("Microsoft.Extensions.Configuration.FileExtensions", version, "https://dot.net/"));

            version = SoftwareInfo.GetAssemblyInfoVersion(typeof(Microsoft.Extensions.Configuration.Json.JsonConfigurationSource), 3);
            result.Add(new SoftwareInfo("Microsoft.Extensions.Configuration.Json", version, "https://dot.net/"));

            version = SoftwareInfo.GetAssemblyFileVersion(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates), 3);
            result.Add(new SoftwareInfo("Microsoft.QualityTools.Testing.Fakes", version, "http://aka.ms/MicrosoftFakes"));

            version = SoftwareInfo.GetAssemblyFileVersion(typeof(Microsoft.Xaml.Behaviors.Behavior), 3);
            result.Add(new SoftwareInfo("Microsoft.Xaml.Behaviors.Wpf", version, "https://github.com/Microsoft/XamlBehaviorsWpf"));

            version = SoftwareInfo.GetAssemblyInfoVersion(typeof(NetTopologySuite.NtsGeometryServices), 3);
            result.Add(new SoftwareInfo("NetTopologySuite", version, "https://github.com/NetTopologySuite/NetTopologySuite"));

            version = SoftwareInfo.GetAssemblyInfoVersion(typeof(NetTopologySuite.IO.GpxFile), 3);
            result.Add(new SoftwareInfo("NetTopologySuite.IO.GPX", version, "https://github.com/NetTopologySuite/NetTopologySuite"));

            version = SoftwareInfo.GetAssemblyInfoVersion(typeof(NetTopologySuite.IO.GaiaGeoReader), 3);
            result.Add(new SoftwareInfo("NetTopologySuite.IO.SpatiaLite", version, "https://github.com/NetTopologySuite/NetTopologySuite"));

            version = SoftwareInfo.GetAssemblyFileVersion(typeof(Newtonsoft.Json.JsonReader), 3);
            result.Add(new SoftwareInfo("Newtonsoft.Json", version, "https://www.newtonsoft.com/json"));

            version = SoftwareInfo.GetAssemblyFileVersion(typeof(PdfSharp.PdfSharpException), 3);
            result.Add(new SoftwareInfo("PDFsharp-WPF", version, "https://docs.pdfsharp.net/"));

            version = SoftwareInfo.GetAssemblyFileVersion(typeof(SharpVectors.Net.CacheInfo), 3);
            result.Add(new SoftwareInfo("SharpVectors.Wpf", version, "https://github.com/ElinamLLC/SharpVectors"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(ICSharpCode.SharpZipLib.Core.PathUtils), 3);
            result.Add(new SoftwareInfo("SharpZipLib", version, "https://github.com/icsharpcode/SharpZipLib"));

            version = SoftwareInfo.GetAssemblyFileVersion(typeof(SkiaSharp.GRContext), 3);
            result.Add(new SoftwareInfo("SkiaSharp", version, "https://github.com/mono/SkiaSharp"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(Svg.SvgCustomAttributeCollection), 3);
            result.Add(new SoftwareInfo("Svg", version, "https://github.com/svg-net/SVG"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(Svg.Skia.SKSvg), 3);
            result.Add(new SoftwareInfo("Svg.Skia", version, "https://github.com/wieslawsoltes/Svg.Skia"));

            return result;
        }

        /// <summary>
        /// Used only by DebugTestAction to get the COM usage report.
        /// </summary>
        private readonly MapWinGIS.Utils _utils = new MapWinGIS.UtilsClass();

        private readonly string _inputFile;
        private readonly string _user;
        private readonly string _password;
        /// <summary>
        /// Scale text typed by the user; null means the box shows the active map's current scale.
        /// </summary>
        private string _userSetMapScale;
        /// <summary>
        /// Set once the startup file handling has run; ProcessInputArguments, the CurrentProject
        /// setter and SetDBSession each check it.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// True while UpdateAction runs; UpdateCommand's predicate reads it.
        /// </summary>
        private bool _isUpdating;

        #region Fields

        /// <summary>
        /// Last map returned by ActiveMapViewModel, used as the map target while the object browser
        /// is active.
        /// </summary>
        private IMapViewModel _lastActiveMapViewModel;

        #endregion

        #region Bindings

        /// <summary>
        /// Property names passed to OnPropertyChanged and compared in the event handlers; each
        /// string must match its property name exactly or bindings will not refresh.
        /// </summary>
        public static string CurrentProjectProperty { get { return "CurrentProject"; } }
        public static string TitleProperty { get { return "Title"; } }
        public static string ProjectWindowViewModelProperty { get { return "ProjectWindowViewModel"; } }
        public static string ObjectBrowserWindowViewModelProperty { get { return "ObjectBrowserWindowViewModel"; } }
        public static string EditViewViewModelProperty { get { return "EditViewViewModel"; } }
        public static string IsProjectOpenProperty { get { return "IsProjectOpen"; } }
        public static string IsConnectedToDBProperty { get { return "IsConnectedToDB"; } }
        public static string AnchorablesProperty { get { return "Anchorables"; } }
        public static string ActiveContentViewModelProperty { get { return "ActiveContentViewModel"; } }
        public static string HaveSelectedFeaturesProperty { get { return "HaveSelectedFeatures"; } }
        public static string DefaultDataPathProperty { get { return "DefaultDataPath"; } }
        public static string TableViewWindowViewModelProperty { get { return "TableViewWindowViewModel"; } }
        public static string MapScaleProperty { get { return "MapScale"; } }
        public static string ScaleToolTipProperty { get { return "ScaleToolTip"; } }
        public static string MapScaleBoxIsEnabledProperty { get { return "MapScaleBoxIsEnabled"; } }
        public static string CurrentMapToolProperty { get { return "CurrentMapTool"; } }
        public static string Have3DSupportProperty { get { return "Have3DSupport"; } }
        public static string Use3DEnvironmentProperty { get { return "Use3DEnvironment"; } }
        public static string ViewModeCheckedProperty { get { return "ViewModeChecked"; } }
        public static string ViewModeTextProperty { get { return "ViewModeText"; } }
        public static string Scene3DToolbarForegroundProperty { get { return "Scene3DToolbarForeground"; } }
        public static string SceneViewModeProperty { get { return "SceneViewMode"; } }

        public static string SelectedSceneViewModeProperty { get { return "SelectedSceneViewMode"; } }
        public static string Is3DToolsEnabledProperty { get { return "Is3DToolsEnabled"; } }
        #endregion
    }
}
