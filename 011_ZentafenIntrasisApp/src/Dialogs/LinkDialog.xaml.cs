using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Source field, linked table and linked field of LinkDialogViewModel.
/// </summary>
public partial class LinkDialog : Window
{
    public LinkDialog() => InitializeComponent();
}
