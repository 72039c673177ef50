/*
 * Writes the scale text of each scale element on the layout into the SVG root. AddToRoot scans the
 * layout elements and passes every LayoutScaleViewModel to AddLegend. AddLegend places vm.Scale as
 * a text element at the element's location, inside a group of its own. The text is styled from the
 * element's colour, font, weight and decorations.
 */
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    public class LayoutGISViewScale : SvgExportBase
    {
        public LayoutGISViewScale(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor)
            : base(root, vm, pixelToMillimeterFactor) { }

        public void AddToRoot()
        {
            foreach (var layoutElementModel in LayVm.LayoutElements)
            {
                // The as-cast yields null for other kinds of element, so those are skipped, and
                // scale elements are emitted in the order of LayoutElements.
                var scaleViewModel = layoutElementModel as LayoutScaleViewModel;
                if (scaleViewModel != null)
                    AddLegend(scaleViewModel);
            }
        }

        public void AddLegend(LayoutScaleViewModel vm)
        {
            var loc = vm.Location;

            SvgGroupElement viewScaleGroup = new SvgGroupElement("LayoutGISViewScale");

            // Font weight and text decorations are mapped to their SVG forms through extension
            // methods before the style string is built.
            var style = new SvgStyleBuilder(PixelToMillimeterFactor)
            {
                Fill = vm.Foreground,
                FontFamily = vm.FontFamily,
                FontSize = vm.FontSize,
                FontWeight = vm.FontWeight.ToSvgFontWeight(),
                TextDecoration = vm.TextDecorations.ToSvgTextDecoration()
            };

            // The anchor point is derived from the location through the same ToFloat overload the
            // legend uses, with the paper pixel factor passed along.
            SvgTextElement text = new SvgTextElement(vm.Scale,
                0d.ToFloat(LayVm.PaperPixelFactor, loc.X, true),
                0d.ToFloat(LayVm.PaperPixelFactor, loc.Y, true))
                                      {
                                          Id = "layGISViewScale",
                                          Style = style.Build()
                                      };

            
            viewScaleGroup.AddChild(text);

            Root.AddChild(viewScaleGroup);
        }
    }
}
