/*
 * Converts rectangle layout elements between their view model and their stored project form, in
 * the same way as the polyline converter, and also keeps Fill and IsTransparent. Location, outline
 * size and shape points are divided by paperPixelFactor when saving and multiplied by the layout's
 * PaperPixelFactor when loading. All other values are copied as they are, and each saved rectangle
 * is appended to the layout's rectangle list.
 */
using Zentafen.SystemUtils;
using System.Linq;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using RectangleTemplate = Zentafen.Project.Layout.RectangleElement;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    using LayoutTemplate = Zentafen.Project.Layout.LayoutElements;
    public class RectangleElementProject : IRectangleElementToViewModel
    {
        public static void ToProject(LayoutTemplate tpl, RectangleElementViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var list = tpl.RectangleElements;
            var rec = new RectangleTemplate();
            // Only the location, the outline size and the shape points go through the
            // pixel-to-paper conversion. StrokeWidth and the original width and height are stored
            // unscaled.
            rec.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            rec.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            rec.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            rec.IndexInLayoutElements = indexInLayoutElements;
            rec.Stroke = vm.Stroke.ToString();
            // Both brushes are saved as strings. ToViewModel parses each one with BrushConverter
            // and expects a SolidColorBrush back.
            rec.Fill = vm.Fill.ToString();
            rec.StrokeWidth = vm.StrokeWidth;
            rec.IsTransparent = vm.IsTransparent;
            rec.OriginalHeight = vm.OriginalHeight;
            rec.OriginalWidth = vm.OriginalWidth;
            rec.ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList();
            list.Add(rec);
        }

        public RectangleElementViewModel ToViewModel(RectangleTemplate rectangleElement, LayoutViewModel layout)
        {
            var newElement = new RectangleElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = rectangleElement.IndexInLayoutElements,
                Location = { Value = rectangleElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
                Stroke = (SolidColorBrush) new BrushConverter().ConvertFrom(rectangleElement.Stroke),
                Fill = (SolidColorBrush) new BrushConverter().ConvertFrom(rectangleElement.Fill),
                StrokeWidth = rectangleElement.StrokeWidth,
                IsTransparent = rectangleElement.IsTransparent,
                ShapePoints = rectangleElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(true),
                OriginalHeight = rectangleElement.OriginalHeight,
                OriginalWidth = rectangleElement.OriginalWidth
            };
            // The outline size is applied through Initialize after the initializer has run,
            // converted back to pixels with the layout's factor.
            newElement.Initialize(rectangleElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),rectangleElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));
            return newElement;
        }
    }
}
