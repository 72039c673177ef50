/*
 * Wraps a multi-layer line editor, built once with the database facade, behind OK and Cancel
 * commands that only set DialogResult. It works like the fill dialog: symbols go in through
 * SetSymbol or SetMultiLayerSymbol and come back out through GetSymbol, which delegates to the
 * editor.
 */
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class MultiLayerLineSymbolDialogViewModel : BaseDialogViewModel
    {
        private IDbFacade _dbFacade;

        /// <summary>
        /// The facade is handed to the editor view model, which is created here and never replaced.
        /// </summary>
        public MultiLayerLineSymbolDialogViewModel(IDbFacade dbFacade)
            : base()
        {
            _dbFacade = dbFacade;
            MultiLayerLineSymbolViewModel = new MultiLayerLineSymbolViewModel(dbFacade);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public static string MultiLayerLineSymbolControlProperty => "MultiLayerLineSymbolControl";
        public MultiLayerLineSymbolViewModel MultiLayerLineSymbolViewModel { get; }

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

        public void SetMultiLayerSymbol(IMultiLayerLineSymbol multiLayerLineSymbol)
        {
            MultiLayerLineSymbolViewModel.SetMultiLayerSymbol(multiLayerLineSymbol);
        }

        /// <summary>
        /// A multi-layer line is loaded unchanged. A plain line becomes the only layer of a new
        /// polyline multi-layer symbol, so the editor always gets the multi-layer form.
        /// </summary>
        public void SetSymbol(ILineSymbol lineSymbol)
        {
            if (lineSymbol is IMultiLayerLineSymbol multiLayerLineSymbol)
            {
                MultiLayerLineSymbolViewModel.SetMultiLayerSymbol(multiLayerLineSymbol);
                return;
            }
            var multiLayerSymbol = new MultiLayerLineSymbol(GeoObjectType.Polyline);
            multiLayerSymbol.AddLayer(lineSymbol);
            MultiLayerLineSymbolViewModel.SetMultiLayerSymbol(multiLayerSymbol);
        }

        public ISymbol GetSymbol()
        {
            return MultiLayerLineSymbolViewModel.GetSymbol();
        }
    }
}
