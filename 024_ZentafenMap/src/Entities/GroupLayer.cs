/*
 * Models a named group node in a layer tree. It holds child layers in a LayerCollection and has no
 * map handle or position of its own. Its map, extents, spatial reference and scale visibility come
 * from its parent or its children. Adding a feature layer that is not yet on a map registers it
 * with the AxMap under a lock on the map control, then attaches it with the returned handle.
 * Visibility set on the group reaches children as ParentVisible, and the position queries walk the
 * tree depth-first to count or find the map positions of leaf layers.
 */
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Zentafen.Map.Entities
{
  [DebuggerDisplay("GroupLayer: Name: {Name}")]
  public class GroupLayer : IGroupLayer, ILayer, IChildLayer
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _visible;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _valid;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Zentafen.Map.Map.WpfMapControl _mapControl;

    public GroupLayer(bool hideFromToc = false)
    {
      this.Layer = new LayerCollection(this);
      this.HideFromToc = hideFromToc;
      this._visible = true;
      this._valid = true;
      // Each group gets a fresh GUID string as its id; SetUniqueId can replace it later.
      this.UniqueId = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one also sets the name, the draw-group flag and
    /// the QLR file name; both constructors start the group visible and valid.
    /// </summary>
    public GroupLayer(
      string layerName,
      bool hideFromToc = false,
      bool isDrawGroupLayer = false,
      string qlrFileName = null)
    {
      this.Name = layerName;
      this.Layer = new LayerCollection(this);
      this.HideFromToc = hideFromToc;
      this.IsDrawGroupLayer = isDrawGroupLayer;
      this.QlrFileName = qlrFileName;
      this._visible = true;
      this._valid = true;
      this.UniqueId = Guid.NewGuid().ToString();
    }

    public AxMapWinGIS.AxMap Map
    {
      get
      {
        Zentafen.Map.Map.WpfMapControl mapControl = this.MapControl;
        return mapControl == null ? null : mapControl.Map;
      }
    }

    public Zentafen.Map.Map.WpfMapControl MapControl
    {
      // Walks up the parent chain: a nested group without its own control uses the nearest
      // ancestor that has one, or null if none does.
      get => this._mapControl ?? this.ParentGroupLayer?.MapControl;
      private set => this._mapControl = value;
    }

    /// <summary>
    /// A group is not a layer on the AxMap, so it reports -1 for handle and position;
    /// GetStartPosition and the Get*Position methods compute positions from the children instead.
    /// </summary>
    public int LayerHandle => -1;

    public int Position => -1;

    public string Name { get; set; }

    public LayerType LayerType => LayerType.GroupLayer;

    public InternalLayerType InternalLayerType => InternalLayerType.Invalid;

    public bool Visible
    {
      get => this._visible;
      set
      {
        // Raises VisibilityChanged first, then sets ParentVisible only on direct children of the
        // four leaf types; nested groups are not touched here, but their ParentVisible reads this
        // flag, and PopulateVisibleDown recurses.
        this._visible = value;
        VisibilityChangedDelegate visibilityChanged = this.VisibilityChanged;
        if (visibilityChanged != null)
          visibilityChanged(this._visible);
        foreach (IFeatureLayer iFeatureLayer in this.Layer.OfType<IFeatureLayer>())
          iFeatureLayer.ParentVisible = this._visible;
        foreach (IRasterLayer iRasterLayer in this.Layer.OfType<IRasterLayer>())
          iRasterLayer.ParentVisible = this._visible;
        foreach (IWMSMapLayer iwmsMapLayer in this.Layer.OfType<IWMSMapLayer>())
          iwmsMapLayer.ParentVisible = this._visible;
        foreach (ILabelsLayer iLabelsLayer in this.Layer.OfType<ILabelsLayer>())
          iLabelsLayer.ParentVisible = this._visible;
      }
    }

    /// <summary>
    /// Either SetValid(false) or SetInvalidSource(true) is enough to make the group invalid.
    /// </summary>
    public bool Valid => this._valid && !this.InvalidSource;

    public bool HideFromToc { get; set; }

    public string Tag { get; set; }

    public string Description { get; set; }

    public ISpatialReference SpatialReference
    {
      get
      {
        // Works over a snapshot list and returns the first child's non-null reference; the setter
        // discards any value, so the reference always comes from the children.
        foreach (ILayer layer in Enumerable.ToList<ILayer>(this.Layer))
        {
          if (layer.SpatialReference != null)
            return layer.SpatialReference;
        }
        return null;
      }
      set
      {
      }
    }

    public string UniqueId { get; private set; }

    public string SourceId => null;

    public bool Expanded { get; set; }

    public int Count => this.Layer.Count;

    public IGroupLayer ParentGroupLayer { get; internal set; }

    public bool ParentVisible
    {
      // Reads only the direct parent's Visible, not further ancestors; a top-level group reports
      // true, and the setter ignores assignments.
      get => this.ParentGroupLayer?.Visible ?? true;
      set
      {
      }
    }

    public LayerCollection Layer { get; set; }

    public string QlrFileName { get; set; }

    /// <summary>
    /// Null for an empty group or one with no child extents. The first non-null child extents are
    /// cloned so that expanding them never changes that child.
    /// </summary>
    public Extents Extents
    {
      get
      {
        if (!Enumerable.Any<ILayer>(this.Layer))
          return null;
        Extents clone = null;
        foreach (ILayer layer in Enumerable.Where<ILayer>(this.Layer, lyr => lyr.Extents != null))
        {
          if (clone == null)
            clone = MapWinGISExtensions.Clone(layer.Extents);
          else
            MapWinGISExtensions.Expand(clone, layer.Extents);
        }
        return clone;
      }
    }

    public bool IsDrawGroupLayer { get; }

    public bool IsQlrGroupLayer => !string.IsNullOrWhiteSpace(this.QlrFileName);

    /// <summary>
    /// True when this group or any ancestor has a non-blank QLR file name; GetQlrFileName likewise
    /// returns the nearest such name walking upward, or null.
    /// </summary>
    public bool IsQlrGroupLayerOrParentIs => this.IsQlrGroupLayer || this.ParentGroupLayer != null && this.ParentGroupLayer.IsQlrGroupLayerOrParentIs;

    public string GetQlrFileName() => string.IsNullOrWhiteSpace(this.QlrFileName) ? this.ParentGroupLayer?.GetQlrFileName() : this.QlrFileName;

    public bool InvalidSource { get; set; }

    public void SetInvalidSource(bool invalidSource) => this.InvalidSource = invalidSource;

    public event VisibilityChangedDelegate VisibilityChanged;

    public void MoveLayer(int targetPosition)
    {
    }

    public void Clear() => this.Layer.Clear();

    /// <summary>
    /// All is true on an empty sequence, so an empty group counts as having all children invalid.
    /// </summary>
    public bool AllChildLayersInvalid() => Enumerable.All<ILayer>(this.Layer, lyr => !lyr.Valid);

    /// <summary>
    /// Callers cloning through ILayer get NotSupportedException for any group.
    /// </summary>
    ILayer ILayer.Clone(Zentafen.Map.Map.WpfMapControl mapControl, bool dynamicLoading) => throw new NotSupportedException(nameof (GroupLayer) + " does not support " + "Clone()");

    public object GetObject() => null;

    public void SetUniqueId(string uniqueId, bool setSourceId = false) => this.UniqueId = uniqueId;

    public void SetValid(bool valid) => this._valid = valid;

    public bool IsScaleVisible(double scale)
    {
      List<ILayer> list = Enumerable.ToList<ILayer>(Enumerable.ToArray<ILayer>(this.Layer));
      // Works on a copy of the children; an empty group is visible at every scale, otherwise one
      // direct child returning true is enough.
      return list.Count == 0 || Enumerable.Any<ILayer>(list, lyr => lyr.IsScaleVisible(scale));
    }

    /// <summary>
    /// Reference equality: another instance, or an IGroupLayer that is not a GroupLayer, gives
    /// false.
    /// </summary>
    public bool AreEqual(IGroupLayer grpLayer) => grpLayer != null && this == grpLayer as GroupLayer;

    public void Add(ILayer layer)
    {
      // A nested group gets this group as parent and is handed this group's current map control
      // directly.
      if (layer is GroupLayer groupLayer)
      {
        groupLayer.ParentGroupLayer = this;
        groupLayer.SetMap(this.MapControl);
      }
      else if (layer is IFeatureLayer featureLayer)
      {
        // A feature layer with no map yet is put on the AxMap here; this needs a non-null
        // MapControl on the group or an ancestor, since Monitor.Enter throws on null.
        if (featureLayer.Map == null)
        {
          string name = featureLayer.Name;
          object map;
          int layerHandle;
          // Shapefile-backed layers are added by their shapefile, the others by their OGR layer;
          // either way the returned handle goes to AttachLayer.
          if (featureLayer.Shapefile != null)
          {
            map = this.MapControl;
            // The lock object is the map control itself, so other code locking on it is serialized
            // with these AddLayer calls.
            Monitor.Enter(map);
            try
            {
              layerHandle = this.Map.AddLayer(featureLayer.Shapefile, true);
            }
            finally
            {
              Monitor.Exit(map);
            }
          }
          else
          {
            map = this.MapControl;
            Monitor.Enter(map);
            try
            {
              layerHandle = this.Map.AddLayer(featureLayer.OgrLayer, true);
            }
            finally
            {
              Monitor.Exit(map);
            }
          }
          featureLayer.AttachLayer(this.MapControl, layerHandle);
          // The name was read before attaching and is written back here, so the layer keeps the
          // name it had, whatever AttachLayer sets.
          featureLayer.Name = name;
        }
        else
          ((FeatureLayer) featureLayer).SetParentGroupLayer(this);
      }
      else if (layer is IRasterLayer rasterLayer)
        ((RasterLayer) rasterLayer).SetParentGroupLayer(this);
      else if (layer is IWMSMapLayer iwmsMapLayer)
        ((WMSMapLayer) iwmsMapLayer).SetParentGroupLayer(this);
      else if (layer is ILabelsLayer labelsLayer)
        ((LabelsLayer) labelsLayer).SetParentGroupLayer(this);
      // Only feature and labels layers take the group's visibility here; raster and WMS children
      // keep their ParentVisible until the group's Visible is next set.
      this.Layer.Add(layer);
      if (layer is IFeatureLayer featureLayer1)
        featureLayer1.ParentVisible = this.Visible;
      else
      {
        if (!(layer is ILabelsLayer labelsLayer))
          return;
        labelsLayer.ParentVisible = this.Visible;
      }
    }

    public ILayer get_Layer(int index)
    {
      // An index past the end returns null instead of throwing: with Count 3, index 3 gives null
      // because 3 < 4.
      lock (this.Layer.GetLockObject())
        return this.Layer.Count < index + 1 ? null : ((System.Collections.ObjectModel.Collection<ILayer>) this.Layer)[index];
    }

    public void InsertLayerInGroup(ILayer layer, bool autoArrange = true, int position = -1)
    {
      // With autoArrange, only a nested group's parent is set and the layer is appended; the other
      // branch also links feature, raster, WMS and labels layers to this group.
      if (autoArrange)
      {
        if (layer is GroupLayer groupLayer)
          groupLayer.ParentGroupLayer = this;
        this.Layer.Add(layer);
      }
      else
      {
        if (layer is GroupLayer groupLayer)
          groupLayer.ParentGroupLayer = this;
        if (layer is FeatureLayer featureLayer)
          featureLayer.SetParentGroupLayer(this);
        if (layer is RasterLayer rasterLayer)
          rasterLayer.SetParentGroupLayer(this);
        if (layer is WMSMapLayer iwmsMapLayer)
          iwmsMapLayer.SetParentGroupLayer(this);
        if (layer is LabelsLayer labelsLayer)
          labelsLayer.SetParentGroupLayer(this);
        // Positions at or past the end append: with Count 3, position 1 inserts at index 1, while
        // position 3 or 7 appends.
        if (this.Count > position)
          this.Layer.Insert(position, layer);
        else
          this.Layer.Add(layer);
      }
    }

    public void Delete(ILayer layer) => this.Layer.Remove(layer);

    public void PopulateVisibleDown(bool visible)
    {
      // Setting Visible raises VisibilityChanged and updates the direct children; the loop then
      // recurses into nested groups, and the event is raised again once the whole subtree is
      // updated.
      this.Visible = visible;
      lock (this.Layer.GetLockObject())
      {
        foreach (ILayer layer in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
        {
          if (layer is IGroupLayer iGroupLayer)
            iGroupLayer.PopulateVisibleDown(visible);
          else if (layer is IFeatureLayer iFeatureLayer)
            iFeatureLayer.ParentVisible = visible;
          else if (layer is IRasterLayer iRasterLayer)
            iRasterLayer.ParentVisible = visible;
          else if (layer is ILabelsLayer iLabelsLayer)
            iLabelsLayer.ParentVisible = visible;
          else if (layer is IWMSMapLayer iwmsMapLayer)
            iwmsMapLayer.ParentVisible = visible;
        }
      }
      VisibilityChangedDelegate visibilityChanged = this.VisibilityChanged;
      if (visibilityChanged == null)
        return;
      visibilityChanged(visible);
    }

    /// <summary>
    /// Stores the control on this group only; children that inherit it through MapControl see it at
    /// once.
    /// </summary>
    public void SetMap(Zentafen.Map.Map.WpfMapControl mapControl) => this.MapControl = mapControl;

    /// <summary>
    /// Detach and Release both just drop this group's own control, so MapControl then resolves
    /// through the parent, if any.
    /// </summary>
    public void Detach() => this.MapControl = null;

    public void Release(bool closeInternal = false) => this.MapControl = null;

    public int GetStartPosition()
    {
      if (this.MapControl == null)
        return -1;
      // Looks for this group among the map control's top-level layers; if found, it starts one
      // past the preceding entry, e.g. a preceding feature layer at Position 4 gives 5.
      for (int index = 0; index < this.MapControl.Layers.Count; ++index)
      {
        if (MapUtils.IsLayersEqual(this.MapControl.Layers[index], this))
        {
          if (index == 0)
            return 0;
          ILayer layer = this.MapControl.Layers[index - 1];
          switch (layer)
          {
            case GroupLayer groupLayer:
              // A preceding group contributes its own start position, computed recursively, plus
              // one.
              return groupLayer.GetStartPosition() + 1;
            case IFeatureLayer _:
              return ((IFeatureLayer) layer).Position + 1;
            case IRasterLayer _:
              return ((IRasterLayer) layer).Position + 1;
            case IWMSMapLayer _:
              return ((IWMSMapLayer) layer).Position + 1;
            default:
              // Any other preceding layer type, such as a labels layer, throws
              // ApplicationException.
              throw new ApplicationException("Unhandled layer!");
          }
        }
      }
      // A group not found at top level starts one past its parent's start; the cast requires the
      // parent to be a GroupLayer.
      return this.ParentGroupLayer != null ? ((GroupLayer) this.ParentGroupLayer).GetStartPosition() + 1 : -1;
    }

    public int GetMinimumPosition()
    {
      lock (this.Layer.GetLockObject())
      {
        // Depth-first in collection order, this returns the first position that is not -1, which
        // need not be the smallest value in the subtree.
        foreach (ILayer layer in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
        {
          if (layer is IGroupLayer iGroupLayer)
          {
            int minimumPosition = iGroupLayer.GetMinimumPosition();
            if (minimumPosition != -1)
              return minimumPosition;
          }
          if (layer.Position != -1)
            return layer.Position;
        }
      }
      return -1;
    }

    public int? GetMinPosition()
    {
      List<ILayer> list = new List<ILayer>();
      lock (this.Layer.GetLockObject())
        list = Enumerable.ToList<ILayer>(Enumerable.Where<ILayer>(this.Layer, lyr => !(lyr is GroupLayer) && lyr.Valid));
      // Null when no such child exists; positions 2, 5 and 3 give 2 here and 5 from
      // GetMaxPosition.
      return list.Count <= 0 ? new int?() : new int?(Enumerable.Min(list.Select<ILayer, int>(lyr => lyr.Position)));
    }

    public int? GetMaxPosition()
    {
      List<ILayer> list = new List<ILayer>();
      lock (this.Layer.GetLockObject())
        list = Enumerable.ToList<ILayer>(Enumerable.Where<ILayer>(this.Layer, lyr => !(lyr is GroupLayer) && lyr.Valid));
      return list.Count <= 0 ? new int?() : new int?(Enumerable.Max<ILayer>(list, lyr => lyr.Position));
    }

    public int GetPosLayerCount(IGroupLayer groupLayer, ILayer layer, out bool layerFound)
    {
      int posLayerCount = 0;
      layerFound = false;
      lock (this.Layer.GetLockObject())
      {
        // Counts the non-group layers before the target in depth-first order, adding nested
        // groups' counts; only a Position greater than 0 counts, so a layer at position 0 is
        // skipped.
        foreach (ILayer layer1 in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
        {
          if (layer1 is GroupLayer groupLayer1)
          {
            // The nested call resets layerFound, so it is true afterwards only if the target lay
            // in that subgroup, which ends the walk.
            posLayerCount += groupLayer1.GetPosLayerCount(groupLayer1, layer, out layerFound);
            if (layerFound)
              break;
          }
          else
          {
            if (MapUtils.IsLayersEqual(layer1, layer))
            {
              layerFound = true;
              break;
            }
            if (layer1.Position > 0)
              ++posLayerCount;
          }
        }
      }
      return posLayerCount;
    }

    public int GetPosLayerCountInGroup(ILayer layer, out bool layerFound)
    {
      int layerCountInGroup = 0;
      layerFound = false;
      // Unlike GetPosLayerCount, this takes no lock, skips labels layers and also counts Position
      // 0: children at positions 0, -1 and 3 before the target give 2.
      foreach (ILayer layer1 in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
      {
        if (layer1 is GroupLayer groupLayer)
        {
          layerCountInGroup += groupLayer.GetPosLayerCountInGroup(layer, out layerFound);
          if (layerFound)
            break;
        }
        else
        {
          if (MapUtils.IsLayersEqual(layer1, layer))
          {
            layerFound = true;
            break;
          }
          if (!(layer1 is ILabelsLayer) && layer1.Position >= 0)
            ++layerCountInGroup;
        }
      }
      return layerCountInGroup;
    }

    public ILayer FindChildLayerById(string mapId)
    {
      lock (this.Layer.GetLockObject())
      {
        foreach (ILayer layer in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
        {
          // Only feature, raster and WMS layers are matched by UniqueId; groups are searched into
          // but never returned, and labels layers are skipped.
          switch (layer)
          {
            case GroupLayer _:
              ILayer childLayerById = ((GroupLayer) layer).FindChildLayerById(mapId);
              if (childLayerById == null)
                continue;
              return childLayerById;
            case IFeatureLayer _ when ((IFeatureLayer) layer).UniqueId == mapId:
              return layer;
            case IRasterLayer _ when ((IRasterLayer) layer).UniqueId == mapId:
              return layer;
            case IWMSMapLayer _ when ((IWMSMapLayer) layer).UniqueId == mapId:
              return layer;
            default:
              continue;
          }
        }
      }
      return null;
    }

    public IDataSourceLayer GetDataSourceLayer(string mapLayerId)
    {
      foreach (ILayer layer in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
      {
        // Any layer whose UniqueId matches ends the search, a group included; if that layer is not
        // an IDataSourceLayer, the result is null.
        if (layer.UniqueId == mapLayerId)
          return layer as IDataSourceLayer;
        if (layer is IGroupLayer iGroupLayer)
        {
          IDataSourceLayer dataSourceLayer = iGroupLayer.GetDataSourceLayer(mapLayerId);
          if (dataSourceLayer != null)
            return dataSourceLayer;
        }
      }
      return null;
    }

    public void RepositionLayer(IGroupLayer groupLayer)
    {
    }

    public List<ILayer> GetChildLayersAsFlattenedList()
    {
      List<ILayer> layers = new List<ILayer>();
      // Returns leaf layers depth-first in collection order; the group nodes themselves are left
      // out.
      foreach (ILayer layer in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
      {
        if (layer is GroupLayer groupLayer)
          groupLayer.CollectChildLayers(ref layers);
        else
          layers.Add(layer);
      }
      return layers;
    }

    /// <summary>
    /// Appends into the caller's list, so a single list gathers every level.
    /// </summary>
    internal void CollectChildLayers(ref List<ILayer> layers)
    {
      foreach (ILayer layer in (System.Collections.ObjectModel.Collection<ILayer>) this.Layer)
      {
        if (layer is GroupLayer groupLayer)
          groupLayer.CollectChildLayers(ref layers);
        else
          layers.Add(layer);
      }
    }
  }
}
