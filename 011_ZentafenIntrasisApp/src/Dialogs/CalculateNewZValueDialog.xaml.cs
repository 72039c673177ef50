using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for CalculateNewZValueDialog.xaml
/// </summary>
public partial class CalculateNewZValueDialog : Window
{
    /// <summary>
    /// Loads the XAML-defined window; this class adds no behaviour beyond that.
    /// </summary>
    public CalculateNewZValueDialog()
    {
        InitializeComponent();
    }
}
