/*
 * Prints only a page range of another paginator. The range becomes 0-based start and end indexes
 * once, with the end clamped to the inner page count, and page numbers are shifted by the start.
 * Example: pages 2 to 10 of a 5-page document give start 1 and end 4, so PageCount is 4 and
 * GetPage(0) returns inner page 1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Zentafen.UIComponents.Components.Printing.Paginators;

/// <summary>
/// Hands out only the pages of a user page range (1-based, inclusive) of another paginator.
/// </summary>
public class PageRangeDocumentPaginator : DocumentPaginator
{
    private readonly DocumentPaginator _paginator;
    private readonly int _startIndex;
    private readonly int _endIndex;

    public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
    {
        _paginator = paginator;
        _startIndex = pageRange.PageFrom - 1;
        _endIndex = Math.Min(pageRange.PageTo - 1, paginator.PageCount - 1);
    }

    public override DocumentPage GetPage(int pageNumber) => _paginator.GetPage(pageNumber + _startIndex);

    public override bool IsPageCountValid => true;

    /// <summary>
    /// A start past the end, e.g. pages 7 to 9 of 5, gives 0 pages instead of a negative count.
    /// </summary>
    public override int PageCount => _startIndex > _endIndex ? 0 : _endIndex - _startIndex + 1;

    public override Size PageSize
    {
        get => _paginator.PageSize;
        set => _paginator.PageSize = value;
    }

    public override IDocumentPaginatorSource Source => _paginator.Source;
}
