/*
 * Opens the raster rendering dialog for a layer, bound to a fresh dialog view model, and repaints
 * the layer's map control only when the dialog returns true. A null result counts as cancelled,
 * just like false.
 */
using Zentafen.Map.Interfaces;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using System.Collections.Generic;

namespace Zentafen.UIComponents.Dialogs.Raster.ViewModels;

public static class RasterDialogUtils
{
    public static bool EditRasterRenderingStyle(BaseViewModel viewModel, IRasterLayer rasterLayer)
    {
        RasterRenderingDialogViewModel rasterRenderingDialogViewModel = new RasterRenderingDialogViewModel(rasterLayer);
        bool? result = DialogService.Instance.ShowDialog<RasterRenderingDialog>(viewModel, rasterRenderingDialogViewModel);
        if (result.GetValueOrDefault())
        {
            rasterLayer.MapControl.Refresh();
        }
        return result.GetValueOrDefault(false);
    }
}
