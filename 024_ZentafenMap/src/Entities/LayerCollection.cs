using Zentafen.Map.Interfaces;
using Zentafen.UIBase;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Zentafen.Map.Map;

namespace Zentafen.Map.Entities;

/// <summary>
/// Class containing a list of layers.
/// </summary>
public sealed class LayerCollection: ObservableCollectionEx<ILayer>, ILockObjectSrc
{
    #region Constructors and destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerCollection"/> class.
    /// </summary>
    /// <param name="parentGroupLayer">The parent of this class.</param>
    public LayerCollection(IGroupLayer parentGroupLayer = null)
    {
        ParentGroupLayer = parentGroupLayer;
        CollectionChanged += LayerCollection_CollectionChanged;

        _dicLockStart = new Dictionary<int, uint>();
    }

    #endregion

    public object GetLockObject()
    {
        // The collection itself is the lock object, so every caller locks on the same instance.
        return this;
    }

    public void Released()
    {
    }

    private void LayerCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Only Add and Move are handled, and only the first new item is looked at. In a multi-item
        // add, the later items are not repositioned here.
        if (e.NewItems == null || (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Move)) { return; }

        ILayer l = (ILayer)e.NewItems[0];
        if (l == null) { return; }
        // Group layers are skipped; only leaf layers are repositioned against the map.
        if (l is IGroupLayer) { return; }

        //fix pos
        WpfMapControl mc = ParentGroupLayer?.MapControl ?? l.MapControl;
        // The parent group's map control takes precedence. A top-level collection falls back to
        // the layer's own control.
        if (mc == null) { return; }
        int layerPos = mc.GetLayerPosition(ParentGroupLayer, l);
        // Moves the layer only when both positions are known and they differ; -1 means the map
        // does not hold the layer. A layer already in place is left alone.
        if (layerPos >= 0 && l.Position != -1 && l.Position != layerPos)
        {
            l.MoveLayer(layerPos); return;
        }
    }

    /// <summary>
    /// Gets the parent group layer.
    /// </summary>
    public IGroupLayer ParentGroupLayer { get; }

    /// <summary>
    /// Gets the layer position.
    /// </summary>
    /// <param name="layer">The input layer.</param>
    /// <returns>The position of the layer in the layer collection.</returns>
    public int GetLayerPosition(ILayer layer) 
    {
        // Compares by reference and returns the first match, or -1 when the layer is absent.
        for (int i = 0; i < Count; i++)
        {
            if (this.Items[i] == layer) { return i; }
        }
        return -1;
    }

    /// <summary>
    /// Try gets the layer position.
    /// </summary>
    /// <param name="layer">The input layer.</param>
    /// <param name="index">Zero based index of the item inside collection.</param>
    /// <returns>The position of the layer in the layer collection.</returns>
    public bool TryGetIndex(ILayer layer, out int index)
    {
        // index stays -1 when the layer is not found. Matching is by reference, first match wins.
        index = -1; 
        for (int i = 0; i < Count; i++)
        {
            if (this.Items[i] == layer) { index = i; return true; }
        }
        return false;
    }

    /// <summary>
    /// Gets the layer position.
    /// </summary>
    /// <param name="layers">The input layers.</param>
    /// <param name="layer">The input layer.</param>
    /// <returns>The position of the layer in the layer collection.</returns>
    public static int GetLayerPosition(ObservableCollectionEx<ILayer> layers, ILayer layer)
    {
        // Works on any collection passed in, with the same reference-equality and -1 rules.
        for (int i = 0; i < layers.Count; i++)
        {
            if (layers[i] == layer) { return i; }
        }
        return -1;
    }

    /// <summary>
    /// Used when loading a large amount of layers to speed up the initiation of the application.
    /// The break is not guaranteed.Discouraged being used for purposes other than loading layers.
    /// </summary>
    private readonly Dictionary<int, uint> _dicLockStart;

    /// <summary>
    /// Rebuild positions after loading.
    /// </summary>
    public void RepositionEveryChildLayer() { }
}
