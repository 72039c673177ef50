/*
 * Maps a polyline between PolylineElementViewModel and the PolylineElement record in a template's
 * PolylineElements list. The steps match the polygon mapping, but a polyline carries no fill or
 * transparency. It keeps only stroke color and width, the original size, and the shape points,
 * each converted with the paper-pixel factor.
 */
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Linq;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;

public class PolylineElementTemplate : IPolylineElementToViewModel
{
    public void ToTemplate(
        LayoutElements tpl,
        PolylineElementViewModel vm,
        double paperPixelFactor,
        int indexInLayoutElements)
    {
        var list = tpl.PolylineElements;

        // Points are converted one at a time, so a polyline with three vertices yields three
        // paper-unit points in the same order. The original size is copied unconverted.
        var elem = new PolylineElement
        {
            LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
            WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
            HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
            IndexInLayoutElements = indexInLayoutElements,
            Stroke = vm.Stroke.ToString(),
            StrokeWidth = vm.StrokeWidth,
            OriginalHeight = vm.OriginalHeight,
            OriginalWidth = vm.OriginalWidth,
            ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList()
        };

        list.Add(elem);
    }

    public PolylineElementViewModel ToViewModel(
        PolylineElement polylineElement,
        LayoutViewModel layout)
    {
        // The stroke string written by ToTemplate is parsed back with BrushConverter. The points
        // are rebuilt with FromPaperUnits into an ObservableCollection before Initialize gets the
        // outline size.
        var container = new PolylineElementViewModel(layout, layout.LayoutToolbarViewModel)
        {
            IndexInLayoutElements = polylineElement.IndexInLayoutElements,
            Location = { Value = polylineElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
            Stroke = (SolidColorBrush) new BrushConverter().ConvertFrom(polylineElement.Stroke),
            StrokeWidth = polylineElement.StrokeWidth,
            ShapePoints = polylineElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(),
            OriginalHeight = polylineElement.OriginalHeight,
            OriginalWidth = polylineElement.OriginalWidth
        };
        container.Initialize(polylineElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
            polylineElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

        return container;
    }
}
