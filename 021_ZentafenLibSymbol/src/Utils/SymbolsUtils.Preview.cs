using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using DrawGeometry = Zentafen.Imaging.ImgUtils.DrawSymbolGeometry;

namespace Zentafen.LibSymbol.Utils;

public static partial class SymbolsUtils
{
    /// <summary>
    /// A preview of at least 16 by 16 pixels, transparent around the symbol.
    /// </summary>
    public static BitmapSource RenderSymbolPreview(ISymbol symbol, SymbolContext symbolContext, int pixelWidth, int pixelHeight)
    {
        return symbol.SymbolToBitmapImage(new System.Drawing.Size(Math.Max(16, pixelWidth), Math.Max(16, pixelHeight)), DrawGeometry.Both, null);
    }

    /// <summary>
    /// Draws the symbol on a picture of the given size over the database colour backColor
    /// (transparent without one): a line straight or as a zigzag, a fill as a box or a polygon,
    /// any other symbol as its legend icon in the middle. Background draws the background only.
    /// </summary>
    public static BitmapImage SymbolToBitmapImage(this ISymbol symbol, System.Drawing.Size size, ImgUtils.DrawSymbolGeometry symbolGeometry, int? backColor)
    {
        double w = size.Width, h = size.Height;
        Point P(double x, double y) => new Point(w * x, h * y);
        var visual = new DrawingVisual();
        using (var dc = visual.RenderOpen())
        {
            if (backColor.HasValue)
                dc.DrawRectangle(new SolidColorBrush(ImgUtils.DbColorToColor(backColor.Value)), null, new Rect(0, 0, w, h));
            if (symbolGeometry != DrawGeometry.Background)
            {
                switch (symbol)
                {
                    case ILineSymbol line when line.Color != null:
                        var pen = new Pen(new SolidColorBrush(line.Color.Color), Math.Max(1, line.Width));
                        var points = symbolGeometry == DrawGeometry.DrawZigZagLine
                            ? new[] { P(0.1, 0.7), P(0.35, 0.3), P(0.65, 0.7), P(0.9, 0.3) }
                            : new[] { P(0.1, 0.5), P(0.9, 0.5) };
                        for (var i = 1; i < points.Length; i++)
                            dc.DrawLine(pen, points[i - 1], points[i]);
                        break;
                    case IFillSymbol fill:
                        var brush = fill.Color == null ? null : new SolidColorBrush(fill.Color.Color);
                        var border = fill.BorderColor == null || fill.BorderWidth <= 0 ? null : new Pen(new SolidColorBrush(fill.BorderColor.Color), fill.BorderWidth);
                        if (symbolGeometry == DrawGeometry.Polygon)
                        {
                            var figure = new PathFigure(P(0.1, 0.3), new[] { P(0.5, 0.1), P(0.9, 0.3), P(0.8, 0.9), P(0.2, 0.9) }.Select(p => (PathSegment)new LineSegment(p, true)), true);
                            dc.DrawGeometry(brush, border, new PathGeometry(new[] { figure }));
                        }
                        else
                            dc.DrawRectangle(brush, border, new Rect(P(0.1, 0.1), P(0.9, 0.9)));
                        break;
                    default:
                        var icon = symbol?.MakeSymbolInfos().FirstOrDefault(info => info?.SymbolIcon != null)?.SymbolIcon;
                        if (icon != null)
                            dc.DrawImage(icon, new Rect((w - icon.Width) / 2, (h - icon.Height) / 2, icon.Width, icon.Height));
                        break;
                }
            }
        }
        var bitmap = new RenderTargetBitmap(size.Width, size.Height, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        return ImgUtils.ToBitmapImage(bitmap);
    }

    /// <summary>
    /// The glyph of a font-character marker over the background colour (transparent without one);
    /// null when the glyph cannot be drawn.
    /// </summary>
    public static RenderTargetBitmap RenderCharacterMarkerSymbol(ICharacterMarkerSymbol symbol, Color? backColor)
    {
        var icon = symbol.MakeSymbolInfos().FirstOrDefault()?.SymbolIcon;
        if (icon == null)
            return null;
        var visual = new DrawingVisual();
        using (var dc = visual.RenderOpen())
        {
            var rect = new Rect(0, 0, icon.Width, icon.Height);
            if (backColor.HasValue)
                dc.DrawRectangle(new SolidColorBrush(backColor.Value), null, rect);
            dc.DrawImage(icon, rect);
        }
        var bitmap = new RenderTargetBitmap(icon.PixelWidth, icon.PixelHeight, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        return bitmap;
    }
}
