/*
 * Exposes a layer's map, control, handle and position, and lets the position be set directly.
 */
using Zentafen.Map.Map;
using AxMapWinGIS; 
namespace Zentafen.Map.Interfaces;

public interface IPositionedLayer
{
    AxMap Map { get; }
    WpfMapControl MapControl { get; }
    int LayerHandle { get; }
    int Position { get; }   

    void SetPosition(int position);
}
