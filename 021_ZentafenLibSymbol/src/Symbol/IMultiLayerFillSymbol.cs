/*
 * Fill symbol built from a list of fill layers, which AddLayer extends.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface IMultiLayerFillSymbol : ISymbol, IFillSymbol
{
    int LayerCount { get; }
    List<IFillSymbol> Layers { get; }
    void AddLayer(IFillSymbol fillSymbol);
}
