using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for CoordinatePropertiesDialog.xaml
/// </summary>
public partial class CoordinatePropertiesDialog : Window
{
  /// <summary>
  /// Loads the XAML-defined window; this class adds no behaviour beyond that.
  /// </summary>
  public CoordinatePropertiesDialog()
  {
    InitializeComponent();
  }
}
