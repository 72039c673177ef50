using Zentafen.Map.Utils;

namespace Zentafen.Map.Entities;

/// <summary>
/// One layer of a WMS service's capabilities shown under a WMS map layer; named by its title, as
/// QGIS names WMS layers.
/// </summary>
public class WmsGroupLayer(WmsCapLayer wmsCapLayer)
{
    public WmsCapLayer WmsCapLayer { get; } = wmsCapLayer;

    public string Name => WmsCapLayer.Title ?? WmsCapLayer.Name;
}
