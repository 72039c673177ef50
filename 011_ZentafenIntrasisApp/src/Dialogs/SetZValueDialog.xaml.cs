/*
 * When loaded, fills the Z-value box from a SetZValueViewModel data context, if one is set, then
 * selects its text.
 */
using System.Globalization;
using System.Windows;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs;

public partial class SetZValueDialog 
{
    public SetZValueDialog() => InitializeComponent();

    private void SetZValueDialog_OnLoaded(object sender, RoutedEventArgs e)
    {
        if (DataContext is SetZValueViewModel viewModel)
        {
            // Formats with the current culture, so the decimal separator matches the user's
            // locale.
            _zValueTextBox.Text = viewModel.ZValue.ToString(CultureInfo.CurrentCulture);
        }

        // Runs even without that view model, so typing replaces whatever the box holds.
        _zValueTextBox.SelectAll();
    }
}
