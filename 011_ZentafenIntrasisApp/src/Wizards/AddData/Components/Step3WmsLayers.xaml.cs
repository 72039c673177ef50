using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step3WmsLayers.xaml
/// </summary>
public partial class Step3WmsLayers : UserControl
{
    public Step3WmsLayers()
    {
        InitializeComponent();
    }
}
