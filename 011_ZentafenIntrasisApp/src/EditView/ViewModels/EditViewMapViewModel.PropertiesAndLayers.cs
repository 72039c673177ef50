namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Zentafen.Common;
    using Zentafen.DataAccess;
    using Zentafen.Db.Common;
    using Zentafen.Db.Common.Entities;
    using Zentafen.Import.FileImport;
    using Zentafen.IntrasisApp.Components.Map;
    using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
    using Zentafen.IntrasisApp.Dialogs.ViewModels;
    using Zentafen.IntrasisApp.Map;
    using Zentafen.LibSymbol.Utils;
    using Zentafen.Map;
    using Zentafen.Map.Entities;
    using Zentafen.Map.Enums;
    using Zentafen.Map.Interfaces;
    using Zentafen.Map.Utils;
    using Zentafen.SystemUtils;
    using Zentafen.UIBase;
    using Zentafen.UIBase.Dialogs.Service;
    using MapWinGIS;
    using NetTopologySuite.Geometries;
    using SolidColorBrush = System.Windows.Media.SolidColorBrush;

    /// <summary>
    /// Edit view map view model
    /// </summary>
    public partial class EditViewMapViewModel : BaseViewModel, IMapViewModel
    {
        /// <summary>
        /// Selected object tree item
        /// </summary>
        public EditObjectTreeItemViewModel SelectedObjectTreeItem
        {
            get => _selectedObjectTreeItem;
            set
            {
                // Setting the same instance again is ignored, so a tree re-raising its current
                // selection does not redo the map selection or the flash.
                if (_suppressSelectedObjectTreeItem || ReferenceEquals(_selectedObjectTreeItem, value)) return;

                _selectedObjectTreeItem = value;
                var color = System.Windows.Media.Colors.Cyan;

                // Coordinate nodes select and flash only their parent's geo-object; every other
                // node type clears and rebuilds the selection across all edit layers.
                if (_selectedObjectTreeItem.NodeType == EditObjectTreeItemNodeType.CoordinateNode)
                {
                    // Highlight the coordinate node:
                    var geoObject = _selectedObjectTreeItem.Parent.GeoObject; // coordinate node has a parent, which has a geoObject
                    // A coordinate whose parent has no geo-object leaves the map untouched, but
                    // the new tree item has already been stored.
                    if (geoObject == null) return;

                    var targetLayer = this.FindTargetLayer(geoObject.Meta.GeoObjectType);
                    // select the current GeoObject
                    for (var i = 0; i < targetLayer.Shapefile.NumShapes; i++)
                    {
                        // The GeoObjectId column holds the geo-object's PublicId, so the
                        // comparison is made against PublicId rather than ObjectId.
                        var obj = targetLayer.Shapefile.CellValue[IdxGeoObjectId, i];
                        if (obj == DBNull.Value) continue;
                        var geoObjectId = Convert.ToInt32(obj);
                        if (geoObject.Object.PublicId == geoObjectId)
                        {
                            // The selection is reset only when it is not already exactly this one
                            // shape, which avoids clearing and re-selecting the same shape.
                            if (targetLayer.Shapefile.NumSelected != 1 || !targetLayer.Shapefile.ShapeSelected[i])
                            {
                                targetLayer.Shapefile.SelectNone();
                                targetLayer.Shapefile.ShapeSelected[i] = true;
                            }
                            break;
                        }
                    }
                    // With no validated shape in the editor, the edit tool is switched on and an
                    // empty sketch finish is run, so the selected shape is brought into editing
                    // before the flash.
                    if (ShapeEditor.ValidatedShape == null || ShapeEditor.ValidatedShape.IsEmpty)
                    {
                        EditToolActive = true;
                        FinishSketchAction(null);
                    }
                    // The coordinate is copied so the flash geometry does not share the coordinate
                    // instance held by the tree item.
                    var flashPoint = GeometryFactory.Default.CreatePoint(_selectedObjectTreeItem.Coordinate.Copy());

                    // The marker flashes twice for 350 each and the outline three times for 200,
                    // so the vertex and its whole geo-object are both shown.
                    var markerSymbol = SymbolsUtils.MakeMarkerSymbol(color, PointSymbolStyle.Currentposition, 16.0);
                    _mapControl.FlashInMap(new System.Collections.Generic.List<Geometry> { flashPoint }, markerSymbol, 2, 350);
                    _mapControl.FlashInMap(new System.Collections.Generic.List<Geometry> { geoObject.Geometry }, color, 3.0f, 16f, 1, 200);
                }
                else
                {
                    // A set is used because an object can reach the same geo-object through more
                    // than one relation, and each id is needed only once.
                    var selectGeoObjectIds = new HashSet<int>();
                    if (_selectedObjectTreeItem.NodeType == EditObjectTreeItemNodeType.ObjectNode)
                    {
                        foreach (var geoRel in _selectedObjectTreeItem.Object.GeoRels)
                        {
                            selectGeoObjectIds.Add(geoRel.GeoObject.Object.PublicId);
                        }
                    }
                    else if (_selectedObjectTreeItem.NodeType == EditObjectTreeItemNodeType.ImportObject)
                    {
                        foreach (var geoObject in _selectedObjectTreeItem.ImportObject.GeoObjects)
                        {
                            selectGeoObjectIds.Add(geoObject.Object.PublicId);
                        }
                    }
                    else if (_selectedObjectTreeItem.GeoObject != null)
                    {
                        selectGeoObjectIds.Add(_selectedObjectTreeItem.GeoObject.Object.PublicId);
                    }

                    // Covers every edit layer type, so shapes selected earlier on a layer of
                    // another type are cleared too.
                    var geoObjectTypes = new List<GeoObjectType>
                    {
                        GeoObjectType.Chart_Image,
                        GeoObjectType.Polygon,
                        GeoObjectType.Polyline,
                        GeoObjectType.Point,
                        GeoObjectType.Annotation
                    };
                    // The configured selection colour is applied before selecting, and unselected
                    // shapes get their own colour.
                    MapUtils.SetSelectionColor(_mapControl, ZentafenOptions.Instance.SelectionColor, useNotSelColor: true);
                    foreach (var geoObjectType in geoObjectTypes)
                    {
                        var layer = FindTargetLayer(geoObjectType);
                        // A geo-object type with no edit layer on the map is skipped.
                        if (layer == null) continue;
                        layer.Shapefile.SelectNone();
                        // An empty id set leaves every layer with nothing selected.
                        if (selectGeoObjectIds.Count > 0)
                        {
                            for (var i = 0; i < layer.Shapefile.NumShapes; i++)
                            {
                                var obj = layer.Shapefile.CellValue[IdxGeoObjectId, i];
                                // Rows with a null id, such as shapes not yet written, are skipped
                                // because Convert would throw on DBNull.
                                if (obj == DBNull.Value) continue;
                                var geoObjectId = Convert.ToInt32(obj);
                                if (selectGeoObjectIds.Contains(geoObjectId))
                                {
                                    layer.Shapefile.ShapeSelected[i] = true;
                                }
                            }
                        }
                    }
                    // The map and the tool container are redrawn only after all five layers have
                    // been updated.
                    _mapControl.Refresh();
                    MapToolsContainer.Refresh();
                }
            }
        }

        /// <summary>
        /// Undo enabled
        /// </summary>
        public bool UndoEnabled
        {
            get => _undoEnabled;
            set
            {
                _undoEnabled = value;
                // Undo and redo state drive command CanExecute, so WPF is asked to query the
                // commands again instead of raising a property change.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Redo enabled
        /// </summary>
        public bool RedoEnabled
        {
            get => _redoEnabled;
            set
            {
                _redoEnabled = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Undo tooltip
        /// </summary>
        public string UndoTooltip
        {
            get => _undoTooltip;
            set
            {
                _undoTooltip = value;
                OnPropertyChanged(UndoTooltipProperty);
            }
        }

        /// <summary>
        /// Redo tooltip
        /// </summary>
        public string RedoTooltip
        {
            get => _redoTooltip;
            set
            {
                _redoTooltip = value;
                OnPropertyChanged(RedoTooltipProperty);
            }
        }

        /// <summary>
        /// Create from gps on
        /// </summary>
        public bool CreateFromGpsOn
        {
            // While the lower right GPS toolbar is shown this reads false whatever was stored,
            // because the toolbar flag takes over that state.
            get { return _createFromGpsOn && !GpsLowerRightToolbarVisible; }
            set
            {
                _createFromGpsOn = value;
                OnPropertyChanged(CreateFromGpsOnProperty);
                OnPropertyChanged(CreateFromGpsToolTipProperty);
            }
        }

        /// <summary>
        /// Create from gps on
        /// </summary>
        public bool CreateFromGpsToolbarOn
        {
            get => _createFromGpsToolbarOn;
            set
            {
                _createFromGpsToolbarOn = value;
                OnPropertyChanged(CreateFromGpsToolbarOnProperty);
                OnPropertyChanged(CreateFromGpsToolTipProperty);
            }
        }

        /// <summary>
        /// Create from gps tool tip
        /// </summary>
        public string CreateFromGpsToolTip => GpsLowerRightToolbarVisible switch
        {
            true when !CreateFromGpsToolbarOn => Translations.Strings.CreateFromGPS,
            true => Translations.Strings.StopGPS,
            _ => !CreateFromGpsOn ? Translations.Strings.CreateFromGPS : Translations.Strings.StopGPS
        };

        /// <summary>
        /// Gps status text
        /// </summary>
        public string GpsStatusText
        {
            get => _gpsStatusText;
            set
            {
                _gpsStatusText = value;
                OnPropertyChanged(GpsStatusTextProperty);
            }
        }

        /// <summary>
        /// Gps status setup tooltip
        /// </summary>
        public string GpsStatusSetupTooltip
        {
            get => _gpsStatusSetupTooltip;
            set
            {
                _gpsStatusSetupTooltip = value;
                OnPropertyChanged(GpsStatusSetupTooltipProperty);
            }
        }

        /// <summary>
        /// Gps status text brush
        /// </summary>
        public SolidColorBrush GpsStatusBrush
        {
            get => _gpsStatusBrush;
            set
            {
                _gpsStatusBrush = value;
                OnPropertyChanged(GpsStatusBrushProperty);
            }
        }

        /// <summary>
        /// Gps lower right tilebar visible
        /// </summary>
        public bool GpsLowerRightToolbarVisible
        {
            get => _gpsLowerRightToolbarVisible;
            set
            {
                // Switching toolbars moves the GPS capture state between the two flags, so capture
                // that was on stays on after the switch.
                _gpsLowerRightToolbarVisible = value;
                OnPropertyChanged(GpsLowerRightToolbarVisibleProperty);
                // The lower right toolbar is meant for field use, so its visibility also switches
                // the large icon set.
                UseBigIcons = value;
                if(value)
                {
                    // This reads the field rather than the property, because the property already
                    // reports false once the toolbar is visible.
                    if (_createFromGpsOn)
                    {
                        CreateFromGpsToolbarOn = true;
                    }

                    // The plain flag is cleared so only one flag is set at a time while the
                    // toolbar is shown.
                    CreateFromGpsOn = false;
                }
                else
                {
                    if (_createFromGpsToolbarOn)
                    {
                        CreateFromGpsOn = true;
                    }

                    CreateFromGpsToolbarOn = false;
                }
            }
        }

        /// <summary>
        /// ShapeEditor
        /// </summary>
        public IShapeEditor ShapeEditor => _mapControl?.Map?.ShapeEditor ?? null;

        /// <summary>
        /// Selected editor target
        /// </summary>
        public EditorBehavior SelectedEditorBehavior
        {
            get => _selectedEditorBehavior;
            set
            {
                _selectedEditorBehavior = value;
                OnPropertyChanged(SelectedEditorBehaviorProperty);
            }
        }

        /// <summary>
        /// Is true if the current MapWin Shape Editor state matches the default context menu setting
        /// </summary>
        public bool EditShapeMode => UseDefaultContextMenu && (
            _mapControl?.CurrentTool is EditShapeTool ||
            _mapControl?.Map?.CursorMode == tkCursorMode.cmEditShape);

        /// <summary>
        /// Is true if the current MapWin Shape Editor state matches the default context menu setting
        /// </summary>
        public bool AddShapeMode => _mapControl?.Map.CursorMode == tkCursorMode.cmAddShape && UseDefaultContextMenu;

        /// <summary>
        /// Undo point enabled
        /// </summary>
        public bool UndoPointEnabled => AddShapeMode && _mapControl?.Map?.UndoList?.UndoCount > 0;

        /// <summary>
        /// Delete vertex enabled
        /// </summary>
        public bool DeleteVertexEnabled => EditShapeMode && _deleteVertexEnabled;

        /// <summary>
        /// Insert vertex enabled
        /// </summary>
        public bool InsertVertexEnabled => EditShapeMode && _insertVertexEnabled;

        /// <summary>
        /// Edit object properties enabled
        /// </summary>
        public bool GeoObjectPropertiesEnabled => _geoObjectPropertiesCommand.Enabled;

        /// <summary>
        /// Snapping is on (is set 'true' for GeoObjects editing and 'false' for import objects, points and other simple geometry editing)
        /// </summary>
        public bool SnappingOn
        {
            // Anything other than no layer counts as snapping on, but turning it on always picks
            // the active layer only.
            get => ShapeEditor.SnapBehavior != tkLayerSelection.lsNoLayer;
            // Throws when the map or its shape editor is not available, because ShapeEditor is
            // then null.
            set => ShapeEditor.SnapBehavior = value ? tkLayerSelection.lsActiveLayer : tkLayerSelection.lsNoLayer;
        }

        /// <summary>
        /// Snapping is off (is set 'false' for GeoObjects editing and 'true' for import objects, points and other simple geometry editing)
        /// </summary>
        public bool SnappingOff
        {
            get => ShapeEditor.SnapBehavior == tkLayerSelection.lsNoLayer;
            // Inverse of SnappingOn. Both write the same editor setting, so they can never
            // disagree.
            set => ShapeEditor.SnapBehavior = !value ? tkLayerSelection.lsActiveLayer : tkLayerSelection.lsNoLayer;
        }

        /// <summary>
        /// Create feature method
        /// </summary>
        public CreateFeatureMethod CreateFeatureMethod
        {
            get => _createFeatureMethod;
            set => _createFeatureMethod = value;
        }

        /// <summary>
        /// Intrasis object edit mode
        /// </summary>
        public bool IntrasisObjectEditMode { get; internal set; }

        /// <summary>
        /// External edit layer is neither an Intrasis GeoObject Layer nor an Intrasis Object Import Layer.
        /// </summary>
        public IFeatureLayer ExternalEditLayer { get; private set; }

        /// <summary>
        /// Reference geometry
        /// </summary>
        public Geometry ReferenceGeometry { get; set; }

        /// <summary>
        /// ReferencePoint
        /// </summary>
        public NetTopologySuite.Geometries.Point ReferencePoint { get; set; }

        /// <summary>
        /// The MapWinGis index of the column "PublicId" in the edit.features.geoobject.shp file
        /// </summary>
        public int IdxObjectId { get; private set; }

        /// <summary>
        /// The MapWinGis index of the column "GeoObjectId" in the edit.features.geoobject.shp file
        /// </summary>
        public int IdxGeoObjectId { get; private set; }

        /// <summary>
        /// The MapWinGis index of the column "ObjMetaId" in the edit.features.geoobject.shp file
        /// </summary>
        public int IdxObjObjectId { get; private set; }

        /// <summary>
        /// The MapWinGis index of the column "PublicObjId" in the edit.features.geoobject.shp file
        /// </summary>
        public int IdxObjPublicId { get; private set; }

        /// <summary>
        /// The MapWinGis index of the column "SymbolId" in the edit.features.geoobject.shp file
        /// </summary>
        public int IdxSymbolId { get; private set; }

        /// <summary>
        /// The MapWinGis index of the column "ClassId" in the edit.features.geoobject.shp file
        /// </summary>
        public int IdxClassId { get; private set; }

        /// <summary>
        /// The MapWinGis index of the column "IdShape" in the edit.features.geoobject.shp file
        /// </summary>
        public int IdxShape { get; private set; }


        #region Buttons state driving properties (used for the CanExecute methods)

        /// <summary>
        /// The EditToolActive
        /// </summary>
        public bool EditToolActive
        {
            get => _editToolActive;
            set
            {
                _editToolActive = value;
                OnPropertyChanged(EditToolActiveProperty);
            }
        }

        /// <summary>
        /// The DeleteActive
        /// </summary>
        public bool DeleteActive
        {
            get => _deleteActive;
            set
            {
                _deleteActive = value;
                OnPropertyChanged(DeleteActiveProperty);
            }
        }

        /// <summary>
        /// The SketchToolActive
        /// </summary>
        public bool SketchToolActive
        {
            get => _sketchToolActive;
            set
            {
                _sketchToolActive = value;
                OnPropertyChanged(SketchToolActiveProperty);
            }
        }

        /// <summary>
        /// The NewSquareActive
        /// </summary>
        public bool NewSquareActive
        {
            get => _newSquareActive;
            set
            {
                _newSquareActive = value;
                OnPropertyChanged(NewSquareActiveProperty);
            }
        }

        /// <summary>
        /// The DivideGeoObjectActive
        /// </summary>
        public bool DivideGeoObjectActive
        {
            get => _divideGeoObjectActive;
            set
            {
                _divideGeoObjectActive = value;
                OnPropertyChanged(DivideGeoObjectActiveProperty);
            }
        }

        internal bool CreateGridAndSquare { get; set; }

        #endregion

        #region Command properties

        /// <summary>
        /// Zoom in command property displayed in the map toolbar
        /// </summary>
        public ICommand ZoomInToolCommand { get; }

        /// <summary>
        /// Zoom out command property displayed in the map toolbar
        /// </summary>
        public ICommand ZoomOutToolCommand { get; }

        /// <summary>
        /// Pan command property displayed in the map toolbar
        /// </summary>
        public ICommand PanToolCommand { get; }

        /// <summary>
        /// Save edits command property
        /// </summary>
        public ICommand SaveEditsCommand { get; }

        /// <summary>
        /// ZoomToObjects Command
        /// </summary>
        public ICommand ZoomToObjectsCommand { get; }

        /// <summary>
        /// ZoomToDb Command
        /// </summary>
        public ICommand ZoomToDbCommand { get; }

        /// <summary>
        /// Clear selected
        /// </summary>
        public ICommand ClearSelectedCommand { get; }

        /// <summary>
        /// EditTool Command
        /// </summary>
        public ICommand EditToolCommand { get; }

        /// <summary>
        /// EditSketchProperties Command
        /// </summary>
        public ICommand EditSketchPropertiesCommand { get; }

        /// <summary>
        /// Delete Command
        /// </summary>
        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Sketch Command
        /// </summary>
        public ICommand SketchToolCommand { get; }

        /// <summary>
        /// CreateGridAndSquare Command
        /// </summary>
        public ICommand CreateGridAndSquareCommand { get; }
        /// <summary>
        /// NewSquare Command
        /// </summary>
        public ICommand NewSquareCommand { get; }

        /// <summary>
        /// SetNewHeight Command
        /// </summary>
        public ICommand SetNewHeightCommand { get; }

        /// <summary>
        /// ToggleMapToolbarCommand Command
        /// </summary>
        public ICommand ToggleMapToolbarCommand { get; }

        /// <summary>
        /// CreateFromGps Command
        /// </summary>
        public ICommand CreateFromGpsCommand { get; }

        /// <summary>
        /// GpsSetup Command
        /// </summary>
        public ICommand GpsSetupCommand { get; }

        /// <summary>
        /// PanToGpsPosition Command
        /// </summary>
        public ICommand PanToGpsPositionCommand { get; }

        /// <summary>
        /// ZoomToGpsPosition Command
        /// </summary>
        public ICommand ZoomToGpsPositionCommand { get; }

        /// <summary>
        /// ZoomToGpsArea Command
        /// </summary>
        public ICommand ZoomToGpsAreaCommand { get; }

        /// <summary>
        /// ZoomToCurrentObject Command
        /// </summary>
        public ICommand ZoomToCurrentObjectCommand { get; }

        /// <summary>
        /// AddGpsPoint Command
        /// </summary>
        public ICommand AddGpsPointCommand { get; }

        /// <summary>
        /// GpsFinishSketch Command
        /// </summary>
        public ICommand GpsFinishSketchCommand { get; }

        /// <summary>
        /// GpsDeleteSketch Command
        /// </summary>
        public ICommand GpsDeleteSketchCommand { get; }

        /// <summary>
        /// CloneGeoObject Command
        /// </summary>
        public ICommand CloneGeoObjectCommand { get; }

        /// <summary>
        /// DivideGeoObject Command
        /// </summary>
        public ICommand DivideGeoObjectCommand { get; }

        /// <summary>
        /// MergeGeoObjects Command
        /// </summary>
        public ICommand MergeGeoObjectsCommand { get; }

        /// <summary>
        /// Donut Command
        /// </summary>
        public ICommand DonutCommand { get; }
        /// <summary>
        /// PolylinesToPolygon Command
        /// </summary>
        public ICommand PolylinesToPolygonCommand { get; }
        /// <summary>
        /// ConvertMultipointToPoints Command
        /// </summary>
        public ICommand ConvertMultipointToPointsCommand { get; }

        /// <summary>
        /// ShowProperties Command
        /// </summary>
        public ICommand ShowPropertiesCommand { get; }
     
        /// <summary>
        /// Undo Command
        /// </summary>
        public ICommand UndoCommand { get; }

        /// <summary>
        /// Redo Command
        /// </summary>
        public ICommand RedoCommand { get; }

        /// <summary>
        /// DumpFeatures Command
        /// </summary>
        public ICommand DumpFeaturesCommand { get; }
     
        /// <summary>
        /// Set editor type Command
        /// </summary>
        public ICommand SetEditorTypeCommand { get; }

        #endregion

        #region CM items (context menus on tree and map)

        /// <summary>
        /// AddPart Command
        /// </summary>
        public ICommand AddPartCommand { get; }

        /// <summary>
        /// UndoPoint Command
        /// </summary>
        public ICommand UndoPointCommand{ get; }
        /// <summary>
        /// DeleteVertex Command
        /// </summary>
        public ICommand DeleteVertexCommand{ get; }
        /// <summary>
        /// InsertVertex Command
        /// </summary>
        public ICommand InsertVertexCommand { get; }
        /// <summary>
        /// DeleteSketch Command
        /// </summary>
        public ICommand DeleteSketchCommand { get; }
        /// <summary>
        /// FinishSketch Command
        /// </summary>
        public ICommand FinishSketchCommand { get; }
        /// <summary>
        /// GeoObjectProperties Command
        /// </summary>
        public ICommand GeoObjectPropertiesCommand { get; }
        /// <summary>
        /// SetSnapping Command
        /// </summary>
        public ICommand SetSnappingCommand{ get; }

        #endregion Edit view editor commands

        #region Sub-ViewModels

        /// <summary>
        /// Reference to SetZValue Dialog View Model
        /// </summary>
        public SetZValueViewModel SetZValueViewModel { get; internal set; }

        #endregion Sub-ViewModels

        #region Implemented methods

        /// <summary>
        /// Create a new empty FeatureLayer and prepare it for editing
        /// </summary>
        public ILayer CreateGeometryFeatureLayer(OgcGeometryType geometryType, GeoObjectType geoObjectType, bool importSymbolStyle = false)
        {
            try
            {
                // The layer is created without being made visible, then shown here so new edits
                // appear at once.
                var layerName = EditUtils.GeoObjectTypeToEditLayerName(geoObjectType, true);
                IFeatureLayer layer = new FeatureLayer(CreateShapefileForGeoObjects(geometryType, _srid), layerName, false, geoObjectType);
                ((FeatureLayer)layer).SetVisible(true);

                // Without a database session the layer keeps its default symbol, because unique
                // symbols come from the database.
                if (_dbSession != null)
                {
                    var uniqueValueSymbol = MakeUniqueValueSymbolForLayer(geometryType, importSymbolStyle);
                    layer.Symbol = uniqueValueSymbol;
                }

                AddLayer(layer);
                // Set after the layer has been added, so the map control registers it before its
                // selection state changes.
                layer.Selectable = true;
                return layer;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                // Any failure is logged and returns null, so callers must check the result before
                // use.
                return null;
            }
        }

        /// <summary>
        /// Create an editable layer that is a source of background image for the Edit View map control.
        /// </summary>
        public ILayer CreateRasterLayer(string layerName, IEnumerable<EditObjectTreeItemViewModel> rasterTreeNodeItems, out Extents objectExtents)
        {
            // Set before the try so the out value is null on every early return or exception.
            objectExtents = null;
            try
            {
                // Only the first item is read, and the call throws on an empty list, which the
                // catch then turns into null.
                if (rasterTreeNodeItems.First().NodeData is not RasterImportFile rasterImportFile) return null;

                var targetLayers = EditViewMapDocumentViewModel.GetTargetLayers();
                IGroupLayer layerGroup = null;
                // An existing Chart_Image group is reused so each raster is added to it; otherwise
                // a new group with the given name is made.
                if (targetLayers.TryGetValue(GeoObjectType.Chart_Image, out var groupLayer))
                {
                    layerGroup = groupLayer as IGroupLayer;
                }
                layerGroup ??= new GroupLayer(layerName, false);

                var rasterLayer = _mapControl.CreateLayerFromRasterfile(rasterImportFile.FullPath, true);
                rasterLayer.Name = layerName;

                layerGroup.Layer.Add(rasterLayer);
                objectExtents = rasterLayer.Extents;
                // The group is returned rather than the raster, so callers add or reuse the group
                // on the map.
                return layerGroup;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Have object
        /// </summary>
        public bool HaveObject(int objectId)
        {
            // False until a historic object has been added and the list created.
            return _slObjects != null && _slObjects.ContainsKey(objectId);
        }

        /// <summary>
        /// Add a GeoObject to the shapefile
        /// </summary>
        internal void AddGeoObjects(ILayer layer, List<EditObjectTreeItemViewModel> treeNodeItems)
        {
            try
            {
                var featureLayer = (IFeatureLayer)layer;
                var featureLayerShapefile = featureLayer.Shapefile;

                // The batch is rejected as a whole when any item is null, so a partly filled layer
                // cannot result.
                if (treeNodeItems == null || treeNodeItems.Any(n => n == null))
                {
                    Kernel32.DebugLog("treeNodeItems is null or contains null!");
                    return;
                }
                // Only items whose type matches this layer are added, so calling this once per
                // layer with the same full list splits the items by type.
                foreach (var treeNode in treeNodeItems.Where(n => n.GeoObjectType == featureLayer.GeoObjectType))
                {
                    var newShape = (Shape)treeNode.Geometry.ToShape();
                    // The key holds ObjectId, while the GeoObjectId column holds PublicId.
                    newShape.Key = $"GeoObjectId: {treeNode.GeoObject.ObjectId} EditObject";

                    var shapeIndex = featureLayerShapefile.EditAddShape(newShape);
                    featureLayerShapefile.EditCellValue(IdxGeoObjectId, shapeIndex, treeNode.GeoObject.Object.PublicId);
                    featureLayerShapefile.EditCellValue(IdxObjObjectId, shapeIndex, treeNode.Parent.Object.ObjectId);
                    featureLayerShapefile.EditCellValue(IdxObjPublicId, shapeIndex, treeNode.Parent.Object.PublicId);
                    // A missing symbol id is stored as -1 so the column is never null.
                    featureLayerShapefile.EditCellValue(IdxSymbolId, shapeIndex, treeNode.GeoObject.SymbolId ?? - 1);
                    // The class is taken from the first relation only, so a geo-object with no
                    // relations throws here and the catch ends the whole batch.
                    featureLayerShapefile.EditCellValue(IdxClassId, shapeIndex, treeNode.GeoObject.GeoRels[0].Object.ClassId);

                    // A single point placed in a multipoint layer has its geometry type changed,
                    // so the document is marked changed and the user is told.
                    var pointToMultipoint = treeNode.GeoObject.Meta.GeoObjectType == GeoObjectType.Point &&
                                            treeNode.GeoObject.Geometry.OgcGeometryType == OgcGeometryType.Point
                                            && newShape.ShapeType is
                                                ShpfileType.SHP_MULTIPOINT or
                                                ShpfileType.SHP_MULTIPOINTM or
                                                ShpfileType.SHP_MULTIPOINTZ
                        ;
                    // Ordinary shapes need no further step.
                    if (!pointToMultipoint) continue;

                    GeometryUpdateFromPointToMultipoint = true;
                    OnPropertyChanged(GeometryUpdateFromPointToMultipointProperty);
                    EditViewMapDocumentViewModel.GeoObjectChanged(treeNode.GeoObject.Object.PublicId);

                    DialogService.Instance.ShowMessageBox(this, Translations.Strings.GeometryWasUpdateFromPointToMultipoint,
                        Translations.Strings.GeometryUpdated, MessageBoxButton.OK, MessageBoxImage.Information);
                }

                // Category expressions are run again once after all shapes are added, so the new
                // rows get their symbols.
                featureLayer.Shapefile.Categories.ApplyExpressions();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Add a new shape from importGeoObject to the shapefile
        /// </summary>
        internal void AddImportGeoObject(ILayer layer, EditObjectTreeItemViewModel node)
        {
            try
            {
                var featureLayerShapefile = ((IFeatureLayer)layer).Shapefile;

                var newShape = node.Geometry.ToShape() as Shape;

                var shapeIndex = featureLayerShapefile.EditAddShape(newShape);
                featureLayerShapefile.EditCellValue(IdxGeoObjectId, shapeIndex, node.GeoObject.Object.PublicId);
                // Import objects have no database ObjectId, so their UniqueId fills the object id
                // column.
                featureLayerShapefile.EditCellValue(IdxObjObjectId, shapeIndex, node.Parent.ImportObject.UniqueId);
                featureLayerShapefile.EditCellValue(IdxObjPublicId, shapeIndex, node.Parent.ImportObject.PublicId);
                var tmp = node.GeoObject.Symbol?.SymbolId ?? -1;
                featureLayerShapefile.EditCellValue(IdxSymbolId, shapeIndex, tmp);
                // A missing symbol or class is stored as -1, just as for database geo-objects.
                tmp = node.Parent.ImportObject.Class?.MetaId ?? -1;
                featureLayerShapefile.EditCellValue(IdxClassId, shapeIndex, tmp);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Adds an object's stored geometry as grey historic layers. The full layer list is
        /// returned only on the call that made the group layer; later calls return an empty list,
        /// so callers add layers to the map only once.
        /// </summary>
        internal SortedList<GeoObjectType, ILayer> AddHistoricGeoObjectsForObject(IObject obj, out IGroupLayer grpLayer)
        {
            grpLayer = null;
            try
            {
                _slObjects ??= new SortedList<int, IObject>();
                _slHistoricObjLayers ??= new SortedList<GeoObjectType, ILayer>();

                var wasNull = false;
                if (_historicObjGroupLayer == null)
                {
                    _historicObjGroupLayer = new GroupLayer(false)
                    {
                        Name = Translations.Strings.HistoricGeoObjects,
                        Visible = false
                    };

                    // The group starts hidden and is put on the map once, when it is first made.
                    _mapControl.AddLayer(_historicObjGroupLayer);
                    wasNull = true;
                }

                grpLayer = _historicObjGroupLayer;

                // An object already shown is not loaded again; a filled list is returned only if
                // this call made the group.
                if (_slObjects.ContainsKey(obj.ObjectId))
                {
                    return wasNull ? _slHistoricObjLayers : new SortedList<GeoObjectType, ILayer>();
                }
                _slObjects.Add(obj.ObjectId, obj);

                var geoObjectTypes = new List<GeoObjectType>
                {
                    GeoObjectType.Chart_Image,
                    GeoObjectType.Polygon,
                    GeoObjectType.Polyline,
                    GeoObjectType.Point,
                    GeoObjectType.Annotation
                };

                // A separate DBA session is opened on the same connection and file to read
                // historic geometry.
                var dbSession = DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);
                foreach (var geoObjectType in geoObjectTypes)
                {
                    var geometryType = (GeometryType)geoObjectType.ToGeometryTypeInt();

                    if (!_slHistoricObjLayers.ContainsKey(geoObjectType))
                    {
                        // The filter takes every object collected so far, using ObjectId because
                        // FilterByIdIsPublicId is false.
                        var layerDef = new LayerDef(Translations.Strings.Historic, true)
                        {
                            FilterById = _slObjects.Keys.ToList(),
                            FilterByIdIsPublicId = false,
                            GeometryType = geometryType,
                            GeoObjectType = geoObjectType
                        };

                        IIntrasisLayerSource intrasisLayerSource =
                            IntrasisLayerSource.CreateIntrasisLayerSource(dbSession, layerDef,
                                dbSession.IdfFile.FileName, _srid, geometryType);

                        intrasisLayerSource.AlterOid = false;

                        var symbol = SymbolsUtils.MakeGreySymbol(geometryType, true);
                        var layer = intrasisLayerSource.AsMapLayer(_mapControl, symbol, out _);

                        // Sorting by SymbolId sets a stable draw order for overlapping historic
                        // shapes.
                        layer.Shapefile.SortField = "SymbolId";
                        layer.Shapefile.SortAscending = true;
                        layer.Shapefile.UpdateSortField();

                        _historicObjGroupLayer.Add(layer);
                        _slHistoricObjLayers.Add(geoObjectType, layer);
                    }
                    else
                    {
                        // On later calls an existing layer is queried again with every object
                        // collected so far, so the newly added object is shown.
                        if (_slHistoricObjLayers[geoObjectType] is not IFeatureLayer featureLayer) continue;
                        featureLayer.LayerDef.FilterById = _slObjects.Keys.ToList();
                        var gisDb = GisDb.GetGisDbForConnectionString(dbSession.IdfFile.BuildConnectionString());
                        featureLayer.OgrLayer?.OpenFromQuery(gisDb.OgrConnectionString(), new DbLayer(gisDb, featureLayer.LayerDef, geometryType, false).LayerDef.Sql);
                    }
                }
                // Null from the catch tells the caller the add failed, as distinct from an empty
                // list.
                return wasNull ? _slHistoricObjLayers : new SortedList<GeoObjectType, ILayer>();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Add this layer for editing in the main Edit View map.
        /// </summary>
        public void AddLayerForEditing(IFeatureLayer featureLayer, int? index = null)
        {
            try
            {
                // A null or -1 index adds the layer at the default position.
                if (index is not null and not -1)
                {
                    _mapControl.AddLayer(featureLayer, (int)index);
                }
                else
                {
                    _mapControl.AddLayer(featureLayer);
                }

                // This layer in external editing, so mark the IntrasisLayer flag as false
                IntrasisObjectEditMode = false;

                // Editing is started before interactive editing is switched on, so interactive
                // editing works on a shapefile already open for editing.
                featureLayer.Shapefile.StartEditingShapes();

                featureLayer.Shapefile.InteractiveEditing = true;
                ExternalEditLayer = featureLayer;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        #endregion Implemented methods
    }
}
