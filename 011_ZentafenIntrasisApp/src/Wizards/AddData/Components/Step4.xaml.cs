using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step4.xaml
/// </summary>
public partial class Step4 : UserControl
{
    public Step4()
    {
        InitializeComponent();
    }
}
