/*
 * Code-behind for a WPF window that hosts a dynamic data grid bound to a
 * DynamicTableWindowViewModel. When the data context changes, the view model's
 * ColumnWidthsRequested and RowHeightRequested subscriptions move to the new view model, so it can
 * ask this window for measured grid sizes. Releasing the right mouse button stores the row proxy
 * and column under the pointer on the view model, then opens the context menu. The editing
 * handlers focus and select the editor's content, start editing on Enter, and cancel edits whose
 * input came from a cell in another column.
 */
using System.Windows.Input;
using Zentafen.Map;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Zentafen.IntrasisApp.TableWindow.ViewModels;

namespace Zentafen.IntrasisApp.TableWindow
{
    /// <summary>
    ///     Interaction logic for DynamicTableWindow.xaml
    /// </summary>
    public partial class DynamicTableWindow
    {
        public DynamicTableWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Widths come back in on-screen order, by DisplayIndex, rather than collection order. For
        /// example, column A (width 200, display index 1) and column B (width 80, display index 0)
        /// give [80, 200].
        /// </summary>
        private List<double> OnColumnWidthsRequested()
        {
            return _dynamicDataGrid.Columns.OrderBy(c => c.DisplayIndex).Select(c => c.ActualWidth).ToList();
        }

        private double OnRowHeightRequested()
        {
            // Only the first DataGridRow found in the visual tree is measured. The result is 0
            // when no row is realized, for example on an empty table.
            var row = _dynamicDataGrid.GetVisualChild<DataGridRow>();
            if (row != null)
            {
                return row.ActualHeight;
            }
            return 0;
        }

        private void DynamicDataGrid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The event is marked handled before any check, so default right-click handling is
            // suppressed even when the control has no context menu.
            e.Handled = true;
            if (sender is not Control {ContextMenu: not null} control)
            {
                return;
            }
            DynamicProxy? hoveredProxy = null;
            PropertyDescriptor? hoveredColumn = null;
            if (Mouse.DirectlyOver != null)
            {
                // A hit inside a row's proxy takes its column from the enclosing cell. Otherwise
                // the column is looked up from a column header, leaving hoveredProxy null. Both
                // stay null when the pointer is over neither.
                hoveredProxy =
                    (Mouse.DirectlyOver as DependencyObject).FindFirstParentWithModelOfType<DynamicProxy>();
                if (hoveredProxy == null)
                {
                    if ((Mouse.DirectlyOver as DependencyObject).FindFirstParentOfType<DataGridColumnHeader>() is
                        { Column: PropertyDescriptorBoundColumn column })
                    {
                        hoveredColumn = column.PropertyDescriptor;
                    }
                }
                else
                {
                    if ((Mouse.DirectlyOver as DependencyObject).FindFirstParentOfType<DataGridCell>() is
                        { Column: PropertyDescriptorBoundColumn column })
                    {
                        hoveredColumn = column.PropertyDescriptor;
                    }
                }
               
            }

            // This assumes the DataContext is the view model; a null result would throw on the
            // next line. The hovered values are set before the menu opens.
            var vm = DataContext as DynamicTableWindowViewModel;
            vm.HoveredProxy = hoveredProxy;
            vm.HoveredColumn = hoveredColumn;
            control.ContextMenu.IsEnabled = true;
            control.ContextMenu.UpdateLayout();
            control.ContextMenu.PlacementTarget = control;
            control.ContextMenu.Placement = PlacementMode.MousePoint;
            control.ContextMenu.IsOpen = true;
        }

        private void TableWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handlers are detached from the old view model first, so a replaced view model no
            // longer calls into this window. A non-null context of any other type throws on the
            // cast.
            if (e.OldValue != null)
            {
                ((DynamicTableWindowViewModel)e.OldValue).ColumnWidthsRequested -= OnColumnWidthsRequested;
                ((DynamicTableWindowViewModel)e.OldValue).RowHeightRequested -= OnRowHeightRequested;
            }

            if (e.NewValue != null)
            {
                ((DynamicTableWindowViewModel)e.NewValue).ColumnWidthsRequested += OnColumnWidthsRequested;
                ((DynamicTableWindowViewModel)e.NewValue).RowHeightRequested += OnRowHeightRequested;
            }
        }

        private void TableWindow_OnLoaded(object sender, RoutedEventArgs e)
        { 
            if (DataContext is not DynamicTableWindowViewModel vm)
            {
                return;
            }

            // The selection is reset on load, and only when the context is the expected view
            // model.
            vm.ResetSelection();
        }

        private void dataGridPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            if (e.EditingElement is not ContentControl)
            {
                return;
            }
            var contentControl = (ContentControl)e.EditingElement;
            UIElement? src;
            if (contentControl is CheckBox)
            {
                src = contentControl;
            }
            else
            {
                // A non-CheckBox editor's input sits as the first child of the ContentPresenter
                // that is its first child. A Border there is stepped through one more level. If
                // that step throws, src stays the Border.
                src = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(contentControl, 0) as ContentPresenter, 0) as UIElement;
                if (src is Border)
                {
                    try
                    {
                        src = VisualTreeHelper.GetChild(src, 0) as UIElement;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (src == null)
            {
                return;
            }

            // Selecting the whole text means typing replaces the old value.
            if (src is TextBox)
            {
                ((TextBoxBase)src).SelectAll();
            }
            else if (src is PasswordBox)
            {
                ((PasswordBox)src).SelectAll();
            }

            src.Focus();
        }

        private void EventSetter_OnPreviewKeyUpHandler(object sender, KeyEventArgs e)
        {
            if (!(DataContext is DynamicTableWindowViewModel) || e.Key != Key.Enter)
            {
                return;
            }
            // On Enter, editing starts only when the key-up came from a cell that is neither
            // editing already nor read-only.
            if (sender is DataGridCell {IsEditing: false, IsReadOnly: false} cell)
            {
                _dynamicDataGrid.BeginEdit();
            }
        }

        private void _dynamicDataGrid_OnBeginningEdit(object? sender, DataGridBeginningEditEventArgs e)
        {
            // The edit is cancelled when the triggering input came from a cell in a different
            // column than the one about to be edited.
            if (e.EditingEventArgs != null && e.EditingEventArgs.OriginalSource is DataGridCell && ((DataGridCell)e.EditingEventArgs.OriginalSource).Column != e.Column)
            {
                e.Cancel = true;
            }
        }
    }
}
