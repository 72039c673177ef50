/*
 * Writes ellipse shapes from the layout into the SVG root. AddToRoot creates a named group under
 * Root and walks LayVm.LayoutElements, keeping only elements of type T. For each one it calls
 * AddEllipse with a centre computed from the element's top-left Location. Only
 * CircleElementViewModel elements supply a size. Other matching elements get zero width and
 * height, which yields an ellipse with zero radii at their Location.
 */
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase
{
    public class EllipseBase<T> : SvgExportBase where T : BaseShapeElementModel
    {
        public EllipseBase(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor) : base(root, vm, pixelToMillimeterFactor)
        {
        }

        public void AddToRoot(string svgGroupElementName, string textId)
        {
            var svgElementGroup = new SvgGroupElement(svgGroupElementName);
            Root.AddChild(svgElementGroup);

            foreach (var layoutElement in LayVm.LayoutElements)
            {
                if ((layoutElement as T) is not { } ellipseBase) continue;
                var width = 0.0;
                var height = 0.0;
                if (layoutElement is CircleElementViewModel circleVm)
                {
                    width = circleVm.Diameter;
                    height = circleVm.Diameter;
                }
                // The centre is Location plus half the size. For example, Location (10, 20) with
                // diameter 8 gives centre (14, 24).
                AddEllipse(svgElementGroup, ellipseBase, textId, width, height, layoutElement.Location.X + width * 0.5, layoutElement.Location.Y + height * 0.5);
            }
        }

        public void AddEllipse(SvgGroupElement svgGroup, T vm, string textId, double width, double height, double locationX, double locationY)
        {
            // Radii are half the width and height; a diameter of 8 gives rx = ry = 4.
            var halfWidth = width * 0.5;
            var halfHeight = height * 0.5;

            // The centre is passed as the offset argument of ToFloat on a zero value, the same
            // form the polygon exporters use with element locations. Transparent elements keep
            // their stroke but get a fill opacity of 0.
            var svgEllipseElement = new SvgEllipseElement(
                    cx: 0.0.ToFloat(LayVm.PaperPixelFactor,
                                    locationX),
                    cy: 0.0.ToFloat(LayVm.PaperPixelFactor,
                                    locationY),
                    rx: halfWidth.ToFloat(LayVm.PaperPixelFactor, false),
                    ry: halfHeight.ToFloat(LayVm.PaperPixelFactor, false))
            {
                Id = textId,
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                {
                    Fill = vm.Fill,
                    FillOpacity = vm.IsTransparent ? 0 : 1.0f,
                    Stroke = vm.Stroke,
                    StrokeWidth = vm.StrokeWidth
                }.Build()
            };
            // Every ellipse in the group receives the same textId.
            svgGroup.AddChild(svgEllipseElement);
        }
    }
}
