using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using AxMapWinGIS;
using MapWinGIS;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map.Events;
using Zentafen.SystemUtils;
using Cursor = System.Windows.Forms.Cursor;

namespace Zentafen.Map.Map
{
    /// <summary>
    /// The WPF map: a MapHostControl holding the map engine's AxMap (kept per map id by
    /// AxMapControlManager), the tree of layers drawn on it and the active map tool. The map's
    /// drawing order is the tree's order of leaf layers: Layers[0] draws first (position 0).
    /// </summary>
    public partial class WpfMapControl : UserControl
    {
        private readonly MapHostControl _host = new MapHostControl();
        private readonly HashSet<int> _reprojectedLayers = new HashSet<int>();
        private Cursor _panCursor, _identifyCursor, _zoomInCursor, _zoomOutCursor;

        public WpfMapControl()
        {
            Content = _host;
            Layers = new LayerCollection();
        }

        #region Properties

        public Guid Id { get; private set; }
        public AxMap Map { get; private set; }
        public bool InitializationDone { get; private set; }

        /// <summary>The top level of the layer tree.</summary>
        public LayerCollection Layers { get; }

        public ToolBase CurrentTool { get; private set; }

        public int MapHandle => Map?.Handle.ToInt32() ?? 0;
        public int LayerCount => Map?.NumLayers ?? 0;

        public Extents Extents
        {
            get => Map?.Extents;
            set { if (Map != null) Map.Extents = value; }
        }

        public GeoProjection GeoProjection
        {
            get => Map?.GeoProjection;
            set { if (Map != null) Map.GeoProjection = value; }
        }

        public double CurrentScale
        {
            get => Map?.CurrentScale ?? 0;
            set { if (Map != null) Map.CurrentScale = value; }
        }

        public tkUnitsOfMeasure MapUnits
        {
            get => Map?.MapUnits ?? tkUnitsOfMeasure.umMeters;
            set { if (Map != null) Map.MapUnits = value; }
        }

        /// <summary>The cursor the current tool set (Sketch while sketching a new feature); Default after a tool change.</summary>
        public Commands.CursorType MapCursor { get; set; }

        #endregion

        #region Events

        public event EventHandler<LayerCollectionEventArgs> OnLayerAdded;
        public event EventHandler<LayerCollectionEventArgs> OnLayerRemoved;
        public event EventHandler<LayerMovedEventArgs> OnLayerReordered;
        public event EventHandler<ExtentUpdatedArgs> OnExtentUpdated;
        public event EventHandler ExtentsChanged;
        public event EventHandler<MapMouseArgs> OnMouseDown;
        public event EventHandler<MapMouseArgs> OnMouseMove;
        public new event System.Windows.Forms.MouseEventHandler MouseUp;
        public new event EventHandler MouseDoubleClick;
        public event _DMapEvents_SelectionChangedEventHandler OnSelectionChanged;
        public event _DMapEvents_AfterDrawingEventHandler OnAfterDraw;
        public event _DMapEvents_AfterLayersEventHandler OnAfterLayers;
        public event _DMapEvents_TilesLoadedEventHandler TilesLoaded;

        #endregion

