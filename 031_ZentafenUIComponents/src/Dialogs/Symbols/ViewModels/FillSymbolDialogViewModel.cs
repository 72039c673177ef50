/*
 * Backs the fill symbol dialog, which offers simple fill, graduated colours, unique values and
 * picture fill as tabs. A constructor picks an Init overload by the symbol's runtime type. Each
 * overload builds the tab view models from that symbol, sets SingleSymbolMode and the selected
 * type, then rebuilds the type list. Choosing a type sets SelectedSymbolTypeIndex, a fixed tab
 * number, and ReadSymbol later asks the tab with that number for its symbol. OK and Cancel only
 * set DialogResult.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Project.Scene;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class FillSymbolDialogViewModel : BaseDialogViewModel, ISymbolDialog
    {
        #region Data members

        /// <summary>
        /// Passed to the unique value, graduated and preview view models that Init creates.
        /// </summary>
        private readonly IDbFacade _dbFacade;


        /// <summary>
        /// Items offered in the type selector; UpdateSymbolTypes replaces this with a new list each
        /// time it runs.
        /// </summary>
        private List<EnumViewModel> _symbolTypes;
        private EnumViewModel _selectedSymbolTypeEnum;
        /// <summary>
        /// A tab number from SymbolTypeToIndex, not a position in _symbolTypes.
        /// </summary>
        private int _selectedSymbolTypeIndex;
        private bool _singleSymbolMode;

        #endregion

        #region Properties

        /// <summary>
        /// These names are passed to OnPropertyChanged, so each has to match the name of its
        /// property for bindings to update.
        /// </summary>
        public static string SimpleFillSymbolViewModelProperty => "SimpleFillSymbolViewModel";

        public static string GraduateSymbolTypeViewModelProperty => "GraduateSymbolTypeViewModel";

        public static string UniqueValueSymbolViewModelProperty => "UniqueValueSymbolViewModel";

        public static string  GalleryFillSymbolViewModelProperty => "GalleryFillSymbolViewModel";

        public static string SymbolTypesProperty => "SymbolTypes";

        public static string SelectedSymbolTypeEnumProperty => "SelectedSymbolTypeEnum";

        public static string SelectedSymbolTypeProperty => "SelectedSymbolType";

        public static string SelectedSymbolTypeIndexProperty => "SelectedSymbolTypeIndex";

        public static string SingleSymbolModeProperty => "SingleSymbolMode";


        /// <summary>
        /// Init assigns the tab view models, and which ones get set depends on the overload that
        /// ran.
        /// </summary>
        public SimpleFillSymbolViewModel SimpleFillSymbolViewModel { get; private set; }

        public GraduateSymbolTypeViewModel GraduateSymbolTypeViewModel { get; private set; }

        public UniqueValueSymbolViewModel UniqueValueSymbolViewModel { get; private set; }

        public GalleryFillSymbolViewModel GalleryFillSymbolViewModel { get; }

        /// <summary>
        /// Only the simple fill Init creates this preview; after the other overloads it is null.
        /// </summary>
        public MultiLayerSymbolPreviewViewModel MultiLayerSymbolPreviewViewModel { get; private set; }

        public PictureFillSymbolViewModel PictureFillSymbolViewModel { get; private set; }

        public List<EnumViewModel> SymbolTypes
        {
            get { return _symbolTypes; }
            set
            {
                _symbolTypes = value;
                OnPropertyChanged(SymbolTypesProperty);
            }
        }

        public EnumViewModel SelectedSymbolTypeEnum
        {
            get { return _selectedSymbolTypeEnum; }
            set
            {
                // Expects a non-null item, because the setter reads Value right away to find the
                // tab number.
                _selectedSymbolTypeEnum = value;

                // Notify
                OnPropertyChanged(SelectedSymbolTypeEnumProperty);

                var symbolType = (SymbolType)_selectedSymbolTypeEnum.Value;
                // Keeps the tab index in step with the chosen item. For example, picking
                // PictureFillSymbol sets index 3 even in single symbol mode, where it is the
                // second of only two items.
                SelectedSymbolTypeIndex = SymbolTypeToIndex(symbolType);
            }
        }

        public SymbolType SelectedSymbolType
        {
            // Reads through _selectedSymbolTypeEnum, so this throws while no item has been chosen;
            // UpdateSymbolTypes checks for that first.
            get => (SymbolType)_selectedSymbolTypeEnum.Value;
            set
            {
                // Goes through SelectedSymbolTypeEnum, so the index updates too. First throws if
                // the type is not offered, for example UniqueValueSymbol while SingleSymbolMode is
                // on.
                SelectedSymbolTypeEnum = SymbolTypes
                    .First(st => (SymbolType)st.Value == value);

                OnPropertyChanged(SelectedSymbolTypeProperty);
            }
        }

        public int SelectedSymbolTypeIndex
        {
            get { return _selectedSymbolTypeIndex; }
            set
            {
                _selectedSymbolTypeIndex = value;

                OnPropertyChanged(SelectedSymbolTypeIndexProperty);
            }
        }

        /// <summary>
        /// Only single fill can be selected if true
        /// </summary>
        public bool SingleSymbolMode
        {
            get { return _singleSymbolMode; }
            set
            {
                _singleSymbolMode = value;

                OnPropertyChanged(SingleSymbolModeProperty);
                // Rebuilds the list so the graduated and unique value entries appear or vanish
                // with the mode.
                UpdateSymbolTypes();
            }
        }
        
        #endregion

        #region Commands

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
        
        #endregion

        #region Constructors

        /// <summary>
        /// singleSymbol reaches only the simple and picture fill setups; the unique value and class
        /// breaks setups always turn the mode off.
        /// </summary>
        public FillSymbolDialogViewModel(IDbFacade dbFacade, ILayerDataSource layerDataSource, ISymbol symbol, bool singleSymbol = false)
        {
            _dbFacade = dbFacade;

            Init(layerDataSource, symbol, singleSymbol);

            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// Takes a simple fill symbol directly, so the dialog starts on the simple fill tab with
        /// SingleSymbolMode off.
        /// </summary>
        public FillSymbolDialogViewModel(IDbFacade dbFacade, ILayerDataSource layerDataSource, ISimpleFillSymbol simpleFillSymbol) 
        {
            _dbFacade = dbFacade;

            Init(layerDataSource, simpleFillSymbol);

            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        #endregion

        #region Methods

        private void UpdateSymbolTypes()
        {
            // Remembers the current type so it can be reselected in the rebuilt list; it is null
            // on the first call, before any type was chosen.
            SymbolType? symbolType = SelectedSymbolTypeEnum != null ? SelectedSymbolType : null;

            // Simple fill and picture fill are always offered. Their tab numbers come from
            // SymbolTypeToIndex, not from this order.
            var items = new List<EnumViewModel>
            {
                new EnumViewModel(SymbolType.SimpleFillSymbol.AsString(), SymbolType.SimpleFillSymbol)
            };

            if (!SingleSymbolMode) 
            {
                items.Add(new EnumViewModel(SymbolType.GraduateFillColorSymbol.AsString(), SymbolType.GraduateFillColorSymbol));
                items.Add(new EnumViewModel(SymbolType.UniqueValueSymbol.AsString(), SymbolType.UniqueValueSymbol));
            }

            items.Add(new EnumViewModel(SymbolType.PictureFillSymbol.AsString(), SymbolType.PictureFillSymbol));

            // The new list holds new EnumViewModel objects, so the previously selected item is no
            // longer one of them.
            SymbolTypes = items; // notify

            if (symbolType is not null)
            {
                // Points the selection at the matching item in the new list. If SingleSymbolMode
                // has just removed that type, First throws.
                SelectedSymbolType = symbolType.Value;
            }
        }

        private void Init(ILayerDataSource layerDataSource, ISymbol symbol, bool singleSymbol = false)
        {
            // The order of these tests decides the tab for a symbol that matches more than one
            // interface; simple fill is tried first.
            if (symbol is ISimpleFillSymbol isfs)
            {
                Init(layerDataSource, isfs, singleSymbol);
                return;
            }

            if (symbol is IUniqueValueSymbol uv)
            {
                Init(layerDataSource, uv);
                return;
            }

            if (symbol is IClassBreaksSymbol cb)
            {
                Init(layerDataSource, cb);
                return;
            }

            if (symbol is IPictureFillSymbol pfs)
            {
                Init(layerDataSource, pfs, singleSymbol);
                return;
            }

            // Start with a fill
            Init(layerDataSource, new SimpleFillSymbol(), singleSymbol);
        }

        private void Init(ILayerDataSource layerDataSource, ISimpleFillSymbol simpleFillSymbol, bool singleSymbol = false)
        {
            // FillStyle is passed on as a short style code.
            var style = (short)simpleFillSymbol.FillStyle;
            var borderArgb = simpleFillSymbol.BorderColor?.DbColor;
            // With no border colour the width is null as well, so a symbol without a border
            // carries no width.
            var borderWidth = simpleFillSymbol.BorderColor is null
                ? (double?)null : simpleFillSymbol.BorderWidth;

            // fill symbol tab
            SimpleFillSymbolViewModel = new SimpleFillSymbolViewModel(
                simpleFillSymbol.Color.ToSafeColor(), style, borderArgb, borderWidth);

            // unique value tab
            UniqueValueSymbolViewModel = new UniqueValueSymbolViewModel(_dbFacade, layerDataSource);

            // graduate colors tab
            GraduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(
                _dbFacade, simpleFillSymbol.GetSymbolColor(), null, borderArgb, borderWidth, null);

            GraduateSymbolTypeViewModel.SetLayerSource(layerDataSource);
            // The graduated tab starts on type 0 with its type selector hidden and polygon
            // geometry, matching a fill symbol.
            GraduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 0;
            GraduateSymbolTypeViewModel.ShowTypeSelector = false;
            GraduateSymbolTypeViewModel.GeometryType = GeometryType.Polygon;

            // Only this overload creates the preview and gives it the starting symbol.
            MultiLayerSymbolPreviewViewModel =
                new MultiLayerSymbolPreviewViewModel(_dbFacade, Translations.Strings.FillSymbol);

            MultiLayerSymbolPreviewViewModel.SetSymbol(simpleFillSymbol);

            // Picture fill symbol
            PictureFillSymbolViewModel = new PictureFillSymbolViewModel();

            // Setting the mode builds the list before SelectedSymbolType is set, because that
            // setter searches SymbolTypes. The final UpdateSymbolTypes then rebuilds the list once
            // more and reselects the same type.
            SingleSymbolMode = singleSymbol;
            SelectedSymbolType = SymbolType.SimpleFillSymbol;

            UpdateSymbolTypes();
        }

        /// <summary>
        /// The preview view model is not created here. Code that uses it has to allow for null.
        /// </summary>
        private void Init(ILayerDataSource layerDataSource, IUniqueValueSymbol uvSymbol)
        {
            // The simple fill and graduated tabs start from the symbol's colour with no border
            // values.
            var color = uvSymbol.GetSymbolColor();

            // fill symbol tab
            SimpleFillSymbolViewModel = new SimpleFillSymbolViewModel(color);

            // unique value tab
            UniqueValueSymbolViewModel = new UniqueValueSymbolViewModel(_dbFacade, layerDataSource, uvSymbol);

            // graduate colors tab
            GraduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, color, null, null, null, null);
            GraduateSymbolTypeViewModel.SetLayerSource(layerDataSource);
            GraduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 0;
            GraduateSymbolTypeViewModel.ShowTypeSelector = false;
            GraduateSymbolTypeViewModel.GeometryType = GeometryType.Polygon;

            PictureFillSymbolViewModel = new PictureFillSymbolViewModel();

            SingleSymbolMode = false;
            SelectedSymbolType = SymbolType.UniqueValueSymbol;

            UpdateSymbolTypes();
        }
        
        private void Init(ILayerDataSource layerDataSource, IClassBreaksSymbol cbSymbol)
        {
            var color = cbSymbol.GetSymbolColor();

            // fill symbol tab
            SimpleFillSymbolViewModel = new SimpleFillSymbolViewModel(color);

            // unique value tab
            UniqueValueSymbolViewModel = new UniqueValueSymbolViewModel(_dbFacade, layerDataSource);

            // graduate type tab
            GraduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(
                _dbFacade, layerDataSource, cbSymbol);

            // The graduated tab is built from the class breaks symbol. Unlike the other overloads,
            // this one leaves SelectedGraduateTypeIndex as that constructor sets it.
            GraduateSymbolTypeViewModel.ShowTypeSelector = false;
            GraduateSymbolTypeViewModel.GeometryType = GeometryType.Polygon;

            PictureFillSymbolViewModel = new PictureFillSymbolViewModel();

            SingleSymbolMode = false;
            SelectedSymbolType = SymbolType.GraduateFillColorSymbol;

            UpdateSymbolTypes();
        }

        /// <summary>
        /// Creates neither the graduated tab nor the preview, so both stay null after this setup.
        /// </summary>
        private void Init(ILayerDataSource layerDataSource, IPictureFillSymbol picFillSymbol, bool singleSymbol = false)
        {
            var color = picFillSymbol.GetSymbolColor();

            // fill symbol tab
            SimpleFillSymbolViewModel = new SimpleFillSymbolViewModel(color);

            // unique value tab
            UniqueValueSymbolViewModel = new UniqueValueSymbolViewModel(_dbFacade, layerDataSource);

            // Picture fill symbol
            PictureFillSymbolViewModel = new PictureFillSymbolViewModel(picFillSymbol);
            
            SingleSymbolMode = singleSymbol;
            SelectedSymbolType = SymbolType.PictureFillSymbol;

            UpdateSymbolTypes();
        }

        /// <summary>
        /// Maps a type to its fixed tab number; any other type falls back to 0, the simple fill
        /// tab.
        /// </summary>
        private static int SymbolTypeToIndex(SymbolType symbolType)
        {
            return symbolType switch
            {
                SymbolType.SimpleFillSymbol => 0,
                SymbolType.GraduateFillColorSymbol => 1,
                SymbolType.UniqueValueSymbol => 2,
                SymbolType.PictureFillSymbol => 3,
                _ => 0
            };
        }

        /// <summary>
        /// The symbol of the chosen tab, as SymbolTypeToIndex numbers them: 0 simple fill, 1
        /// graduated colours, 2 unique values, 3 picture fill. No definition is made here, so
        /// symbolDef is always null.
        /// </summary>
        public ISymbol ReadSymbol(out ISymbolDef symbolDef)
        {
            symbolDef = null;
            // An index outside 0 to 3 throws. SymbolTypeToIndex never produces one, but the index
            // setter is public.
            return SelectedSymbolTypeIndex switch
            {
                0 => SimpleFillSymbolViewModel.GetSymbol(),
                1 => GraduateSymbolTypeViewModel.GetSymbol(),
                2 => UniqueValueSymbolViewModel.GetSymbol(),
                3 => PictureFillSymbolViewModel.GetSymbol(),
                _ => throw new ApplicationException("Unknown SelectedSymbolTypeIndex: " + SelectedSymbolTypeIndex)
            };
        }

        /// <summary>
        /// Only the graduated tab uses the source, and that tab is null when the dialog was opened
        /// with a picture fill symbol.
        /// </summary>
        public void SetLayerSource(ILayerDataSource layerDataSource)
        {
            GraduateSymbolTypeViewModel?.SetLayerSource(layerDataSource);
        }
        
        #endregion  
    }
}
