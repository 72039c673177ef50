/*
 * Writes polygon-type layout elements into the SVG root, either as closed polygons or as open
 * polylines. AddToRoot adds a named group under Root, filters LayVm.LayoutElements to type T, and
 * sends each match to AddPolygon or AddPolyline according to the flag. Both builders convert every
 * ShapePoint through ToFloat, passing the element's Location as the offset, and both build the
 * same style from the element. They differ only in the SVG element type produced.
 */
using System.Linq;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using SvgNet.Elements;
using SvgNet.Types;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase
{
    public class PolygonBase<T> : SvgExportBase where T : BasePolygonElement
    {
        public PolygonBase(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor) : base(root, vm, pixelToMillimeterFactor)
        {
        }

        public void AddToRoot(string svgGroupElementName, string id, bool addSvgPolygon)
        {
            var svgGroupElement = new SvgGroupElement(svgGroupElementName);
            Root.AddChild(svgGroupElement);

            // The flag is checked once, outside the loops, so a group holds only polygons or only
            // polylines.
            if (addSvgPolygon)
            {
                foreach (var layoutElement in LayVm.LayoutElements)
                {
                    if ((layoutElement as T) is not { } basePolygonElement) continue;
                    // The same id string goes to every matching element, so ids repeat whenever
                    // more than one element is exported.
                    AddPolygon(svgGroupElement, basePolygonElement, id);
                }
            }
            else
            {
                foreach (var layoutElement in LayVm.LayoutElements)
                {
                    if ((layoutElement as T) is not { } basePolygonElement) continue;
                    AddPolyline(svgGroupElement, basePolygonElement, id);
                }
            }
        }

        /// <summary>
        /// SvgPolygonElement closes the outline from the last point back to the first.
        /// </summary>
        private void AddPolygon(SvgGroupElement svgGroup, T vm, string id)
        {
            // Each shape point is converted with the element's Location as the offset, so
            // ShapePoints are treated as relative to the element.
            var svgPolygonElement = new SvgPolygonElement(
                    vm.ShapePoints.Select(p => new System.Drawing.PointF(p.X.ToFloat(LayVm.PaperPixelFactor, vm.Location.X),
                                                                         p.Y.ToFloat(LayVm.PaperPixelFactor, vm.Location.Y))).ToArray())
            {
                // Transparency is expressed through FillOpacity 0; the stroke is still drawn.
                Id = id,
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                {
                    Fill = vm.Fill,
                    FillOpacity = vm.IsTransparent ? 0 : 1.0f,
                    Stroke = vm.Stroke,
                    StrokeWidth = vm.StrokeWidth
                }.Build()
            };
            svgGroup.AddChild(svgPolygonElement);
        }

        /// <summary>
        /// Uses the same point conversion and style as AddPolygon, but wraps the points in
        /// SvgPoints for an open polyline. The fill settings still apply to the area the open line
        /// encloses.
        /// </summary>
        private void AddPolyline(SvgGroupElement svgGroup, T vm, string id)
        {
            var svgPolygonElement = new SvgPolylineElement(
                    points: new SvgPoints(vm.ShapePoints.Select(p => new System.Drawing.PointF(p.X.ToFloat(LayVm.PaperPixelFactor, vm.Location.X),
                                                                                               p.Y.ToFloat(LayVm.PaperPixelFactor, vm.Location.Y))).ToArray()))
            {
                Id = id,
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                {
                    Fill = vm.Fill,
                    FillOpacity = vm.IsTransparent ? 0 : 1.0f,
                    Stroke = vm.Stroke,
                    StrokeWidth = vm.StrokeWidth
                }.Build()
            };
            // The polyline goes into the caller's group; nothing is added to Root directly.
            svgGroup.AddChild(svgPolygonElement);
        }
    }
}
