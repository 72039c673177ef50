/*
 * Keeps track of which map tool is active for one map view model and switches between tools. It
 * drives a WPF map control, an optional MapWinGIS layout map and, for layout view models, the
 * layout view model itself. SetMapControl must run before GIS-side work: it builds the identify
 * tools, the layer refresh command and one instance of each drawing tool bound to that control,
 * then re-applies the remembered tool. The static SetCurrentTool is the central dispatcher. It
 * deactivates the active ToolBase, then routes navigation and identify tools for every view,
 * drawing tools only when SupportsDrawTools is true, and the remaining layout tools to the layout
 * toolbar. Tool methods update _currentTool, set cursors through UpdateCursor and raise
 * MapToolChanged so listeners can follow the selection.
 */
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;

using MapWinGIS;

using System;
using System.Collections.Generic;
using System.Windows.Input;

using ColorUtils = Zentafen.Map.Utils.ColorUtils;
using Cursor = System.Windows.Forms.Cursor;

namespace Zentafen.IntrasisApp.Components.Map;

/// <summary>
/// Each instance gets a sequential Id from a static counter. Containers interact only through
/// RefreshLayout, which writes a layout's scale into a GIS view's container.
/// </summary>
public class MapToolsContainer {
    #region Constructor
    /// <summary>
    /// Only LayoutViewModel and GISViewMapViewModel enable the draw tools. Any other view model
    /// type leaves SupportsDrawTools false, so SetCurrentTool ignores SelectElements, NewMarker and
    /// the other drawing requests for it. No map control exists yet, so the drawing tool fields
    /// stay null until SetMapControl runs.
    /// </summary>
    public MapToolsContainer(ICommand browseObjectCommand, IMapViewModel mapViewModel) {
        _browseObjectCommand = browseObjectCommand;
        _mapViewModel = mapViewModel;
        // _nextId is static and shared by all containers, so the first container gets 1, the next
        // 2, and so on for the life of the process.
        Id = _nextId++;

        switch (_mapViewModel) {
            case LayoutViewModel: case GISViewMapViewModel:
                SupportsDrawTools = true; 
                break;
            default:
                SupportsDrawTools = false; 
                break;
        }

        // SetMapControl later re-applies whatever _currentTool holds, so a tool recorded before
        // the control exists takes effect then.
        _currentTool = MapTool.None;
    }
    #endregion

    #region Fields
    /// <summary>
    /// Raised with the newly selected tool. For drawing tools in a layout, this event is the only
    /// notice of the switch that the container gives.
    /// </summary>
    public event EventHandler<MapTool> MapToolChanged;
    /// <summary>
    /// Relayed from the map control's ExtentsChanged, which is subscribed only in SetMapControl, so
    /// this event cannot fire before that call.
    /// </summary>
    public event EventHandler ExtentChanged;

    private readonly IMapViewModel _mapViewModel;
    /// <summary>
    /// Null until SetMapControl. Methods that dereference it without a check rely on that call
    /// having happened first.
    /// </summary>
    private WpfMapControl _mapControl;
    /// <summary>
    /// MapWinGIS map of a layout, stored by SetLayoutMap. Tool changes are mirrored to it through
    /// the static WpfMapControl.SetMapTool.
    /// </summary>
    private AxMapWinGIS.AxMap _map;
    private readonly ICommand _browseObjectCommand;
    /// <summary>
    /// These four cursors are created lazily by the matching properties and then reused for the
    /// life of the container.
    /// </summary>
    private Cursor _identifyCursor;
    private Cursor _panCursor;
    private Cursor _zoomInCursor;
    private Cursor _zoomOutCursor;
    /// <summary>
    /// The drawing or identify tool that is currently activated, or null when none is.
    /// DeactivateCurrentTool clears it. The per-tool methods test its runtime type to decide
    /// between reactivating the same instance and switching.
    /// </summary>
    private ToolBase _currentToolBase;
    private SelectElementsTool _selectElementsTool;
    private NewMarkerTool _newMarkerTool;
    private NewLineTool _newLineTool;
    private NewFreehandLineTool _newFreehandLineTool;
    private NewRectangleTool _newRectangleTool;
    private NewPolygonTool _newPolygonTool;
    private NewCircleTool _newCircleTool;
    private NewEllipseTool _newEllipseTool;
    private NewTextTool _newTextTool;
    private RotateElementTool _rotateElementTool;

    /// <summary>
    /// _currentTool is the selected tool. _previousTool receives the last non-None tool when it is
    /// deactivated. _lastMapTool holds the layout toolbar's tool, saved before a layout zoom so
    /// that SetLastTool can return to it.
    /// </summary>
    private MapTool _currentTool;
    private MapTool _previousTool;
    private MapTool _lastMapTool;
    #endregion

