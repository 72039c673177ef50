/*
 * Converts paper size and margins from thousandths of a millimetre to WPF 1/96-inch units in the
 * constructor, then derives the printable width, height and frame rectangle from them. Subclasses
 * build their pages in Initialize and hand the finished document to SetSource, after which Source
 * returns it. CreateContentRectangle gives subclasses a shape positioned by FixedPage coordinates.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Zentafen.UIComponents.Components.Printing.Paginators;

/// <summary>
/// Base Paginator
/// </summary>
public abstract class BasePaginator : DocumentPaginator
{
    /// <summary>
    /// Stays null until a subclass calls SetSource; Source only suppresses the null warning, so
    /// reading it earlier yields null.
    /// </summary>
    private IDocumentPaginatorSource? _document;

    #region Constructor
    /// <summary>
    /// Paper size and margins arrive in 1/1000 mm and are converted to 1/96-inch
    /// units; fractional input is truncated by the int casts.
    /// </summary>
    protected BasePaginator(string sourceName, Size paperSize, Thickness pageMargins, FontDefinition fontDefinition)
    {
        SourceName = sourceName;
        FontDefinition = fontDefinition;
        // For example, an A4 sheet of 210000 × 297000 becomes about 793.7 × 1122.5 units.
        PageSize = new Size(ToInchValue((int)paperSize.Width), ToInchValue((int)paperSize.Height));
        PageMargins = new Thickness(ToInchValue((int)pageMargins.Left), ToInchValue((int)pageMargins.Top),
            ToInchValue((int)pageMargins.Right), ToInchValue((int)pageMargins.Bottom));
        // With 10000 (10 mm) on every side each margin is about 37.8, so an A4 printable width is
        // 793.7 − 75.6 ≈ 718.1.
        double marginWidth = PageMargins.Left + PageMargins.Right;
        double marginHeight = PageMargins.Top + PageMargins.Bottom;
        PrintablePageWidth = PageSize.Width - marginWidth;
        PrintablePageHeight = PageSize.Height - marginHeight;
        // The printable area in page coordinates, offset by the left and top margins; subclasses
        // use it as the content and bleed box.
        FrameRect = new Rect(new Point(PageMargins.Left, PageMargins.Top),
            new Size(PrintablePageWidth, PrintablePageHeight));
    }
    #endregion

    #region Protected Methods

    private static double ToInchValue(int mmValue)
    {
        // Converts 1/1000 mm to 1/96 inch, e.g. 210000 (A4 width, 210 mm) gives
        // 210000/1000/10/2.54*96 ≈ 793.7.
        return mmValue / 1000.0 / 10 / 2.54 * 100 * 0.96;
    }
    #endregion

    #region Object Overrides

    public override sealed Size PageSize { get; set; }
    protected Thickness PageMargins { get; }
    protected double PrintablePageWidth { get; }
    protected double PrintablePageHeight { get; }

    protected Rect FrameRect { get; }

    /// <summary>
    /// Always true, so callers never wait for a background count; PageCount must already be final
    /// once Initialize has run.
    /// </summary>
    public override bool IsPageCountValid => true;

    public override IDocumentPaginatorSource Source => _document!;
    #endregion
    #region DocumentPaginator
    protected string SourceName
    {
        get;
    }

    protected FontDefinition FontDefinition { get; set; }

    public abstract void Initialize();

    /// <summary>
    /// Either brush may be null and is then left unset; a stroke always gets thickness 5. The
    /// position comes from FixedPage attached properties, so it only takes effect as a FixedPage
    /// child.
    /// </summary>
    protected static Rectangle CreateContentRectangle(Brush? fillBrush, Brush? strokeBrush, Rect rect)
    {
        Rectangle rectangle = new()
        {
            Width = rect.Width,
            Height = rect.Height
        };
        if (fillBrush != null) rectangle.Fill = fillBrush;
        if (strokeBrush != null)
        {
            rectangle.Stroke = strokeBrush;
            rectangle.StrokeThickness = 5d;
        }
        FixedPage.SetLeft(rectangle, rect.X);
        FixedPage.SetTop(rectangle, rect.Y);
        FixedPage.SetRight(rectangle, rect.Width);
        FixedPage.SetBottom(rectangle, rect.Height);
        return rectangle;
    }
    
    /// <summary>
    /// Sets the source.
    /// </summary>
    /// <param name="source">The document paginator source.</param>
    protected void SetSource(IDocumentPaginatorSource source)
    {
        _document = source;
    }
    #endregion
}
