/*
 * Wraps a multi-layer marker editor in a dialog whose OK and Cancel commands only set
 * DialogResult. SetSymbol turns any marker into the multi-layer form the editor takes, and
 * GetSymbol reads back the editor's multi-layer symbol.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class MultiLayerMarkerSymbolDialogViewModel : BaseDialogViewModel
    {
        public MultiLayerMarkerSymbolDialogViewModel()
            : base()
        {
            MultiLayerMarkerSymbolViewModel = new MultiLayerMarkerSymbolViewModel();
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public MultiLayerMarkerSymbolViewModel MultiLayerMarkerSymbolViewModel { get; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public void SetMultiLayerSymbol(IMultiLayerMarkerSymbol multiLayerMarkerSymbol)
        {
            MultiLayerMarkerSymbolViewModel.SetMultiLayerSymbol(multiLayerMarkerSymbol);
        }

        /// <summary>
        /// A marker that is already multi-layer goes to the editor directly, converted with as to
        /// the concrete MultiLayerMarkerSymbol. Any other marker becomes the only layer of a new
        /// MultiLayerMarkerSymbol, which is built without the geometry type that the fill and line
        /// dialogs pass.
        /// </summary>
        public void SetSymbol(IMarkerSymbol markerSymbol)
        {
            if (markerSymbol is IMultiLayerMarkerSymbol)
            {
                MultiLayerMarkerSymbolViewModel.SetMultiLayerSymbol(markerSymbol as MultiLayerMarkerSymbol);
            }
            else
            {
                var multiLayerSymbol = new MultiLayerMarkerSymbol();
                multiLayerSymbol.AddLayer(markerSymbol);
                MultiLayerMarkerSymbolViewModel.SetMultiLayerSymbol(multiLayerSymbol);
            }
        }

        /// <summary>
        /// Asks the editor for its multi-layer symbol rather than calling a generic GetSymbol.
        /// </summary>
        public ISymbol GetSymbol()
        {
            return MultiLayerMarkerSymbolViewModel.GetMultiLayerSymbol();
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
