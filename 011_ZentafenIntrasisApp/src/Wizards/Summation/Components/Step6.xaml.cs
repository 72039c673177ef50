using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Summation.Components;

/// <summary>
/// Interaction logic for Step6.xaml
/// </summary>
public partial class Step6 : UserControl
{
    public Step6()
    {
        // Builds the page from its XAML; named controls are null before this.
        InitializeComponent();
    }
}
