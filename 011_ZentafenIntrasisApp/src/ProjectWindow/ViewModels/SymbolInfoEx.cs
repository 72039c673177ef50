using System.Windows.Media.Imaging;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// A legend entry of the layout: the symbol info with the text currently shown in the legend
    /// and whether it comes from a database (Intrasis) layer.
    /// </summary>
    public class SymbolInfoEx : SymbolInfoViewModel
    {
        public SymbolInfoEx(BitmapSource symbolIcon, string symbolText, ISymbol symbol = null, ValueSymbol valueSymbol = null)
            : base(symbolIcon, symbolText, symbol, valueSymbol)
        {
        }

        public string CurrentSymbolText { get; set; }

        public bool IntrasisLayer { get; set; }

        /// <summary>Whether the user put this entry in the legend himself.</summary>
        public bool ManuallyAddToLegend { get; set; }

        public string UniqueId => Symbol?.UniqueId;
    }
}
