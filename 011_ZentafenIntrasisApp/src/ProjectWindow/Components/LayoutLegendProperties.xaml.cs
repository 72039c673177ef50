namespace Zentafen.IntrasisApp.ProjectWindow.Components;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for LayoutLegendProperties.xaml
/// </summary>
public partial class LayoutLegendProperties : Window
{
    /// <summary>
    /// Named elements such as LayoutLegendPropertiesWindow stay null until InitializeComponent has
    /// loaded the XAML.
    /// </summary>
    public LayoutLegendProperties()
    {
        InitializeComponent();
    }
}
