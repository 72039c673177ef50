using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.SystemUtils;
using Zentafen.UIBase.Components.CheckComboBox;

namespace Zentafen.UIComponents.Components.DynamicDataGrid;

public class DynamicDataGrid : DataGrid
{
    public DynamicDataGrid()
    {
        // Uses the current thread culture for bindings, so StringFormat on generated columns
        // formats numbers and dates in that culture instead of the WPF default of en-US.
        Language = XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
        CanSelectMultipleItems = true;
        CurrentSortDescription = [];
        // The cell template selectors PropertyDescriptorBoundColumn looks up.
        Resources.MergedDictionaries.Add(new DynamicDataGridResources());

        BeginningEdit += DynamicDataGrid_BeginningEdit;
        CellEditEnding += OnCellEditEnding;
        
        // A class handler applies to every ComboBoxItem in the process, not only to those inside
        // this grid.
        EventManager.RegisterClassHandler(
            typeof(ComboBoxItem),
            ToolTipOpeningEvent, 
            new RoutedEventHandler(OnToolTipOpening));
    }

    /// <summary>
    /// Marking the event handled keeps the tooltip from opening when the item's view model has only
    /// empty or whitespace text; items with any other DataContext are left alone.
    /// </summary>
    private static void OnToolTipOpening(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement
            {
                DataContext: IToolTipViewModel { ToolTipText: var text }
            }) 
        {
            // Suppress if no text
            e.Handled = string.IsNullOrWhiteSpace(text);
        }
    }

    /// <summary>
    /// The command is queued at Loaded priority so it runs after the editing element built by
    /// PropertyDescriptorBoundColumn has loaded; for cells without a TextAttributeViewModel editor,
    /// vm is null and the queued action does nothing.
    /// </summary>
    private void DynamicDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
        var vm = ((e.EditingEventArgs?.Source as ContentControl)?.Content as DynamicAttributeViewModel)
            ?.EditingViewModel as TextAttributeViewModel;

        Dispatcher.BeginInvoke(new Action(() => vm?.EditTextCommand?.Execute(null)), DispatcherPriority.Loaded);
    }

    /// <summary>
    /// Only editors from PropertyDescriptorBoundColumn, a ContentControl with IEditable content,
    /// are handled: Cancel maps to CancelEdit and Commit maps to CommitChanges.
    /// </summary>
    private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
        if (e.EditingElement is not ContentControl { Content: IEditable })
            return;

        var editable = ((ContentControl) e.EditingElement).Content as IEditable;
        if (e.EditAction == DataGridEditAction.Cancel)
        {
            editable?.CancelEdit();
        }
        else
        {
            editable?.CommitChanges();
        }
    }

    protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
    {
        var dynamicProperty = (DynamicPropertyDescriptor) e.PropertyDescriptor;
        
        e.Column = new PropertyDescriptorBoundColumn(dynamicProperty)
        {
            Header = dynamicProperty.DisplayName,
            Width = new DataGridLength(1, DataGridLengthUnitType.Auto),
            Binding = new Binding(dynamicProperty.Name)
        };
        
        if (dynamicProperty.StringFormat != null)
        {
            var propDescriptorColumn = e.Column as PropertyDescriptorBoundColumn;
            if (propDescriptorColumn != null)
            {
                propDescriptorColumn.Binding.StringFormat = dynamicProperty.StringFormat;
            }
        }
        
        base.OnAutoGeneratingColumn(e);
    }

    /// <summary>
    /// Ordered sort keys passed to the collection: the first entry is the primary key, and later
    /// entries come from Shift-clicks.
    /// </summary>
    private List<Tuple<PropertyDescriptor, ListSortDirection>> CurrentSortDescription { get; }

    /// <summary>
    /// base.OnSorting is not called, so no collection view sorts the rows; the item source's own
    /// Sort orders them by the key list.
    /// </summary>
    protected override void OnSorting(DataGridSortingEventArgs e)
    {
        var collection = (IDynamicObservableCollection) ItemsSource;
        var propertyDescriptor = ((PropertyDescriptorBoundColumn) e.Column).PropertyDescriptor;
        // Toggles the clicked column: Ascending becomes Descending, and Descending or unsorted
        // (null) becomes Ascending.
        var direction = e.Column.SortDirection == ListSortDirection.Ascending
            ? ListSortDirection.Descending
            : ListSortDirection.Ascending;

        // Shift-click extends a multi-column sort. An existing entry for this column is removed
        // and re-added at the end with the new direction, so each column appears at most once.
        // Example: with [A asc, B asc], Shift-clicking A gives [B asc, A desc].
        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
        {
            if (CurrentSortDescription.Count > 0 && CurrentSortDescription.Any(x => x.Item1 == propertyDescriptor))
            {
                CurrentSortDescription.Remove(CurrentSortDescription.Single(x => x.Item1 == propertyDescriptor));
            }
        }
        else
        {
            // A plain click starts a new single-key sort and clears the sort arrows on the other
            // columns.
            CurrentSortDescription.Clear();
            if (Columns != null)
            {
                foreach (var column in Columns)
                {
                    if (column != e.Column)
                        column.SortDirection = null;
                }
            }
        }

        CurrentSortDescription.Add(new Tuple<PropertyDescriptor, ListSortDirection>(propertyDescriptor, direction));

        collection.Sort(CurrentSortDescription);
        
        e.Column.SortDirection = direction;

        // After the reorder, the attached collection and the rows' IsSelected flags are rebuilt
        // from the grid selection.
        if (SelectedItems.Count != 0)
        {
            SetSelectedItems(this);
        }
    }

    /// <summary>
    /// Rows this grid listens to for IsSelected changes; every subscription made in OnItemsChanged
    /// is recorded here so it can be removed again.
    /// </summary>
    private readonly List<IDynamicSelectable> _subscribedRows = new List<IDynamicSelectable>();

    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnItemsChanged(e);
        // On Reset OldItems is null, so the previously subscribed rows are unsubscribed from the
        // tracked list; every current row is subscribed again and the grid selection is rebuilt
        // from IsSelected.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            foreach (var row in _subscribedRows)
            {
                row.PropertyChanged -= SelectableRow_OnPropertyChanged;
            }

            _subscribedRows.Clear();
            // On Reset every item is cast, so all rows must implement IDynamicSelectable.
            foreach (var obj in Items)
            {
                ((IDynamicSelectable) obj).PropertyChanged += SelectableRow_OnPropertyChanged;
                _subscribedRows.Add((IDynamicSelectable) obj);
            }

            // Raising the counter means the SelectionChanged from EndUpdateSelectedItems reaches
            // SetSelectedItems, which then returns early; DeactivateSelection(false) ends the
            // rebuild without the after-selection event.
            ActivateSelection();
            BeginUpdateSelectedItems();
            foreach (var obj in Items)
            {
                if (obj is IDynamicSelectable { IsSelected: true } selectable)
                {
                    SelectedItems.Add(obj);
                }
            }

            EndUpdateSelectedItems();
            DeactivateSelection(false);
        }
        else
        {
            // Incremental changes subscribe added rows and unsubscribe removed ones, and items
            // that are not IDynamicSelectable are skipped.
            if (e.NewItems != null)
            {
                foreach (var obj in e.NewItems)
                {
                    if (obj is IDynamicSelectable selectable)
                    {
                        selectable.PropertyChanged += SelectableRow_OnPropertyChanged;
                        _subscribedRows.Add(selectable);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (var obj in e.OldItems)
                {
                    if (obj is IDynamicSelectable selectable)
                    {
                        selectable.PropertyChanged -= SelectableRow_OnPropertyChanged;
                        _subscribedRows.Remove(selectable);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors a row's IsSelected change into the grid selection. It is ignored while any selection
    /// update is active, so IsSelected writes made by SetSelectedItems or the collection handler do
    /// not feed back.
    /// </summary>
    private void SelectableRow_OnPropertyChanged(
        object? sender,
        PropertyChangedEventArgs propertyChangedEventArgs)
    {
        if (!(sender is IDynamicSelectable) || HasActivateSelection())
            return;

        if (propertyChangedEventArgs.PropertyName == DynamicProxy.IsSelectedProperty)
        {
            // While active, the SelectionChanged raised by Add or Remove reaches SetSelectedItems,
            // which returns early, so the attached collection is not rebuilt from here.
            ActivateSelection();
            var selectable = (IDynamicSelectable) sender;

            if (selectable.IsSelected)
            {
                this.SelectedItems.Add(selectable);
            }
            else
            {
                this.SelectedItems.Remove(selectable);
            }
                
            DeactivateSelection();
        }
    }

    #region SelectedItemsProperty

    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.RegisterAttached(
            "SelectedItems",
            typeof(ObservableRangeCollection<DynamicProxy>),
            typeof(DynamicDataGrid),
            new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

    public static ObservableRangeCollection<DynamicProxy> GetSelectedItems(DependencyObject dependencyObject)
    {
        return (ObservableRangeCollection<DynamicProxy>)dependencyObject.GetValue(SelectedItemsProperty);
    }

    public static void SetSelectedItems(
        DependencyObject dependencyObject,
        ObservableRangeCollection<DynamicProxy> value)
    {
        dependencyObject.SetValue(SelectedItemsProperty, value);
    }

    /// <summary>
    /// Releases the old collection, fills the new one from the current grid selection and listens
    /// to its changes. Each call also adds a SelectionChanged handler that rebuilds the collection.
    /// </summary>
    private static void OnSelectedItemsChanged(
        DependencyObject dependencyObject, 
        DependencyPropertyChangedEventArgs e)
    {
        var grid = (DynamicDataGrid)dependencyObject;

        if (e.OldValue is INotifyCollectionChanged)
        {
            ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= grid.DynamicDataGrid_SelectionCollectionChanged;
        }

        SetSelectedItems(grid);

        grid.SelectionChanged += (_, _) => SetSelectedItems(grid);

        if (e.NewValue is INotifyCollectionChanged)
        {
            ((INotifyCollectionChanged)e.NewValue).CollectionChanged += grid.DynamicDataGrid_SelectionCollectionChanged;
        }
    }

    /// <summary>
    /// Applies changes made to the attached collection to the grid selection and to the rows'
    /// IsSelected flags; it does nothing while a selection update is already active.
    /// </summary>
    private void DynamicDataGrid_SelectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (HasActivateSelection())
            return;
            
        ActivateSelection();

        if (!(sender is IList))
            return;
            
        int newSelectedItemsCount = ((ObservableRangeCollection<DynamicProxy>) sender).Count;
        // A count of 0 means nothing is selected; a Clear arrives here as Reset with no item
        // lists.
        if (newSelectedItemsCount == 0)
        {
            foreach (var item in Items)
            {
                ((IDynamicSelectable) item).IsSelected = false;
            }

            UnselectAll();
            UnselectAllCells();
        }
        else if (newSelectedItemsCount == Items.Count)
        {
            // A count equal to Items.Count means every visible row. SelectAll is used only if the
            // source is not selection-filtered, or if the count also equals its SourceCount. With
            // 5 of 20 source rows visible, for example, the changed items are applied one by one.
            if (Items.SourceCollection is not ISelectionFilteredCollection || 
                newSelectedItemsCount == ((ISelectionFilteredCollection)Items.SourceCollection).SourceCount)
            {
                foreach (var item in Items)
                {
                    ((IDynamicSelectable) item).IsSelected = true;
                }

                SelectAll();
            }
            else
            {
                BeginUpdateSelectedItems();
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        ((IDynamicSelectable) item).IsSelected = true;
                        SelectedItems.Add(item);
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        ((IDynamicSelectable) item).IsSelected = false;
                        SelectedItems.Remove(item);
                    }
                }

                EndUpdateSelectedItems();
            }
        }
        else
        {
            // Applies only the event's added and removed items, inside one Begin/End update, so
            // the grid raises a single SelectionChanged.
            BeginUpdateSelectedItems();
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    ((IDynamicSelectable) item).IsSelected = true;
                    SelectedItems.Add(item);
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    ((IDynamicSelectable) item).IsSelected = false;
                    SelectedItems.Remove(item);
                }
            }

            EndUpdateSelectedItems();
        }

        DeactivateSelection();
    }

    /// <summary>
    /// Clears the attached collection and every row's IsSelected flag, then adds each grid-selected
    /// proxy and sets its flag. It returns early during any active selection update, so changes
    /// that come from rows or from the collection are not overwritten.
    /// </summary>
    private static void SetSelectedItems(DynamicDataGrid grid)
    {
        if (grid.HasActivateSelection())
            return;
        
        grid.ActivateSelection();

        var collection = GetSelectedItems(grid);
        if (collection != null)
        {
            collection.Clear();
            foreach (IDynamicSelectable item in grid.Items)
            {
                item.IsSelected = false;
            }

            if (grid.SelectedItems != null)
            {
                foreach (DynamicProxy item in grid.SelectedItems)
                {
                    collection.Add(item);
                    if (item is IDynamicSelectable)
                    {
                        ((IDynamicSelectable) item).IsSelected = true;
                    }
                }
            }
        }

        grid.DeactivateSelection();
    }

    #endregion
        
    #region In-Grid Activity suppression of local SelectedItemsProperty events

    /// <summary>
    /// Activity counts of all grids, shared across instances; entries remain until every recorded
    /// count is zero, and then the list is cleared.
    /// </summary>
    private static readonly IDictionary<DynamicDataGrid, int> _selectionActivationList = new Dictionary<DynamicDataGrid, int>();
    /// <summary>
    /// Nesting depth on this grid; each ActivateSelection must be matched by exactly one
    /// DeactivateSelection.
    /// </summary>
    private int _selectionActivityCount;
    /// <summary>
    /// Static, so while it is set HasActivateSelection is true on every grid; it is set only while
    /// the after-selection events are being raised.
    /// </summary>
    private static bool _updatingSelection;

    protected bool HasActivateSelection()
    {
        return _selectionActivityCount != 0 || _updatingSelection;
    }

    protected void ActivateSelection()
    {
        _selectionActivityCount++;
        if (!_updatingSelection)
        {
            // While events are being raised, no counts are recorded, so handlers that change
            // selection cannot alter the list being walked.
            _selectionActivationList[this] = _selectionActivityCount;
        }
    }

    protected void DeactivateSelection(bool sendEvent = true)
    {
        _selectionActivityCount--;
        if (!_updatingSelection)
        {
            _selectionActivationList[this] = _selectionActivityCount;
            if (_selectionActivityCount == 0)
            {
                // Events fire only when the last active grid goes idle. Example: grids A and B are
                // both active, and A reaching 0 while B is at 1 fires nothing; when B reaches 0,
                // the event is raised for both item sources.
                if (_selectionActivationList.All(g => g.Value == 0))
                {
                    // All collections' activity counters are zero
                    _updatingSelection = true;
                    if (sendEvent)
                    {
                        foreach (var control in _selectionActivationList)
                        {
                            SelectionEventHandler.InvokeAfterSelectionEvent((control.Key.ItemsSource as SelectionEventHandler), null);
                        }
                    }

                    _selectionActivationList.Clear();
                    _updatingSelection = false;
                }
            }
        }
        else
        {
            // A grid that deactivates while events are being raised sends the event straight to
            // its own item source and leaves the shared list untouched.
            if (sendEvent)
            {
                SelectionEventHandler.InvokeAfterSelectionEvent((ItemsSource as SelectionEventHandler), null);
            }
        }
    }

    #endregion
}
