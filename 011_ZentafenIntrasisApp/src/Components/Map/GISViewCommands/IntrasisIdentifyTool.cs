/*
 * Lets the user drag a rectangle on the map, collect every feature in visible, valid feature
 * layers that intersects it, and list the hits in a non-modal identify dialog. Mouse down stores
 * the start corner in map coordinates, mouse move redraws a blue outline on a temporary drawing
 * layer, and mouse up builds the box, runs Identify, then removes the outline. The map's own
 * ShapeIdentified event feeds the same dialog. The view model in _identifyVm is shared by all
 * these paths: it is created and shown on first use and reset on later ones, and DialogClosed
 * drops it so the next identify opens a fresh dialog. Activate must run before any of this,
 * because it switches the map to raw mouse events and attaches the handlers.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands;

public class IntrasisIdentifyTool : ToolBase
{
    public const int PointSearchDistance = 8;

    private readonly IDbSession _dbSession;
    private readonly ICommand _browseObjectCommand;
    private readonly IMapViewModel? _mapViewModel;
    /// <summary>
    /// The view model of the open identify dialog, or null when no dialog is open; the next
    /// identify creates and shows a new one.
    /// </summary>
    private IdentifyViewModel? _identifyVm;
    /// <summary>
    /// Handle of the temporary drawing layer holding the drag outline, or -1 when there is none.
    /// </summary>
    private int _layerHandle;

    /// <summary>
    /// Drag start corner in map coordinates; it is null while no drag is in progress, and the move
    /// and up handlers ignore input then.
    /// </summary>
    private double? _startX;
    private double? _startY;
    private readonly int _lineWidth;
    private readonly uint _lineColor;

    private bool _isActive;

    public IntrasisIdentifyTool(IDbSession dbSession, IMapViewModel mapViewModel, ICommand browseObjectCommand, WpfMapControl map)
        : base(map)
    {
        _dbSession = dbSession;
        _mapViewModel = mapViewModel;
        _browseObjectCommand = browseObjectCommand;

        _layerHandle = Map.NewDrawing(MapWinGIS.tkDrawReferenceList.dlSpatiallyReferencedList);
        _lineWidth = 1;
        _lineColor = ColorUtils.ColorToUInt(System.Windows.Media.Colors.Blue);
    }

    private void Map_ShapeIdentified(object sender, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent e)
    {
        // With no identified shapes there is nothing to list, so the open dialog is left as it is.
        if (Map.IdentifiedShapes.Count == 0)
        {
            return;
        }

        if (_identifyVm == null)
        {
            _identifyVm = new IdentifyViewModel(_dbSession, _browseObjectCommand, MapControl, this);
            DialogService.Instance.Show<IdentifyDialog>(null, _identifyVm);
        }
        else
        {
            _identifyVm.Clear();
            _identifyVm.Update(MapControl);
        }

        if (_identifyVm is null)
        {
            return;
        }

        // A dialog with no result is still open and is shown again so it comes forward with the
        // new hits; a dialog that already has a result is finished, so the reference is dropped
        // and the next event creates a new one.
        if (!_identifyVm.DialogResult.HasValue)
        {
            DialogService.Instance.Show<IdentifyDialog>(null, _identifyVm);
            _identifyVm.DoAnyDelayedFlash();
        }
        else
        {
            _identifyVm = null;
        }

        // Clearing the map's list stops these hits from being listed again on the next event.
        Map.IdentifiedShapes.Clear();
    }

    /// <summary>
    /// Adds one hit to the dialog, creating and showing the dialog first if none is open, so
    /// callers need no setup step.
    /// </summary>
    public void AddFeature(IFeatureLayer featureLayer, IFeature ft, bool isIntrasisLayer, int idxPublicId, int idxObjectId)
    {
        if (_identifyVm == null)
        {
            _identifyVm = new IdentifyViewModel(_dbSession, _browseObjectCommand, MapControl, this);
            DialogService.Instance.Show<IdentifyDialog>(null, _identifyVm);
        }

        _identifyVm.AddFeature(featureLayer, ft, isIntrasisLayer, idxPublicId, idxObjectId);
    }

    public void AddFeaturesDone()
    {
        // Needs a view model to exist, which holds after AddFeature or Identify, since both create
        // one when it is missing.
        _identifyVm!.AddFeaturesDone();
    }

    internal void DialogClosed()
    {
        _identifyVm = null;
    }

    private void Map_MouseDownEvent(object sender, AxMapWinGIS._DMapEvents_MouseDownEvent e)
    {
        // Button code 2 is ignored, so no drag starts and the stored start corner stays as it was.
        if (e.button == 2)
        {
            return;
        }

        double projx = 0.0;
        double projy = 0.0;

        Map.PixelToProj(e.x, e.y, ref projx, ref projy);

        _startX = projx;
        _startY = projy;
    }

    private void Map_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
    {
        if (_startX is null || _startY is null)
        {
            return;
        }

        double projx = 0.0;
        double projy = 0.0;

        Map.PixelToProj(e.x, e.y, ref projx, ref projy);

        // Orders the corners so the box is valid whichever way the user dragged; a drag from
        // (10,5) to (4,8) gives x=4, y=5, x2=10, y2=8.
        double x = Math.Min(_startX!.Value, projx);
        double y = Math.Min(_startY!.Value, projy);
        double x2 = Math.Max(_startX!.Value, projx);
        double y2 = Math.Max(_startY!.Value, projy);

        var bBox = new MapWinGIS.ExtentsClass();
        bBox.SetBounds(x, y, 0.0, x2, y2, 0.0);

        Identify(bBox);

        if (_layerHandle != -1)
        {
            Map.ClearDrawing(_layerHandle);
        }

        // Setting the handle to -1 marks that no outline layer exists; Draw creates a new one on
        // the next drag.
        _layerHandle = -1;
        Map.Redraw();

        _startX = null;
        _startY = null;
    }

    private void Identify(MapWinGIS.ExtentsClass bBox)
    {
        if (_identifyVm == null)
        {
            _identifyVm = new IdentifyViewModel(_dbSession, _browseObjectCommand, MapControl, this);
            DialogService.Instance.Show<IdentifyDialog>(null, _identifyVm);
        }
        else
        {
            _identifyVm.Clear();
            _identifyVm.Update(MapControl);
        }

        if (_identifyVm == null)
        {
            return;
        }

        foreach (IFeatureLayer? featureLayer in MapControl.GetAllLayers(false).OfType<IFeatureLayer>())
        {
            if (featureLayer.Visible && featureLayer.Valid)
            {
                object result = new object();

                // A tolerance of 0 with INTERSECTION selects shapes that touch or cross the box;
                // on success, result holds the matching shape indexes as an int array.
                if (featureLayer.Shapefile.SelectShapes(bBox, 0.0, MapWinGIS.SelectMode.INTERSECTION, ref result))
                {
                    if (result is int[] featureIndexes)
                    {
                        foreach (int handle in featureIndexes)
                        {
                            IFeature feature = featureLayer.GetFeature(handle);

                            int idxPublicId = featureLayer.FindField(TableFieldKeys.PublicId);
                            int idxObjectId = featureLayer.FindField(TableFieldKeys.ObjectId);

                            AddFeature(featureLayer, feature, featureLayer.ZentafenLayer, idxPublicId, idxObjectId);
                        }
                    }
                }
            }
        }

        // Called once after every layer has been searched, including when no feature was found.
        AddFeaturesDone();
    }

    private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
    {
        if (_startX is null || _startY is null)
        {
            return;
        }

        // A move with no button held means the drag ended outside a mouse-up, so the outline is
        // removed and the drag reset; Draw then returns at once because the start corner is null.
        if (e.button == 0)
        {
            if (_layerHandle != -1)
            {
                Map.ClearDrawing(_layerHandle);
            }

            _layerHandle = -1;
            Map.Redraw();

            _startX = null;
            _startY = null;
        }

        double projx = 0.0;
        double projy = 0.0;

        Map.PixelToProj(e.x, e.y, ref projx, ref projy);

        Draw(projx, projy);
    }

    /// <summary>
    /// Draw
    /// </summary>
    private void Draw(double x, double y)
    {
        if (_startX is null || _startY is null)
        {
            return;
        }

        // Each move replaces the previous outline rather than adding to it.
        if (_layerHandle != -1)
        {
            Map.ClearDrawing(_layerHandle);
        }

        _layerHandle = Map.NewDrawing(MapWinGIS.tkDrawReferenceList.dlSpatiallyReferencedList);

        var points = RectangleD.FromPoints(_startX!.Value, _startY!.Value, x, y).Points;
        // Appending the first corner closes the ring, so the loop also draws the last edge back to
        // the start.
        points.Add(points.First());
        for (int i = 0; i < points.Count - 1; i++)
        {
            PointD p1 = points[i];
            PointD p2 = points[i + 1];
            Map.DrawLine(p1.X, p1.Y, p2.X, p2.Y, _lineWidth, _lineColor);
        }
    }

    public void Activate(WpfMapControl mapControl)
    {
        if (_mapViewModel != null)
        {
            // Detaches the ShapeIdentified handler from the current control before MapControl is
            // replaced, so the old control stops feeding this tool; it is attached again below.
            MapControl.Map.ShapeIdentified -= new AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler(Map_ShapeIdentified);
        }

        MapControl = mapControl;

        // A second activation is only logged; the handlers are still attached again.
        if (_isActive)
        {
            Kernel32.DebugLog("IntrasisIdentifyTool.Activate() already active");
        }

        // With cursor mode none and the three Send flags set, the map passes raw mouse events to
        // the handlers below instead of running its own tool.
        MapControl.Map.CursorMode = MapWinGIS.tkCursorMode.cmNone;
        MapControl.Map.SendMouseDown = true;
        MapControl.Map.SendMouseUp = true;
        MapControl.Map.SendMouseMove = true;

        MapControl.Map.MouseDownEvent += new AxMapWinGIS._DMapEvents_MouseDownEventHandler(Map_MouseDownEvent);
        MapControl.Map.MouseUpEvent += new AxMapWinGIS._DMapEvents_MouseUpEventHandler(Map_MouseUpEvent);
        MapControl.Map.MouseMoveEvent += new AxMapWinGIS._DMapEvents_MouseMoveEventHandler(Map_MouseMoveEvent);

        MapControl.Map.ShapeIdentified += new AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler(Map_ShapeIdentified);

        _isActive = true;
    }

    public override void Deactivate()
    {
        if (_mapViewModel != null)
        {
            // Removes every handler Activate attached; the drag state and any open dialog are left
            // as they are.
            MapControl.Map.ShapeIdentified -= new AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler(Map_ShapeIdentified);
        }

        MapControl.Map.MouseDownEvent -= new AxMapWinGIS._DMapEvents_MouseDownEventHandler(Map_MouseDownEvent);
        MapControl.Map.MouseUpEvent -= new AxMapWinGIS._DMapEvents_MouseUpEventHandler(Map_MouseUpEvent);
        MapControl.Map.MouseMoveEvent -= new AxMapWinGIS._DMapEvents_MouseMoveEventHandler(Map_MouseMoveEvent);

        _isActive = false;
    }
}