    #region Properties

    private static int _nextId = 1;
    public int Id { get; }


    /// <summary>
    /// False both when no control is set and when the control reports no selected features.
    /// </summary>
    public bool HaveSelectedFeatures => _mapControl?.HaveSelectedFeatures == true;

    /// <summary>
    /// The getter reads from the first source that exists, in order: map control, then layout map,
    /// then layout view model. It falls back to 1 when none of them exists.
    /// </summary>
    public double MapScale {
        get {
            if(_mapControl != null) { return _mapControl.CurrentScale; }
            if(_map != null) {
                return _map.CurrentScale;
            }
            if(_mapViewModel is LayoutViewModel layoutViewModel) {
                return layoutViewModel.MapScale;
            }
            return 1;
        }
        // Writes go to every available target, not just the first. All three writes share one try
        // block, so an exception from the map control skips the layout map and the view model, and
        // the exception is discarded.
        set {
            try {
                if(_mapControl != null) { _mapControl.CurrentScale = value; }
                if (_map != null) { _map.CurrentScale = value; }
                if (_mapViewModel is LayoutViewModel lvm) { lvm.MapScale = value; }
            } catch(Exception) { }
        }
    }

    internal Cursor PanCursor { get {
            // The cursor is loaded from the pack resource on the first read only; ??= makes later
            // reads return the cached instance. UpdateCursor hands its Handle to the map.
            _panCursor ??= ImageUtils.LoadCursorFromResource(@"pack://application:,,,/Zentafen.SharedResources;component/Cursors/pan.cur");
            return _panCursor;
        } 
    }

    internal Cursor IdentifyCursor { get {
            _identifyCursor ??= ImageUtils.LoadCursorFromResource(@"pack://application:,,,/Zentafen.SharedResources;component/Cursors/IdentifyCursor_32bit.cur");
            return _identifyCursor;
        }
    }

    internal Cursor ZoomInCursor { 
        get {
            _zoomInCursor ??= ImageUtils.LoadCursorFromResource(@"pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomIn.cur");
            return _zoomInCursor;
        }
    }

    internal Cursor ZoomOutCursor {
        get {
            _zoomOutCursor ??= ImageUtils.LoadCursorFromResource(@"pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomOut.cur");
            return _zoomOutCursor;
        }
    }

    internal MapTool CurrentMapTool => _currentTool;
    #endregion

    #region Methods

    /// <summary>
    /// The identify tools, the refresh command and every drawing tool are created here, each bound
    /// to the given control and session. Calling this again replaces all of them and adds another
    /// ExtentsChanged subscription, so ExtentChanged is then raised once per subscription.
    /// </summary>
    public void SetMapControl(WpfMapControl mapControl, IDbSession dbSession) {
        _mapControl = mapControl;
        _mapControl.ExtentsChanged += MapControl_ExtentsChanged;

        // Initialize identify tools and the layer refresh command
        IntrasisIdentifyToolInstance = new IntrasisIdentifyTool(dbSession, _mapViewModel, _browseObjectCommand, mapControl);
        IdentifyToolInstance = new IdentifyTool(dbSession, _mapViewModel, mapControl);
        LayerRefreshCommand = new LayerRefreshCommand(dbSession, _mapViewModel, mapControl);

        // initialize tools for gis view draw and select elements
        _selectElementsTool = new SelectElementsTool(_mapViewModel, mapControl);
        _newMarkerTool = new NewMarkerTool(_mapViewModel, mapControl);
        _newLineTool = new NewLineTool(_mapViewModel, mapControl);
        _newFreehandLineTool = new NewFreehandLineTool(_mapViewModel, mapControl);
        _newRectangleTool = new NewRectangleTool(_mapViewModel, mapControl);
        _newPolygonTool = new NewPolygonTool(_mapViewModel, mapControl);
        _newCircleTool = new NewCircleTool(_mapViewModel, mapControl);
        _newEllipseTool = new NewEllipseTool(_mapViewModel, mapControl);
        _newTextTool = new NewTextTool(_mapViewModel, mapControl);
        _rotateElementTool = new RotateElementTool(_mapViewModel, mapControl);


        // Re-applies the tool chosen earlier, which is None on a fresh container, now that the
        // tools exist. In a GIS view, None goes to RestoreMapTool, which does nothing while
        // _currentTool is None.
        SetCurrentTool(_currentTool, this);
    }

