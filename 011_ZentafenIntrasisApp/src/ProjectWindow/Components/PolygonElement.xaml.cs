namespace Zentafen.IntrasisApp.ProjectWindow.Components;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for PolygonElement.xaml
/// </summary>
public partial class PolygonElement
{
    /// <summary>
    /// The UserControl base class comes from the XAML root; keep both declarations in agreement.
    /// </summary>
    public PolygonElement()
    {
        InitializeComponent();
    }
}
