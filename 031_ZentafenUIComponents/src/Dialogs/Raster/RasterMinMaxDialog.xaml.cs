using System.Windows;

namespace Zentafen.UIComponents.Dialogs.Raster;

/// <summary>
/// Interaction logic for RasterMinMaxDialog.xaml
/// </summary>
public partial class RasterMinMaxDialog : Window
{
    /// <summary>
    /// Code-behind only loads the XAML, so the dialog's content and bindings come from the markup
    /// and whatever DataContext is assigned.
    /// </summary>
    public RasterMinMaxDialog()
    {
        InitializeComponent();
    }
}
