/*
 * Converts polyline layout elements between their view model and their stored project form.
 * ToProject divides the location, outline size and every shape point by paperPixelFactor and
 * appends the result to the layout's polyline list. ToViewModel multiplies the same values by the
 * layout's PaperPixelFactor. Saving and loading with the same factor therefore gives back the
 * original pixel values; for example, a point at (300, 150) with factor 3 is stored as (100, 50).
 */
using Zentafen.SystemUtils;
using System.Linq;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using PolylineElementTemplate = Zentafen.Project.Layout.PolylineElement;
using LayoutElementsTemplate = Zentafen.Project.Layout.LayoutElements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class PolylineElementProject : IPolylineElementToViewModel
    {
        public static void ToProject(LayoutElementsTemplate tpl, PolylineElementViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var list = tpl.PolylineElements;
            var polyline = new PolylineElementTemplate();
            polyline.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            polyline.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            polyline.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            polyline.IndexInLayoutElements = indexInLayoutElements;
            // The stroke is stored as the brush's string form, and ToViewModel parses it back with
            // BrushConverter and casts the result to SolidColorBrush.
            polyline.Stroke = vm.Stroke.ToString();
            polyline.StrokeWidth = vm.StrokeWidth;
            // StrokeWidth and the original height and width are copied without scaling, unlike the
            // outline size.
            polyline.OriginalHeight = vm.OriginalHeight;
            polyline.OriginalWidth = vm.OriginalWidth;
            polyline.ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList();
            list.Add(polyline);
        }

        public PolylineElementViewModel ToViewModel(PolylineElementTemplate polylineElement, LayoutViewModel layout)
        {
            var newElement = new PolylineElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = polylineElement.IndexInLayoutElements,
                Location = { Value = polylineElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
                Stroke = (SolidColorBrush) new BrushConverter().ConvertFrom(polylineElement.Stroke),
                StrokeWidth = polylineElement.StrokeWidth,
                ShapePoints = polylineElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(true),
                OriginalHeight = polylineElement.OriginalHeight,
                OriginalWidth = polylineElement.OriginalWidth
            };
            // Initialize receives the outline size converted back to pixels, after the initializer
            // has already set the location, stroke and shape points.
            newElement.Initialize(polylineElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),polylineElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));
            return newElement;
        }
    }
}
