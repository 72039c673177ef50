using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Summation.Components;

/// <summary>
/// Interaction logic for Step8.xaml
/// </summary>
public partial class Step8 : UserControl
{
    public Step8()
    {
        // Builds the page from its XAML; named controls are null before this.
        InitializeComponent();
    }
}
