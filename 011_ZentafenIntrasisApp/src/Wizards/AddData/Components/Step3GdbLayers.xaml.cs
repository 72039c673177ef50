using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step3GdbLayers.xaml
/// </summary>
public partial class Step3GdbLayers : UserControl
{
    public Step3GdbLayers()
    {
        InitializeComponent();
    }
}
