/*
 * Shows a picture marker editor in a dialog. The editor view model is built once from the given
 * symbol, GetSymbol returns what it currently holds, and OK or Cancel only set DialogResult.
 */
using System.Windows.Input;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class PictureMarkerSymbolDialogViewModel : BaseDialogViewModel
    {
        public PictureMarkerSymbolDialogViewModel(IPictureMarkerSymbol pictureMarkerSymbol)
            : base()
        {
            PictureMarkerSymbolViewModel = new PictureMarkerSymbolViewModel(pictureMarkerSymbol);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public PictureMarkerSymbolViewModel PictureMarkerSymbolViewModel { get; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Delegates on every call without checking DialogResult, so it returns the editor's
        /// current symbol even after Cancel.
        /// </summary>
        public ISymbol GetSymbol()
        {
            return PictureMarkerSymbolViewModel.GetSymbol();
        }

        private void OkAction(object param)
        {
            DialogResult = true;
        }

        private void CancelAction(object param)
        {
            DialogResult = false;
        }

    }
}
