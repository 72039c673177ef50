/*
 * Dialog code-behind that handles a double-click on the transparency color. It opens a color
 * picker seeded with the current color and writes the chosen color back to the view model.
 */
using System.Windows;
using System.Windows.Input;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.WMS.ViewModels;

namespace Zentafen.UIComponents.Dialogs.WMS;

/// <summary>
/// Dialog for editing WMS layer rendering properties.
/// </summary>
public partial class WmsRenderingDialog
{
    public WmsRenderingDialog() {
        this.InitializeComponent();
    }

    private void TransparencyColor_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
        // Without a WmsRenderingDialogViewModel there is nowhere to store the result, so nothing
        // opens.
        if (DataContext is not WmsRenderingDialogViewModel vm) return;

        var colorPickerViewModel = new Zentafen.UIBase.Dialogs.ColorPickerViewModel(
            _transparencyColor.Color, "Select Transparency Color", false);

        // Only a true result copies the color; false or null leaves TransparencyColor unchanged.
        if (DialogService.Instance.ShowDialog<Zentafen.UIBase.Dialogs.ColorPickerDialog>(vm, colorPickerViewModel) == true) {
            vm.TransparencyColor = colorPickerViewModel.SelectedColor;
        }
    }
}
