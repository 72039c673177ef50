/*
 * Wraps a SimpleLineSymbolViewModel, the editor for line colour, width and style, as a dialog. The
 * dialog's OK and Cancel commands set DialogResult. Once the dialog reports success, ReadSymbol
 * turns the editor's current values into a SimpleLineSymbol and a matching symbol definition. The
 * editor is created once in either constructor and is shared by the bound view and ReadSymbol, so
 * ReadSymbol sees whatever the user last set.
 */
using Zentafen.Db.Common;
using Zentafen.DataAccess.DAO;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class SimpleLineSymbolDialogViewModel : BaseDialogViewModel, ISymbolDialog
    {
        private readonly SimpleLineSymbolViewModel _simpleLineSymbolViewModel;

        /// <summary>
        /// Seeds the editor from an existing symbol: its colour, width and line style. The offsets
        /// are fixed at 0 and 0 because the symbol supplies none.
        /// </summary>
        public SimpleLineSymbolDialogViewModel(ISimpleLineSymbol symbol) : base()
        {
            _simpleLineSymbolViewModel =
                new SimpleLineSymbolViewModel(symbol.Color.Color, symbol.Width, symbol.LineStyle, 0, 0);
                
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// Seeds the editor from raw values: symbolSize becomes the line width and symbolIndex the
        /// line style.
        /// </summary>
        public SimpleLineSymbolDialogViewModel(int color, double symbolSize, short symbolIndex, double offsetX, double offsetY)
        {
            _simpleLineSymbolViewModel =
                new SimpleLineSymbolViewModel(color, symbolSize, symbolIndex, offsetX, offsetY);

            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public SimpleLineSymbolViewModel SimpleLineSymbolViewModel => _simpleLineSymbolViewModel;

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// A true DialogResult is what callers test before reading the symbol back.
        /// </summary>
        private void OkAction(object param)
        {
            DialogResult = true;
        }

        private void CancelAction(object param)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Builds two results from the same editor state: the returned SimpleLineSymbol (width,
        /// colour, style) and, through the out parameter, a definition made by MetaDAO from the
        /// database colour, size and the style cast to short.
        /// </summary>
        public ISymbol ReadSymbol(out ISymbolDef symbolDef)
        {
            SimpleLineSymbol symbol = new SimpleLineSymbol((double)_simpleLineSymbolViewModel.SymbolSize,
                                                  _simpleLineSymbolViewModel.FillColor, _simpleLineSymbolViewModel.SelectedLineSymbolStyle);

            symbolDef = MetaDAO.CreateSymbolDefInternal(_simpleLineSymbolViewModel.DbFillColor, _simpleLineSymbolViewModel.SymbolSize,
                                                           (short)_simpleLineSymbolViewModel.SelectedLineSymbolStyle);


            return symbol;
        }

        public void SetLayerSource(Zentafen.LibSymbol.Data.ILayerDataSource layerDataSource)
        {
        }

    }
}
