/*
 * Line symbol made of a list of line layers; Color and Width are redeclared as read-only.
 */
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol;

public interface IMultiLayerLineSymbol : ILineSymbol
{
    new SymbolColor Color { get; }
    new double Width { get; }
    int LayerCount { get; }
    List<ILineSymbol> Layers { get; }
    void AddLayer(ILineSymbol lineSymbol);
}
