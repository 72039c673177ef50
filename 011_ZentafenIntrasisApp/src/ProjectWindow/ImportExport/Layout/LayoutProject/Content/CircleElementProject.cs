/*
 * Converts circle elements between the editable view model and the stored layout record, in both
 * directions. ToProject builds a CircleElement from a CircleElementViewModel and appends it to the
 * CircleElements list of the shared LayoutElements, converting location and outline size to paper
 * units with the given pixel factor. ToViewModel reverses this with the layout's PaperPixelFactor.
 * Colours travel as brush strings, while stroke width, transparency and diameter are copied
 * unchanged.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using CefSharp;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class CircleElementProject : ICircleElementToViewModel
    {
        /// <summary>
        /// Called once per circle when the layout is saved; indexInLayoutElements is the element's
        /// position on the page, and ToViewModel copies it back onto the view model.
        /// </summary>
        public static void ToProject(
            LayoutElements tpl, CircleElementViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var list = tpl.CircleElements;
            var newCircle = new CircleElement();
            newCircle.LocationInPaperUnits =
                vm.Location.ToPaperUnits(paperPixelFactor);
            newCircle.WidthInPaperUnits =
                vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newCircle.HeightInPaperUnits =
                vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newCircle.IndexInLayoutElements = indexInLayoutElements;

            // Stroke and Fill must be non-null because ToString is called on them; a
            // SolidColorBrush yields its colour text, e.g. #FFFF0000, which BrushConverter parses
            // back in ToViewModel.
            newCircle.Stroke = vm.Stroke.ToString();
            newCircle.Fill = vm.Fill.ToString();
            newCircle.StrokeWidth = vm.StrokeWidth;
            newCircle.IsTransparent = vm.IsTransparent;
            // Diameter is stored beside width and height, and neither it nor StrokeWidth is scaled
            // by paperPixelFactor.
            newCircle.Diameter = vm.Diameter;
            list.Add(newCircle);
        }
        public CircleElementViewModel ToViewModel(CircleElement circleElement, LayoutViewModel layout)
        {
            var lvm = new CircleElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = circleElement.IndexInLayoutElements,
                Location =
                    {
                        Value = circleElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                    }
            };
            // Width and height are converted back from paper units and handed to Initialize after
            // Location and index are set in the initializer; colours and diameter are assigned
            // only afterwards.
            lvm.Initialize(
                circleElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                circleElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
            );
            lvm.Stroke = (SolidColorBrush?)new System.Windows.Media.BrushConverter().ConvertFrom(circleElement.Stroke);
            lvm.Fill = (SolidColorBrush?)new System.Windows.Media.BrushConverter().ConvertFrom(circleElement.Fill);
            lvm.StrokeWidth = circleElement.StrokeWidth;
            lvm.IsTransparent = circleElement.IsTransparent;
            lvm.Diameter = circleElement.Diameter;
            return lvm;
        }
    }
}
