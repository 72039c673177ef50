/*
 * Combines a simple line and a marker with an interval; Width is redeclared as get-only.
 */
namespace Zentafen.LibSymbol.Symbol;

public interface IMarkerLineSymbol : ILineSymbol
{
    new double Width { get; }
    double Interval { get; set; }
    ISimpleLineSymbol SimpleLineSymbol { get; }
    IMarkerSymbol MarkerSymbol { get; }
}
