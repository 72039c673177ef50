/*
 * View model behind one table's document window: it shows the table's rows in a dynamic data grid
 * and offers selection, filtering, querying, editing and map-related commands on them. The
 * constructor builds every command with a CanExecute predicate that reads the table's kind
 * (GISTable, IntrasisDBTable, ExternalTable), HasSelectedRows, or the row and column under the
 * pointer. It also gives the Table two delegates, so outside code can push sets of ids that are
 * turned into proxies in SelectedRows. Bulk selection changes set UpdatingSelection on the
 * selection-filtered collection and reset it afterwards. For IntrasisDBTable a DbEventListener
 * forwards deleted and edited objects to the table, and DisposeAndCleanUp removes the handlers the
 * constructor added.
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
using GongSolutions.Wpf.DragDrop;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using EventType = GongSolutions.Wpf.DragDrop.EventType;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.TableWindow.ViewModels
{
    public class TableWindowViewModel : DocumentViewModel, IDynamicDataGridModel, IDropInfoBuilder
    {
        /// <summary>
        /// Property-name strings built with nameof, passed to OnPropertyChanged so each
        /// notification names an existing property exactly.
        /// </summary>
        public static string StatusTextProperty => nameof(StatusText);
        public static string ShowOnlySelectedProperty => nameof(ShowOnlySelected);
        public static string ShowOnlySelectedToolTipProperty => nameof(ShowOnlySelectedToolTip);
        public static string TableRowsProperty => nameof(TableRows);
        public static string JoinLinkTextProperty => nameof(JoinLinkText);
        public static string FontSizeProperty => nameof(FontSize);
        public static string BrowseCommandNameProperty => nameof(BrowseCommandName);
        public static string MultiEditValuesCommandNameProperty => nameof(MultiEditValuesCommandName);
        public static string ColumnStatisticsCommandNameProperty => nameof(ColumnStatisticsCommandName);
        public static string AddToGraphViewCommandNameProperty => nameof(AddToGraphViewCommandName);
        public static string SelectionColorProperty => nameof(SelectionColor);
        public static string TextColorProperty => nameof(TextColor);
        public static string TableColorBrushProperty => nameof(TableColorBrush);
        public static string StatusBarTextColorBrushProperty => nameof(StatusBarTextColorBrush);

        /// <summary>
        /// The view answers these requests; a multicast handler returns only the last subscriber's
        /// result, as usual for C# delegates.
        /// </summary>
        public delegate List<double> ColumnWidthsRequestedDelegate();
        public delegate double RowHeightRequestedDelegate();

        public event ColumnWidthsRequestedDelegate ColumnWidthsRequested;
        public event RowHeightRequestedDelegate RowHeightRequested;

        #region Private Fields

        /// <summary>
        /// Commands supplied by the creator; the actions below build each payload (ids, objects,
        /// geometries, tables) and hand it to them.
        /// </summary>
        private readonly ICommand _addToSelectionFolderCommand;
        private readonly ICommand _browseCommand;
        private readonly ICommand _queryCommand;
        private readonly ICommand _openTableCommand;
        private readonly ICommand _flashInMapCommand;
        private readonly GisViewContent _gisViewContent;
        private readonly GISViewViewModel _gisViewViewModel;
        private readonly DatabaseViewViewModel _databaseViewViewModel;
        private readonly IDbSession _dbSession;

        /// <summary>
        /// Row and column under the pointer, set through HoveredProxy and HoveredColumn;
        /// context-menu commands act on these rather than on the selection.
        /// </summary>
        private DynamicProxy _hoveredProxy;
        private PropertyDescriptor _hoveredColumn;
        /// <summary>
        /// Created only when the table is an IntrasisDBTable and left null otherwise, so every use
        /// below first checks the table type.
        /// </summary>
        private readonly DbEventListener _dbEventListener;
        private readonly bool _allowEdits;

        #endregion

        /// <summary>
        /// The document title and icon come from the table's name and image source.
        /// </summary>
        public TableWindowViewModel(IDbSession dbSession, Table table, bool allowEdits, ICommand closeCommand,
            ICommand addToSelectionFolderCommand, ICommand browseCommand, ICommand queryCommand,
            OpenPropertiesDialogDelegate openPropertiesDelegate, ICommand openTableCommand, ICommand flashInMapCommand,
            ICommand printPreviewCommand, GisViewContent gisViewContent, GISViewViewModel gisViewViewModel,
            DatabaseViewViewModel databaseViewViewModel) : base(table.TableName, null, table.ImageSource)
        {
            _allowEdits = allowEdits;
            _dbSession = dbSession;
            Table = table;
            _addToSelectionFolderCommand = addToSelectionFolderCommand;
            _browseCommand = browseCommand;
            _queryCommand = queryCommand;
            _openTableCommand = openTableCommand;
            _flashInMapCommand = flashInMapCommand;
            _gisViewContent = gisViewContent;
            _gisViewViewModel = gisViewViewModel;
            // The database view model may come from the GIS view model instead; it stays null when
            // both are absent, which SummarizeTableAction checks for.
            _databaseViewViewModel = databaseViewViewModel ?? _gisViewViewModel?.GetDatabaseViewViewModel();

            // Computed once, so PropertiesCommand is enabled only for GIS tables whose Type is not
            // ZentafenGISTable at construction time.
            var isPropertiesEnabled = Table is GISTable && Table.Type != TableType.ZentafenGISTable;

            // if there's an IntrasisId property, sort on that by default
            var intrasisIdProp = Table.Rows.GetPropertyDescriptors()
                .FirstOrDefault(pd => pd.DisplayName == Strings.IntrasisId);
            // The column is found by comparing its DisplayName with the Strings.IntrasisId text,
            // not by its property name.
            if (intrasisIdProp != null)
                Table.Rows.DynamicCollection.Sort(new Tuple<PropertyDescriptor, ListSortDirection>[]
                {
                    new(intrasisIdProp, ListSortDirection.Ascending)
                });

            // These predicates read HasSelectedRows, which is refreshed only when NumSelectedRows
            // is read, for example through StatusText; its setter then asks WPF to requery all
            // commands.
            ShowOnlySelectedCommand =
                new RelayCommand(ShowOnlySelectedAction, _ => HasSelectedRows);
            SwitchSelectionCommand = new RelayCommand(SwitchSelectionAction, _ => HasSelectedRows);
            SelectAllCommand = new RelayCommand(SelectAllAction);
            ClearSelectionCommand =
                new RelayCommand(ClearSelectionAction, _ => HasSelectedRows);
            PrintPreviewCommand = printPreviewCommand;
            OpenLinkedTableCommand = new RelayCommand(OpenLinkedTableAction,
                _ => (Table as GISTable)?.LinkedTable != null);

            AddToSelectionFolderCommand = new RelayCommand(AddToSelectionFolderAction,
                _ => Table.HasZentafenIdColumn && HasSelectedRows);
            QueryCommand = new RelayCommand(QueryAction);
            SummarizeTableCommand = new RelayCommand(SummarizeTableAction, _ => Table != null && Table.RowCount > 0);
            BrowseCommand = new RelayCommand(BrowseAction, _ => Table.HasZentafenIdColumn);
            FlashCommand = new RelayCommand(FlashAction,
                _ => (HasSelectedRows && Table.HasLayer) || Table is IntrasisDBTable);
            PropertiesCommand = new RelayCommand(_ => openPropertiesDelegate(Table as GISTable),
                _ => isPropertiesEnabled);
            JoinCommand = new RelayCommand(JoinAction, _ => _gisViewContent != null && Table is GISTable);
            LinkCommand = new RelayCommand(LinkAction, _ => _gisViewContent != null && Table is GISTable);
            AllParentRelationsCommand = new RelayCommand(AllParentRelationsAction,
                _ => _gisViewContent != null && Table is GISTable {HasZentafenIdColumn: true});
            CloseCommand = new RelayCommand(_ => closeCommand.Execute(this));
            // Multi-edit needs an Intrasis DB table, at least two selected rows, and a hovered
            // column that holds DynamicAttributeViewModel cells or is the "_Name" column.
            MultiEditValuesCommand = new RelayCommand(MultiEditValues, _ =>
                IsIntrasisDbTable && NumSelectedRows > 1 && _hoveredColumn != null &&
                (typeof(DynamicAttributeViewModel).IsAssignableFrom(_hoveredColumn.PropertyType) ||
                 _hoveredColumn.Name == "_Name"));
            // Deletion is offered only on Intrasis DB tables and needs at least one selected row.
            DeleteSelectedObjectsCommand = new RelayCommand(DeleteSelectedObjectsAction, _ =>
                IsIntrasisDbTable && NumSelectedRows > 0);
            AddToGraphViewCommand = new RelayCommand(AddToGraphViewAction, _ => Table?.HasZentafenIdColumn == true);
            // A column qualifies when its PropertyType is int?, double? or float?. If all three
            // tests fail, it is cast to DynamicPropertyDescriptor, so any hovered column reaching
            // that point must be one. Its DynamicAttributeType is then checked for int, double or
            // float, nullable or not.
            ColumnStatisticsCommand = new RelayCommand(ShowColumnStatistics, _ =>
                _hoveredColumn != null && (_hoveredColumn.PropertyType == typeof(int?) ||
                                           _hoveredColumn.PropertyType == typeof(double?) ||
                                           _hoveredColumn.PropertyType == typeof(float?) ||
                                           ((DynamicPropertyDescriptor) _hoveredColumn).DynamicAttributeType ==
                                           typeof(int?) ||
                                           ((DynamicPropertyDescriptor) _hoveredColumn).DynamicAttributeType ==
                                           typeof(double?) ||
                                           ((DynamicPropertyDescriptor) _hoveredColumn).DynamicAttributeType ==
                                           typeof(float?) ||
                                           ((DynamicPropertyDescriptor) _hoveredColumn).DynamicAttributeType ==
                                           typeof(int) ||
                                           ((DynamicPropertyDescriptor) _hoveredColumn).DynamicAttributeType ==
                                           typeof(double) ||
                                           ((DynamicPropertyDescriptor) _hoveredColumn).DynamicAttributeType ==
                                           typeof(float)));

            // Fixed at construction, like the Join and Link predicates it matches.
            CanJoinAndLink = _gisViewContent != null &&
                             Table is GISTable;

            // Starts empty; the selection delegates and actions below replace, extend or clear it.
            SelectedRows = new ObservableRangeCollection<DynamicProxy>();

            if (Table is GISTable gisTable)
            {
                // A refresh can change the table's joins, so the join/link text is renotified.
                gisTable.OnRefreshed += (_, _) => OnPropertyChanged(JoinLinkTextProperty);
            }

            // The table calls these to select or deselect rows by id sets; the delegates map the
            // ids to proxies in SelectedRows.
            Table.DeselectionBoosterDelegate = DeselectionBoosterDelegate;
            Table.SelectionBoosterDelegate = SelectionBoosterDelegate;
            // The event is shared, so the handler filters on the sender being this table's
            // collection.
            SelectionEventHandler.AfterSelectionChanged += DynamicDataGrid_AfterSelectionChanged;

            Table.PropertyChanged += TableOnPropertyChanged;
            ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_PropertyChanged;

            if (Table is IntrasisDBTable)
            {
                // The listener calls DbEventUpdateHandler with the events it dispatches.
                _dbEventListener = new DbEventListener(DbEventUpdateHandler);
            }
        }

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
        public ICommand AllParentRelationsCommand { get; }
        public ICommand MultiEditValuesCommand { get; }
        public ICommand DeleteSelectedObjectsCommand { get; }
        public ICommand ColumnStatisticsCommand { get; }
        public ICommand AddToGraphViewCommand { get; }

        /// <summary>
        /// True only when a table is present and it has at least one row.
        /// </summary>
        public bool HasContent => Table != null && Table.RowCount != 0;

        public bool CanJoinAndLink { get; }

        /// <summary>
        /// Checks run in order. The no-edits flag or a null table makes it read-only. An Intrasis
        /// DB table with a user whose type is not ReadOnly is editable. Anything else is editable
        /// only if it is an ExternalTable with IsEditable. Example: an IntrasisDBTable opened by a
        /// ReadOnly user fails the second test and the last test, so it is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if (!_allowEdits || Table == null) return true;

                if (IsIntrasisDbTable &&
                    _dbSession.DbUser != null &&
                    _dbSession.DbUser.UserType != ZentafenUserType.ReadOnly)
                    return false;

                return !(Table is ExternalTable {IsEditable: true});
            }
        }

        public int FontSize => ZentafenOptions.Instance.TableTextSize;

        public Table Table { get; }

        public bool IsIntrasisDbTable => Table is IntrasisDBTable;
        public IntrasisDBTable IntrasisDbTable => Table as IntrasisDBTable;

        /// <summary>
        /// Rebuilds SelectedRows from the rows' own IsSelected flags, for example after the table
        /// reports a modification. With no flagged rows it falls back to ClearSelectionAction,
        /// which also signals deselection and turns off the selected-only filter.
        /// </summary>
        public void ResetSelection()
        {
            var prevSelection = Table.Rows.ProxyItems.Where(r => r.IsSelected).ToList();
            if (!prevSelection.Any())
            {
                ClearSelectionAction(null);
                return;
            }

            // Clear and AddRange run with UpdatingSelection set, then it is reset, the same
            // bracket the other bulk selection changes here use.
            TableRows.SelectionFilteredCollection.UpdatingSelection = true;
            SelectedRows.Clear();
            SelectedRows.AddRange(prevSelection);
            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        /// <summary>
        /// Counts selected rows over TableRows.UnwrappedItems and, as a side effect, updates
        /// HasSelectedRows so command availability follows. It returns -1 when TableRows is null,
        /// which StatusText turns into an empty string. Example: 3 of 10 rows selected gives 3 and
        /// sets HasSelectedRows to true.
        /// </summary>
        public int NumSelectedRows
        {
            get
            {
                if (TableRows == null)
                {
                    HasSelectedRows = false;
                    return -1;
                }

                var numSelected = TableRows.UnwrappedItems.Count(row => row.IsSelected);

                HasSelectedRows = numSelected != 0;
                return numSelected;
            }
        }

        private bool _hasSelection;

        /// <summary>
        /// The setter requeries commands only when the value actually changes, so repeated reads of
        /// NumSelectedRows do not flood the CommandManager.
        /// </summary>
        public bool HasSelectedRows
        {
            get => _hasSelection;
            set
            {
                if (_hasSelection == value) return;

                _hasSelection = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Formats the selected count against Table.RowCount; reading it also refreshes
        /// HasSelectedRows through NumSelectedRows.
        /// </summary>
        public string StatusText
        {
            get
            {
                var numSelected = NumSelectedRows;
                if (numSelected < 0) return string.Empty;

                return string.Format(Strings._0_selected_of_1, numSelected, Table.RowCount);
            }
        }

        /// <summary>
        /// Builds the linked-table text followed by " | " and each join name. Example: linked table
        /// A with joins J1 and J2 gives the LinkedTable_0 text for A, then " | J1 | J2". With no
        /// linked table the result starts with " | ".
        /// </summary>
        public string JoinLinkText
        {
            get
            {
                if (Table is not GISTable gisTable) return string.Empty;

                var value = string.Empty;

                if (gisTable.LinkedTable != null)
                {
                    value = string.Format(Strings.LinkedTable_0, gisTable.LinkedTable.TableName);
                }

                foreach (var tableJoin in gisTable.TableJoins)
                {
                    value += " | " + tableJoin.Name;
                }

                return value;
            }
        }

        public ObservableRangeCollection<DynamicProxy> SelectedRows { get; }

        /// <summary>
        /// Reads through to Table.Rows, so TableOnPropertyChanged relays the table's Rows
        /// notification under this property's name.
        /// </summary>
        public DynamicDataGridSource<TableRow> TableRows => Table.Rows;

        /// <summary>
        /// Returns null when the view has not subscribed to ColumnWidthsRequested.
        /// </summary>
        public List<double> ColumnWidths
        {
            get => ColumnWidthsRequested?.Invoke();
        }

        /// <summary>
        /// Falls back to 0 when nobody handles RowHeightRequested.
        /// </summary>
        public double RowHeight
        {
            get
            {
                return RowHeightRequested?.Invoke() ?? 0;
            }
        }

        #region Filtering

        /// <summary>
        /// The flag lives on the table's selection-filtered collection. The setter renotifies the
        /// tooltip too, because the tooltip text is derived from the flag.
        /// </summary>
        public bool ShowOnlySelected
        {
            get => Table.Rows.SelectionFilteredCollection.ShowOnlySelected;
            set
            {
                Table.Rows.SelectionFilteredCollection.ShowOnlySelected = value;

                OnPropertyChanged(ShowOnlySelectedProperty);
                OnPropertyChanged(ShowOnlySelectedToolTipProperty);
            }
        }

        /// <summary>
        /// Shows the action the toggle would take next: ShowAll while filtering, ShowOnlySelected
        /// otherwise.
        /// </summary>
        public string ShowOnlySelectedToolTip
        {
            get => ShowOnlySelected ? Strings.ShowAll : Strings.ShowOnlySelected;
        }

        #endregion [Filtering]

        #region Context Menu

        /// <summary>
        /// Setting the hovered row renames the row-based menu entries and requeries commands, since
        /// their labels and availability can depend on it.
        /// </summary>
        public DynamicProxy HoveredProxy
        {
            get => _hoveredProxy;
            set
            {
                _hoveredProxy = value;
                OnPropertyChanged(BrowseCommandNameProperty);
                OnPropertyChanged(AddToGraphViewCommandNameProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Only the column-based menu labels are renotified here.
        /// </summary>
        public PropertyDescriptor HoveredColumn
        {
            get => _hoveredColumn;
            set
            {
                _hoveredColumn = value;
                OnPropertyChanged(MultiEditValuesCommandNameProperty);
                OnPropertyChanged(ColumnStatisticsCommandNameProperty);
            }
        }

        /// <summary>
        /// Uses the generic label when nothing is hovered or the hovered row has no object,
        /// otherwise the object's display name.
        /// </summary>
        public string BrowseCommandName =>
            HoveredProxy?.ProxiedObject is not TableRow row || row.ZentafenObject == null
                ? Strings.Browse
                : string.Format(Strings.Browse_0, row.ZentafenObject.DisplayName());

        /// <summary>
        /// Builds the Add_0_toNewGraphView label from the hovered object's display name when there
        /// is one.
        /// </summary>
        public string AddToGraphViewCommandName =>
            HoveredProxy?.ProxiedObject is not TableRow row || row.ZentafenObject == null
                ? Strings.Browse
                : string.Format(Strings.Add_0_toNewGraphView, row.ZentafenObject.DisplayName());

        public string MultiEditValuesCommandName => _hoveredColumn == null
            ? Strings.MultiEditValues
            : string.Format(Strings.MultiEdit_0, _hoveredColumn.DisplayName);

        public string ColumnStatisticsCommandName => _hoveredColumn == null
            ? Strings.ColumnStatistics
            : string.Format(Strings.ColumnStatisticsFor_0, _hoveredColumn.DisplayName);

        #endregion [Context Menu]

        #region Color

        public System.Windows.Media.Color SelectionColor => ZentafenOptions.Instance.SelectionColor;

        /// <summary>
        /// A new brush is built on each read, coloured by whether the table is an Intrasis DB
        /// table.
        /// </summary>
        public SolidColorBrush TableColorBrush =>
            new((Table is IntrasisDBTable)
                ? ZentafenOptions.Instance.IntrasisTableColor
                : ZentafenOptions.Instance.TableTabColor);

        /// <summary>
        /// Picks white text on a dark tab colour and black otherwise, as decided by IsDarkColor.
        /// </summary>
        public SolidColorBrush StatusBarTextColorBrush =>
            new(TableColorBrush.Color.IsDarkColor() ? System.Windows.Media.Colors.White : System.Windows.Media.Colors.Black);

        /// <summary>
        /// Derived from the selection colour in the same way, which is why a SelectionColor option
        /// change also notifies TextColor.
        /// </summary>
        public System.Windows.Media.Color TextColor => ZentafenOptions.Instance.SelectionColor.IsDarkColor()
            ? System.Windows.Media.Colors.White
            : System.Windows.Media.Colors.Black;

        #endregion [Color]

        /// <summary>
        /// A Rows change is relayed as TableRows. Link field or linked-table changes update the
        /// join text and requery, since OpenLinkedTableCommand depends on LinkedTable. IsModified
        /// is tested separately, not as an else-branch, and rebuilds the selection from the rows'
        /// flags.
        /// </summary>
        private void TableOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Table.RowsProperty)
            {
                OnPropertyChanged(TableRowsProperty);
            }
            else if (e.PropertyName == GISTable.LinkFieldProperty || e.PropertyName == GISTable.LinkedTableProperty)
            {
                OnPropertyChanged(JoinLinkTextProperty);
                CommandManager.InvalidateRequerySuggested();
            }

            if (e.PropertyName == Table.IsModifiedProperty)
            {
                ResetSelection();
            }
        }

        /// <summary>
        /// Refreshes the status text and command states after grid selection changes that belong to
        /// this table's collection.
        /// </summary>
        private void DynamicDataGrid_AfterSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender == TableRows.SelectionFilteredCollection)
            {
                OnPropertyChanged(StatusTextProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// A null id set deselects everything through ClearSelectionAction. Otherwise each id is
        /// matched against selected rows, either by the object's PublicId or by the row Oid.
        /// Matching rows are removed while both UpdatingSelection and, for Intrasis tables,
        /// IgnoreRowSelectionChange are set.
        /// </summary>
        private void DeselectionBoosterDelegate(bool isPublicId, HashSet<int> ids = null)
        {
            if (ids == null)
            {
                ClearSelectionAction(null);
                return;
            }

            var intrasisTable = Table as IntrasisDBTable;
            List<DynamicProxy> matchingRows;

            if (isPublicId)
            {
                // The PublicId path reads ZentafenObject on every selected row, so each of those
                // rows must carry an object.
                matchingRows = SelectedRows.Where(row => ids.Contains(((TableRow) row.ProxiedObject).ZentafenObject.PublicId)).ToList();
            }
            else
            {
                matchingRows = SelectedRows.Where(row => ids.Contains(((TableRow) row.ProxiedObject).Oid)).ToList();
            }

            TableRows.SelectionFilteredCollection.UpdatingSelection = true;
            if (intrasisTable != null)
                intrasisTable.IgnoreRowSelectionChange = true;
            // Rows are removed one by one; the matches were copied to a list first so SelectedRows
            // is not changed while it is being enumerated.
            foreach (var matchingRow in matchingRows) SelectedRows.Remove(matchingRow);
            if (intrasisTable != null)
                intrasisTable.IgnoreRowSelectionChange = false;
            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        /// <summary>
        /// Selects the rows whose PublicId or Oid is in ids, or every row when ids is null. It
        /// replaces the selection by default; with preserveExistingMatches it only adds rows that
        /// are not selected yet. Example of the Oid shift below: map ids {0, 4} become {1, 5} on a
        /// GIS table with FirstRowOid 1. The shift applies only to Oid lookups.
        /// </summary>
        private void SelectionBoosterDelegate(HashSet<int> ids, bool isPublicId,
            bool preserveExistingMatches = false)
        {
            if (ids != null && !isPublicId && Table is GISTable {FirstRowOid: 1})
            {
                // LayerHandle rows are always 0-indexed, but Oids from te map are always 1-indexed
                ids = ids.Select(id => id + 1).ToHashSet();
            }

            List<DynamicProxy> matchingRows;
            if (isPublicId)
            {
                matchingRows = Table.Rows.ProxyItems
                    .Where(r => ids == null || ids.Contains(((TableRow) r.ProxiedObject).ZentafenObject.PublicId))
                    .ToList();
            }
            else
            {
                matchingRows = Table.Rows.ProxyItems.Where(r => ids == null || ids.Contains(((TableRow) r.ProxiedObject).Oid))
                    .ToList();
            }

            // If nothing matches, including a null id set on a table with no rows, the selection
            // is cleared and deselection is signalled rather than leaving old rows selected,
            // unless existing matches are preserved.
            if (!matchingRows.Any())
            {
                if (!preserveExistingMatches)
                    ClearSelectionAction(null);
                return;
            }

            // The flags are set around the whole replace or add so the collection and the Intrasis
            // table can tell these changes apart from user clicks.
            var intrasisTable = Table as IntrasisDBTable;
            TableRows.SelectionFilteredCollection.UpdatingSelection = true;
            if (intrasisTable != null)
                intrasisTable.IgnoreRowSelectionChange = true;
            if (!preserveExistingMatches)
            {
                SelectedRows.Clear();
            }
            else
            {
                // Keeps only new rows so AddRange adds no duplicates. Example: selected {r1, r2},
                // matches {r2, r3}, so only r3 is added.
                matchingRows.RemoveAll(row => SelectedRows.Contains(row));
            }

            SelectedRows.AddRange(matchingRows);
            if (intrasisTable != null)
                intrasisTable.IgnoreRowSelectionChange = false;
            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        #region Actions

        /// <summary>
        /// Toggles the filter; the property setter sends both notifications.
        /// </summary>
        private void ShowOnlySelectedAction(object param)
        {
            ShowOnlySelected = !ShowOnlySelected;
        }

        /// <summary>
        /// Inverts the selection by selecting every row not currently selected. If all rows are
        /// already selected, the inverse is empty and the selection is cleared instead.
        /// </summary>
        private void SwitchSelectionAction(object param)
        {
            var selToSelect = Table.Rows.ProxyItems.Where(r => r.IsSelected == false).ToList();
            if (!selToSelect.Any())
            {
                ClearSelectionAction(null);
                return;
            }

            TableRows.SelectionFilteredCollection.UpdatingSelection = true;
            SelectedRows.Clear();
            SelectedRows.AddRange(selToSelect);
            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        /// <summary>
        /// Replaces the selection with every proxy in TableRows.ProxyItems.
        /// </summary>
        private void SelectAllAction(object param)
        {
            TableRows.SelectionFilteredCollection.UpdatingSelection = true;
            SelectedRows.Clear();
            SelectedRows.AddRange(TableRows.ProxyItems);
            TableRows.SelectionFilteredCollection.UpdatingSelection = false;
        }

        /// <summary>
        /// Groups the selected objects' PublicIds by ClassId in a sorted map and skips rows without
        /// an object. Example: objects (class 5, id 10), (5, 11) and (7, 3) give {5: {10, 11}, 7:
        /// {3}}. One Deselect signal carries the whole map, and only when it is non-empty. The
        /// selected-only filter is then turned off because nothing is left selected.
        /// </summary>
        private void ClearSelectionAction(object param)
        {
            // needs to call signalSelectionChanged for each unique intrasis class id
            var signalMap = new SortedList<int, HashSet<int>>();
            foreach (var intrasisObject in SelectedRows
                         .Select(row => ((TableRow) row.ProxiedObject).ZentafenObject).ToList().Where(o => o != null))
            {
                if (!signalMap.ContainsKey(intrasisObject.ClassId))
                {
                    signalMap.Add(intrasisObject.ClassId, new HashSet<int>());
                }

                signalMap[intrasisObject.ClassId].Add(intrasisObject.PublicId);
            }

            SelectedRows.Clear();
            if (signalMap.Any())
                Table.SignalSelectionChanged(signalMap, SelectionChange.Deselect, false);
            ShowOnlySelected = false;
        }

        /// <summary>
        /// Passes the linked table to the open command; the CanExecute predicate requires
        /// LinkedTable to be non-null.
        /// </summary>
        private void OpenLinkedTableAction(object param)
        {
            if (Table is GISTable gisTable)
            {
                _openTableCommand.Execute(gisTable.LinkedTable);
            }
        }

        /// <summary>
        /// Resolves the hovered row's object through DbFacade by ObjectId and browses the fetched
        /// object. It stops silently when there is no hovered row, no id column, no object on the
        /// row, or no database object.
        /// </summary>
        private void BrowseAction(object param)
        {
            if (_hoveredProxy == null || !Table.HasZentafenIdColumn) return;

            var intrasisObject = ((TableRow) _hoveredProxy.ProxiedObject).ZentafenObject;
            if (intrasisObject == null) return;

            var dbObject = _dbSession.DbFacade.Get<IObject>(intrasisObject.ObjectId);
            if (dbObject != null)
            {
                _browseCommand.Execute(dbObject);
            }
        }

        /// <summary>
        /// Uses the same lookup as BrowseAction but hands only the object's PublicId to a new graph
        /// view.
        /// </summary>
        private void AddToGraphViewAction(object param)
        {
            if (_hoveredProxy == null || !Table.HasZentafenIdColumn) return;

            var intrasisObject = ((TableRow) _hoveredProxy.ProxiedObject).ZentafenObject;
            if (intrasisObject == null) return;

            var dbObject = _dbSession.DbFacade.Get<IObject>(intrasisObject.ObjectId);
            if (dbObject != null)
            {
                _databaseViewViewModel.AddToNewGraphView(dbObject.PublicId);
            }
        }

        /// <summary>
        /// Intrasis tables send the selected rows' objects to the flash command. Other tables send
        /// geometries taken only from rows whose SourceRow is an OgcFeature, and nothing is flashed
        /// when no such row is selected.
        /// </summary>
        private void FlashAction(object param)
        {
            if (!SelectedRows.Any() || (!Table.HasLayer && !(Table is IntrasisDBTable))) return;

            if (Table is IntrasisDBTable)
            {
                var objects = SelectedRows.Select(row => ((TableRow) row.ProxiedObject).ZentafenObject)
                    .ToList();
                _flashInMapCommand.Execute(objects);
            }
            else
            {
                var geometry_collection = new List<NetTopologySuite.Geometries.Geometry>();
                foreach (var proxy in SelectedRows)
                {
                    if (((TableRow) proxy.ProxiedObject).SourceRow is OgcFeature ogcFeature)
                        geometry_collection.Add(ogcFeature.Shape.ToGeometry());
                }

                if (!geometry_collection.Any()) return;
                _flashInMapCommand.Execute(geometry_collection);
            }
        }

        /// <summary>
        /// Collects the PublicIds of selected rows that have an object; the list passed on can be
        /// empty if none of them do.
        /// </summary>
        private void AddToSelectionFolderAction(object param)
        {
            if (!SelectedRows.Any() || !Table.HasZentafenIdColumn) return;

            var ids = new List<int>();
            foreach (var row in SelectedRows)
            {
                var intrasisObject = ((TableRow) row.ProxiedObject).ZentafenObject;
                if (intrasisObject != null) ids.Add(intrasisObject.PublicId);
            }

            _addToSelectionFolderCommand.Execute(ids);
        }

        /// <summary>
        /// An empty table does nothing. Scene tables, checked inside the GISTable branch, pass
        /// their SceneLayer. Other GIS tables pass a parameter with the table, plus its
        /// FeatureLayer when the table has a layer. Non-GIS tables pass the Table itself.
        /// </summary>
        private void QueryAction(object obj)
        {
            if (Table == null || Table.RowCount == 0)
            {
                return;
            }

            if (Table is GISTable)
            {
                if (Table is BaseSceneTable sceneTable)
                {
                    _queryCommand.Execute(new GisViewParameter(sceneTable.SceneLayer, _gisViewViewModel));
                    return;
                }

                var vm = new GisViewParameter((GISTable) Table, _gisViewViewModel);
                if (Table.HasLayer)
                {
                    vm.Layer = ((GISTable) Table).GisTableData.FeatureLayer;
                }

                _queryCommand.Execute(vm);
            }
            else
            {
                _queryCommand.Execute(Table);
            }
        }

        /// <summary>
        /// Goes on only if the dialog returns true and BuildTable gives a table. The result is
        /// exported into export.gpkg under the default data path; the last argument is true only
        /// when that file does not exist yet. A SummarizeTable layer over the chosen group-by and
        /// summation columns is then added to the database view, or to the GIS view when there is
        /// no database view.
        /// </summary>
        private void SummarizeTableAction(object obj)
        {
            if (Table == null) return;

            var groupVm = new SummarizeTableViewModel(_dbSession, Table);
            var groupByResult = DialogService.Instance.ShowDialog<SummarizeTableDialog>(this, groupVm);
            if (groupByResult != true) return;

            var table = groupVm.BuildTable();
            if (table == null) return;

            var gpkgPath = Path.Combine(ZentafenOptions.DefaultDataPath, "export.gpkg");
            var dbManager = new DbManager(_dbSession.Connection);
            MapUtils.ExportTableToGpkg(table, table.TableName, gpkgPath, dbManager, !File.Exists(gpkgPath));
            // The "as TableField" casts give null for columns of any other type.
            var info = new AddDataInfo(new SummarizeTable(_dbSession, Table, groupVm.SelectedGroupByColumn as TableField,
                groupVm.SelectedSummationColumn as TableField));
            if (_databaseViewViewModel != null)
                _databaseViewViewModel.AddToGisView(info, GisViewContentType.Layer);
            else
                _gisViewViewModel.Add(info, GisViewContentType.Layer);
        }

        /// <summary>
        /// A null TableJoin after the dialog means no join was made and nothing changes. Otherwise
        /// the join is added, the table refreshed, the join text and status renotified, and the
        /// layer plugin updated for the GIS view content.
        /// </summary>
        private void JoinAction(object obj)
        {
            var gisTable = Table as GISTable;
            if (gisTable == null) return;

            var vm = new JoinDialogViewModel(gisTable, _gisViewContent);
            DialogService.Instance.ShowDialog<JoinDialog>(this, vm);
            if (vm.TableJoin == null) return;

            gisTable.TableJoins.Add(vm.TableJoin);
            gisTable.Refresh();

            OnPropertyChanged(JoinLinkTextProperty);
            OnPropertyChanged(StatusTextProperty);

            gisTable.Refresh();
            gisTable.UpdatePluginForLayer(_gisViewContent);
        }

        /// <summary>
        /// The join text and status are renotified whatever the dialog outcome, because the link
        /// may or may not have changed.
        /// </summary>
        private void LinkAction(object obj)
        {
            var gisTable = Table as GISTable;
            if (gisTable == null) return;

            var vm = new LinkDialogViewModel(gisTable, _gisViewContent, false);
            DialogService.Instance.ShowDialog<LinkDialog>(this, vm);

            OnPropertyChanged(JoinLinkTextProperty);
            OnPropertyChanged(StatusTextProperty);
        }

        /// <summary>
        /// Opens the parent-relations dialog for this GIS table with the current session.
        /// </summary>
        private void AllParentRelationsAction(object obj)
        {
            var gisTable = Table as GISTable;
            if (gisTable == null) return;

            var vm = new AllParentRelationsDialogViewModel(_dbSession, gisTable);
            DialogService.Instance.ShowDialog<AllParentRelationsDialog>(this, vm);
        }

        /// <summary>
        /// Reads the hovered column's cell on the first selected row. For an attribute cell, its
        /// meta id is the key under which the first row holds that same view model; First throws if
        /// it is not found. For a plain column such as "_Name", the id is -1. The same attribute,
        /// index and free-text flag are then fetched from every selected row.
        /// </summary>
        private void MultiEditValues(object param)
        {
            var cellVm = _hoveredColumn.GetValue(SelectedRows[0].ProxiedObject) as DynamicAttributeViewModel;

            var rows = SelectedRows.Select(dp => dp.ProxiedObject as TableRow).ToList();

            // Example: a cell stored under key 42 gives 42; a "_Name" cell gives -1 with index 0
            // and free text off.
            var attributeMetaId =
                cellVm != null
                    ? rows[0].DynamicAttributeViewModels.First(vm => vm.Value == cellVm).Key
                    : -1;

            var attributeValues = rows.Select(r =>
                    r.DynamicAttributeViewModel(attributeMetaId, cellVm?.Index ?? 0, cellVm?.CanEditFreeText ?? false) as
                        DynamicAttributeViewModel)
                .ToList();

            // Text attributes use the text edit dialog over all selected objects and the attribute
            // definition. Afterwards each row's attribute view model renotifies StaticValue so the
            // cells show the new text.
            if (cellVm?.EditingViewModel is TextAttributeViewModel)
            {
                var textEditDialogViewModel = new TextEditDialogViewModel(_dbSession,
                    rows.Select(r => r.ZentafenObject).ToList(), _dbSession.DbFacade.Get<IAttributeDef>(attributeMetaId),
                    true);
                DialogService.Instance.ShowDialog<TextEditDialog>(this, textEditDialogViewModel);

                foreach (var ai in attributeValues)
                    ai.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
            }
            else
            {
                IEnumerable<IObject> intrasisObjects = rows.Select(row => row.ZentafenObject).ToList();

                // Uses the constructor taking the cell view model when there is one, otherwise the
                // one taking the selected objects.
                var vm = cellVm != null
                    ? new MultiEditValuesDialogViewModel(_hoveredColumn.DisplayName, _dbSession, cellVm, attributeValues)
                    : new MultiEditValuesDialogViewModel(_hoveredColumn.DisplayName, _dbSession,
                        intrasisObjects.ToList(), attributeValues);

                DialogService.Instance.ShowDialog<MultiEditValuesDialog>(this, vm);

                if (vm.NeedRefresh)
                {
                    RefreshTableFromSource();
                }
            }

            // Runs after either dialog so SelectedRows matches the rows' flags again after edits
            // or a refresh.
            ResetSelection();
        }

        /// <summary>
        /// Every object is checked before anything is deleted, and one blocked object aborts the
        /// whole delete with a message. Blocked cases are: PublicId 0, the system class, a staff
        /// object with events, and an import file that is the origin of other objects. After a Yes
        /// on the count confirmation, all deletions run in one ReadCommitted transaction. Any
        /// exception rolls it back, is logged and is rethrown, so no partial delete is committed.
        /// </summary>
        private void DeleteSelectedObjectsAction(object prm)
        {
            var objectCollection = SelectedRows.Select(dp => dp.ProxiedObject as TableRow)
                .Select(row => row.ZentafenObject)
                .ToList();

            foreach (var obj in objectCollection)
            {
                if (obj.PublicId == 0)
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.TheSiteObjectIsNotDeletable, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.None);
                    return;
                }

                if (obj.ClassId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId))
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.TheSystemObjectIsNotDeletable, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.None);
                    return;
                }

                if (obj.ClassId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId))
                {
                    // A staff object without events is allowed and skips the remaining checks.
                    if (!obj.Events.Any()) continue;

                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThisStaffObjectCantBeRemovedBecauseItHasEventsConnectedWithIt,
                        Strings.Intrasis,
                        MessageBoxButton.OK,
                        MessageBoxImage.None);
                    return;
                }

                if (obj.ClassId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId) &&
                    _dbSession.DbFacade.ObjectIdIsOrigin(obj.ObjectId))
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThisObjectIsTheOriginForOtherObjectsAndCanThereforeNotBeRemoved,
                        Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.None);
                    return;
                }
            }

            var caption = Strings.Intrasis;
            var text = string.Format(Strings.DoYouWantToDelete_0_objectsFromTheDatabase, objectCollection.Count);
            var res = DialogService.Instance.ShowMessageBox(this, text, caption, MessageBoxButton.YesNo,
                MessageBoxImage.Question);
            if (res != MessageBoxResult.Yes) return;

            var intrasisTransaction =
                _dbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

            try
            {
                foreach (var intrasisObject in objectCollection)
                {
                    _dbSession.DbFacade.DataDAO.DeleteObject(intrasisObject, Strings.TableWindow);
                }

                intrasisTransaction.Commit();
            }
            catch (Exception e)
            {
                intrasisTransaction.Rollback();
                Kernel32.DebugLog(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Uses the selected rows when any are selected, otherwise every row in the dynamic
        /// collection. Plain columns give each value's ToString; attribute columns give the cell's
        /// StaticValue. Blank and null values are dropped. Example: "3", "5" and "" on an int?
        /// column give the ints [3, 5].
        /// </summary>
        private void ShowColumnStatistics(object obj)
        {
            var rows = NumSelectedRows != 0 ? SelectedRows : Table.Rows.DynamicCollection.Select(x => (DynamicProxy) x);

            var descriptor = (DynamicPropertyDescriptor) _hoveredColumn;
            List<string> values;
            if (descriptor.DynamicAttributeType == null)
            {
                values = rows.Select(r => _hoveredColumn.GetValue(r.ProxiedObject))
                    .Where(v => v != null && !string.IsNullOrWhiteSpace(v.ToString()))
                    .Select(v => v.ToString())
                    .ToList();
            }
            else
            {
                values = rows.Select(GetHoveredStaticValue)
                    .Where(v => !string.IsNullOrWhiteSpace(v))
                    .ToList();
            }

            // Only int? columns or int? attribute types are parsed as int; all others, including
            // non-nullable int attributes, go through double.Parse. Both parse with the current
            // culture and throw on non-numeric text.
            var vm = _hoveredColumn.PropertyType == typeof(int?) || descriptor.DynamicAttributeType == typeof(int?)
                ? new ColumnStatisticsDialogViewModel(values.Select(int.Parse).ToList())
                : new ColumnStatisticsDialogViewModel(values.Select(double.Parse).ToList());

            // With no values left, an information message is shown instead of the dialog.
            if (vm.HasValues)
            {
                DialogService.Instance.ShowDialog<ColumnStatisticsDialog>(this, vm);
            }
            else
            {
                DialogService.Instance.ShowMessageBox(this, Strings.CurrentCellsDoesNotContainAnyValues,
                    Strings.ColumnStatistics, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// A null cell yields null, which the IsNullOrWhiteSpace filter then drops.
        /// </summary>
        private string GetHoveredStaticValue(DynamicProxy row)
        {
            return ((DynamicAttributeViewModel) _hoveredColumn.GetValue(row.ProxiedObject))?.StaticValue;
        }

        #endregion [Action]

        #region EventHandlers

        /// <summary>
        /// Maps each options change to the properties derived from it, so the text size, selection
        /// colours and tab colours update in open windows.
        /// </summary>
        private void IntrasisOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ZentafenOptions.TableTextSizeProperty)
            {
                OnPropertyChanged(FontSizeProperty);
            }
            else if (e.PropertyName == ZentafenOptions.SelectionColorProperty)
            {
                OnPropertyChanged(SelectionColorProperty);
                OnPropertyChanged(TextColorProperty);
            }
            else if (e.PropertyName == ZentafenOptions.TableTabColorProperty ||
                     e.PropertyName == ZentafenOptions.IntrasisTableColorProperty)
            {
                OnPropertyChanged(TableColorBrushProperty);
                OnPropertyChanged(StatusBarTextColorBrushProperty);
            }
        }

        #endregion [EventHandlers]

        /// <summary>
        /// The event list argument is not read; the listener's queues are drained instead. It
        /// returns before draining when the session is missing or closed or has no DbFacade.
        /// Deleted objects are passed on by ObjectId together with the edited objects to
        /// TryEditObjects on the Intrasis table.
        /// </summary>
        private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
        {
            if (_dbSession == null || _dbSession.SessionState == SessionState.Closed || _dbSession.DbFacade == null)
            {
                return;
            }

            var intrasisTable = Table as IntrasisDBTable;
            var deletedObjects = _dbEventListener.GetDeletedObjectsFromQueue();
            var updatedObjects = _dbEventListener.GetEditedObjectsFromQueue();

            if (intrasisTable == null) return;

            intrasisTable.TryEditObjects(_dbSession,
                deletedObjects.Select(d => d.ObjectId),
                updatedObjects);
        }

        /// <summary>
        /// Reloads with false, then renotifies the status because the row count may have changed.
        /// </summary>
        public void RefreshTableFromSource()
        {
            Table?.RefreshTableFromSource(false);
            OnPropertyChanged(StatusTextProperty);
        }

        /// <summary>
        /// Activate and Deactivate forward to the listener only for Intrasis DB tables, matching
        /// where it was created.
        /// </summary>
        public override void Activate()
        {
            if (Table is IntrasisDBTable)
            {
                _dbEventListener.Activate();
            }
        }

        public override void Deactivate()
        {
            if (Table is IntrasisDBTable)
            {
                _dbEventListener.Deactivate();
            }
        }

        /// <summary>
        /// Returns the GIS view manager already registered for this window's GIS view content.
        /// </summary>
        internal GISViewControlManager GetGisViewManager()
        {
            return MapControlManager.GetExistingGISViewManager(_gisViewContent);
        }

        /// <summary>
        /// Removes the table and options handlers added in the constructor and unregisters the
        /// database listener.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();

            Table.PropertyChanged -= TableOnPropertyChanged;
            ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_PropertyChanged;

            if (Table is IntrasisDBTable)
            {
                _dbEventListener.Unregister();
            }
        }

        /// <summary>
        /// Returns null for every sender, drag event and event type.
        /// </summary>
        public IDropInfo CreateDropInfo(object sender, DragEventArgs e, DragInfo dragInfo, EventType eventType)
        {
            return null;
        }

        /// <summary>
        /// Registers this view model for row-selection changes from the GIS view; it does nothing
        /// when there is no GIS view model and is not called from the constructor.
        /// </summary>
        public void RegisterEvent()
        {
            _gisViewViewModel?.Register_Table_OnRowSelectionChanged(this);
        }
    }
}
