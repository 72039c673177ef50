/*
 * WPF dialog code-behind that turns a double-click on a selected grid row into the same action as
 * the view model's OK command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.DataAccess;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Dialogs
{
    /// <summary>
    /// Interaction logic for ConnectToDbDialog.xaml
    /// </summary>
    public partial class ConnectToDbDialog : Window
    {
        public ConnectToDbDialog()
        {
            InitializeComponent();
        }

        private void DataGrid_siteDb_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The click lands on an inner element such as a cell, so parents are searched for the
            // row; clicks outside any row, or on an unselected one, do nothing.
            var row = VisualSearch.FindFirstParentOfType<DataGridRow>(e.OriginalSource as DependencyObject);
            if (row != null && row.IsSelected)
            {
                var vm = (ConnectToDbViewModel) DataContext;

                if (vm.OkCommand.CanExecute(null))
                {
                    vm.OkCommand.Execute(null);
                }
            }
        }
    }
}
