/*
 * Backs a dialog that edits a graduated symbol through a single GraduateSymbolTypeViewModel. The
 * constructor creates that view model with black as the colour and the given type name, which also
 * becomes the title, and every other method forwards to it. Callers give it a layer source or
 * scene layer, a style or symbol, and base values, then read the result with ReadSymbol or
 * GetStyle.
 */
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Input;
using System.Windows.Media;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class GraduateSymbolDialogViewModel : BaseDialogViewModel, ISymbolDialog
    {
        #region Data members

        private IDbFacade _dbFacade;

        private readonly GraduateSymbolTypeViewModel _graduateSymbolTypeViewModel;

        #endregion

        #region Properties

        public string Title { get; private set; }

        public GraduateSymbolTypeViewModel GraduateSymbolTypeViewModel => _graduateSymbolTypeViewModel;
        
        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// symbolType is a display name; SetSymbolType compares it with Strings.GraduateColors to
        /// pick the graduate type.
        /// </summary>
        public GraduateSymbolDialogViewModel(IDbFacade dbFacade, string symbolType)
        {
            _dbFacade = dbFacade;

            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(
                dbFacade, Colors.Black, "", symbolType);

            Title = symbolType;

            // OK is enabled only once a field is chosen and there are at least two classes, so a
            // single class keeps it disabled.
            OkCommand = new RelayCommand(OkAction,
                param => ((_graduateSymbolTypeViewModel.SelectedField != null) &&
                          (_graduateSymbolTypeViewModel.SelectedClassesCount > 1)));

            CancelCommand = new RelayCommand(CancelAction);
        }

        #endregion

        #region Commands

        private void OkAction(object param)
        {
            DialogResult = true;
        }

        private void CancelAction(object param)
        {
            DialogResult = false;
        }

        #endregion

        #region Methods

        public ISymbol ReadSymbol(out ISymbolDef? symbolDef)
        {
            // No definition is built here, so symbolDef is always null.
            symbolDef = null;
            return _graduateSymbolTypeViewModel.GetSymbol(false);
        }

        public Style? GetStyle()
        {
            return _graduateSymbolTypeViewModel.GetStyle();
        }

        public void SetStyle(IClassBreaksStyle? classBreakStyle)
        {
            _graduateSymbolTypeViewModel.SetStyle(classBreakStyle);
        }

        public void SetSymbol(IClassBreaksSymbol symbol)
        {
            _graduateSymbolTypeViewModel.SetSymbol(symbol);
        }

        public void SetBaseSymbol(ISymbol? symbol)
        {
            _graduateSymbolTypeViewModel.SetBaseSymbol(symbol);
        }

        public void SetBaseStyle(ISingleStyle? singleStyle)
        {
            _graduateSymbolTypeViewModel.SetBaseStyle(singleStyle);
        }

        public void SetLayerSource(ILayerDataSource layerDataSource)
        {
            // The geometry type is taken from the source and set before the source is handed to
            // the view model.
            _graduateSymbolTypeViewModel.GeometryType = layerDataSource.GeometryType;

            _graduateSymbolTypeViewModel.SetLayerSource(layerDataSource);
        }

        public void SetSceneLayer(SceneLayer sceneLayer)
        {
            _graduateSymbolTypeViewModel.GeometryType = sceneLayer.LayerDef.GeometryType;

            // Wraps the scene layer in a LayerDataSource, so both layer paths feed the view model
            // through SetLayerSource.
            var layerDataSource = new LayerDataSource(sceneLayer);

            _graduateSymbolTypeViewModel.SetLayerSource(layerDataSource);
        }
        
        public void SetSymbolType(string symbolType)
        {
            Title = symbolType;
            // Index 0 only when the name equals Strings.GraduateColors; any other name, null
            // included, gives 1.
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = symbolType == Strings.GraduateColors ? 0 : 1;
        }
        
        #endregion
    }
}
