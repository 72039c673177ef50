/*
 * Code-behind for a WPF table window that links a TableWindowViewModel to the _dynamicDataGrid.
 * Whenever the DataContext changes, the ColumnWidthsRequested and RowHeightRequested handlers move
 * from the old model to the new one, so the model can ask the view for measured column widths and
 * row height. On the first load with a model present, it resets the selection and registers the
 * model's events. A right-click finds the row proxy and column under the mouse, stores them on the
 * model and opens the context menu. The editing handlers select and focus the inner editor, start
 * editing on Space, and cancel edits that begin from a cell in another column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.IntrasisApp.TableWindow.ViewModels;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Zentafen.IntrasisApp.TableWindow
{
    /// <summary>
    /// Interaction logic for TableWindow.xaml
    /// </summary>
    public partial class TableWindow
    {
        /// <summary>
        /// True from construction until the first Loaded that finds a TableWindowViewModel. A later
        /// Loaded then skips setup, so it cannot add a second PropertyChanged handler. A Loaded
        /// without a model leaves the flag set.
        /// </summary>
        private bool _initialLoading;

        public TableWindow()
        {
            InitializeComponent();
            _initialLoading = true;
        }

        #region OnWidthsRequested

        /// <summary>
        /// Widths come in on-screen order, not declaration order, so a column dragged to the front
        /// reports its width first. ActualWidth is 0 until the grid has been laid out.
        /// </summary>
        private List<double> OnColumnWidthsRequested()
        {
            return _dynamicDataGrid.Columns.OrderBy(c => c.DisplayIndex).Select(c => c.ActualWidth).ToList();
        }
        #endregion
        
        #region OnRowHeightRequested

        /// <summary>
        /// Measures the first DataGridRow found in the visual tree. It returns 0 when no row has
        /// been generated yet, as with an empty table.
        /// </summary>
        private double OnRowHeightRequested()
        {
            var row = _dynamicDataGrid.GetVisualChild<DataGridRow>();
            if (row != null)
                return row.ActualHeight;
            return 0;
        }
        #endregion

        #region DynamicDataGrid_PreviewMouseRightButtonUp

        private void DynamicDataGrid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The event is marked handled before any early return, so the grid's own right-click
            // handling never runs, even when no menu opens.
            e.Handled = true;
            var control = sender as Control;
            if (control?.ContextMenu == null)
                return;

            DynamicProxy proxy = null;
            PropertyDescriptor propertyDescriptor = null;

            if (!(DataContext is TableWindowViewModel vm))
                return;

            // Cases are tried in order. A text Run matches a column whose header text equals the
            // Run's DataContext string. Otherwise a data cell gives both the row proxy and its
            // column, and a column header gives only the column.
            if (Mouse.DirectlyOver != null)
            {
                //// right click in run of proxy cell
                if (Mouse.DirectlyOver is Run run)
                {
                    // With duplicate header texts, FirstOrDefault picks the first matching column
                    // in declaration order.
                    var columnName = run.DataContext as string;
                    propertyDescriptor =
                        (_dynamicDataGrid.Columns.FirstOrDefault(col => col.Header.ToString() == columnName) as
                             PropertyDescriptorBoundColumn)?.PropertyDescriptor;
                }
                if (propertyDescriptor == null)
                {
                    //// right click in non-proxy cell
                    proxy = (Mouse.DirectlyOver as DependencyObject).FindFirstParentWithModelOfType<DynamicProxy>();
                    if (proxy == null)
                    {
                        var headerCell =
                            (Mouse.DirectlyOver as DependencyObject).FindFirstParentOfType<DataGridColumnHeader>();
                        if (headerCell?.Column is PropertyDescriptorBoundColumn)
                            propertyDescriptor = (headerCell.Column as PropertyDescriptorBoundColumn).PropertyDescriptor;
                    }
                    else
                    {
                        var gridCell = (Mouse.DirectlyOver as DependencyObject).FindFirstParentOfType<DataGridCell>();
                        if (gridCell?.Column is PropertyDescriptorBoundColumn)
                            propertyDescriptor = (gridCell.Column as PropertyDescriptorBoundColumn).PropertyDescriptor;
                    }
                }
            }
            // Both values are always written, nulls included, so a row or column from an earlier
            // right-click does not linger for the menu's commands.
            vm.HoveredProxy = proxy;
            vm.HoveredColumn = propertyDescriptor;
            

            //// show context menu
            control.ContextMenu.IsEnabled = true;
            control.ContextMenu.UpdateLayout();
            control.ContextMenu.PlacementTarget = control;
            control.ContextMenu.Placement = PlacementMode.MousePoint;
            control.ContextMenu.IsOpen = true;
        }
        #endregion

        #region TableWindow_OnDataContextChanged

        /// <summary>
        /// Both values are cast straight to TableWindowViewModel, so any other non-null DataContext
        /// throws InvalidCastException. Unsubscribing the old model first stops it from calling
        /// into this view after the switch.
        /// </summary>
        private void TableWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                ((TableWindowViewModel) e.OldValue).ColumnWidthsRequested -= OnColumnWidthsRequested;
                ((TableWindowViewModel) e.OldValue).RowHeightRequested -= OnRowHeightRequested;
            }
            if (e.NewValue != null)
            {
                ((TableWindowViewModel) e.NewValue).ColumnWidthsRequested += OnColumnWidthsRequested;
                ((TableWindowViewModel) e.NewValue).RowHeightRequested += OnRowHeightRequested;
            }
        }
        #endregion

        #region TableWindow_OnLoaded

        private void TableWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!(this.DataContext is TableWindowViewModel vm) || !_initialLoading)
                return;
            vm.ResetSelection();
            _initialLoading = false;
            vm.PropertyChanged += TblWinViewModel_PropertyChanged;
            vm.RegisterEvent();
        }
        #endregion

        #region TblWinViewModel_PropertyChanged
        private void TblWinViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only writes the changed property's name to the debug log.
            Kernel32.DebugLog("TblWinViewModel_PropertyChanged() e.PropertyName: " + e.PropertyName);
        }
        #endregion

        private void TableWindow_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void TableWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Finds the real input control inside the editing ContentControl. A CheckBox is used as
        /// is; otherwise it takes the ContentPresenter's child and goes one level further if that
        /// child is a Border. Text in a TextBox or PasswordBox is then selected, so typing replaces
        /// it.
        /// </summary>
        private void DataGridPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            if (e.EditingElement == null || !(e.EditingElement is ContentControl))
                return;

            UIElement innerEditControl;
            var editControl = (ContentControl)e.EditingElement;
            if (editControl is CheckBox)
                innerEditControl = editControl;
            else
            {
                innerEditControl =
                    VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(editControl, 0) as ContentPresenter, 0) as
                        UIElement;
                if (innerEditControl is Border)
                {
                    try
                    {
                        // If GetChild throws, for example on a Border with no child, the exception
                        // is swallowed. innerEditControl then stays the Border, and the Border
                        // receives focus.
                        innerEditControl = VisualTreeHelper.GetChild(innerEditControl, 0) as UIElement;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (innerEditControl == null) 
                return;
            if (innerEditControl is TextBox)
                ((TextBox)innerEditControl).SelectAll();
            else if (innerEditControl is PasswordBox)
                ((PasswordBox)innerEditControl).SelectAll();
            innerEditControl.Focus();
        }

        /// <summary>
        /// Space is handled on key-up. It starts editing only on a writable cell that is not
        /// already editing, and only when the window has a TableWindowViewModel.
        /// </summary>
        private void EventSetter_OnPreviewKeyUpHandler(object sender, KeyEventArgs e)
        {
            if (!(DataContext is TableWindowViewModel) || e.Key != Key.Space)
                return;
            var cell = sender as DataGridCell;
            if (cell != null && (!cell.IsEditing) && !cell.IsReadOnly)
                _dynamicDataGrid.BeginEdit();
        }

        /// <summary>
        /// Cancels the edit when the input that triggered it came from a cell whose column differs
        /// from the column about to be edited.
        /// </summary>
        private void _dynamicDataGrid_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (e.EditingEventArgs?.OriginalSource is DataGridCell cell && cell.Column != e.Column)
                e.Cancel = true;
        }
    }
}
