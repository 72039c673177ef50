/*
 * Lets the window close only when the view model confirms, and moves keyboard focus and selection
 * to attributes when the view model asks. When the window loads it subscribes to the view model's
 * OnSetAttributeFocus event. The handler looks the attribute up by AttributeBaseId, first in the
 * class attribute grid and then in the subclass grid. In the matching grid it selects the row and
 * makes the third column the current cell. The specialCase flag instead pushes focus into the
 * ComboBox in that cell, and the dispatch flag defers the selection through the Dispatcher.
 */
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.ViewModels;
using Zentafen.UIBase;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateObjectDialog.xaml
    /// </summary>
    public partial class CreateObjectDialog : Window
    {
        public CreateObjectDialog()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled unless ConfirmExitApplication returns true, and the cast
            // requires DataContext to be a CreateObjectDialogViewModel.
            if (!((CreateObjectDialogViewModel)DataContext).ConfirmExitApplication())
            {
                e.Cancel = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The subscription uses whatever DataContext is set when the window loads, so a
            // DataContext of any other type means focus requests are never handled.
            if (DataContext is CreateObjectDialogViewModel dv)
            {
                dv.OnSetAttributeFocus += CreateObjectDialogViewModel_OnSetFocus;
            }
        }

        private void CreateObjectDialogViewModel_OnSetFocus(AttributeBaseItemViewModel item, bool specialCase, bool dispatch)
        {
            foreach(var item1 in _classAttribGrid.Items)
            {
                AttributeBaseItemViewModel attrBaseVm = (AttributeBaseItemViewModel)item1;
                // Rows are matched by AttributeBaseId rather than by reference, so the cell info
                // uses the grid's own instance attrBaseVm.
                if(attrBaseVm.AttributeBaseId == item.AttributeBaseId)
                {
                    if(specialCase)
                    {
                        // This is a shortcut to focus on the third cell (ComboBox) directly, allowing keyboard input immediately
                        VisualSearch.GetVisualChild<ComboBox>((DataGridCell)VisualSearch.GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>((DataGridRow)_classAttribGrid.ItemContainerGenerator.ContainerFromIndex(_classAttribGrid.Items.IndexOf(item)))!.ItemContainerGenerator.ContainerFromIndex(2))!.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else if (dispatch)
                    {
                        // Send is the highest dispatcher priority, so this deferred selection runs
                        // ahead of other queued dispatcher work.
                        Dispatcher.BeginInvoke(() => {
                            // ContainerFromItem returns null when no row container has been
                            // generated, for example under virtualization, and then only
                            // CurrentCell changes.
                            if (_classAttribGrid.ItemContainerGenerator.ContainerFromItem(item) is System.Windows.Controls.DataGridRow row)
                            {
                                row.IsSelected = true;
                            }
                            // Column index 2 is the third column, the same cell the special case
                            // focuses, so the grid needs at least three columns.
                            _classAttribGrid.CurrentCell = new System.Windows.Controls.DataGridCellInfo(attrBaseVm, _classAttribGrid.Columns[2]);
                            // Clearing the subclass grid keeps a selection in only one of the two
                            // grids.
                            _subClassAttribGrid.UnselectAll();
                        },
                        System.Windows.Threading.DispatcherPriority.Send);

                    }
                    else
                    {
                        if (_classAttribGrid.ItemContainerGenerator.ContainerFromItem(item) is System.Windows.Controls.DataGridRow row)
                        {
                            row.IsSelected = true;
                        }
                        _classAttribGrid.CurrentCell = new System.Windows.Controls.DataGridCellInfo(attrBaseVm, _classAttribGrid.Columns[2]);
                        _subClassAttribGrid.UnselectAll();
                    }
                    // Returning here skips the subclass search once the class grid has matched.
                    return;
                }
            }
            // This is the fallback search and does not clear the class grid's selection. An id
            // found in neither grid changes nothing.
            foreach(var item2 in _subClassAttribGrid.Items)
            {
                AttributeBaseItemViewModel attrBaseVm = (AttributeBaseItemViewModel)item2;
                if(attrBaseVm.AttributeBaseId == item.AttributeBaseId)
                {
                    if (_subClassAttribGrid.ItemContainerGenerator.ContainerFromItem(item) is System.Windows.Controls.DataGridRow row)
                    {
                        row.IsSelected = true;
                    }
                    _subClassAttribGrid.CurrentCell = new System.Windows.Controls.DataGridCellInfo(attrBaseVm, _subClassAttribGrid.Columns[2]);
                    return;
                }
            }
        }
    }
}
