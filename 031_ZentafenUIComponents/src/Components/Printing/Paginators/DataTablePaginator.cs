using System.Data;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using Zentafen.Common;

namespace Zentafen.UIComponents.Components.Printing.Paginators;
/// <summary>
/// One page slice along one axis: first column or row index, how many it holds, and their total
/// width or height.
/// </summary>
public class TablePageSize
{
    public TablePageSize(int startIdx, int count, double size)
    {
        StartIndex = startIdx;
        Count = count;
        Size = size;
    }
    public int StartIndex { get; }
    public int Count { get; }
    public double Size { get; }
}

public class DataTablePaginator : BasePaginator
{
    #region Private Attributes

    private readonly DataTable _table;
    private readonly PrintTableDefinition _printTableDefinition;

    private readonly List<TablePageSize> _adjustedPageWidths = [];
    private readonly List<TablePageSize> _adjustedPageHeights = [];

    // Used to return previously created pages
    private readonly SortedDictionary<int, DocumentPage> _pages = [];
    // Only one drawing visual per page is stored here.
    private readonly List<DrawingVisual> _drawingVisuals = [];
    #endregion

    #region Constructor
    public DataTablePaginator(DataTable dataTable, Size pageSize, Thickness pageMargins,
        PrintTableDefinition printTableDefinition, FontDefinition fontDefinition) :
        base(dataTable.TableName, pageSize, pageMargins, fontDefinition)
    {
        _table = dataTable;
        _printTableDefinition = printTableDefinition;
    }
    #endregion


    #region Paginator Methods
    public override void Initialize()
    {
        // DrawingVisuals for a dataTable are much different
        // to E.G. CrossSectionVisuals. Because a dataTable can have a lot 
        // more Rows and columns, a more complex logic is needed to create
        // the DrawingVisuals. In some instances, the dataTable might not
        // even fit onto the printable pages.
        // Another IMPORTANT point is that the whole DataTable as is, 
        // needs to be printed and not only the viewable section, which
        // means we can not fall back on using an Image as the thumbnail
        // for instance is for Visuals, but instead use a logic to create
        // Visuals from the DataTable.
        // For a user, the print preview for a single visual and that 
        // of a dataTable should look the same, but are hidden under
        // the hood.

        VerticalPageCount = GetVerticalPageCount();
        HorizontalPageCount = GetHorizontalPageCount();

        CreateDrawingVisualsFromTable();
        CreateDocumentPaginatorSource();
    }

    public override DocumentPage GetPage(int pageNumber)
    {
        // GC fix for OutOfMemory exceptions
        GC.Collect();
        // Wait for the finalizers to be done so we don't need to rerun Collect a third time.
        GC.WaitForPendingFinalizers();
        // Pages are cached, so the header and border are composed only once per page number.
        if (_pages.ContainsKey(pageNumber))
            return _pages[pageNumber];
        DrawingVisual drawingVisual = _drawingVisuals[pageNumber];
        DocumentPage page = new(drawingVisual, PageSize, FrameRect, FrameRect);

        // Making the header
        DrawingVisual header = new();
        using(DrawingContext dcHeader = header.RenderOpen())
        {
            Typeface typeFace = new(FontDefinition.FontFamilyName);
            // The page suffix is omitted when everything fits on one page.
            string headerText = PageCount == 1 ? SourceName : 
                string.Format(Translations.Strings._0_page_1_of_2, SourceName, pageNumber + 1, PageCount);
            // Passes the screen's horizontal DPI as the pixelsPerDip argument of FormattedText.
            IntPtr screenDc = Imaging.User32.GetDC(IntPtr.Zero);
            int dpiX = Imaging.Gdi32.GetDeviceCaps(screenDc, 88);
            Imaging.User32.ReleaseDC(IntPtr.Zero, screenDc);
            FormattedText headerForm = new(headerText,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, typeFace, FontDefinition.FontSize, Brushes.Black, dpiX);
            // Centres the header horizontally within the printable frame.
            double originX = FrameRect.Width / 2d + PageMargins.Left - headerForm.Width / 2.0;
            // Places the header half a line below the table content, but never lower than one text
            // line above the page bottom.
            double originY = Math.Min(drawingVisual.ContentBounds.Height + 
                                  PageMargins.Top + headerForm.Height * 0.5, PageSize.Height - headerForm.Height);
            dcHeader.DrawText(headerForm, new Point(originX, originY));
        }

        DrawingVisual drawingVisual1 = new();
        using(DrawingContext dcBorder = drawingVisual1.RenderOpen())
        {
            // Making the border
            dcBorder.DrawRectangle(null, new Pen(_printTableDefinition.BorderBrush, 0.5), 
                new Rect(PageMargins.Left, PageMargins.Top, 
                    drawingVisual.ContentBounds.Width, drawingVisual.ContentBounds.Height));
        }

        // Put all together
        DrawingGroup finalized = new();
        // The page's own drawing is copied into the group before the visual is reopened, because
        // RenderOpen replaces the old content.
        finalized.Children.Add(((DrawingVisual)page.Visual).Drawing);
        finalized.Children.Add(header.Drawing);
        finalized.Children.Add(drawingVisual1.Drawing);
        using (DrawingContext dc = ((DrawingVisual)page.Visual).RenderOpen())
        {
            dc.DrawDrawing(finalized);
            // Makes the table transparent
            dc.PushOpacityMask(Brushes.White);
        }

        this.OnGetPageCompleted(new GetPageCompletedEventArgs(page, pageNumber, null, false, null));
        _pages.Add(pageNumber, page);
        return page;
    }

