/*
 * Converts circle shapes between the layout editor's view model and the saved CircleElement
 * record. ToTemplate converts the view model's location and outline size into paper units using
 * the caller's paper-pixel factor. It stores the brushes as strings and appends the record to the
 * template's circle list. ToViewModel reverses these steps using the layout's own
 * PaperPixelFactor. The index passed in is saved so that loading can restore the element's place
 * among the layout elements.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content
{
    public class CircleElementTemplate
        : ICircleElementToViewModel
    {
        public void ToTemplate(Zentafen.Project.Layout.LayoutElements tpl, CircleElementViewModel vm,
            double paperPixelFactor, int indexInLayoutElements)
        {
            // The new record is appended to this shared list, so calling ToTemplate twice for one
            // view model stores two circles.
            var templateSave = tpl.CircleElements;
            var newTemplateCircleElement = new CircleElement();
            
            newTemplateCircleElement.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            newTemplateCircleElement.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newTemplateCircleElement.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newTemplateCircleElement.IndexInLayoutElements = indexInLayoutElements;
            // Brushes are saved as their string form. For example, an opaque black SolidColorBrush
            // gives "#FF000000", which ToViewModel parses back with BrushConverter.
            newTemplateCircleElement.Stroke = vm.Stroke.ToString();
            newTemplateCircleElement.Fill = vm.Fill.ToString();
            newTemplateCircleElement.StrokeWidth = vm.StrokeWidth;
            newTemplateCircleElement.IsTransparent = vm.IsTransparent;
            newTemplateCircleElement.Diameter = vm.Diameter;

            templateSave.Add(newTemplateCircleElement);
        }

        public CircleElementViewModel ToViewModel(CircleElement circleElement, LayoutViewModel layout)
        {
            var circleElementVm = new CircleElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = circleElement.IndexInLayoutElements,
                Location =
                {
                    Value = circleElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
                }
            };

            // Width and height are converted back from paper units and passed to Initialize before
            // stroke, fill, stroke width, transparency and diameter are assigned.
            circleElementVm.Initialize(
                circleElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                circleElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
                );

            // The cast requires the parsed brush to be a SolidColorBrush. A stored string that
            // BrushConverter cannot parse makes ConvertFrom throw.
            circleElementVm.Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom(circleElement.Stroke);
            circleElementVm.Fill = (SolidColorBrush)new BrushConverter().ConvertFrom(circleElement.Fill);
            circleElementVm.StrokeWidth = circleElement.StrokeWidth;
            circleElementVm.IsTransparent = circleElement.IsTransparent;
            circleElementVm.Diameter = circleElement.Diameter;

            return circleElementVm;
        }
    }
}
