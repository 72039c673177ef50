/*
 * Opens the WMS rendering dialog for a layer, with the given view model as owner, and redraws the
 * layer's map only when the dialog returns true.
 */
using Zentafen.Map.Interfaces;
using Zentafen.UIBase;
using Zentafen.UIComponents.Dialogs.WMS.ViewModels;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.UIComponents.Dialogs.WMS.ViewModels
{
    public static class WmsDialogUtils
    {
        public static bool EditWmsRenderingStyle(BaseViewModel viewModel, IWMSMapLayer wmsMapLayer)
        {
            var vm = new WmsRenderingDialogViewModel(wmsMapLayer);

            // A null dialog result counts as failure, the same as false.
            var success = DialogService.Instance.ShowDialog<WmsRenderingDialog>(viewModel, vm) == true;

            if (success)
            {
                wmsMapLayer.MapControl.Refresh();
            }

            return success;
        }
    }
}