        /// <summary>
        /// Gets (or makes) the map for mapId, keeps the tool cursors and routes the map's events to
        /// this control's. Does nothing when already done or when no map can be made (engine off).
        /// </summary>
        public AxMap Initialize(Guid mapId, Cursor panCursor = null, Cursor identifyCursor = null, Cursor zoomInCursor = null, Cursor zoomOutCursor = null)
        {
            if (InitializationDone) return Map;
            Id = mapId;
            Map = _host.Initialize(mapId);
            if (Map == null) return null;
            _panCursor = panCursor;
            _identifyCursor = identifyCursor;
            _zoomInCursor = zoomInCursor;
            _zoomOutCursor = zoomOutCursor;

            Map.SendMouseDown = Map.SendMouseMove = Map.SendMouseUp = true;
            Map.MouseDownEvent += (s, e) => OnMouseDown?.Invoke(this, ToMapArgs(e.button, e.shift, e.x, e.y));
            Map.MouseMoveEvent += (s, e) => OnMouseMove?.Invoke(this, ToMapArgs(e.button, e.shift, e.x, e.y));
            Map.MouseUpEvent += (s, e) => MouseUp?.Invoke(this, new System.Windows.Forms.MouseEventArgs(ToButtons(e.button), 1, e.x, e.y, 0));
            Map.DblClick += (s, e) => MouseDoubleClick?.Invoke(this, e);
            Map.ExtentsChanged += (s, e) =>
            {
                ExtentsChanged?.Invoke(this, e);
                OnExtentUpdated?.Invoke(this, new ExtentUpdatedArgs(Map.Extents));
            };
            Map.SelectionChanged += (s, e) => OnSelectionChanged?.Invoke(this, e);
            Map.AfterDrawing += (s, e) => { if (!IgnoreAfterDrawingEvent) OnAfterDraw?.Invoke(this, e); };
            Map.AfterLayers += (s, e) => OnAfterLayers?.Invoke(this, e);
            Map.TilesLoaded += (s, e) => TilesLoaded?.Invoke(this, e);
            Map.LayerReprojected += (s, e) => { if (e.success) _reprojectedLayers.Add(e.layerHandle); };
            Map.LayerRemoved += (s, e) => _reprojectedLayers.Remove(e.layerHandle);
            InitializationDone = true;
            return Map;
        }

        private MapMouseArgs ToMapArgs(short button, short shift, int x, int y)
        {
            double mapX = 0, mapY = 0;
            Map.PixelToProj(x, y, ref mapX, ref mapY);
            return new MapMouseArgs(button, shift, mapX, mapY);
        }

        private static System.Windows.Forms.MouseButtons ToButtons(short button) => button switch
        {
            1 => System.Windows.Forms.MouseButtons.Left,
            2 => System.Windows.Forms.MouseButtons.Right,
            4 => System.Windows.Forms.MouseButtons.Middle,
            _ => System.Windows.Forms.MouseButtons.None
        };

        #region Layers

        /// <summary>Every layer of the tree, depth first in drawing order; group layers too when asked.</summary>
        public List<ILayer> GetAllLayers(bool includeGroupLayers = false)
        {
            var result = new List<ILayer>();
            AddLayers(Layers, result, includeGroupLayers);
            return result;
        }

        private static void AddLayers(IEnumerable<ILayer> layers, List<ILayer> result, bool includeGroupLayers)
        {
            foreach (var layer in layers)
            {
                if (layer is IGroupLayer group)
                {
                    if (includeGroupLayers) result.Add(layer);
                    if (group.Layer != null) AddLayers(group.Layer, result, includeGroupLayers);
                }
                else
                {
                    result.Add(layer);
                }
            }
        }

        public List<ILayer> GetLayersAsFlattenedList() => GetAllLayers(false);

        public ILayer GetLayer(int layerHandle) =>
            layerHandle < 0 ? null : GetAllLayers(false).FirstOrDefault(l => l.LayerHandle == layerHandle);

        public ILayer GetLayerByGuid(string uniqueId) =>
            GetAllLayers(true).FirstOrDefault(l => l.UniqueId == uniqueId);

        public bool IsLayerReprojected(int layerHandle) => _reprojectedLayers.Contains(layerHandle);

        /// <summary>
        /// The map position the layer belongs at: the number of leaf layers before it in the tree
        /// that are on the map (labels layers not counted, as GroupLayer counts them); -1 when the
        /// tree does not hold it.
        /// </summary>
        public int GetLayerPosition(IGroupLayer groupLayer, ILayer layer)
        {
            int position = 0;
            foreach (var l in GetAllLayers(false))
            {
                if (ReferenceEquals(l, layer)) return position;
                if (!(l is ILabelsLayer) && l.Position >= 0) position++;
            }
            return -1;
        }

