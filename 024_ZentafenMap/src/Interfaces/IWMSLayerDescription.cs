/*
 * Read-only description of one WMS layer: names, abstract, version, whether it can be queried,
 * style count, scale hint range and a latitude/longitude bounding box.
 */
using Zentafen.Map.Entities;

namespace Zentafen.Map.Interfaces
{
    public interface IWMSLayerDescription  
    {
        string Name { get; }
        string Title { get; }
        string Abstract { get; }
        string WMSVersion { get; }
        bool IsQueryable { get; }
        bool SRSCount { get; }
        int StyleDescriptionCount { get; }
        double ScaleHintMin { get; }
        double ScaleHintMax { get; }
        Envelope3D LatLongBoundingBox { get; }
    }
}
