using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for AddToGISViewDialog.xaml
/// </summary>
public partial class AddToGISViewDialog : Window
{
  /// <summary>
  /// Loads the XAML-defined window; this class adds no behaviour beyond that.
  /// </summary>
  public AddToGISViewDialog()
  {
    InitializeComponent();
  }
}
