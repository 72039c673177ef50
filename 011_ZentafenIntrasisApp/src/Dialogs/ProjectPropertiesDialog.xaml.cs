using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Project name, path, creation date and data folder of ProjectPropertiesViewModel.
/// </summary>
public partial class ProjectPropertiesDialog : Window
{
    public ProjectPropertiesDialog() => InitializeComponent();
}
