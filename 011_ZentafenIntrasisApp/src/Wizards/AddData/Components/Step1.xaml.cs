using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step1.xaml
/// </summary>
public partial class Step1 : UserControl
{
    public Step1()
    {
        InitializeComponent();
    }
}
