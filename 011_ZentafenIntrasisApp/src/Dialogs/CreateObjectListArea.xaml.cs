using Zentafen.IntrasisApp.Dialogs.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateObjectListArea.xaml
    /// </summary>
    public partial class CreateObjectListArea : UserControl
    {
        /// <summary>
        /// Cell that had focus before Tab left the grid, restored when focus comes back; null means
        /// nothing to restore.
        /// </summary>
        private IInputElement _lastDataGridFocus = null;

        public CreateObjectListArea()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed only if the DataContext is already set at load; a later DataContext gets
            // no scroll handler.
            if (DataContext is CreateObjectListAreaViewModel)
            (DataContext as CreateObjectListAreaViewModel).OnCallScrollIntoView += codvm_OnCallScrollIntoView;
        }

        private void codvm_OnCallScrollIntoView(Db.Common.IObject obj)
        {
            foreach (var item in _listViewDataGrid.Items)
            {
                // Items are expected to be DynamicProxy objects wrapping Row; any other item type
                // throws here.
                if (((item as Db.Common.DynamicCollection.DynamicProxy).ProxiedObject as Row).Id == obj.PublicId)
                {
                    _listViewDataGrid.ScrollIntoView(item);
                    return;
                }
            }
        }

        private void ListViewDataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            e.Column.IsReadOnly = true;
            e.Column.CanUserSort = true;
        }

        private void ListViewDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Override buggy DataGrid navigation
            if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab)
            {
                // If focused on a data cell, first jump to the header, then manually focus on the previous element.
                IInputElement origFocus = Keyboard.FocusedElement;
                // Keys pressed outside a data cell, such as on the header, fall through to the
                // default DataGrid handling.
                if (origFocus is DataGridCell)
                {
                    // Remember old focus
                    _lastDataGridFocus = Keyboard.FocusedElement;

                    // Walk up the visual tree until we find the containing DataGridRow.
                    DependencyObject obj = ((DataGridCell)origFocus);
                    while (obj != null && !(obj is DataGridRow))
                        obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);

                    // In the first row Shift+Tab leaves the grid for the previous control instead
                    // of moving up a row.
                    if (((DataGridRow)obj).GetIndex() == 0)
                    {
                        _listViewDataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                        e.Handled = true;
                        return;
                    }
                    ((Keyboard.FocusedElement as FrameworkElement)).MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    e.Handled = true;
                    if (_listViewDataGrid.SelectedIndex > 0)
                        _listViewDataGrid.SelectedIndex = _listViewDataGrid.SelectedIndex - 1;
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Tab)
            {
                // If focused on a data cell, first jump to the header, then manually focus on the next element.
                IInputElement origFocus = Keyboard.FocusedElement;
                if (origFocus is DataGridCell)
                {
                    // Walk up the visual tree until we find the containing DataGridRow.
                    DependencyObject obj = ((DataGridCell)origFocus);
                    while (obj != null && !(obj is DataGridRow))
                        obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);

                    // In the last row Tab leaves the grid downward instead of wrapping to the next
                    // row.
                    if (((DataGridRow)obj).GetIndex() == _listViewDataGrid.Items.Count - 1)
                    {
                        _listViewDataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                        e.Handled = true;
                        return;
                    }

                    // Remembered only when staying in the grid; leaving from the last row keeps
                    // any earlier cached cell.
                    _lastDataGridFocus = Keyboard.FocusedElement;
                    ((Keyboard.FocusedElement as FrameworkElement)).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    e.Handled = true;
                    // Selection moves with focus only if something is selected; -1 stays -1.
                    if (_listViewDataGrid.SelectedIndex >= 0)
                        _listViewDataGrid.SelectedIndex = _listViewDataGrid.SelectedIndex + 1;
                }
            }
        }

        private void ListViewDataGrid_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (_listViewDataGrid.Items.Count > 0)
            {
                // If focused on the datagrid itself or on a data cell but not on the header, instead focus on cached cell, if any
                if (e.NewFocus is DataGrid || (e.NewFocus is DataGridCell && !(e.OldFocus is DataGridCell)))
                {
                    if (_lastDataGridFocus != null)
                    {
                        FocusManager.SetFocusedElement(_listViewDataGrid, _lastDataGridFocus);
                        // The cache is used once, so a later return to the grid gets the default
                        // focus.
                        _lastDataGridFocus = null;
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
