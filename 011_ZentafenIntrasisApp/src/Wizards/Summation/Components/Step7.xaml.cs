using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Summation.Components;

/// <summary>
/// Interaction logic for Step7.xaml
/// </summary>
public partial class Step7 : UserControl
{
    public Step7()
    {
        // Builds the page from its XAML; named controls are null before this.
        InitializeComponent();
    }
}
