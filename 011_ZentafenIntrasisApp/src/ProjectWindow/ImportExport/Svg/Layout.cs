/*
 * Paints the white paper background of a layout, which ExportHandler adds as the first drawn group
 * under the SVG root. AddToRoot builds a four-corner polygon spanning the paper width and height.
 * It styles the polygon with a white fill through SvgStyleBuilder and wraps it in a group named
 * LayoutBackground.
 */
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using System.Drawing;
using SvgNet.Elements;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    public class Layout : SvgExportBase
    {
        public Layout(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor)
            : base(root, vm, pixelToMillimeterFactor) { }

        public void AddToRoot()
        {
            SvgGroupElement layoutBackgroundGroupElement = new SvgGroupElement("LayoutBackground");

            // The corners run left-top, right-top, right-bottom, left-bottom, so with y growing
            // downward the outline is traced clockwise, and an SVG polygon closes itself back to
            // the first point.
            var points = new[]
                             {
                                 new PointF(0d.ToFloat(true), 
                                     0d.ToFloat(true)), // left - top 

                                 new PointF(LayVm.PaperWidth.ToFloat(true),
                                     0d.ToFloat(true)), // right - top

                                 new PointF(LayVm.PaperWidth.ToFloat(true), 
                                     LayVm.PaperHeight.ToFloat(true)), // right - bottom

                                 new PointF(0d.ToFloat(true), 
                                     LayVm.PaperHeight.ToFloat(true)), // left - bottom
                             };

            var style = new SvgStyleBuilder(PixelToMillimeterFactor) { Fill = System.Windows.Media.Brushes.White };
            // The fixed id appears once per export because ExportHandler calls this method once.
            SvgPolygonElement layPolygonElement = new SvgPolygonElement(points) { Id = "layBackground", Style = style.Build() };
            layoutBackgroundGroupElement.AddChild(layPolygonElement);

            Root.AddChild(layoutBackgroundGroupElement);
        }
    }
}
