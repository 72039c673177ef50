using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Properties of a map or scene layer: the tabs of LayerPropertiesDialogViewModel.
/// </summary>
public partial class LayerPropertiesDialog : Window
{
    public LayerPropertiesDialog() => InitializeComponent();
}
