/*
 * Maps ellipse elements between the layout editor's view model and the stored layout data.
 * ToProject appends a new EllipseElement to the shared EllipseElements list, converting location,
 * outline size and every shape point to paper units. ToViewModel builds the view model back,
 * converting the same values from paper units with the layout's PaperPixelFactor. Unlike circles,
 * ellipses carry their outline as a list of shape points plus an original width and height.
 */
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using CefSharp;
using System.Linq;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class EllipseElementProject : IEllipseElementToViewModel
    {
        public static void ToProject(
            LayoutElements tpl, EllipseElementViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var list = tpl.EllipseElements;
            var newEllipse = new EllipseElement();
            newEllipse.LocationInPaperUnits =
                vm.Location.ToPaperUnits(paperPixelFactor);
            newEllipse.WidthInPaperUnits =
                vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newEllipse.HeightInPaperUnits =
                vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newEllipse.IndexInLayoutElements = indexInLayoutElements;

            newEllipse.Stroke = vm.Stroke.ToString();
            newEllipse.Fill = vm.Fill.ToString();
            newEllipse.StrokeWidth = vm.StrokeWidth;
            newEllipse.IsTransparent = vm.IsTransparent;
            // OriginalHeight, OriginalWidth and StrokeWidth are copied as they are, so a change of
            // factor rescales location, size and points but not these; e.g. a StrokeWidth of 2 is
            // saved as 2.
            newEllipse.OriginalHeight = vm.OriginalHeight;
            newEllipse.OriginalWidth = vm.OriginalWidth;
            // Each point is converted on its own and collected into a new list, so the saved
            // element keeps the points in their drawing order and has as many as the view model.
            newEllipse.ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList();
            list.Add(newEllipse);
        }
        public EllipseElementViewModel ToViewModel(EllipseElement ellipseElement, LayoutViewModel layout)
        {
            // Here stroke, fill, points and original size are set in the object initializer,
            // before Initialize runs, while the circle converter assigns its colours after
            // Initialize.
            var lvm = new EllipseElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = ellipseElement.IndexInLayoutElements,
                Location =
                    {
                        Value = ellipseElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                    },
                Stroke = (SolidColorBrush?)new System.Windows.Media.BrushConverter().ConvertFrom(ellipseElement.Stroke),
                Fill = (SolidColorBrush?)new System.Windows.Media.BrushConverter().ConvertFrom(ellipseElement.Fill),
                StrokeWidth = ellipseElement.StrokeWidth,
                IsTransparent = ellipseElement.IsTransparent,
                ShapePoints = ellipseElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(true),
                OriginalHeight = ellipseElement.OriginalHeight,
                OriginalWidth = ellipseElement.OriginalWidth,
            };
            // Initialize gets the outline size converted back to pixels and is called last, after
            // every stored property is in place.
            lvm.Initialize(
                ellipseElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                ellipseElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
            );
            return lvm;
        }
    }
}
