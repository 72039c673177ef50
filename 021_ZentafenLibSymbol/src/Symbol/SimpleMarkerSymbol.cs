/*
 * Describes a point marker that is a simple filled shape with an optional border, whose settings
 * are saved through the DataContract members. GetSymbolInfo draws it into a small WPF bitmap, and
 * that bitmap is the single legend entry MakeSymbolInfos returns. All three Clone entries build
 * the copy through CloneMarker. Equals compares the drawn settings with small tolerances, so
 * values that differ only by float rounding still count as the same symbol.
 */
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// A point marker drawn as a simple shape (circle, square, cross, ...) of Size pixels, with an
/// optional border.
/// </summary>
[DataContract(Name = nameof(SimpleMarkerSymbol), Namespace = "http://www.heritage.example/Intrasis")]
public class SimpleMarkerSymbol : Symbol, ISimpleMarkerSymbol, IMarkerSymbol
{
    /// <summary>
    /// The default is an 8-pixel black circle point marker with no border, because BorderWidth and
    /// BorderColor stay null.
    /// </summary>
    public SimpleMarkerSymbol()
    {
        Size = 8f;
        Color = new SymbolColor(System.Drawing.Color.Black);
        Style = PointSymbolStyle.Circle;
        GeoObjectType = GeoObjectType.Point;
    }

    public SimpleMarkerSymbol(float size, SymbolColor color, PointSymbolStyle style, GeoObjectType geoObjectType = GeoObjectType.Point)
    {
        Size = size;
        Color = color;
        Style = style;
        GeoObjectType = geoObjectType;
    }

    /// <summary>
    /// The WPF colour is wrapped in a SymbolColor, so both overloads keep the same state.
    /// </summary>
    public SimpleMarkerSymbol(float size, System.Windows.Media.Color color, PointSymbolStyle style, GeoObjectType geoObjectType = GeoObjectType.Point)
        : this(size, new SymbolColor(color), style, geoObjectType)
    {
    }

    public override LibSymbolType SymbolType => LibSymbolType.SimpleMarkerSymbol;

    [DataMember]
    public override GeoObjectType GeoObjectType { get; set; }

    [DataMember]
    public PointSymbolStyle Style { get; set; }

    [DataMember]
    public float Size { get; set; }

    [DataMember]
    public SymbolColor Color { get; set; }

    [DataMember]
    public float Angle { get; set; }

    [DataMember]
    public double XOffset { get; set; }

    [DataMember]
    public double YOffset { get; set; }

    [DataMember]
    public double? BorderWidth { get; set; }

    [DataMember]
    public SymbolColor BorderColor { get; set; }

    [DataMember]
    public string RotationExpression { get; set; }

    public override List<SymbolInfo> MakeSymbolInfos()
    {
        return new List<SymbolInfo> { GetSymbolInfo() };
    }

    public override ISymbol Clone() => CloneMarker();

    IMarkerSymbol IMarkerSymbol.Clone() => CloneMarker();

    ISimpleMarkerSymbol ISimpleMarkerSymbol.Clone() => CloneMarker();

    private SimpleMarkerSymbol CloneMarker()
    {
        // The colours are cloned so that editing the copy's colours leaves the original untouched;
        // a null colour stays null.
        return new SimpleMarkerSymbol(Size, Color?.Clone(), Style, GeoObjectType)
        {
            Angle = Angle,
            XOffset = XOffset,
            YOffset = YOffset,
            BorderWidth = BorderWidth,
            BorderColor = BorderColor?.Clone(),
            RotationExpression = RotationExpression
        };
    }

