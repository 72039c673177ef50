using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.UIBase;
using System.ComponentModel;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for AllParentRelationsDialog.xaml
/// </summary>
public partial class AllParentRelationsDialog : Window
{
  public AllParentRelationsDialog()
  {
    InitializeComponent();
  }

  private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
  {
    // Select the currently right-clicked item. This is needed so that the 
    // context menu will be related to the right-clicked item, and not the 
    // previously selected one.
    // Select the TreeViewItem being right-clicked (true also for all the parents)
    var treeViewItem = VisualSearch.FindFirstParentOfType<TreeViewItem>(
      e.OriginalSource as DependencyObject);
    // A click outside any TreeViewItem leaves the selection unchanged and the event unhandled.
    if (treeViewItem is null) return;
    treeViewItem.IsSelected = true;
    treeViewItem.Focus();
    // Marking the event handled keeps ancestor items, which receive the same preview event, from
    // taking the selection back.
    e.Handled = true;
  }


  private void TreeViewItem_PreviewTouchDown(object sender, TouchEventArgs e)
  {
    // Select the touched item.
    var treeViewItem = VisualSearch.FindFirstParentOfType<TreeViewItem>(
      e.OriginalSource as DependencyObject);
    // A touch outside any item leaves the selection unchanged and the event unhandled.
    if (treeViewItem is null) return;
    treeViewItem.IsSelected = true;
    treeViewItem.Focus();
    e.Handled = true;
  }


  private void TreeViewItem_MouseDoubleClick(object sender, MouseEventArgs e)
  {
    // Handle double-click from the tree view item
    if (sender is TreeViewItem tvi)
    {
      // MouseDoubleClick bubbles up through every ancestor TreeViewItem, so only the selected item
      // acts and its parents ignore the event.
      if (!tvi.IsSelected) return;
      var gisTocItemViewModel = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as DependencyObject)
        ?.DataContext as GisTocItemViewModel;
      // Does nothing unless both the dialog's DataContext and the clicked item's DataContext are
      // of the expected view-model types.
      if (DataContext is not GISViewTocViewModel toc ||
          gisTocItemViewModel is null) return;
      toc.LayerNodeDoubleClick(gisTocItemViewModel);
    }
  }


  private void AllParentRelationsDialog_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
  {
    if (DataContext is AllParentRelationsDialogViewModel vm)
    {
      // Subscribes on every DataContext change, so each view model assigned gets its own handler.
      vm.PropertyChanged += AllParentVm_PropertyChanged;
    }
  }

  private void AllParentVm_PropertyChanged(object? sender, PropertyChangedEventArgs e)
  {
    // Watch the PropertyChanged event for the SelectedTreeItem and then focus on the tree.
    if (e.PropertyName == AllParentRelationsDialogViewModel.SelectedParentTreeItemProperty)
    {
      // Keeps keyboard focus on the tree whenever the view model changes the selected parent.
      AllParentTreeView.Focus();
    }
  }
}
