/*
 * Code-behind for a window whose four double-click handlers each open a color picker through the
 * shared DialogService instance. Each picker starts with the current color, and only a confirmed
 * choice is written back. The window's DataContext must be a RasterRenderingDialogViewModel;
 * otherwise each handler returns without doing anything. The colorize and transparency colors are
 * written to the view model itself, while the two range colors go into its SelectedColorRange.
 */
using System.Windows;
using System.Windows.Input;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Raster.ViewModels;

namespace Zentafen.UIComponents.Dialogs.Raster;

public partial class RasterRenderingDialog : Window
{
    public RasterRenderingDialog()
    {
        InitializeComponent();
    }

    private void ColorizeColor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not RasterRenderingDialogViewModel rasterRenderingDialogViewModel)
            return;

        // The starting color comes from the Color of the _colorizeColor element, not from the view
        // model's ColorizeColor.
        ColorPickerViewModel colorPickerViewModel = new(_colorizeColor.Color, "Select colorize color", false);
        // ShowDialog returns a nullable bool, so the color is applied only on an exact true; false
        // or null leaves it unchanged.
        if (DialogService.Instance.ShowDialog<ColorPickerDialog>(rasterRenderingDialogViewModel, colorPickerViewModel) == true)
        {
            rasterRenderingDialogViewModel.ColorizeColor = colorPickerViewModel.SelectedColor;
        }
    }

    private void TransparencyColor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not RasterRenderingDialogViewModel rasterRenderingDialogViewModel)
            return;

        ColorPickerViewModel colorPickerViewModel = new(_transparencyColor.Color, "Select Transparency Color", false);
        if (DialogService.Instance.ShowDialog<ColorPickerDialog>(rasterRenderingDialogViewModel, colorPickerViewModel) == true)
        {
            rasterRenderingDialogViewModel.TransparencyColor = colorPickerViewModel.SelectedColor;
        }
    }
    
    private void ColorRangeColor1_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not RasterRenderingDialogViewModel rasterRenderingDialogViewModel)
            return;
        // With no range selected there is nothing to edit, so no picker opens.
        if (rasterRenderingDialogViewModel.SelectedColorRange == null)
            return;

        ColorPickerViewModel colorPickerViewModel = new(rasterRenderingDialogViewModel.SelectedColorRange.Color, "Select color", false);
        if (DialogService.Instance.ShowDialog<ColorPickerDialog>(rasterRenderingDialogViewModel, colorPickerViewModel) == true)
        {
            rasterRenderingDialogViewModel.SelectedColorRange.Color = colorPickerViewModel.SelectedColor;
        }
    }

    private void ColorRangeColor2_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not RasterRenderingDialogViewModel rasterRenderingDialogViewModel)
            return;
        if (rasterRenderingDialogViewModel.SelectedColorRange == null)
            return;
       
        // Same flow as the handler above, but it reads and writes the range's Color2 instead of
        // Color.
        ColorPickerViewModel colorPickerViewModel = new(rasterRenderingDialogViewModel.SelectedColorRange.Color2, "Select color2", false);
        if (DialogService.Instance.ShowDialog<ColorPickerDialog>(rasterRenderingDialogViewModel, colorPickerViewModel) == true)
        {
            rasterRenderingDialogViewModel.SelectedColorRange.Color2 = colorPickerViewModel.SelectedColor;
        }
    }
}
