using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// One value for a column of many rows, from MultiEditValuesDialogViewModel: the attribute's editing view when it has one, otherwise a text box.
/// </summary>
public partial class MultiEditValuesDialog : Window
{
    public MultiEditValuesDialog() => InitializeComponent();
}
