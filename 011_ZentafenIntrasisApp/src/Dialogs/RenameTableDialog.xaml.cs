using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// New name of a table of RenameTableDialogViewModel.
/// </summary>
public partial class RenameTableDialog : Window
{
    public RenameTableDialog() => InitializeComponent();
}
