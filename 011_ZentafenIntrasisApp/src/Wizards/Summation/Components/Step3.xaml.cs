using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Summation.Components;

/// <summary>
/// Interaction logic for Step3.xaml
/// </summary>
public partial class Step3 : UserControl
{
    public Step3()
    {
        InitializeComponent();
    }
}