    /// <summary>
    /// Each vertical slice of rows is combined with each horizontal slice of columns, e.g. 3 row
    /// slices × 2 column slices gives 6 pages.
    /// </summary>
    public override int PageCount => HorizontalPageCount * VerticalPageCount;
    #endregion

    #region Additional Properties and methods
    public int HorizontalPageCount
    {
        get; private set;
    }

    public int VerticalPageCount
    {
        get; private set;
    }
    #endregion

    #region Private Methods
    private void CreateDocumentPaginatorSource()
    {
        FixedDocument fixedDocument = new();
        // GetPage is called here for every page, so all pages are built and cached during
        // Initialize.
        for(int i = 0; i < PageCount; i++)
        {
            // This is where all the pages will be created
            DocumentPage page = GetPage(i);
            FixedPage fixedPage = new()
            {
                ContentBox = FrameRect,
                BleedBox = FrameRect,
                Width = page.Size.Width,
                Height = page.Size.Height
            };
            // Comparable to ImageBrush, but in this case it will
            // make a brush from the Visual itself.
            DrawingBrush drawingBrush = new()
            {
                Drawing = _drawingVisuals[i].Drawing,
                Stretch = Stretch.Uniform,
                ViewboxUnits = BrushMappingMode.Absolute,
                Viewbox = new Rect(page.Size)
            };

            Rect rect = new(0, 0, PageSize.Width, PageSize.Height);
            fixedPage.Children.Add(CreateContentRectangle(drawingBrush, null, rect));
            PageContent pageContent = new();
            ((IAddChild)pageContent).AddChild(fixedPage);
            fixedDocument.Pages.Add(pageContent);
            SetSource(fixedDocument);
            Source.DocumentPaginator.PageSize = new Size(PageSize.Width, PageSize.Height);   // 96 dpi
        }
    }

    /// <summary>
    /// Gets the horizontal page count.
    /// Horizontal page count depends on the numbers of columns. Each page can 
    /// display only a certain amount of columns - depending on the DPI dimensions - and
    /// thus we page the data table additional horizontally to the vertical
    /// paging.
    /// 
    /// • Only one row will be printed per page.
    /// • Each row will be subdivided into multiple pages if it exceeds
    /// the dimensions of the printable area
    /// • The columns will be divided according to the dimensions of
    /// the printable area.
    /// </summary>
    private int GetHorizontalPageCount()
    {
        int count = 0;
        double currWidth = 0;
        double sumWidth = 0;
        int totalWidth = 0;
        int currIdx = 0;
        // Greedily fills pages with columns. When a column does not fit, the current page is
        // closed and i is stepped back so the column is tried again on a fresh page.
        for(int i = 0; i < _printTableDefinition.ColumnWidths.Count; i++)
        {
            sumWidth = currWidth + _printTableDefinition.ColumnWidths[i];
            if(currWidth + _printTableDefinition.ColumnWidths[i] <= PrintablePageWidth)
            {
                // just add the column and move on
                currWidth += _printTableDefinition.ColumnWidths[i];
                totalWidth++;
            }
            else
            {
                // A column wider than an empty page is shrunk to the printable width and forced
                // onto its own page; this changes the shared ColumnWidths list.
                if(totalWidth == 0)
                {
                    _printTableDefinition.ColumnWidths[i] = PrintablePageWidth;
                    currWidth += _printTableDefinition.ColumnWidths[i];
                    totalWidth++;
                    sumWidth = currWidth;
                    continue;
                }
                // Add another page only if this step is reached
                count += 1;
                _adjustedPageWidths.Add(new TablePageSize(currIdx, totalWidth, currWidth));
                currIdx += totalWidth;
                totalWidth = 0;
                currWidth = 0;
                i--;
            }
        }
        // The last, still open slice is always added, so the number of slices equals the returned
        // count.
        _adjustedPageWidths.Add(new TablePageSize(currIdx, totalWidth, sumWidth));
        return count + 1;
    }

