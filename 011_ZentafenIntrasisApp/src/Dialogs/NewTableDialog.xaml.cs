using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Name of the new table of NewTableDialogViewModel.
/// </summary>
public partial class NewTableDialog : Window
{
    public NewTableDialog() => InitializeComponent();
}
