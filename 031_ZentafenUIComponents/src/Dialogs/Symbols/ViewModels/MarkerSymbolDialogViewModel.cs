/*
 * Backs a marker symbol dialog with simple, character, gallery, picture and layered marker tabs,
 * each driven by its own view model. Most constructors fill these view models through an Init
 * overload that unpacks a given symbol. The color-and-font constructor builds them directly from
 * loose values. Each path also picks the starting tab through SelectedSymbolTypeIndex. A private
 * graduate view model is built alongside and is reached only through SetLayerSource. ReadSymbol
 * later asks the current tab's view model for the result, while OK and Cancel only set
 * DialogResult.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Translations;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Interfaces;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using MapWinGIS;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class MarkerSymbolDialogViewModel : BaseDialogViewModel, ISymbolDialog
    {
        #region private variables

        /// <summary>
        /// Each constructor that takes a facade assigns it before calling Init, because the Init
        /// overloads read it when they build the graduate view model. The constructor that takes a
        /// Shapefile and no facade leaves it null.
        /// </summary>
        private readonly IDbFacade _dbFacade;
        /// <summary>
        /// Always configured the same way: graduate type index 1, type selector hidden, point
        /// geometry. It is not exposed as a property.
        /// </summary>
        private GraduateSymbolTypeViewModel _graduateSymbolTypeViewModel;
        private int _selectedSymbolTypeIndex;

        #endregion

        #region properties

        /// <summary>
        /// These are names for OnPropertyChanged. Only the SelectedSymbolTypeIndex name is raised
        /// by the code here, from that property's setter.
        /// </summary>
        public static string SimpleMarkerSymbolViewModelProperty => "SimpleMarkerSymbolViewModel";
        public static string CharacterSymbolViewModelProperty => "CharacterSymbolViewModel";
        public static string GalleryMarkerSymbolViewModelProperty => "GalleryMarkerSymbolViewModel";
        public static string SelectedSymbolTypeIndexProperty => "SelectedSymbolTypeIndex";
        public SimpleMarkerSymbolViewModel SimpleMarkerSymbolViewModel { get; private set; }
        public CharacterSymbolViewModel CharacterSymbolViewModel { get; private set; }
        public GalleryMarkerSymbolViewModel GalleryMarkerSymbolViewModel { get; private set; }
        public PictureMarkerSymbolViewModel PictureMarkerSymbolViewModel { get; private set; }
        /// <summary>
        /// Set only by the color-and-font constructor and by the picture Init. On every other path
        /// it stays null.
        /// </summary>
        public MultiLayerSymbolPreviewViewModel MultiLayerSymbolPreviewViewModel { get; private set; }

        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value is
        /// unchanged, so each Init raises it once while the constructor runs.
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

        /// <summary>
        /// Each Init sets it to true. The color-and-font constructor calls no Init, so there it
        /// keeps its default false.
        /// </summary>
        public bool ShowGalleryMarkerSymbol { get; private set; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        #endregion

        #region constructors

        /// <summary>
        /// Sends any symbol through the type-dispatching Init with no shapefile. A null or
        /// unrecognised symbol ends in an ApplicationException there.
        /// </summary>
        public MarkerSymbolDialogViewModel(IDbFacade dbFacade, ISymbol symbol)
        {
            _dbFacade = dbFacade;
            Init(null, symbol);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }
        public MarkerSymbolDialogViewModel(IDbFacade dbFacade, IShapefile shp, ISymbol symbol)
        {
            _dbFacade = dbFacade;
            Init(shp, symbol);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }


        /// <summary>
        /// The cast sends the marker through the dispatching Init, whose first branch takes any
        /// ISimpleMarkerSymbol to the simple overload. A null layer gives a null shapefile.
        /// </summary>
        public MarkerSymbolDialogViewModel(IDbFacade dbFacade, IFeatureLayer featureLayer, ISimpleMarkerSymbol markSymbol)
        {
            _dbFacade = dbFacade;
            Init(featureLayer?.Shapefile, (ISymbol)markSymbol);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// unicodeValue is only a fallback: Init prefers the symbol's own UnicodeValue when it has
        /// one.
        /// </summary>
        public MarkerSymbolDialogViewModel(IDbFacade dbFacade, IFeatureLayer featureLayer, ICharacterMarkerSymbol charMarkerSymbol, int unicodeValue)
        {
            _dbFacade = dbFacade;
            Init(featureLayer?.Shapefile, charMarkerSymbol, unicodeValue);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// Builds the view models from loose values rather than from a symbol. Apart from the
        /// picture path, this is the only constructor that creates the layered preview.
        /// </summary>
        public MarkerSymbolDialogViewModel(
            IDbFacade dbFacade,
            Color color,
            double symbolSize,
            string font,
            short symbolIndex,
            double offsetX,
            double offsetY 
        )
        {
            _dbFacade = dbFacade;
            // The same short feeds both tabs. It is cast to PointSymbolStyle for the simple tab
            // and to ushort as a character code, so a negative value such as -1 wraps to 65535 in
            // the character tab.
            SimpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(color, symbolSize, (PointSymbolStyle) symbolIndex, offsetX, offsetY, null);
            CharacterSymbolViewModel = new CharacterSymbolViewModel(color, symbolSize, font, (ushort)symbolIndex);

            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(dbFacade, color, null, null, null, null);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 1;
            _graduateSymbolTypeViewModel.ShowTypeSelector = false;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.Point;
            GalleryMarkerSymbolViewModel = new GalleryMarkerSymbolViewModel();
            PictureMarkerSymbolViewModel = new PictureMarkerSymbolViewModel();

            MultiLayerSymbolPreviewViewModel = new MultiLayerSymbolPreviewViewModel(dbFacade, Strings.MarkerSymbol);

            // A non-blank font opens the character tab (1). A null, empty or whitespace font such
            // as " " opens the simple tab (0).
            SelectedSymbolTypeIndex = !String.IsNullOrWhiteSpace(font) ? 1 : 0;

            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// This constructor takes no facade, so _dbFacade is null here, and that null is what the
        /// character Init passes to GraduateSymbolTypeViewModel.
        /// </summary>
        public MarkerSymbolDialogViewModel(Shapefile shp, ICharacterMarkerSymbol charMarkerSymbol, int unicodeValue)
        {
            Init(shp, charMarkerSymbol, unicodeValue);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public MarkerSymbolDialogViewModel(IDbFacade dbFacade, IPictureMarkerSymbol pictureMarkerSymbol, string pictureFile,
            double symbolSize)
        {
            _dbFacade = dbFacade;
            Init(pictureMarkerSymbol, pictureFile, symbolSize);
            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        #endregion

        #region inits

        /// <summary>
        /// Picks an overload by the runtime type of symbol, testing in this order. A symbol that
        /// matches several interfaces goes to the first matching branch.
        /// </summary>
        private void Init(IShapefile shp, ISymbol symbol)
        {
            ShowGalleryMarkerSymbol = true;

            if (symbol is ISimpleMarkerSymbol simpleMarkSymbol)
            {
                Init(shp, simpleMarkSymbol);
                return;
            }
            if (symbol is ICharacterMarkerSymbol charMarkerSymbol)
            {
                // CharacterIndex, or 0 when it is null, becomes the fallback code used if the
                // symbol has no UnicodeValue.
                Init(shp, charMarkerSymbol, charMarkerSymbol.CharacterIndex ?? 0);
                return;
            }

            // Fill and line symbols are not markers, so only their color carries over to a size 4
            // circle, and the dialog opens on the simple tab.
            if (symbol is IFillSymbol fillSymbol)
            {
                var simpleMarkerSymbol = new SimpleMarkerSymbol()
                {
                    Color = fillSymbol.Color,
                    Size = 4,
                    Style = PointSymbolStyle.Circle
                };
                Init(shp, simpleMarkerSymbol);
                return;
            }
            if (symbol is ILineSymbol lineSymbol)
            {
                var simpleMarkerSymbol = new SimpleMarkerSymbol()
                {
                    Color = lineSymbol.Color,
                    Size = 4,
                    Style = PointSymbolStyle.Circle
                };
                Init(shp, simpleMarkerSymbol);
                return;
            }

            // Unique value symbols pass nothing of their own: the tabs get black defaults and the
            // gallery tab (2) opens.
            if (symbol is IUniqueValueSymbol uniqueValueSymbol)
            {
                Init(shp, uniqueValueSymbol);
                return;
            }

            if (symbol is IPictureMarkerSymbol pictureMarkerSymbol)
            {
                // With no file and no size, the picture Init leaves the symbol's image and size as
                // they are.
                Init(pictureMarkerSymbol, null, null);
                return;
            }

            // Only the first class's symbol is used, and it is fed back into this method, so its
            // type decides the branch again.
            if (symbol is IClassBreaksSymbol classBreaksSymbol)
            {
                Init(shp, classBreaksSymbol.GetSymbol(0));
                return;
            }

            // Reached for any other type and for a null symbol, since every is-test fails on null.
            throw new ApplicationException("Unknown symbol type");
        }

        /// <summary>
        /// Opens on the simple tab (0) with the marker as given. The character tab gets the
        /// marker's color at size 8 with a fixed default font.
        /// </summary>
        private void Init(IShapefile shp, ISimpleMarkerSymbol markSymbol)
        {
            ShowGalleryMarkerSymbol = true;

            SimpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(markSymbol);
            CharacterSymbolViewModel = new CharacterSymbolViewModel(markSymbol.Color.Color, 8, "ESRI Default Marker");
            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, markSymbol.Color.Color, null, null, null, null);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 1;
            _graduateSymbolTypeViewModel.ShowTypeSelector = false;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.Point;

            GalleryMarkerSymbolViewModel = new GalleryMarkerSymbolViewModel();
            PictureMarkerSymbolViewModel = new PictureMarkerSymbolViewModel();
            SelectedSymbolTypeIndex = 0;
        }

        /// <summary>
        /// Opens on the character tab (1). The simple tab reuses the character's color, size and
        /// offsets, drawn as a circle.
        /// </summary>
        private void Init(IShapefile shp, ICharacterMarkerSymbol charMarkerSymbol, int unicodeValue)
        {
            ShowGalleryMarkerSymbol = true;

            SimpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(charMarkerSymbol.Color.Color,
                charMarkerSymbol.Size,
                PointSymbolStyle.Circle,
                charMarkerSymbol.XOffset,
                charMarkerSymbol.YOffset
                );
            // The symbol's own UnicodeValue wins, and unicodeValue is used only when that is null.
            CharacterSymbolViewModel = new CharacterSymbolViewModel(charMarkerSymbol.Color.Color,
                    charMarkerSymbol.Size,
                    charMarkerSymbol.Font,
                    charMarkerSymbol.UnicodeValue ?? unicodeValue
                );

            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, charMarkerSymbol.Color.Color, null, null, null, null);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 1;
            _graduateSymbolTypeViewModel.ShowTypeSelector = false;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.Point;

            GalleryMarkerSymbolViewModel = new GalleryMarkerSymbolViewModel();
            PictureMarkerSymbolViewModel = new PictureMarkerSymbolViewModel();
            SelectedSymbolTypeIndex = 1;
        }

        /// <summary>
        /// The simple, character, graduate, gallery and picture view models are set here. The
        /// preview stays null unless set earlier.
        /// </summary>
        private void Init(IShapefile shp, IUniqueValueSymbol uniqueValueSymbol)
        {
            ShowGalleryMarkerSymbol = true;

            SimpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(Colors.Black, 4, PointSymbolStyle.Circle, 0, 0);
            CharacterSymbolViewModel = new CharacterSymbolViewModel(Colors.Black, 8, "ESRI Default Marker");
            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, Colors.Black, null, null, null, null);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 1;
            _graduateSymbolTypeViewModel.ShowTypeSelector = false;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.Point;
            GalleryMarkerSymbolViewModel = new GalleryMarkerSymbolViewModel();
            PictureMarkerSymbolViewModel = new PictureMarkerSymbolViewModel();
            SelectedSymbolTypeIndex = 2;
        }

        /// <summary>
        /// Opens on the picture tab (3). This is the only Init that fills the layered preview.
        /// </summary>
        private void Init(IPictureMarkerSymbol pictureMarkerSymbol, string pictureFile, double? symbolSize)
        {
            ShowGalleryMarkerSymbol = true;

            // Two colors are drawn: the simple tab gets the second, and the character and graduate
            // models share the first.
            var rndColor = ColorHelper.GetPseudoRandomColor();
            var pseudoRandomColor = ColorHelper.GetPseudoRandomColor();

            SimpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(pseudoRandomColor,
                    pictureMarkerSymbol.Size,
                    PointSymbolStyle.Circle,
                    pictureMarkerSymbol.XOffset,
                    pictureMarkerSymbol.YOffset
                );

            CharacterSymbolViewModel = new CharacterSymbolViewModel(rndColor,
                8,
                "ESRI Default Marker",
                0
            );

            _graduateSymbolTypeViewModel = new GraduateSymbolTypeViewModel(_dbFacade, rndColor, null, null, null, null);
            _graduateSymbolTypeViewModel.SelectedGraduateTypeIndex = 1;
            _graduateSymbolTypeViewModel.ShowTypeSelector = false;
            _graduateSymbolTypeViewModel.GeometryType = GeometryType.Point;

            GalleryMarkerSymbolViewModel = new GalleryMarkerSymbolViewModel();
            // This view model is built from the symbol before the file and size below are written
            // into that same symbol. The preview, set after them, receives the symbol with both
            // applied.
            PictureMarkerSymbolViewModel = new PictureMarkerSymbolViewModel(pictureMarkerSymbol);

            MultiLayerSymbolPreviewViewModel = new MultiLayerSymbolPreviewViewModel(_dbFacade, Strings.MarkerSymbol);
            // The file is applied only when the path is non-blank and exists on disk. Otherwise
            // the symbol keeps its current image.
            if (!String.IsNullOrWhiteSpace(pictureFile) && File.Exists(pictureFile))
            {
                pictureMarkerSymbol.ImageFileName = pictureFile;
            }

            // This is a lifted comparison, so null and any value up to 1 are ignored. For example,
            // 0.5 keeps the old size while 12 replaces it.
            if (symbolSize > 1)
            {
                pictureMarkerSymbol.Size = symbolSize.Value;
            }

            MultiLayerSymbolPreviewViewModel.SetSymbol(pictureMarkerSymbol);

            SelectedSymbolTypeIndex = 3;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Only records the outcome. No symbol is built here; ReadSymbol does that on request.
        /// </summary>
        private void OkAction(object param)
        {
            DialogResult = true;
        }

        private void CancelAction(object param)
        {
            DialogResult = false;
        }

        #endregion


        /// <summary>
        /// Needs _graduateSymbolTypeViewModel, which every init path creates.
        /// </summary>
        public void SetLayerSource(Zentafen.LibSymbol.Data.ILayerDataSource layerDataSource)
        {
            _graduateSymbolTypeViewModel.SetLayerSource(layerDataSource);
        }

        /// <summary>
        /// The symbol of the chosen tab: 0 simple, 1 character, 2 gallery, 3 picture, 4 layered.
        /// No definition is made here, so symbolDef is always null.
        /// </summary>
        public ISymbol ReadSymbol(out ISymbolDef symbolDef)
        {
            symbolDef = null;
            // Any other index throws and names the index, so 5 gives "Unknown
            // SelectedSymbolTypeIndex: 5". The gallery tab's own definition is discarded.
            return SelectedSymbolTypeIndex switch
            {
                0 => SimpleMarkerSymbolViewModel.GetSymbol(),
                1 => CharacterSymbolViewModel.GetSymbol(),
                2 => GalleryMarkerSymbolViewModel.GetSymbol(out ISymbolDef _, true),
                3 => PictureMarkerSymbolViewModel.GetSymbol(),
                4 => MultiLayerSymbolPreviewViewModel.GetSymbol(true),
                _ => throw new ApplicationException("Unknown SelectedSymbolTypeIndex: " + SelectedSymbolTypeIndex)
            };
        }

        /// <summary>
        /// Only the character view model is cleaned up. The null-conditional call makes this a
        /// no-op when none was built.
        /// </summary>
        public void CleanUp()
        {
            CharacterSymbolViewModel?.CleanUp();
        }

    }
}
