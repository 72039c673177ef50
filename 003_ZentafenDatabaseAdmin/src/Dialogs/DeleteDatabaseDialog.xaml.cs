/*
 * Code-behind for the delete-database dialog that lets a double-click on a selected data grid row
 * act like pressing OK, by running the view model's OK command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.DatabaseAdmin.Dialogs.ViewModels;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.Dialogs;

/// <summary>
/// Interaction logic for DeleteDatabaseDialog.xaml
/// </summary>
public partial class DeleteDatabaseDialog
{
    public DeleteDatabaseDialog()
    {
        InitializeComponent();
    }
    private void DataGrid_siteDb_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Walks up from the clicked element to its row, so double-clicks on headers or empty grid
        // space find no row and are ignored.
        var row = (e.OriginalSource as DependencyObject).FindFirstParentOfType<DataGridRow>();
        if (row == null || !row.IsSelected)
            return;

        var vm = (DeleteDatabaseViewModel)DataContext;
        // Checking CanExecute first makes a double-click obey the same rule as the command itself.
        if (vm.OkCommand.CanExecute(null))
            vm.OkCommand.Execute(null);
    }
}
