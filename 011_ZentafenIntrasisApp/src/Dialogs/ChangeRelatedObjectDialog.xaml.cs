using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for ChangeRelatedObjectDialog.xaml
/// </summary>
public partial class ChangeRelatedObjectDialog : Window
{
  /// <summary>
  /// Loads the XAML-defined window; this class adds no behaviour beyond that.
  /// </summary>
  public ChangeRelatedObjectDialog()
  {
    InitializeComponent();
  }
}
