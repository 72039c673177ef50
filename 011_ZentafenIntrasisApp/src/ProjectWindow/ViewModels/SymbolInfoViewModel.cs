using System.Windows.Media.Imaging;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// A legend entry (icon, text, symbol, value entry) as the layout's legend shows and saves it.
    /// </summary>
    public class SymbolInfoViewModel : SymbolInfo
    {
        public SymbolInfoViewModel(BitmapSource symbolIcon, string symbolText, ISymbol symbol = null, ValueSymbol valueSymbol = null)
            : base(symbolIcon, symbolText, symbol, valueSymbol)
        {
        }
    }
}
