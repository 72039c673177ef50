/*
 * Moves freehand lines between the view model used on the layout page and the FreehandLineElement
 * stored in LayoutElements. Saving converts location, outline size and each shape point to paper
 * units with paperPixelFactor and adds the result to FreehandLineElements. Loading converts them
 * back with the layout's PaperPixelFactor and then calls Initialize with the restored size. A
 * freehand line has only a stroke: no fill or transparency flag is written or read.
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
    public class FreehandLineElementProject : IFreehandLineElementToViewModel
    {
        public static void ToProject(
            LayoutElements tpl, FreehandLineElementViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var list = tpl.FreehandLineElements;
            var newFreehandLine = new FreehandLineElement();
            newFreehandLine.LocationInPaperUnits =
                vm.Location.ToPaperUnits(paperPixelFactor);
            newFreehandLine.WidthInPaperUnits =
                vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newFreehandLine.HeightInPaperUnits =
                vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newFreehandLine.IndexInLayoutElements = indexInLayoutElements;

            // Stroke must be non-null since ToString is called on it; its colour string is parsed
            // again by BrushConverter on load.
            newFreehandLine.Stroke = vm.Stroke.ToString();
            newFreehandLine.StrokeWidth = vm.StrokeWidth;
            // Original width and height, like StrokeWidth, bypass the paper-unit conversion and
            // are stored in whatever units the view model holds.
            newFreehandLine.OriginalHeight = vm.OriginalHeight;
            newFreehandLine.OriginalWidth = vm.OriginalWidth;
            // The points are copied into a new list, so later additions or removals in the view
            // model's collection do not change the saved element.
            newFreehandLine.ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList();
            list.Add(newFreehandLine);
        }
        public FreehandLineElementViewModel ToViewModel(FreehandLineElement freehandLineElement, LayoutViewModel layout)
        {
            // Location is set through its Value, and ShapePoints becomes a new collection built
            // from the converted points.
            var lvm = new FreehandLineElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                Location =
                    {
                        Value = freehandLineElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                    },
                IndexInLayoutElements = freehandLineElement.IndexInLayoutElements,
                Stroke = (SolidColorBrush?)new System.Windows.Media.BrushConverter().ConvertFrom(freehandLineElement.Stroke),
                StrokeWidth = freehandLineElement.StrokeWidth,
                ShapePoints = freehandLineElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(true),
                OriginalHeight = freehandLineElement.OriginalHeight,
                OriginalWidth = freehandLineElement.OriginalWidth,
            };
            // Initialize runs after the initializer, with the outline size converted back to
            // pixels.
            lvm.Initialize(
                freehandLineElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                freehandLineElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
            );
            return lvm;
        }
    }
}
