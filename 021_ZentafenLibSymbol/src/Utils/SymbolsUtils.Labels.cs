using System;
using MapWinGIS;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.LibSymbol.Utils;

/// <summary>Texts drawn as labels: a text symbol as a label with a category of its own, and back.</summary>
public static partial class SymbolsUtils
{
    /// <summary>Adds the symbol's text at its place and angle as a label whose new category holds its font and colour; returns the label.</summary>
    public static Label SetSymbol(this Labels labels, ITextSymbol symbol)
    {
        var category = labels.AddCategory(labels.NumCategories.ToString());
        category.FontName = symbol.Font;
        category.FontSize = (int)Math.Round(symbol.Size);
        category.FontBold = symbol.Bold;
        category.FontItalic = symbol.Italic;
        category.FontUnderline = symbol.Underlined;
        category.FontColor = symbol.Color?.GisColor ?? 0;
        labels.AddLabel(symbol.Text, symbol.X, symbol.Y, symbol.Angle, labels.NumCategories - 1);
        return labels.get_Label(labels.Count - 1, 0);
    }

    /// <summary>The text symbol of a label with its category's font.</summary>
    public static ITextSymbol GetTextSymbol(this Label label, Labels labels) => new TextSymbol(label, labels.get_Category(label.Category));
}
