/*
 * Hosts a multi-layer fill editor in a dialog whose OK and Cancel commands only set DialogResult.
 * The editor view model is created once in the constructor and kept for the dialog's life.
 * SetSymbol or SetMultiLayerSymbol loads a symbol into it, and GetSymbol returns whatever it
 * currently builds.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using Zentafen.Db.Common;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class MultiLayerFillSymbolDialogViewModel : BaseDialogViewModel
    {
        public MultiLayerFillSymbolDialogViewModel()
            : base()
        {
            MultiLayerFillSymbolViewModel = new MultiLayerFillSymbolViewModel();
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }


        /// <summary>
        /// Its value matches the name of the MultiLayerFillSymbolViewModel property below.
        /// </summary>
        public static string MultiLayerLineSymbolViewModelProperty => "MultiLayerFillSymbolViewModel";
        public MultiLayerFillSymbolViewModel MultiLayerFillSymbolViewModel { get; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        private void OkAction(object param)
        {
            DialogResult = true;
        }

        private void CancelAction(object param)
        {
            DialogResult = false;
        }

        public void SetMultiLayerSymbol(IMultiLayerFillSymbol multiLayerFillSymbol)
        {
            MultiLayerFillSymbolViewModel.SetMultiLayerSymbol(multiLayerFillSymbol);
        }

        /// <summary>
        /// A multi-layer fill is loaded as is. Any other fill becomes the single layer of a new
        /// polygon multi-layer symbol, so the editor always works on a multi-layer symbol.
        /// </summary>
        public void SetSymbol(IFillSymbol fillSymbol)
        {
            if (fillSymbol is IMultiLayerFillSymbol multiLayerFillSymbol)
            {
                MultiLayerFillSymbolViewModel.SetMultiLayerSymbol(multiLayerFillSymbol);
                return;
            }
            var multiLayerSymbol = new MultiLayerFillSymbol(GeoObjectType.Polygon);
            multiLayerSymbol.AddLayer(fillSymbol);
            MultiLayerFillSymbolViewModel.SetMultiLayerSymbol(multiLayerSymbol);
        }

        public ISymbol GetSymbol()
        {
            return MultiLayerFillSymbolViewModel.GetSymbol();
        }
    }
}
