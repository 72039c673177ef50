/*
 * Adds one rotated rectangle to a group. The rectangle is built centred on the origin and then
 * placed by a transform that turns it about its own centre and moves it to the given centre point.
 * The caller supplies the size, the centre and a rotation in degrees, and the style comes from the
 * element model.
 */
using System.Drawing.Drawing2D;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase
{
    public class RectangleBase<T> : SvgExportBase where T : BaseShapeElementModel
    {
        public RectangleBase(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor) : base(root, vm, pixelToMillimeterFactor)
        {
        }

        public void AddRectangle(SvgGroupElement svgGroup, T vm, string textId, double width, double height, double centerX, double centerY, double rotation)
        {
            // Translate and then RotateAt use the default prepend order. Points are therefore
            // rotated about the origin first and translated to the centre afterwards, so the
            // rectangle spins around its own centre rather than around the page origin.
            var matrix = new Matrix();
            matrix.Translate(0.0.ToFloat(LayVm.PaperPixelFactor,
                                         centerX),
                             0.0.ToFloat(LayVm.PaperPixelFactor,
                                         centerY));
            matrix.RotateAt(rotation.ToFloat(),
                            new System.Drawing.PointF(0.0.ToFloat(),
                                                      0.0.ToFloat()));

            // The corner is minus half the size. For example, width 40 and height 20 give a
            // rectangle from (-20, -10), 40 by 20, centred on the origin before the transform
            // moves it.
            var svgRect = new SvgRectElement(
                    x: (-width * 0.5).ToFloat(LayVm.PaperPixelFactor, true),
                    y: (-height * 0.5).ToFloat(LayVm.PaperPixelFactor, true),
                    width: width.ToFloat(LayVm.PaperPixelFactor, false),
                    height: height.ToFloat(LayVm.PaperPixelFactor, false))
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
            // Without this transform the rectangle would stay centred at the SVG origin.
            svgRect.Transform.Add(matrix);
            svgGroup.AddChild(svgRect);
        }
    }
}
