/*
 * Backs one node in a tree of GIS view tables. A node is either a category, built from a name and
 * holding child nodes, or a table node that wraps a GISTable and carries context-menu commands.
 * Open, export, query and add-to-edit-view are passed on to commands supplied by the owner. The
 * other actions run here, mostly by showing a dialog and applying its result to the table or to
 * the shared GisViewContent table list. Whenever the table's name may have changed, Update
 * re-reads it and raises a Name change so bindings refresh.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Db.Common;
using Zentafen.DataAccess;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class GisViewTablesTreeItemViewModel : BaseViewModel
    {
        private readonly ICommand _openTableViewCommand;
        private readonly ICommand _exportTableCommand;
        private readonly ICommand _queryCommand;
        private readonly ICommand _addToEditViewCommand;

        private readonly GisViewContent _gisViewContent;
        private readonly GISViewViewModel _gisViewViewModel;
        private bool _isSelected;
        private readonly SessionBase _dbSession;

        /// <summary>
        /// Category constructor: Table, the session and every command stay null, and the context
        /// menu is hidden for these nodes.
        /// </summary>
        public GisViewTablesTreeItemViewModel(string name)
        {
            Name = name;
            Icon = ImageCacheMgr.GetImage("TableMultiple");
            Children = new ObservableCollection<GisViewTablesTreeItemViewModel>();
            ContextMenuVisibility = Visibility.Hidden;
            IsExpanded = true;
        }

        /// <summary>
        /// Table constructor: GisViewContent is read from the view model once here, and copy,
        /// remove, join and link all act on that captured list.
        /// </summary>
        public GisViewTablesTreeItemViewModel(GISTable gisTable, ICommand openTableViewCommand,
            ICommand exportTableCommand, ICommand queryCommand, ICommand addToEditViewCommand,
            GISViewViewModel gisViewViewModel, SessionBase dbSession)
        {
            Table = gisTable;
            _dbSession = dbSession;
            _openTableViewCommand = openTableViewCommand;
            _exportTableCommand = exportTableCommand;
            _addToEditViewCommand = addToEditViewCommand;
            _queryCommand = queryCommand;
            _gisViewContent = gisViewViewModel.GisViewContent;
            _gisViewViewModel = gisViewViewModel;
            Name = Table.TableName;
            ContextMenuVisibility = Visibility.Visible;
            IsExpanded = false;
            Icon = Table.ImageSource;

            OpenTableCommand = new RelayCommand(OpenTableAction);
            // Refresh is disabled for ExternalTable instances.
            RefreshCommand = new RelayCommand(RefreshAction, _ => Table is not ExternalTable);
            CopyCommand = new RelayCommand(CopyAction);
            RenameTableCommand = new RelayCommand(RenameTableAction, _ => Table != null);
            RemoveCommand = new RelayCommand(RemoveAction);
            JoinCommand = new RelayCommand(JoinAction);
            LinkCommand = new RelayCommand(LinkAction);
            ExportCommand = new RelayCommand(ExportAction);
            PropertiesCommand = new RelayCommand(PropertiesAction);
            QueryCommand = new RelayCommand(QueryAction);
            AllParentRelationsCommand = new RelayCommand(AllParentRelationsAction);
            // Only an ExternalTable with IsEditable true enables this; for any other table the
            // null-conditional gives null, which does not equal true.
            AddToEditViewCommand = new RelayCommand(AddToEditViewAction, _ => (Table as ExternalTable)?.IsEditable == true);
        }

        public GISTable Table { get; }
        public string Name { get; private set; }
        public ImageSource Icon { get; protected set; }

        public Visibility ContextMenuVisibility { get; }
        public bool IsExpanded { get; set; }

        public ObservableCollection<GisViewTablesTreeItemViewModel> Children { get; }

        public ICommand OpenTableCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand CopyCommand { get; }
        public ICommand RenameTableCommand { get; }
        public ICommand RemoveCommand { get; }
        public ICommand JoinCommand { get; }
        public ICommand LinkCommand { get; }
        public ICommand ExportCommand { get; }
        public ICommand PropertiesCommand { get; }
        public ICommand QueryCommand { get; }
        public ICommand AllParentRelationsCommand { get; }
        public ICommand AddToEditViewCommand { get; }

        /// <summary>
        /// These names are passed to OnPropertyChanged by IsSelected and Update.
        /// </summary>
        public static string IsSelectedProperty => "IsSelected";
        public static string NameProperty => "Name";

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // An unchanged value raises no notification.
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }

        public void Update()
        {
            // Children is null on table nodes, so the null-conditional yields null, the comparison
            // is false, and table nodes go on to refresh their name.
            if (Children?.Count > 0) // Do not update categories
                return;

            Name = Table.TableName;

            OnPropertyChanged(NameProperty);
        }

        private void OpenTableAction(object obj)
        {
            _openTableViewCommand.Execute(Table);
        }

        private void RefreshAction(object obj)
        {
            (Table.DbSession as DbaSession)?.DbFacade.ClearCache();
            // The table's held data is cleared before Refresh is called. The facade cache above is
            // cleared only when the session is a DbaSession.
            Table.GisTableData.Table = null;
            Table.Refresh();
        }

        private void CopyAction(object obj)
        {
            GISTable clone = null;

            string tableName = string.Format(Strings.CopyOf_0, Table.TableName);
            string dummyTableName = tableName;
            int i = 1;
            // The suffix is always appended to the base name, never stacked. For example, if N and
            // N(1) both exist, the loop tries N(1) and then N(2), and stops at N(2).
            while (_gisViewContent.Tables.Any(table => table.TableName == tableName))
            {
                tableName = dummyTableName + "(" + i.ToString() + ")";
                i++; 
            }

            // Only tables that implement ICloneableTable are copied. For any other table, clone
            // stays null and nothing is added.
            if (Table is ICloneableTable cloneable)
            {
                clone = (GISTable)cloneable.Clone(tableName);
            }

            if (clone != null)
            {
                // The copy goes into the shared content list; this node does not build a tree item
                // for it.
                _gisViewContent.Tables.Add(clone);
            }
        }

        private void RenameTableAction(object param)
        {
            // Show dialog
            var viewModel = new RenameTableDialogViewModel(Table);
            var result = DialogService.Instance.ShowDialog<RenameTableDialog>(this, viewModel);
            // ShowDialog returns a nullable bool. A false or null result leaves the table
            // untouched.
            if (result != true)
                return;

            Table.TableName = viewModel.TableName;
            // Update re-reads the new TableName and raises the Name change.
            Update();
        }

        private void RemoveAction(object obj)
        {
            // The table's window is closed before the table leaves the content list.
            _gisViewViewModel.CloseTableWindow(Table);
            _gisViewContent.Tables.Remove(Table);
        }

        private void JoinAction(object obj)
        {
            // Show dialog
            var viewModel = new JoinDialogViewModel(Table, _gisViewContent);
            bool? result = DialogService.Instance.ShowDialog<JoinDialog>(this, viewModel);
            if (result != true)
                return;

            // The join built by the dialog is appended, and then the table is refreshed.
            Table.TableJoins.Add(viewModel.TableJoin);
            Table.Refresh();
        }

        private void LinkAction(object obj)
        {
            // Show dialog
            var viewModel = new LinkDialogViewModel(Table, _gisViewContent, false);
            // The dialog result is ignored here, so any change comes from the dialog's own view
            // model.
            DialogService.Instance.ShowDialog<LinkDialog>(this, viewModel);
        }

        private void ExportAction(object obj)
        {
            _exportTableCommand.Execute(Table);
        }

        private void PropertiesAction(object obj)
        {
            GisContentPropertiesHelper.OpenTablePropertiesDialog(Table, this, _dbSession, _gisViewContent);
            // Update runs whatever the dialog returns, so any new TableName is picked up.
            Update();
        }

        private void QueryAction(object obj)
        {
            // Unlike open and export, which pass only the table, query also receives the owning
            // view model, wrapped in a GisViewParameter.
            _queryCommand.Execute(new GisViewParameter(Table, _gisViewViewModel));
        }

        private void AllParentRelationsAction(object obj)
        {
            // Show dialog
            var viewModel = new AllParentRelationsDialogViewModel(_dbSession, Table);
            DialogService.Instance.ShowDialog<AllParentRelationsDialog>(this, viewModel);
        }

        private void AddToEditViewAction(object obj)
        {
            _addToEditViewCommand.Execute(Table);
        }
    }
}
