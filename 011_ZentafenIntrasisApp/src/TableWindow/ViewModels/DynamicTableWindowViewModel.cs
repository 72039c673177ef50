/*
 * Presents one external table as a read-only dynamic data grid document and keeps the grid's row
 * selection, status text, captions and colours in step with the table and the global options. The
 * constructor sorts the rows, builds the commands and subscribes to the table, the static
 * selection event and the options singleton. DisposeAndCleanUp removes those handlers. Selection
 * changes arrive in two ways: from the grid, through the shared selection event, and from the
 * table, through the booster delegates, which replace or trim SelectedRows by id in bulk. Commands
 * work either on SelectedRows or on the row and column under the pointer, and hand the result to
 * commands, delegates and view models supplied by the owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs;
using GisViewParameter = Zentafen.IntrasisApp.Dialogs.ViewModels.GisViewParameter;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.TableWindow.ViewModels
{
    public class DynamicTableWindowViewModel : DocumentViewModel, IDynamicDataGridModel
    {
        #region fields

        /// <summary>
        /// Assigned once in the constructor and read by almost every member, often without a null
        /// check. The base constructor call already reads its name, so the table argument must not
        /// be null.
        /// </summary>
        private readonly DynamicExternalTable _table;

        /// <summary>
        /// Supplied by the owner. The private actions pass them a computed argument: a list of
        /// public ids, an IObject, a GisViewParameter or the linked table.
        /// </summary>
        private readonly ICommand _addToSelectionFolderCommand;
        private readonly ICommand _browseCommand;
        private readonly ICommand _queryCommand;
        private readonly ICommand _openTableCommand;
        private readonly ICommand _flashInMapCommand;
        private readonly OpenPropertiesDialogDelegate _openPropertiesDelegate;
        /// <summary>
        /// Only whether this is null matters here: it decides Join, Link and CanJoinAndLink.
        /// </summary>
        private readonly GisViewContent _gisViewContent;
        private readonly GISViewViewModel _gisViewViewModel;
        /// <summary>
        /// When this is non-null, SummarizeTableAction adds its result to the database view;
        /// otherwise the result goes to _gisViewViewModel.
        /// </summary>
        private readonly DatabaseViewViewModel _databaseViewViewModel;
        /// <summary>
        /// Used for DbFacade lookups and as the connection for the summary export.
        /// </summary>
        private readonly IDbSession _dbSession;
        /// <summary>
        /// Set through HoveredProxy and HoveredColumn. Browse and AddToGraphView act on the hovered
        /// row, ColumnStatistics on the hovered column, and MultiEditValues on the hovered column
        /// together with the selected rows, not on the current cell.
        /// </summary>
        private DynamicProxy _hoveredProxy;
        private PropertyDescriptor _hoveredColumn;
        #endregion

        #region propert names

        /// <summary>
        /// These names are passed to OnPropertyChanged, so each string must match the public
        /// property it stands for, or bindings will not refresh.
        /// </summary>
        public static string StatusTextProperty { get { return "StatusText"; } }
        public static string SelectedRowsProperty { get { return "SelectedRows"; } }
        public static string ShowOnlySelectedProperty { get { return "ShowOnlySelected"; } }
        public static string ShowOnlySelectedToolTipProperty { get { return "ShowOnlySelectedToolTip"; } }
        public static string TableRowsProperty { get { return "TableRows"; } }
        public static string JoinLinkTextProperty { get { return "JoinLinkText"; } }
        public static string FontSizeProperty { get { return "FontSize"; } }

        /// <summary>
        /// Captions that depend on the hovered row or column; they are raised from the HoveredProxy
        /// and HoveredColumn setters.
        /// </summary>
        public static string BrowseCommandNameProperty { get { return "BrowseCommandName"; } }
        public static string MultiEditValuesCommandNameProperty { get { return "MultiEditValuesCommandName"; } }
        public static string ColumnStatisticsCommandNameProperty { get { return "ColumnStatisticsCommandName"; } }
        public static string AddToGraphViewCommandNameProperty { get { return "AddToGraphViewCommandName"; } }

        /// <summary>
        /// Raised from IntrasisOptions_PropertyChanged when the matching global option changes.
        /// </summary>
        public static string SelectionColorProperty { get { return "SelectionColor"; } }
        public static string TextColorProperty { get { return "TextColor"; } }
        public static string TableColorBrushProperty { get { return "TableColorBrush"; } }
        public static string StatusBarTextColorBrushProperty { get { return "StatusBarTextColorBrush"; } }

        #endregion

        #region events

        /// <summary>
        /// Lets the view report its current column widths on demand. ColumnWidths is null when no
        /// handler is attached.
        /// </summary>
        public delegate List<double> ColumnWidthsRequestedDelegate();

        public event ColumnWidthsRequestedDelegate ColumnWidthsRequested;
        /// <summary>
        /// RowHeight falls back to 0 when no handler is attached.
        /// </summary>
        public delegate double RowHeightRequestedDelegate();

        public event RowHeightRequestedDelegate RowHeightRequested;

        #endregion

        /// <summary>
        /// The steps run in order: sort the rows, create the commands, hook the table's booster
        /// delegates and events, and subscribe to the static selection event and the options
        /// singleton. Those last two sources keep this instance reachable until DisposeAndCleanUp
        /// unsubscribes.
        /// </summary>
        public DynamicTableWindowViewModel(IDbSession dbSession, DynamicExternalTable table, ICommand closeCommand, ICommand addToSelectionFolderCommand, ICommand browseCommand, ICommand queryCommand, OpenPropertiesDialogDelegate openPropertiesDelegate, ICommand openTableCommand, ICommand flashInMapCommand, ICommand printPreviewCommand, GisViewContent gisViewContent, GISViewViewModel gisViewViewModel, DatabaseViewViewModel databaseViewViewModel)
            : base(table.TableName, null, table.ImageSource)
        {
            _dbSession = dbSession;
            _table = table;
            _addToSelectionFolderCommand = addToSelectionFolderCommand;
            _browseCommand = browseCommand;
            _queryCommand = queryCommand;
            _openTableCommand = openTableCommand;
            _flashInMapCommand = flashInMapCommand;
            _openPropertiesDelegate = openPropertiesDelegate;
            _gisViewContent = gisViewContent;
            _gisViewViewModel = gisViewViewModel;
            _databaseViewViewModel = databaseViewViewModel;

            // Captured once by the Properties can-execute lambda, so a later change of the table's
            // Type does not change whether Properties is enabled.
            var isPropertiesEnabled = _table.Type != TableType.SystemNoEdit;

            #region Select Sorted on Intrasis Id

            // Matches on the localized display name. A table without such a column keeps its
            // existing order.
            var descriptor = _table.Rows.GetPropertyDescriptors().FirstOrDefault(p => p.DisplayName == Strings.IntrasisId);
            if(descriptor != null)
                _table.Rows.DynamicCollection.Sort(new Tuple<PropertyDescriptor, ListSortDirection>(descriptor, ListSortDirection.Ascending));

            #endregion

            #region Commands

            // Several can-execute checks read HasSelectedRows. That flag is refreshed whenever
            // NumSelectedRows is read, and its setter calls InvalidateRequerySuggested, so these
            // buttons re-evaluate when the selection goes from none to some or back.
            ShowOnlySelectedCommand = new RelayCommand(ShowOnlySelectedAction, c => HasSelectedRows);

            SwitchSelectionCommand = new RelayCommand(SwitchSelectionAction);
            SelectAllCommand = new RelayCommand(SelectAllAction);
            ClearSelectionCommand = new RelayCommand(ClearSelectionAction, c => HasSelectedRows);

            PrintPreviewCommand = printPreviewCommand;

            OpenLinkedTableCommand = new RelayCommand(OpenLinkedTableAction, c => _table is not null && _table.LinkedTable is not null);
            // Selection folders take Zentafen public ids, so the command needs both a Zentafen id
            // column and a selection.
            AddToSelectionFolderCommand = new RelayCommand(AddToSelectionFolderAction, c => _table.HasZentafenIdColumn && HasSelectedRows);

            QueryCommand = new RelayCommand(QueryAction);
            SummarizeTableCommand = new RelayCommand(SummarizeTableAction, c => _table is not null && _table.RowCount > 0);

            BrowseCommand = new RelayCommand(BrowseAction, c => _table.HasZentafenIdColumn);
            FlashCommand = new RelayCommand(FlashAction, c => HasSelectedRows && _table.HasLayer);
            PropertiesCommand = new RelayCommand(p => _openPropertiesDelegate(_table), c => isPropertiesEnabled);
            JoinCommand = new RelayCommand(JoinAction, c => _gisViewContent is not null && _table is not null);
            LinkCommand = new RelayCommand(LinkAction, c => _gisViewContent is not null && _table is not null);

            // The owner's close command receives this view model, not the command parameter.
            CloseCommand = new RelayCommand(p => closeCommand.Execute(this));
            // Needs more than one selected row and a hovered column whose values are
            // DynamicAttributeViewModel cells. MultiEditValues reads the first selected row
            // through that descriptor.
            MultiEditValuesCommand = new RelayCommand(MultiEditValues, c => IsIntrasisDbTable && NumSelectedRows > 1 && _hoveredColumn is not null && typeof(DynamicAttributeViewModel).IsAssignableFrom(_hoveredColumn.PropertyType));

            AddToGraphViewCommand = new RelayCommand(AddToGraphViewAction, c => _table is not null && _table.HasZentafenIdColumn);

            // Allows numeric columns only. The descriptor's own type may be nullable int, double
            // or float, or its dynamic attribute type may be int, double or float, nullable or
            // not. The checks short-circuit: a column whose PropertyType is int? passes on the
            // first test and is never cast.
            ColumnStatisticsCommand = new RelayCommand(ShowColumnStatistics, _ => _hoveredColumn is not null && (
                _hoveredColumn.PropertyType == typeof(int?) ||
                _hoveredColumn.PropertyType == typeof(double?) ||
                _hoveredColumn.PropertyType == typeof(float?) ||
                ((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == typeof(int?) ||
                ((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == typeof(double?) ||
                ((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == typeof(float?) ||
                ((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == typeof(int) ||
                ((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == typeof(double) ||
                ((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == typeof(float)));

            #endregion

            // Fixed here from the same test that the Join and Link can-execute lambdas use; the
            // property has no setter.
            if(_gisViewContent is not null && _table is not null)
            {
                CanJoinAndLink = true;
            }
            else
            {
                CanJoinAndLink = false;
            }

            // Starts empty. The actions and booster delegates below replace its contents in bulk.
            SelectedRows = [];
            // A refresh can change the linked table and the joins, so the join and link caption is
            // raised again.
            if( _table is not null)
                _table.OnRefreshed += (a, b) => OnPropertyChanged(JoinLinkTextProperty);

            // The table calls these to add or remove selected rows by id, rather than the grid
            // changing them one row at a time.
            _table.DeselectionBoosterDelegate = DeselectionBosterDelegate;
            _table.SelectionBoosterDelegate = SelectionBoosterDelegate;

            //7.5.2024 Signal for table selection change. DynamicDataGrid invokes the change event to all tables.
            SelectionEventHandler.AfterSelectionChanged += DynamicDataGrid_AfterSelectionChanged;

            _table.PropertyChanged += TableOnPropertyChanged;

            //6.4.2025 Monitor Intrasis table color from index
            ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_PropertyChanged;
        }

        #region public

        #region commands

        public ICommand ShowOnlySelectedCommand { get; }
        public ICommand SwitchSelectionCommand { get; }
        public ICommand SelectAllCommand { get; }
        public ICommand ClearSelectionCommand { get; }

        public ICommand PrintPreviewCommand { get; }
        public ICommand OpenLinkedTableCommand { get; }
        public ICommand AddToSelectionFolderCommand { get; }
        public ICommand QueryCommand { get; }
        public ICommand SummarizeTableCommand { get; }
        public ICommand PropertiesCommand { get; }
        public ICommand BrowseCommand { get; }
        public ICommand FlashCommand { get; }
        public ICommand JoinCommand { get; }
        public ICommand LinkCommand { get; }
        public ICommand MultiEditValuesCommand { get; }
        public ICommand ColumnStatisticsCommand { get; }
        public ICommand AddToGraphViewCommand { get; }

        #endregion

        public bool HasContent => _table is not null && _table.RowCount != 0;
        public bool CanJoinAndLink { get; }
        /// <summary>
        /// The grid never edits cells directly; values change through the dialogs opened by
        /// MultiEditValues.
        /// </summary>
        public bool IsReadOnly => true;
        public int FontSize => ZentafenOptions.Instance.TableTextSize;
        public Table Table => _table;

        /// <summary>
        /// Rebuilds SelectedRows from the proxies whose IsSelected flag is set. When none are
        /// flagged, it goes through ClearSelectionAction, so the ids still held in SelectedRows are
        /// signalled as removed before it empties.
        /// </summary>
        public void ResetSelection()
        {
            var selectedProxys = _table.Rows.ProxyItems.Where(r => r.IsSelected).ToList();
            if(!selectedProxys.Any())
            {
                ClearSelectionAction(null);
            }
            else
            {
                // The UpdatingSelection flag brackets the bulk Clear and AddRange so that the
                // filtered collection sees a single update. It has to be set back to false
                // afterwards.
                TableRows.SelectionFilteredCollection.UpdatingSelection = true;
                SelectedRows.Clear();
                SelectedRows.AddRange(selectedProxys);
                TableRows.SelectionFilteredCollection.UpdatingSelection = false;
            }
        }

        /// <summary>
        /// Returns -1 when the grid source is not yet available, and StatusText turns that into
        /// empty text. Every read also updates HasSelectedRows, so callers such as StatusText and
        /// the multi-edit can-execute keep that flag current.
        /// </summary>
        public int NumSelectedRows
        {
            get
            {
                if(TableRows is null)
                {
                    HasSelectedRows = false;
                    return -1;
                }

                var numSelected = TableRows.SelectedRowCount;
                HasSelectedRows = numSelected != 0;

                // The grid's count wins. A different SelectedRows count is only written to the
                // console.
                if(numSelected != SelectedRows.Count)
                {
                    Console.WriteLine("Mismatch (numSelected)");
                }

                return numSelected;
            }
        }

        bool _hasSelection;

        /// <summary>
        /// The setter ignores an unchanged value, so a requery is requested only on a transition
        /// between no selection and some selection.
        /// </summary>
        public bool HasSelectedRows
        {
            get { return _hasSelection; }
            set
            {
                if(_hasSelection == value)
                {
                    return;
                }

                _hasSelection = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// For example, 3 selected rows in a 120-row table format Strings._0_selected_of_1 with 3
        /// and 120.
        /// </summary>
        public string StatusText
        {
            get
            {
                var numSelected = NumSelectedRows;
                if(numSelected < 0)
                {
                    return string.Empty;
                }

                return string.Format(Strings._0_selected_of_1, numSelected, _table.RowCount);
            }
        }

        /// <summary>
        /// Starts with the linked-table caption when a link exists, then appends " | name" for each
        /// join. A link to T with joins A and B gives the caption followed by " | A | B". With
        /// joins but no link, the text begins with " | ".
        /// </summary>
        public string JoinLinkText
        {
            get
            {
                if(_table is null)
                {
                    return string.Empty;
                }

                var sb = string.Empty;

                if(_table.LinkedTable is not null)
                {
                    sb = string.Format(Strings.LinkedTable_0, _table.LinkedTable.TableName);
                }

                foreach(var j in _table.TableJoins)
                {
                    sb += " | " + j.Name;
                }

                return sb;
            }
        }

        /// <summary>
        /// Holds the selected proxies. The actions below change it only inside UpdatingSelection
        /// brackets.
        /// </summary>
        public ObservableRangeCollection<DynamicProxy> SelectedRows { get; }

        public DynamicDataGridSourceEx<TableRow> TableRows => _table.DynamicRows;

        #region column widths

        public List<double> ColumnWidths => ColumnWidthsRequested?.Invoke();

        #endregion

        #region row height

        public double RowHeight => RowHeightRequested != null ? RowHeightRequested() : 0;

        #endregion

        #region showonlyselectedrows

        /// <summary>
        /// The flag lives on the table's selection filter, not here. The setter raises both the
        /// flag and the tooltip so the toggle's text flips with it.
        /// </summary>
        public bool ShowOnlySelected
        {
            get { return _table.Rows.SelectionFilteredCollection.ShowOnlySelected; }
            set
            {
                _table.Rows.SelectionFilteredCollection.ShowOnlySelected = value;
                OnPropertyChanged(ShowOnlySelectedProperty);
                OnPropertyChanged(ShowOnlySelectedToolTipProperty);
            }
        }

        public string ShowOnlySelectedToolTip => !ShowOnlySelected ? Strings.ShowOnlySelected : Strings.ShowAll;
        #endregion

        /// <summary>
        /// Raises the captions and requests a requery on every assignment, even when the value is
        /// unchanged, because the Browse and graph view captions and commands depend on the hovered
        /// row.
        /// </summary>
        public DynamicProxy HoveredProxy
        {
            get { return _hoveredProxy; }
            set
            {
                _hoveredProxy = value;
                OnPropertyChanged(BrowseCommandNameProperty);
                OnPropertyChanged(AddToGraphViewCommandNameProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Raises only the two caption names. The can-execute checks for MultiEditValues and
        /// ColumnStatistics are re-evaluated at WPF's next requery.
        /// </summary>
        public PropertyDescriptor HoveredColumn
        {
            get { return _hoveredColumn; }
            set
            {
                _hoveredColumn = value;
                OnPropertyChanged(MultiEditValuesCommandNameProperty);
                OnPropertyChanged(ColumnStatisticsCommandNameProperty);
            }
        }

        /// <summary>
        /// Names the hovered row's object when the row is a TableRow with a ZentafenObject;
        /// otherwise the caption is the plain Browse text.
        /// </summary>
        public string BrowseCommandName => HoveredProxy?.ProxiedObject is TableRow && (HoveredProxy.ProxiedObject as TableRow).ZentafenObject != null ? string.Format(Strings.Browse_0, (HoveredProxy.ProxiedObject as TableRow).ZentafenObject.DisplayName()) : Strings.Browse;

        public string AddToGraphViewCommandName => HoveredProxy?.ProxiedObject is TableRow && (HoveredProxy.ProxiedObject as TableRow).ZentafenObject != null ? string.Format(Strings.Add_0_toNewGraphView, (HoveredProxy.ProxiedObject as TableRow).ZentafenObject.DisplayName()) : Strings.Browse;

        public string MultiEditValuesCommandName => HoveredColumn is null ? Strings.MultiEditValues : string.Format(Strings.MultiEdit_0, HoveredColumn.DisplayName);

        public string ColumnStatisticsCommandName => HoveredColumn is null ? Strings.ColumnStatistics : string.Format(Strings.ColumnStatisticsFor_0, HoveredColumn.DisplayName);

        public Color SelectionColor => ZentafenOptions.Instance.SelectionColor;

        /// <summary>
        /// A new brush is built on each read, so raising TableColorBrushProperty is enough to pick
        /// up a new tab colour.
        /// </summary>
        public SolidColorBrush TableColorBrush => new(ZentafenOptions.Instance.TableTabColor);

        /// <summary>
        /// White text on a dark tab colour, black otherwise, so the status bar stays readable;
        /// TextColor applies the same rule to the selection colour.
        /// </summary>
        public SolidColorBrush StatusBarTextColorBrush => new(TableColorBrush.Color.IsDarkColor() ? Colors.White : Colors.Black);

        public Color TextColor => ZentafenOptions.Instance.SelectionColor.IsDarkColor() ? Colors.White : Colors.Black;
        #endregion

        #region private

        /// <summary>
        /// Replacing the rows re-raises TableRows. A link change re-raises the caption and requests
        /// a requery, because OpenLinkedTable's can-execute reads LinkedTable. IsModified is tested
        /// in a separate if and resyncs SelectedRows with the proxies' flags.
        /// </summary>
        private void TableOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == Table.RowsProperty)
            {
                OnPropertyChanged(TableRowsProperty);
            }
            else if(e.PropertyName == GISTable.LinkFieldProperty || e.PropertyName == GISTable.LinkedTableProperty)
            {
                OnPropertyChanged(JoinLinkTextProperty);
                CommandManager.InvalidateRequerySuggested();
            }

            if(e.PropertyName == Table.IsModifiedProperty)
            {
                ResetSelection();
            }
        }

        /// <summary>
        /// Intrasis: Called when a cell selection changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DynamicDataGrid_AfterSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event is static and shared by the grids of all tables, so the sender is compared
            // with this table's selection collection and changes from other tables are ignored.
            if(sender == TableRows.SelectionFilteredCollection)
            {
                OnPropertyChanged(StatusTextProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Intrasis: Removal selection booster
        /// </summary>
        /// <param name="isPublicId"></param>
        /// <param name="ids"></param>
        private void DeselectionBosterDelegate(bool isPublicId, HashSet<int> ids = null)
        {
            //Clear Selection
            if(ids is null)
            {
                // Turning the filter off before clearing keeps the grid from being left filtered
                // down to no rows.
                ShowOnlySelected = false; //Sorted when view is the selected grid
                // Null ids means clear everything. ClearSelectionAction also signals the ids being
                // removed.
                ClearSelectionAction(null);
                return;
            }

            //Remove id's
            var xTable = Table as IntrasisDBTable;
            // Matches selected rows by the PublicId of the row's object or by the row's Oid. For
            // example, with isPublicId false and ids {5, 9}, selected rows with Oid 5 or 9 are
            // removed, and ids that are not selected are ignored. ToList takes a copy first,
            // because removing from SelectedRows while enumerating it would throw.
            List<DynamicProxy> removedProxy;
            if(isPublicId)
            {
                removedProxy = SelectedRows.Where(row => ids.Contains((row.ProxiedObject as TableRow).ZentafenObject.PublicId)).ToList();
            }
            else
            {
                removedProxy = SelectedRows.Where(row => ids.Contains((row.ProxiedObject as TableRow).Oid)).ToList();
            }

            // The flags are set before the removals and cleared after them in reverse order.
            TableRows.SelectionFilteredCollection.UpdatingSelection = true;
            if(xTable is not null)
            {
                // Ignore row selection change from AG-Grid, otherwise memory leak over time with huge collections
                xTable.IgnoreRowSelectionChange = true;
            }

            foreach(var proxy in removedProxy)
            {
                SelectedRows.Remove(proxy);
            }

            if(xTable is not null)
            {
                xTable.IgnoreRowSelectionChange = false;
            }

            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        /// <summary>
        /// Intrasis: Private function to handle selection
        /// </summary>
        /// <param name="ids">List of PublicIds or Oids to select</param>
        /// <param name="isPublicId">true: ids indicating PublicId</param>
        /// <param name="preserveExistingMatches">keep prior matches while loading more from flow control</param>
        private void SelectionBoosterDelegate(HashSet<int> ids, bool isPublicId, bool preserveExistingMatches = false)
        {
            List<DynamicProxy> addedProxy;
            if(isPublicId)
            {
                // Null ids matches every proxy, so the call then selects the whole table.
                addedProxy = _table.Rows.ProxyItems.Where(r => ids is null || ids.Contains((r.ProxiedObject as TableRow).ZentafenObject.PublicId)).ToList();
            }
            else
            {
                addedProxy = _table.Rows.ProxyItems.Where(r => ids is null || ids.Contains((r.ProxiedObject as TableRow).Oid)).ToList();
            }
            
            // When no row matches, the whole selection is cleared and other views are told, rather
            // than leaving the old selection in place, unless existing matches are preserved.
            if(!addedProxy.Any())
            {
                // With nothing matched, the old selection is cleared and signalled unless earlier
                // matches are being preserved, for example while more ids are still loading.
                if(!preserveExistingMatches)
                    ClearSelectionAction(null);
                return;
            }

            //Unselect all items
            var xTable = Table as IntrasisDBTable;
            TableRows.SelectionFilteredCollection.UpdatingSelection = true;

            if(xTable is not null)
            {
                // Ignore row selection change from AG-Grid, otherwise memory leak over time with huge collections
                xTable.IgnoreRowSelectionChange = true;
            }

            // Without preserve, the selection is replaced. With preserve, matches that are already
            // selected are dropped so AddRange adds no duplicates: selected {A, B} plus matches
            // {B, C} adds only C, giving {A, B, C}.
            if(!preserveExistingMatches)
            {
                SelectedRows.Clear();
            }
            else
            {
                addedProxy.RemoveAll(row => SelectedRows.Contains(row));
            }

            //Add new selection
            SelectedRows.AddRange(addedProxy);

            if(xTable is not null)
            {
                xTable.IgnoreRowSelectionChange = false;
            }

            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        #region commands

        private void ShowOnlySelectedAction(object param)
        {
            ShowOnlySelected = !ShowOnlySelected;
        }

        /// <summary>
        /// Inverts the selection using each proxy's IsSelected flag. With 10 rows and 3 selected,
        /// the other 7 become the selection. When every row is selected there is nothing to invert
        /// to, so the selection is cleared and signalled instead.
        /// </summary>
        private void SwitchSelectionAction(object param)
        {
            var unSelectedProxys = _table.Rows.ProxyItems.Where(r => !r.IsSelected).ToList();
            if(!unSelectedProxys.Any())
            {
                ClearSelectionAction(null);
            }
            else
            {
                TableRows.SelectionFilteredCollection.UpdatingSelection = true;
                SelectedRows.Clear();
                SelectedRows.AddRange(unSelectedProxys);
                TableRows.SelectionFilteredCollection.UpdatingSelection = false;
            }
        }

        /// <summary>
        /// Selects every proxy in the table's collection without signalling ids to other views.
        /// </summary>
        private void SelectAllAction(object param)
        {
            TableRows.SelectionFilteredCollection.UpdatingSelection = true;
            SelectedRows.Clear();
            SelectedRows.AddRange(_table.Rows.ProxyItems);
            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        /// <summary>
        /// Gathers the selected objects' public ids grouped by ClassId before emptying
        /// SelectedRows, since afterwards there is nothing left to read. Rows without an object are
        /// skipped. Objects (class 2, id 10), (class 2, id 11) and (class 5, id 3) give {2: {10,
        /// 11}, 5: {3}}, with keys in ascending order.
        /// </summary>
        private void ClearSelectionAction(object param)
        {
            var intrasisIds = new SortedList<int, HashSet<int>>();

            foreach(var io in SelectedRows.Select(row => (row.ProxiedObject as TableRow).ZentafenObject).ToList().Where(o => o is not null))
            {
                if(!intrasisIds.ContainsKey(io.ClassId))
                {
                    intrasisIds.Add(io.ClassId, []);
                }

                intrasisIds[io.ClassId].Add(io.PublicId);
            }

            SelectedRows.Clear();

            // When no selected row carried an object, nothing is signalled.
            if(intrasisIds.Any())
                Table.SignalSelectionChanged(intrasisIds, SelectionChange.AddRemove, false);
        }

        private void OpenLinkedTableAction(object param)
        {
            if(_table is not null)
            {
                _openTableCommand.Execute(_table.LinkedTable);
            }
        }

        /// <summary>
        /// The row's object is looked up in the database by ObjectId. Rows of a table held only in
        /// memory find nothing, and the action does nothing.
        /// </summary>
        private void BrowseAction(object param)
        {
            if(_hoveredProxy == null || !_table.HasZentafenIdColumn)
            {
                return;
            }

            var tableRow = _hoveredProxy.ProxiedObject as TableRow;
            var io = tableRow.ZentafenObject;
            if(io == null)
            {
                return;
            }

            //Is object in db or just table in memory?
            var o = _dbSession.DbFacade.Get<IObject>(io.ObjectId);
            if(o is not null)
            {
                _browseCommand.Execute(o);
            }
        }

        /// <summary>
        /// Uses the same checks as BrowseAction, but passes the PublicId of the database object to
        /// a new graph view.
        /// </summary>
        private void AddToGraphViewAction(object param)
        {
            if(_hoveredProxy == null || !_table.HasZentafenIdColumn)
            {
                return;
            }

            var tableRow = _hoveredProxy.ProxiedObject as TableRow;
            var io = tableRow.ZentafenObject;
            if(io == null)
            {
                return;
            }

            //Is object in db or just table in memory?
            var o = _dbSession.DbFacade.Get<IObject>(io.ObjectId);
            if(o is not null)
            {
                _databaseViewViewModel.AddToNewGraphView(o.PublicId);
            }
        }

        private void FlashAction(object param)
        {
            if(SelectedRows.Any())
            {
                var flashing = _table.HasLayer;
            }
        }

        /// <summary>
        /// Collects public ids in selection order and skips rows without an object, so the list
        /// passed on can be shorter than the selection or empty.
        /// </summary>
        private void AddToSelectionFolderAction(object param)
        {
            //Get selected intrasis ids
            if(!SelectedRows.Any() || !_table.HasZentafenIdColumn)
            {
                return;
            }

            var intrasisIds = new List<int>();
            foreach(var row in SelectedRows)
            {
                var io = (row.ProxiedObject as TableRow).ZentafenObject;
                if(io is not null)
                {
                    intrasisIds.Add(io.PublicId);
                }
            }

            _addToSelectionFolderCommand.Execute(intrasisIds);
        }

        /// <summary>
        /// Passes the table together with the GIS view model so the query knows where its result
        /// belongs.
        /// </summary>
        private void QueryAction(object obj)
        {
            if(_table is null || _table.RowCount == 0)
            {
                return;
            }

            _queryCommand.Execute(new GisViewParameter(_table, _gisViewViewModel));
        }

        /// <summary>
        /// Shows the summarize dialog. A cancelled dialog or a null built table ends here.
        /// Otherwise the result is exported to a geopackage in GeoDatabaseFolder, converted back to
        /// a Table, and added as graph content. Its data source is the folder and table name joined
        /// by "|".
        /// </summary>
        private void SummarizeTableAction(object obj)
        {
            if(_table is null)
            {
                return;
            }

            var vm = new SummarizeTableViewModel(_dbSession, _table);
            var confirmed = DialogService.Instance.ShowDialog<SummarizeTableDialog>(this, vm);
            if(confirmed is not true)
            {
                return;
            }

            var table = vm.BuildTable();
            if(table is null)
            {
                return;
            }

            var fp = ZentafenOptions.GeoDatabaseFolder;
            var dbm = new DbManager(_dbSession.Connection);
            MapUtils.ExportTableToGpkg(table, table.TableName, fp, dbm, overWrite: File.Exists(fp) is false);
            var tbl = MapUtils.ToTable(table);
            MapUtils.DumpFieldsEx(tbl, "DynamicTableWindowViewModel");
            var dataInfo = new AddDataInfo(tbl, $"{fp}|{table.TableName}", vm.TableName);
            if(_databaseViewViewModel is not null) //We are in database
            {
                _databaseViewViewModel.AddToGisView(dataInfo, GisViewContentType.Graph);
            }
            else //We are in a Gis View
            {
                _gisViewViewModel.Add(dataInfo, GisViewContentType.Graph);
            }
        }

        private void JoinAction(object obj)
        {
        }

        private void LinkAction(object obj)
        {
        }

        /// <summary>
        /// Reads the hovered column's cell on the first selected row and finds its attribute meta
        /// id by matching that cell view model among the row's DynamicAttributeViewModels. It then
        /// takes the cell with the same id from every selected row. First requires the hovered cell
        /// to be one of those view models. The selection is re-read from the proxies afterwards.
        /// </summary>
        private void MultiEditValues(object obj)
        {
            var proxies = _hoveredColumn.GetValue(SelectedRows[0].ProxiedObject);
            var firstvm = proxies as DynamicAttributeViewModel;

            var selectedRows = SelectedRows.Select(dp => dp.ProxiedObject as TableRow).ToList();
            var attributeMetaId = selectedRows[0].DynamicAttributeViewModels.First(vm => vm.Value == firstvm).Key;

            var cellVms = selectedRows.Select(r => r.DynamicAttributeViewModels[attributeMetaId] as DynamicAttributeViewModel).ToList();

            // Text attributes are edited through the objects and the attribute definition rather
            // than through the cells, so each cell's StaticValue is raised afterwards to refresh
            // the grid.
            if(firstvm is not null && firstvm.EditingViewModel is TextAttributeViewModel)
            {
                var vm = new TextEditDialogViewModel(_dbSession, [.. selectedRows.Select(r => r.ZentafenObject)], _dbSession.DbFacade.Get<IAttributeDef>(attributeMetaId), canEdit: true);
                DialogService.Instance.ShowDialog<TextEditDialog>(this, vm);
                //Refresh updated values
                foreach(var cell in cellVms)
                {
                    cell.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
                }
            }
            else //Other types than text
            {
                // Other attribute types hand the collected cell view models straight to the
                // dialog.
                var vm = new MultiEditValuesDialogViewModel(_hoveredColumn.DisplayName, _dbSession, firstvm, cellVms);
                DialogService.Instance.ShowDialog<MultiEditValuesDialog>(this, vm);
            }

            ResetSelection();
        }

        /// <summary>
        /// Uses the selected rows when any are selected, otherwise every row in the table's
        /// collection. A -1 from NumSelectedRows also counts as "not zero" and takes the selected
        /// rows.
        /// </summary>
        private void ShowColumnStatistics(object obj)
        {
            List<string> values;
            IEnumerable<DynamicProxy> proxies;
            if(NumSelectedRows != 0)
            {
                proxies = SelectedRows;
            }
            else
            {
                proxies = _table.Rows.DynamicCollection.Select(x => (DynamicProxy)x);
            }

            // Plain columns use each value's text; attribute columns use the cell's StaticValue.
            // Null and blank values are dropped, so empty cells do not count.
            if(((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == null)
            {
                values = proxies.Select(r => _hoveredColumn.GetValue(r.ProxiedObject)).Where(v => v is not null && !string.IsNullOrWhiteSpace(v.ToString())).Select(vv => vv.ToString()).ToList();
            }
            else
            {
                values = proxies.Select(r => (_hoveredColumn.GetValue(r.ProxiedObject) as DynamicAttributeViewModel).StaticValue).Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            }

            ColumnStatisticsDialogViewModel vm; 
            // Integer columns are parsed as int and the others as double, so the values "2" and
            // "4" become [2, 4].
            if(_hoveredColumn.PropertyType == typeof(int?) || ((DynamicPropertyDescriptor)_hoveredColumn).DynamicAttributeType == typeof(int?))
            {
                vm = new ColumnStatisticsDialogViewModel(values.Select(int.Parse).ToList());
            }
            else
            {
                vm = new ColumnStatisticsDialogViewModel(values.Select(double.Parse).ToList());
            }

            // When the statistics view model has no values, an information box is shown instead of
            // the dialog.
            if(vm.HasValues)
                DialogService.Instance.ShowDialog<ColumnStatisticsDialog>(this, vm);
            else
                DialogService.Instance.ShowMessageBox(this, Strings.CurrentCellsDoesNotContainAnyValues, Strings.ColumnStatistics, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        #endregion

        /// <summary>
        /// Maps each relevant option to the properties derived from it. Both the tab colour and the
        /// Intrasis table colour options re-raise the brushes.
        /// </summary>
        private void IntrasisOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == ZentafenOptions.TableTextSizeProperty)
            {
                OnPropertyChanged(FontSizeProperty);
            }
            else if(e.PropertyName == ZentafenOptions.SelectionColorProperty)
            {
                OnPropertyChanged(SelectionColorProperty);
                OnPropertyChanged(TextColorProperty);
            }
            else if(e.PropertyName == ZentafenOptions.TableTabColorProperty || e.PropertyName == ZentafenOptions.IntrasisTableColorProperty)
            {
                OnPropertyChanged(TableColorBrushProperty);
                OnPropertyChanged(StatusBarTextColorBrushProperty);
            }
        }

        #endregion

        #region public abstract

        /// <summary>
        /// Fixed values for the grid model: this view model reports no Intrasis database table.
        /// </summary>
        public bool IsIntrasisDbTable => false;
        public IntrasisDBTable IntrasisDbTable => null;

        #endregion

        /// <summary>
        /// Reloads the table from its source and then re-raises the status text, since the row
        /// count may have changed.
        /// </summary>
        public void RefreshTableFromSource()
        {
            Table?.RefreshTableFromSource();

            OnPropertyChanged(StatusTextProperty);
        }

        public override void Activate() {}
        public override void Deactivate() {}

        /// <summary>
        /// Removes the three handlers added in the constructor. The static selection event and the
        /// options singleton would otherwise keep this instance alive.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();

            SelectionEventHandler.AfterSelectionChanged -= DynamicDataGrid_AfterSelectionChanged;
            _table.PropertyChanged -= TableOnPropertyChanged;
            ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_PropertyChanged;
        }
    }
}
