using System.Windows.Media;

namespace Zentafen.UIComponents.Components.Printing.Paginators;

/// <summary>
/// Font of the printed text and page headers.
/// </summary>
public class FontDefinition
{
    public string FontFamilyName { get; set; }
    public double FontSize { get; set; }
}

/// <summary>
/// Layout of a printed table: one width per column, the row height, the row count, the header
/// names and the header and border brushes.
/// </summary>
public class PrintTableDefinition
{
    public List<double> ColumnWidths { get; set; }
    public double RowHeight { get; set; }
    public int NumRows { get; set; }
    public string[] ColumnNames { get; set; }
    public Brush ColumnHeaderBGBrush { get; set; }
    public Brush BorderBrush { get; set; }
}
