using System;
using System.Linq;
using MapWinGIS;

using Zentafen.IntrasisApp.Components.Map.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Map.Events;
using Zentafen.Map.Entities;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
  /// <summary>
  /// Holds the raster layer being georeferenced, together with the map and the view model it works
  /// against, and takes the map's clicks and drags for the selected georeferencing tool: two
  /// clicks make a control point link (the raster's point, then the map's), a drag shifts, turns
  /// or scales the raster about its centre.
  /// </summary>
  public class GeoReferenceRasterCommand
  {
    private readonly WpfMapControl _mapControl;
    private readonly GeoReferenceViewModel _geoRefViewModel;
    private (double X, double Y)? _sourcePoint;
    private (double X, double Y)? _dragStart;

    public GeoReferenceRasterCommand(WpfMapControl mapControl, GeoReferenceViewModel geoRefViewModel)
    {
      _mapControl = mapControl;
      _geoRefViewModel = geoRefViewModel;
      if (_mapControl == null)
        return;
      _mapControl.OnMouseDown += MapControl_OnMouseDown;
      _mapControl.MouseUp += MapControl_MouseUp;
    }

    public IRasterLayer RasterLayer {  get; set; } 

    // The tool works while georeferencing its raster, and only while the map has no tool of its
    // own (choosing a georeferencing tool puts the map's aside), so a pan does not also move it.
    private GeoReferenceRasterFileViewModel RasterFile =>
      _geoRefViewModel.IsActive && RasterLayer != null && _geoRefViewModel.SelectedGeoReferenceRasterFile?.RasterLayer == RasterLayer
        && _mapControl.Map.CursorMode == tkCursorMode.cmNone
        ? _geoRefViewModel.SelectedGeoReferenceRasterFile
        : null;

    private void MapControl_OnMouseDown(object sender, MapMouseArgs e)
    {
      var rasterFile = RasterFile;
      if (rasterFile == null || e.Button != 1)
        return;

      if (_geoRefViewModel.SelectedGeoReferenceTool != GeoReferenceTool.AddControlPoints)
      {
        _dragStart = (e.MapX, e.MapY);
        return;
      }

      if (_sourcePoint == null)
      {
        _sourcePoint = (e.MapX, e.MapY);
        _geoRefViewModel.ToolStatus = $"{e.MapX:0.###} {e.MapY:0.###} ->";
        return;
      }

      // The raster's point is kept as its pixel position, where the links lay it from.
      var source = _sourcePoint.Value;
      var pixel = rasterFile.WorldFile.ToPixel(source.X, source.Y);
      var links = _geoRefViewModel.GeoReferenceLinks;
      _geoRefViewModel.ToolStatus = "";
      _sourcePoint = null;
      links.Add(new LinkViewModel(links.Select(l => l.Id).DefaultIfEmpty(0).Max() + 1,
        new NetTopologySuite.Geometries.Point(pixel.Column, pixel.Row),
        new NetTopologySuite.Geometries.Point(source.X, source.Y),
        new NetTopologySuite.Geometries.Point(e.MapX, e.MapY)));
    }

    private void MapControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      var rasterFile = RasterFile;
      if (rasterFile == null || _dragStart == null)
        return;
      var start = _dragStart.Value;
      _dragStart = null;
      double x = 0, y = 0;
      _mapControl.Map.PixelToProj(e.X, e.Y, ref x, ref y);

      var wf = rasterFile.WorldFile;
      var image = RasterLayer.Image;
      var centre = wf.ToMap((image.Width - 1) / 2.0, (image.Height - 1) / 2.0);
      double angle = 0, scale = 1, dx = 0, dy = 0;
      switch (_geoRefViewModel.SelectedGeoReferenceTool)
      {
        case GeoReferenceTool.Shift:
          dx = x - start.X;
          dy = y - start.Y;
          break;
        case GeoReferenceTool.Rotate:
          angle = Math.Atan2(y - centre.Y, x - centre.X) - Math.Atan2(start.Y - centre.Y, start.X - centre.X);
          break;
        case GeoReferenceTool.Scale:
          var from = Math.Sqrt(Math.Pow(start.X - centre.X, 2) + Math.Pow(start.Y - centre.Y, 2));
          if (from == 0)
            return;
          scale = Math.Sqrt(Math.Pow(x - centre.X, 2) + Math.Pow(y - centre.Y, 2)) / from;
          break;
        default:
          return;
      }

      // Each map point p of the raster moves to centre + scale·R(angle)·(p − centre) + (dx, dy).
      double cos = scale * Math.Cos(angle), sin = scale * Math.Sin(angle);
      var origin = wf.ToMap(0, 0);
      rasterFile.Place(new WorldFile(cos * wf.A - sin * wf.D, sin * wf.A + cos * wf.D, cos * wf.B - sin * wf.E, sin * wf.B + cos * wf.E,
        centre.X + cos * (origin.X - centre.X) - sin * (origin.Y - centre.Y) + dx,
        centre.Y + sin * (origin.X - centre.X) + cos * (origin.Y - centre.Y) + dy));
      _mapControl.Refresh();
    }
  }
}
