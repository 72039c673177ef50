/*
 * Backs a line-symbol editing dialog. Each constructor builds one view model per symbol kind
 * (simple, marker, gallery, cartographic and multi-layer preview), plus a graduated-type view
 * model that is not exposed as a property. It then picks the starting kind through
 * SelectedSymbolTypeIndex. The flag and index setters raise change notifications named by the
 * static property-name strings. OkCommand and CancelCommand only set DialogResult; the caller then
 * reads the edited symbol with a ReadSymbol overload, which dispatches on SelectedSymbolTypeIndex
 * to the matching view model.
 */
using System;
using System.Windows.Media;
using System.Windows.Input;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.Translations;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.DataAccess.Entities;
using SymbolDef = Zentafen.DataAccess.Entities.SymbolDef;
using Strings = Zentafen.Translations.Strings;
using LibSymbol = Zentafen.LibSymbol;
using LibSymbolData = Zentafen.LibSymbol.Data;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class LineSymbolDialogViewModel : BaseDialogViewModel, ISymbolDialog
    {
        private readonly IDbFacade _dbFacade;
        /// <summary>
        /// Every constructor assigns this, so SetLayerSource can dereference it despite the
        /// nullable annotation.
        /// </summary>
        GraduateSymbolTypeViewModel? _graduateSymbolTypeViewModel;
        bool _multiLayerLineSymbolEnabled;
        /// <summary>
        /// These strings are passed to OnPropertyChanged and must match the public property names
        /// exactly, or bound views will not refresh.
        /// </summary>
        public static string SimpleLineSymbolViewModelProperty => "SimpleLineSymbolViewModel";
        public static string MarkerLineSymbolViewModelProperty => "MarkerLineSymbolViewModel";
        public static string GalleryLineSymbolViewModelProperty => "GalleryLineSymbolViewModel";
        public static string CartographicLineSymbolViewModelProperty => "CartographicLineSymbolViewModel";
        public static string GalleryLineSymbolEnabledProperty => "GalleryLineSymbolEnabled";
        public static string CartographicLineSymbolEnabledProperty => "CartographicLineSymbolEnabled";
        public static string MultiLayerLineSymbolEnabledProperty => "MultiLayerLineSymbolEnabled";
        public static string SelectedSymbolTypeIndexProperty => "SelectedSymbolTypeIndex";

        public LineSymbolDialogViewModel(IDbFacade dbFacade, ISymbol symbol)
        {
            _dbFacade = dbFacade;
            // Dispatches on the runtime symbol type. A simple line starts at index 0, a
            // multi-layer line at index 4 (its gallery index is null), and anything else is
            // converted to a simple line. The simple check runs first, so a symbol implementing
            // both interfaces opens as simple.
            if (symbol is LibSymbol.Symbol.ISimpleLineSymbol ss)
                Init(ss);
            else if (symbol is LibSymbol.Symbol.IMultiLayerLineSymbol ml)
                Init(ml, null);
            else
            {
                // Fallback: width and color are read generically, so any other symbol becomes a
                // solid simple line of its own size and color.
                Color color = SymbolsUtils.GetSymbolColor(symbol);
                LibSymbol.Symbol.SimpleLineSymbol simple = new LibSymbol.Symbol.SimpleLineSymbol(SymbolsUtils.GetSymbolSize(symbol), color, Db.Common.LineSymbolStyle.Solid);
                Init(simple);
            }
            // The constructor that takes an ISimpleLineSymbol skips these three assignments, so
            // its flags stay false.
            GalleryLineSymbolEnabled = true;
            CartographicLineSymbolEnabled = true;
            MultiLayerLineSymbolEnabled = true;
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// Builds the pages from loose values instead of a symbol.
        /// </summary>
        public LineSymbolDialogViewModel(IDbFacade dbFacade, Color color, double symbolSize, LineSymbolStyle style, double offsetX, double offsetY)
        {
            _dbFacade = dbFacade;
            // Offsets reach only the simple view model; the Init paths pass zero for both.
            SimpleLineSymbolViewModel = new SimpleLineSymbolViewModel(color, symbolSize, style, offsetX, offsetY);
            MarkerLineSymbolViewModel = new MarkerLineSymbolViewModel(_dbFacade);

            GalleryLineSymbolViewModel = new Components.Symbols.GalleryLineSymbolViewModel();
            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, color);
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.LineString;
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 0;
            _graduateSymbolTypeViewModel.ShowTypeSelector = true;
            CartographicLineSymbolViewModel = new CartographicLineSymbolViewModel();
            // Unlike the Init paths, no SetSymbol call follows, so the multi-layer preview starts
            // without a symbol.
            MultiLayerSymbolPreviewViewModel = new MultiLayerSymbolPreviewViewModel(dbFacade, Strings.LineSymbol);
            SelectedSymbolTypeIndex = 0;
            GalleryLineSymbolEnabled = true;
            CartographicLineSymbolEnabled = true;
            MultiLayerLineSymbolEnabled = true;
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// Narrower entry point for a known simple line. It starts at index 0 but leaves the
        /// Gallery, Cartographic and MultiLayer enabled flags at their default false.
        /// </summary>
        public LineSymbolDialogViewModel(IDbFacade dbFacade, LibSymbol.Symbol.ISimpleLineSymbol symbol)
        {
            _dbFacade = dbFacade;
            Init(symbol);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }


        public SimpleLineSymbolViewModel SimpleLineSymbolViewModel { get; private set; }

        public MarkerLineSymbolViewModel? MarkerLineSymbolViewModel { get; private set; }

        public Components.Symbols.GalleryLineSymbolViewModel? GalleryLineSymbolViewModel { get; private set; }
        public CartographicLineSymbolViewModel? CartographicLineSymbolViewModel { get; private set; } 
        public MultiLayerSymbolPreviewViewModel? MultiLayerSymbolPreviewViewModel { get; private set; }


        private bool _galleryLineSymbolEnabled;

        public bool GalleryLineSymbolEnabled
        {
            get { return _galleryLineSymbolEnabled; }
            // Raises the notification on every assignment, even when the value is unchanged; the
            // other flag setters behave the same.
            set 
            {
                _galleryLineSymbolEnabled = value;
                OnPropertyChanged(GalleryLineSymbolEnabledProperty);
            }
        }

        private bool _cartographicLineSymbolEnabled;
        public bool CartographicLineSymbolEnabled
        {
            get { return _cartographicLineSymbolEnabled; }
            set 
            {
                _cartographicLineSymbolEnabled = value;
                OnPropertyChanged(CartographicLineSymbolEnabledProperty);
            }
        }

        public bool MultiLayerLineSymbolEnabled
        {
            get => _multiLayerLineSymbolEnabled;
            set 
            { 
                _multiLayerLineSymbolEnabled = value;
                OnPropertyChanged(MultiLayerLineSymbolEnabledProperty);
            }
        }

        private int _selectedSymbolTypeIndex;
        /// <summary>
        /// Drives both ReadSymbol overloads: 0 simple, 1 marker, 2 gallery, 4 multi-layer preview.
        /// ReadSymbol() throws for any other value, including 3.
        /// </summary>
        public int SelectedSymbolTypeIndex
        {
            get => _selectedSymbolTypeIndex;
            set 
            {
                _selectedSymbolTypeIndex = value;
                OnPropertyChanged(SelectedSymbolTypeIndexProperty);
            }
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void OkAction(object? param)
        {
            // Only records the result; reading the edited symbol is left to the caller.
            DialogResult = true;
        }

        private void CancelAction(object? param)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Each Init overload rebuilds every view model from one source symbol. The simple view
        /// model gets its color, width and style, the graduated model gets its color, and the
        /// preview gets the whole symbol.
        /// </summary>
        private void Init(LibSymbol.Symbol.ISimpleLineSymbol symbol)
        {
            SimpleLineSymbolViewModel = new SimpleLineSymbolViewModel(symbol.Color.Color, symbol.Width, symbol.LineStyle, 0, 0);
            MarkerLineSymbolViewModel = new MarkerLineSymbolViewModel(_dbFacade);
            GalleryLineSymbolViewModel = new Components.Symbols.GalleryLineSymbolViewModel();
            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, symbol.Color.Color);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 0;
            _graduateSymbolTypeViewModel.ShowTypeSelector = true;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.LineString;
            CartographicLineSymbolViewModel = new CartographicLineSymbolViewModel();
            MultiLayerSymbolPreviewViewModel = new MultiLayerSymbolPreviewViewModel(_dbFacade, Strings.LineSymbol);
            MultiLayerSymbolPreviewViewModel.SetSymbol(symbol);
            SelectedSymbolTypeIndex = 0;
        }

        private void Init(LibSymbol.Symbol.IMarkerLineSymbol symbol)
        {
            // The simple view model receives Solid in place of a line style, and index 1 (marker)
            // is preselected.
            SimpleLineSymbolViewModel = new SimpleLineSymbolViewModel(symbol.Color.Color, symbol.Width, LineSymbolStyle.Solid, 0, 0);
            MarkerLineSymbolViewModel = new MarkerLineSymbolViewModel(_dbFacade);
            GalleryLineSymbolViewModel = new Components.Symbols.GalleryLineSymbolViewModel();
            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, symbol.Color.Color);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 0;
            _graduateSymbolTypeViewModel.ShowTypeSelector = true;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.LineString;
            CartographicLineSymbolViewModel = new CartographicLineSymbolViewModel();
            MultiLayerSymbolPreviewViewModel = new MultiLayerSymbolPreviewViewModel(_dbFacade, Strings.LineSymbol);
            MultiLayerSymbolPreviewViewModel.SetSymbol(symbol);
            SelectedSymbolTypeIndex = 1;
        }

        private void Init(LibSymbol.Symbol.IMultiLayerLineSymbol multiLayLineSymbol, int? gallerySymbolIndex)
        {
            SimpleLineSymbolViewModel = new SimpleLineSymbolViewModel(multiLayLineSymbol.Color.Color, multiLayLineSymbol.Width, LineSymbolStyle.Solid, 0, 0);
            MarkerLineSymbolViewModel = new MarkerLineSymbolViewModel(_dbFacade);
            // Only this Init seeds the gallery view model, passing the symbol together with the
            // optional gallery index.
            GalleryLineSymbolViewModel = new Components.Symbols.GalleryLineSymbolViewModel(multiLayLineSymbol, gallerySymbolIndex);
            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, multiLayLineSymbol.Color.Color);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 0;
            _graduateSymbolTypeViewModel.ShowTypeSelector = true;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.LineString;
            CartographicLineSymbolViewModel = new CartographicLineSymbolViewModel();
            MultiLayerSymbolPreviewViewModel = new MultiLayerSymbolPreviewViewModel(_dbFacade, Strings.LineSymbol);
            MultiLayerSymbolPreviewViewModel.SetSymbol(multiLayLineSymbol);
            // A non-null gallery index opens the gallery (2). A null one opens the multi-layer
            // preview (4), and the symbol-taking constructor always passes null.
            SelectedSymbolTypeIndex = gallerySymbolIndex.HasValue ? 2 : 4;
        }


        /// <summary>
        /// Also produces a SymbolDef for persistence. Only index 0 yields both a symbol and a
        /// filled SymbolDef. For any index other than 0 or 1, symbolDef stays null and the result
        /// is null.
        /// </summary>
        public ISymbol? ReadSymbol(out ISymbolDef symbolDef)
        {
            symbolDef = null;
            if (SelectedSymbolTypeIndex == 0)
            {
                // The symbol is built from the simple view model's current values; the SymbolDef
                // below mirrors the same values.
                var symbol = new LibSymbol.Symbol.SimpleLineSymbol(SimpleLineSymbolViewModel.SymbolSize, SimpleLineSymbolViewModel.FillColor, SimpleLineSymbolViewModel.SelectedLineSymbolStyle);
                symbolDef = new SymbolDef(_dbFacade);
                symbolDef.Color = ColorHelper.ToDbColor(SimpleLineSymbolViewModel.FillColor);
                // Size is narrowed to float and the style enum is stored by its numeric value. For
                // example, width 2.5 becomes SymbolSize 2.5f, and a style whose value is 2 becomes
                // SymbolIndex 2.
                symbolDef.SymbolSize = (float)SimpleLineSymbolViewModel.SymbolSize;
                symbolDef.SymbolIndex = (short)SimpleLineSymbolViewModel.SelectedLineSymbolStyle;
                symbolDef.Type = SymbolDef.TypeName_SimpleLineSymbol;
                return symbol;
            }
            else if (SelectedSymbolTypeIndex == 1)
            {
                symbolDef = new SymbolDef(_dbFacade);
                return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Variant without a SymbolDef. Index 0 builds a simple symbol here, while 1, 2 and 4
        /// delegate to their view models, each passing true.
        /// </summary>
        public ISymbol? ReadSymbol()
        {
            if (SelectedSymbolTypeIndex == 0)
            {
                // Built with property initializers rather than the width/color/style constructor,
                // with Edited set to true.
                var symbol = new Zentafen.LibSymbol.Symbol.SimpleLineSymbol
                {
                    LineStyle = SimpleLineSymbolViewModel.SelectedLineSymbolStyle,
                    Color = new LibSymbol.Symbol.SymbolColor(SimpleLineSymbolViewModel.FillColor),
                    Width = SimpleLineSymbolViewModel.SymbolSize,
                    Edited = true
                };
                return symbol;
            }
            else if (SelectedSymbolTypeIndex == 1)
            {
                return MarkerLineSymbolViewModel.GetSymbol(true);
            }
            else if (SelectedSymbolTypeIndex == 2)
            {
                // The gallery's SymbolDef output is discarded.
                return GalleryLineSymbolViewModel.GetSymbol(out ISymbolDef? _, true);
            }
            else if (SelectedSymbolTypeIndex == 4)
            {
                return MultiLayerSymbolPreviewViewModel.GetSymbol(true);
            }
            else
                throw new ApplicationException("Unknown SelectedSymbolTypeIndex: " + SelectedSymbolTypeIndex.ToString());
        }

        public void SetLayerSource(LibSymbolData.ILayerDataSource layerDataSource)
        {
            // Forwards to the graduated view model, the only place the dialog uses the layer
            // source.
            _graduateSymbolTypeViewModel.SetLayerSource(layerDataSource);
        }
    }
}
