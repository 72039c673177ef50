/*
 * Maps a rectangle between RectangleElementViewModel and the RectangleElement record in a
 * template's RectangleElements list. The record holds the shape points, location and outline size,
 * each converted with the paper-pixel factor, together with stroke, fill, stroke width, the
 * transparency flag and the original size. On import these values are placed on a new view model,
 * with brushes parsed by BrushConverter and points converted back with the layout's factor. The
 * size is then passed to Initialize.
 */
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Linq;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;

public class RectangleElementTemplate : IRectangleElementToViewModel
{
    public void ToTemplate(
        LayoutElements tpl,
        RectangleElementViewModel vm,
        double paperPixelFactor,
        int indexInLayoutElements)
    {
        var list = tpl.RectangleElements;

        // ToTemplate receives the factor as an argument while ToViewModel reads
        // layout.PaperPixelFactor, so export and import only line up when both are the same value
        // for the layout.
        var elem = new RectangleElement
        {
            LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
            WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
            HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
            IndexInLayoutElements = indexInLayoutElements,
            Stroke = vm.Stroke.ToString(),
            Fill = vm.Fill.ToString(),
            StrokeWidth = vm.StrokeWidth,
            IsTransparent = vm.IsTransparent,
            OriginalHeight = vm.OriginalHeight,
            OriginalWidth = vm.OriginalWidth,
            ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList()
        };

        list.Add(elem);
    }

    public RectangleElementViewModel ToViewModel(
        RectangleElement rectangleElement,
        LayoutViewModel layout)
    {
        // Both brush strings must parse to solid colors, since each result is cast to
        // SolidColorBrush.
        var container = new RectangleElementViewModel(layout, layout.LayoutToolbarViewModel)
        {
            IndexInLayoutElements = rectangleElement.IndexInLayoutElements,
            Location = { Value = rectangleElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
            Stroke = (SolidColorBrush) new BrushConverter().ConvertFrom(rectangleElement.Stroke),
            Fill = (SolidColorBrush) new BrushConverter().ConvertFrom(rectangleElement.Fill),
            StrokeWidth = rectangleElement.StrokeWidth,
            IsTransparent = rectangleElement.IsTransparent,
            ShapePoints = rectangleElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(),
            OriginalHeight = rectangleElement.OriginalHeight,
            OriginalWidth = rectangleElement.OriginalWidth
        };
        // Initialize is called last, once the points and original size are in place.
        container.Initialize(rectangleElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
            rectangleElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

        return container;
    }
}
