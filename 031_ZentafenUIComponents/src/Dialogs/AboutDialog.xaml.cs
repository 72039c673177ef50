using System.Windows;

namespace Zentafen.UIComponents.Dialogs;

/// <summary>
/// Shows the program, licence and database information of AboutDialogViewModel.
/// </summary>
public partial class AboutDialog : Window
{
    public AboutDialog() => InitializeComponent();
}
