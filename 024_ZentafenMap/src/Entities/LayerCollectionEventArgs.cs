using System;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Entities;

/// <summary>A layer added to or removed from a layer collection (Collection may be null).</summary>
public class LayerCollectionEventArgs : EventArgs
{
    public LayerCollectionEventArgs(ILayer layer, LayerCollection collection = null)
    {
        Layer = layer;
        Collection = collection;
    }

    public ILayer Layer { get; }

    public LayerCollection Collection { get; }

    /// <summary>The collection as the table of contents observes it.</summary>
    public LayerCollection ObservableCollection => Collection;
}
