using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Application = System.Windows.Application;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Common;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using NetTopologySuite.Geometries;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using ToolTip = System.Windows.Controls.ToolTip;
using MessageBox = System.Windows.MessageBox;
using Cursor = System.Windows.Input.Cursor;
using OgcGeometryType = NetTopologySuite.Geometries.OgcGeometryType;
using Point = NetTopologySuite.Geometries.Point;
using Zentafen.Import;
using Zentafen.Translations;
using Zentafen.UIComponents;
using Spatial_LayerType = Zentafen.Map.Enums.LayerType;
using Zentafen.SystemUtils;
using NetTopologySuite.IO;
using CheckBox = System.Windows.Controls.CheckBox;
using Cursors = System.Windows.Input.Cursors;
using Shape = MapWinGIS.Shape;
using Zentafen.Map.Map;
using Zentafen.UIBase.Dialogs;
using MenuItem = System.Windows.Controls.MenuItem;
using Spatial_EditorBehavior = Zentafen.Map.Enums.EditorBehavior;
using Microsoft.Win32;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    /// <summary>
    /// A Map View containing the map component
    /// </summary>
    public partial class EditViewMapViewModel : BaseViewModel, IMapViewModel
    {
        private const int SaveChangeDelay = 400;
        private const int MaxGpsPositions = 5;
        protected readonly SessionBase _dbSession;
        private readonly string _sessionId;
        private WpfMapControl _mapControl;
        private readonly int _srid = -1;
        private readonly List<Point> _geometryVertices = new List<Point>();
        private readonly Queue<QueuedLayer> _layersToAdd;
        private SortedList<int, IObject> _slObjects;
        private IGroupLayer _historicObjGroupLayer;
        private SortedList<GeoObjectType, ILayer> _slHistoricObjLayers;
        private IFeatureLayer _targetLayer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _statusBarText;
        private readonly Utils _utils = new UtilsClass();
        private bool _undoEnabled;
        private bool _redoEnabled;
        private bool _mValuesUpdated;
        private bool _sketchFinished;
        private string _undoTooltip;
        private string _redoTooltip;
        private bool _createFromGpsOn;
        private bool _createFromGpsToolbarOn;
        private string _gpsStatusText;
        private string _gpsStatusSetupTooltip;
        /// <summary>
        /// GPS brush to indicate GPS Connection Status
        ///</summary>
        private SolidColorBrush _gpsStatusBrush;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _editToolActive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deleteActive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _sketchToolActive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _newSquareActive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _divideGeoObjectActive;
        private bool _targetUpdateFromEditEvent;
        private Timer _saveChangeTimer;
        private bool _holdSaveTimer;
        private GeoObjectTypeViewModel _selectedGeoObjectTyp;
        private IList<IClassDef> _classDefs;
        private GeoObjectPropertiesCommand _geoObjectPropertiesCommand;
        private CreateGridAndSquareTool _createGridAndSquareTool;
        private NewSquareTool _newSquareTool;
        private readonly SortedList<string, int> _slCreatedGeoObjects;
        private EditObjectTreeItemViewModel _selectedObjectTreeItem;
        private bool _suppressSelectedObjectTreeItem;
        private bool _undoRedoFeaturesChanged;
        private List<Point> _pointInsertionList;
        private CreateFeatureMethod _createFeatureMethod;
        private EditingSketchPropertiesCommand _editSketchPropCmd;
        private DivideObjectCommand _divideObjectCommand;
        private ConvertMultipointToPointsCommand _convertMultipointCommand;
        private GpsConnection _gpsConnection;
        private GTransHelper _helper;
        private ClsRDnapTrans _rdTrans;
        private bool _gpsTransformationValid;
        private GpsPosition _currentGpsPosition;
        private readonly List<Point> _gpsPositions;
        private int _gpsLayerHandle;
        private IFeatureLayer _gpsTrackLayer;
        private int _gpsDrawLayerHandle;
        private bool _gpsAutoPan;
        private GeoProjection _gpsCoordinateSystem;
        private IShapefile _gpsShapefile;
        private readonly ICommand _addToSelectionCommand;
        private bool _deleteVertexEnabled;
        private bool _insertVertexEnabled;
        private bool _useDefaultContextMenu;
        private bool _gpsLowerRightToolbarVisible;
        private bool _useBigIcons;
        private EditorBehavior _selectedEditorBehavior;
        private NetTopologySuite.Geometries.Geometry _originalGeometry;
        private double _lastX;
        private double _lastY;
        private GeoProjection _wgs84Gp;
        private GeoProjection _targetGp;
        private Point _currentGpsMapPosition;

        public EditViewMapViewModel(SessionBase dbSession, string sessionId, IEditViewMapDocumentViewModel editViewMapDocumentViewModel, ICommand browseObjectCommand, ICommand addToSelectionCommand)
        {
            _dbSession = dbSession;
            _sessionId = sessionId;
            EditViewMapDocumentViewModel = editViewMapDocumentViewModel;
            _gpsPositions = new List<Point>();
            _addToSelectionCommand = addToSelectionCommand;
            _slCreatedGeoObjects = new SortedList<string, int>();
            MapToolsContainer = new MapToolsContainer(browseObjectCommand, this);
            GeoObjectTypes = new List<GeoObjectTypeViewModel>();
            GeoObjectTypes.Add(new GeoObjectTypeViewModel(GeoObjectType.Point, TargetLayerNamePoint));
            GeoObjectTypes.Add(new GeoObjectTypeViewModel(GeoObjectType.Multipoint, TargetLayerNameMultipoint));
            GeoObjectTypes.Add(new GeoObjectTypeViewModel(GeoObjectType.Polyline, TargetLayerNamePolyline));
            GeoObjectTypes.Add(new GeoObjectTypeViewModel(GeoObjectType.Polygon, TargetLayerNamePolygon));
            GeoObjectTypes.Add(new GeoObjectTypeViewModel(GeoObjectType.Square, TargetLayerNameSquare));
            _layersToAdd = new Queue<QueuedLayer>();

            var systemObject = dbSession?.DbFacade.GetSystemObject();
            var srid = systemObject?.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true) ?? -1;
            if (srid != -1)
            {
                _srid = srid;
            }

            UseDefaultContextMenu = true;
            UseBigIcons = GpsLowerRightToolbarVisible;
            GeoObjectTypeFontSize = "16";
            IntrasisObjectEditMode = true;
            IdxObjectId = -1;
            IdxGeoObjectId = -1;
            IdxObjObjectId = -1;
            IdxObjPublicId = -1;
            IdxSymbolId = -1;
            IdxClassId = -1;
            IdxShape = -1;
            _gpsLayerHandle = -1;
            _gpsDrawLayerHandle = -1;

            ZoomInToolCommand = new RelayCommand(ZoomInToolAction);
            ZoomOutToolCommand = new RelayCommand(ZoomOutToolAction);
            PanToolCommand = new RelayCommand(PanToolAction);
            SaveEditsCommand = new RelayCommand(SaveEditsAction, _ => HaveEditUndo || GeometryUpdateFromPointToMultipoint);
            ZoomToObjectsCommand = new RelayCommand(ZoomToObjectsAction);
            ZoomToDbCommand = new RelayCommand(ZoomToDbAction);
            EditToolCommand = new RelayCommand(EditToolAction);
            EditSketchPropertiesCommand = new RelayCommand(EditSketchPropertiesAction, _ => _mapControl.FeatureSelectionCount() == 1);
            ClearSelectedCommand = new RelayCommand(ClearSelectedAction, _ => MapToolsContainer.HaveSelectedFeatures);
            DeleteCommand = new RelayCommand(DeleteAction, _ => MapToolsContainer.HaveSelectedFeatures);
            SketchToolCommand = new RelayCommand(SketchToolAction, _ => SelectedGeoObjectTyp != null && SelectedGeoObjectTyp.GeoObjectType != GeoObjectType.Square);
            CreateGridAndSquareCommand = new RelayCommand(CreateGridAndSquareAction);
            NewSquareCommand = new RelayCommand(NewSquareAction);
            SetNewHeightCommand = new RelayCommand(SetNewHeightAction, _ => _slObjects?.Any() ?? false);
            ToggleMapToolbarCommand = new RelayCommand(ToggleMapToolbarAction);
            CreateFromGpsCommand = new RelayCommand(CreateFromGpsAction);
            GpsSetupCommand = new RelayCommand(GpsSetupAction);
            PanToGpsPositionCommand = new RelayCommand(PanToGpsPositionAction, _ => _currentGpsPosition != null && _gpsCoordinateSystem != null);
            ZoomToGpsPositionCommand = new RelayCommand(ZoomToGpsPositionAction, _ => _currentGpsPosition != null && _gpsCoordinateSystem != null);
            ZoomToGpsAreaCommand = new RelayCommand(ZoomToGpsAreaAction, _ => _currentGpsPosition != null && _gpsCoordinateSystem != null);
            ZoomToCurrentObjectCommand = new RelayCommand(ZoomToCurrentObjectAction, _ => _gpsPositions != null && _gpsPositions.Any());
            AddGpsPointCommand = new RelayCommand(AddGpsPointAction, _ => _currentGpsPosition != null && _gpsCoordinateSystem != null);
            GpsFinishSketchCommand = new RelayCommand(GpsFinishSketchAction, _ => GpsFinishSketchEnabled());
            GpsDeleteSketchCommand = new RelayCommand(GpsDeleteSketchAction, _ => _gpsPositions?.Count > 0);
            CloneGeoObjectCommand = new RelayCommand(CloneGeoObjectAction, _ => SelectedFeatureCount == 1);
            DivideGeoObjectCommand = new RelayCommand(DivideGeoObjectAction, _ => SelectedFeatureCount == 1);
            MergeGeoObjectsCommand = new RelayCommand(MergeGeoObjectsAction, _ => SelectedFeatureCount > 1);
            ConvertMultipointToPointsCommand = new RelayCommand(ConvertMultipointToPointAction, _ => SelectedFeatureCount == 1 && SelectedFeatureGeometry == OgcGeometryType.MultiPoint);
            DonutCommand = new RelayCommand(DonutAction, _ => SelectedFeatureCount == 2);
            PolylinesToPolygonCommand = new RelayCommand(PolylinesToPolygonAction, _ => MapToolsContainer.HaveSelectedFeatures);
            ShowPropertiesCommand = new RelayCommand(ShowPropertiesAction);
            UndoCommand = new RelayCommand(UndoAction, _ => UndoEnabled);
            RedoCommand = new RelayCommand(RedoAction, _ => RedoEnabled);
            UndoTooltip = Strings.Undo;
            RedoTooltip = Strings.Redo;
            DumpFeaturesCommand = new RelayCommand(DumpFeaturesAction);
            SetEditorTypeCommand = new RelayCommand(SetEditorTypeAction);
            AddPartCommand = new RelayCommand(AddPartAction);
            UndoPointCommand = new RelayCommand(UndoPointAction);
            DeleteVertexCommand = new RelayCommand(DeleteVertexAction);
            InsertVertexCommand = new RelayCommand(InsertVertexAction);
            DeleteSketchCommand = new RelayCommand(DeleteSketchAction);
            FinishSketchCommand = new RelayCommand(FinishSketchAction, _ => !EditShapeMode || ShapeEditor?.LayerHandle != -1);
            GeoObjectPropertiesCommand = new RelayCommand(GeoObjectPropertiesAction, _ => GeoObjectPropertiesEnabled);
            SetSnappingCommand = new RelayCommand(SetSnappingAction);

            ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_OnPropertyChanged;
            _gpsAutoPan = ZentafenOptions.Instance.GpsAutoPan;
        }

        public static string HaveEditUndoProperty => nameof(HaveEditUndo);

        public static string UseBigIconsProperty => nameof(UseBigIcons);
        public static string GeometryUpdateFromPointToMultipointProperty => nameof(GeometryUpdateFromPointToMultipoint);
        public static string CoordinateXProperty => nameof(CoordinateX);
        public static string CoordinateYProperty => nameof(CoordinateY);

        public static string StatusBarTextProperty => nameof(StatusBarText);

        public static string CoordinateSystemTextProperty => nameof(CoordinateSystemText);

        public static string SelectedGeoObjectTypProperty => nameof(SelectedGeoObjectTyp);

        public static string UndoTooltipProperty => nameof(UndoTooltip);

        public static string RedoTooltipProperty => nameof(RedoTooltip);

        public static string CreateFromGpsOnProperty => nameof(CreateFromGpsOn);

        public static string CreateFromGpsToolbarOnProperty => nameof(CreateFromGpsToolbarOn);

        public static string CreateFromGpsToolTipProperty => nameof(CreateFromGpsToolTip);

        public static string GpsStatusTextProperty => nameof(GpsStatusText);

        public static string GpsStatusSetupTooltipProperty => nameof(GpsStatusSetupTooltip);

        public static string GpsStatusBrushProperty => nameof(GpsStatusBrush);

        public static string GpsLowerRightToolbarVisibleProperty => nameof(GpsLowerRightToolbarVisible);

        public static string EditToolActiveProperty => nameof(EditToolActive);

        public static string DeleteActiveProperty => nameof(DeleteActive);

        public static string SketchToolActiveProperty => nameof(SketchToolActive);

        public static string NewSquareActiveProperty => nameof(NewSquareActive);

        public static string DivideGeoObjectActiveProperty => nameof(DivideGeoObjectActive);

        public bool GeometryUpdateFromPointToMultipoint { get; internal set; }

        public bool HaveEditUndo => (MapControl?.Map?.UndoList?.UndoCount ?? 0) > 0;

        public int Srid => _srid;

        public IEditViewMapDocumentViewModel EditViewMapDocumentViewModel { get; }

        public bool IsDebugBuild {
            get {
// ReSharper disable once RedundantLogicalConditionalExpressionOperand
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }
        public bool UseBigIcons
        {
            get { return _useBigIcons; }
            set
            {
                _useBigIcons = value;
                OnPropertyChanged(EditViewMapViewModel.UseBigIconsProperty);
            }
        }

        public static string MapScaleProperty => nameof(MapScale);

        public bool HasContent => true;


        #region Property: CoordinateX

        public string CoordinateX { get; private set; }

        #endregion
        public static string MapStateProperty => nameof(MapState);

        public string MapState { get; set; }

        #region Property: CoordinateY

        public string CoordinateY { get; private set; }

        #endregion

        #region Property: StatusBarText

        public string StatusBarText
        {
            get { return _statusBarText; }
            internal set {
                _statusBarText = value;
                OnPropertyChanged(nameof(StatusBarText));
            }
        }

        #endregion

        internal tkUnitsOfMeasure GetMapUnit()
        {
            if (_mapControl != null)
            {
                return _mapControl.Map.MapUnits;
            }
            throw new ApplicationException("MapControl not set!");
        }

        internal tkUnitsOfMeasure GetMapHeightUnit()
        {
            if (_mapControl != null)
            {
                return _mapControl.Map.MapUnits;
            }
            throw new ApplicationException("MapControl not set!");
        }

        public string CoordinateSystemText
        {
            get
            {
                if (_mapControl?.SpatialReference != null) {
                    return Strings.CoordinateSystem_colon + " " + _mapControl.SpatialReference.Name;
                }
                return Strings.CoordinateSystem_colon + " " + Strings.NotSet;
            }
        }

        /// <summary>
        /// return LayerCount that agree with treeview (those in MapControl do not agree: layers are added when MapControl is not ready)
        /// </summary>
        public int LayerCount
        {
            get
            {
                var mapCtrlLayerCount = _mapControl?.LayerCount;
                var queuedLayerCount = _layersToAdd.Count;
                int? result = mapCtrlLayerCount.HasValue ? mapCtrlLayerCount.GetValueOrDefault() + queuedLayerCount : null;
                return result ?? _layersToAdd.Count;
            }
        }

        public int SelectedFeatureCount
        {
            get
            {
                return _mapControl.FeatureSelectionCount();
            }
        }

        public OgcGeometryType? SelectedFeatureGeometry
        {
            get
            {
                return SelectedFeature?.Geometry.OgcGeometryType;
            }
        }

        public IFeature SelectedFeature
        {
            get
            {
                if (_mapControl == null || _mapControl.FeatureSelectionCount() == 0)
                {
                    return null;
                }
                var slSelected = MapUtils.GetLayerAndSelections(_mapControl, out var layer);
                return slSelected.Any() ? layer.GetFeature(slSelected.First()) : null;
            }
        }


        public List<GeoObjectTypeViewModel> GeoObjectTypes { get; }

        public static string SelectedEditorBehaviorProperty => nameof(SelectedEditorBehavior);

        public GeoObjectTypeViewModel SelectedGeoObjectTyp
        {
            get { return _selectedGeoObjectTyp; }
            set
            {
                if (_selectedGeoObjectTyp == value)
                {
                    return;
                }
                _selectedGeoObjectTyp = value;
                OnPropertyChanged(SelectedGeoObjectTypProperty);
                if (!_targetUpdateFromEditEvent)
                {
                    _targetLayer = FindTargetLayer(_selectedGeoObjectTyp.GeoObjectType);
                    if (_mapControl.MapCursor == Zentafen.Map.Commands.CursorType.Square && _selectedGeoObjectTyp.GeoObjectType == GeoObjectType.Square)
                    {
                        NewSquareAction(null);
                    }
                    else if (_mapControl.CurrentTool is NewSquareTool && _selectedGeoObjectTyp.GeoObjectType != GeoObjectType.Square)
                    {
                        SketchToolAction(null);
                    }
                    engineEditEvents_OnTargetLayerChanged();
                }
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string GeoObjectTypeFontSize { get; set; }

        public static string EditShapeModeProperty => nameof(EditShapeMode);
        public static string AddShapeModeProperty => nameof(AddShapeMode);
        public static string UndoPointEnabledProperty => nameof(UndoPointEnabled);

        public static string DeleteVertexEnabledProperty => nameof(DeleteVertexEnabled);

        public static string InsertVertexEnabledProperty => nameof(InsertVertexEnabled);

        public static string GeoObjectPropertiesEnabledProperty => nameof(GeoObjectPropertiesEnabled);

        public static string SnappingOnProperty => nameof(SnappingOn);

        public static string SnappingOffProperty => nameof(SnappingOff);

        public static string UseDefaultContextMenuProperty => nameof(UseDefaultContextMenu);
    }
}
