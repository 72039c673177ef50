using System;
using MapWinGIS;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Map.Events
{
    /// <summary>A mouse event on the map: the button (1 left, 2 right, 4 middle) and the point in map units.</summary>
    public class MapMouseArgs(int button, int shift, double mapX, double mapY) : EventArgs
    {
        public int Button { get; } = button;
        public int Shift { get; } = shift;
        public double MapX { get; } = mapX;
        public double MapY { get; } = mapY;
    }

    /// <summary>The map's visible area changed to NewExtents.</summary>
    public class ExtentUpdatedArgs(Extents newExtents) : EventArgs
    {
        public Extents NewExtents { get; } = newExtents;
    }

    /// <summary>A layer moved in the map to TargetPosition (Added: the move placed a newly added layer).</summary>
    public class LayerMovedEventArgs(ILayer layer, int targetPosition, bool added) : EventArgs
    {
        public ILayer Layer { get; } = layer;
        public int TargetPosition { get; } = targetPosition;
        public bool Added { get; } = added;
    }

    /// <summary>The selection of the layer with LayerHandle changed (ByCode: changed by the program, not the user).</summary>
    public class SelectionChangedEventArgs(int layerHandle, bool byCode) : EventArgs
    {
        public int LayerHandle { get; } = layerHandle;
        public bool ByCode { get; } = byCode;
    }
}
