/*
 * Hosts a SimpleMarkerSymbolViewModel in a dialog and exposes it through a property. Callers read
 * the edited marker values from that property after the dialog closes. The constructor passes
 * colour, size, style, offsets and border settings to the editor, then copies the display flags
 * onto it. OK and Cancel only set DialogResult.
 */
using Zentafen.Db.Common;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Input;
using System.Windows.Media;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class SimpleMarkerSymbolDialogViewModel : BaseDialogViewModel
    {
        private readonly SimpleMarkerSymbolViewModel _simpleMarkerSymbolViewModel;

        /// <summary>
        /// The three trailing flags are optional and default to: offset shown, preview image scaled
        /// to the symbol size, and the current-settings checkbox hidden.
        /// </summary>
        public SimpleMarkerSymbolDialogViewModel(Color color, double symbolSize, PointSymbolStyle style, double offsetX, double offsetY,
                                                 int? borderColor, double? borderWidth, bool useOutlineColor, bool useCurrentSettings,
                                                 bool offsetIsHidden=false, bool symbolPreviewImageRelativeToSymbolSize=true,
                                                 bool useCurrentSettingsCheckBoxIsVisible=false) : base()
        {
            _simpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(color, symbolSize, style, offsetX, offsetY, borderColor, borderWidth);
            // The preview is always switched on here, whatever the caller passes.
            _simpleMarkerSymbolViewModel.ShowSymbolPreview = true;
            _simpleMarkerSymbolViewModel.UseOutlineColor = useOutlineColor;
            _simpleMarkerSymbolViewModel.UseCurrentSettings = useCurrentSettings;
            _simpleMarkerSymbolViewModel.OffsetIsHidden = offsetIsHidden;
            _simpleMarkerSymbolViewModel.SymbolPreviewImageRelativeToSymbolSize = symbolPreviewImageRelativeToSymbolSize;
            _simpleMarkerSymbolViewModel.UseCurrentSettingsCheckBoxIsVisible = useCurrentSettingsCheckBoxIsVisible;
            // The commands ignore their parameter and only set DialogResult; closing the view
            // depends on how the base dialog reacts to that value.
            OkCommand = new RelayCommand(_ => DialogResult = true);
            CancelCommand = new RelayCommand(_ => DialogResult = false);
        }

        public SimpleMarkerSymbolViewModel SimpleMarkerSymbolViewModel => _simpleMarkerSymbolViewModel;

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

    }
}
