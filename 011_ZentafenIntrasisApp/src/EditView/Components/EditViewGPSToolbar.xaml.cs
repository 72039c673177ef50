using System.Windows.Controls;


namespace Zentafen.IntrasisApp.EditView.Components;

/// <summary>
/// Interaction logic for EditViewGPSToolbar.xaml
/// </summary>
public partial class EditViewGPSToolbar : ToolBarTray
{
    public EditViewGPSToolbar()
    {
        InitializeComponent();
    }
}
