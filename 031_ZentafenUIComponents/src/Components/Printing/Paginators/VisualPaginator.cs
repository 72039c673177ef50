using System.Windows;
using System.Windows.Media;

namespace Zentafen.UIComponents.Components.Printing.Paginators;

/// <summary>
/// Paginator for printing one visual: a single page, the visual shrunk to fit inside the margins.
/// </summary>
public class VisualPaginator : LayoutPaginator
{
    public VisualPaginator(DrawingVisual source, string sourceName, Size paperSize, Thickness pageMargins,
        FontDefinition fontDefinition) : base(source, sourceName, paperSize, pageMargins, fontDefinition)
    {
    }
}
