/*
 * WPF control code-behind that loads its XAML layout and logs each size change of the control and
 * its grid.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.SystemUtils;
using Brush = System.Windows.Media.Brush;
using UserControl = System.Windows.Controls.UserControl;

namespace Zentafen.UIComponents.Components.Symbols;

public partial class UniqueValueSymbolControl : UserControl
{
    public UniqueValueSymbolControl()
    {
        // Builds the XAML-declared elements; it must run before any named element is touched.
        InitializeComponent();
    }

    private void UniqueValueSymbolControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Logs the size after the layout change.
        Kernel32.DebugLog($"UniqueValueSymbolControl.Size: {e.NewSize}");
    }

    private void MyGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        Kernel32.DebugLog($"UniqueValueSymbolControl DataGrid.Size: {e.NewSize}");
    }
}