    /// <summary>
    /// Re-raises the event with this container as the sender and empty arguments, so listeners
    /// never receive the control itself.
    /// </summary>
    private void MapControl_ExtentsChanged(object sender, EventArgs e) {
        ExtentChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Only stores the reference. The current tool is not pushed to the new map until the next tool
    /// change.
    /// </summary>
    public void SetLayoutMap(AxMapWinGIS.AxMap map) {
        _map = map;
    }

    /// <summary>
    /// Returns early when no ToolBase is active, so navigation tools such as ZoomIn or Pan, which
    /// never set _currentToolBase, are not copied into _previousTool. _mapControl is not
    /// null-checked here: a non-null _currentToolBase means SetMapControl has run, because the
    /// tools are created there.
    /// </summary>
    public void DeactivateCurrentTool() {
        if (_currentToolBase == null) {
            return;
        }
        // Restores the selectable state that a draw tool saved with StoreSelectable when it
        // started.
        if(_mapControl.HaveStoredSelectable()) {
            _mapControl.RestoreSelectable();
        }

        _currentToolBase?.Deactivate();
        _currentToolBase = null;
        // _currentTool itself is left as is; callers assign the new tool afterwards.
        if (_currentTool != MapTool.None) {
            _previousTool = _currentTool;
        }
    }

    /// <summary>
    /// Example: SetCurrentTool(MapTool.NewLine, c) for a GIS view deactivates the active tool and
    /// finds no match in the first switch. SupportsDrawTools is true, so it calls NewLineTool. For
    /// a view model of any other type the same call passes every branch, and only the deactivation
    /// happens.
    /// </summary>
    public static void SetCurrentTool(MapTool currentTool,  MapToolsContainer mapToolsContainer) {
        Kernel32.DebugLog($"SetCurrentTool({currentTool}) _mapViewModel: {mapToolsContainer._mapViewModel.GetType().Name}, _currentTool: {mapToolsContainer._currentTool}");

        // Deactivation happens first, even when the requested tool is handled by none of the
        // branches below. A request that nothing handles still ends the active drawing tool.
        mapToolsContainer.DeactivateCurrentTool();

        // this block supported by both layouts and gis views
        switch (currentTool) {
            case MapTool.ZoomIn:    mapToolsContainer.ZoomInTool();     return;
            case MapTool.ZoomOut:   mapToolsContainer.ZoomOutTool();    return;
            case MapTool.Pan:       mapToolsContainer.PanTool();        return;
            case MapTool.IntrasisIdentify: mapToolsContainer.IntrasisIdentifyTool();  return;
            case MapTool.Identify:         mapToolsContainer.IdentifyTool();          return;
            case MapTool.MeasureLength:     mapToolsContainer.MeasureTool(true);       return;
            case MapTool.MeasureArea:       mapToolsContainer.MeasureTool(false);      return;
            case MapTool.SelectFeatures: mapToolsContainer.SelectFeatures(); return;
            case MapTool.MapRotate: mapToolsContainer.MapRotateTool();  return;
            // None does not clear _currentTool. In a GIS view it re-announces and re-applies the
            // stored tool; in other views nothing changes beyond the deactivation above.
            case MapTool.None:
                // restore the current tool in gis views
                if(mapToolsContainer.IsGisView()) {
                    mapToolsContainer.RestoreMapTool();
                }
                return;
        }

        if (mapToolsContainer.SupportsDrawTools) {
            switch (currentTool) {
                case MapTool.SelectElements:    mapToolsContainer.SelectElementsTool(); return;
                case MapTool.NewMarker:     mapToolsContainer.NewMarkerTool();    return;
                case MapTool.NewLine:       mapToolsContainer.NewLineTool();    return;
                case MapTool.NewFreehandLine: mapToolsContainer.NewFreehandLineTool(); return;
                case MapTool.NewRectangle:   mapToolsContainer.NewRectangleTool(); return;
                case MapTool.NewPolygon:    mapToolsContainer.NewPolygonTool(); return;
                case MapTool.NewCircle:     mapToolsContainer.NewCircleTool();  return;
                case MapTool.NewEllipse:     mapToolsContainer.NewEllipseTool();  return;
                case MapTool.NewText:       mapToolsContainer.NewTextTool();    return;
                case MapTool.RotateElement: mapToolsContainer.RotateElementTool(); return;
            }
        }

        // layout tools are handled by the layout toolbar
        if(mapToolsContainer._mapViewModel is LayoutViewModel lvm) {
            if (currentTool.IsLayoutTool()) {
                lvm.LayoutToolbarViewModel.CurrentMapTool = currentTool;
                return;
            }
        }
    }

    /// <summary>
    /// Raises MapToolChanged before pushing the tool to the control. When _currentTool is None,
    /// neither step happens.
    /// </summary>
    private void RestoreMapTool() {
        if (_currentTool != MapTool.None) {
            MapToolChanged?.Invoke(this, _currentTool);
            _mapControl?.SetMapTool(_currentTool);
        }
    }

    private bool IsGisView() {
        return _mapViewModel is GISViewMapViewModel;
    }

    /// <summary>
    /// Returns false for the two identify tools and both measure tools, and true for every other
    /// value.
    /// </summary>
    public static bool SetToolOnInactiveMapViewModel(MapTool mapTool) {
        switch (mapTool) {
            case MapTool.Identify:
            case MapTool.MeasureLength:
            case MapTool.MeasureArea:
            case MapTool.IntrasisIdentify:
                return (false);
            default:
                return (true);
        }
    }

    public bool IsCurrentTool(MapTool tool) {
        return tool == _currentTool;
    }

    /// <summary>
    /// Fixed in the constructor from the view model type.
    /// </summary>
    public bool SupportsDrawTools { get;  }

    /// <summary>
    /// In a layout, the tool is only recorded and announced, after deactivating any ToolBase.
    /// Elsewhere, an already active instance is simply activated again; when this is reached
    /// through SetCurrentTool, _currentToolBase has already been cleared, so the else path runs.
    /// That path stores the selectable state (restored by DeactivateCurrentTool), prepares the draw
    /// layers and makes the shared instance current.
    /// </summary>
    private void SelectElementsTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.SelectElements;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is SelectElementsTool selectElementsTool) {
                selectElementsTool.Activate();
            } else {
                _currentTool = MapTool.SelectElements;
                _mapControl?.StoreSelectable();
                _mapControl?.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _selectElementsTool?.Activate();
                _currentToolBase = _selectElementsTool;
            }
        }
    }

    /// <summary>
    /// Same layout/GIS split as SelectElementsTool. The GIS branch dereferences _mapControl and
    /// _newMarkerTool without checks, so it depends on SetMapControl having run.
    /// </summary>
    private void NewMarkerTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewMarker;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewMarkerTool newMarkerTool) {
                newMarkerTool.Activate();
            } else {
                _currentTool = MapTool.NewMarker;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newMarkerTool.Activate();
                _currentToolBase = _newMarkerTool;
            }
        }
    }

    /// <summary>
    /// Same pattern with the line tool; StoreSelectable must come before activation so that
    /// DeactivateCurrentTool has a state to restore.
    /// </summary>
    private void NewLineTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewLine;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewLineTool newLineTool) {
                newLineTool.Activate();
            } else {
                _currentTool = MapTool.NewLine;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newLineTool.Activate();
                _currentToolBase = _newLineTool;
            }
        }
    }

    /// <summary>
    /// Same pattern with the freehand line tool instance.
    /// </summary>
    private void NewFreehandLineTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewFreehandLine;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewFreehandLineTool newFreehandLineTool) {
                newFreehandLineTool.Activate();
            } else {
                _currentTool = MapTool.NewFreehandLine;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newFreehandLineTool.Activate();
                _currentToolBase = _newFreehandLineTool;
            }
        }
    }

    /// <summary>
    /// Same pattern with the rectangle tool instance.
    /// </summary>
    private void NewRectangleTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewRectangle;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewRectangleTool newRectangleTool) {
                newRectangleTool.Activate();
            } else {
                _currentTool = MapTool.NewRectangle;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newRectangleTool.Activate();
                _currentToolBase = _newRectangleTool;
            }
        }
    }

    /// <summary>
    /// Same pattern with the polygon tool instance.
    /// </summary>
    private void NewPolygonTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewPolygon;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewPolygonTool newPolygonTool) {
                newPolygonTool.Activate();
            } else {
                _currentTool = MapTool.NewPolygon;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newPolygonTool.Activate();
                _currentToolBase = _newPolygonTool;
            }
        }
    }

    /// <summary>
    /// The layout branch only records and announces the tool; any active ToolBase has already been
    /// deactivated by SetCurrentTool before this point.
    /// </summary>
    private void NewCircleTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewCircle;
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewCircleTool newCircleTool) {
                newCircleTool.Activate();
            } else {
                _currentTool = MapTool.NewCircle;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newCircleTool.Activate();
                _currentToolBase = _newCircleTool;
            }
        }
    }

    /// <summary>
    /// Same as NewCircleTool, using the ellipse tool instance.
    /// </summary>
    private void NewEllipseTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewEllipse;
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewEllipseTool newEllipseTool) {
                newEllipseTool.Activate();
            } else {
                _currentTool = MapTool.NewEllipse;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newEllipseTool.Activate();
                _currentToolBase = _newEllipseTool;
            }
        }
    }

    /// <summary>
    /// Same pattern with the text tool instance.
    /// </summary>
    private void NewTextTool() {
        if (_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.NewText;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is NewTextTool newTextTool) {
                newTextTool.Activate();
            } else {
                _currentTool = MapTool.NewText;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _newTextTool.Activate();
                _currentToolBase = _newTextTool;
            }
        }
    }

    /// <summary>
    /// Same pattern with the element rotation tool instance.
    /// </summary>
    private void RotateElementTool() {
        if(_mapViewModel is LayoutViewModel) {
            _currentTool = MapTool.RotateElement;
            _currentToolBase?.Deactivate();
            MapToolChanged?.Invoke(this, _currentTool);
        } else {
            if (_currentToolBase is RotateElementTool rotateElementTool) {
                rotateElementTool.Activate();
            } else {
                _currentTool = MapTool.RotateElement;
                _mapControl.StoreSelectable();
                _mapControl.SetupDrawLayers();
                _currentToolBase?.Deactivate();
                _rotateElementTool.Activate();
                _currentToolBase = _rotateElementTool;
            }
        }
    }

    /// <summary>
    /// These are created by SetMapControl and are null before it. IntrasisIdentifyTool and
    /// IdentifyTool switch between these two instances, deactivating one and activating the other.
    /// </summary>
    public IntrasisIdentifyTool IntrasisIdentifyToolInstance { get; private set; }
    public IdentifyTool IdentifyToolInstance { get; private set; }
    public LayerRefreshCommand LayerRefreshCommand { get; private set; }

    /// <summary>
    /// Three exclusive cases, checked in order. With a map control, the control and (if set) the
    /// layout map get ZoomIn, then the cursor and the event follow. A GIS view without a control
    /// only records ZoomIn, so SetMapControl applies it later. A layout without a control saves the
    /// toolbar tool into _lastMapTool, clears the toolbar tool and lets the view model zoom.
    /// </summary>
    public  void ZoomInTool() {
        if (_mapControl != null) {
            _mapControl?.SetMapTool(MapTool.ZoomIn);
            _currentTool = MapTool.ZoomIn;
            if (_map != null) {
                WpfMapControl.SetMapTool(_map, MapTool.ZoomIn);
            }
            if(_mapControl == null) {
                return;
            }
            UpdateCursor();
            MapToolChanged?.Invoke(this, _currentTool);
            return;
        }

        if (_mapViewModel is GISViewMapViewModel) {
            _currentTool = MapTool.ZoomIn;
            return;
        }

        if(_mapViewModel is LayoutViewModel lvm) {
            _lastMapTool = lvm.LayoutToolbarViewModel.CurrentMapTool;
            lvm.LayoutToolbarViewModel.CurrentMapTool = MapTool.None;
            _currentTool = MapTool.ZoomIn;
            lvm.MapZoomInTool();
        }
    }

    /// <summary>
    /// Returns to the toolbar tool saved by ZoomInTool or ZoomOutTool. Example: with NewText saved
    /// and the toolbar showing Pan, SetCurrentTool(NewText) runs. If the toolbar shows a drawing
    /// tool, or _lastMapTool equals None, nothing happens. _lastMapTool is not cleared afterwards.
    /// </summary>
    public void SetLastTool() {
        if(_lastMapTool == MapTool.None) { return; }
        if(_mapViewModel is LayoutViewModel lvm && lvm.LayoutToolbarViewModel.CurrentMapTool is MapTool.ZoomIn or MapTool.ZoomOut or MapTool.Pan) {
            SetCurrentTool(_lastMapTool, this);
        }
    }

    /// <summary>
    /// Unlike ZoomInTool, these branches are not exclusive. With both a control and a layout view
    /// model, the control gets ZoomOut and the event is raised, and then the layout branch still
    /// runs.
    /// </summary>
    public  void ZoomOutTool() {
        _mapControl?.SetMapTool(MapTool.ZoomOut);
        _currentTool = MapTool.ZoomOut;
        if (_map != null) {
            WpfMapControl.SetMapTool(_map, MapTool.ZoomOut);
        }
        if (_mapControl != null) {
            UpdateCursor();
            MapToolChanged?.Invoke(this, _currentTool);
        }

        if (_mapViewModel is LayoutViewModel lvm) {

            _lastMapTool = lvm.LayoutToolbarViewModel.CurrentMapTool;
            lvm.LayoutToolbarViewModel.CurrentMapTool = MapTool.None;
            _currentTool = MapTool.ZoomOut;
            lvm.MapZoomOutTool();
        }
    }

    /// <summary>
    /// These layout helpers act only on the layout map. _currentTool and MapToolChanged are
    /// untouched, so listeners see no tool change.
    /// </summary>
    public void ZoomInLayoutTool() {
        if(_map != null) {
            WpfMapControl.SetMapTool(_map, MapTool.ZoomInLayout);
        }
    }

    public void ZoomOutLayoutTool() {
        if (_map != null) {
            WpfMapControl.SetMapTool(_map, MapTool.ZoomOutLayout);
        }
    }

    /// <summary>
    /// The fixed variants send the ordinary ZoomIn and ZoomOut tools to the layout map, rather than
    /// ZoomInLayout and ZoomOutLayout.
    /// </summary>
    public void ZoomFixedZoomIn() {
        if (_map != null) {
            WpfMapControl.SetMapTool(_map, MapTool.ZoomIn);
        }
    }

    public void ZoomFixedZoomOut() {
        if (_map != null) {
            WpfMapControl.SetMapTool(_map, MapTool.ZoomOut);
        }
    }

    /// <summary>
    /// The layout map takes precedence: MapPanTool runs only when no layout map has been set.
    /// MapToolChanged is raised in every case, even without a control.
    /// </summary>
    public  void PanTool() {
        _currentTool = MapTool.Pan;
        if(_mapControl != null) {
            _mapControl.SetMapTool(MapTool.Pan);
            UpdateCursor();
        }

        if(_map != null) {
            WpfMapControl.SetMapTool(_map, MapTool.Pan);
        } else if(_mapViewModel is LayoutViewModel lvm) {
            lvm.MapPanTool();
        }
        MapToolChanged?.Invoke(this, _currentTool);
    }

    public void PanLayoutTool() {
        if (_map != null) {
            WpfMapControl.SetMapTool(_map, MapTool.Pan);
        }
    }

    /// <summary>
    /// Only records the tool; no cursor, control state or event changes.
    /// </summary>
    public  void MapRotateTool() {
        _currentTool = MapTool.MapRotate;
    }

    /// <summary>
    /// Does nothing without a control. Afterwards, RefreshLayout syncs the scale when this
    /// container belongs to a layout.
    /// </summary>
    public void ZoomToSelection() {
        if (_mapControl == null) {
            return;
        }
        MapUtils.ZoomToSelection(_mapControl.Map);
        RefreshLayout();
    }

    /// <summary>
    /// FullExtent is stored only when no tool was selected, so an active tool such as Pan stays
    /// selected. The event is raised either way, carrying the resulting value.
    /// </summary>
    public  void ZoomFullExtent() {
        if (_mapViewModel is LayoutViewModel lvm) {
            lvm.ZoomFullMapExtent();
        } else {
            _mapControl?.ZoomToMaxVisibleExtents();
        }
        if (_currentTool == MapTool.None) { _currentTool = MapTool.FullExtent; }
        MapToolChanged?.Invoke(this, _currentTool);
        RefreshLayout();
    }

    /// <summary>
    /// True only while PreviousExtent or NextExtent is running.
    /// </summary>
    internal bool IgnoreExtentChange { get; set; }

    /// <summary>
    /// Exceptions, including the one thrown when there is no control, are logged instead of
    /// propagated. The finally block resets IgnoreExtentChange on success and failure alike.
    /// </summary>
    public void PreviousExtent() {
        try {
            IgnoreExtentChange = true;
            _mapControl.Map.ZoomToPrev();
            RefreshLayout();
        } catch (Exception ex) {
            Kernel32.DebugLog(ex.ToString());
        } finally {
            IgnoreExtentChange = false;
        }
    }

    /// <summary>
    /// Same guard and logging as PreviousExtent, but moving forward through the extent history.
    /// </summary>
    public  void NextExtent() {
        try {
            IgnoreExtentChange = true;
            _mapControl.Map.ZoomToNext();
            RefreshLayout();
        } catch (Exception ex) {
            Kernel32.DebugLog(ex.ToString());
        } finally {
            IgnoreExtentChange = false;
        }
    }

    /// <summary>
    /// A comparison with a null count is false, so both properties report false when there is no
    /// control or no map.
    /// </summary>
    public bool HavePreviousExtent => (_mapControl?.Map?.ExtentHistoryUndoCount > 0);
    public bool HaveNextExtent => (_mapControl?.Map?.ExtentHistoryRedoCount > 0);

    /// <summary>
    /// Deactivates the current tool itself, so a direct call behaves like a call through
    /// SetCurrentTool. Without a map, only _currentTool changes. With a map, hot tracking is turned
    /// off and the outline colour is set to cyan before the other identify instance is deactivated
    /// and this one is activated and made current.
    /// </summary>
    public  void IntrasisIdentifyTool() {
        DeactivateCurrentTool();
        _currentTool = MapTool.IntrasisIdentify;
        if (_mapControl?.Map != null) {
            UpdateCursor();
            _mapControl.Map.Identifier.HotTracking = false;
            _mapControl.Map.Identifier.OutlineColor = ColorUtils.ColorToUInt(System.Windows.Media.Colors.Cyan);
            IdentifyToolInstance?.Deactivate();
            IntrasisIdentifyToolInstance?.Activate(_mapControl);
            _currentToolBase = IntrasisIdentifyToolInstance;
            MapToolChanged?.Invoke(this, _currentTool);
        }
    }

    /// <summary>
    /// Mirror of IntrasisIdentifyTool, with the roles of the two identify instances swapped.
    /// </summary>
    public  void IdentifyTool() {
        DeactivateCurrentTool();
        _currentTool = MapTool.Identify;
        if (_mapControl?.Map != null) {
            UpdateCursor();
            _mapControl.Map.Identifier.HotTracking = false;
            _mapControl.Map.Identifier.OutlineColor = ColorUtils.ColorToUInt(System.Windows.Media.Colors.Cyan);
            IntrasisIdentifyToolInstance?.Deactivate();
            IdentifyToolInstance?.Activate(_mapControl);
            _currentToolBase = IdentifyToolInstance;
            MapToolChanged?.Invoke(this, _currentTool);
        }
    }

    /// <summary>
    /// No ToolBase becomes current. Selecting features relies on the map's selection cursor mode,
    /// which UpdateCursor sets.
    /// </summary>
    public  void SelectFeatures() {
        DeactivateCurrentTool();
        _currentTool = MapTool.SelectFeatures;
        if (_mapControl?.Map != null) {
            UpdateCursor();
            MapToolChanged?.Invoke(this, _currentTool);
        }
    }

    /// <summary>Inverts the selection of every selectable layer.</summary>
    public void SwitchSelection() {
        foreach (var layer in MapUtils.ListAllFeatureLayers(_mapControl).Where(l => l.Selectable)) {
            // Passing every index from 0 to NumShapes-1 with Invert flips each shape. For 5 shapes
            // with 1 and 3 selected, shapes 0, 2 and 4 end up selected.
            layer.UpdateSelection(Enumerable.Range(0, layer.Shapefile.NumShapes), Zentafen.Map.Enums.SelectionOperation.Invert);
            _mapControl.SendSelectionChanged(layer);
        }
        // A single refresh after all layers gives one redraw rather than one per layer.
        _mapControl.Refresh();
    }

    /// <summary>Selects the shapes of the selectable layers that the selected graphics touch (the others are unselected).</summary>
    public void SelectByGraphics() {
        // Returns before touching any layer when no graphic is selected, so existing selections
        // survive that case.
        if (_mapControl.SelectedGraphicsElementCount(out var graphics) == 0) return;
        foreach (var layer in MapUtils.ListAllFeatureLayers(_mapControl).Where(l => l.Selectable)) {
            var result = new object();
            // Clearing first makes the result replace the previous selection rather than extend
            // it.
            layer.Shapefile.SelectNone();
            // SelectByShapefile fills result through ref. Only an int[] is used; any other value
            // is skipped. Hits from all graphics are added to the same selection.
            foreach (var graphic in graphics)
                if (layer.Shapefile.SelectByShapefile(graphic.Shapefile, tkSpatialRelation.srIntersects, true, ref result) && result is int[] hits)
                    layer.UpdateSelection(hits, Zentafen.Map.Enums.SelectionOperation.Add);
            _mapControl.SendSelectionChanged(layer);
        }
        _mapControl.Refresh();
    }

    /// <summary>
    /// length true selects distance measuring and false selects area. Without a control the method
    /// does nothing, not even deactivation. All Measuring settings are rewritten on every call, so
    /// metric units and 2-decimal precision come back even after other code has changed them.
    /// </summary>
    public  void MeasureTool(bool length) {
        if (_mapControl == null) {
            return;
        }
        DeactivateCurrentTool();
        _currentTool = length ? MapTool.MeasureLength : MapTool.MeasureArea;
        _mapControl.Map.Measuring.AngleFormat = tkAngleFormat.afDegrees;
        _mapControl.Map.Measuring.AreaUnits = tkAreaDisplayMode.admMetric;
        _mapControl.Map.Measuring.AreaPrecision = 2;
        _mapControl.Map.Measuring.ShowBearing = false;
        _mapControl.Map.Measuring.BearingType = tkBearingType.btAbsolute;
        _mapControl.Map.Measuring.UndoButton = tkUndoShortcut.usBackspace;
        _mapControl.Map.Measuring.ShowLength = true;
        _mapControl.Map.Measuring.ShowTotalLength = true;
        _mapControl.Map.Measuring.MeasuringType = length ? tkMeasuringType.MeasureDistance : tkMeasuringType.MeasureArea;
        _mapControl.Map.Measuring.LengthPrecision = 2;
        _mapControl.Map.Measuring.LengthUnits = tkLengthDisplayMode.ldmMetric;
        _mapControl.Map.Measuring.UndoButton = tkUndoShortcut.usBackspace;
        _mapControl.Map.Measuring.FillTransparency = 80;
        UpdateCursor();
        MapToolChanged?.Invoke(this, _currentTool);
    }

    /// <summary>
    /// Redraws the GIS map and then syncs the layout scale. Without a control, neither step
    /// happens.
    /// </summary>
    public  void Refresh() {
        if (_mapControl == null) {
            return;
        }
        _mapControl.Map.Redraw();
        RefreshLayout();
    }

    /// <summary>
    /// Copies this layout's scale into the GIS view's own container through that container's
    /// MapScale setter, which pushes the value to its control. It then calls the layout's
    /// MapScaleChanged. Non-layout view models return at once.
    /// </summary>
    private void RefreshLayout() {
        if (_mapViewModel is not LayoutViewModel lvm) {
            return;
        }

        lvm.GisViewViewModel.GISViewMapViewModel.MapToolsContainer.MapScale = lvm.MapScale;
        lvm.MapScaleChanged();
    }

    public  void FlashFeature(int shapeIndex, IFeatureLayer featureLayer) {
        // The index goes straight to the shapefile. If no shape comes back, g stays null, and the
        // list passed to FlashInMap still holds that one entry.
        Shape shape = featureLayer.Shapefile.Shape[shapeIndex];
        NetTopologySuite.Geometries.Geometry g = shape?.ToGeometry(0, false);
        MapUtils.FlashInMap(_mapControl, new List<NetTopologySuite.Geometries.Geometry>{g}, 2);
    }

    /// <summary>
    /// Unlike SetCurrentTool(None), this clears _currentTool and tells the control to use no tool.
    /// A later None dispatch in a GIS view then has nothing to restore.
    /// </summary>
    public void ResetTools() {
        DeactivateCurrentTool();
        _currentTool = MapTool.None;
        _mapControl?.SetMapTool(MapTool.None);
        MapToolChanged?.Invoke(this, _currentTool);
    }

    /// <summary>
    /// Acts only while the element selection tool is current; with any other tool this call does
    /// nothing.
    /// </summary>
    public void DeleteButtonClick() {
        if (_currentToolBase is SelectElementsTool selectElementsTool) {
            selectElementsTool.SelectElementsDeleted();
        }
    }

    /// <summary>
    /// Maps _currentTool to a cursor mode and a cursor. Tools with custom cursors set
    /// UDCursorHandle before choosing crsrUserDefined. Measuring and feature selection use built-in
    /// cursors. Every other tool, including the drawing tools and None, leaves the previous cursor
    /// settings in place.
    /// </summary>
    public  void UpdateCursor() {
        if (_mapControl?.Map == null) {
            return;
        }
        switch (_currentTool) {
            case MapTool.ZoomIn:
                _mapControl.Map.UDCursorHandle = (int)ZoomInCursor.Handle;
                _mapControl.Map.CursorMode = tkCursorMode.cmZoomIn;
                _mapControl.Map.MapCursor = tkCursor.crsrUserDefined;
                break;
            case MapTool.ZoomOut:
                _mapControl.Map.UDCursorHandle = (int)ZoomOutCursor.Handle;
                _mapControl.Map.CursorMode = tkCursorMode.cmZoomOut;
                _mapControl.Map.MapCursor = tkCursor.crsrUserDefined;
                break;
            case MapTool.Pan:
                _mapControl.Map.UDCursorHandle = (int)PanCursor.Handle;
                _mapControl.Map.CursorMode = tkCursorMode.cmPan;
                _mapControl.Map.MapCursor = tkCursor.crsrUserDefined;
                break;
            case MapTool.IntrasisIdentify:
                _mapControl.Map.UDCursorHandle = (int)IdentifyCursor.Handle;
                _mapControl.Map.CursorMode = tkCursorMode.cmIdentify;
                _mapControl.Map.MapCursor = tkCursor.crsrUserDefined;
                break;
            case MapTool.Identify:
                _mapControl.Map.UDCursorHandle = (int)IdentifyCursor.Handle;
                _mapControl.Map.CursorMode = tkCursorMode.cmIdentify;
                _mapControl.Map.MapCursor = tkCursor.crsrUserDefined;
                break;
            case MapTool.MeasureLength:
            case MapTool.MeasureArea:
                _mapControl.Map.CursorMode = tkCursorMode.cmMeasure;
                _mapControl.Map.MapCursor = tkCursor.crsrCross;
                break;
            case MapTool.SelectFeatures:
                _mapControl.Map.CursorMode = tkCursorMode.cmSelection;
                _mapControl.Map.MapCursor = tkCursor.crsrArrow;
                break;
        }
    }
    #endregion
}
