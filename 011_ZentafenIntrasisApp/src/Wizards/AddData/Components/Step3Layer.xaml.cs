using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step3Layer.xaml
/// </summary>
public partial class Step3Layer : UserControl
{
    public Step3Layer()
    {
        InitializeComponent();
    }
}
