using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.Symbols.ViewModels;

namespace Zentafen.UIComponents.Components.Symbols
{
    /// <summary>
    /// The gallery tab of the symbol dialogs: the chosen gallery item's symbol, else the symbol
    /// the dialog opened with (the gallery slot it came from in GalleryIndex).
    /// </summary>
    public abstract class GallerySymbolViewModel : BaseViewModel
    {
        private readonly ISymbol _symbol;

        public static string StyleItemSelectedProperty => "StyleItemSelected";

        protected GallerySymbolViewModel() { }

        protected GallerySymbolViewModel(ISymbol symbol, int? galleryIndex)
        {
            _symbol = symbol;
            GalleryIndex = galleryIndex;
        }

        public int? GalleryIndex { get; }

        public IStyleGalleryItem StyleItemSelected { get; private set; }

        internal void SymbolStyleItemSelected(IStyleGalleryItem item)
        {
            StyleItemSelected = item;
            OnPropertyChanged(StyleItemSelectedProperty);
        }

        /// <summary>symbolDef is the item's definition when the gallery holds definitions.</summary>
        public ISymbol GetSymbol(out ISymbolDef symbolDef, bool edited)
        {
            symbolDef = StyleItemSelected?.Item as ISymbolDef;
            var symbol = StyleItemSelected?.Item as ISymbol ?? _symbol;
            if (symbol != null && edited)
                symbol.Edited = true;
            return symbol;
        }
    }

    public class GalleryFillSymbolViewModel : GallerySymbolViewModel { }

    public class GalleryMarkerSymbolViewModel : GallerySymbolViewModel { }

    public class GalleryLineSymbolViewModel : GallerySymbolViewModel
    {
        public GalleryLineSymbolViewModel() { }

        public GalleryLineSymbolViewModel(IMultiLayerLineSymbol symbol, int? galleryIndex) : base(symbol, galleryIndex) { }
    }
}
