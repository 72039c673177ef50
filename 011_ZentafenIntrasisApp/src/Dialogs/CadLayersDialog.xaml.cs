using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for CadLayersDialog.xaml
/// </summary>
public partial class CadLayersDialog : Window
{
  /// <summary>
  /// Loads the XAML-defined window; this class adds no behaviour beyond that.
  /// </summary>
  public CadLayersDialog()
  {
    InitializeComponent();
  }
}
