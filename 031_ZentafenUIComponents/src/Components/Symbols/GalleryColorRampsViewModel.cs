/*
 * Holds the style gallery item picked in a color ramp gallery and exposes it as a scheme name and
 * as a color ramp. SymbolStyleItemSelected is the only way to set the item, and it raises
 * notifications for both StyleItemSelected and SelectedColorRamp so bindings re-read the getters.
 */
using Zentafen.Common.Interfaces;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.Symbols.ViewModels;

namespace Zentafen.UIComponents.Components.Symbols
{
    public class GalleryColorRampsViewModel : BaseViewModel
    {
        private readonly string _colorScheme;

        #region OnPropertyChanged

        public static string StyleItemSelectedProperty => "StyleItemSelected";
        public static string SelectedColorRampProperty => "SelectedColorRamp";

        #endregion

        #region Constructors
        public GalleryColorRampsViewModel()
        {

        }

        public GalleryColorRampsViewModel(string colorScheme)
        {
            _colorScheme = colorScheme;
        }

        #endregion

        public IStyleGalleryItem StyleItemSelected { get; private set; }

        public string GetColorScheme()
        {
            return StyleItemSelected?.Name;
        }
        public IColorRamp GetColorRamp()
        {
            // The `as` cast gives null when nothing is selected or when the selected item is not
            // an IColorRamp.
            return StyleItemSelected?.Item as IColorRamp;
        }

        internal void SymbolStyleItemSelected(IStyleGalleryItem item)
        {
            StyleItemSelected = item;
            OnPropertyChanged(StyleItemSelectedProperty);
            OnPropertyChanged(SelectedColorRampProperty);
        }
    }
}