    public override bool Equals(ISymbol symbol)
    {
        if (!(symbol is SimpleMarkerSymbol other)) return false;
        if (Style != other.Style) return false;
        // A missing border width counts as 0, so a null width and a width of 0 compare equal. The
        // angle has a looser tolerance (0.01) than the sizes and offsets (0.001).
        if (Math.Abs(Size - other.Size) > 0.001) return false;
        if (Math.Abs(Angle - other.Angle) > 0.01) return false;
        if (Math.Abs(XOffset - other.XOffset) > 0.001) return false;
        if (Math.Abs(YOffset - other.YOffset) > 0.001) return false;
        if (Math.Abs((BorderWidth ?? 0) - (other.BorderWidth ?? 0)) > 0.001) return false;
        if (!SymbolColorExtensions.AreEquals(Color, other.Color)) return false;
        if (!SymbolColorExtensions.AreEquals(BorderColor, other.BorderColor)) return false;
        return true;
    }

    /// <summary>
    /// Draws the marker centred in a bitmap of its size plus a 2-pixel margin on each side.
    /// </summary>
    public SymbolInfo GetSymbolInfo()
    {
        // The cast truncates the size. Size 8 gives side 12, and Size 8.6 also gives 12 while the
        // drawn rect stays 8.6 wide.
        var side = (int)Size + 4;
        var bitmap = new RenderTargetBitmap(side, side, 96, 96, PixelFormats.Pbgra32);
        var dv = new AliasedVisual();
        using (var dc = dv.RenderOpen())
        {
            var brush = Color == null ? null : new SolidColorBrush(Color.Color);
            // A null BorderWidth fails the lifted "> 0" test, so the marker gets a pen only when
            // it has a border colour and a positive width.
            var pen = BorderColor == null || !(BorderWidth > 0) ? null : new Pen(new SolidColorBrush(BorderColor.Color), BorderWidth.Value);
            var rect = new Rect(2, 2, Size, Size);
            // The centre is half the bitmap side, e.g. (6, 6) for side 12, which is also the
            // middle of the rect running from 2 to 10.
            var c = new Point(side / 2d, side / 2d);
            System.Windows.Media.Geometry geometry = Style switch
            {
                PointSymbolStyle.Square => new RectangleGeometry(rect),
                PointSymbolStyle.Diamond => Polygon(c.X, rect.Top, rect.Right, c.Y, c.X, rect.Bottom, rect.Left, c.Y),
                PointSymbolStyle.Triangle => Polygon(c.X, rect.Top, rect.Right, rect.Bottom, rect.Left, rect.Bottom),
                PointSymbolStyle.Cross or PointSymbolStyle.Plus => Polygon(c.X, rect.Top, c.X, rect.Bottom, c.X, c.Y, rect.Left, c.Y, rect.Right, c.Y, c.X, c.Y),
                PointSymbolStyle.X => Polygon(rect.Left, rect.Top, rect.Right, rect.Bottom, c.X, c.Y, rect.Right, rect.Top, rect.Left, rect.Bottom, c.X, c.Y),
                _ => new EllipseGeometry(rect)
            };
            // Cross, plus and X have no area, so they are stroked in the fill colour.
            if (Style is PointSymbolStyle.Cross or PointSymbolStyle.Plus or PointSymbolStyle.X)
                pen ??= new Pen(brush, Math.Max(1, Size / 6));
            // Without a Color the brush is null, so the shape is not filled.
            dc.DrawGeometry(brush, pen, geometry);
        }
        // The drawing context has already been disposed at this point, which commits its content
        // to the visual before it is rendered.
        bitmap.Render(dv);
        return new SymbolInfo(bitmap, "", this);
    }

    /// <summary>
    /// The arguments are x,y pairs. The first pair is the start point, each later pair adds a line
    /// segment, and IsClosed joins the last point back to the start; a triangle's six numbers give
    /// three sides.
    /// </summary>
    private static System.Windows.Media.Geometry Polygon(params double[] xy)
    {
        var figure = new PathFigure { StartPoint = new Point(xy[0], xy[1]), IsClosed = true };
        for (var i = 2; i < xy.Length; i += 2)
            figure.Segments.Add(new LineSegment(new Point(xy[i], xy[i + 1]), true));
        return new PathGeometry(new[] { figure });
    }
}
