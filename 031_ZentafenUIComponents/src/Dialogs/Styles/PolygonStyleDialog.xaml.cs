/*
 * Code-behind window whose constructor only loads its XAML-defined components.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Styles;

public partial class PolygonStyleDialog : Window
{
    public PolygonStyleDialog()
    {
        InitializeComponent();
    }
}
