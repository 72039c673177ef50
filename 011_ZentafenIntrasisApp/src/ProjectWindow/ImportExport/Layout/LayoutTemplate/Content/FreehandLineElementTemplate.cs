/*
 * Converts freehand lines between the layout editor's view model and the saved FreehandLineElement
 * record. It follows the same path as the filled shapes, except that only a stroke brush and
 * stroke width are kept, with no fill or transparency. ToTemplate converts location, outline size
 * and the drawn points into paper units and appends the record to the template's freehand list.
 * ToViewModel converts them back with the layout's PaperPixelFactor before calling Initialize.
 */
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Linq;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content
{
    public class FreehandLineElementTemplate : IFreehandLineElementToViewModel
    {
        public void ToTemplate(Zentafen.Project.Layout.LayoutElements tpl, FreehandLineElementViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var templateSave = tpl.FreehandLineElements;
            var newTemplateFreehandLineElement = new FreehandLineElement();

            newTemplateFreehandLineElement.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            newTemplateFreehandLineElement.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newTemplateFreehandLineElement.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newTemplateFreehandLineElement.IndexInLayoutElements = indexInLayoutElements;
            // Only the stroke brush is stored, as its string form. It is parsed back with
            // BrushConverter on load.
            newTemplateFreehandLineElement.Stroke = vm.Stroke.ToString();
            newTemplateFreehandLineElement.StrokeWidth = vm.StrokeWidth;
            // The original size is copied unconverted, while the points below are converted into
            // paper units.
            newTemplateFreehandLineElement.OriginalHeight = vm.OriginalHeight;
            newTemplateFreehandLineElement.OriginalWidth = vm.OriginalWidth;
            // Each drawn point is converted individually, so the saved line scales together with
            // the element's location and size. An empty point collection is saved as an empty
            // list.
            newTemplateFreehandLineElement.ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList();

            templateSave.Add(newTemplateFreehandLineElement);
        }

        public FreehandLineElementViewModel ToViewModel(FreehandLineElement freehandLineElement, LayoutViewModel layout)
        {
            // Location, index, stroke, points and original size are all set before Initialize is
            // called, so Initialize already sees the restored point collection.
            var freehandLineElementVm = new FreehandLineElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                Location =
                {
                    Value = freehandLineElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
                },
                IndexInLayoutElements = freehandLineElement.IndexInLayoutElements,
                Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom(freehandLineElement.Stroke),
                StrokeWidth = freehandLineElement.StrokeWidth,
                ShapePoints = freehandLineElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(),
                OriginalHeight = freehandLineElement.OriginalHeight,
                OriginalWidth = freehandLineElement.OriginalWidth,
            };

            // Width and height are converted back from paper units with the layout's factor before
            // being passed to Initialize.
            freehandLineElementVm.Initialize(
                freehandLineElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                freehandLineElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
            );

            return freehandLineElementVm;
        }
    }
}
