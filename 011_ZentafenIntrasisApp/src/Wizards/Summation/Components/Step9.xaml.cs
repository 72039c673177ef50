using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Summation.Components;

/// <summary>
/// Interaction logic for Step9.xaml
/// </summary>
public partial class Step9 : UserControl
{
    public Step9()
    {
        // Builds the page from its XAML; named controls are null before this.
        InitializeComponent();
    }
}
