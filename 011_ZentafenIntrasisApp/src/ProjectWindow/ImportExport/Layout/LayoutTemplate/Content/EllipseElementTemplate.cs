/*
 * Converts ellipse shapes between the layout editor's view model and the saved EllipseElement
 * record. ToTemplate converts location, outline size and every shape point into paper units with
 * the caller's factor, then appends the record to the template's ellipse list. ToViewModel
 * converts those values back with the layout's PaperPixelFactor and rebuilds the brushes from
 * their stored strings. It then calls Initialize with the outline size.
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
    public class EllipseElementTemplate
        : IEllipseElementToViewModel
    {
        public void ToTemplate(Zentafen.Project.Layout.LayoutElements tpl, EllipseElementViewModel vm,
            double paperPixelFactor, int indexInLayoutElements)
        {
            // The record is appended to this list, so each call adds one more ellipse to the
            // template.
            var templateSave = tpl.EllipseElements;
            var newTemplateEllipseElement = new EllipseElement();

            newTemplateEllipseElement.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            newTemplateEllipseElement.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newTemplateEllipseElement.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newTemplateEllipseElement.IndexInLayoutElements = indexInLayoutElements;
            newTemplateEllipseElement.Stroke = vm.Stroke.ToString();
            newTemplateEllipseElement.Fill = vm.Fill.ToString();
            newTemplateEllipseElement.StrokeWidth = vm.StrokeWidth;
            newTemplateEllipseElement.IsTransparent = vm.IsTransparent;
            // OriginalHeight and OriginalWidth are copied without unit conversion, unlike the
            // outline size and location above.
            newTemplateEllipseElement.OriginalHeight = vm.OriginalHeight;
            newTemplateEllipseElement.OriginalWidth = vm.OriginalWidth;
            // Each shape point is converted into paper units individually and collected into a new
            // list. The saved outline therefore uses the same scale as the location and size. An
            // empty ShapePoints collection gives an empty list.
            newTemplateEllipseElement.ShapePoints = vm.ShapePoints.Select(sp => sp.ToPaperUnits(paperPixelFactor)).ToList();

            templateSave.Add(newTemplateEllipseElement);
        }

        public EllipseElementViewModel ToViewModel(EllipseElement ellipseElement, LayoutViewModel layout)
        {
            // Unlike the circle mapping, the brushes, shape points and original sizes are all set
            // in the initializer, so they are already in place when Initialize runs below.
            var ellipseElementVm = new EllipseElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = ellipseElement.IndexInLayoutElements,
                Location =
                {
                    Value = ellipseElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
                },
                Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom(ellipseElement.Stroke),
                Fill = (SolidColorBrush)new BrushConverter().ConvertFrom(ellipseElement.Fill),
                StrokeWidth = ellipseElement.StrokeWidth,
                IsTransparent = ellipseElement.IsTransparent,
                ShapePoints = ellipseElement.ShapePoints.Select(sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(),
                OriginalHeight = ellipseElement.OriginalHeight,
                OriginalWidth = ellipseElement.OriginalWidth,
            };

            // Initialize receives the outline width and height after they are converted back from
            // paper units with layout.PaperPixelFactor.
            ellipseElementVm.Initialize(
                ellipseElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                ellipseElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
                );

            // The returned view model carries the stored IndexInLayoutElements, which records
            // where the element sat in the saved layout.
            return ellipseElementVm;
        }
    }
}
