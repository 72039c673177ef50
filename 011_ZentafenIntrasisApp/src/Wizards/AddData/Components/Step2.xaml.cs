using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step2.xaml
/// </summary>
public partial class Step2 : UserControl
{
    public Step2()
    {
        InitializeComponent();
    }
}
