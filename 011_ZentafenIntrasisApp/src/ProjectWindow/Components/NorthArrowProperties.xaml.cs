namespace Zentafen.IntrasisApp.ProjectWindow.Components;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for NorthArrowProperties.xaml
/// </summary>
public partial class NorthArrowProperties
{
    /// <summary>
    /// The Window base class comes from the XAML root element through the generated partial.
    /// </summary>
    public NorthArrowProperties()
    {
        InitializeComponent();
    }
}
