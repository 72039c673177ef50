/*
 * Code-behind for the import-metadata dialog that makes a right-click or touch on a tree item
 * select and focus that item before other handlers see the input.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.Dialogs;

/// <summary>
/// Interaction logic for ImportMetadataDialog.xaml
/// </summary>
public partial class ImportMetadataDialog
{
    public ImportMetadataDialog()
    {
        InitializeComponent();
    }

    private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
    {
        // Right button down implies becoming selected first

        var treeViewItem = (e.OriginalSource as DependencyObject).FindFirstParentOfType<TreeViewItem>();

        if (treeViewItem == null)
            return;

        // Selecting and focusing first means anything that acts on the selection afterwards sees
        // the item under the pointer, not the previously selected one.
        treeViewItem.IsSelected = true;
        treeViewItem.Focus();
        // Marking the event handled stops it from routing further to other handlers.
        e.Handled = true;
    }

    private void TreeViewItem_PreviewTouchDown(object? sender, TouchEventArgs e)
    {
        // Same lookup as for the right button; touches outside any tree item are left unhandled.
        var treeViewItem = (e.OriginalSource as DependencyObject).FindFirstParentOfType<TreeViewItem>();

        if (treeViewItem == null)
            return;

        treeViewItem.IsSelected = true;
        treeViewItem.Focus();
        e.Handled = true;
    }
}
