/*
 * Adds one open polyline to a given group. The caller supplies the points and stroke width rather
 * than having them read from the element, so the routine serves any shape model. Points are offset
 * by the element's Location, as in the polygon exporters. Unlike those, transparency leaves Fill
 * null instead of setting a zero fill opacity.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using SvgNet.Elements;
using SvgNet.Types;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase
{
    public class PolylineBase : SvgExportBase
    {
        public PolylineBase(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor) : base(root, vm, pixelToMillimeterFactor)
        {
        }

        /// <summary>
        /// The strokeWidth argument is used instead of vm.StrokeWidth. The points collection is
        /// read once, when the element is built.
        /// </summary>
        public void AddPolyline(SvgGroupElement svgGroup, BaseShapeElementModel vm, ObservableCollection<Point> points, double strokeWidth, string textId)
        {
            var svgPolylineElement = new SvgPolylineElement(points: new SvgPoints(points.Select(p => new System.Drawing.PointF(p.X.ToFloat(LayVm.PaperPixelFactor, vm.Location.X),
                                                                                                                              p.Y.ToFloat(LayVm.PaperPixelFactor,vm.Location.Y))).ToArray()))
            {
                Id = textId,
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                {
                    Fill = vm.IsTransparent ? null : vm.Fill,
                    Stroke = vm.Stroke,
                    StrokeWidth = strokeWidth
                }.Build()
            };
            svgGroup.AddChild(svgPolylineElement);
        }
    }
}
