/*
 * Maps a marker element in both directions between MarkerElementViewModel and the MarkerElement
 * record kept in a template's MarkerElements list. ToTemplate appends a record whose location and
 * outline size are turned into paper units with the given factor. Its stroke and fill brushes are
 * stored as strings. ToViewModel reverses this, using the layout's PaperPixelFactor and parsing
 * the brush strings back with BrushConverter.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;

public class MarkerElementTemplate : IMarkerElementToViewModel
{
    public void ToTemplate(
        LayoutElements tpl,
        MarkerElementViewModel vm,
        double paperPixelFactor,
        int indexInLayoutElements)
    {
        var list = tpl.MarkerElements;

        // The stored width and height come from the outline size, not a control size, and
        // ToViewModel hands them to Initialize as the marker's size.
        var elem = new MarkerElement
        {
            LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
            WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
            HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
            IndexInLayoutElements = indexInLayoutElements,
            MarkerSize = vm.MarkerSize,
            PointSymbolStyle = vm.PointSymbolStyle,
            Stroke = vm.Stroke.ToString(),
            Fill = vm.Fill.ToString(),
            StrokeWidth = vm.StrokeWidth,
            UseOutlineColor = vm.UseOutlineColor,
        };

        list.Add(elem);
    }

    public MarkerElementViewModel ToViewModel(
        MarkerElement markerElement,
        LayoutViewModel layout)
    {
        var container = new MarkerElementViewModel(layout, layout.LayoutToolbarViewModel)
        {
            IndexInLayoutElements = markerElement.IndexInLayoutElements,
            Location = {Value = markerElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)},
        };
        container.Initialize(markerElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
            markerElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));
        // Marker size, symbol style, stroke width and the outline flag are copied as they are,
        // with no unit conversion, unlike the geometry above.
        container.MarkerSize = markerElement.MarkerSize;
        container.PointSymbolStyle = markerElement.PointSymbolStyle;
        // Both brush strings must convert to solid colors, or the cast to SolidColorBrush throws.
        container.Stroke = (SolidColorBrush) new BrushConverter().ConvertFrom(markerElement.Stroke);
        container.Fill = (SolidColorBrush) new BrushConverter().ConvertFrom(markerElement.Fill);
        container.StrokeWidth = markerElement.StrokeWidth;
        container.UseOutlineColor = markerElement.UseOutlineColor;

        return container;
    }
}
