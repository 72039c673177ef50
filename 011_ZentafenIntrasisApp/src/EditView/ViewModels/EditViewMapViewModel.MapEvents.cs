/*
 * Connects the edit view's view model to a WpfMapControl and reacts to MapWinGIS map events
 * (arguments of the _DMapEvents_* kinds). Layers that arrive before a control exists wait in
 * _layersToAdd until SetMapControl adds them. SetMapControl also builds the map tools and commands
 * on its first call. During a shape edit, Map_BeforeShapeEdit stores the feature's starting
 * geometry in _originalGeometry and ReferenceGeometry and resets _pointInsertionList.
 * Map_AfterShapeEdit then compares the result with that geometry, applies M values, passes the new
 * shape to EditViewMapDocumentViewModel, clears the shared edit state and starts the save timer.
 * Other methods find features by querying attribute tables layer by layer, map geometry or
 * GeoObjectType values to target-layer names, and build unique-value symbols.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Interfaces;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Common;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.SystemUtils;
using Microsoft.Win32;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using NetTopologySuite.Operation.Union;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = NetTopologySuite.Geometries.Point;
using Shape = MapWinGIS.Shape;
using AxMapWinGIS;
using Zentafen.Map.Commands;
using Zentafen.Translations;
using Zentafen.Map.Map.Events;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
	public partial class EditViewMapViewModel : BaseViewModel, IMapViewModel
    {
        /// <summary>
        /// Adds a layer now, or queues it when no map control is set yet. A null index is queued as
        /// -1, which SetMapControl reads as "append". With a control, an index is used only if it
        /// is not -1 and is at most Layers.Count. For example, index 2 with three layers inserts at
        /// position 2, while index 5 with three layers falls through to Add and appends.
        /// </summary>
        public void AddLayer(ILayer layer, int? index = null)
        {
            if (_mapControl == null)
            {
                // Queued layers are added by SetMapControl in the order they arrived.
                _layersToAdd.Enqueue(new QueuedLayer(layer, index ?? -1));
            }
            else if (index.HasValue && index.Value != -1 && index.Value <= _mapControl.Layers.Count)
            {
                _mapControl.Layers.Insert(index.Value, layer);
            }
            else
            {
                _mapControl.Layers.Add(layer);
            }
        }

        /// <summary>
        /// Sets or replaces the map control. A null argument throws, and the previous control is
        /// kept. Event registration, tool creation, selection colour and the Pan tool happen only
        /// on the first call, and only when MapEngine.UseMap is true. The layer queue is drained on
        /// every call, so layers queued in between are not lost.
        /// </summary>
        public void SetMapControl(WpfMapControl mapControl)
        {
            if (mapControl == null)
            {
                throw new ApplicationException("Error setting mapControl to null!");
            }

            // Must be read before the assignment below; after it, _mapControl is never null and
            // every call would look like the first.
            var firstTime = _mapControl == null;

            _mapControl = mapControl;
            if (firstTime && MapEngine.UseMap)
            {
                RegisterEvents();
                // Names the map after the control's Id; for example, Id 7 gives "EditView#7".
                _mapControl.Map.Name = $"EditView#{_mapControl.Id}";

                // The tools container and document view model get the control before the commands
                // below are built.
                MapToolsContainer.SetMapControl(_mapControl, _dbSession);

                EditViewMapDocumentViewModel.SetMapControl(_mapControl);
                _geoObjectPropertiesCommand = new GeoObjectPropertiesCommand(_mapControl, _dbSession, EditViewMapDocumentViewModel);
                _newSquareTool = new NewSquareTool(this, _dbSession, mapControl);
                _createGridAndSquareTool = new CreateGridAndSquareTool(this, _dbSession, mapControl); 
                _editSketchPropCmd = new EditingSketchPropertiesCommand(_mapControl, this);
                _divideObjectCommand = new DivideObjectCommand(_mapControl, this, _dbSession);
                _convertMultipointCommand = new IntrasisApp.Components.Map.GISViewCommands.ConvertMultipointToPointsCommand(_mapControl, this, _dbSession);

                MapUtils.SetSelectionColor(_mapControl, ZentafenOptions.Instance.SelectionColor, false);

                _mapControl.SetMapTool(MapTool.Pan);
            }

            while (_layersToAdd.Count > 0)
            {
                var layer = _layersToAdd.Dequeue();
                if (layer.Index == -1)
                {
                    _mapControl.AddLayer(layer.Layer);
                }
                else
                {
                    _mapControl.AddLayer(layer.Layer, layer.Index);
                }
            }

            if (firstTime)
            {
                // Zooms to the objects only once, after the queued layers are in the map, so the
                // first view covers them.
                ZoomToObjectsAction(null);                
            }

            // Runs after the zoom, so extent changes caused by setup happen while
            // IgnoreExtentChange may still be set.
            MapToolsContainer.IgnoreExtentChange = false;

            // Lets bindings refresh the coordinate-system text for the new control.
            OnPropertyChanged(CoordinateSystemTextProperty);
        }

        public WpfMapControl MapControl => _mapControl;
        
        /// <summary>
        /// Runs when the edit target layer changes, and only does work while a feature is being
        /// newly created. It reads the layer from ShapeEditor.LayerHandle, where -1 means none. It
        /// then selects the GeoObjectType whose TargetLayerName equals the layer's name. If no type
        /// matches, SelectedGeoObjectTyp becomes null.
        /// </summary>
        private void engineEditEvents_OnTargetLayerChanged()
        {
            IFeatureLayer targetLayer = null;
            if (CreateFeatureMethod.IsNew())
            {
                targetLayer = ShapeEditor.LayerHandle != -1 ? _mapControl.GetLayer(ShapeEditor.LayerHandle) as IFeatureLayer : null;
                // The square tool works only on the square layer. For any other target the user is
                // told, and the tool is deactivated and cleared. The method still goes on to
                // update SelectedGeoObjectTyp for the chosen layer.
                if (_mapControl.CurrentTool is IntrasisApp.Components.Map.GISViewCommands.NewSquareTool && targetLayer != null && targetLayer.Name != TargetLayerNameSquare)
                {
                    Zentafen.UIBase.Dialogs.Service.DialogService.Instance.ShowMessageBox(this, Zentafen.Translations.Strings.WrongTargetLayerForTool,
                        Zentafen.Translations.Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                    _mapControl.CurrentTool.Deactivate();
                    _mapControl.SetMapTool(MapTool.Undefined);
                }
            }

            if (targetLayer == null)
            {
                return;
            }

            try
            {
                var targetGeoObjectType = GeoObjectTypes.FirstOrDefault(got => got.TargetLayerName == targetLayer.Name);
                // The flag marks the setter call below as coming from an edit event. The finally
                // block resets it even if the setter throws.
                _targetUpdateFromEditEvent = true;
                SelectedGeoObjectTyp = targetGeoObjectType;
            }
            finally
            {
                _targetUpdateFromEditEvent = false;
            }

        }

        /// <summary>
        /// Rewrites column 2 of every feature whose ObjObjectID equals oldId. For example, oldId 12
        /// builds "ObjObjectID = 12". The first layer whose query call returns true is used and the
        /// search stops there. The map is refreshed even when no layer or row matched.
        /// </summary>
        public void UpdateObject(int oldId, int newId)
        {
            IFeatureLayer featureLayer = null;

            var whereClause = $"ObjObjectID = {oldId}";
            var allLayers = _mapControl.GetAllLayers(false);
            var results = new object();
            var errorString = string.Empty;
            foreach (var layer in allLayers)
            {
                var shapefile = layer.Map.get_Shapefile(layer.LayerHandle);
                if (shapefile != null && shapefile.Table.Query(whereClause, ref results, ref errorString))
                {
                    featureLayer = _mapControl.GetLayer(layer.LayerHandle) as IFeatureLayer;
                    break;
                }
            }

            if (featureLayer != null)
            {
                var sf = featureLayer.Shapefile;
                if (sf.Table.Query(whereClause, ref results, ref errorString))
                {
                    // Query returns its row indices through the object reference. Anything other
                    // than a non-empty int array leaves the table untouched.
                    if (results is int[] foundFeatures && foundFeatures.Any())
                    {
                        foreach (var foundFeature in foundFeatures)
                        {
                            sf.EditCellValue(2, foundFeature, newId);
                        }
                    }
                }
            }

            _mapControl.Refresh();
        }

        /// <summary>
        /// Replaces the geometry of the features whose GeoObjectID equals the object's PublicId.
        /// Only layers whose shapefile type maps to the same GeoObjectType as the new geometry are
        /// searched, and the first one with at least one match is used. Each matching row is
        /// updated in place when its type still matches the geometry; otherwise it is moved to the
        /// layer for the new type. The map is refreshed only when a layer was found.
        /// </summary>
        public void UpdateGeoObject(int intrasisObjectId, IGeoObject geoObj)
        {
            var geometry = geoObj.Geometry;

            var allLayers = _mapControl.GetAllLayers(false);

            var whereClause = $"GeoObjectID = {geoObj.Object.PublicId}";

            IFeatureLayer featureLayer = null;
            foreach (var layer in allLayers)
            {
                var shapefile = layer.Map.get_Shapefile(layer.LayerHandle);
                if (shapefile != null
                    && shapefile.ShapefileType.ToGeoObjectType() == geometry.OgcGeometryType.ToGeoObjectType())
                {
                    var fLayer = _mapControl.GetLayer(layer.LayerHandle) as IFeatureLayer;
                    // FeatureCount with the where clause filters out layers of the right type that
                    // do not hold this geo object.
                    if (fLayer != null && shapefile.FeatureCount(whereClause) >= 1)
                    {
                        featureLayer = fLayer;
                        break;
                    }
                }
            }

            if (featureLayer != null)
            {
                var results = new object();
                var errorString = string.Empty;
                if (featureLayer.Table.Query(whereClause, ref results, ref errorString))
                {
                    if (results is int[] foundFeatures && foundFeatures.Any())
                    {
                        foreach (var foundFeature in foundFeatures)
                        {
                            var featureShape = featureLayer.GetFeature(foundFeature);
                            if (featureShape.ShapefileType.Match(geometry.OgcGeometryType))
                            {
                                featureShape.Shape = geometry.ToShape();
                                // Without a symbol, the feature keeps its current symbol id.
                                if (geoObj.Symbol != null)
                                {
                                    featureShape.SetInt32(IdxSymbolId, geoObj.Symbol.SymbolId);    
                                }
                            }
                            else
                            {
                                try
                                {
                                    // When the edited geometry no longer matches the feature's
                                    // shapefile type, the shape is copied into the target layer
                                    // for its new type along with its attributes, and the old
                                    // feature is then deleted. If the copy throws, the old
                                    // feature stays.
                                    var newSf = ((IFeatureLayer)FindLayer(geometry.OgcGeometryType)).Shapefile;
                                    var newShape = geometry.ToShape() as Shape;
                                    var shpIndex = newSf.EditAddShape(newShape);
                                    newSf.EditCellValue(IdxGeoObjectId, shpIndex, geoObj.Object.PublicId);
                                    newSf.EditCellValue(IdxObjPublicId, shpIndex, geoObj.Object.PublicId);
                                    newSf.EditCellValue(IdxObjObjectId, shpIndex, intrasisObjectId);
                                    // A missing symbol is stored as -1.
                                    newSf.EditCellValue(IdxSymbolId, shpIndex, geoObj.Symbol?.SymbolId ?? -1);
                                    // In the import wizard's step 4 the class id comes from the
                                    // feature being replaced. Otherwise it comes from the first
                                    // GeoRel; an empty GeoRels list throws and lands in the catch
                                    // below, so the old feature is kept.
                                    var classIdValue = EditViewMapDocumentViewModel is Zentafen.IntrasisApp.Wizards.Import.ViewModels.Step4ViewModel 
                                        ? featureShape.GetInt32(IdxClassId)
                                        : geoObj.GeoRels[0].Object.ClassId;
                                    newSf.EditCellValue(IdxClassId, shpIndex, classIdValue);
                                    featureShape.Delete();
                                }
                                catch (Exception e)
                                {
                                    Kernel32.DebugLog(e.ToString());
                                }
                            }
                        }
                    }
                }
                _mapControl.Refresh();
            }
        }

        /// <summary>
        /// Maps an OGC geometry type to one of the target-layer names; line and polygon types share
        /// a layer with their multi forms. Other types leave the name empty. The lookup uses ==, so
        /// it is case-sensitive, unlike FindTargetLayer, and returns null when no layer has that
        /// exact name.
        /// </summary>
        internal ILayer FindLayer(OgcGeometryType geometryType)
        {
            var layerName = string.Empty;
            switch (geometryType)
            {
                case OgcGeometryType.Point:
                    layerName = TargetLayerNamePoint;
                    break;
                case OgcGeometryType.MultiPoint:
                    layerName = TargetLayerNameMultipoint;
                    break;
                case OgcGeometryType.LineString:
                case OgcGeometryType.MultiLineString:
                    layerName = TargetLayerNamePolyline;
                    break;
                case OgcGeometryType.Polygon:
                case OgcGeometryType.MultiPolygon:
                    layerName = TargetLayerNamePolygon;
                    break;
                default:
                    break;
            }

            return _mapControl.Layers.FirstOrDefault(layer => layer.Name == layerName);
        }

        /// <summary>
        /// Maps a GeoObjectType to a target layer and returns it as an IFeatureLayer. It returns
        /// null when there is no control, no Map, or no layer with that name; the name match
        /// ignores case. An unlisted type throws an ApplicationException instead of returning null.
        /// </summary>
        internal IFeatureLayer FindTargetLayer(GeoObjectType geoObjectType)
        {
            if (_mapControl == null)
            {
                Kernel32.DebugLog("FindTargetLayer({0}) _mapControl is null", geoObjectType);
            }

            if (_mapControl?.Map == null)
            {
                return null;
            }

            string targetLayerName;
            switch (geoObjectType)
            {
                // 3D points and lines, and multipolygons, are held in the Points, Polylines and Polygons layers.
                case GeoObjectType.Point:
                case GeoObjectType.Point3D:
                    targetLayerName = TargetLayerNamePoint;
                    break;
                case GeoObjectType.Multipoint:
                    targetLayerName = TargetLayerNameMultipoint;
                    break;
                case GeoObjectType.Polyline:
                case GeoObjectType.Line3D:
                    targetLayerName = TargetLayerNamePolyline;
                    break;
                case GeoObjectType.Polygon:
                case GeoObjectType.MultiPolygon:
                    targetLayerName = TargetLayerNamePolygon;
                    break;
                case GeoObjectType.Square:
                    targetLayerName = TargetLayerNameSquare;
                    break;
                case GeoObjectType.Raster:
                    targetLayerName = TargetLayerNameRaster;
                    break;
                default:
                    throw new ApplicationException("Unknown GeoObjectType: " + geoObjectType.ToString());
            }

            foreach (var layer in _mapControl.Layers)
            {
                if (String.Compare(layer.Name, targetLayerName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    // The layer is fetched again by handle so the result is the control's
                    // IFeatureLayer view of it. A layer that is not a feature layer yields null.
                    return _mapControl.GetLayer(layer.LayerHandle) as IFeatureLayer;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the layer last chosen in Map_ChooseLayer. It stays null until the map first asks
        /// for a layer with a type selected.
        /// </summary>
        internal IFeatureLayer GetTargetLayer()
        {
            return _targetLayer;
        }

        /// <summary>
        /// Removes a geo object from the map by GeoObjectID. It searches layers in order until one
        /// has a match, then deletes only the first matching feature. The map is refreshed only
        /// after a deletion.
        /// </summary>
        public void DeleteGeoObjectInMap(int geoObjectId)
        {
            IFeatureLayer featureLayer = null;

            var whereClause = $"GeoObjectID = {geoObjectId}";
            var allLayers = _mapControl.GetAllLayers(false);
            foreach (var layer in allLayers)
            {
                var shapefile = layer.Map.get_Shapefile(layer.LayerHandle);
                if (shapefile != null && shapefile.FeatureCount(whereClause) >= 1)
                {
                    var fLayer = _mapControl.GetLayer(layer.LayerHandle) as IFeatureLayer;
                    featureLayer = fLayer;
                    break;
                }
            }

            if (featureLayer != null)
            {
                var results = new object();
                var errorString = string.Empty;
                if (featureLayer.Table.Query(whereClause, ref results, ref errorString))
                {
                    if (results is int[] foundFeatures && foundFeatures.Any())
                    {
                        var firstFoundFeature = foundFeatures.First();
                        featureLayer.GetFeature(firstFoundFeature).Delete();
                        _mapControl.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// The selection colour is reapplied only when that option changed, but GpsAutoPan is
        /// copied again on every option change.
        /// </summary>
        private void IntrasisOptions_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ZentafenOptions.SelectionColorProperty)
            {
                MapUtils.SetSelectionColor(_mapControl, ZentafenOptions.Instance.SelectionColor, false);
            }

            _gpsAutoPan = ZentafenOptions.Instance.GpsAutoPan;
        }

        /// <summary>
        /// Runs before each redraw, so the undo and redo flags follow the map's undo list. After a
        /// move operation that changed features, it asks for another refresh.
        /// </summary>
        private void Map_BeforeDrawing(object sender, _DMapEvents_BeforeDrawingEvent e)
        {
            UndoEnabled = _mapControl.Map.UndoList.UndoCount > 0;
            RedoEnabled = _mapControl.Map.UndoList.RedoCount > 0;

            if (UndoTooltip == Strings.MoveOperationTooltip && _undoRedoFeaturesChanged)
            {
                _mapControl.Refresh();
            }
        }

        private void Map_SelectionChanged(object sender,
            _DMapEvents_SelectionChangedEvent e)
        {
            Kernel32.DebugLog($"Map_SelectionChanged() layerHandle: {e.layerHandle}");
        }

        /// <summary>
        /// A right click refreshes the menu state before opening, so the bound items match the last
        /// mouse position. An existing DataContext is kept; this view model is set only when none
        /// exists. Without a context menu nothing happens.
        /// </summary>
        private void _mapControl_OnMouseDown(object sender, MapMouseArgs e)
        {
            if (e.Button == 2) // Right
            {
                if (_mapControl?.ContextMenu == null)
                {
                    return;
                }

                UpdateEditContextMenu();

                var contextMenu = _mapControl.ContextMenu;
                if (contextMenu.DataContext == null)
                {
                    contextMenu.DataContext = this;
                }

                _mapControl.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Raises the property changes the context menu binds to. The vertex flags are tested at
        /// the stored _lastX/_lastY position; for example, a point exactly on a vertex of the
        /// edited shape enables deleting that vertex. The hit test runs before
        /// GeoObjectPropertiesEnabled is raised, so the binding reads its result.
        /// </summary>
        private void UpdateEditContextMenu()
        {
            OnPropertyChanged(EditShapeModeProperty);
            OnPropertyChanged(AddShapeModeProperty);
            OnPropertyChanged(UndoPointEnabledProperty);

            _deleteVertexEnabled = _mapControl?.IsOnVertexOfEditObject(_lastX, _lastY) ?? false;
            _insertVertexEnabled = _mapControl?.IsOnLineOfEditObject(_lastX, _lastY) ?? false;

            OnPropertyChanged(DeleteVertexEnabledProperty);
            OnPropertyChanged(InsertVertexEnabledProperty);

            var p = new Point(_lastX, _lastY);
            _geoObjectPropertiesCommand.PerformHitTest(p);
            OnPropertyChanged(GeoObjectPropertiesEnabledProperty);

            OnPropertyChanged(SnappingOnProperty);
            OnPropertyChanged(SnappingOffProperty);
        }

        /// <summary>
        /// Answers the map's request for the layer to create shapes in, using the layer for the
        /// selected GeoObjectType. With no selected type or no such layer, e.layerHandle and
        /// _targetLayer are left unchanged.
        /// </summary>
        private void Map_ChooseLayer(object sender, _DMapEvents_ChooseLayerEvent e)
        {
            var layer = _selectedGeoObjectTyp != null
                ? FindTargetLayer(_selectedGeoObjectTyp.GeoObjectType)
                : null;
                
            if (layer == null)
            {
                return;
            }
            
            e.layerHandle = layer.LayerHandle;
            _targetLayer = layer;
        }

        /// <summary>
        /// Passes the digitized vertex on as a NetTopologySuite point built from the event's X and
        /// Y.
        /// </summary>
        private void Map_VertexAdded(object sender, _DMapEvents_VertexAddedEvent e)
        {
            Kernel32.DebugLog($"Map_VertexAdded({e.pointX}, {e.pointY})");
            engineEditEvents_OnVertexAdded(new Point(e.pointX, e.pointY));
        }

        /// <summary>
        /// Starts an edit session for one feature. It marks the method as New and gives
        /// _pointInsertionList a fresh list. The feature's current geometry becomes both
        /// _originalGeometry and ReferenceGeometry, which Map_AfterShapeEdit compares against and
        /// uses for M values. If the handle is not a feature layer, it returns after the list
        /// reset, and the previous geometries stay as they were.
        /// </summary>
        private void Map_BeforeShapeEdit(object sender, _DMapEvents_BeforeShapeEditEvent e)
        {
            Kernel32.DebugLog($"Map_BeforeShapeEdit(LayerHandle: {e.layerHandle}, ShapeIndex: {e.shapeIndex})");
            CreateFeatureMethod = CreateFeatureMethod.New;

            // reset
            _pointInsertionList = new List<Point>();
            var featureLayer = _mapControl.GetLayer(e.layerHandle) as IFeatureLayer;
            if (featureLayer == null)
            {
                Kernel32.DebugLog("Map_AfterShapeEdit() featureLayer is null!");
                return;
            }

            var feature = featureLayer.GetFeature(e.shapeIndex);

            _originalGeometry = feature.Shape.ToGeometry(Srid, false, null);

            ReferenceGeometry = _originalGeometry ;
        }


        private void Map_BeforeVertexDigitized(object sender, _DMapEvents_BeforeVertexDigitizedEvent e)
        {
        }
        
        /// <summary>
        /// Finishes a shape edit while IntrasisObjectEditMode is on. In AddShapeMode the feature
        /// goes to the create path instead. Otherwise this method skips unchanged shapes and
        /// records the feature's ids. It applies M values at most once, passes the new shape to the
        /// document view model, and then clears the per-edit state and starts the save timer.
        /// </summary>
        private void Map_AfterShapeEdit(object sender, _DMapEvents_AfterShapeEditEvent e)
        {
            Kernel32.DebugLog($"Map_AfterShapeEdit() IntrasisObjectEditMode: {IntrasisObjectEditMode}");
            if (! IntrasisObjectEditMode)
            {
                return;
            }

            var featureLayer = _mapControl.GetLayer(e.layerHandle) as IFeatureLayer;
            if (featureLayer == null)
            {
                Kernel32.DebugLog("Map_AfterShapeEdit() featureLayer is null!");
                return;
            }

            var feature = featureLayer.GetFeature(e.shapeIndex);

            if (AddShapeMode)
            {
                engineEditEvents_OnCreateFeature(feature);
                return;
            }

            var newGeometry = feature.Shape.ToGeometry(Srid, false, null);
            // Geometry is compared only when the shape editor reports no changes. EqualsExact
            // needs the same coordinates in the same order, so reordered but identical vertices
            // still count as a change.
            if (!ShapeEditor.HasChanges && _originalGeometry != null)
            {
                if (_originalGeometry.EqualsExact(newGeometry))
                {
                    Kernel32.DebugLog($"Map_AfterShapeEdit(AddShapeMode) no geometry change found");
                    return;
                }
            }

            int geoObjectId = feature.GetInt32(IdxGeoObjectId);
            int objObjectId = feature.GetInt32(IdxObjObjectId);
            int objPublicId = feature.GetInt32(IdxObjPublicId);
            // All three ids must be positive; a feature with any id of 0, such as one not yet
            // saved, is not recorded.
            if (geoObjectId > 0 && objObjectId > 0 && objPublicId > 0)
            {
                // For example, ids 15, 8 and 20 give the key "15|8|20". Only the first feature
                // index seen for a key is kept.
                var key = $"{geoObjectId}|{objObjectId}|{objPublicId}";
                if (!_slCreatedGeoObjects.ContainsKey(key))
                {
                    _slCreatedGeoObjects[key] = feature.Index;
                }
            }

            var shape = (MapWinGIS.Shape)feature.Shape;

            // _mValuesUpdated keeps M values from being applied twice in one pass: once here from
            // ReferenceGeometry, or once below from the object tree.
            if (!_mValuesUpdated)
            {
                if (ReferenceGeometry != null)
                {
                    if (CreateFeatureMethod.IsNew())
                    {
                        // In the import wizard's step 4, the NoMValue option and a true last
                        // argument are passed for a new shape; elsewhere a new shape gets
                        // MValueAtZero and false.
                        if (EditViewMapDocumentViewModel is Zentafen.IntrasisApp.Wizards.Import.ViewModels.Step4ViewModel)
                        {
                            MapUtils.ApplyMValues(shape, ReferenceGeometry, ReferencePoint, _pointInsertionList, 
                                MapUtils.MValue1StCreate.NoMValue, MapUtils.MValue2NdMove.MValueIncremented, 
                                MapUtils.MValue3RdZMethod.KeepOld, true);
                        }
                        else
                        {
                            MapUtils.ApplyMValues(shape, ReferenceGeometry, ReferencePoint, _pointInsertionList, 
                                MapUtils.MValue1StCreate.MValueAtZero, MapUtils.MValue2NdMove.MValueIncremented, 
                                MapUtils.MValue3RdZMethod.KeepOld, false);
                        }
                    }
                    else
                    {
                        // Editing an existing shape passes CalcNew as the Z method, where creation
                        // passes KeepOld.
                        MapUtils.ApplyMValues(shape, ReferenceGeometry, ReferencePoint, _pointInsertionList, 
                            MapUtils.MValue1StCreate.MValueAtZero, MapUtils.MValue2NdMove.MValueIncremented, 
                            MapUtils.MValue3RdZMethod.CalcNew, false);
                    }

                    _mValuesUpdated = true;
                }
                else if (!CreateFeatureMethod.IsNew())
                {
                    MapUtils.ApplyMValues(shape, MapUtils.MValue1StCreate.MValueAtZero, 
                        MapUtils.MValue2NdMove.MValueIncremented, 
                        MapUtils.MValue3RdZMethod.KeepOld, true);
                    _mValuesUpdated = true;
                }
            }

            // objPubId holds the ObjObjectID column value (IdxObjObjectId), and that value is what
            // FindObjectNode receives below. selectedObjId holds the GeoObjectID.
            var objPubId = feature.GetInt32(IdxObjObjectId);
            var selectedObjId = feature.GetInt32(IdxGeoObjectId);
            NetTopologySuite.Geometries.Geometry referenceGeometry = null;
            if (selectedObjId != 0)
            {
                EditViewMapDocumentViewModel.GeoObjectChanged(selectedObjId);
                
                // If no M values were applied above, the reference geometry comes from the first
                // child of the object node whose geo object's PublicId equals the feature's
                // GeoObjectID. Without such a child, the M values are left as they are.
                if (!_mValuesUpdated)
                {
                    var objNode = EditViewMapDocumentViewModel.FindObjectNode(objPubId);
                    if (objNode != null)
                    {
                        foreach (var objChild in objNode.Children
                            .Where(item => item.GeoObject != null && item.GeoObject?.Object?.PublicId == selectedObjId))
                        {
                            referenceGeometry = objChild.Geometry;
                            break;
                        }
                    }

                    if (referenceGeometry != null)
                    {
                        if (EditViewMapDocumentViewModel is Zentafen.IntrasisApp.Wizards.Import.ViewModels.Step4ViewModel)
                        {
                            MapUtils.ApplyMValues(shape, referenceGeometry, ReferencePoint, _pointInsertionList, 
                                MapUtils.MValue1StCreate.NoMValue, MapUtils.MValue2NdMove.MValueIncremented, 
                                MapUtils.MValue3RdZMethod.KeepOld, true);
                        }
                        else
                        {
                            MapUtils.ApplyMValues(shape, referenceGeometry, ReferencePoint, _pointInsertionList, 
                                MapUtils.MValue1StCreate.MValueAtZero, MapUtils.MValue2NdMove.MValueIncremented, 
                                MapUtils.MValue3RdZMethod.KeepOld, false);
                        }
                    }
                }

                // The document view model receives the shape after any M values were written into
                // it.
                EditViewMapDocumentViewModel.UpdateGeoObjectGeometry(selectedObjId, shape);
            }
            
            // Clears the per-edit state so the next edit starts without a reference geometry,
            // reference point or inserted points, and applies M values afresh.
            ReferencePoint = null;
            ReferenceGeometry = null;
            _pointInsertionList?.Clear();
            _mValuesUpdated = false;

            // Lets Map_BeforeDrawing request its extra refresh after a move.
            _undoRedoFeaturesChanged = true;

            StartSaveChangeTimer();
        }

        private void Map_BeforeDeleteShape(object sender,
            _DMapEvents_BeforeDeleteShapeEvent e)
        {
            Kernel32.DebugLog("Map_BeforeDeleteShape()");
        }

        /// <summary>
        /// Raises HaveEditUndo so bindings follow the map's undo list.
        /// </summary>
        private void Map_UndoListChanged(object sender, EventArgs e)
        {
            Kernel32.DebugLog($"Map_UndoListChanged() MapControl.Map.UndoList.UndoCount: {MapControl.Map.UndoList.UndoCount}");
            OnPropertyChanged(HaveEditUndoProperty);
        }

        /// <summary>
        /// Saves through the document view model, passing true.
        /// </summary>
        private void engineEditEvents_OnSaveEdits()
        {
            EditViewMapDocumentViewModel.SaveObjects(true);
        }

        /// <summary>
        /// A task change clears _sketchFinished, so a new sketch starts unfinished.
        /// </summary>
        private void engineEditEvents_OnCurrentTaskChanged()
        {
            _sketchFinished = false;
        }

        /// <summary>
        /// Chooses the import symbol style or the edit-view style; the import style is built on top
        /// of the edit-view one.
        /// </summary>
        public UniqueValueSymbol MakeUniqueValueSymbolForLayer(OgcGeometryType geometryType, bool importSymbolStyle)
        {
            if (importSymbolStyle)
            {
                return MakeUniqueValueSymbolForImport(geometryType);
            }
            else
            {
                return MakeUniqueValueSymbolForEditView(geometryType);
            }
        }

        /// <summary>
        /// Takes the edit-view symbol and gives it an "Invalid" default label and a default symbol
        /// for its geometry family, drawn for values that match no class. The class definitions are
        /// read once and cached in _classDefs. Any exception, including for an unsupported geometry
        /// type, is logged and returns null.
        /// </summary>
        private UniqueValueSymbol MakeUniqueValueSymbolForImport(OgcGeometryType geometryType)
        {
            try
            {
                UniqueValueSymbol uvsymbol = MakeUniqueValueSymbolForEditView(geometryType);

                if (_classDefs == null)
                {
                    _classDefs = _dbSession.DbFacade.ListEntitiesOfIType<IClassDef>();
                }

                uvsymbol.DefaultLabel = "Invalid";

                if (geometryType == OgcGeometryType.Point || geometryType == OgcGeometryType.MultiPoint)
                {
                    uvsymbol.DefaultSymbol = SymbolsUtils.MakeMarkerSymbol(0, 1, 5.0);
                }
                else if (geometryType == OgcGeometryType.LineString || geometryType == OgcGeometryType.MultiLineString)
                {
                    uvsymbol.DefaultSymbol = SymbolsUtils.MakeLineSymbol(0, 0, 3.0);
                }
                else if (geometryType == OgcGeometryType.Polygon || geometryType == OgcGeometryType.MultiPolygon)
                {
                    uvsymbol.DefaultSymbol = SymbolsUtils.MakeFillSymbol(0, 0, Zentafen.LibSymbol.Utils.ColorHelper.ToDbColor(System.Windows.Media.Colors.Red), 1.5);
                }
                else
                {
                    throw new ApplicationException("Unsupported geometryType: " + geometryType.ToString());
                }

                uvsymbol.UseDefaultSymbol = true;

                // The new field name is an underscore plus AliasField, not Field. For example,
                // Field "Abc" with AliasField "Xyz" becomes "_Xyz", while a Field of "_Abc" is
                // kept.
                if (!uvsymbol.Field.StartsWith('_'))
                {
                    uvsymbol.Field = "_" + uvsymbol.AliasField;
                }

                return uvsymbol;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                return null;
            }
        }
    }
}
