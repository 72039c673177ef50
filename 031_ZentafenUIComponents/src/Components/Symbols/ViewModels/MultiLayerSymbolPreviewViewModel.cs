/*
 * Holds one symbol, shows it as a 120×100 preview and lets the user edit it in a multi-layer
 * dialog. The dialog kind comes from the symbol type string given to the constructor, compared
 * with Strings.MarkerSymbol, LineSymbol and FillSymbol. Only a dialog closed with a true result
 * replaces the stored symbol and re-renders the preview. SetSymbol must run first: it stores the
 * symbol, renders it and builds a multi-layer view model matching the symbol's runtime interface.
 * GetSymbol returns the stored instance itself, optionally flagged as edited.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    /// <summary>
    /// View model for the MultiLayerSymbolPreview user control
    /// </summary>
    public class MultiLayerSymbolPreviewViewModel : BaseViewModel
    {
        #region instance data

        private readonly IDbFacade _dbFacade;
        private readonly string _symbolType;
        private BitmapSource _symbolPreviewImage;
        /// <summary>
        /// White as a database color value, used as the preview background.
        /// </summary>
        private readonly int _backColor;

        //  instance data, symbol to work with
        private ISymbol _symbol;

        #region symbol view models - only one may be active at the same time

        private MultiLayerMarkerSymbolViewModel _multiLayerMarkerSymbolViewModel;
        private MultiLayerLineSymbolViewModel _multiLayerLineSymbolViewModel;
        private MultiLayerFillSymbolViewModel _multiLayerFillSymbolViewModel;

        #endregion

        #endregion

        #region properties

        public static string PreviewImageProperty { get => "PreviewImage"; }
        public static string CharacterSymbolViewModelProperty { get => "CharacterSymbolViewModel"; }

        #endregion

        #region ctor

        public MultiLayerSymbolPreviewViewModel(
            IDbFacade dbFacade,
            string symbolType)
        {
            _dbFacade = dbFacade;
            _symbolType = symbolType;
            _backColor = ImgUtils.ColorToDbColorValue(Colors.White);

            MultiLayerSymbolCommand = new RelayCommand(MultiLayerSymbolAction);
        }

        #endregion

        #region properties

        public BitmapSource PreviewImage
        {
            get => _symbolPreviewImage;
            set
            {
                _symbolPreviewImage = value;
                OnPropertyChanged(PreviewImageProperty);
            }
        }

        public ICommand MultiLayerSymbolCommand { get; }

        #endregion

        #region public methods

        /// <summary>
        /// UpdateSymbolPreview dereferences the symbol, so a null argument throws before the type
        /// checks. The tests run in the order marker, line, fill; an unmatched type is only logged.
        /// </summary>
        public void SetSymbol(ISymbol symbol)
        {
            _symbol = symbol;
            UpdateSymbolPreview();

            if (symbol is IMarkerSymbol markerSymbol)
            {
                //  multi layer marker symbol
                _multiLayerMarkerSymbolViewModel = new MultiLayerMarkerSymbolViewModel();
                _multiLayerMarkerSymbolViewModel.SetSymbol(symbol: markerSymbol);
            }
            else if (symbol is ILineSymbol lineSymbol)
            {
                //  multi layer line symbol
                _multiLayerLineSymbolViewModel = new MultiLayerLineSymbolViewModel(dbFacade: _dbFacade);
                _multiLayerLineSymbolViewModel.SetSymbol(symbol: lineSymbol);
            }
            else if (symbol is IFillSymbol fillSymbol)
            {
                //  multi layer fill symbol
                _multiLayerFillSymbolViewModel = new MultiLayerFillSymbolViewModel();
                _multiLayerFillSymbolViewModel.SetSymbol(symbol: fillSymbol);
            }
            else
            {
                Kernel32.DebugLog("MultiLayerSymbolPreviewViewModel.SetSymbol() symbol of none valid type: {0}",
                    symbol.GetType().ToString());
            }
        }

        /// <summary>
        /// Returns the stored instance, not a copy. True sets its Edited flag in place; false or
        /// null leaves the flag as it was. Returns null if SetSymbol was never called and edited is
        /// not true.
        /// </summary>
        public ISymbol GetSymbol(bool? edited = false)
        {
            if (edited.HasValue && edited.Value == true)
            {
                _symbol.Edited = true;
            }
            return _symbol;
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Chooses the dialog from _symbolType, not from the runtime type of _symbol, so the as
        /// cast hands the dialog null when the two disagree. A type string matching none of the
        /// three opens nothing.
        /// </summary>
        private void MultiLayerSymbolAction(object param)
        {
            if (_symbolType == Strings.MarkerSymbol)
            {
                MultiLayerMarkerSymbolDialogViewModel vm = new MultiLayerMarkerSymbolDialogViewModel();
                IMarkerSymbol markerSymbol = _symbol as IMarkerSymbol;
                vm.SetSymbol(markerSymbol);

                DialogService.Instance.ShowDialog<MultiLayerMarkerSymbolDialog>
                    (owner: this, viewModel: vm);

                // DialogResult is read after ShowDialog returns; only true replaces _symbol with
                // the dialog's result, so a cancel keeps the current symbol.
                if (vm.DialogResult == true)
                {
                    _symbol = vm.GetSymbol();
                    UpdateSymbolPreview();
                }

                return;
            }
            else if (_symbolType == Strings.LineSymbol)
            {
                MultiLayerLineSymbolDialogViewModel vm = new MultiLayerLineSymbolDialogViewModel(_dbFacade);
                ILineSymbol lineSymbol = _symbol as ILineSymbol;
                vm.SetSymbol(lineSymbol);

                DialogService.Instance.ShowDialog<MultiLayerLineSymbolDialog>
                    (owner: this, viewModel: vm);

                if (vm.DialogResult == true)
                {
                    _symbol = vm.GetSymbol();
                    UpdateSymbolPreview();
                }

                return;
            }
            else if (_symbolType == Strings.FillSymbol)
            {
                MultiLayerFillSymbolDialogViewModel vm = new MultiLayerFillSymbolDialogViewModel();
                IFillSymbol fillSymbol = _symbol as IFillSymbol;
                vm.SetSymbol(fillSymbol);

                DialogService.Instance.ShowDialog<MultiLayerFillSymbolDialog>
                    (owner: this, viewModel: vm);

                if (vm.DialogResult == true)
                {
                    _symbol = vm.GetSymbol();
                    UpdateSymbolPreview();
                }

                return;
            }
        }

        /// <summary>
        /// Draws the symbol on a box geometry into a 120×100 image over _backColor; assigning
        /// PreviewImage raises the change notification.
        /// </summary>
        private void UpdateSymbolPreview()
        {
            PreviewImage = _symbol.SymbolToBitmapImage(
                size: new System.Drawing.Size(120, 100),
                symbolGeometry: ImgUtils.DrawSymbolGeometry.Box,
                backColor: _backColor);
        }

        #endregion
    }
}