    /// <summary>
    /// Gets the vertical page count.
    /// How many Pages are there in vertical direction?
    /// 
    /// A row of a dataTable might exceed the dimensions of the printable area(e.g. Cross-sections, records with 
    /// more rows than being printable in a single page.) Therefore we divide the page into sections in the
    /// desired output format(A4, A3, A2,50x60) and calculate how many vertical pages would be needed.
    /// The plan is to have a similar distribution to the DataViewer. E.g. all Cross-sections should be present,
    /// when paging the dataTable vertically.
    /// </summary>
    private int GetVerticalPageCount()
    {
        int count = 0;
        double currHeight = 0;
        double sumHeight = 0;
        int totalHeight = 0;
        int currIdx = 0;
        double temp = _printTableDefinition.RowHeight;
        // Same greedy fill as for columns, but with a fixed row height; no row is shrunk, so a
        // single row taller than the page would make this loop never finish.
        for (int i = 0; i < _printTableDefinition.NumRows; i++)
        {
            sumHeight = currHeight + _printTableDefinition.RowHeight;
            if (currHeight + temp <= PrintablePageHeight)
            {
                currHeight += _printTableDefinition.RowHeight;
                totalHeight++;
            }
            else
            {
                count += 1;
                _adjustedPageHeights.Add(new TablePageSize(currIdx, totalHeight, currHeight));
                currIdx += totalHeight;
                totalHeight = 0;
                currHeight = 0;
                i--;
            }
        }
        // Closes the final slice of rows; with zero rows it holds no rows, and one page is still
        // reported.
        _adjustedPageHeights.Add(new TablePageSize(currIdx, totalHeight, sumHeight));
        return count + 1;
    }

    /// <summary>
    /// Creates the visuals from table.
    /// Divides a DataTable into multiple DrawingVisual's by following
    /// this plan:
    /// • The whole DataTable consists out of DrawingVisual's.
    /// • Each DrawingVisual might be smaller than a page.
    /// • Each DrawingVisual strictly represents only one row.
    /// </summary>
    private void CreateDrawingVisualsFromTable()
    {
        double totalColumnWidths = _printTableDefinition.ColumnWidths.Sum();
        FontFamily fontFamily = new(FontDefinition.FontFamilyName);
        // For all Vertical Pages and all Horizontal Pages build one Visual
        for (int verticalPage = 0; verticalPage < VerticalPageCount; verticalPage++)
        {
            for (int horizontalPage = 0; horizontalPage < HorizontalPageCount; horizontalPage++)
            {
                StackPanel visual = new()
                {
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Orientation = Orientation.Vertical
                };
               
                // Page visuals are added row-slice-major, so the visual index is verticalPage *
                // HorizontalPageCount + horizontalPage, the same order GetPage uses.
                int startIdxOffsetColumns = _adjustedPageWidths[horizontalPage].StartIndex;
                int startIdxOffsetRows = _adjustedPageHeights[verticalPage].StartIndex;

                int numColumns = _adjustedPageWidths[horizontalPage].Count;
                int numRows = _adjustedPageHeights[verticalPage].Count;

                StackPanel columnHeaders = new()
                {
                    Orientation = Orientation.Horizontal,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                };

                for(int col = startIdxOffsetColumns; 
                    col < startIdxOffsetColumns + numColumns; col++)
                {
                    Border cBlockColumnBorder = new()
                    {
                        BorderBrush = _printTableDefinition.BorderBrush,
                        BorderThickness = new Thickness(
                            col == startIdxOffsetColumns ? 0 : 0.25, // Left
                            0, // Top
                            0, // Right 
                            0), // Bottom
                        Margin = new Thickness(0, 0, 0, 0),
                    };
                    TextBlock columnBlock = CreateCellBlock(null, _table.Columns[col], 
                        _printTableDefinition.ColumnWidths[col], fontFamily);
                    cBlockColumnBorder.Child = columnBlock;
                    columnHeaders.Children.Add(cBlockColumnBorder);
                }

                // The column headers are repeated at the top of every page.
                visual.Children.Add(columnHeaders);

                for (int row = startIdxOffsetRows; 
                     row < startIdxOffsetRows + numRows; row++)
                {
                    // This StackPanel creates a single line of Text Header + Content 
                    StackPanel rowStack = new()
                    {
                        Orientation = Orientation.Horizontal,
                        VerticalAlignment = VerticalAlignment.Top,
                        HorizontalAlignment = HorizontalAlignment.Left,
                    };
                    // Start at startIdxOffsetColumns to get the right Header latter on 
                    // e.g. Nr. -> 1,.... Cross-section -> 2,... where the index is the cross-section
                    for (int column = startIdxOffsetColumns;
                         column < startIdxOffsetColumns + numColumns; column++)
                    {
                        Border cBlockBorder = new()
                        {
                            BorderBrush = _printTableDefinition.BorderBrush,
                            BorderThickness = new Thickness(
                                column == startIdxOffsetColumns ? 0 : 0.25, // Left
                                row == startIdxOffsetRows ? 0 : 0.25, // Top
                                0, // Right 
                                0), // Bottom
                            Margin = new Thickness(0, 0, 0, 0),
                        };
                        double width = _printTableDefinition.ColumnWidths[column];
                        var tblock = CreateCellBlock(_table.Rows[row], 
                            _table.Columns[column], width, fontFamily);
                        cBlockBorder.Child = tblock;
                        rowStack.Children.Add(cBlockBorder);
                    }
                    visual.Children.Add(rowStack);
                }
                // Lays the panel out off-screen so ActualWidth and ActualHeight are known when it
                // is turned into a drawing.
                UpdateSize(visual, totalColumnWidths - 1);
                // And cache the visual
                DrawingVisual currVisual = CreateDrawingVisual(visual);
                _drawingVisuals.Add(currVisual);
            }
        }
    }

