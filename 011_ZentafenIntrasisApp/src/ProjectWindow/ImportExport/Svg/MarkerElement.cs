/*
 * Exports marker layout elements to SVG. AddToRoot adds one group named "MarkerElement" to the
 * root, then walks the layout's elements and sends each marker view model to a helper chosen by
 * its point symbol style; each helper appends its shapes to that group. Circles, squares and
 * diamonds go to the shared ellipse and rectangle builders, and crosses go to the polyline
 * builder. The X shape is built here from two polylines that share one transform. A static
 * counter, common to all instances, numbers the element ids, and Reset sets it back to 1.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using SvgNet.Elements;
using SvgNet.Types;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
  public class MarkerElement : SvgExportBase
  {
    #region Fields

    /// <summary>
    /// Shared by every instance; each helper except AddX puts the current value into an id and then
    /// increments it. Until Reset is first called it starts at 0.
    /// </summary>
    private static int _nextId;

    #endregion

    #region Methods

    public static void Reset()
    {
      _nextId = 1;
    }

    #endregion

    public MarkerElement(SvgSvgElement root, LayoutViewModel vm,
      double pixelToMillimeterFactor) : base(root, vm, pixelToMillimeterFactor)
    {
    }

    public void AddToRoot()
    {
      var svgGroup = new SvgGroupElement("MarkerElement");

      Root.AddChild(svgGroup);

      // Elements that are not marker view models are skipped, and a style with no matching case
      // adds nothing to the group.
      foreach (var blem in LayVm.LayoutElements)
      {
        if (blem is MarkerElementViewModel vm)
        {
          switch (vm.PointSymbolStyle)
          {
            case PointSymbolStyle.Circle:
              AddCircle(svgGroup, vm);
              break;
            case PointSymbolStyle.Square:
              AddSquare(svgGroup, vm);
              break;
            case PointSymbolStyle.X:
              AddX(svgGroup, vm);
              break;
            case PointSymbolStyle.Diamond:
              AddDiamond(svgGroup, vm);
              break;
            case PointSymbolStyle.Cross:
              AddCross(svgGroup, vm);
              break;
          }
        }
      }
    }

    private void AddCircle(SvgGroupElement svgGroup, MarkerElementViewModel vm)
    {
      // Despite the name, this holds the full MarkerSize, which is passed for both size arguments;
      // the position is Location plus half of it, e.g. Location (10,20) with size 4 gives (12,22).
      var halfThumbSize = vm.MarkerSize;
      var eb = new EllipseBase<MarkerElementViewModel>(Root, LayVm,
        PixelToMillimeterFactor);
      eb.AddEllipse(svgGroup, vm, $"markerCircle{_nextId++}", halfThumbSize,
        halfThumbSize, vm.Location.X + halfThumbSize * 0.5,
        vm.Location.Y + halfThumbSize * 0.5);
    }

    private void AddSquare(SvgGroupElement svgGroup, MarkerElementViewModel vm)
    {
      // Same as the circle plus HalfThumbSize on each axis, e.g. Location (10,20), MarkerSize 4
      // and HalfThumbSize 3 give (15,25).
      var halfThumbSize = vm.MarkerSize;
      var rb = new RectangleBase<MarkerElementViewModel>(Root, LayVm,
        PixelToMillimeterFactor);
      rb.AddRectangle(svgGroup, vm, $"markerSquare{_nextId++}", halfThumbSize,
        halfThumbSize,
        vm.Location.X + halfThumbSize * 0.5 + vm.HalfThumbSize,
        vm.Location.Y + halfThumbSize * 0.5 + vm.HalfThumbSize, 0.0);
    }

    private void AddDiamond(SvgGroupElement svgGroup, MarkerElementViewModel vm)
    {
      var thumbSize = vm.MarkerSize;
      var rb = new RectangleBase<MarkerElementViewModel>(Root, LayVm,
        PixelToMillimeterFactor);
      // Passes 45.0 where the square passes 0.0, and the two axes get different offsets: X adds
      // ThumbSize and Y adds 1.5 times ThumbSize. For example, Location (10,20), MarkerSize 4 and
      // ThumbSize 2 give (14,25).
      rb.AddRectangle(svgGroup, vm, $"markerDiamond{_nextId++}", thumbSize,
        thumbSize, vm.Location.X + thumbSize * 0.5 + vm.ThumbSize,
        vm.Location.Y + thumbSize * 0.5 + vm.ThumbSize * 1.5, 45.0);
    }

    private void AddCross(SvgGroupElement svgGroup, MarkerElementViewModel vm)
    {
      // Draws the view model's precomputed horizontal and vertical point lists as two polylines,
      // so each cross uses two counter values.
      var pb = new PolylineBase(Root, LayVm, PixelToMillimeterFactor);

      pb.AddPolyline(svgGroup, vm, vm.HorizontalLinePoints, vm.LineWidth,
        $"markerCross_A{_nextId++}");
      pb.AddPolyline(svgGroup, vm, vm.VerticalLinePoints, vm.LineWidth,
        $"markerCross_B{_nextId++}");
    }

    private void AddX(SvgGroupElement svgGroup, MarkerElementViewModel vm)
    {
      // RotateAt prepends by default, so points are first rotated 45 degrees about the local
      // origin and then translated to Location plus RotationCenter. This turns the two
      // axis-aligned segments centred on the origin below into an X centred at that point.
      var matrix = new Matrix();
      matrix.Translate(
        0.0.ToFloat(LayVm.PaperPixelFactor, vm.Location.X + vm.RotationCenter, true),
        0.0.ToFloat(LayVm.PaperPixelFactor, vm.Location.Y + vm.RotationCenter, true)
      );

      matrix.RotateAt(45.0.ToFloat(true),
        new PointF(0.0.ToFloat(true), 0.0.ToFloat(true)));

      // Runs from minus to plus RotationCenter along x, so the segment is twice RotationCenter
      // long; the vertical segment mirrors it along y.
      var polylineHorizontal = new SvgPolylineElement(new SvgPoints(
        [
          new PointF(
            -vm.RotationCenter.ToFloat(LayVm.PaperPixelFactor, true),
            0.0.ToFloat(true)),
          new PointF(vm.RotationCenter.ToFloat(LayVm.PaperPixelFactor, true),
            0.0.ToFloat(true))
        ]
      ))
      {
        // Fixed ids, so the X shape does not advance the shared counter.
        Id = "markerXHl",
        Style = new SvgStyleBuilder(PixelToMillimeterFactor)
        {
          Fill = (vm.IsTransparent ? null : vm.Fill),
          Stroke = vm.Stroke,
          StrokeWidth = vm.LineWidth
        }.Build()
      };

      var polylineVertical = new SvgPolylineElement(new SvgPoints(
        [
          new PointF(0.0.ToFloat(true),
            -vm.RotationCenter.ToFloat(LayVm.PaperPixelFactor, true)),
          new PointF(0.0.ToFloat(true),
            vm.RotationCenter.ToFloat(LayVm.PaperPixelFactor, true))
        ]
      ))
      {
        Id = "markerXVl",
        Style = new SvgStyleBuilder(PixelToMillimeterFactor)
        {
          Fill = (vm.IsTransparent ? null : vm.Fill),
          Stroke = vm.Stroke,
          StrokeWidth = vm.LineWidth
        }.Build()
      };

      // The same matrix instance is added to both segments so they turn about one common centre.
      polylineHorizontal.Transform.Add(matrix);
      polylineVertical.Transform.Add(matrix);

      svgGroup.AddChild(polylineHorizontal);
      svgGroup.AddChild(polylineVertical);
    }
  }
}
