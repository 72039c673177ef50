using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Source field, joined table and joined field of JoinDialogViewModel.
/// </summary>
public partial class JoinDialog : Window
{
    public JoinDialog() => InitializeComponent();
}
