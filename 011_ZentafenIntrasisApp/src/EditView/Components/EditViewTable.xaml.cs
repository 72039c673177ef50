/*
 * Hosts the data grid for a table view model and mediates between the grid and that model. It
 * answers the model's requests for column widths and row height, and records the hovered row
 * before opening the context menu at the pointer. It also adjusts cell editing: Space starts an
 * edit, editors get focus and their text selected, and edits begun from another column are
 * cancelled. For reprojected external GIS tables, committed edits are written back into the
 * layer's shapefile.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.TableWindow.ViewModels;
using Zentafen.LibSymbol;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Components.CheckComboBox;
using Control = System.Windows.Controls.Control;
using ICallback = MapWinGIS.ICallback;
using Shapefile = MapWinGIS.Shapefile;

namespace Zentafen.IntrasisApp.EditView.Components
{
    /// <summary>
    /// Interaction logic for EditViewTable.xaml
    /// </summary>
    public partial class EditViewTable : UserControl
    {
        public EditViewTable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Widths come back in on-screen order, not collection order. For example, A (DisplayIndex
        /// 1, width 80) and B (DisplayIndex 0, width 120) yield [120, 80].
        /// </summary>
        private System.Collections.Generic.List<double> OnColumnWidthsRequested()
        {
            return _dynamicDataGrid.Columns.OrderBy(c => c.DisplayIndex)
                .Select(c => c.ActualWidth).ToList();
        }

        /// <summary>
        /// Uses the first DataGridRow found in the grid's visual tree. When no rows are realized,
        /// as with an empty table, the result is 0.
        /// </summary>
        private double OnRowHeightRequested()
        {
            DataGridRow? row = _dynamicDataGrid.GetVisualChild<DataGridRow>();
            return row?.ActualHeight ?? 0;
        }

        private void DynamicDataGrid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the event handled so the default right-click handling does not run, then opens
            // the menu manually below.
            e.Handled = true;

            if (sender is not Control dataGrid || dataGrid.ContextMenu is null)
            {
                return;
            }
            
            // Stores the row model under the pointer on the view model before the menu opens. If
            // nothing is directly under the pointer, the previous HoveredProxy is left unchanged.
            if (Mouse.DirectlyOver != null)
            {
                Db.Common.DynamicCollection.DynamicProxy? hoveredProxy =
                    (Mouse.DirectlyOver as DependencyObject).FindFirstParentWithModelOfType<Db.Common.DynamicCollection.DynamicProxy>();
                ((TableWindowViewModel)DataContext).HoveredProxy = hoveredProxy;
            }

            // The placement target and mouse placement are set before IsOpen, so the menu appears
            // at the pointer over this grid.
            dataGrid.ContextMenu.IsEnabled = true;
            dataGrid.ContextMenu.UpdateLayout();
            dataGrid.ContextMenu.PlacementTarget = dataGrid;
            dataGrid.ContextMenu.Placement = PlacementMode.Mouse;
            dataGrid.ContextMenu.IsOpen = true;
        }

        private void TableWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaches the handlers from the outgoing view model, so a replaced model no longer
            // calls into this control.
            if (e.OldValue is not null)
            {
                ((TableWindowViewModel)e.OldValue).ColumnWidthsRequested -= OnColumnWidthsRequested;
                ((TableWindowViewModel)e.OldValue).RowHeightRequested -= OnRowHeightRequested;
            }

            if (e.NewValue is not null)
            {
                ((TableWindowViewModel)e.NewValue).ColumnWidthsRequested += OnColumnWidthsRequested;
                ((TableWindowViewModel)e.NewValue).RowHeightRequested += OnRowHeightRequested;
            }
        }

        private void TableWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            ((TableWindowViewModel)DataContext).ResetSelection();
        }
        
        private void dataGridPreparingCellForEdit(object? sender, DataGridPreparingCellForEditEventArgs e)
        {
            // Only ContentControl editors are handled; any other editing element keeps its default
            // behaviour.
            if (e.EditingElement is not ContentControl)
            {
                return;
            }
            
            ContentControl element = (ContentControl)e.EditingElement;

            UIElement? editingControl;
            if (element is CheckBox)
            {
                editingControl = element;
            }
            else
            {
                // For non-checkbox cells, the editor is taken as the first child of the element's
                // ContentPresenter. One Border wrapper is unwrapped if present.
                editingControl = VisualTreeHelper.GetChild(
                        VisualTreeHelper.GetChild(element, 0) as ContentPresenter, 0)
                    as UIElement;

                if (editingControl is Border)
                {
                    editingControl = VisualTreeHelper.GetChild(editingControl, 0) as UIElement;
                }
            }

            if (editingControl is null)
            {
                return;
            }

            // Text and password editors get their contents selected so typing replaces them. Combo
            // and check boxes under a pressed left button get no selection step, but still receive
            // focus below.
            switch (editingControl)
            {
                case TextBox textBox:
                    textBox.SelectAll();
                    break;

                case PasswordBox passwordBox:
                    passwordBox.SelectAll();
                    break;

                case CheckComboBox when Mouse.LeftButton == MouseButtonState.Pressed:
                case ComboBox when Mouse.LeftButton == MouseButtonState.Pressed:
                case CheckBox when Mouse.LeftButton == MouseButtonState.Pressed:
                    break;
            }

            editingControl.Focus();
        }

        private void EventSetter_OnPreviewKeyUpHandler(object sender, KeyEventArgs e)
        {
            // Space on a cell that is neither editing nor read-only calls BeginEdit. That starts
            // editing on the grid's current cell.
            if (DataContext is not TableWindowViewModel
                || e.Key != Key.Space)
            {
                return;
            }

            DataGridCell? dataGridCell = sender as DataGridCell;
            if (dataGridCell is not null && !dataGridCell.IsEditing && !dataGridCell.IsReadOnly)
            {
                _dynamicDataGrid.BeginEdit();
            }
        }

        private void _dynamicDataGrid_OnBeginningEdit(object? sender, DataGridBeginningEditEventArgs e)
        {
            // Cancels an edit when the triggering event came from a cell in a different column
            // than the one about to be edited.
            if (e.EditingEventArgs is RoutedEventArgs routedEventArgs
                && routedEventArgs.OriginalSource is DataGridCell
                && ((DataGridCell)e.EditingEventArgs.OriginalSource).Column != e.Column)
            {
                e.Cancel = true;
            }
        }

        private void _dynamicDataGrid_OnCellEditEnding(object? sender, DataGridCellEditEndingEventArgs e)
        {
            // Only commits are written back, and only for ExternalTable instances whose feature
            // layer is reprojected. Cancelled edits and all other tables return early.
            if (e.EditAction != DataGridEditAction.Commit)
            {
                return;
            }

            if (sender is not FrameworkElement fe
                || fe.DataContext is not EditViewTableViewModel vm)
            {
                return;
            }
            
            ExternalTable? table = vm.Table as ExternalTable;
            if (table is null
                || table.GisTableData.FeatureLayer?.Reprojected != true)
            {
                return;
            }

            try
            {
                // The grid row index serves both as the feature index and as the shapefile row
                // number.
                int rowIndex = e.Row.GetIndex();
                IFeature feature = table.GisTableData.FeatureLayer.GetFeature(rowIndex);

                Shapefile? shp =
                    MapUtils.OpenFilename(table.GisTableData.FeatureLayer.GetDataSource(), out int fileType, false)
                        as Shapefile;
                // If the data source does not open as a shapefile, nothing is written.
                if (shp is null)
                {
                    return;
                }

                // The value is read back from the feature rather than from the editor, and the
                // column's position in the grid's column collection is used as the field index for
                // both the read and the write.
                int fieldIndex = _dynamicDataGrid.Columns.IndexOf(e.Column);
                object value = feature.GetValue(fieldIndex);
                // The table must be in edit mode before EditCellValue. StopEditingTable(true)
                // saves the change, and Close releases the file afterwards.
                shp.StartEditingTable(MapCallback.Instance);
                shp.EditCellValue(fieldIndex, rowIndex, value);
                shp.StopEditingTable(true, null);
                shp.Close();
            }
            catch (Exception exception)
            {
                // Failures are only logged. The grid keeps the committed value even if the
                // shapefile was not updated.
                Kernel32.DebugLog(exception.Message);
            }
        }
    }
}
