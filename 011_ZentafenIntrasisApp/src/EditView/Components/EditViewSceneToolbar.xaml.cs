using System.Windows.Controls;


namespace Zentafen.IntrasisApp.EditView.Components;

/// <summary>
/// Interaction logic for EditViewSceneToolbar.xaml
/// </summary>
public partial class EditViewSceneToolbar : ToolBarTray
{
    public EditViewSceneToolbar()
    {
        InitializeComponent();
    }
}