    private static void UpdateSize(FrameworkElement element, double availableWidth)
    {
        // I don't want to distort the Viewbox, the content has to be of the
        // desired dimension. This is arbitrary.
        Viewbox viewBox = new()
        {
            Child = element
        };
        // Determines the Size of the control, which will be asynchronously redrawn.
        // Measure should be called if anything changes, the content of the control 
        // or its size
        viewBox.Measure(new Size(availableWidth, 2000));
        // Layout height is capped at 2000 units.
        viewBox.Arrange(new Rect(0, 0, availableWidth, 2000));
        // might be necessary to measure the control again
        // can be expensive
        viewBox.UpdateLayout();
    }

    private TextBlock CreateCellBlock(DataRow? dataRow, 
        DataColumn dataColumn, double columnWidth, FontFamily fontFamily)
    {
        TextBlock textBlock = new()
        {
            FontFamily = fontFamily,
            FontSize = ZentafenOptions.Instance.TableTextSize,
            Width = columnWidth - 0.5, // 2* the Border BorderThickness
            TextWrapping = TextWrapping.NoWrap,
            TextTrimming = TextTrimming.CharacterEllipsis,
            Padding = new Thickness(2,2,2,2)
        };

        // SpecialCase if dataRow == null, then we only set the Text property
        // to the current columns ColumnName and adjust the left background to the
        // header color. 
        if (dataRow == null)
        {
            textBlock.Background = _printTableDefinition.ColumnHeaderBGBrush;
            textBlock.Text = dataColumn.ColumnName;
            return textBlock;
        }

        // Column where dataTable.Columns[column] is null are used to fix remaining space issues
        // add empty text block
        if (dataColumn == null)
        {
            textBlock.Background = _printTableDefinition.BorderBrush;
        }
        else if(dataColumn.DataType == typeof(Color))
        {
            // Colour columns are shown as a filled cell instead of text.
            if (dataRow[dataColumn] is Color color)
                textBlock.Background = new SolidColorBrush(color);
        }
        else
        {
            // This case should be applied to all Rows, where only the value is set
            // E.g. Soil - 1, 51.25
            textBlock.Text = dataRow[dataColumn].ToString();
        }
        return textBlock;
    }

    /// <summary>
    /// Creates the drawing visual.
    /// </summary>
    /// <param name="visual">The visual.</param>
    private DrawingVisual CreateDrawingVisual(FrameworkElement visual)
    {
        // Use this to create a drawing visual from a framework element (like Textblock or PieChart)
        DrawingVisual myDrawingVisual = new();
        using (DrawingContext dc = myDrawingVisual.RenderOpen())
        {
            VisualBrush drawingTileTest = new(visual)
            {
                Stretch = Stretch.None,
            };
            Rect originalImageRect = new()
            {
                X = 0,
                Y = 0,
                Width = visual.ActualWidth,
                Height = visual.ActualHeight
            };
            // Offsets the content by the top and left margins, so the table starts inside the
            // printable frame.
            dc.PushTransform(new TranslateTransform(PageMargins.Left, PageMargins.Top));
            // The white fill lies under the table brush so cells without a background print white.
            dc.DrawRectangle(Brushes.White, null, originalImageRect);
            dc.DrawRectangle(drawingTileTest, null, originalImageRect);
            return myDrawingVisual;
        }
    }
    #endregion

}
