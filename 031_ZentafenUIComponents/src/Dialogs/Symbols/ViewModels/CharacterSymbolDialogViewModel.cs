/*
 * Holds the state of a character symbol dialog: the constructor builds one
 * CharacterSymbolViewModel from colour, size, font and index and exposes it as a property, and
 * CleanUp passes cleanup on to it.
 */
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Media;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public class CharacterSymbolDialogViewModel : BaseDialogViewModel
    {
        private readonly CharacterSymbolViewModel _characterSymbolViewModel;


        public CharacterSymbolDialogViewModel(Color color, double symbolSize, string font, short symbolIndex, double offsetX, double offsetY)
        {
            // In C#'s default unchecked context, a negative index wraps when cast to ushort, so -1
            // becomes 65535.
            _characterSymbolViewModel = new CharacterSymbolViewModel(color, symbolSize, font, (ushort)symbolIndex);
        }


        public void CleanUp()
        {
            _characterSymbolViewModel?.CleanUp();
        }
        
        #region Properties

        public CharacterSymbolViewModel CharacterSymbolViewModel => _characterSymbolViewModel;

        #endregion
    }
}
