/*
 * Prints one DrawingVisual on exactly one page. Initialize shrinks the source to fit the printable
 * area, builds the page visual offset by the margins and clipped to the frame, and wraps it in a
 * one-page FixedDocument exposed through Source. GetPage returns the visual built in Initialize,
 * so Initialize must run first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

namespace Zentafen.UIComponents.Components.Printing.Paginators;

/// <summary>
/// This DocumentPaginator is used for printing visuals
/// like DrawingGroup for Cross-section visual
/// </summary>
public class LayoutPaginator : BasePaginator
{
    #region Constructor

    /// <summary>
    /// The source must not be null; Initialize divides by its content width and height.
    /// </summary>
    public LayoutPaginator(DrawingVisual source, string sourceName, 
        Size paperSize, Thickness pageMargins, FontDefinition fontDefinition) : 
        base(sourceName, paperSize, pageMargins, fontDefinition)
    {
        _drawingVisualSource = source;
        // the foreground of the printed page
        _framePen = new Pen(Brushes.Black, 1);
    }
    #endregion


    protected const string DrawingVisualNullMessage = "Drawing Visual Source is null";


    #region Private Attributes

    #endregion
    public override DocumentPage GetPage(int pageNumber)
    {
        // Even though it has a page Number only one page will be needed!
        if (pageNumber != 0)
        {
            // Any page number other than 0 is rejected, matching PageCount of 1.
            throw new ArgumentOutOfRangeException("Only one page for LayoutPaginator");
        }
        // Returns the same result visual on each call; before Initialize it is null.
        return new DocumentPage(_drawingVisualResult, PageSize, FrameRect, FrameRect);
    }

    #region Additional Properties and methods
    private readonly Pen _framePen;
    private DrawingVisual? _drawingVisualSource;
    private DrawingVisual? _drawingVisualResult;

    public override int PageCount => 1;

    #endregion

    public override void Initialize()
    {
        // With a 718 × 1047 printable area and 1436 × 1000 content, xScale is 0.5 and yScale about
        // 1.05, so scale is 0.5. Content smaller than the area gives factors above 1, and Math.Min
        // with 1 keeps it at its original size.
        double xScale = PrintablePageWidth / _drawingVisualSource!.ContentBounds.Width;
        double yScale = PrintablePageHeight / _drawingVisualSource!.ContentBounds.Height;
        double scale = Math.Min(1, Math.Min(xScale, yScale));

        DrawingVisual scaledVisual = new();
        using (DrawingContext dc = scaledVisual.RenderOpen())
        {
            dc.PushTransform(new ScaleTransform(scale, scale));
            dc.DrawDrawing(_drawingVisualSource!.Drawing);
        }

        // Replace Source
        _drawingVisualSource = scaledVisual;

        // The order matters: CreateDocumentPaginatorSource calls GetPage(0) and reads
        // _drawingVisualResult, both of which need CreatePageVisual to have run.
        CreatePageVisual();
        CreateDocumentPaginatorSource();
    }

    private void CreateDocumentPaginatorSource()
    {
        FixedDocument fixedDocument = new();

        DocumentPage page = GetPage(0);
        FixedPage fixedPage = new()
        {
            ContentBox = FrameRect,
            BleedBox = FrameRect,
            Width = page.Size.Width,
            Height = page.Size.Height
        };
        // The viewbox is the page-sized region of the drawing in absolute units, so the drawing
        // fills a page-sized rectangle without shifting its coordinates.
        DrawingBrush drawingBrush = new()
        {
            Drawing = _drawingVisualResult!.Drawing,
            Stretch = Stretch.Uniform,
            ViewboxUnits = BrushMappingMode.Absolute,
            Viewbox = new Rect(page.Size)
        };
        
        Rect rect = new(0, 0, PageSize.Width, PageSize.Height);
        fixedPage.Children.Add(CreateContentRectangle(drawingBrush, null, rect));
        PageContent pageContent = new();
        ((IAddChild)pageContent).AddChild(fixedPage);
        fixedDocument.Pages.Add(pageContent);
        // Must come before the next line, which reaches the new document through Source.
        SetSource(fixedDocument);
        Source.DocumentPaginator.PageSize = new Size(PageSize.Width, PageSize.Height);   // 96 dpi
    }
    private void CreatePageVisual()
    {
        Rect rect = new()
        {
            X = 0,
            Y = 0,
            Size = FrameRect.Size
        };

        _drawingVisualResult = new DrawingVisual();
        using (DrawingContext dc = _drawingVisualResult.RenderOpen())
        {
            // The translation is pushed before the clip, so the clip rectangle at 0,0 with the
            // frame's size covers exactly FrameRect on the page; anything beyond the printable
            // area is cut off.
            dc.PushTransform(new TranslateTransform(PageMargins.Left, PageMargins.Top));
            // Exclude the margins from the page, so the content fits into the frame
            Rect rectWithMargins = new(new System.Windows.Point(rect.X, rect.Y), new Size(rect.Width, rect.Height));
            dc.PushClip(new RectangleGeometry(rectWithMargins));

            // A solid white mask is fully opaque, so the drawing keeps its own opacity.
            dc.PushOpacityMask(Brushes.White);
            dc.DrawDrawing(_drawingVisualSource!.Drawing);
        }
    }
}
