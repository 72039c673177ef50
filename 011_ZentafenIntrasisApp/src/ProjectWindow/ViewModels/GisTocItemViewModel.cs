/*
 * Backs one node of a map's table-of-contents tree. Each instance wraps one object (the root layer
 * list, a vector, raster, labels, group or WMS layer, a WMS capability sub-layer, a style
 * placeholder or a symbol) and exposes typed views of it through `as` casts. Constructors derive
 * the node type and the initial check, expansion and active state from that object, and most of
 * them attach the node to the given parent. Static helpers and recursive instance methods search,
 * flatten, compare and reorder the tree. Setters raise PropertyChanged using the static *Property
 * name strings so bound views refresh.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Enums;
using Zentafen.Map.Entities;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Imaging;
using BitmapSource = System.Windows.Media.Imaging.BitmapSource;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System;
using System.Linq;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using MapWinGIS;
using Zentafen.Map.QGis;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Parent and Children links must be kept consistent by callers. Constructors that take a
    /// parent usually append themselves to it. InsertChildNode sets Parent after inserting.
    /// UpdateParent rewrites only the back link.
    /// </summary>
    [DebuggerDisplay("GisTocItemViewModel# Name={Name}, NodeType={NodeType}")]
    public class GisTocItemViewModel : BaseViewModel, ILayerHolder
    {
        /// <summary>
        /// Invoked once near the end of every constructor that receives it, with the node's own
        /// fields already set, so the returned menu can depend on NodeType and the node data. A
        /// null builder leaves ContextMenu null.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(GisTocItemViewModel sender);

        /// <summary>
        /// Backing fields are hidden from the debugger so only the public properties show.
        /// Constructors write some of them directly, which skips change notifications and the
        /// IsChecked guard.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _showIcon;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExpanded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSelected;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isCheckable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isChecked;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _enabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _active;
        /// <summary>
        /// The single object this node stands for. Every typed property below is an `as` cast of
        /// it, so which of them are non-null depends only on the runtime type stored here.
        /// </summary>
        private object _nodeData;

        /// <summary>
        /// Stored by the WMS, group-layer and QLR capability constructors. LayerHandle uses it only
        /// when the node data is not an ILayer, and falls back to -1 after it.
        /// </summary>
        private readonly int? _layerHandle;
        /// <summary>
        /// Set only by the vector and labels constructors. GetGeoObjectType checks it before its
        /// Raster and NotSet fallbacks.
        /// </summary>
        private readonly GeoObjectType? _geoObjectType;

        /// <summary>
        /// Names passed to OnPropertyChanged. Because they come from nameof, they stay in step with
        /// the property names if those are renamed.
        /// </summary>
        public static string NameProperty { get { return nameof(Name); } }
        public static string IconProperty { get { return nameof(Icon); } }
        public static string IconWidthProperty { get { return nameof(IconWidth); } }
        public static string IconHeightProperty { get { return nameof(IconHeight); } }
        public static string ChildrenProperty { get { return nameof(Children); } }

        public static string ShowIconProperty { get { return nameof(ShowIcon); } }
        public static string IsCheckableProperty { get { return nameof(IsCheckable); } }
        public static string IsExpandedProperty { get { return nameof(IsExpanded); } }
        public static string IsSelectedProperty { get { return nameof(IsSelected); } }
        public static string IsCheckedProperty { get { return nameof(IsChecked); } }
        public static string EnabledProperty { get { return nameof(Enabled); } }
        public static string ActiveProperty { get { return nameof(Active); } }

        public TocTreeItemNodeType NodeType { get; protected set; }
        public virtual string Name { get; private set; }
        public BitmapSource Icon { get; protected set; }
        /// <summary>
        /// Falls back to 16 when Icon is null. Because these values derive from Icon, every Icon
        /// change must also notify IconWidth and IconHeight, as SetIcon, UpdateSymbol and
        /// RefreshLayerValid do.
        /// </summary>
        public double IconWidth => Icon?.Width ?? 16;
        public double IconHeight => Icon?.Height ?? 16;
        /// <summary>
        /// Assigned by every constructor and never replaced, so bindings to the collection stay
        /// valid. Reordering goes through Move, which keeps the same item instances.
        /// </summary>
        public ObservableCollection<GisTocItemViewModel> Children { get; }
        public GisTocItemViewModel Parent { get; private set; }
        public List<MenuItem> ContextMenu { get; protected set; }

        public bool ShowIcon
        {
            get { return _showIcon; }
            private set
            {
                _showIcon = value;
                OnPropertyChanged(ShowIconProperty);
            }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // An unchanged value returns early, so no notification fires. A real change is
                // also written back to the wrapped ILayer, so the layer's Expanded state follows
                // the tree.
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                OnPropertyChanged(IsExpandedProperty);
                if (Layer != null)
                    Layer.Expanded = value;
            }

        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }
        public bool IsCheckable
        {
            get { return _isCheckable; }
            private set
            {
                if (_isCheckable == value)
                    return;
                _isCheckable = value;
                OnPropertyChanged(IsCheckableProperty);
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Ignored on nodes that are not checkable, such as the root, symbols and WMS
                // styles. For this reason constructors set _isChecked directly when they need an
                // initial value.
                if (_isChecked == value || !IsCheckable)
                    return;
                _isChecked = value;
                OnPropertyChanged(IsCheckedProperty);
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Unlike the other setters, this one notifies even when the value is unchanged.
                _enabled = value;
                OnPropertyChanged(EnabledProperty);
            }
        }

        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active == value)
                    return;
                _active = value;
                OnPropertyChanged(ActiveProperty);
            }
        }

        /// <summary>
        /// Bold only for the root Layers node whose name equals the translated Layers string. A
        /// root built with any other name renders normal.
        /// </summary>
        public FontWeight FontWeight => NodeType == TocTreeItemNodeType.Layers && Name == Translations.Strings.Layers ? FontWeights.Bold : FontWeights.Normal;

        /// <summary>
        /// Example: a WMS node built with handle 5 whose data is not an ILayer reports 5. A symbol
        /// node with neither an ILayer nor a stored handle reports -1.
        /// </summary>
        public int LayerHandle => Layer?.LayerHandle ?? _layerHandle ?? -1;
        public Shapefile Shapefile => _nodeData as Shapefile;
        public OgrLayer OgrLayer => _nodeData as OgrLayer;
        public MapWinGIS.Image ImageLayer => _nodeData as MapWinGIS.Image;
        /// <summary>
        /// Falls back to the WmsLayer held by a wrapped IWMSMapLayer, cast to WmsLayer. It is null
        /// when that inner layer is of another type.
        /// </summary>
        public WmsLayer WmsLayer => _nodeData as WmsLayer ?? WmsMapLayer?.WmsLayer as WmsLayer;
        public IWMSMapLayer WmsMapLayer => _nodeData as IWMSMapLayer;
        /// <summary>
        /// A WmsGroupLayer node yields its capability layer here, so nodes from both WMS
        /// child-layer constructors answer this property.
        /// </summary>
        public WmsCapLayer WmsCapLayer => _nodeData as WmsCapLayer ?? (_nodeData as WmsGroupLayer)?.WmsCapLayer;
        public IFeatureLayer FeatureLayer => _nodeData as IFeatureLayer;
        public IRasterLayer RasterLayer => _nodeData as IRasterLayer;
        public IGroupLayer GroupLayer => _nodeData as IGroupLayer;
        public ILabelsLayer LabelsLayer => _nodeData as ILabelsLayer;
        public ILayer Layer => _nodeData as ILayer;
        public GISViewViewModel GISViewViewModel => _nodeData as GISViewViewModel;

        public bool IsGroupLayer => NodeType is TocTreeItemNodeType.GroupLayer or TocTreeItemNodeType.RasterGroupLayer;
        /// <summary>
        /// Compares by reference against the first or last sibling. A node without a parent is
        /// neither first nor last.
        /// </summary>
        public bool IsFirstInParent => Parent?.Children != null && Parent.Children.First() == this;
        public bool IsLastInParent => Parent?.Children != null && Parent.Children.Last() == this;
        public bool IsSymbol => NodeType is TocTreeItemNodeType.Symbol or TocTreeItemNodeType.SymbolField;


        /// <summary>
        /// Depth-first test: true if any descendant at any depth is checked. This node's own state
        /// is not considered.
        /// </summary>
        public bool HaveCheckedSubNode() => Children.Any(child => child.IsChecked || child.HaveCheckedSubNode());

        /// <summary>
        /// Returns the following sibling, or null for a root node or a last child.
        /// </summary>
        public GisTocItemViewModel NextLayerInParentGroup()
        {
            if (Parent == null || IsLastInParent)
                return null;

            var idx = Parent.Children.IndexOf(this);
            return Parent.Children[idx + 1];
        }
        public SymbolInfo SymbolInfo { get; private set; }

        public bool IsWmsNodeWithStyleSubNode()
        {
            // The `is ... or ...` pattern binds before &&, so this requires a WMS node type and an
            // expanded node. All returns true on an empty Children list, so an expanded WMS node
            // with no children also counts.
            if (NodeType is TocTreeItemNodeType.WmsLayer or TocTreeItemNodeType.WmsChildLayer && IsExpanded)
                return Children.All(n => n.NodeType == TocTreeItemNodeType.WmsStyle);

            return false;
        }

        /// <summary>
        /// Pre-order search through whole subtrees. A node matches by handle only when the handle
        /// is not -1. When both handles are -1, the node must wrap the same ILayer reference.
        /// Example: a layer with handle 3 matches the first node reporting 3, while a layer with
        /// handle -1 never matches a node reporting 3.
        /// </summary>
        public static GisTocItemViewModel FindNode(IEnumerable<GisTocItemViewModel> items, ILayer layer)
        {
            foreach (var item in items)
            {
                if (item.LayerHandle == -1 && layer.LayerHandle == -1)
                {
                    if (item.Layer == layer) return item;
                }
                else if (item.LayerHandle == layer.LayerHandle && layer.LayerHandle != -1)
                {
                    return item;
                }

                var result = FindNode(item.Children, layer);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Matches by reference on the node's IGroupLayer. The search is pre-order, so an outer
        /// match is returned before any nested one.
        /// </summary>
        public static GisTocItemViewModel FindNode(IEnumerable<GisTocItemViewModel> items, IGroupLayer groupLayer)
        {
            foreach (var item in items)
            {
                if (item.GroupLayer == groupLayer)
                    return item;

                var result = FindNode(item.Children, groupLayer);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Flattens in pre-order and includes the given items themselves. Example: root R with
        /// children A (which has child A1) and B gives R, A, A1, B.
        /// </summary>
        public static List<GisTocItemViewModel> GetAllChildren(IEnumerable<GisTocItemViewModel> items)
        {
            List<GisTocItemViewModel> allChildren = new List<GisTocItemViewModel>();
            foreach (var item in items)
            {
                allChildren.Add(item);
                var children = GetAllChildren(item.Children);
                if (children.Any())
                    allChildren.AddRange(children);
            }
            return allChildren;
        }

        internal GeoObjectType GetGeoObjectType()
        {
            // Symbol nodes take their parent layer's type. Other nodes use the type stored at
            // construction, then Raster for raster nodes, else NotSet.
            if (NodeType == TocTreeItemNodeType.Symbol)
                return Parent.GetGeoObjectType();
            else if (_geoObjectType != null)
                return _geoObjectType.Value;
            else if (NodeType == TocTreeItemNodeType.RasterLayer)
                return GeoObjectType.Raster;
            else
                return GeoObjectType.NotSet;
        }

        /// <summary>
        /// Walks upward to the nearest node, itself included, whose handle is not -1, so symbol and
        /// style nodes resolve to their layer's handle. Returns -1 when no node on the way up has a
        /// handle.
        /// </summary>
        internal int GetLayerHandle()
        {
            if (LayerHandle != -1)
                return LayerHandle;

            if (Parent != null)
                return Parent.GetLayerHandle();
            else
                return -1;
        }

        internal void UpdateSymbol(SymbolInfo symbolInfo)
        {
            // Only symbol nodes may be updated. Any other type throws before anything changes.
            if (NodeType != TocTreeItemNodeType.Symbol)
                throw new ApplicationException("Invalid NodeType!");
            Name = symbolInfo.SymbolText;
            OnPropertyChanged(NameProperty);
            Icon = symbolInfo.SymbolIcon;
            OnPropertyChanged(IconProperty);
            OnPropertyChanged(IconWidthProperty);
            OnPropertyChanged(IconHeightProperty);
            // The new symbol replaces the node data and is also copied into the stored SymbolInfo
            // and its ValueSymbol, so all three refer to the same symbol afterwards.
            _nodeData = symbolInfo.Symbol;
            if (SymbolInfo != null)
                SymbolInfo.Symbol = symbolInfo.Symbol;
            if (SymbolInfo?.ValueSymbol != null)
                SymbolInfo.ValueSymbol.Symbol = symbolInfo.Symbol;
        }

        /// <summary>
        /// Builds one child symbol node; the child constructor appends it to Children and sets its
        /// Parent. An info with an icon becomes a Symbol node, one without an icon a SymbolField
        /// node. The handler is subscribed on the child so the caller hears about its property
        /// changes.
        /// </summary>
        internal void SetSymbolInfo(SymbolInfo symbolInfo, ContextMenuBuilder contextMenuBuilder, PropertyChangedEventHandler nodePropertyChanged, bool clearExistingSymbols = true)
        {
            // SetSymbolInfos passes false so it can clear once and then append several children in
            // turn.
            if (clearExistingSymbols)
                Children.Clear();

            var node = new GisTocItemViewModel(symbolInfo.SymbolIcon != null ? TocTreeItemNodeType.Symbol : TocTreeItemNodeType.SymbolField,
                    symbolInfo.SymbolText, symbolInfo.SymbolIcon, symbolInfo.Symbol, this, contextMenuBuilder);
            node.PropertyChanged += nodePropertyChanged;
            node.SymbolInfo = symbolInfo;
        }

        public void SetSymbolInfos(List<SymbolInfo> symbolInfos, ContextMenuBuilder contextMenuBuilder, PropertyChangedEventHandler nodePropertyChanged)
        {
            Children.Clear();
            // Null entries are skipped. The order of the remaining infos becomes the order of the
            // children.
            foreach (var symbolInfo in symbolInfos.Where(symInfo => symInfo != null))
            {
                SetSymbolInfo(symbolInfo, contextMenuBuilder, nodePropertyChanged, false);
            }
        }
        /// <summary>
        /// Reorders this node among its siblings using sort positions keyed by layer UniqueId.
        /// Nodes without a layer, nodes without a key and only children stay where they are.
        /// </summary>
        public void UpdateInQlrLayerOrder(SortedList<string, int> slSortOrder)
        {
            if (Layer == null || !slSortOrder.ContainsKey(Layer.UniqueId))
                return;

            if (Parent.Children.Count == 1)
                return;

            int wantedIndex = GetWantedNodeIndex(slSortOrder);
            int nodeIndex = Parent.Children.IndexOf(this);
            if (nodeIndex != wantedIndex)
                Parent.Children.Move(nodeIndex, wantedIndex);
        }

        /// <summary>
        /// Returns the index of the first sibling whose sort position is at least this node's.
        /// Siblings without a key count as -1. Example: siblings A, B, C with positions 2, 0, 1,
        /// for node C (1): A has 2 &gt;= 1, so the wanted index is 0 and C moves to the front,
        /// giving C, A, B. This node always passes its own test, so it can only move toward the
        /// front.
        /// </summary>
        private int GetWantedNodeIndex(SortedList<string, int> slSortOrder)
        {
            List<string> layerIDs = Parent.Children.Select(n => n.Layer.UniqueId).ToList();
            List<int> listOrder = layerIDs.Select(id => slSortOrder.GetValueOrDefault(id, -1)).ToList();

            int currIdx = layerIDs.IndexOf(Layer.UniqueId);
            int layerOrder = listOrder[currIdx];

            foreach (var node in Parent.Children)
            {
                int id = layerIDs.IndexOf(node.Layer.UniqueId);
                if (listOrder[id] >= layerOrder)
                    return Parent.Children.IndexOf(node);
            }
            return Parent.Children.Count - 1;
        }

        /// <summary>
        /// Rewrites only the back link. The node is neither removed from the old parent's Children
        /// nor added to the new one's.
        /// </summary>
        public void UpdateParent(GisTocItemViewModel newParent)
        {
            Parent = newParent;
        }

        public void UpdateName(string name)
        {
            // The new name goes to the wrapped layer when there is one, otherwise to the symbol
            // info's text, so the underlying object keeps the same name as the tree.
            Name = name;
            if (Layer != null)
                Layer.Name = name;
            else
                SymbolInfo?.SymbolText = name;
            OnPropertyChanged(NameProperty);
        }

        public void SetIcon(BitmapSource icon)
        {
            Icon = icon;
            // ShowIcon follows whether the icon is null. The size properties are notified because
            // they derive from Icon.
            ShowIcon = Icon != null;
            OnPropertyChanged(IconProperty);
            OnPropertyChanged(ShowIconProperty);
            OnPropertyChanged(IconWidthProperty);
            OnPropertyChanged(IconHeightProperty);
        }
        /// <summary>
        /// Returns the nearest ancestor whose node data is an ILayer, skipping non-layer parents.
        /// Returns null at the root.
        /// </summary>
        public ILayer GetParentLayer() => Parent == null ? null : Parent.Layer ?? Parent.GetParentLayer();

        public void InsertChildNode(int index, GisTocItemViewModel nodeItem)
        {
            // Inserts when index lies in 0..Count, where Count itself means the end. Both -1 and
            // any larger index append. Example: with 3 children, index 3 inserts last and index 5
            // appends.
            if (index != -1 && Children.Count >= index)
                Children.Insert(index, nodeItem);
            else
                Children.Add(nodeItem);
            nodeItem.Parent = this;
        }

        public void RefreshLayerValid()
        {
            // Only layer nodes are handled. An invalid layer gets the small exclamation icon; a
            // valid one loses whatever icon it had.
            if (Layer == null)
                return;

            Icon = !Layer.Valid ? ImageCacheMgr.GetImage("ExclamationMini") : null;
            ShowIcon = Icon != null;
            OnPropertyChanged(IconProperty);
            OnPropertyChanged(IconWidthProperty);
            OnPropertyChanged(IconHeightProperty);
        }

        public void UpdateScaleStatus(double scale)
        {
            // Recomputes Active over the whole subtree for a map scale. The root is always active.
            // A QLR group with an invalid source, or an invalid layer, keeps its current Active
            // value. Other non-layer nodes become active, and valid layers follow IsScaleVisible.
            if (NodeType == TocTreeItemNodeType.Layers)
                Active = true;
            else if ((GroupLayer == null || !GroupLayer.IsQlrGroupLayer || !GroupLayer.InvalidSource)
                     && (Layer == null || Layer.Valid))
                Active = Layer == null || Layer.IsScaleVisible(scale);

            foreach (var child in Children)
                child.UpdateScaleStatus(scale);
        }

        public bool IsLastNode()
        {
            // True only if this node and every ancestor are last among their siblings, with the
            // Layers root always passing. Example: the last child of a group that is not itself
            // last returns false.
            if (!IsLastInParent && NodeType != TocTreeItemNodeType.Layers)
                return false;

            return Parent == null || Parent.IsLastNode();
        }

        public GisTocItemViewModel GetTopNode() => Parent != null ? Parent.GetTopNode() : this;

        /// <summary>
        /// Walks every ancestor up to the root. A node is never a child of itself.
        /// </summary>
        public bool IsChildOf(GisTocItemViewModel srcItem)
        {
            if (Parent == null)
                return false;
            if (srcItem == Parent)
                return true;
            return Parent.IsChildOf(srcItem);
        }

        /// <summary>Whether a node above this one is of the given type.</summary>
        public bool IsChild(TocTreeItemNodeType nodeType) => Parent != null && (Parent.NodeType == nodeType || Parent.IsChild(nodeType));

        /// <summary>
        /// Follows last children downward to the final node of this subtree in pre-order, or this
        /// node when it has no children.
        /// </summary>
        public GisTocItemViewModel GetLastChildNode() => Children.Count != 0 ? Children.Last().GetLastChildNode() : this;

        /// <summary>
        /// Counts nodes in pre-order below this one through the shared ref counter and returns the
        /// count when node is reached, giving a 1-based pre-order index. Example: for a root with
        /// children A (which has child A1) and B, A is 1, A1 is 2 and B is 3. Returns null when
        /// node is not in this subtree.
        /// </summary>
        public int? GetNodePosition(GisTocItemViewModel node, ref int level)
        {
            foreach (var child in Children)
            {
                level++;
                if (child == node)
                    return level;

                var position = child.GetNodePosition(node, ref level);
                if (position.HasValue)
                    return position.Value;
            }
            return null;
        }

        public bool IsHigherThan(GisTocItemViewModel node)
        {
            // Ancestors rank higher than their descendants. Otherwise both positions are taken
            // from the same top node, and a null position makes the comparison false.
            if (node.IsChildOf(this))
                return true;
            if (IsChildOf(node))
                return false;

            var topNode = GetTopNode();
            // Each lookup gets its own counter starting at 0, so the two positions are independent
            // pre-order indexes.
            int thisLevel = 0;
            int nodeLevel = 0;
            int? thisPosition = topNode.GetNodePosition(this, ref thisLevel);
            int? nodePosition = topNode.GetNodePosition(node, ref nodeLevel);
            return thisPosition < nodePosition;
        }

        public bool IsFirstHalfChild(GisTocItemViewModel childItem, bool includeMiddle = false)
        {
            if (childItem.Parent != this)
                return false;

            // Without includeMiddle the position gets +0.5, so the middle child of an odd count is
            // first-half only with includeMiddle. Example: 3 children, index 1: 1.5 > 1.5 is false
            // without it, and 1.5 > 1 is true with it. With 4 children, index 1 is first half (2 >
            // 1.5).
            double position = Children.IndexOf(childItem) + (includeMiddle ? 0d : 0.5);
            return Children.Count / 2d > position;
        }

        public bool IsSecondHalfChild(GisTocItemViewModel childItem, bool includeMiddle = false)
        {
            if (childItem.Parent != this)
                return false;

            // Mirrors IsFirstHalfChild. Example: 3 children, index 1 gives 1.5 <= 1 (false)
            // without includeMiddle and 1.5 <= 1.5 (true) with it. With 4 children, index 2 is
            // second half (2 <= 2). Nodes that are not children return false from both methods.
            double position = Children.IndexOf(childItem) + (includeMiddle ? 0.5 : 0d);
            return Children.Count / 2d <= position;
        }

        public bool ParentIsQlrGroupLayer()
        {
            var groupLayer = Parent?.GroupLayer;
            return groupLayer != null && groupLayer.IsQlrGroupLayer;
        }

        public void SetChildNodeIndex(GisTocItemViewModel nodeItem, int idx)
        {
            int currentIdx = Children.IndexOf(nodeItem);
            // Does nothing when nodeItem is not a child or is already at idx.
            if (currentIdx == -1 || currentIdx == idx)
                return;
            Children.Move(currentIdx, idx);
        }

        public bool AllowRepair()
        {
            // A group is repairable when any of its sub-layers is invalid, and never when it has
            // no sub-layer list. Any other layer is repairable when it is itself invalid.
            if (Layer is IGroupLayer groupLayer)
            {
                var layers = groupLayer.Layer;
                if (layers == null)
                    return false;
                return layers.Any(lyr => !lyr.Valid);
            }
            return !Layer.Valid;
        }

        public GisTocItemViewModel(GISViewViewModel gisViewViewModel, string name, ContextMenuBuilder contextMenuBuilder)
        {
            NodeType = TocTreeItemNodeType.Layers;
            Name = name;
            // The root is not checkable and starts active.
            IsCheckable = false;
            _isChecked = false;
            _nodeData = gisViewViewModel;

            Icon = ImageCacheMgr.GetImage("LayerGroup16");
            ShowIcon = Icon != null;
            Children = new ObservableCollection<GisTocItemViewModel>();
            _active = true;
            // Node data ends up as a TocLayersGroupLayer built over this node's own Children
            // collection.
            _nodeData = new TocLayersGroupLayer(Children);

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public GisTocItemViewModel(string layerName, IFeatureLayer ftLayer, GeoObjectType geoObjectType,
            GisTocItemViewModel parentNode, ContextMenuBuilder contextMenuBuilder)
        {
            // Vector nodes start checked and active and remember their geometry type. They append
            // themselves to the parent when one is given.
            Name = layerName;
            _nodeData = ftLayer;
            _geoObjectType = geoObjectType;
            NodeType = TocTreeItemNodeType.VectorLayer;
            IsCheckable = true;
            _isChecked = true;
            Children = new ObservableCollection<GisTocItemViewModel>();
            parentNode?.Children.Add(this);
            Parent = parentNode;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public GisTocItemViewModel(string layerName, IRasterLayer rasterLayer, GisTocItemViewModel parentNode, ContextMenuBuilder contextMenuBuilder)
        {
            // The name falls back to the raster file name, and the check mark mirrors the layer's
            // Visible flag.
            Name = layerName ?? Path.GetFileName(rasterLayer.Filename);
            _nodeData = rasterLayer;
            NodeType = TocTreeItemNodeType.RasterLayer;
            IsCheckable = true;
            _isChecked = rasterLayer.Visible;
            Children = new ObservableCollection<GisTocItemViewModel>();
            parentNode?.Children.Add(this);
            Parent = parentNode;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public GisTocItemViewModel(string layerName, IWmsLayer wmsLayer, int layerHandle,
            GisTocItemViewModel parentNode, ContextMenuBuilder contextMenuBuilder)
        {
            // The name falls back to the file-name part of the WMS layer's name. The handle is
            // stored for LayerHandle's fallback.
            Name = layerName ?? Path.GetFileName(wmsLayer.Name);
            _nodeData = wmsLayer;
            _layerHandle = layerHandle;
            NodeType = TocTreeItemNodeType.WmsLayer;
            IsCheckable = true;
            _isChecked = true;
            Children = new ObservableCollection<GisTocItemViewModel>();
            parentNode?.Children.Add(this);
            Parent = parentNode;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public GisTocItemViewModel(string layerName, IWMSMapLayer wmsMapLayer, int layerHandle,
            GisTocItemViewModel parentNode, GISViewViewModel gisViewViewModel, ContextMenuBuilder contextMenuBuilder)
        {
            Name = layerName ?? Path.GetFileName(wmsMapLayer.WmsLayer.Name);
            _nodeData = wmsMapLayer;
            _layerHandle = layerHandle;
            NodeType = TocTreeItemNodeType.WmsLayer;
            IsCheckable = true;
            _isChecked = wmsMapLayer.Visible;
            // Set through the property, so the value is also written back to the layer when the
            // node data is an ILayer.
            IsExpanded = wmsMapLayer.Expanded;
            Children = new ObservableCollection<GisTocItemViewModel>();
            // The node is inserted at the same index it has in its parent group when it is found
            // there, so tree order matches group order. Otherwise it is appended.
            if (wmsMapLayer.ParentGroupLayer != null && wmsMapLayer.ParentGroupLayer.Layer.TryGetIndex(wmsMapLayer, out int idx))
                parentNode?.Children.Insert(idx, this);
            else
                parentNode?.Children.Add(this);
            Parent = parentNode;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);

            // A WMS child layer gets one unnamed WmsStyle placeholder child. Its styles are loaded
            // right away only when it opens expanded.
            if (wmsMapLayer.ChildLayer)
            {
                GisTocItemViewModel styleNode = new GisTocItemViewModel(TocTreeItemNodeType.WmsStyle,
                        "", null, wmsMapLayer, this, null);
                if (wmsMapLayer.Expanded)
                    GISViewTocViewModel.LoadNodeWmsStyle(this);
            }
            else
            {
                List<WmsGroupLayer> lstWmsGroupLayer = new List<WmsGroupLayer>();
                // While a layer tree group is being loaded, only sub-layers found in it are kept,
                // and their visibility and expansion are read from it. Without such a group, all
                // sub-layers are kept.
                var loadingLayerTreeGroup = gisViewViewModel.GISViewMapViewModel.GetLoadingLayerTreeGroup();
                List<string> lstVisibleLayer = new List<string>();
                SortedList<string, bool> slExpanded = new SortedList<string, bool>();
                if (wmsMapLayer.Layers.Count > 0)
                {
                    if (loadingLayerTreeGroup != null)
                    {
                        foreach (var wmsLayer in wmsMapLayer.Layers)
                        {
                            if (loadingLayerTreeGroup.FindSubLayerByName(wmsLayer.WmsCapLayer, false) is QGisLayerTreeGroupLayerTreeLayer qGisLayerTreeGroupLayerTreeLayer)
                            {
                                lstWmsGroupLayer.Add(wmsLayer);
                                if (qGisLayerTreeGroupLayerTreeLayer.Visible)
                                    lstVisibleLayer.Add(wmsLayer.Name);
                                // Sub-layer names must be unique here, because SortedList.Add
                                // throws on a repeated key.
                                slExpanded.Add(wmsLayer.Name, qGisLayerTreeGroupLayerTreeLayer.Expanded);
                            }
                        }
                    }
                    else
                    {
                        lstWmsGroupLayer = wmsMapLayer.Layers.ToList();
                    }
                }
                else
                {
                    // A layer with no sub-layers gets a single WmsStyle placeholder instead.
                    GisTocItemViewModel styleNode = new GisTocItemViewModel(TocTreeItemNodeType.WmsStyle,
                            "", null, wmsMapLayer, this, null);
                }

                // The source's comma-separated layer list. Example: "a,b" gives the names a and b.
                string[] wmsVisibleLayers = wmsMapLayer.WmsSource.Layers.Split(',');
                foreach (var wmsLayer in lstWmsGroupLayer)
                {
                    // That constructor sets Parent but does not add the node to Children, hence
                    // the explicit Add below. A name missing from slExpanded starts collapsed.
                    GisTocItemViewModel childWmsNode = new GisTocItemViewModel(wmsLayer.Name, wmsLayer, this, contextMenuBuilder);
                    childWmsNode.IsExpanded = slExpanded.GetValueOrDefault(wmsLayer.Name, false);
                    // A sub-layer with its own children is checked when its capability name is in
                    // the source list. Otherwise, if visibility came from the loading tree, it is
                    // checked when listed there. Failing both, it keeps its default checked state.
                    if (wmsLayer.WmsCapLayer.Layers.Count > 0)
                    {
                        bool visible = wmsVisibleLayers.Contains(wmsLayer.WmsCapLayer.Name);
                        childWmsNode.IsChecked = visible;
                    }
                    else
                    if (lstVisibleLayer.Count > 0)
                        childWmsNode.IsChecked = lstVisibleLayer.Contains(wmsLayer.Name);
                    Children.Add(childWmsNode);
                }
            }
        }

        public GisTocItemViewModel(string layerName, WmsGroupLayer wmsGroupLayer, GisTocItemViewModel parentNode,
            ContextMenuBuilder contextMenuBuilder)
        {
            // Sets Parent without adding itself to the parent's Children, so the caller must add
            // it.
            Name = layerName;
            _nodeData = wmsGroupLayer;
            NodeType = TocTreeItemNodeType.WmsChildLayer;
            IsCheckable = true;
            _isChecked = true;
            Children = new ObservableCollection<GisTocItemViewModel>();
            Parent = parentNode;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public GisTocItemViewModel(string layerName, WmsCapLayer wmsCapLayer, GisTocItemViewModel parentNode,
                ContextMenuBuilder contextMenuBuilder)
        {
            // Same as the WmsGroupLayer form but wraps the capability layer directly. It is also
            // not added to the parent's Children.
            Name = layerName;
            _nodeData = wmsCapLayer;
            NodeType = TocTreeItemNodeType.WmsChildLayer;
            IsCheckable = true;
            _isChecked = true;
            Children = new ObservableCollection<GisTocItemViewModel>();
            Parent = parentNode;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        /// <summary>
        /// Used for loading QLR
        /// </summary>
        public GisTocItemViewModel(WmsCapLayer wmsCapLayer, bool visible, GisTocItemViewModel parentNode, ContextMenuBuilder contextMenuBuilder)
        {
            // The capability Title becomes the name, the handle is fixed at -1 and the check mark
            // comes from the caller. Unlike the other capability constructor, this one appends
            // itself to the parent.
            this.Name = wmsCapLayer.Title;
            _nodeData = wmsCapLayer;
            _layerHandle = -1;
            NodeType = TocTreeItemNodeType.WmsChildLayer;
            IsCheckable = true;
            this._isChecked = visible;
            Children = new ObservableCollection<GisTocItemViewModel>();
            parentNode?.Children.Add(this);
            Parent = parentNode;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public GisTocItemViewModel(IGroupLayer groupLayer, int layerHandle, GisTocItemViewModel parentNode, ContextMenuBuilder contextMenuBuilder)
        {
            Name = groupLayer.Name;
            _nodeData = groupLayer;
            _layerHandle = layerHandle;
            // A WMS group layer becomes a WmsLayer node, and any other group a GroupLayer node.
            // Expansion set through the property is also written back to the layer.
            NodeType = groupLayer.LayerType == LayerType.WMSGroupLayer ? TocTreeItemNodeType.WmsLayer : TocTreeItemNodeType.GroupLayer;
            IsCheckable = true;
            _isChecked = groupLayer.Visible;
            IsExpanded = groupLayer.Expanded;
            Children = new ObservableCollection<GisTocItemViewModel>();
            parentNode?.Children.Add(this);
            Parent = parentNode;
            // An invalid source makes the node start inactive with the large exclamation icon.
            // UpdateScaleStatus then keeps that state for QLR groups.
            _active = !groupLayer.InvalidSource;
            if (groupLayer.InvalidSource)
                Icon = ImageCacheMgr.GetImage("Exclamation");
            ShowIcon = Icon != null;
            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);

        }

        public GisTocItemViewModel(string layerName, ILabelsLayer labelsLayer, GisTocItemViewModel parentNode, ContextMenuBuilder contextMenuBuilder)
        {
            Name = layerName;
            _nodeData = labelsLayer;
            // Shown as a vector node carrying the labels layer's geometry type. An invalid layer
            // starts inactive with an exclamation icon.
            _geoObjectType = labelsLayer.GeoObjectType;
            NodeType = TocTreeItemNodeType.VectorLayer;
            IsCheckable = true;
            _isChecked = labelsLayer.Visible;
            Children = new ObservableCollection<GisTocItemViewModel>();
            parentNode?.Children.Add(this);
            Parent = parentNode;
            _active = labelsLayer.Valid;
            if (!labelsLayer.Valid)
                Icon = ImageCacheMgr.GetImage("Exclamation");
            ShowIcon = Icon != null;
            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        /// <summary>
        /// Creates a Node of the given type, e.g. "TocTreeItemNodeType.Symbol", "TocTreeItemNodeType.SymbolField" or "TocTreeItemNodeType.WmsStyle"
        /// </summary>
        /// <param name="nodeType"></param>
        /// <param name="name"></param>
        /// <param name="icon"></param>
        /// <param name="nodeData"></param>
        /// <param name="parentNode"></param>
        /// <param name="contextMenuBuilder"></param>
        public GisTocItemViewModel(TocTreeItemNodeType nodeType, string name, BitmapSource icon, object nodeData,
            GisTocItemViewModel parentNode, ContextMenuBuilder contextMenuBuilder)
        {
            NodeType = nodeType;
            Name = name;
            Children = new ObservableCollection<GisTocItemViewModel>();
            Parent = parentNode;
            parentNode?.Children.Add(this);
            Icon = icon;
            ShowIcon = icon != null;
            // Symbol, SymbolField and WmsStyle nodes are not checkable, so IsChecked stays false
            // on them. Other node types start checkable but unchecked.
            IsCheckable = nodeType != TocTreeItemNodeType.Symbol && nodeType != TocTreeItemNodeType.SymbolField
                               && nodeType != TocTreeItemNodeType.WmsStyle;
            _nodeData = nodeData;
            _active = true;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }
    }
}
