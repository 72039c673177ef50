using System.Windows.Media.Imaging;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// One legend entry: the preview icon, its text, the symbol drawn, and for value-based symbols the
/// value entry it stands for.
/// </summary>
public class SymbolInfo
{
    public SymbolInfo(BitmapSource symbolIcon, string symbolText, ISymbol symbol = null, ValueSymbol valueSymbol = null)
    {
        SymbolIcon = symbolIcon;
        SymbolText = symbolText;
        Symbol = symbol;
        ValueSymbol = valueSymbol;
    }

    public BitmapSource SymbolIcon { get; set; }

    public string SymbolText { get; set; }

    public ISymbol Symbol { get; set; }

    public ValueSymbol ValueSymbol { get; set; }
}