        /// <summary>Adds a layer to the top level of the tree (at index, or last) and raises OnLayerAdded.</summary>
        public void AddLayer(ILayer layer, int index = -1)
        {
            if (layer == null) return;
            if (layer is IGroupLayer group) group.SetMap(this);
            if (index < 0 || index > Layers.Count) Layers.Add(layer);
            else Layers.Insert(index, layer);
            RepositionLayers();
            OnLayerAdded?.Invoke(this, new LayerCollectionEventArgs(layer, Layers));
        }

        /// <summary>Removes the layer with this handle from the tree and the map.</summary>
        public void RemoveLayer(int layerHandle)
        {
            var layer = GetLayer(layerHandle);
            if (layer != null)
            {
                RemoveLayer(layer);
                return;
            }
            Map?.RemoveLayer(layerHandle);
        }

        /// <summary>Removes a layer (a group with all its layers) from the tree and the map and raises OnLayerRemoved.</summary>
        public void RemoveLayer(ILayer layer)
        {
            if (layer == null) return;
            var collection = FindCollection(layer);
            collection?.Remove(layer);
            var leaves = layer is IGroupLayer g && g.Layer != null ? GetLeaves(g) : new List<ILayer> { layer };
            foreach (var leaf in leaves.Where(l => l.LayerHandle >= 0))
                Map?.RemoveLayer(leaf.LayerHandle);
            OnLayerRemoved?.Invoke(this, new LayerCollectionEventArgs(layer, collection));
        }

        public void DeleteLayer(ILayer layer) => RemoveLayer(layer);

        private static List<ILayer> GetLeaves(IGroupLayer group)
        {
            var result = new List<ILayer>();
            AddLayers(group.Layer, result, false);
            return result;
        }

        /// <summary>Removes every layer from the tree and the map.</summary>
        public void ClearLayers()
        {
            Layers.Clear();
            Map?.RemoveAllLayers();
            _reprojectedLayers.Clear();
        }

        /// <summary>
        /// Moves a layer from one group (null: the top level) to index in another and puts the
        /// map's layers in the tree's order again; raises OnLayerReordered unless told not to.
        /// </summary>
        public void MoveLayer(ILayer layer, IGroupLayer sourceGroup, IGroupLayer targetGroup, int targetIndex, bool raiseEvent)
        {
            var source = sourceGroup?.Layer ?? FindCollection(layer) ?? Layers;
            var target = targetGroup?.Layer ?? Layers;
            int sourceIndex = source.IndexOf(layer);
            if (sourceIndex < 0) return;
            source.RemoveAt(sourceIndex);
            if (ReferenceEquals(source, target) && sourceIndex < targetIndex) targetIndex--;
            target.Insert(Math.Max(0, Math.Min(targetIndex, target.Count)), layer);
            RepositionLayers();
            if (raiseEvent)
                OnLayerReordered?.Invoke(this, new LayerMovedEventArgs(layer, layer.Position, false));
        }

        /// <summary>Moves a layer within its own collection.</summary>
        public void MoveLayer(ILayer layer, int sourceIndex, int targetIndex, bool raiseEvent)
        {
            var collection = FindCollection(layer) ?? Layers;
            if (sourceIndex < 0 || sourceIndex >= collection.Count || targetIndex < 0 || targetIndex >= collection.Count) return;
            collection.Move(sourceIndex, targetIndex);
            RepositionLayers();
            if (raiseEvent)
                OnLayerReordered?.Invoke(this, new LayerMovedEventArgs(layer, layer.Position, false));
        }

        /// <summary>Moves the map's layers so their positions follow the tree.</summary>
        public void RepositionLayers()
        {
            foreach (var layer in GetAllLayers(false))
            {
                if (layer.Position < 0) continue;
                int expected = GetLayerPosition(null, layer);
                if (expected >= 0 && expected != layer.Position) layer.MoveLayer(expected);
            }
        }

