/*
 * Drives the project window: it keeps a tree of nodes that mirrors the project's database view,
 * its GIS views with their layouts, and its graphs, and it opens, closes, deletes, clones and
 * exports the documents behind those nodes. Setting Project subscribes to the project's property
 * and collection events and rebuilds the tree. Setting DbSession opens or tears down the database
 * view and pushes the session into the open GIS views. Open documents live in the
 * GisViewViewModels, LayoutViewModels and GraphViewModels collections, and GetDocumentViewModel
 * looks a content up there, so an "open" on an open content activates the existing document
 * instead of creating a second one. Most actions come from per-node context menus built by
 * ContextMenuBuilder, and dropping tree items onto a GIS view node adds them to that view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using EventType = GongSolutions.Wpf.DragDrop.EventType;
using Zentafen.Db.Common;
using Zentafen.Common;
using Zentafen.DataAccess;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ViewModels;
using Zentafen.Map;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents.Dialogs;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// This class represent the content of the Project Window.
    /// </summary>
    public class ProjectWindowViewModel : AnchorableViewModel, IDropTarget, IDropInfoBuilder
    {
        #region Private Attributes

        // Model.
        private ZentafenProject _project;
        /// <summary>
        /// Null while disconnected. Several command predicates test it, such as Open and Close for
        /// layouts and graphs and OpenDbPropertiesCommand, so assigning DbSession changes which
        /// menu items are enabled.
        /// </summary>
        private SessionBase _dbSession;

        // Tree root nodes.
        private ProjectWindowTreeItemViewModel _rootNode;
        /// <summary>
        /// The group nodes are recreated by each PopulateTree and stay null until a project has
        /// been set, which is why the refresh methods check them for null before touching their
        /// children.
        /// </summary>
        private ProjectWindowTreeItemViewModel _dbViewGroupNode;
        private ProjectWindowTreeItemViewModel _gisViewGroupNode;
        /// <summary>
        /// Unlike the other two groups, this node is built without a context menu builder, so the
        /// graphs group itself has no right-click menu; the graph nodes under it still get one.
        /// </summary>
        private ProjectWindowTreeItemViewModel _graphViewsNode;

        // Commands.
        private readonly ICommand _loginCommand;
        private readonly ICommand _logoffCommand;
        private readonly ICommand _connectToDbCommand;
        private readonly ICommand _disconnectToDbCommand;
        private readonly ICommand _browseObjectCommand;
        private readonly ICommand _addToSelectionCommand;
        /// <summary>
        /// The only command field created by this class rather than passed in: the constructor
        /// binds it to OpenThumbnailView, and it is handed to each new DatabaseViewViewModel.
        /// </summary>
        private readonly ICommand _openThumbnailCommand;
        private readonly ICommand _setActiveContentCommand;
        private readonly ICommand _addDataCommand;
        private readonly ICommand _editViewCommand;
        private readonly ICommand _openTableViewCommand;
        private readonly ICommand _queryDialogCommand;
        private readonly ICommand _printCommand;
        private readonly ICommand _printPreviewCommand;
        private readonly ICommand _saveProjectCommand;
        private readonly ICommand _dbAdminCommand;
        private readonly ICommand _newObjectCommand;


        // Properties.
        private DatabaseViewViewModel _databaseViewViewModel;
        /// <summary>
        /// Created on first use by OpenThumbnailView, then disposed and cleared by
        /// CloseThumbnailView.
        /// </summary>
        private ThumbnailViewModel _thumbnailViewModel;
        /// <summary>
        /// Tracks whether the database view is shown, which is separate from DatabaseViewViewModel
        /// being non-null: the view's close command only clears this flag, so the view model stays
        /// alive and OpenDatabaseView can show it again without rebuilding it.
        /// </summary>
        private bool _isDatabaseViewOpen;

        #endregion

        #region Public Properties

        /// <summary>
        /// Definition of DatabaseViewViewModelProperty.
        /// </summary>
        public static string DatabaseViewViewModelProperty => nameof(DatabaseViewViewModel);
        /// <summary>
        /// Definition of ThumbnailViewModelProperty.
        /// </summary>
        public static string ThumbnailViewModelProperty => nameof(ThumbnailViewModel);
        /// <summary>
        /// Definition of IsDatabaseViewOpenProperty.
        /// </summary>
        public static string IsDatabaseViewOpenProperty => nameof(IsDatabaseViewOpen);

        /// <summary>
        /// Raised again from whichever DatabaseViewViewModel is current, through
        /// DatabaseViewViewModel_OnSelectionChanged, so listeners keep their subscription when the
        /// database view model is replaced.
        /// </summary>
        public event DatabaseViewViewModel.MapSelectionChangedHandler OnSelectionChanged;

        /// <summary>
        /// An ICommand implementation to open database properties.
        /// </summary>
        public ICommand OpenDbPropertiesCommand { get; }

        /// <summary>
        /// An ICommand for whenever we double click a tree item.
        /// </summary>
        public ICommand TreeItemDoubleClickCommand { get; }

        /// <summary>
        /// List of available tree items.
        /// </summary>
        public ObservableCollection<ProjectWindowTreeItemViewModel> TreeItems { get; }

        /// <summary>
        /// List of GIS view view models.
        /// </summary>
        public ObservableCollection<GISViewViewModel> GisViewViewModels { get; }

        /// <summary>
        /// List of layout view models.
        /// </summary>
        public ObservableCollection<LayoutViewModel> LayoutViewModels { get; }

        /// <summary>
        /// List of graph view models.
        /// </summary>
        public ObservableCollection<GraphWindowViewModel> GraphViewModels { get; }

        /// <summary>
        /// The Database view content.
        /// </summary>
        public DatabaseViewViewModel DatabaseViewViewModel
        {
            get => _databaseViewViewModel;
            private set
            {
                if (_databaseViewViewModel == value)
                    return;

                // The previous instance is disposed here, so callers only Unload it and unhook its
                // selection event before assigning. Assigning null therefore disposes the current
                // view and drops it in one step.
                _databaseViewViewModel?.Dispose();
                _databaseViewViewModel = value;

                // The node is rebuilt on every change of the view model; RefreshDatabaseViewNode
                // itself decides from the session and the project's database view content whether
                // a node is shown.
                RefreshDatabaseViewNode();

                // Makes WPF query the CanExecute predicates again, so items such as the database
                // view's Open and Close follow the new state without waiting for user input.
                CommandManager.InvalidateRequerySuggested();

                OnPropertyChanged(DatabaseViewViewModelProperty);
            }
        }

        /// <summary>
        /// Indicate the presence of a database view content.
        /// </summary>
        public bool IsDatabaseViewOpen
        {
            get => _isDatabaseViewOpen;
            private set
            {
                if (_isDatabaseViewOpen == value)
                    return;

                _isDatabaseViewOpen = value;

                OnPropertyChanged(IsDatabaseViewOpenProperty);
            }
        }

        /// <summary>
        /// The thumbnail view content.
        /// </summary>
        public ThumbnailViewModel ThumbnailViewModel
        {
            get => _thumbnailViewModel;
            private set
            {
                if (_thumbnailViewModel == value)
                    return;

                // Unlike DatabaseViewViewModel, this setter does not dispose the previous
                // instance; CloseThumbnailView disposes it before assigning null.
                _thumbnailViewModel = value;

                OnPropertyChanged(ThumbnailViewModelProperty);

                RefreshDatabaseViewNode();

                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Database Session.
        /// </summary>
        public SessionBase DbSession
        {
            get => _dbSession;
            set
            {
                if (_dbSession == value)
                    return;

                _dbSession = value;

                // Only a loaded project can carry database view content, so the view is opened or
                // updated only in that case.
                if (_project != null)
                {
                    // Open database view.
                    if (_project.DatabaseViewContent != null && _dbSession != null)
                        OpenDatabaseView(null /* param */);

                    // Update the model with the session.
                    if (_databaseViewViewModel != null)
                    {
                        // Also covers the case where OpenDatabaseView reused an existing view
                        // model, because that path only reactivates the view and does not pass the
                        // session on.
                        _databaseViewViewModel.SetDbSession(_dbSession);
                        OnPropertyChanged(DatabaseViewViewModelProperty);
                    }
                }

                // Update the tree features requiring a session.
                if (_dbSession != null)
                {
                    // Update actions for GIS view.
                    foreach (GISViewViewModel gisViewViewModel in GisViewViewModels)
                    {
                        // Only the GIS views that are already open get the session here; views
                        // opened later receive it in OpenGisView.
                        gisViewViewModel.SetDbSession(_dbSession);
                    }
                }
                else
                {
                    // Close all database view.
                    IsDatabaseViewOpen = false;

                    // Release previously loaded data, if any.
                    if (DatabaseViewViewModel != null)
                    {
                        // The view model is unloaded and its selection event unhooked before the
                        // setter below disposes it, so no selection from a disposed view reaches
                        // OnSelectionChanged.
                        DatabaseViewViewModel.Unload();
                        DatabaseViewViewModel.OnSelectionChanged -= DatabaseViewViewModel_OnSelectionChanged;
                    }
                    DatabaseViewViewModel = null;
                    // Disconnecting also calls the static DbaSession.CloseAllSessions and
                    // GisDb.CloseAll, which close every session those classes hold.
                    DbaSession.CloseAllSessions();
                    GisDb.CloseAll();
                }

                
                // All three group nodes are rebuilt after a session change, so the database view
                // node appears or disappears; GIS view and graph nodes are recreated from the
                // project lists as well.
                UpdateNodes();
            }
        }

        /// <summary>
        /// Intrasis Project.
        /// </summary>
        public ZentafenProject Project
        {
            get => _project;
            set
            {
                // 1. Clean context.
                // ------------------------------------------------------------

                if (_project != null)
                {
                    // The old project is unhooked first so its property and collection events stop
                    // updating this tree once another project is set.
                    _project.PropertyChanged -= Project_PropertyChanged;
                    _project.GISViewContents.CollectionChanged -= Project_CollectionChanged;
                    _project.GraphContents.CollectionChanged -= Project_CollectionChanged;
                }

                // 2. Set new context.
                // ------------------------------------------------------------
                
                _project = value;
                
                // With no project, PopulateTree just empties TreeItems and the setter returns
                // without touching the database view or the open documents.
                if (_project == null)
                {
                    PopulateTree();
                    return;
                }

                // Register to events.
                _project.PropertyChanged += Project_PropertyChanged;
                // Both collections share one handler, which tells them apart by comparing the
                // sender with each collection.
                _project.GISViewContents.CollectionChanged += Project_CollectionChanged;
                _project.GraphContents.CollectionChanged += Project_CollectionChanged;

                // 3. Synchronize view.
                // ------------------------------------------------------------
                
                // Open Database View.
                if (_project.DatabaseViewContent != null && _dbSession != null)
                {
                    // The database view is opened only when the project has database view content
                    // and a session exists; otherwise any existing view is unloaded, unhooked and
                    // dropped through the setter.
                    OpenDatabaseView(null /* param */);
                }
                else
                {
                    // Close Database View.
                    if (DatabaseViewViewModel != null)
                    {
                        DatabaseViewViewModel.Unload();
                        DatabaseViewViewModel.OnSelectionChanged -= DatabaseViewViewModel_OnSelectionChanged;
                    }
                    DatabaseViewViewModel = null;
                }

                // The tree is rebuilt last so the nodes reflect the database view state settled
                // just above.
                PopulateTree();
            }
        }

        internal MainWindowViewModel MainWindowViewModel { get; }
        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mainWinViewModel">A MainWindowViewModel object.</param>
        /// <param name="loginCommand"></param>
        /// <param name="logoffCommand"></param>
        /// <param name="browseObjectCommand"></param>
        /// <param name="addToSelectionCommand"></param>
        public ProjectWindowViewModel(
            MainWindowViewModel mainWinViewModel,
            ICommand loginCommand,
            ICommand logoffCommand,
            ICommand connectToDbCommand,
            ICommand disconnectToDbCommand,
            ICommand browseObjectCommand,
            ICommand addToSelectionCommand,
            ICommand setActiveContentCommand,
            ICommand addDataCommand,
            ICommand editViewCommand,
            ICommand openTableViewCommand,
            ICommand queryDialogCommand,
            ICommand printCommand,
            ICommand printPreviewCommand,
            ICommand saveProjectCommand, 
            ICommand dbAdminCommand,
            ICommand newObjectCommand
        ) :
            base(Strings.ProjectWindow, new RelayCommand(a => { }, _ => false))
        {
            // The base receives a close command whose CanExecute always returns false, so the
            // project window offers no working close action of its own.
            MainWindowViewModel = mainWinViewModel;

            _loginCommand = loginCommand;
            _logoffCommand = logoffCommand;
            _dbAdminCommand = dbAdminCommand;
            _connectToDbCommand = connectToDbCommand;
            _disconnectToDbCommand = disconnectToDbCommand;
            _browseObjectCommand = browseObjectCommand;
            _addToSelectionCommand = addToSelectionCommand;
            _openThumbnailCommand = new RelayCommand(OpenThumbnailView);
            _setActiveContentCommand = setActiveContentCommand;
            _addDataCommand = addDataCommand;
            _editViewCommand = editViewCommand;
            _openTableViewCommand = openTableViewCommand;
            _queryDialogCommand = queryDialogCommand;
            _printCommand = printCommand;
            _printPreviewCommand = printPreviewCommand;
            _saveProjectCommand = saveProjectCommand;
            _newObjectCommand = newObjectCommand;
            
            // Properties.
            OpenDbPropertiesCommand = new RelayCommand(OpenDatabaseProperties,
                _ => _dbSession != null);
            // A double click on a tree node goes to OpenTreeItem with the node as parameter; the
            // database properties command above is enabled only while a session exists.
            TreeItemDoubleClickCommand = new RelayCommand(OpenTreeItem);
            GisViewViewModels = new ObservableCollection<GISViewViewModel>();
            LayoutViewModels = new ObservableCollection<LayoutViewModel>();
            GraphViewModels = new ObservableCollection<GraphWindowViewModel>();
            // The tree starts empty and is filled when Project is assigned.
            TreeItems = new ObservableCollection<ProjectWindowTreeItemViewModel>();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Builds the whole tree from scratch: a root named after the project, three group nodes
        /// under it, and their children from UpdateNodes. Any expansion or selection state of the
        /// old nodes is lost.
        /// </summary>
        private void PopulateTree()
        {
            // The tree is cleared before the null check, so assigning a null project empties the
            // window.
            TreeItems.Clear();
            if (_project == null) return;

            // 1. Create root node.
            // ------------------------------------------------------------
            _rootNode = new ProjectWindowTreeItemViewModel(
                _project.Name /* content */,
                ProjectWindowTreeItemType.Root /* ProjectWindowTreeItemType */,
                null /* parent */,
                ContextMenuBuilder /* ContextMenuBuilder */);
            // Root, database view group and GIS view group start expanded; the graphs group does
            // not and is expanded by AddToNewGraphView when the first graph is added.
            _rootNode.IsExpanded = true;

            // Create fixed nodes.
            _dbViewGroupNode = new ProjectWindowTreeItemViewModel(
                Strings.DatabaseView /* content */,
                ProjectWindowTreeItemType.DatabaseViewGroup /* ProjectWindowTreeItemType */,
                _rootNode /* parent */,
                ContextMenuBuilder /* ContextMenuBuilder */);
            _dbViewGroupNode.IsExpanded = true;


            _gisViewGroupNode = new ProjectWindowTreeItemViewModel(
                Strings.GISViews /* content */,
                ProjectWindowTreeItemType.GISViewsGroup /* ProjectWindowTreeItemType */,
                _rootNode /* parent */,
                ContextMenuBuilder /* ContextMenuBuilder */);
            _gisViewGroupNode.IsExpanded = true;

            _graphViewsNode = new ProjectWindowTreeItemViewModel(
                Strings.Graphs /* content */,
                ProjectWindowTreeItemType.GraphsGroup /* ProjectWindowTreeItemType */,
                _rootNode /* parent */,
                null /* ContextMenuBuilder */);

            // 2. Update nodes.
            // ------------------------------------------------------------
            UpdateNodes();

            // The group nodes get their children from UpdateNodes before they are attached to the
            // root, and the root goes into TreeItems last, so the bound view sees a complete tree
            // as soon as it appears.
            _rootNode.Children.Add(_dbViewGroupNode);
            _rootNode.Children.Add(_gisViewGroupNode);
            _rootNode.Children.Add(_graphViewsNode);
            TreeItems.Add(_rootNode);
        }

        /// <summary>
        /// The database view group holds at most one child, and only while both a session and
        /// project database view content exist.
        /// </summary>
        private void RefreshDatabaseViewNode()
        {
            // Clearing comes before the early return, so a disconnected session or a missing
            // project still removes the old node.
            _dbViewGroupNode?.Children.Clear();

            if (_project == null || _dbViewGroupNode == null)
                return;

            if (_dbSession != null && _project.DatabaseViewContent != null)
            {
                ProjectWindowTreeItemViewModel dbViewNode =
                    new ProjectWindowTreeItemViewModel(
                        _project.DatabaseViewContent,
                        _dbViewGroupNode,
                        ContextMenuBuilder);
                _dbViewGroupNode.Children.Add(dbViewNode);
            }
        }

        /// <summary>
        /// Rebuilds the GIS view nodes from a sorted copy of the project's list, so the project's
        /// own order is left as it is.
        /// </summary>
        private void RefreshGisViewNode()
        {
            if (_gisViewGroupNode == null || _project == null) return;

            // 1. Clean context.
            // ------------------------------------------------------------
            if (_gisViewGroupNode != null)
            {
                _gisViewGroupNode.Children.Clear();
            }

            // 2. Populate nodes.
            // ------------------------------------------------------------
            var gisViewsList = new List<GisViewContent>(_project.GISViewContents);
            // Case-insensitive ordinal ordering: views named "beta" and "Alpha" are shown as
            // "Alpha", "beta". Nodes added later by Project_CollectionChanged are inserted at the
            // view's index in the project list, so this ordering holds until the next full
            // refresh.
            gisViewsList.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase) );
            foreach (GisViewContent gisViewContent in gisViewsList)
            {
                ProjectWindowTreeItemViewModel gisViewNode =
                    new ProjectWindowTreeItemViewModel(gisViewContent,
                        _gisViewGroupNode,
                        ContextMenuBuilder);
                _gisViewGroupNode.Children.Add(gisViewNode);
                // A GIS view has at most one layout, shown as its only child with the view node
                // expanded; FindNodeForContent relies on this by looking only at the first child.
                if (gisViewContent.LayoutContent != null)
                {
                    ProjectWindowTreeItemViewModel layoutNode =
                        new ProjectWindowTreeItemViewModel(gisViewContent.LayoutContent, gisViewNode,
                            ContextMenuBuilder);
                    gisViewNode.Children.Add(layoutNode);
                    gisViewNode.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Graph nodes are rebuilt the same way as GIS view nodes, sorted case-insensitively by
        /// name on a copy, but they never have children.
        /// </summary>
        private void RefreshGraphsNode()
        {
            if (_graphViewsNode != null) _graphViewsNode.Children.Clear();
            if (_project == null || _graphViewsNode == null) return;

            var gisViewsList = new List<GraphContent>(_project.GraphContents);
            gisViewsList.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase) );
            foreach (GraphContent graphContent in gisViewsList)
            {
                ProjectWindowTreeItemViewModel graphNode =
                    new ProjectWindowTreeItemViewModel(graphContent, _graphViewsNode,
                        ContextMenuBuilder);
                _graphViewsNode.Children.Add(graphNode);
            }
        }

        /// <summary>
        /// Passed to each tree node and called with that node to get its right-click menu. It
        /// returns null, meaning no menu, for a null node, for a node type with no case below, or
        /// when no item was added. The menu commands capture the node's content at build time, and
        /// their CanExecute predicates are evaluated whenever WPF requeries, so items such as Open
        /// are enabled only while no document exists for that content.
        /// </summary>
        private List<MenuItem> ContextMenuBuilder(ProjectWindowTreeItemViewModel treeItem)
        {
            // Normally, there is always a bound TreeItem.
            // We'll see if any cases arise where there is no assigned TreeItem.
            if (treeItem is null)
                return null;

            var items = new List<MenuItem>();
            switch (treeItem.NodeType)
            {
                // Root actions.
                case ProjectWindowTreeItemType.Root:
                    items.Add(new MenuItemCommand(
                        Strings.Properties,
                        ImageCacheMgr.GetImage("Properties"),
                        new RelayCommand(OpenProjectProperties))
                    );
                    break;

                case ProjectWindowTreeItemType.DatabaseViewGroup:
                {
                    // The database view group offers only the injected connect command.
                    items.Add(new MenuItemCommand(Strings.ConnectToDatabase, _connectToDbCommand, false /* isChecked */));
                    break;
                }

                // Database view actions.
                case ProjectWindowTreeItemType.DatabaseView:
                    items.Add(new MenuItemCommand(
                        Strings.Login,
                        _loginCommand,
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Logoff,
                        _logoffCommand,
                        false /* isChecked */)
                    );
                    // Open is enabled while the project has database view content and the view is
                    // hidden; Close below is enabled only while it is shown.
                    items.Add(new MenuItemCommand(
                        Strings.Open,
                        new RelayCommand(OpenDatabaseView,
                            _ => _project != null && _project.DatabaseViewContent != null
                                                  && !IsDatabaseViewOpen),
                        false /* isChecked */)
                    );
                    // Close is bound to the CloseCommand.Execute of the database view model
                    // current when the menu is built; that command only clears IsDatabaseViewOpen.
                    items.Add(new MenuItemCommand(
                        Strings.Close,
                        new RelayCommand(_databaseViewViewModel.CloseCommand.Execute,
                            _ => IsDatabaseViewOpen),
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Disconnect,
                        _disconnectToDbCommand,
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Properties,
                        ImageCacheMgr.GetImage("Properties"),
                        OpenDbPropertiesCommand)
                    );
                    break;

                // GIS view group actions.
                case ProjectWindowTreeItemType.GISViewsGroup:
                    items.Add(new MenuItemCommand(
                        Strings.NewGISView,
                        ImageCacheMgr.GetImage("CreateNewGisView"),
                        new RelayCommand(CreateNewGisView))
                    );
                    break;
                // GIS view actions.
                case ProjectWindowTreeItemType.GISView:
                {
                    // The content is copied into a local so every lambda below acts on the view
                    // this menu was built for.
                    GisViewContent gisViewContent = treeItem.GISViewContent;
                    // Open is disabled for nodes whose source is marked invalid and for views that
                    // already have a document; Close needs an open document.
                    items.Add(new MenuItemCommand(Strings.Open,
                        new RelayCommand(_ => OpenGisView(gisViewContent),
                            _ => treeItem.InvalidSource == false && GetDocumentViewModel(gisViewContent) == null),
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Close,
                        new RelayCommand(_ => CloseGisView(gisViewContent),
                            _ => GetDocumentViewModel(gisViewContent) != null),
                        false /* isChecked */)
                    );
                    // Delete has no CanExecute predicate; DeleteGisView asks for confirmation
                    // instead.
                    items.Add(new MenuItemCommand(
                        Strings.Delete,
                        ImageCacheMgr.GetImage("Cross"),
                        new RelayCommand(_ => DeleteGisView(gisViewContent)))
                    );
                    items.Add(new MenuItemCommand(
                        Strings.AddData,
                        ImageCacheMgr.GetImage("Add"),
                        new RelayCommand(_ => AddDataToGisView(gisViewContent),
                            _ => treeItem.InvalidSource == false))
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Properties,
                        ImageCacheMgr.GetImage("Properties"),
                        new RelayCommand(_ => OpenGisViewProperties(gisViewContent)))
                    );
                    // CreateLayout receives the tree node rather than the content because it
                    // attaches the new layout node under it. The item is enabled only while the
                    // view has no layout, which keeps one layout per GIS view.
                    items.Add(new MenuItemCommand(
                        Strings.CreateLayout,
                        ImageCacheMgr.GetImage("LayoutNew"),
                        new RelayCommand(_ => CreateLayout(treeItem),
                            _ => treeItem.InvalidSource == false && gisViewContent != null &&
                                 gisViewContent.LayoutContent == null))
                    );

                    // Export is offered only for a valid source in a project that is not marked
                    // unsaved.
                    items.Add(new MenuItemCommand(
                        Strings.ExportGisView,
                        ImageCacheMgr.GetImage("DiskEdit"),
                        new RelayCommand((_) => ExportGisView(gisViewContent), _ => treeItem.InvalidSource == false && gisViewContent != null && !gisViewContent.ZentafenProject.IsUnsaved ))
                    );

                    // Cloning has its own save prompts in CloneGisViewAction; here it only
                    // requires a valid source.
                    items.Add(new MenuItemCommand(
                        Strings.Clone,
                        new RelayCommand(_ => CloneGisViewAction(gisViewContent), _ => treeItem.InvalidSource == false),
                        false /* isChecked */)
                    );
                    break;
                }

                // Layout group actions.
                case ProjectWindowTreeItemType.LayoutsGroup:
                    // This command is built without a parameter binding of its own, so
                    // CreateLayout receives whatever parameter the menu item supplies and does
                    // nothing unless that is a tree node.
                    items.Add(new MenuItemCommand(
                        Strings.CreateLayout,
                        new RelayCommand(CreateLayout),
                        false /* isChecked */)
                    );
                    break;
                // Layout actions.
                case ProjectWindowTreeItemType.Layout:
                {
                    LayoutContent layoutContent = treeItem.LayoutContent;
                    // Layout Open and Close both require a database session, in addition to the
                    // usual check for an existing document.
                    items.Add(new MenuItemCommand(Strings.Open,
                        new RelayCommand((_) => OpenLayout(layoutContent),
                            _ => _dbSession != null && GetDocumentViewModel(layoutContent) == null),
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Close,
                        new RelayCommand((_) => CloseLayout(layoutContent),
                            _ => _dbSession != null && GetDocumentViewModel(layoutContent) != null),
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Delete,
                        ImageCacheMgr.GetImage("Cross"),
                        new RelayCommand((_) => DeleteLayout(layoutContent))
                    ));
                    break;
                }

                case ProjectWindowTreeItemType.Graph:
                {
                    GraphContent graphContent = treeItem.GraphContent;
                    // Graph Open and Close follow the same rule as layouts: a session is required,
                    // and Open is disabled while the graph already has a window.
                    items.Add(new MenuItemCommand(Strings.Open,
                        new RelayCommand((_) => OpenGraphView(graphContent),
                            _ => _dbSession != null && GetDocumentViewModel(graphContent) == null),
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Close,
                        new RelayCommand((_) => CloseGraphView(graphContent),
                            _ => _dbSession != null && GetDocumentViewModel(graphContent) != null),
                        false /* isChecked */)
                    );
                    items.Add(new MenuItemCommand(
                        Strings.Delete,
                        ImageCacheMgr.GetImage("Cross"),
                        new RelayCommand((_) => DeleteGraphView(graphContent))
                    ));
                    break;
                }

                // Node types without a case here, such as the root's children that are not listed,
                // get no menu.
                default:
                    return null;
            }

            return items.Count > 0 ? items : null;
        }
        /// <summary>
        /// Reacts to two project properties: a name change relabels the root node, and a change of
        /// DatabaseViewContent opens or closes the database view. Any other property is ignored.
        /// </summary>
        private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ZentafenProject.NameProperty)
            {
                _rootNode.Name = _project.Name;
                return;
            }

            if (e.PropertyName == ZentafenProject.DatabaseViewContentProperty)
            {
                // Removing the content closes the view the same way the Project setter does:
                // unload, unhook, then assign null so the setter disposes it.
                if (_project.DatabaseViewContent == null)
                {
                     // Close Database View.
                    if (DatabaseViewViewModel != null)
                    {
                        DatabaseViewViewModel.Unload();
                        DatabaseViewViewModel.OnSelectionChanged -= DatabaseViewViewModel_OnSelectionChanged;
                    }
                    DatabaseViewViewModel = null;
                }
                else
                {
                    // Open Database View.
                    OpenDatabaseView(null /* param */);
                }

                return;
            }
        }

        /// <summary>
        /// Keeps the open documents and the tree in step with the project's GIS view and graph
        /// lists, choosing the list by comparing the sender with each one.
        /// </summary>
        private void Project_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender == _project.GISViewContents)
            {
                if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
                {
                    foreach (GisViewContent gvc in e.NewItems)
                    {
                        // Each added GIS view is opened as a document at once, then gets a
                        // selected node inserted at its index in the project list.
                        OpenGisView(gvc);

                        var gvcIndex = _project.GISViewContents.IndexOf(gvc);

                        // Create a node for the GIS view.
                        var gvcNode = new ProjectWindowTreeItemViewModel(gvc, _gisViewGroupNode, ContextMenuBuilder);

                        // Create a node for its layout.
                        if (gvc.LayoutContent != null)
                        {
                            ProjectWindowTreeItemViewModel layoutNode = new ProjectWindowTreeItemViewModel(
                                gvc.LayoutContent, gvcNode, ContextMenuBuilder);
                            gvcNode.Children.Add(layoutNode);
                            gvcNode.IsExpanded = true;
                        }

                        // The index comes from the project list, not from the sorted tree: with
                        // project views [A, C] and a new B appended at index 2, the node for B
                        // goes to position 2 even if the tree shows the other views in name order.
                        _gisViewGroupNode.Children.Insert(gvcIndex, gvcNode);
                        gvcNode.IsSelected = true;
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        var gvc = (GisViewContent)item;
                        // Removal closes the document with save set, which prompts when the view
                        // has unsaved map changes. If no node matches, Remove gets null and
                        // returns false, leaving the tree unchanged.
                        CloseGisView(gvc, true /* save */);
                        ProjectWindowTreeItemViewModel gViewNode =
                            _gisViewGroupNode.Children.FirstOrDefault(n => n.GISViewContent == gvc);
                        _gisViewGroupNode.Children.Remove(gViewNode);
                    }
                }
                else
                {
                    // If something nested happens in this collection, we will just reset everything.
                    GisViewViewModels.Clear();
                    // Any other change, such as a replace, move or reset, clears every GIS
                    // document without going through CloseGisView, so no save prompts appear, then
                    // reopens a document for each view in the project and rebuilds the nodes.
                    foreach (var item in _project.GISViewContents)
                    {
                        var gvc = item;
                        OpenGisView(gvc);
                    }
                    RefreshGisViewNode();
                }

                // Open, Close and similar menu items depend on which documents exist, so their
                // CanExecute state is requeried after each change.
                CommandManager.InvalidateRequerySuggested();
                return;
            }

            if (sender == _project.GraphContents)
            {
                if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        var gc = item as GraphContent;
                        // A new graph is opened right away and its node inserted at the graph's
                        // index in the project list; graphs have no child nodes to build.
                        OpenGraphView(gc);

                        var gviewIndex = _project.GraphContents.IndexOf(gc);
                        var gcNode = new ProjectWindowTreeItemViewModel(gc, _graphViewsNode,
                            ContextMenuBuilder);
                        _graphViewsNode.Children.Insert(gviewIndex, gcNode);
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
                {
                    foreach (object item in e.OldItems)
                    {
                        var gc = item as GraphContent;
                        // CloseGraphView returns at once for a null content, so items that are not
                        // GraphContent are skipped by it.
                        CloseGraphView(gc);
                        ProjectWindowTreeItemViewModel gViewNode =
                            _graphViewsNode.Children.FirstOrDefault(n => n.GraphContent == gc);
                        _graphViewsNode.Children.Remove(gViewNode);
                    }
                }
                else
                {
                    // If something nested happens in this collection, we will just reset everything.
                    GraphViewModels.Clear();
                    // As with GIS views, any other collection change drops all graph windows and
                    // reopens one per project graph before rebuilding the graph nodes.
                    foreach (var item in _project.GraphContents)
                    {
                        var gc = item;
                        OpenGraphView(gc);
                    }
                    RefreshGraphsNode();
                }

                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Open Project Properties dialog.
        /// </summary>
        private void OpenProjectProperties(object param)
        {
            // The dialog is shown with this view model as its owner and edits the current project
            // through its own view model.
            var vm = new ProjectPropertiesViewModel(_project);
            DialogService.Instance.ShowDialog<ProjectPropertiesDialog>(this, vm);
        }

        private void OpenDatabaseProperties(object param)
        {
            // Reached only through OpenDbPropertiesCommand, whose predicate requires a session, so
            // the dialog always receives a connected session.
            var vm = new DatabasePropertiesViewModel(_dbSession);
            DialogService.Instance.ShowDialog<UIComponents.Dialogs.DatabasePropertiesDialog>(this, vm);
        }

        /// <summary>
        /// Open the content of a tree item.
        /// </summary>
        private void OpenTreeItem(object param)
        {
            // Only tree nodes are handled. A double click opens the database view, a GIS view or a
            // layout; the root, the groups and graph nodes do nothing here.
            if (!(param is ProjectWindowTreeItemViewModel itemVm)) return;

                switch (itemVm.NodeType)
                {
                    case ProjectWindowTreeItemType.DatabaseView:
                        {
                            OpenDatabaseView(null);
                            break;
                        }
                    case ProjectWindowTreeItemType.GISView:
                        {
                            OpenGisView(itemVm.Content as GisViewContent);
                            break;
                        }
    
                        case ProjectWindowTreeItemType.Layout:
                            {
                                OpenLayout(itemVm.Content as LayoutContent);
                                break;
                            }
                }
        }

        /// <summary>
        /// Open Database view.
        /// </summary>
        private void OpenDatabaseView(object param)
        {
            // Database view instance already exist.
            if (DatabaseViewViewModel != null)
            {
                // An existing instance is shown again and made the active document instead of
                // being rebuilt, which keeps its loaded state.
                IsDatabaseViewOpen = true;

                _setActiveContentCommand.Execute(_databaseViewViewModel);
            }
            else
            {
                // Autoid checkbox check flag for new object creation.
                EditObjectPropertiesDialogViewModel.ResetAutoIdCheckedSavedValue();

                // Create a brand new DatabaseView.
                DatabaseViewViewModel =
                    new DatabaseViewViewModel(_project.DatabaseViewContent, 
                    this, // parent
                    new RelayCommand(_ => IsDatabaseViewOpen = false), // closeCommand
                    _browseObjectCommand,
                    _openThumbnailCommand,
                    _openTableViewCommand,
                    _queryDialogCommand,
                    _dbAdminCommand,
                    _newObjectCommand,
                    _editViewCommand);

                // The forwarding handler is hooked here and unhooked in the three places that drop
                // the view model, before each assignment of null.
                DatabaseViewViewModel.OnSelectionChanged += DatabaseViewViewModel_OnSelectionChanged;


                // Add database session only if it already open (would be open later by logging to the database in WPF, first Command line param).
                if (_dbSession != null)
                {
                    // Without a session the view is created unconnected; the DbSession setter
                    // passes the session in once one is assigned.
                    DatabaseViewViewModel.SetDbSession(_dbSession);
                }

                IsDatabaseViewOpen = true;
            }
        }

        /// <summary>
        /// Forwards the class-id-to-public-id map and the change kind to this class's
        /// OnSelectionChanged subscribers unchanged.
        /// </summary>
        private void DatabaseViewViewModel_OnSelectionChanged(SortedList<int?, HashSet<int>> slClassIdToPublicIds, SelectionChange selectionChange)
        {
            OnSelectionChanged?.Invoke(slClassIdToPublicIds, selectionChange);
        }

        /// <summary>
        /// Open Thumbnail dialog .
        /// </summary>
        private void OpenThumbnailView(object param)
        {
            // 1. Open Thumbnail view if it is not already opened.
            // ------------------------------------------------------------
            if (ThumbnailViewModel == null)
            {
                // The thumbnail view is created once and reused; later calls only reload it for
                // the new tree item.
                ThumbnailViewModel = new ThumbnailViewModel(
                    new RelayCommand(CloseThumbnailView),
                    _browseObjectCommand,
                    _addToSelectionCommand);
            }

            // 2. Load thumbnails.
            // ------------------------------------------------------------
            if (!(param is ObjectTreeItemViewModel itemVm)) return;
            // The class used for thumbnails depends on the node kind: a group node uses its
            // parent's source class, any other node uses its own. For a non-group node without a
            // source class the call ends here, after the thumbnail view has already been created.
            IClassDef classDef;
            if (itemVm.NodeType == TreeItemNodeType.GroupNode)
            {
                classDef = itemVm.Parent.GetSourceClass();
            }
            else
            {
                classDef = itemVm.GetSourceClass();
                if (classDef == null) return;
            }

            // Now that our thumbnailer is initialized...
            ThumbnailViewModel.Load(classDef, itemVm);

            // The session is set after Load, and only when connected.
            if (_dbSession != null)
            {
                ThumbnailViewModel.SetDbSession(_dbSession);
            }
        }

        /// <summary>
        /// Close Thumbnail.
        /// </summary>
        private void CloseThumbnailView(object param)
        {
            // Dispose runs before the property is cleared, since the setter only replaces the
            // reference and refreshes nodes and commands.
            ThumbnailViewModel?.Dispose();
            ThumbnailViewModel = null;
        }

        /// <summary>
        /// Refreshes Thumbnail view.
        /// </summary>
        public void UpdateThumbnailView()
        {
            // Expects an open thumbnail view, because its Node is read before anything else; the
            // view is then closed and reopened for the same node, which reloads the thumbnails.
            ObjectTreeItemViewModel node = ThumbnailViewModel.Node;

            // Reload thumbnails.
            CloseThumbnailView(null);
            OpenThumbnailView(node);
        }

        /// <summary>
        /// Rebuilds the children of all three group nodes from the current session and project
        /// lists; each refresh returns early while its group node or the project is missing.
        /// </summary>
        public void UpdateNodes()
        {
            RefreshDatabaseViewNode();
            RefreshGisViewNode();
            RefreshGraphsNode();
        }

        /// <summary>
        /// Picks the first numbered default name not yet used, then builds the view from that
        /// number. For example, if the names for 1 and 2 are taken, count ends at 3 and the view is
        /// created with 3.
        /// </summary>
        public void CreateNewGisView(object param)
        {
            // Suggest name.
            int count = 1;
            string newGisViewName = GisViewContent.GetGisViewName(count);

            // If this name has already being used, add one and test again.
            while (_project.GISViewContents.FirstOrDefault(gvc => String.Compare(gvc.Name, newGisViewName, CultureInfo.CurrentCulture, CompareOptions.None) == 0) != null)
            {
                newGisViewName = GisViewContent.GetGisViewName( ++count );
            }

            // GIS view Creation.
            GisViewContent gisViewContent = new GisViewContent(count);

            // Special case reading the spatial reference from the database during GIS view creation.
            IAttribute coordSysAttr = _dbSession?.DbFacade.GetSystemObject().GetAttribute(SystemDefinitions.AttributeCoordinateSystemMetaId /* metaId */, AttributeHandling.ReadOnly);
            if ( coordSysAttr != null )
            {
                // The coordinate system is read only with a session, since the null-conditional
                // call leaves the attribute null otherwise; the first attribute value is converted
                // to an integer spatial reference id.
                gisViewContent.CoordinateSystemSrid = Convert.ToInt32(coordSysAttr.AttributeValues[0].Value);
            }

            // Adding to the project fires Project_CollectionChanged, which opens the new view and
            // inserts a selected tree node for it.
            _project.GISViewContents.Add(gisViewContent);

        }

        /// <summary>
        /// Returns the open document for the content, activating it if it already exists, or
        /// creates, connects and registers a new one.
        /// </summary>
        public GISViewViewModel OpenGisView(GisViewContent gisViewContent)
        {
            // The close command's predicate is evaluated later, so it stays enabled only while a
            // document for this content exists.
            var gvcRelay = new RelayCommand(_ => CloseGisView(gisViewContent), _ => GetDocumentViewModel(gisViewContent) != null);

            // Already open, set as the active document.
            DocumentViewModel gvc = GetDocumentViewModel(gisViewContent);
            if (gvc != null)
            {
                _setActiveContentCommand.Execute(gvc);
                return gvc as GISViewViewModel;
            }

            var gisViewViewModel =
                new GISViewViewModel(
                    gisViewContent,
                    this, // parent
                    gvcRelay, // closeCommand
                    _browseObjectCommand,
                    _queryDialogCommand,
                    _addToSelectionCommand,
                    _printPreviewCommand,
                    _editViewCommand
                );

            // Report a progress bar while opening. This may become quite long the first time.
            ProgressDialogManager.ShowProgress(gisViewViewModel, Strings.OpeningGisView,
                Strings.OpeningGisView + ": " + gisViewContent.Name, ProgressType.Busy);


            // Add database session only if it already open (would be open later by logging to the database in WPF, first Command line param).
            if (_dbSession != null)
            {
                // The session is passed in only when connected; the DbSession setter updates every
                // open GIS view once a session is assigned.
                gisViewViewModel.SetDbSession(_dbSession);
            }

            // Add to collection.
            GisViewViewModels.Add(gisViewViewModel);
            // Adding to GisViewViewModels is what lets GetDocumentViewModel find this view
            // afterwards, so later opens reuse it.
            return gisViewViewModel;
        }

        /// <summary>
        /// Opens and validates a GIS view that has no document yet, and does nothing for one
        /// already open. While a progress dialog is shown, its message names the view being
        /// initialized.
        /// </summary>
        public void PrepareGisView(GisViewContent gisViewContent)
        {
            if (GetDocumentViewModel(gisViewContent) != null)
                return;

            if (ProgressDialogManager.IsOpen)
            {
                ProgressDialogManager.SetProgressMessage(Strings.Initializing_0_beforeSaving, gisViewContent.Name);
            }

            OpenGisView(gisViewContent).ValidateGisView();
        }

        /// <summary>
        /// Close GIS view.
        /// </summary>
        private void CloseGisView(GisViewContent gisViewContent, bool save = true)
        {

            // A prompt appears only when the caller asks for saving and the map document is dirty.
            // Yes saves next to the project file, No discards the changes, and Cancel keeps the
            // view open.
            if (save && gisViewContent.IsMapDocumentDirty)
            {
                switch (DialogService.Instance.ShowMessageBox(this,
                            string.Format(Strings.SaveGISView, gisViewContent.Name), Strings.SaveChanges,
                            MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                case MessageBoxResult.Yes:

                    try
                    {
                        // If saving throws, the method returns before the document is removed, so
                        // the unsaved view stays open with its changes.
                        SaveGisView(gisViewContent, Project.IpfFilePath);
                    }
                    catch (Exception)
                    {
                        // The view stays open so its changes are kept.
                        return;
                    }
                    break;

                // Clearing the dirty flag first matters: removing a never-saved view from the
                // project fires Project_CollectionChanged, which calls CloseGisView again with
                // save set; with the flag cleared that nested call skips the prompt and just
                // removes the document.
                case MessageBoxResult.No:

                    // Simulating project persistency. Map file physical destaion would be overwritten on next save.
                    gisViewContent.IsMapDocumentDirty = false;

                    // 1st GIS view save case - no existing map file.
                    if (string.IsNullOrEmpty(gisViewContent.MapFileName))
                    {
                        // Remove it from the GISView collection if this is a new GIS View.
                        _project.GISViewContents.Remove(gisViewContent);

                        // Remove memory gdb tables.
                        // Delete tables.
                        foreach (var gisTable in gisViewContent.Tables.Where(gisTable => gisTable.GisTableData != null))
                        {
                            // For each table that has GIS data, its rows are released, its tables
                            // deleted and their memory released; the same is then done for the
                            // tables behind the layers.
                            gisTable.GisTableData.ReleaseRows(gisTable.Rows?.UnwrappedItems);
                            gisTable.GisTableData.DeleteTables();

                            // Release table memory too.
                            gisTable.GisTableData.ReleaseTables();
                        }

                        // Delete tables from layers.
                        foreach (var gisLayer in gisViewContent.Layers.Where(gisLayer => gisLayer.GISTable?.GisTableData != null))
                        {
                            gisLayer.GISTable.GisTableData.ReleaseRows(gisLayer.GISTable.Rows?.UnwrappedItems);
                            gisLayer.GISTable.GisTableData.DeleteTables();

                            // Release table memory too.
                            gisLayer.GISTable.GisTableData.ReleaseTables();
                        }

                        // A generation-0 collection is run after the tables are released and
                        // before the workspace folder is deleted.
                        GC.Collect(0);

                        // Delete .gdb directory if there is no actual .qgs file in our context.
                        if (!string.IsNullOrEmpty(gisViewContent.WorkspaceGdbFileName) &&
                            Directory.Exists(gisViewContent.WorkspaceGdbFileName))
                        {
                            // The workspace folder is deleted recursively, with everything in it,
                            // when its name is set and the folder exists.
                            Directory.Delete(gisViewContent.WorkspaceGdbFileName, true /* recursive */);
                        }
                    }

                    break;

                case MessageBoxResult.Cancel:
                    // Cancel returns before the document is removed, so the view stays open with
                    // its changes.
                    return;
                }
            }

            // The lookup runs on a copy; when no document exists, Find returns null and Remove
            // leaves the collection unchanged.
            var copy = new List<GISViewViewModel>(GisViewViewModels);
            GISViewViewModel vm = copy.Find(gvm => gvm.GisViewContent == gisViewContent);
            GisViewViewModels.Remove(vm);
        }

        /// <summary>
        /// Asks for confirmation, then removes the view from the project and deletes its map file,
        /// its table data and its workspace folder. The dirty flag is cleared first so the close
        /// triggered by the removal does not prompt. Any exception is logged and swallowed, so a
        /// failure part way leaves the later steps undone.
        /// </summary>
        private void DeleteGisView(GisViewContent gisViewContent)
        {
            try
            {
                if (DialogService.Instance.ShowMessageBox(this,
                        string.Format(Strings.DoYouReallyWantToDelete_0, gisViewContent.Name), Strings.Intrasis, MessageBoxButton.YesNo,
                        MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                // Simulate project persistency. This is not a map file determinant factor.
                gisViewContent.IsMapDocumentDirty = false;

                // Delete GISMap file.
                _project.GISViewContents.Remove(gisViewContent);
                // The map file is deleted only when a name is set and the file exists; a
                // never-saved view has no file.
                if (!string.IsNullOrEmpty(gisViewContent.MapFileName) && File.Exists(gisViewContent.MapFileName))
                {
                    // Delete the file.
                    File.Delete(gisViewContent.MapFileName);
                }

                // Delete tables.
                foreach (var gisTable in gisViewContent.Tables.Where(gisTable => gisTable.GisTableData != null))
                {
                    gisTable.GisTableData.ReleaseRows(gisTable.Rows?.UnwrappedItems);
                    gisTable.GisTableData.DeleteTables();

                    // Release table memory too.
                    gisTable.GisTableData.ReleaseTables();
                }

                // Delete tables from layers.
                foreach (var gisLayer in gisViewContent.Layers.Where(gisLayer => gisLayer.GISTable?.GisTableData != null))
                {
                    gisLayer.GISTable.GisTableData.ReleaseRows(gisLayer.GISTable.Rows?.UnwrappedItems);
                    gisLayer.GISTable.GisTableData.DeleteTables();

                    // Release table memory too.
                    gisLayer.GISTable.GisTableData.ReleaseTables();
                }

                GC.Collect(0);

                // Delete GISMap workspace.
                if (!string.IsNullOrEmpty(gisViewContent.WorkspaceGdbFileName) && Directory.Exists(gisViewContent.WorkspaceGdbFileName))
                {
                    Directory.Delete(gisViewContent.WorkspaceGdbFileName, true /* recursive */);
                }
            }
            catch (Exception e)
            {
                // Errors are only written to the debug log; nothing is shown to the user.
                Kernel32.DebugLog( e.ToString() );
            }
        }

        private void AddDataToGisView(GisViewContent gisViewContent)
        {
            // Passes the GIS view content as the parameter of the injected add-data command.
            _addDataCommand.Execute(gisViewContent);
        }

        /// <summary>
        /// Needs an open session, because the object is fetched by public id through it. Adding the
        /// content fires Project_CollectionChanged, which opens the graph window and inserts its
        /// node.
        /// </summary>
        internal void AddToNewGraphView(int publicId)
        {
            var graphContent = new GraphContent(_dbSession.DbFacade.GetObjectByPublicId(publicId));

            ObservableCollection<GraphContent> graphContents = _project.GraphContents;
            graphContents.Add(graphContent);
            
            // A count of 1 after the add means this is the first graph, so the graphs group is
            // expanded to show it.
            if (graphContents.Count == 1)
                _graphViewsNode.IsExpanded = true;
        }

        private void OpenGraphView(GraphContent graphContent)
        {
           // Already open, set as the active document.
            DocumentViewModel vm = GetDocumentViewModel(graphContent);
            if (vm != null)
            {
                _setActiveContentCommand.Execute(vm);
                return ;
            }

            // The session is given only at construction, and the DbSession setter updates open GIS
            // views but not graph windows. The add-to-selection command goes to the database
            // view's object tree when a database view exists and does nothing otherwise.
            var graphWindowViewModel = new GraphWindowViewModel(
                this, // parent
                _dbSession,
                graphContent,
                new RelayCommand(_ => CloseGraphView(graphContent), _ => GetDocumentViewModel(graphContent) != null), // closeCommand
                _browseObjectCommand,
                new RelayCommand(p => _databaseViewViewModel?.ObjectTreeViewModel.AddToSelectionAction(p))
                );

            GraphViewModels.Add(graphWindowViewModel);
        }

        /// <summary>
        /// Returns at once for a null content or when no graph window is open; otherwise the
        /// matching window, if any, is removed from the collection.
        /// </summary>
        private void CloseGraphView(GraphContent graphContent)
        {
            if ( graphContent == null || GraphViewModels.Count == 0 )
                return ;

            var copy = new List<GraphWindowViewModel>(GraphViewModels);
            GraphWindowViewModel vm = copy.Find(lvm => lvm.GraphContent == graphContent);
            GraphViewModels.Remove(vm);
        }

        /// <summary>
        /// After confirmation the graph is removed from the project, and the collection handler
        /// closes its window and drops its node; the lookup afterwards removes the node only if it
        /// is still in the tree.
        /// </summary>
        private void DeleteGraphView(GraphContent graphContent)
        {
            if (DialogService.Instance.ShowMessageBox(this,
                    string.Format(Strings.DoYouReallyWantToDelete_0, graphContent.Name), Strings.Intrasis, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _project.GraphContents.Remove(graphContent);
                ProjectWindowTreeItemViewModel gNode = FindNodeForContent(graphContent);
                if (gNode != null && gNode.Parent != null)
                {
                    gNode.Parent.Children.Remove(gNode);
                }
            }
        }

        private void OpenGisViewProperties(GisViewContent gisViewContent)
        {
            // The dialog gets the current session, which is null while disconnected.
            var gisViewPropertiesDialogViewModel = new GISViewPropertiesDialogViewModel(gisViewContent, _dbSession);
            DialogService.Instance.ShowDialog<GISViewPropertiesDialog>(this, gisViewPropertiesDialogViewModel);
        }

        private void ExportGisView(GisViewContent gisViewContent)
        {
            // Opening the view first makes sure a validated document exists before its map control
            // manager is fetched.
            GISViewViewModel gisViewViewModel = OpenGisView(gisViewContent);
            gisViewViewModel.ValidateGisView();

            GISViewControlManager gisViewManager = MapControlManager.GetExistingGISViewManager(gisViewContent);

            // The default name comes from the map file: "maps\Site.qgs" gives "Site_copy.qgs" in
            // the "maps" folder, and Replace changes every ".qgs" in the path. Without a map file
            // the name is Untitled.qgs, placed next to the project file or, when there is none, in
            // the default data folder.
            string saveAsFileName = gisViewContent.MapFileName != null ? Path.GetFileName(gisViewContent.MapFileName.Replace(".qgs", "_copy.qgs")) : $"{Strings.Untitled}.qgs";
            string saveAsFilePath = gisViewContent.MapFileName != null ? Path.GetDirectoryName(gisViewContent.MapFileName) :
                !string.IsNullOrEmpty( gisViewContent.ZentafenProject.IpfFilePath ) ? Path.GetDirectoryName(gisViewContent.ZentafenProject.IpfFilePath) : ZentafenOptions.DefaultDataPath;

            var saveFileDialog = new SaveFileDialogViewModel()
            {
                DefaultExt = ".qgs",
                FileName = saveAsFileName,
                InitialDirectory = saveAsFilePath,
                Filter = Strings.QGISFileFilter,
                Title = Strings.ExportGisView
            };

            bool? showSaveAsDialog = DialogService.Instance.ShowSaveFileDialog(this, saveFileDialog);
            // A cancelled or closed dialog returns without writing anything.
            if (showSaveAsDialog != true)
            {
                return;
            }

            // 1. If the file name is unchanged, save it to its original place.
            // ------------------------------------------------------------
            if (saveFileDialog.FileName == gisViewContent.MapFileName)
            {
                // Choosing the view's own map file is refused with a message and nothing is
                // written.
                DialogService.Instance.ShowMessageBox(this, Strings.SaveAsFileIsTheSameAsMapDocumentFile,
                    Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            // 2. If the name has changed, save it to the new destination, but do not change the actual file.
            // ------------------------------------------------------------
            else
            {
                // The export is written through the control manager to the chosen file, and the
                // content's MapFileName is left unchanged.
                gisViewManager.SaveToQgis(saveFileDialog.FileName, 0d, 1d, true, true);
            }
        }

        private void SaveGisView(GisViewContent gvContent, string newFilePath)
        {
            try
            {
                // Reset layout.
                gvContent.LayoutContent?.RequestLayout();

                // The layout and the layers are asked to redraw before the map file is written.
                gvContent.RequestDrawLayers();

                // Built a file name for The Map view. 
                var mapTemporaryFileName = GisViewContent.BuildMapFileName(newFilePath, gvContent.Name);

                // Get the progress step.
                int pos = gvContent.ZentafenProject.GISViewContents.IndexOf(gvContent);
                // The view's share of the overall progress follows its position in the project:
                // with 4 views and this one at index 1, the step is 0.25, the start 0.25 and the
                // end 0.5.
                float gisViewStep = (float)1 / gvContent.ZentafenProject.GISViewContents.Count;
                float progressStart = (float)pos / gvContent.ZentafenProject.GISViewContents.Count;
                float progressEnd = progressStart + gisViewStep;

                gvContent.SaveToQGis(mapTemporaryFileName, progressStart, progressEnd);

                // Save the map file name.
                gvContent.MapFileName = mapTemporaryFileName;
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown so CloseGisView can catch it and keep the
                // view open; MapFileName is updated only after a successful write.
                Kernel32.DebugLog("Exception in SaveGisView(): {0}", e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Clone an existing GisView inside an IPF file. (Both layer and its actual GIS data will be duplicated within project context).
        /// </summary>
        /// <param name="gisViewContent"></param>
        private void CloneGisViewAction(GisViewContent gisViewContent)
        {
            // Clones a GIS view into the same project under a free name, with a copy of its map
            // file. The project has to be saved before and after cloning, and a view that is open
            // in 3D with scene models cannot be cloned.
            try
            {
                if (_project.IsNew)
                {
                    if (DialogService.Instance.ShowMessageBox(this,
                            Strings.TheProjectNeedToBeSavedPriorToCloning, Strings.Save, MessageBoxButton.YesNo,
                            MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;
                }
                else if (_project.IsModified)
                {
                    if (DialogService.Instance.ShowMessageBox(this,
                            Strings.TheCloningOperationWillSaveYourProject, Strings.Save, MessageBoxButton.YesNo,
                            MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;
                }

                // The 3D check applies only while the view is open. Next, a new or modified
                // project is saved, and if it is still new or modified after that, cloning stops
                // without changes.
                GISViewViewModel gVm = GisViewViewModels.FirstOrDefault(gvVm => gvVm.GisViewContent == gisViewContent);
                if (gVm != null)
                {
                    if (gVm.GisView3DSceneViewModel != null && gVm.Use3D &&
                        gisViewContent.SceneContent.Models.Any())
                    {
                        DialogService.Instance.ShowMessageBox(this, Strings.ThisGisViewContains3DModelAndCannotBeCloned,
                            "Cannot be cloned.",
                            MessageBoxButton.OK, MessageBoxImage.Stop);
                        return;
                    }
                }

                // Unsaved project? save project first! (cloning also force the save).
                // This case would occur if user does not answer the save dialog (in case of a new project) -and keeps the window with the unsaved (new) IPF opened.
                if (_project.IsNew || _project.IsModified)
                    _saveProjectCommand.Execute(null);

                // Safe check (Cloning a brand new or unsaved projects doesn't support the new (cloned) _project refresh.
                if ( _project.IsModified || _project.IsNew )
                    return ;

                // Suggest name.
                int count = 1;
                // Same numbering loop as CreateNewGisView: the number is increased until no
                // existing view has that name under the current culture's comparison.
                string newGisViewName = GisViewContent.GetGisViewName(count);

                // If this name has already being used, add one and test again.
                while (_project.GISViewContents.FirstOrDefault(gvc => String.Compare(gvc.Name, newGisViewName, CultureInfo.CurrentCulture, CompareOptions.None) == 0) != null)
                {
                    newGisViewName = GisViewContent.GetGisViewName(++count);
                }

                // Clone and return a duplicate view content.
                var clone = gisViewContent.Clone(newGisViewName);

                // Each cloned layer and table is prepared before the map file is copied; tables
                // without rows are refreshed from their source so the clone holds its own data.
                foreach (GISLayer gisLayer in clone.Layers)
                {
                    gisLayer.MakeLayerDefSameInstance();
                }

                foreach (GISTable gisTable in clone.Tables)
                {
                    // Create standalone tables.
                    if (gisTable.Rows == null)
                        gisTable.RefreshTableFromSource(false);
                }

                // Source map file name.
                string mapFileName = gisViewContent.MapFileName;

                // Build a name for the qgis project.
                string newMapFileName = clone.BuildMapFileName();

                // Any file already at the target path is deleted first, because File.Copy without
                // the overwrite flag throws when the destination exists.
                if (File.Exists(newMapFileName))
                {
                    File.Delete(newMapFileName);
                }

                // Copy its actual map file content (qgs).
                if (!String.IsNullOrWhiteSpace(newMapFileName))
                {
                    File.Copy(mapFileName, newMapFileName /* destinationFileName */);
                }

                // The clone points at its own copy of the map file before it is added to the
                // project, and the add opens it through Project_CollectionChanged.
                clone.MapFileName = newMapFileName;

                // Then add the clone to the context list.
                _project.GISViewContents.Add(clone);

                // Wait for our current view to load and display...
                Task.Run(() => ProgressDialogManager.WaitForCloseEvent?.Wait(TimeSpan.FromMinutes(10)))
                    .ContinueWith(_ =>
                    {
                        // Save the current _project to disk (qgs + Model).
                        _saveProjectCommand.Execute(newMapFileName);

                        // Runs on the UI thread, because the continuation was scheduled on the
                        // synchronization context captured here; it follows a background wait of
                        // at most ten minutes for the progress dialog's close event, or runs at
                        // once when there is no such event, and then saves the project with the
                        // new map file name as the parameter.
                        CommandManager.InvalidateRequerySuggested();

                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception e)
            {
                // Failures are only written to the debug log; whatever steps were already done,
                // such as the file copy or the add, stay in place.
                Kernel32.DebugLog( e.ToString() );
            }
        }

        /// <summary>
        /// Create a layout item that will be exclusively linked to a GISView item.
        /// </summary>
        /// <param name="param"></param>
        private void CreateLayout(object param)
        {
            // GISView node identification.
            var gViewNode = param as ProjectWindowTreeItemViewModel;
            // The parameter must be the GIS view tree node, because both the content and the node
            // the layout is attached under come from it.
            if (gViewNode == null) return;

            // Create a layout content.
            LayoutContent lc = new LayoutContent(gViewNode.GISViewContent);
            // Linking the layout to the view disables the Create Layout item from then on, which
            // keeps one layout per view.
            gViewNode.GISViewContent.LayoutContent = lc;

            // Create a node in the context menu for this layout.
            ProjectWindowTreeItemViewModel layoutNode = new ProjectWindowTreeItemViewModel(lc, gViewNode, ContextMenuBuilder);
            gViewNode.Children.Add(layoutNode);
            gViewNode.IsExpanded = true;
            // The new node is expanded and selected before the layout opens, so it is visible when
            // its document appears.
            layoutNode.IsSelected = true;

            // Open this layout.
            OpenLayout(lc);
        }

        /// <summary>
        /// Create a layout and add it to the program.
        /// </summary>
        /// <param name="layoutContent"></param>
        /// <returns></returns>
        private LayoutViewModel OpenLayout(LayoutContent layoutContent)
        {
            // The owning GIS view is found by scanning the project for the view whose layout is
            // this content.
            GisViewContent gContent = _project.GISViewContents.FirstOrDefault(gvc => gvc.LayoutContent == layoutContent);
            var closeLayout = new RelayCommand(_ => CloseLayout(layoutContent), _ => GetDocumentViewModel(layoutContent) != null);

            // Already open, set as the active document.
            DocumentViewModel vm = GetDocumentViewModel(layoutContent);
            // An open layout is activated and returned instead of being built again.
            if (vm != null)
            {
                _setActiveContentCommand.Execute(vm);
                return vm as LayoutViewModel;
            }

            // Open the GisView that owns the layout, if there is one.
            GISViewViewModel gvm = GetDocumentViewModel(gContent) as GISViewViewModel;
            // A layout needs its GIS view's document, so a view that is not open is opened and
            // validated first.
            if (gvm == null)
            {
                // GIS view context not opened: open and validate it.
                gvm = OpenGisView(gContent);
                gvm.ValidateGisView();
            }

            // New Layout.
            var layoutViewModel = new LayoutViewModel(
                _dbSession,
                layoutContent,
                gContent, // GisView content affiliated.
                gvm, // GisView View Model affiliated.
                closeLayout,
                _browseObjectCommand,
                _printCommand
            );

            // Add in collection.
            LayoutViewModels.Add(layoutViewModel);

            // Adding to LayoutViewModels registers the layout for GetDocumentViewModel, which
            // disables Open and enables Close for it.
            return layoutViewModel;
        }

        /// <summary>
        /// Close the layout window.
        /// </summary>
        /// <param name="layoutContent"></param>
        private void CloseLayout(LayoutContent layoutContent)
        {
            // Returns at once for a null content or when no layout is open; otherwise the matching
            // layout, if any, is removed from the collection.
            if (layoutContent == null || LayoutViewModels.Count == 0) return;

            // Close the layout.
            var copy = new List<LayoutViewModel>(LayoutViewModels);
            LayoutViewModel vm = copy.Find(lvm => lvm.LayoutContent == layoutContent);
            LayoutViewModels.Remove(vm);
        }

        /// <summary>
        /// Delete a layout.
        /// </summary>
        /// <param name="layoutContent"></param>
        private void DeleteLayout(LayoutContent layoutContent)
        {
            if (DialogService.Instance.ShowMessageBox(this,
                    string.Format(Strings.DoYouReallyWantToDelete_0, layoutContent.Name), Strings.Intrasis, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The owner is looked up before anything changes, because the link from view to
                // layout is what identifies it.
                GisViewContent gContent =
                    _project.GISViewContents.FirstOrDefault(gvc => gvc.LayoutContent == layoutContent);
                CloseLayout(layoutContent);
                ProjectWindowTreeItemViewModel layoutNode = FindNodeForContent(layoutContent);
                if (layoutNode != null && layoutNode.Parent != null)
                {
                    layoutNode.Parent.Children.Remove(layoutNode);
                }

                if (gContent != null)
                {
                    // Clearing the link re-enables Create Layout for the view.
                    gContent.LayoutContent = null;
                }
            }
        }

        /// <summary>
        /// Finds the open document for a content by checking its runtime type against the three
        /// document collections, searching a copy of the chosen list. Any other type, or null,
        /// gives null.
        /// </summary>
        private DocumentViewModel GetDocumentViewModel(ProjectContent projectContent)
        {
            if (projectContent is LayoutContent)
            {
                var copy = new List<LayoutViewModel>(LayoutViewModels);
                return copy.Find(lvm => lvm.LayoutContent == projectContent);
            }

            if (projectContent is GisViewContent)
            {
                var copy = new List<GISViewViewModel>(GisViewViewModels);
                return copy.Find(gvm => gvm.GisViewContent == projectContent);
            }

            if (projectContent is GraphContent)
            {
                var copy = new List<GraphWindowViewModel>(GraphViewModels);
                return copy.Find(gvm => gvm.GraphContent == projectContent);
            }

            return null;
        }

        /// <summary>
        /// Searches only the GIS view and graph groups, checking each node and its first child,
        /// which is where a GIS view keeps its layout. Returns null when nothing matches.
        /// </summary>
        private ProjectWindowTreeItemViewModel FindNodeForContent(ProjectContent content)
        {
            foreach (ProjectWindowTreeItemViewModel n in _gisViewGroupNode.Children)
            {
                if (n.Content == content)
                    return n;
                if (n.Children.Count > 0 && n.Children[0].Content == content)
                    return n.Children[0];
            }

            foreach (ProjectWindowTreeItemViewModel n in _graphViewsNode.Children)
            {
                if (n.Content == content)
                    return n;
                if (n.Children.Count > 0 && n.Children[0].Content == content)
                    return n.Children[0];
            }

            return null;
        }
        #endregion

        #region IDropTarget Members
        public void DragEnter(IDropInfo dropInfo)
        {
            // Only writes to the debug log; accepting or refusing a drop happens in DragOver.
            Kernel32.DebugLog($"ProjectWindowViewModel.DragEnter({dropInfo})");
        }

        public void DragOver(IDropInfo dropInfo)
        {
            // The effect starts as None, so every early return below refuses the drop.
            dropInfo.Effects = DragDropEffects.None;

            // Only a GIS view node is a drop zone.
            if (dropInfo.TargetItem is not ProjectWindowTreeItemViewModel { NodeType: ProjectWindowTreeItemType.GISView }) return;
            // Refused here are object tree items that are neither object nor group nodes, unless
            // the same data is also a map layer item with a background layer; data of any other
            // type passes this check.
            if (dropInfo.Data is ObjectTreeItemViewModel { NodeType: not (TreeItemNodeType.ObjectNode or TreeItemNodeType.GroupNode) } &&
                dropInfo.Data is not MapLayerTreeItemViewModel { BackgroundLayer: not null }) return;

            // Copy is required, not move.
            dropInfo.Effects = DragDropEffects.Copy | DragDropEffects.Link;
        }

        /// <summary>
        /// Takes the target node's content as a GIS view content and relies on DragOver having
        /// limited drops to GIS view nodes. The view is opened if needed, and the dropped data is
        /// added as a standalone entry.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            // Need to know which drop zone.
            if (dropInfo.TargetItem is not ProjectWindowTreeItemViewModel gisTarget) return;

            // If this vm doesn't exist, open the GisView!
            GISViewViewModel vm = GetDocumentViewModel((gisTarget.Content as GisViewContent)) as GISViewViewModel ?? OpenGisView((gisTarget.Content as GisViewContent));

            vm.Add(dropInfo.Data, GisViewContentType.Standalone);
        }


        #endregion

        #region IDropInfoBuilder Members

        /// <summary>
        /// Implementing IDropInfoBuilder lets this class create the drop info handed to DragOver
        /// and Drop; it builds the library's standard DropInfo from the event arguments.
        /// </summary>
        public IDropInfo CreateDropInfo(object sender, DragEventArgs e, DragInfo dragInfo, EventType eventType)
        {
            return new GongSolutions.Wpf.DragDrop.DropInfo(sender, e, dragInfo, eventType);
        }
        #endregion
    }
}
