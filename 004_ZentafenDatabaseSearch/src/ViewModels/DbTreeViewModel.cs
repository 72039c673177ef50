/*
 * Builds and drives the database tree. LoadTree creates a root node, detects databases inside a
 * background task and adds one checked node per result, attaching Node_PropertyChanged to the root
 * and to each database node. That handler keeps a single selected node and cascades check changes
 * down to descendants and one level up, with _ignoreIsChecked stopping the nested notifications
 * from cascading again. The context menus offer refresh, which reruns LoadTree, and promotion of
 * one database to template, which demotes any earlier template and raises
 * OnSelectedTemplateDatabase.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zentafen.DatabaseSearch.Data;
using Zentafen.Db.Common.Data;
using Zentafen.Imaging;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.DatabaseSearch.ViewModels;

public class DbTreeViewModel : BaseViewModel
{
    private readonly MainWindowViewModel _mainWindowViewModel;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DbTreeItemViewModel _selectedTreeItem;


    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ObservableCollection<DbTreeItemViewModel> _treeItems = new();

    private DbTreeItemViewModel _databasesNode;

    /// <summary>
    /// Set while a check change is cascading. The IsChecked notifications this causes on children
    /// and parent then return early.
    /// </summary>
    private bool _ignoreIsChecked;
    /// <summary>
    /// Kept from LoadTree so RefreshAction can reload with the same manager.
    /// </summary>
    private DbMgr _dbMgr;

    public DbTreeViewModel(MainWindowViewModel mainWindowViewModel)
    {
        _mainWindowViewModel = mainWindowViewModel;
    }

    public static string TreeItemsProperty
    {
        get { return "TreeItems"; }
    }

    public static string SelectedTreeItemProperty
    {
        get { return "SelectedTreeItem"; }
    }

    public static string DatabaseCountProperty
    {
        get { return "DatabaseCount"; }
    }


    public ObservableCollection<DbTreeItemViewModel> TreeItems
    {
        get => _treeItems;
        set
        {
            _treeItems = value;
            OnPropertyChanged(TreeItemsProperty);
        }
    }

    public DbTreeItemViewModel SelectedTreeItem
    {
        get => _selectedTreeItem;
        private set
        {
            if (_selectedTreeItem == value)
            {
                return;
            }

            _selectedTreeItem = value;
            OnPropertyChanged(SelectedTreeItemProperty);
        }
    }

    public int DatabaseCount { get => _databasesNode?.Children?.Count ?? 0; }
    public List<PgDatabase> ListDatabases()
    {
        // Reads only the root's direct children, filtered by check box. It dereferences
        // _databasesNode, so LoadTree must have run first.
        return _databasesNode.Children
            .Where(node => node.IsChecked) // Filter by IsChecked
            .Select(dbTreeNode => dbTreeNode.PgDatabase) // Return PgDatabase instances
            .ToList(); // Convert to List
    }

    internal async Task LoadTree(DbMgr dbMgr)
    {
        _dbMgr = dbMgr;
        _treeItems.Clear();

        // IsChecked is set in the initializer before the handler is attached, so this initial
        // check starts no cascade. The same holds for each database node below.
        _databasesNode = new DbTreeItemViewModel(DbTreeItemNodeType.DatabasesNode,
            "Zentafen Databases", ImageCacheMgr.GetImage("DataFrame16"),
            ContextMenuBuilder)
        { IsChecked = true };

        _databasesNode.PropertyChanged += Node_PropertyChanged;
        _treeItems.Add(_databasesNode);

        // Detection runs inside Task.Run, and the nodes are added only after the await returns the
        // results.
        var dbs = await Task.Run(() =>
        {
            return _dbMgr.DetectZentafenDatabases(
                _mainWindowViewModel.GetThreadPool(),
                this,
                DetectZentafenDatabasesProgress);
        });

        foreach (PgDatabase pgDatabase in dbs.Values)
        {
            var templateNode = new DbTreeItemViewModel(_databasesNode, pgDatabase, ContextMenuBuilder)
            { IsChecked = true };
            templateNode.PropertyChanged += Node_PropertyChanged;

            _databasesNode.Children.Add(templateNode);
            _databasesNode.IsExpanded = true;
        }

        // Raised by hand because DatabaseCount is computed and has no setter to notify.
        OnPropertyChanged(DatabaseCountProperty);
    }

    private void DetectZentafenDatabasesProgress(string message)
    {
        ProgressDialogManager.SetProgressMessage(message);
    }

    private List<MenuItem> ContextMenuBuilder(DbTreeItemViewModel treeItem)
    {
        if (treeItem == null)
        {
            return null;
        }

        var menus = new List<MenuItem>();

        switch (treeItem.NodeType)
        {
            case DbTreeItemNodeType.DatabasesNode:
                menus.Add(new MenuItemCommand(Strings.Refresh,
                    ImageCacheMgr.GetImage("Reset"),
                    new RelayCommand(RefreshAction)));
                break;
            // The template item's CanExecute reads treeItem.IsTemplate on each query. It therefore
            // stays current after SetNodeType, although this menu was built once in the node's
            // constructor.
            case DbTreeItemNodeType.DatabaseNode:
                menus.AddRange([
                    new MenuItemCommand(Strings.Refresh, ImageCacheMgr.GetImage("Reset"),
                        new RelayCommand(RefreshAction)),
                    new MenuItemCommand("Set as Template database", new RelayCommand(p => SetAsTemplateDatabase(treeItem), p=> treeItem.IsTemplate==false),false)
                ]);
                break;
        }

        if (menus.Count > 0) return menus;

        return null;
    }

    private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (sender is not DbTreeItemViewModel node)
            return;

        if (e.PropertyName == DbTreeItemViewModel.IsSelectedProperty)
        {
            // Clearing the old item re-enters this handler with that item as sender. It is already
            // SelectedTreeItem, so nothing changes, and the assignment below then moves the
            // selection to node.
            if (SelectedTreeItem != null)
                SelectedTreeItem.IsSelected = false;

            SelectedTreeItem = node;
            CommandManager.InvalidateRequerySuggested();
        }
        else if (e.PropertyName == DbTreeItemViewModel.IsCheckedProperty)
        {
            // For example, unchecking one of three checked databases cascades to its children. It
            // then sets the root to false, because not every root child is checked, and rechecking
            // that database sets the root back to true.
            if (_ignoreIsChecked)
                return;
            
                try
                {
                    _ignoreIsChecked = true;
                    node.SetIsCheckedOnAllChildren(node.IsChecked);

                    // The root has no parent. Returning here still runs the finally block, which
                    // resets the flag.
                    if (node.Parent == null)
                        return;
                    node.Parent.IsChecked = node.Parent.AllChildrenChecked();
                }
                finally
                {
                    _ignoreIsChecked = false;
                }
            
        }
    }

    private void RefreshAction(object param)
    {
        // Acts only when the root node is selected, and otherwise returns without reloading.
        if (SelectedTreeItem?.NodeType!= DbTreeItemNodeType.DatabasesNode)
        {
            return;
        }

        // Assigns a new collection so bindings see TreeItems change. LoadTree then fills this
        // collection through _treeItems.
        TreeItems = new ObservableCollection<DbTreeItemViewModel>();
        ProgressDialogManager.ShowProgress(this, "Identifying Zentafen databases",
            "Identifying Zentafen databases on PostgreSQL server.", ProgressType.Infinite);
        TaskUtils.WaitWithPumping(LoadTree(_dbMgr));
        ProgressDialogManager.CloseProgress();
    }

    public event EventHandler<DbTreeItemViewModel> OnSelectedTemplateDatabase;
    public void SetAsTemplateDatabase(object param)
    {
        var target = param as DbTreeItemViewModel ?? SelectedTreeItem;
        if (target == null) return;

        // Remove other templates.
        foreach (var node in _databasesNode.Children.Where(node=> node.NodeType == DbTreeItemNodeType.TemplateDatabaseNode))
        {
            node.SetNodeType(DbTreeItemNodeType.DatabaseNode);
        }

        target.SetNodeType(DbTreeItemNodeType.TemplateDatabaseNode);
        OnSelectedTemplateDatabase?.Invoke(this, target);
    }

    internal void SelectDatabase(string database)
    {
        // Changes only SelectedTreeItem and sets IsSelected on no node. An unknown name leaves
        // SelectedTreeItem null.
        SelectedTreeItem = _databasesNode.Children.FirstOrDefault(node => node.Name == database);
    }

    internal void SelectByList(List<string> dbNames)
    {
        foreach(var child in _databasesNode.Children)
        {
            // List.Contains uses default string equality, so matching is case-sensitive, and an
            // empty list unchecks every database. Each change runs Node_PropertyChanged, which
            // updates the root's check state.
            child.IsChecked = dbNames.Contains(child.Name);
        }
    }
}
