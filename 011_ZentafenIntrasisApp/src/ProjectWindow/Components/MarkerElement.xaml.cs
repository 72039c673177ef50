namespace Zentafen.IntrasisApp.ProjectWindow.Components;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for MarkerElement.xaml
/// </summary>
public partial class MarkerElement : UserControl
{
    /// <summary>
    /// InitializeComponent loads the matching XAML; keep any added setup after this call.
    /// </summary>
    public MarkerElement()
    {
        InitializeComponent();
    }
}
