/*
 * Marker made of a list of marker layers with a symbol scale; Clone returns the multilayer type.
 */
namespace Zentafen.LibSymbol.Symbol;


public interface IMultiLayerMarkerSymbol : IMarkerSymbol
{
    int LayerCount { get; }
    float SymbolScale { get; }
    List<IMarkerSymbol> Layers { get; }
    void AddLayer(IMarkerSymbol markerSymbol);
    new IMultiLayerMarkerSymbol Clone();
}
