/*
 * Text placed at X/Y with size, angle, color, font, bold, italic and underline flags, and a
 * CategoryIndex; Clone returns the text symbol type.
 */
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol;

public interface ITextSymbol : ISymbol
{
    double X { get; set; }
    double Y { get; set; }
    float Size { get; set; }
    double Angle { get; set; }
    SymbolColor Color { get; set; }
    string Text { get; set; }
    string Font { get; set; }
    bool Bold { get; set; }
    bool Italic { get; set; }
    bool Underlined { get; set; }
    int CategoryIndex { get; set; }

    ITextSymbol Clone();
}
