using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Merge of features into one target object; a change of the list selection goes to
/// MergeViewModel, which flashes the first feature.
/// </summary>
public partial class MergeDialog : Window
{
    public MergeDialog() => InitializeComponent();

    private void ListBoxSelectedItems_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
        (DataContext as MergeViewModel)?.ListBoxSelectedItems_SelectionChanged(sender, e);
}
