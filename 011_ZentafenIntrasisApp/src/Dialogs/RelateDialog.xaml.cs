using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// The relation to make between two objects, from RelateViewModel.
/// </summary>
public partial class RelateDialog : Window
{
    public RelateDialog() => InitializeComponent();
}
