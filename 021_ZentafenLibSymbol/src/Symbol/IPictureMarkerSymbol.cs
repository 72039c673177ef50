/*
 * Marker built from an image file, with a settable angle, X/Y scale, size and offsets, plus a
 * CalculateScales call.
 */
using MapWinGIS;

namespace Zentafen.LibSymbol.Symbol;

public interface IPictureMarkerSymbol : ISymbol
{

    double Angle { get; set; }
    double ScaleX { get; set; }
    double ScaleY { get; set; }
    double Size { get; set; }
    double XOffset { get; set; }
    double YOffset { get; set; }

    Image Image { get; }
    string ImageFileName { get; set; }

    void CalculateScales();
}
