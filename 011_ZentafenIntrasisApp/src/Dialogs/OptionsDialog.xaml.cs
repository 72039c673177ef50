using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Program options of OptionsViewModel: colours, text sizes, GPS, 3D and layout template.
/// </summary>
public partial class OptionsDialog : Window
{
    public OptionsDialog() => InitializeComponent();
}
