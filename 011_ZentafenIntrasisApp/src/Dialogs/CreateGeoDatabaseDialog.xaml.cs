using System.Windows;


namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for CreateGeoDatabaseDialog.xaml
/// </summary>
public partial class CreateGeoDatabaseDialog : Window
{
    /// <summary>
    /// Loads the XAML-defined window; this class adds no behaviour beyond that.
    /// </summary>
    public CreateGeoDatabaseDialog()
    {
        InitializeComponent();
    }
}
