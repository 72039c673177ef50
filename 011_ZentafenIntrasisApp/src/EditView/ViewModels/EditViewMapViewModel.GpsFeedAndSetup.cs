/*
 * Runs the live GPS feed of the edit map: it starts and stops a GPS connection, turns each
 * reported position into a marker in an in-memory track layer, and draws a preview of the
 * collected GPS sketch positions. It also handles map lifecycle work: wiring and unwiring map
 * events, emptying the map, asking whether to save on close, and rebuilding the object tree from
 * the editable layers after a redo. The GPS methods share state in the _gps fields; a handle of -1
 * means no drawing layer or track layer exists yet. StartGpsFeed subscribes
 * _gpsConnection_PositionUpdated, and StopGpsFeed removes that subscription, clears the sketch and
 * drops the connection.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Common;
using Zentafen.Common.Entities;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.EditView.ViewModels;

public partial class EditViewMapViewModel : BaseViewModel, IMapViewModel
{
    /// <summary>
    /// Target layer names, one for each geometry kind plus rasters; they are static and settable,
    /// so every instance sees the same values.
    /// </summary>
    public static string TargetLayerNamePoint = "Points";
    public static string TargetLayerNameMultipoint = "Multipoints";
    public static string TargetLayerNamePolyline = "Polylines";
    public static string TargetLayerNamePolygon = "Polygons";
    public static string TargetLayerNameSquare = "Squares";
    public static string TargetLayerNameRaster = "Rasters";

    #region OVerrides of IMapViewModel

    public double MapScale => MapToolsContainer.MapScale;
    public MapToolsContainer MapToolsContainer { get; }
    /// <summary>
    /// This view has no 3D scene, so the scene tools are always null.
    /// </summary>
    public SceneToolsContainer? SceneToolsContainer => null;

    public void ClearSelectedFeatures()
    {
        _mapControl.ClearSelectedFeatures(true);
    }

    public void LayerRemoved(ILayer layer)
    {
    }
    public void UpdateLayerRendering(ILayer layer)
    {
    }
    public void RefreshMap()
    {
        _mapControl.Refresh();
    }
    /// <summary>
    /// Returns null for every DrawLayerType, so callers of this view model must handle a missing
    /// draw layer.
    /// </summary>
    public IFeatureLayer GetDrawLayer(DrawLayerType drawLayerType)
    {
        return null;
    }

    public void DeleteButtonClick()
    {
    }

    public void DumpTocLayers()
    {
    }


    /// <summary>
    /// Rebuilt from the map control on every read, so it reflects layers added or removed since the
    /// last call.
    /// </summary>
    public IList<ILayer> SelectableLayers => _mapControl.GetAllLayers( false );

    #endregion

    /// <summary>
    /// A new empty list on each read, so no raster group layer is ever offered for selection here.
    /// </summary>
    public IList<IGroupLayer> SelectableRasterGroupLayers => new List<IGroupLayer>();

    /// <summary>
    /// Changing this also raises change notification for AddShapeMode and EditShapeMode, so
    /// bindings on those properties re-read their values.
    /// </summary>
    public bool UseDefaultContextMenu
    {
        get => _useDefaultContextMenu;
        set
        {
            _useDefaultContextMenu = value;
            OnPropertyChanged( UseDefaultContextMenuProperty );
            OnPropertyChanged( AddShapeModeProperty );
            OnPropertyChanged( EditShapeModeProperty );
        }
    }

    /// <summary>
    /// Static, so one flag is shared by every instance; only code in this assembly can set it.
    /// </summary>
    public static bool UpdateDbWasRequired { get; internal set; }

    public IDbSession DbSession => _dbSession;

    /// <summary>
    /// Redoes the next step of the map's undo list. When features changed and object edit mode is
    /// on, it rebuilds the object tree from the layers. It then calls the BeforeDrawing handler
    /// directly with null arguments, so that handler also runs after a redo.
    /// </summary>
    private void RedoAction( object? param )
    {
        _mapControl.Map.UndoList.Redo();
        if ( _undoRedoFeaturesChanged && IntrasisObjectEditMode )
        {
            SynchronizeObjectTreeWithWorkSpace();
        }

        Map_BeforeDrawing( null, null );
    }

    /// <summary>
    /// Reuses an existing connection or creates one, subscribes the position handler and hands the
    /// connection to the config manager. It then resolves the GPS coordinate system from the
    /// configured id. Any exception here is logged and the status text, tooltip and brush switch to
    /// a red configuration error instead of propagating.
    /// </summary>
    private void StartGpsFeed()
    {
        try
        {
            if ( _gpsConnection == null )
            {
                _gpsConnection = new GpsConnection();
            }

            _gpsConnection.PositionUpdated += ( _gpsConnection_PositionUpdated );
            GpsConfigMgr.SetConnection( _gpsConnection );
            _gpsCoordinateSystem = WrapperUtils.GetInternal( MapUtils.GetSpatialReference( GpsConfigMgr.GeographicCoordinateSystemId ) );
            // Reset before Start, so the position handler treats the transformation as not yet
            // established.
            _gpsTransformationValid = false;
            _gpsConnection.Start();
            if ( _gpsConnection != null )
            {
                Kernel32.DebugLog( "GPS Status: {0}", _gpsConnection.Status );
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
            GpsStatusText = Strings.ErrorInConfiguration;
            GpsStatusSetupTooltip = Strings.ErrorInConfiguration;
            GpsStatusBrush = new SolidColorBrush( Colors.Red );
        }
    }

    /// <summary>
    /// Stops and unsubscribes the connection, then nulls it so the next StartGpsFeed builds a fresh
    /// one; the sketch and its collected positions are cleared too.
    /// </summary>
    private void StopGpsFeed()
    {
        _gpsConnection?.Stop();
        if ( _gpsConnection != null )
        {
            _gpsConnection.PositionUpdated -= ( _gpsConnection_PositionUpdated );
        }
        ClearGpsSketch();
        _gpsConnection = null;
        ClearGpsSketch();
    }

    /// <summary>
    /// Redraws the whole sketch from _gpsPositions on each call. Any previous drawing layer is
    /// cleared and a new spatially referenced one takes its place. Multipoints are drawn as green
    /// points, polylines as a green line with red vertices, and polygons as a light blue fill with
    /// red vertices. Other geometry types get an empty drawing layer.
    /// </summary>
    private void DrawGpsSketchPreview()
    {
        if ( _gpsDrawLayerHandle != -1 )
        {
            _mapControl.Map.ClearDrawing( _gpsDrawLayerHandle );
        }
        _gpsDrawLayerHandle = _mapControl.Map.NewDrawing( tkDrawReferenceList.dlSpatiallyReferencedList );
        uint colorGreen = ColorUtils.ColorToUInt( Colors.Green );
        uint colorRed = ColorUtils.ColorToUInt( Colors.Red );
        uint colorLightblue = ColorUtils.ColorToUInt( Color.FromRgb( 205, 238, 245 ) );

        switch ( SelectedGeoObjectTyp.GeoObjectType )
        {
            case GeoObjectType.Multipoint:
            {
                foreach ( NetTopologySuite.Geometries.Point point in _gpsPositions )
                {
                    _mapControl.DrawPoint( _gpsDrawLayerHandle, point.X, point.Y, 4, colorGreen, true );
                }

                break;
            }
            case GeoObjectType.Polyline:
            {
                _mapControl.DrawLine( _gpsDrawLayerHandle, _gpsPositions, colorGreen, 1 );
                foreach ( NetTopologySuite.Geometries.Point point in _gpsPositions )
                {
                    _mapControl.DrawPoint( _gpsDrawLayerHandle, point.X, point.Y, 4, colorRed, true );
                }

                break;
            }
            case GeoObjectType.Polygon:
            {
                _mapControl.DrawPolygon( _gpsDrawLayerHandle, _gpsPositions, null, 0, colorLightblue );

                foreach ( NetTopologySuite.Geometries.Point point in _gpsPositions )
                {
                    _mapControl.Map.DrawPointEx( _gpsDrawLayerHandle, point.X, point.Y, 4, colorRed );
                    _mapControl.DrawPoint( _gpsDrawLayerHandle, point.X, point.Y, 4, colorRed, true );
                }

                break;
            }
        }
    }

    /// <summary>
    /// Clears the drawing and the collected positions only when a drawing layer exists, then resets
    /// the handle to -1; the map is refreshed in every case.
    /// </summary>
    private void ClearGpsSketch()
    {
        if ( _gpsDrawLayerHandle != -1 )
        {
            _mapControl.Map.ClearDrawing( _gpsDrawLayerHandle );
            _gpsPositions.Clear();
            _gpsDrawLayerHandle = -1;
        }
        _mapControl.Refresh();
    }

    /// <summary>
    /// True only for multipoint, polyline and polygon, the types built from several GPS positions;
    /// a null selection gives false.
    /// </summary>
    private bool GpsFinishSketchEnabled()
    {
        GeoObjectType? got = SelectedGeoObjectTyp?.GeoObjectType;
        return got != null
               && ( got == GeoObjectType.Multipoint || got == GeoObjectType.Polyline || got == GeoObjectType.Polygon );
    }

    /// <summary>
    /// Stores the raw position and its projection on every update. While the transformation flag is
    /// false, a fix at exactly 0,0 is ignored. Any other fix stops the feed, shows a red status and
    /// an error naming the GPS and map coordinate systems, using the not-set text for a missing
    /// one. Only with a valid transformation does the track layer get updated.
    /// </summary>
    private void _gpsConnection_PositionUpdated( GpsPosition position )
    {
        _currentGpsPosition = position;
        _currentGpsMapPosition = GetProjectedCurrentGpsPosition();

        if ( !_gpsTransformationValid )
        {
            if ( position.Latitude != 0 || position.Longitude != 0 )
            {
                MapWinGIS.GeoProjection? gpsSource = MapUtils.GetGeoProjection( GpsConfigMgr.GeographicCoordinateSystemId );
                // Stopping first removes this handler from the connection, so no further updates
                // reach it while the message box is open.
                StopGpsFeed();

                GpsStatusText = Strings.NoTransformationAvailable;
                GpsStatusBrush = new SolidColorBrush( Colors.Red );
                string text = string.Format( Strings.NoTransAvailableFromGPS_0_toMap_1_ClickToConfig,
                                             gpsSource?.Name ?? Strings.NotSet,
                                             _mapControl.SpatialReference?.Name ?? Strings.NotSet );
                DialogService.Instance.ShowMessageBox( this, text, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error );
                return;
            }

            return;
        }

        // The track layer is created lazily on the first position that gets this far. It is a
        // volatile PointZ shapefile with an integer CatId field, where 0 marks the current
        // position and 1 marks the trail. It sorts descending on CatId and uses one unique-value
        // symbol per CatId value.
        if ( _gpsLayerHandle == -1 )
        {
            _gpsShapefile = new ShapefileClass();
            _gpsShapefile.CreateNew( "", ShpfileType.SHP_POINTZ );
            _gpsShapefile.EditAddField( "CatId", FieldType.INTEGER_FIELD, 0, 12 );
            _gpsShapefile.Volatile = true;
            _gpsShapefile.UseSpatialIndex = false;
            _gpsShapefile.SortField = "CatId";
            _gpsShapefile.SortAscending = false;
            _gpsShapefile.CollisionMode = tkCollisionMode.AllowCollisions;
            _gpsShapefile.DefaultDrawingOptions.DynamicVisibility = false;
            FeatureLayer? fl = new FeatureLayer( _gpsShapefile, "GPS Track Layer");
            _mapControl.AddLayer( fl );
            _gpsLayerHandle = fl.LayerHandle;
            // Value "0" gets the larger orange-red marker for the current position and value "1"
            // the smaller blue marker for the trail.
            UniqueValueSymbol uvs = new UniqueValueSymbol( "CatId", "CatId" );
            int colCurrPos = ColorUtils.ColorToInt( System.Drawing.Color.OrangeRed );
            int colTracks = ColorUtils.ColorToInt( System.Drawing.Color.Blue );
            uvs.AddValueStyle( "0", "Current Position", SymbolsUtils.MakeCharacterMarkerSymbol( colCurrPos, "ESRI Default Marker", 20, 18, 65 ) );
            uvs.AddValueStyle( "1", "Trail", SymbolsUtils.MakeCharacterMarkerSymbol( colTracks, "ESRI Default Marker", 12, 12, 46 ) );
            
            fl.Symbol = uvs;
            _gpsShapefile.Categories[ 1 ].DrawingOptions.FillTransparency = 40;
            _gpsTrackLayer = fl;
        }

        // Keeps at most five points. With shapes 0 to 4 present, index 0, the oldest, is deleted,
        // four remain, and the new point added below makes five again.
        if ( _gpsShapefile.NumShapes >= 5 )
        {
            _gpsShapefile.EditDeleteShape( 0 );
        }

        // Field 0 is CatId; the previous newest point, at the last index, is demoted from current
        // position (0) to trail (1).
        if ( _gpsShapefile.NumShapes > 0 )
        {
            _gpsShapefile.EditCellValue( 0, _gpsShapefile.NumShapes - 1, 1 );
        }

        Shape? shapeToTrack = _currentGpsMapPosition.ToShape() as Shape;
        int newIndex = _gpsShapefile.EditAddShape( shapeToTrack );
        // The new point becomes the current position; ApplyExpressions re-evaluates the categories
        // so each point's symbol follows its changed CatId.
        _gpsShapefile.EditCellValue( 0, newIndex, 0 );
        _gpsShapefile.Categories.ApplyExpressions();

        // With auto-pan the map is re-centred on the position and fully refreshed; otherwise only
        // a minimal redraw is requested.
        if ( _gpsAutoPan )
        {
            MapWinGIS.Extents extents = _mapControl.Extents;
            extents.CenterAt( _currentGpsMapPosition );
            _mapControl.Extents = extents;
            _mapControl.Refresh();
        }
        else
        {
            _mapControl.Map.Redraw2( tkRedrawType.RedrawMinimal );
        }
    }

    /// <summary>
    /// Deletes every geo object in the document, then rebuilds them from each editable feature
    /// layer. Features without an object id or public id, or whose object has no tree node, are
    /// skipped. In the Step4ViewModel case only the geometry is updated, by the local id read from
    /// field 1. Otherwise a feature with a geo object id either updates the stored geo object's
    /// symbol and geometry or, when none exists, gets a generated one. A feature without a geo
    /// object id is not added back.
    /// </summary>
    private void SynchronizeObjectTreeWithWorkSpace()
    {
        List<ILayer> layers = _mapControl.GetAllLayers( false );
        EditViewMapDocumentViewModel.DeleteAllGeoObjects();
        foreach ( ILayer layer in layers )
        {
            if ( layer is not IFeatureLayer fLayer || !MapUtils.IsEditable( fLayer ) )
            {
                continue;
            }

            // Reset for each layer and passed by ref to GenerateGeoObject, so that call can carry
            // its id and definition from one feature of the layer to the next.
            int generatedGeoObjectId = int.MaxValue;
            IGeoObjectDef generatedGeoObjectDef = null;
            IFeatureCursor iFeatureCursor = fLayer.Search();
            for ( IFeature iFeature = iFeatureCursor.NextFeature(); iFeature != null; iFeature = iFeatureCursor.NextFeature() )
            {
                object objId = iFeature.GetValue( IdxObjObjectId );
                object publicObjId = iFeature.GetValue( IdxObjPublicId );
                object? gid = iFeature.GetValue( IdxGeoObjectId );
                if ( objId.ToString() == string.Empty || publicObjId.ToString() == string.Empty )
                {
                    continue;
                }

                int publicObjectId = Convert.ToInt32( publicObjId );
                EditObjectTreeItemViewModel? editGeoObjectVM = EditViewMapDocumentViewModel.FindObjectNode( null, publicObjectId );
                if ( editGeoObjectVM == null )
                {
                    continue;
                }

                if ( EditViewMapDocumentViewModel is Step4ViewModel )
                {
                    int localId = iFeature.GetInt32( 1 );
                    EditViewMapDocumentViewModel.UpdateGeoObjectGeometry( localId, iFeature.Shape );
                }
                else
                {
                    NetTopologySuite.Geometries.Geometry geom = iFeature.Geometry;
                    IObject parentDataObject = editGeoObjectVM.Object;
                    if ( gid.ToString() != string.Empty )
                    {
                        int publicGeoObjectId = Convert.ToInt32( gid );
                        IObject publicGeoObject = _dbSession.DbFacade.GetObjectByPublicId( publicGeoObjectId );
                        // Uses the first geo object of the stored object; a missing object or an
                        // empty list leaves it null, which leads to generating one below.
                        IGeoObject? geoObject = publicGeoObject?.GeoObject.Count > 0 ? publicGeoObject.GeoObject[0] : null;
                        int symbolId = -1;
                        // symbolId stays -1 when the field holds DBNull or reading it throws.
                        try
                        {
                            object symbolIdObj = iFeature.GetValue( IdxSymbolId );
                            if ( symbolIdObj != DBNull.Value )
                            {
                                symbolId = Convert.ToInt32( symbolIdObj );
                            }
                            else
                            {
                                symbolId = -1;
                            }
                            // ReSharper disable once EmptyGeneralCatchClause
                        } catch ( Exception ) {}

                        if ( geoObject == null )
                        {
                            geoObject = GenerateGeoObject( geom.OgcGeometryType, ref parentDataObject, ref generatedGeoObjectId, ref generatedGeoObjectDef, iFeature, symbolId );
                        }
                        else
                        {
                            // If no symbol definition of the object's class has this id, the geo
                            // object keeps its current symbol.
                            geoObject.Symbol = parentDataObject.Class.SymbolDefs
                                                    .FirstOrDefault( s => s.SymbolId == symbolId )
                                               ?? geoObject.Symbol;
                            geoObject.Geometry = geom;
                        }

                        EditViewMapDocumentViewModel.AddNewGeoObject( publicObjectId, geoObject, geom );
                    }
                }
            }
        }
    }
    /// <summary>
    /// Derived from the map cursor: the sketch cursor means creating a feature and the edit tool
    /// means modifying one; any other cursor gives "NotSet".
    /// </summary>
    internal string CurrentTask
    {
        get {
            if ( MapControl.MapCursor == Zentafen.Map.Commands.CursorType.Sketch )
            {
                return "CreateNewFeatureTask";
            }

            if ( MapControl.MapCursor == Zentafen.Map.Commands.CursorType.EditTool )
            {
                return "ModifyFeatureTask";
            }

            return "NotSet";
        }
    }

    /// <summary>
    /// Snapping works only against the active layer, on vertices and lines, with a tolerance of 10.
    /// Invalid geometry may still be saved, while vertex insertion and the bearing display stay
    /// off.
    /// </summary>
    private void SetupShapeEditor()
    {
        ShapeEditor.EnableInsertVertex = false;
        ShapeEditor.AllowSaveInvalidGeometry = true;
        ShapeEditor.SnapTolerance = 10;
        ShapeEditor.SnapBehavior = tkLayerSelection.lsActiveLayer;
        ShapeEditor.SnapMode = tkSnapMode.smVerticesAndLines;
        ShapeEditor.ShowBearing = false;
    }

    /// <summary>
    /// Reloads each feature layer of the historic object group from its OGR source; non-feature
    /// layers and layers without an OGR layer are skipped, and nothing happens when the group is
    /// absent.
    /// </summary>
    internal void UpdateHistoricGeoObjectLayers()
    {
        if ( _historicObjGroupLayer == null )
        {
            return;
        }

        for ( int i = 0; i < _historicObjGroupLayer.Count; i++ )
        {
            if ( _historicObjGroupLayer.Layer[i] is IFeatureLayer fl )
            {
                fl.OgrLayer?.ReloadFromSource();
            }
        }
    }

    /// <summary>
    /// Returns false only when the user picks Cancel. Without a shape editor it returns true at
    /// once with doSave false, skipping the external layer save and the GPS stop. When there is
    /// undo history, a point-to-multipoint change or unsaved digitizing, it asks Yes/No/Cancel. Yes
    /// saves the editor, and both Yes and No clear it.
    /// </summary>
    internal bool Closing( IList<ILayer> layers, out bool doSave )
    {
        doSave = false;
        bool closed = true;
        if ( ShapeEditor == null )
        {
            return true;
        }

        if ( HaveEditUndo || GeometryUpdateFromPointToMultipoint || ( ShapeEditor?.IsDigitizing == true && ShapeEditor.HasChanges ) )
        {
            MessageBoxResult result = DialogService.Instance.ShowMessageBox( this,
                                                                             Strings.EditViewSaveEditQuestion,
                                                                             Strings.SaveChanges,
                                                                             MessageBoxButton.YesNoCancel,
                                                                             MessageBoxImage.Question );
            if ( result == MessageBoxResult.Cancel )
            {
                closed = false;
            }
            else
            {
                doSave = result == MessageBoxResult.Yes;
                if ( doSave )
                {
                    ShapeEditor.SaveChanges();
                }
                ShapeEditor.Clear();
            }
        }

        // Runs whatever the answer, including after Cancel, so the external edit layer stops
        // editing and is saved even when the view stays open.
        ExternalEditLayer?.Shapefile?.StopEditingShapes();
        ExternalEditLayer?.Shapefile?.Save();
        if ( closed )
        {
            StopGpsFeed();
        }

        Kernel32.DebugLog( "Handling closing event" );

        return closed;
    }

    internal void StartEditing()
    {
    }

    /// <summary>
    /// Deletes layer 0 until none remain, then releases the feature layers of the historic group
    /// and drops the group; any exception is logged, not thrown.
    /// </summary>
    internal void EmptyMap()
    {
        try
        {
            if ( _mapControl != null )
            {
                while ( _mapControl.LayerCount > 0 )
                {
                    _mapControl.DeleteLayer( 0 );
                }
            }

            if ( _historicObjGroupLayer == null )
            {
                return;
            }

            foreach ( IFeatureLayer fl in _historicObjGroupLayer.Layer.OfType<IFeatureLayer>() )
            {
                fl.Release( true );
            }

            _historicObjGroupLayer = null;
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }
    }

    /// <summary>
    /// SendMouseMove must be on for MouseMoveEvent to be raised. Each handler added here has a
    /// matching removal in UnregisterEvents, so a new handler needs both.
    /// </summary>
    private void RegisterEvents()
    {
        if ( _mapControl == null )
        {
            return;
        }

        _mapControl.Map.SendMouseMove = true;
        _mapControl.Map.MouseMoveEvent += Map_MouseMoveEvent;
        _mapControl.OnMouseDown += _mapControl_OnMouseDown;
        _mapControl.OnExtentUpdated += MapControl_OnExtentUpdated;
        _mapControl.MouseDoubleClick += _mapControl_MouseDoubleClick;
        _mapControl.Map.BeforeDrawing += Map_BeforeDrawing;
        _mapControl.Map.SelectionChanged += Map_SelectionChanged;
        _mapControl.Map.VertexAdded += Map_VertexAdded;
        _mapControl.Map.ChooseLayer += Map_ChooseLayer;
        _mapControl.Map.BeforeShapeEdit += Map_BeforeShapeEdit;
        _mapControl.Map.BeforeVertexDigitized += Map_BeforeVertexDigitized;
        _mapControl.Map.AfterShapeEdit += Map_AfterShapeEdit;
        _mapControl.Map.BeforeDeleteShape += Map_BeforeDeleteShape;
        _mapControl.Map.UndoListChanged += Map_UndoListChanged;
    }

    /// <summary>
    /// Mirrors RegisterEvents but leaves SendMouseMove as it is.
    /// </summary>
    internal void UnregisterEvents()
    {
        if ( _mapControl == null )
        {
            return;
        }

        _mapControl.Map.MouseMoveEvent -= Map_MouseMoveEvent;
        _mapControl.OnMouseDown -= _mapControl_OnMouseDown;
        _mapControl.OnExtentUpdated -= MapControl_OnExtentUpdated;
        _mapControl.MouseDoubleClick -= _mapControl_MouseDoubleClick;
        _mapControl.Map.BeforeDrawing -= Map_BeforeDrawing;
        _mapControl.Map.SelectionChanged -= Map_SelectionChanged;
        _mapControl.Map.VertexAdded -= Map_VertexAdded;
        _mapControl.Map.ChooseLayer -= Map_ChooseLayer;
        _mapControl.Map.BeforeShapeEdit -= Map_BeforeShapeEdit;
        _mapControl.Map.BeforeVertexDigitized -= Map_BeforeVertexDigitized;
        _mapControl.Map.AfterShapeEdit -= Map_AfterShapeEdit;
        _mapControl.Map.BeforeDeleteShape -= Map_BeforeDeleteShape;
        _mapControl.Map.UndoListChanged -= Map_UndoListChanged;
    }

    /// <summary>
    /// Picks the first view model for the type; if none matches, SelectedGeoObjectTyp becomes null.
    /// </summary>
    internal void SetTargetGeoObjectTyp( GeoObjectType geoObjectType )
    {
        GeoObjectTypeViewModel? targetType = GeoObjectTypes.FirstOrDefault( got => got.GeoObjectType == geoObjectType );
        SelectedGeoObjectTyp = targetType;
    }

    /// <summary>
    /// Returns true when the session object id is 0. Otherwise it needs an
    /// EditViewMapDocumentViewModel, both geo object nodes found, and neither object originating
    /// from the session object. With session id 7, origins 3 and 5 give true, while an origin of 7
    /// gives false.
    /// </summary>
    internal bool ValidWithCreateDonut( int intrasisId0, int geoObjectId0, int intrasisId1, int geoObjectId1 )
    {
        IObject? activeWorkingObject = _dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject;
        if ( activeWorkingObject.ObjectId == 0 )
        {
            return true;
        }

        if ( EditViewMapDocumentViewModel is not EditViewMapDocumentViewModel evmdvm )
        {
            return false;
        }

        EditObjectTreeItemViewModel? geoObjectVM0 = evmdvm.FindGeoObjectNode( intrasisId0, geoObjectId0 );
        EditObjectTreeItemViewModel? geoObjectVM1 = evmdvm.FindGeoObjectNode( intrasisId1, geoObjectId1 );
        return geoObjectVM0 != null
               && geoObjectVM1 != null
               && (    geoObjectVM0.GeoObject.Object.Origin != activeWorkingObject.ObjectId
                    && geoObjectVM1.GeoObject.Object.Origin != activeWorkingObject.ObjectId );
    }

    /// <summary>
    /// F2 finishes the current sketch; every other key is ignored.
    /// </summary>
    public void OnKeyPress( Key key )
    {
        if ( key == Key.F2 )
        {
            FinishSketchAction( null );
        }
    }
}
