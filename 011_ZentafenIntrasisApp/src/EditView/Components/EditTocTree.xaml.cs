/*
 * Tree view whose items become selected and focused when right-clicked or touched, with the event
 * marked handled so it goes no further.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.EditView.Components;

/// <summary>
/// Interaction logic for EditTocTree.xaml
/// </summary>
public partial class EditTocTree : TreeView
{
    public EditTocTree()
    {
        InitializeComponent();
    }

    private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
    {
        // The original source can be an element nested inside an item, so the nearest ancestor
        // TreeViewItem is searched for; a press outside any item returns without handling the
        // event.
        var tvi = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as DependencyObject);
        if (tvi == null)
            return;
        tvi.IsSelected = true;
        tvi.Focus();
        e.Handled = true;
    }

    private void TreeViewItem_PreviewTouchDown(object? sender, TouchEventArgs e)
    {
        var item = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as DependencyObject);
        if (item == null)
            return;
        item.IsSelected = true;
        item.Focus();
        e.Handled = true;
    }
}
