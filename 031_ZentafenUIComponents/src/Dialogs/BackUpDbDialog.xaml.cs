using System.Windows;

namespace Zentafen.UIComponents.Dialogs;

/// <summary>
/// Lets the user pick the site folders that go into the backup of BackUpDbViewModel.
/// </summary>
public partial class BackUpDbDialog : Window
{
    public BackUpDbDialog() => InitializeComponent();
}
