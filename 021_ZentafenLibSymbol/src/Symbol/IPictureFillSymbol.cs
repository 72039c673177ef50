/*
 * Image-file fill with X/Y scale, an angle and a transparent color; GetImage returns a MapWinGIS
 * Image.
 */
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol
{
	public interface IPictureFillSymbol : IFillSymbol
	{
		string ImageFileName { get; }
		double ScaleX { get; }
		double ScaleY { get; }
		double Angle { get; }

		float BorderWidth { get; }
		SymbolColor BorderColor { get; }
		SymbolColor TransparentColor { get; }

		MapWinGIS.Image GetImage();
	}
}
