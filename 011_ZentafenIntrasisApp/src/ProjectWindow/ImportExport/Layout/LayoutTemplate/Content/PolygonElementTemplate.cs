/*
 * Maps a polygon between PolygonElementViewModel and the PolygonElement record in a template's
 * PolygonElements list. Besides location, outline size and index, each shape point is converted on
 * its own with the same paper-pixel factor, so the vertices travel with the element. Stroke and
 * fill are saved as strings and come back through BrushConverter. On import every property except
 * the size is set in the object initializer, and the size is then passed to Initialize.
 */
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Linq;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;

public class PolygonElementTemplate : IPolygonElementToViewModel
{
    public void ToTemplate(
        LayoutElements tpl,
        PolygonElementViewModel vm,
        double paperPixelFactor,
        int indexInLayoutElements)
    {
        var list = tpl.PolygonElements;

        // OriginalWidth and OriginalHeight are copied without conversion, while the shape points
        // and outline size go through ToPaperUnits. A null ShapePoints makes Select throw.
        var elem = new PolygonElement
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

    public PolygonElementViewModel ToViewModel(
        PolygonElement polygonElement,
        LayoutViewModel layout)
    {
        // Shape points come back as an ObservableCollection rather than the List used in the
        // record, and an empty point list gives an empty collection.
        var container = new PolygonElementViewModel(layout, layout.LayoutToolbarViewModel)
        {
            IndexInLayoutElements = polygonElement.IndexInLayoutElements,
            Location = { Value = polygonElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
            Stroke = (SolidColorBrush) new BrushConverter().ConvertFrom(polygonElement.Stroke),
            Fill = (SolidColorBrush) new BrushConverter().ConvertFrom(polygonElement.Fill),
            StrokeWidth = polygonElement.StrokeWidth,
            IsTransparent = polygonElement.IsTransparent,
            ShapePoints = polygonElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(),
            OriginalHeight = polygonElement.OriginalHeight,
            OriginalWidth = polygonElement.OriginalWidth
        };
        // Initialize runs after ShapePoints and the original size are already on the view model.
        container.Initialize(polygonElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
            polygonElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

        return container;
    }
}
