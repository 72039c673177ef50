using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Interaction logic for ColumnStatisticsDialog.xaml
/// </summary>
public partial class ColumnStatisticsDialog : Window
{
  /// <summary>
  /// Loads the XAML-defined window; this class adds no behaviour beyond that.
  /// </summary>
  public ColumnStatisticsDialog()
  {
    InitializeComponent();
  }
}
