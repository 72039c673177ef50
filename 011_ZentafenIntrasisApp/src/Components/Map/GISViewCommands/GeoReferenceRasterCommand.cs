using MapWinGIS;

using Zentafen.IntrasisApp.Components.Map.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Entities;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
  /// <summary>
  /// Holds the raster layer being georeferenced, together with the map and the view model it works
  /// against.
  /// </summary>
  public class GeoReferenceRasterCommand
  {
    private readonly WpfMapControl _mapControl;
    private readonly GeoReferenceViewModel _geoRefViewModel;

    public GeoReferenceRasterCommand(WpfMapControl mapControl, GeoReferenceViewModel geoRefViewModel)
    {
      _mapControl = mapControl;
      _geoRefViewModel = geoRefViewModel;
    }

    public IRasterLayer RasterLayer {  get; set; } 
  }
}
