/*
 * Shows a picture fill editor in a dialog. The editor view model is built once from the given
 * symbol, GetSymbol returns what it currently holds, and OK or Cancel only set DialogResult.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class PictureFillSymbolDialogViewModel : BaseDialogViewModel
    {
        public PictureFillSymbolDialogViewModel(IPictureFillSymbol pictureFillSymbol)
            : base()
        {
            PictureFillSymbolViewModel = new PictureFillSymbolViewModel(pictureFillSymbol);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public PictureFillSymbolViewModel PictureFillSymbolViewModel { get; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Delegates on every call, so the result reflects edits made up to that point, whichever
        /// button closed the dialog.
        /// </summary>
        public ISymbol GetSymbol()
        {
            return PictureFillSymbolViewModel.GetSymbol();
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