        /// <summary>The collection (top level or a group's) that holds the layer, or null.</summary>
        public LayerCollection FindCollection(ILayer layer)
        {
            if (Layers.Contains(layer)) return Layers;
            foreach (var group in GetAllLayers(true).OfType<IGroupLayer>())
                if (group.Layer != null && group.Layer.Contains(layer)) return group.Layer;
            return null;
        }

        /// <summary>
        /// The group holding the layer (null at the top level or when not found) and the layer's
        /// index in it; searches below the given group, or the whole tree.
        /// </summary>
        public static IGroupLayer FindParentForLayer(WpfMapControl mapControl, IGroupLayer group, ILayer layer, out int layerIndex)
        {
            layerIndex = -1;
            var layers = group?.Layer ?? mapControl?.Layers;
            if (layers == null) return null;
            layerIndex = layers.IndexOf(layer);
            if (layerIndex >= 0) return group;
            foreach (var child in layers.OfType<IGroupLayer>())
            {
                var parent = FindParentForLayer(mapControl, child, layer, out layerIndex);
                if (layerIndex >= 0) return parent;
            }
            return null;
        }

        #endregion

        #region Tools

        /// <summary>Ends the current tool and starts the given one (null: none).</summary>
        public void SetMapTool(ToolBase tool)
        {
            CurrentTool?.Deactivate();
            CurrentTool = tool;
            MapCursor = Commands.CursorType.Default;
            tool?.Activate();
        }

        /// <summary>Ends the current tool and sets the map's own mode for a built-in tool.</summary>
        public void SetMapTool(MapTool mapTool)
        {
            SetMapTool(null);
            if (Map == null) return;
            SetMapTool(Map, mapTool);
            var cursor = mapTool switch
            {
                MapTool.Pan => _panCursor,
                MapTool.IntrasisIdentify => _identifyCursor,
                MapTool.ZoomIn => _zoomInCursor,
                MapTool.ZoomOut => _zoomOutCursor,
                _ => null
            };
            if (cursor != null)
            {
                Map.MapCursor = tkCursor.crsrUserDefined;
                Map.UDCursorHandle = (int)cursor.Handle;
            }
        }

        /// <summary>Sets the map's cursor mode for a built-in tool; other tools leave the map in no mode.</summary>
        public static void SetMapTool(AxMap map, MapTool mapTool)
        {
            if (map == null) return;
            map.MapCursor = tkCursor.crsrMapDefault;
            map.UDCursorHandle = 0;
            switch (mapTool)
            {
                case MapTool.ZoomIn:
                case MapTool.ZoomInLayout:
                    map.CursorMode = tkCursorMode.cmZoomIn;
                    break;
                case MapTool.ZoomOut:
                case MapTool.ZoomOutLayout:
                    map.CursorMode = tkCursorMode.cmZoomOut;
                    break;
                case MapTool.Pan:
                case MapTool.PanLayout:
                    map.CursorMode = tkCursorMode.cmPan;
                    break;
                case MapTool.Identify:
                case MapTool.IntrasisIdentify:
                    map.CursorMode = tkCursorMode.cmIdentify;
                    break;
                case MapTool.SelectFeatures:
                    map.CursorMode = tkCursorMode.cmSelection;
                    break;
                case MapTool.MeasureLength:
                    map.Measuring.MeasuringType = tkMeasuringType.MeasureDistance;
                    map.CursorMode = tkCursorMode.cmMeasure;
                    break;
                case MapTool.MeasureArea:
                    map.Measuring.MeasuringType = tkMeasuringType.MeasureArea;
                    map.CursorMode = tkCursorMode.cmMeasure;
                    break;
                case MapTool.EditShape:
                    map.CursorMode = tkCursorMode.cmEditShape;
                    break;
                default:
                    map.CursorMode = tkCursorMode.cmNone;
                    break;
            }
        }

        #endregion

        #region Scale and selection

        /// <summary>Map units per pixel across the map's width.</summary>
        public double GetInversePixelPerProjectionX() =>
            Map == null || Map.Width <= 0 || Map.Extents == null ? 0 : Map.Extents.Width / Map.Width;

        public double PixelToMapLength(double pixels) => pixels * GetInversePixelPerProjectionX();

        /// <summary>A distance in pixels as map units, for a control of the given width (height).</summary>
        public double PixelDistanceToMapDistanceX(double controlWidth, double pixels) =>
            Map?.Extents == null || controlWidth <= 0 ? 0 : pixels * Map.Extents.Width / controlWidth;

        public double PixelDistanceToMapDistanceY(double controlHeight, double pixels) =>
            Map?.Extents == null || controlHeight <= 0 ? 0 : pixels * Map.Extents.Height / controlHeight;

        /// <summary>The mouse tolerance (pixels) in map units.</summary>
        public double GetSearchDistanceInMapUnits() => PixelToMapLength(MapSettings.MouseTolerance);

        private IEnumerable<Shapefile> Shapefiles()
        {
            if (Map == null) yield break;
            for (int pos = 0; pos < Map.NumLayers; pos++)
                if (Map.get_Shapefile(Map.get_LayerHandle(pos)) is { } sf) yield return sf;
        }

        private Dictionary<Shapefile, bool> _storedSelectable;

        /// <summary>Keeps every shapefile layer's Selectable flag for RestoreSelectable.</summary>
        public void StoreSelectable() => _storedSelectable = Shapefiles().ToDictionary(sf => sf, sf => sf.Selectable);

        public bool HaveStoredSelectable() => _storedSelectable != null;

        public void RestoreSelectable()
        {
            if (_storedSelectable == null) return;
            foreach (var (sf, selectable) in _storedSelectable) sf.Selectable = selectable;
            _storedSelectable = null;
        }

        public int FeatureSelectionCount() => Shapefiles().Sum(sf => sf.NumSelected);

        public bool HaveSelectedFeatures => FeatureSelectionCount() > 0;

        public void ClearSelection(bool redraw = false)
        {
            foreach (var sf in Shapefiles()) sf.SelectNone();
            if (redraw) Refresh();
        }

        #endregion

        public void Refresh() => Map?.Redraw();

        /// <summary>Raises OnSelectionChanged for a selection the program changed.</summary>
        public void FireSelectionChanged(object sender, Events.SelectionChangedEventArgs e) =>
            OnSelectionChanged?.Invoke(sender, new _DMapEvents_SelectionChangedEvent(e.LayerHandle));

        /// <summary>Writes the map's layers (position, handle, name) to the debug log.</summary>
        public void DumpMapLayers(bool visibleOnly = false)
        {
            if (Map == null) return;
            for (int pos = 0; pos < Map.NumLayers; pos++)
            {
                int handle = Map.get_LayerHandle(pos);
                if (visibleOnly && !Map.get_LayerVisible(handle)) continue;
                Kernel32.DebugLog($"Map layer {pos}: handle {handle}, '{Map.get_LayerName(handle)}', visible {Map.get_LayerVisible(handle)}");
            }
        }

        /// <summary>Writes the layer tree to the debug log.</summary>
        public void DumpLayers() => DumpLayers(Layers, 0);

        private static void DumpLayers(IEnumerable<ILayer> layers, int depth)
        {
            foreach (var layer in layers)
            {
                Kernel32.DebugLog($"{new string(' ', depth * 2)}{layer.Name}: handle {layer.LayerHandle}, position {layer.Position}");
                if (layer is IGroupLayer g && g.Layer != null) DumpLayers(g.Layer, depth + 1);
            }
        }

        /// <summary>Ends the tool, removes every layer and lets the map go.</summary>
        public void DisposeAndCleanUp()
        {
            SetMapTool(null);
            ClearLayers();
        }
    }
}
