/*
 * Keeps a map element on a layout page in step with a MapWinGIS map control, shown as a bitmap the
 * view binds to. The constructor stores the initial size, and SetMap or SetGisMap attaches the
 * control, which leads through InitMaps and SyncGisMap to RenderMap. RenderMap derives the extents
 * from the control's center and a scale, renders a bitmap sized up by the layout zoom, and raises
 * MapRefreshed. During a resize-thumb drag the image origin and grid margins follow the thumb
 * offsets; on release those offsets are turned into map distances that move the extents, and the
 * map is rendered again. The stored extents and the _fromRenderMap flag are shared by all paths
 * and decide whether a MapScale change triggers a new render.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.UIBase.Commands;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Thumb, outline, Location and drag-offset members come from the ResizeChildControlsViewModel
    /// base class; this class reacts to their change notifications in its own PropertyChanged
    /// handler.
    /// </summary>
    public class LayoutMapControlViewModel : ResizeChildControlsViewModel
    {
        #region Properties
        private const double MinZoom = 1d;
        /// <summary>
        /// Upper limit for the oversize factor in RenderMap: a layout zoom above 3 still renders
        /// the bitmap at only three times the map size.
        /// </summary>
        private const double MaxZoom = 3d;
        /// <summary>
        /// Change threshold for the selection setters, so a value that moves by less than 0.01
        /// raises no notification; RenderMap also uses it to compare the oversize factor with
        /// MaxZoom.
        /// </summary>
        private const double MouseSelectionTolerance = 0.01d;   
        /// <summary>
        /// These names are passed to OnPropertyChanged, so each must match its property's name
        /// exactly for WPF bindings to pick up the change.
        /// </summary>
        public static string ImageMarginProperty => "ImageMargin";
        public static string ImageOriginXProperty => "ImageOriginX";
        public static string ImageOriginYProperty => "ImageOriginY";
        public static string UseImageProperty => "UseImage";
        public static string MapImageProperty => "MapImage";
        public static string ImageWidthProperty => "ImageWidth";
        public static string ImageHeightProperty => "ImageHeight";
        public static string MapControlCanStartProperty => "MapControlCanStart";
        public static string MapWidthProperty => "MapWidth";
        public static string MapHeightProperty => "MapHeight";
        public static string MapOutlinePointsProperty => "MapOutlinePoints";
        public static string MapOutlineOriginXProperty => "MapOutlineOriginX";
        public static string MapOutlineOriginYProperty => "MapOutlineOriginY";
        public static string MapScaleProperty => "MapScale";
        public static string GridLinesProperty => "GridLines";
        public static string GridTicksProperty => "GridTicks";
        public static string MarginGridLinesProperty => "MarginGridLines";
        public static string MarginGridTicksProperty => "MarginGridTicks";
        public static string MouseSelectionPosXProperty => "MouseSelectionPosX";
        public static string MouseSelectionPosYProperty => "MouseSelectionPosY";
        public static string MouseSelectionWidthProperty => "MouseSelectionWidth";
        public static string MouseSelectionHeightProperty => "MouseSelectionHeight";
        public static string MouseSelectionOriginProperty => "MouseSelectionOrigin";
        public static string MouseSelectionCurrentProperty => "MouseSelectionCurrent";
        public static string MapPosXCurrentProperty => "MapPosXCurrent";
        public static string MapPosYCurrentProperty => "MapPosYCurrent";
        /// <summary>
        /// Raised by SyncGisMap and by the first successful RenderMap, both right after
        /// MapControlCanStart is set to true.
        /// </summary>
        public event EventHandler MapControlInitialized;
        /// <summary>
        /// Raised at the end of every RenderMap that produced a bitmap.
        /// </summary>
        public event EventHandler MapRefreshed;
        /// <summary>
        /// Raised by the MapPosYCurrent setter before its own property-change notification.
        /// </summary>
        public event EventHandler MapPosYCurrentChanged;

        /// <summary>
        /// Flag to inform, if the ViewModel already got some data
        /// </summary>
        public bool Initialized { get; set; }

        /// <summary>
        /// When true, the MapScale setter still stores the value and notifies, but does not start a
        /// render.
        /// </summary>
        public bool IgnoreMapScaleChange { get; set; }

        /// <summary>
        /// Holds no state of its own; reads and writes go straight to the toolbar view model, so
        /// the toolbar and this map always share one tool.
        /// </summary>
        public MapTool CurrentMapTool
        {
            get
            {
                return LayoutToolbarViewModel.CurrentMapTool;
            }
            set
            {
                LayoutToolbarViewModel.CurrentMapTool = value;
            }
        }
        /// <summary>
        /// Assigned only through SetMap or SetGisMap; most methods use it without a null check, so
        /// one of those two must run before rendering or extent work.
        /// </summary>
        public WpfMapControl GisMapControl
        {
            get { return _gisMapControl; }
            private set
            {
                _gisMapControl = value;
            }
        }
        #region Fields

        private double _mapWidth;
        private double _mapHeight;
        private ObservableCollection<Point> _mapOutlinePoints;
        private double _mapOutlineOriginX;
        private double _mapOutlineOriginY;
        /// <summary>
        /// Set when the last render used the MaxZoom oversize factor; RenderMap then skips further
        /// renders while the zoom stays above MaxZoom.
        /// </summary>
        private bool _maxSizeRendered;
        /// <summary>
        /// Initial map size from the constructor, held until SetMap can apply it to the control,
        /// then cleared so it is applied only once.
        /// </summary>
        private Size? _sizeChange;
        private readonly IDbSession _dbSession;

        #endregion

        #region Properties

        private bool _useImage;
        private BitmapImage _mapImage;
        private double _imageWidth;
        private double _imageHeight;
        private bool _mapControlCanStart;
        private double _imageOriginX;
        private double _imageOriginY;
        private Thickness _imageMargin;
        private ObservableCollection<LayoutGridLineViewModel> _gridLines;
        private ObservableCollection<LayoutGridTickViewModel> _gridTicks;
        private Thickness _marginGridLines;
        private Thickness _marginGridTicks;

        /// <summary>
        /// Map margin - moving it when the map is very small
        /// </summary>
        public Thickness ImageMargin
        {
            get { return _imageMargin; }
            set
            {
                _imageMargin = value;
                OnPropertyChanged(ImageMarginProperty);
            }
        }

        /// <summary>
        /// Position of map bitmap
        /// moving it to simulate panning
        /// </summary>
        public double ImageOriginX
        {
            get { return _imageOriginX; }
            set
            {
                _imageOriginX = value;
                OnPropertyChanged(ImageOriginXProperty);
            }
        }

        /// <summary>
        /// Position of map bitmap
        /// moving it to simulate panning
        /// </summary>
        public double ImageOriginY
        {
            get { return _imageOriginY; }
            set
            {
                _imageOriginY = value;
                OnPropertyChanged(ImageOriginYProperty);
            }
        }

        /// <summary>
        /// Width of bitmap image
        /// </summary>
        public double ImageWidth
        {
            get { return _imageWidth; }
            set
            {
                _imageWidth = value;
                OnPropertyChanged(ImageWidthProperty);
            }
        }

        /// <summary>
        /// Height of bitmap image
        /// </summary>
        public double ImageHeight
        {
            get { return _imageHeight; }
            set
            {
                _imageHeight = value;
                OnPropertyChanged(ImageHeightProperty);
            }
        }

        /// <summary>
        /// Plain flag with no change notification and no effect inside this class.
        /// </summary>
        private bool _renderOnResize;
        public bool RenderOnResize
        {
            get { return _renderOnResize; }
            set
            {
                _renderOnResize = value;
            }
        }
        private int _mapScale;
        private bool _gridIsVisible;
        private GridType _gridType;
        private readonly ICommand _openPropertiesDialogCommand;
        private LayoutMapControl _layoutMapControl;
        private string _lastMessage;
        private DateTime _lastMessageTime;
        private double _mouseSelectionPosX;
        private double _mouseSelectionPosY;
        private double _mouseSelectionWidth;
        private double _mouseSelectionHeight;
        private Point _mouseSelectionOrigin;
        private Point _mouseSelectionCurrent;
        private double _mapPosXCurrent;
        private double _mapPosYCurrent;
        private WpfMapControl _gisMapControl;

        /// <summary>
        /// Values within 0.01 of the current one are dropped, e.g. 10.000 to 10.005 changes nothing
        /// and raises no event.
        /// </summary>
        public double MouseSelectionPosX
        {
            get { return _mouseSelectionPosX; }
            set
            {
                if(Math.Abs(value - _mouseSelectionPosX) < MouseSelectionTolerance)
                    return;
                _mouseSelectionPosX = value;
                OnPropertyChanged(MouseSelectionPosXProperty);
            }
        }
        public double MouseSelectionPosY
        {
            get { return _mouseSelectionPosY; }
            set
            {
                if(Math.Abs(value - _mouseSelectionPosY) < MouseSelectionTolerance)
                    return;
                _mouseSelectionPosY = value;
                OnPropertyChanged(MouseSelectionPosYProperty);
            }
        }
        public double MouseSelectionWidth
        {
            get { return _mouseSelectionWidth; }
            set
            {
                if(Math.Abs(value - _mouseSelectionWidth) < MouseSelectionTolerance)
                    return;
                _mouseSelectionWidth = value;
                OnPropertyChanged(MouseSelectionWidthProperty);
            }
        }
        public double MouseSelectionHeight
        {
            get { return _mouseSelectionHeight; }
            set
            {
                if(Math.Abs(value - _mouseSelectionHeight) < MouseSelectionTolerance)
                    return;

                _mouseSelectionHeight = value;
                OnPropertyChanged(MouseSelectionHeightProperty);
            }
        }
        /// <summary>
        /// Uses exact Point equality, so any movement at all counts as a change, unlike the
        /// tolerance used by the numeric selection setters.
        /// </summary>
        public Point MouseSelectionOrigin
        {
            get { return _mouseSelectionOrigin; }
            set
            {
                if(value == _mouseSelectionOrigin)
                    return;
                _mouseSelectionOrigin = value;
                OnPropertyChanged(MouseSelectionOriginProperty);
            }
        }
        public Point MouseSelectionCurrent
        {
            get { return _mouseSelectionCurrent; }
            set
            {
                if(value == _mouseSelectionCurrent)
                    return;

                _mouseSelectionCurrent = value;
                OnPropertyChanged(MouseSelectionCurrentProperty);
            }
        }
        /// <summary>
        /// Current pan offset in pixels; it is copied to ImageOriginX so the bitmap shifts while
        /// panning, and CalculatePanExtents turns it into a map distance.
        /// </summary>
        public double MapPosXCurrent
        {
            get { return _mapPosXCurrent; }
            set
            {
                // Changes smaller than 0.001 pixels are ignored, including the copy to
                // ImageOriginX.
                if(Math.Abs(value - _mapPosXCurrent) < 0.001)
                    return;
                _mapPosXCurrent = value;
                OnPropertyChanged(MapPosXCurrentProperty);
                ImageOriginX = value;
            }
        }
        /// <summary>
        /// Same as MapPosXCurrent for the vertical axis, except it also raises
        /// MapPosYCurrentChanged first and then updates ImageOriginY.
        /// </summary>
        public double MapPosYCurrent
        {
            get { return _mapPosYCurrent; }
            set
            {
                if(Math.Abs(value - _mapPosYCurrent) < 0.001)
                    return;
                _mapPosYCurrent = value;
                MapPosYCurrentChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged(MapPosYCurrentProperty);
                ImageOriginY = value;
            }
        }

        /// <summary>
        /// Reports which edges of the map rectangle lie beyond the paper in layout pixels; e.g.
        /// Location (-5, 700) with MapHeight 400 on a 1000-pixel-high paper gives left true and
        /// bottom true, since 700 + 400 &gt; 1000.
        /// </summary>
        private bool IsOutsideOfLayout(
            out bool top, out bool left, out bool bottom, out bool right)
        {
            top = Location.Y < 0;
            left = Location.X < 0;

            double y = Location.Y + MapHeight;
            bottom = LayoutViewModel.PaperPixelHeight < y;

            double x = Location.X + MapWidth;
            right = LayoutViewModel.PaperPixelWidth < x;

            return top || left || bottom || right;
        }
        public bool UseImage
        {
            get { return _useImage; }
            set
            {
                _useImage = value;
                OnPropertyChanged(UseImageProperty);
            }
        }

        /// <summary>
        /// The bitmap may be rendered larger than the map (see RenderMap oversize), so a non-null
        /// image resets the displayed size to MapWidth by MapHeight; assigning null notifies
        /// without touching the sizes.
        /// </summary>
        public BitmapImage MapImage
        {
            get
            {
                return _mapImage;
            }
            set
            {
                _mapImage = value;
                OnPropertyChanged(MapImageProperty);

                if(_mapImage == null) return;
                ImageWidth = MapWidth;
                ImageHeight = MapHeight;
            }
        }

        public bool MapControlCanStart
        {
            get { return _mapControlCanStart; }
            set
            {
                _mapControlCanStart = value;
                OnPropertyChanged(MapControlCanStartProperty);
            }
        }

        public double MapWidth
        {
            get { return _mapWidth; }
            set
            {
                _mapWidth = value;
                OnPropertyChanged(MapWidthProperty);
            }
        }

        public double MapHeight
        {
            get { return _mapHeight; }
            set
            {
                _mapHeight = value;
                OnPropertyChanged(MapHeightProperty);
            }
        }

        public ObservableCollection<Point> MapOutlinePoints
        {
            get { return _mapOutlinePoints; }
            set
            {
                _mapOutlinePoints = value;
                OnPropertyChanged(MapOutlinePointsProperty);
            }
        }

        public double MapOutlineOriginX
        {
            get { return _mapOutlineOriginX; }
            set
            {
                _mapOutlineOriginX = value;
                OnPropertyChanged(MapOutlineOriginXProperty);
            }
        }

        public double MapOutlineOriginY
        {
            get { return _mapOutlineOriginY; }
            set
            {
                _mapOutlineOriginY = value;
                OnPropertyChanged(MapOutlineOriginYProperty);
            }
        }

        /// <summary>
        /// A scale change renders only when it is positive, the model is Initialized,
        /// IgnoreMapScaleChange is off and no RenderMap is running. The last condition matters
        /// because CalculateExtents itself assigns MapScale; without the _fromRenderMap guard that
        /// assignment would start a render inside a render.
        /// </summary>
        public int MapScale
        {
            get { return _mapScale; }
            set
            {
                if(_mapScale == value)
                    return;
                _mapScale = value;
                OnPropertyChanged(MapScaleProperty);

                if(_mapScale > 0 && !_fromRenderMap && Initialized && !IgnoreMapScaleChange)
                {
                    // Renders with calculateExtents true, so new extents are built around the
                    // control's center at the new scale.
                    RenderMap(true, _mapScale);
                }
            }
        }

        /// <summary>
        /// Neither the grid visibility nor the grid type raises a change notification; both are
        /// only read when UpdateGrid runs after a resize or after the map draws its layers.
        /// </summary>
        public bool GridIsVisible
        {
            get { return _gridIsVisible; }
            set { _gridIsVisible = value; }
        }
        public GridType GridType
        {
            get { return _gridType; }
            set { _gridType = value; }
        }

        public ObservableCollection<LayoutGridLineViewModel> GridLines
        {
            get { return _gridLines; }
            set
            {
                _gridLines = value;
                OnPropertyChanged(GridLinesProperty);
            }
        }

        public ObservableCollection<LayoutGridTickViewModel> GridTicks
        {
            get { return _gridTicks; }
            set
            {
                _gridTicks = value;
                OnPropertyChanged(GridTicksProperty);
            }
        }

        public Thickness MarginGridLines
        {
            get { return _marginGridLines; }
            set
            {
                _marginGridLines = value;
                OnPropertyChanged(MarginGridLinesProperty);
            }
        }

        public Thickness MarginGridTicks
        {
            get { return _marginGridTicks; }
            set
            {
                _marginGridTicks = value;
                OnPropertyChanged(MarginGridTicksProperty);
            }
        }
        public ICommand OpenPropertiesDialogCommand
        {
            get { return _openPropertiesDialogCommand; }
        }

        /// <summary>
        /// Cleared at the end of each RenderMap that produces a bitmap; it is not set anywhere in
        /// this class.
        /// </summary>
        internal bool NeedMapRedraw { get; set; }

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// The map control is not available yet, so the requested size is only stored; SetMap
        /// applies it later.
        /// </summary>
        public LayoutMapControlViewModel(LayoutViewModel layoutViewModel, IDbSession dbSession, LayoutToolbarViewModel layoutToolbarViewModel, double mapWidth, double mapHeight)
            : base(layoutViewModel, layoutToolbarViewModel)
        {
            _dbSession = dbSession;
            _sizeChange = new Size(mapWidth, mapHeight);

            ThumbIsNotMoving = true;

            UseImage = false;
            // Image and grid margins start at half a thumb size, matching ResetMargin, so content
            // lines up inside the resize thumbs.
            ImageMargin = ResetMargin();

            MarginGridLines = ResetMargin();
            MarginGridTicks = ResetMargin();

            // Subscribing to its own notifications lets the thumb and outline properties of the
            // base class drive the image offset, grid margins and the final resize.
            PropertyChanged += LayoutMapControlViewModel_PropertyChanged;

            LayoutViewModel.ZoomChanged += LayoutViewModel_ZoomChanged;

            // When the tools container reports a new extent, its scale is copied into MapScale,
            // which can start a render through the MapScale setter.
            LayoutViewModel.MapToolsContainer.ExtentChanged += MapToolsContainer_ExtentChanged;

            _openPropertiesDialogCommand = new RelayCommand(OpenPropertiesDialog);
        }

        /// <summary>
        /// Routes base-class property changes: thumb drags move the image and grids, thumb release
        /// applies the resize to the map, and outline size changes copy the outline points.
        /// </summary>
        private void LayoutMapControlViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new outline also makes the view read MapHeight again.
            if(e.PropertyName == OutlinePointsProperty)
            {
                // Update Map Size
                OnPropertyChanged(MapHeightProperty);
            }

            // Dragging the top-left thumb moves the control's corner, so image and grids are
            // shifted the opposite way; e.g. a drag offset of (20, 10) sets the origin to (-20,
            // -10).
            if(e.PropertyName == ThumbTopLeftProperty)
            {
                ImageOriginX = ThumbTopLeftDragOffset.X * -1;
                ImageOriginY = ThumbTopLeftDragOffset.Y * -1;

                var margin = new Thickness(ThumbTopLeftDragOffset.X * -1, ThumbTopLeftDragOffset.Y * -1, 0, 0);
                MarginGridLines = margin;
                MarginGridTicks = margin;
            }

            if(e.PropertyName == ThumbTopRightProperty)
            {
                // ImageOriginX is set by Control (ActualWidth)
                // when you reduce the size, the image origin x is extended below 0, so width of grid gets bigger
                // therefore we need to simulate here several things
                ImageOriginY = ThumbTopRightDragOffset.Y * -1;
                // Only the vertical offset is applied here; the horizontal margin stays at half a
                // thumb size.
                var margin = new Thickness(HalfThumbSize, ThumbTopRightDragOffset.Y * -1, 0, 0);
                MarginGridLines = margin;
                MarginGridTicks = margin;
            }

            // Mirror of the top-right case: only the horizontal offset follows the drag, and the
            // vertical margin stays at half a thumb size.
            if(e.PropertyName == ThumbBotLeftProperty)
            {
                ImageOriginX = ThumbBotLeftDragOffset.X * -1;
                var margin = new Thickness(ThumbBotLeftDragOffset.X * -1, HalfThumbSize, 0, 0);
                MarginGridLines = margin;
                MarginGridTicks = margin;
            }

            // Runs once the thumb is released; while a drag is in progress, or before a map
            // control exists, nothing is resized.
            if(e.PropertyName == ThumbIsNotMovingProperty)
            {
                if(GisMapControl == null || !ThumbIsNotMoving)
                    return;
                // The pixel offsets gathered during the drag are converted with the old MapWidth
                // and MapHeight, so this must happen before those are replaced by the outline size
                // below.
                var offsetX = GisMapControl.PixelDistanceToMapDistanceX(MapWidth, XMinOffset);
                var offsetY = GisMapControl.PixelDistanceToMapDistanceY(MapHeight, YMinOffset);
                var offsetXPlus = GisMapControl.PixelDistanceToMapDistanceX(MapWidth, XMaxOffset);
                var offsetYPlus = GisMapControl.PixelDistanceToMapDistanceY(MapHeight, YMaxOffset);

                // The bitmap, the map and the control all take the new outline size.
                ImageWidth = OutlineWidth;
                ImageHeight = OutlineHeight;
                MapWidth = OutlineWidth;
                MapHeight = OutlineHeight;

                // The scale is saved before Map.Size changes and restored afterwards, so a resize
                // changes how much area is shown rather than the zoom.
                var currentScale = GisMapControl.CurrentScale;

                // update images size here
                GisMapControl.Map.Size = new System.Drawing.Size((int)OutlineWidth, (int)OutlineHeight);

                // The drag offsets move the matching edges of the extents. The top edge's offset
                // goes to yMax and the bottom edge's to yMin because screen Y runs downward while
                // map Y runs upward; e.g. a 0.5-unit offsetX moves xMin by 0.5 and leaves xMax
                // alone if offsetXPlus is 0.
                if(offsetX != 0 || offsetY != 0 || offsetXPlus != 0 || offsetYPlus != 0)
                {
                    // Changes are made on a clone, which is then assigned back as a whole.
                    var extentsClone = GisMapControl.Extents.Clone();
                    extentsClone.SetBounds(extentsClone.xMin + offsetX, extentsClone.yMin + offsetYPlus, extentsClone.zMin,
                        extentsClone.xMax + offsetXPlus, extentsClone.yMax + offsetY, extentsClone.zMax);
                    GisMapControl.Extents = extentsClone;
                }

                GisMapControl.CurrentScale = currentScale;
                // A full render with recalculated extents at the restored scale, followed by an
                // update of layout visuals and, if shown, the grid.
                RenderMap();

                ReCalculateVisuals(LayoutViewModel.Scale);

                if(GridIsVisible)
                {
                    UpdateGrid();
                }

                // Margins, image origin and drag offsets go back to their rest values so the next
                // drag starts from zero.
                MarginGridLines = ResetMargin();
                MarginGridTicks = ResetMargin();

                ImageOriginX = 0d;
                ImageOriginY = 0d;

                XMinOffset = 0d;
                YMinOffset = 0d;
                XMaxOffset = 0d;
                YMaxOffset = 0d;
            }


            if(OutlinePoints != null)
            {
                // When the outline size changes, its points are copied into a new collection, so
                // the binding sees a new instance. The negative Location is used as origin, so the
                // outline is drawn relative to the control.
                if(e.PropertyName == OutlineHeightProperty || e.PropertyName == OutlineWidthProperty)
                {
                    var points = new ObservableCollection<Point>();

                    foreach(Point o in OutlinePoints)
                    {
                        points.Add(new Point(o.X, o.Y));
                    }

                    MapOutlinePoints = points;
                    MapOutlineOriginX = -Location.X;
                    MapOutlineOriginY = -Location.Y;
                }
            }
        }

        private Thickness ResetMargin()
        {
            // Insets left and top by half a thumb, leaving room for the thumbs at the corner.
            return new Thickness(HalfThumbSize, HalfThumbSize, 0, 0);
        }

        void MapToolsContainer_ExtentChanged(object sender, EventArgs e)
        {
            // The container's scale is truncated to an int before it reaches the MapScale setter.
            MapScale = (int)LayoutViewModel.MapToolsContainer.MapScale;
        }
        private void LayoutViewModel_ZoomChanged(object sender, EventArgs e)
        {
            // Each layout zoom change renders again, so the oversize factor follows the new zoom.
            RenderMap();
        }
        #endregion

        #region Methods - MapManager


        

        public void SetControl(LayoutMapControl layoutMapControl)
        {
            // Must be called before the zoom or pan tool methods, MousePointToMap,
            // MouseDistanceToMapDistance or CalculateNewExtents, since all of them use this
            // control without a null check.
            _layoutMapControl = layoutMapControl;
        }

        public void MapZoomInTool()
        {
            _layoutMapControl.MapZoomInTool();
        }

        public void MapZoomOutTool()
        {
            _layoutMapControl.MapZoomOutTool();
        }
        public void MapPanTool()
        {
            _layoutMapControl.MapPanTool();
        }
        #endregion

        #region Methods - MapBuildHelper

        internal void SetGisMap(WpfMapControl mapControl)
        {
            // Unlike SetMap, this applies no pending size and does not hook the AfterLayers event.
            GisMapControl = mapControl;
            InitMaps();
        }

        internal void SetMap(WpfMapControl mapControl)
        {
            GisMapControl = mapControl;

            InitMaps();

            // The size from the constructor is pushed into the control and the map properties, and
            // the base Initialize runs with it, once only.
            if(_sizeChange.HasValue)
            {
                GisMapControl.Map.Size = new System.Drawing.Size((int)(_sizeChange.Value.Width), (int)(_sizeChange.Value.Height));
                MapWidth = _sizeChange.Value.Width;
                MapHeight = _sizeChange.Value.Height;
                OnPropertyChanged(MapWidthProperty);
                OnPropertyChanged(MapHeightProperty);
                Initialize(_sizeChange.Value.Width, _sizeChange.Value.Height);
                _sizeChange = null;
            }

            // The grid is redrawn each time the map has drawn its layers.
            GisMapControl.Map.AfterLayers += Map_AfterLayers;
        }

        private void Map_AfterLayers(object sender, AxMapWinGIS._DMapEvents_AfterLayersEvent e)
        {
            if(GridIsVisible)
            {
                UpdateGrid();
            }
        }

        internal void InitMaps()
        {
            // Does nothing until a map control has been attached.
            if(GisMapControl == null)
                return;

            SyncGisMap();
        }

        #region Methods - MyMethods

        /// <summary>
        /// Returns early, leaving MapControlCanStart as it was, when either the control's extents
        /// or the map size has zero width or height.
        /// </summary>
        internal void SyncGisMap(bool onlyExtent = false, int? layoutMapScale = null)
        {
            if(GisMapControl.Extents.Width == 0 || GisMapControl.Extents.Height == 0)
            {
                return;
            }

            if(MapWidth == 0 || MapHeight == 0)
            {
                return;
            }


            var gisCenter = GisMapControl.Extents.Center;
            // Takes the stored extents, or the control's if none are stored yet, as a copy and
            // re-centers them on the control's center.
            var ext = (_extents ?? GisMapControl.Extents).Clone();
            ext.CenterAt(new NetTopologySuite.Geometries.Point(gisCenter.x, gisCenter.y));
            Kernel32.LogThreadInfo($"SyncGisMap() ext: {ext.ToDebugString()} Width: {ext.Width}, Height: {ext.Height}");
            
            // The render runs on a background task, so MapControlCanStart and
            // MapControlInitialized below are raised before the render has finished.
            new Task(() =>
            {
                _extents = ext;
                RenderMap();
            }).Start();

            MapControlCanStart = true;
            MapControlInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies drawn graphics from another map control into this one. Point, polyline and
        /// polygon layers are copied as deep shapefile clones together with their drawing options.
        /// Each label gets a new category in the target, named by its index and filled from the
        /// source category, and keeps its text and position; e.g. with 2 categories already in the
        /// target, the first copied label's category is named "2". Nothing happens if the source
        /// has no draw layers.
        /// </summary>
        private void CopyDrawGraphics(WpfMapControl gisMapControl)
        {
            var fromDrawLayers = gisMapControl.GetDrawLayers(false);

            if(fromDrawLayers.Count == 0) return;

            GisMapControl.SetupDrawLayers();
            var toDrawLayers = GisMapControl.GetDrawLayers(true);

            foreach (var type in fromDrawLayers.Keys)
            {
                switch (type)
                {
                    case DrawLayerType.Point:
                    case DrawLayerType.Polyline:
                    case DrawLayerType.Polygon:
                    {
                        var fromLayer = fromDrawLayers[type];
                        var toLayer = toDrawLayers[type];

                        var fromShapefileClone = fromLayer.Shapefile.DeepClone(false);

                        toLayer.UpdateShapefile(fromShapefileClone);

                        // optional in case of unique values:
                        toLayer.Shapefile.CloneDrawingOptions(fromLayer.Shapefile);
                        break;
                    }

                    case DrawLayerType.Label:
                    {
                        var gisTextDrawingLayer = gisMapControl.GetTextDrawingLayerHandle();
                        var fromLabels = gisMapControl.Map.get_DrawingLabels(gisTextDrawingLayer);
                        gisTextDrawingLayer = GisMapControl.GetTextDrawingLayerHandle();
                        var toLabels = GisMapControl.Map.get_DrawingLabels(gisTextDrawingLayer);

                        // copy all labels
                        for (var i = 0; i < fromLabels.Count; i++)
                        {
                            var label = fromLabels.get_Label(i, 0);
                            var fromCategory = fromLabels.get_Category(label.Category);
                            var newCatIndex = toLabels.NumCategories;
                            var newCategory =  toLabels.AddCategory(newCatIndex.ToString());
                            fromCategory.CopyTo(newCategory);

                            toLabels.AddLabel(label.Text, label.x, label.y, 0, newCatIndex, 0, 0);
                        }

                        break;
                    }
                }
            }
        }
        internal void RenderMap(bool calculateExtents = true, int? mapScale = null)
        {
            // Set first so MapScale assignments during this render, mainly from CalculateExtents,
            // do not start another render.
            _fromRenderMap = true;

            var sw = Stopwatch.StartNew();
            // Extents are built again when none are stored or when the caller asks; with false the
            // stored extents are drawn as they are.
            if(_extents == null || calculateExtents)
                _extents = CalculateExtents(mapScale);

            DateTime now = DateTime.Now;
            var mess = $"RenderMap({calculateExtents}) Extents: {_extents.ToText(true)} MapSize: {MapWidth} x {MapHeight}";
            Kernel32.LogThreadInfo("RenderMap()");
            _lastMessage = mess;
            _lastMessageTime = now;

            // With a zero map size there is nothing to render, so the method stops after extent
            // calculation and logging.
            if(MapWidth == 0 || MapHeight == 0)
            {
                return;
            }

            

            // Oversize rendering in case of zooming the map
            double oversize = 1;
            var zoom = LayoutViewModel.Zoom; // double
            // The bitmap is rendered larger when the layout is zoomed in so it stays sharp; e.g.
            // zoom 2 renders 2× the pixels, zoom 1 or less renders 1×, and zoom 5 is capped at 3×
            // and skipped if the previous render was already 3×.
            if(zoom > 1d)
                oversize = zoom;
            if(oversize > MaxZoom)
            {
                if(_maxSizeRendered) return; //  Already rendered in maximum size

                oversize = MaxZoom;
            }
            // normal
            BitmapImage bitmapImage;
            // With a GIS view model present, the image is rendered for the stored extents at the
            // given pixel size; otherwise the control renders its own current view at the
            // requested width.
            if (LayoutViewModel.GisViewViewModel.GISViewMapViewModel != null)
            {
                bitmapImage = RenderToLayout((int)(MapWidth * oversize), (int)(MapHeight * oversize));
            }
            else
            {
                bitmapImage = GisMapControl.Map.GetBitmapImage((int)(MapWidth * oversize));
            }

            // A failed render keeps the previous image and skips the flag resets and events below.
            if(bitmapImage == null) return;

            MapImage = bitmapImage;
            UseImage = MapImage != null;

            // Remembers whether this render used the cap, for the skip check above.
            _maxSizeRendered = Math.Abs(oversize - MaxZoom) < MouseSelectionTolerance;


            LayoutViewModel.Initialized = true;

            sw.Stop();
            var t = sw.ElapsedMilliseconds / 1000.0;
            Kernel32.DebugLog($"RenderMap({calculateExtents}) Extents: {_extents.ToText(true)} MapSize: {MapWidth} x {MapHeight}) took: {t} seconds");

            NeedMapRedraw = false;

            _fromRenderMap = false;

            // The first successful render marks the control as ready, if SyncGisMap has not done
            // so already.
            if (!MapControlCanStart)
            {
                MapControlCanStart = true;
                MapControlInitialized?.Invoke(this, EventArgs.Empty);
            }

            MapRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Renders the stored or lazily calculated extents at the given pixel width; any exception
        /// is logged and turned into null, which RenderMap treats as nothing to show.
        /// </summary>
        public BitmapImage RenderToLayout(int mapWidth, int mapHeight)
        {
            try
            {
                var sw = Stopwatch.StartNew();

                var ext = GetExtents();
                var image = GisMapControl.Map.GetBitmapImage(ext, mapWidth);

                sw.Stop();
                var timeSpan = sw.ElapsedMilliseconds / 1000.0;

                Kernel32.DebugLog($"RenderToLayout() Rendered BitmapImage in {timeSpan:0.00} sec. Size: {image.PixelWidth} x {image.PixelHeight}");

                return image;
            }
            catch(Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Is called from Behaviors/ResizeThumbnailsBehavior
        /// </summary>
        public void OnSizeChanged(Size eNewSize)
        {
            // The new size argument is not used: the stored extents are drawn again at the current
            // MapWidth and MapHeight.
            RenderMap(false);
        }


        public void UpdateGrid()
        {
            // Each grid type builds a new coordinate grid command for the layout and updates that
            // kind of grid; any other type leaves the grid unchanged.
            switch(GridType)
            {
                case GridType.GridLines:
                    var commandLines = new AddCoordinateGridCommand(this.LayoutViewModel);
                    commandLines.UpdateGrid(GridType.GridLines);
                    break;
                case GridType.GridTicks:
                    var commandTicks = new AddCoordinateGridCommand(this.LayoutViewModel);
                    commandTicks.UpdateGrid(GridType.GridTicks);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Also refreshes _extents through GetExtents; e.g. MapWidth 800 over an extent 400 units
        /// wide gives 2 pixels per unit.
        /// </summary>
        public double GetPixelPerProjectionX(double? mapWidth = null)
        {
            _extents = GetExtents();
            return (mapWidth ?? MapWidth) / _extents.Width;
        }

        public double GetPixelPerProjectionY(double? mapHeight = null)
        {
            // Reads _extents directly without GetExtents, so it relies on the extents already
            // being set, e.g. by an earlier call to the X variant.
            return (mapHeight ?? MapHeight) / _extents.Height;
        }

        #endregion
        #endregion

        #region Commands

        public void OpenPropertiesDialog(object param)
        {
        }
        #endregion


        #region Methods - Utils

        /// <summary>
        /// Current map extents shared by rendering, coordinate conversion and the zoom tools;
        /// GetExtents fills it lazily.
        /// </summary>
        private Extents _extents;

        /// <summary>
        /// True while a render or explicit zoom is running; the MapScale setter checks it to avoid
        /// starting a render of its own.
        /// </summary>
        private bool _fromRenderMap;


        /// <summary>
        /// Calculate Extents from project coordinates
        /// </summary>
        public Extents CalculateExtents(int? mapScale = null)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                // The control's center is kept; the scale comes from the argument or, if none is
                // given, from the control's CurrentScale truncated to int, and is assigned to
                // MapScale.
                var gisCenter = GisMapControl.Extents.Center;
                MapScale = mapScale ?? (int)GisMapControl.CurrentScale;

                // Builds extents of MapWidth by MapHeight pixels at 96 DPI around that center for
                // that scale.
                var ext = MapUtils.CreateExtentsFromCenterScaleAndPixels(gisCenter, MapScale, (int)MapWidth, (int)MapHeight, 96d);
                Kernel32.DebugLog($"CalculateExtents(): CurrentScale: {MapScale} {ext.ToShape().ExportToWKT()}");
                Kernel32.DebugLog("CalculateExtents() Center: " + (ext.Center.ToNtsPoint()).ToText());

                return ext;
            }
            finally
            {
                sw.Stop();
                var t = sw.ElapsedMilliseconds / 1000.0;
                Kernel32.DebugLog($"CalculateExtents() took: {t} seconds");
            }
        }
        /// <summary>
        /// Calculate extents from current stored in _extents
        /// </summary>
        public Extents GetExtents()
        {
            // Calculates extents on first use; an extent with zero width and height is only logged
            // and still returned.
            if( _extents == null )
            {
                _extents = CalculateExtents();
            }

            if( _extents.Width == 0 && _extents.Height == 0 )
            {
                Kernel32.DebugLog("_extents has empty Size!");
            }

            return _extents;
        }

        /// <summary>
        /// Calculate pixel pos from project coordinates
        /// </summary>
        public void ProjToPixel(double projX, double projY, out double pixelX, out double pixelY)
        {
            Extents extent = GetExtents();

            // Linear map from extents to pixels with Y flipped; e.g. xMin 1000, width 500,
            // MapWidth 250: projX 1250 gives 125; yMin 2000, height 400, MapHeight 200: projY 2300
            // gives (1 - 0.75) * 200 = 50.
            double xPercent = (projX - extent.xMin) / extent.Width;
            double yPercent = (projY - extent.yMin) / extent.Height;
            pixelX = xPercent * MapWidth;
            pixelY = (1.0 - yPercent) * MapHeight;
        }
      

        private CoordinateZM MousePointToMap(Point pt)
        {
            
            var ext = GetExtents();

            // Uses the control's actual rendered size rather than MapWidth and MapHeight; e.g.
            // pt.X 100 on a 400-wide control is 25% of the extent width from xMin, and Y is
            // measured from the bottom.
            var xPercent = pt.X / _layoutMapControl.ActualWidth;
            var yPercent = (_layoutMapControl.ActualHeight - pt.Y) / _layoutMapControl.ActualHeight;

            var x = ext.xMin + (ext.Width * xPercent);
            var y = ext.yMin + (ext.Height * yPercent);

            return new CoordinateZM(x, y);
        }


        private static double PointDistance(Point p1, Point pt2)
        {
            // Plain Euclidean distance in screen pixels, used to tell a click from a dragged
            // rectangle.
            double deltaX = p1.X - pt2.X;
            double deltaY = p1.Y - pt2.Y;
            return Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
        }

        public double MouseDistanceToMapDistance(double pixels)
        {
            Extents ext = GetExtents();
            // Scales by height only, so both axes are treated alike; e.g. 60 pixels on a 600-high
            // control over an extent 300 units high gives 30 units.
            var percentY = pixels / _layoutMapControl.ActualHeight;
            return ext.Height * percentY;
        }

        public Extents CalculatePanExtents()
        {
            // The pan offsets are pixel values set while dragging, turned into map distances here.
            var deltaX = MouseDistanceToMapDistance(MapPosXCurrent);
            var deltaY = MouseDistanceToMapDistance(MapPosYCurrent);
            
            // GetExtents returns the stored _extents object itself, not a copy.
            Extents extents = GetExtents();
            // X is negated and Y is not, since screen Y grows downward while map Y grows upward.
            extents.Pan(-deltaX, deltaY);

            return extents;
        }

        /// <summary>
        /// Returns the extents for a finished zoom gesture. Pan, and any tool not listed, returns
        /// null. The click branches read _extents directly, so extents must already be stored.
        /// </summary>
        public Extents CalculateNewExtents(MapTool mapTool)
        {
            Extents extents = null;

            var distance = PointDistance(_mouseSelectionOrigin, this.MouseSelectionCurrent);

            switch (mapTool)
            {
                case MapTool.ZoomIn:
                    // Movement under 2.5 pixels counts as a click: the extent shrinks to 0.85 of
                    // its size and shifts toward the cursor. E.g. width 1000 becomes 850, and a
                    // cursor at 75% of the width pans by 150 * 0.25 = 37.5.
                    if(distance < 2.5)
                    {
                        // simulate 10% zoomIn
                        extents = _extents.Clone();
                        var oldWidth = extents.Width;
                        var oldHeight = extents.Height;
                        extents.Expand(0.85, 0.85, true);
                        var newWidth = extents.Width;
                        var newHeight = extents.Height;
                        var xPercent = this.MouseSelectionCurrent.X / _layoutMapControl.ActualWidth;
                        var yPercent = (_layoutMapControl.ActualHeight - this.MouseSelectionCurrent.Y) / _layoutMapControl.ActualHeight;

                        var diffX = (oldWidth - newWidth) * (xPercent - 0.5);
                        var diffY = (oldHeight - newHeight) * (yPercent - 0.5);
                        extents.Pan(diffX, diffY);



                        break;
                    }

                    // Dragged rectangle: the box's map center becomes the new center, and the
                    // scale is the current one times the larger of the box-to-map ratios; e.g.
                    // MapScale 10000 with a 200×100 box on an 800×400 map gives 0.25 and 0.25, so
                    // 2500.
                    var width = Math.Abs(_mouseSelectionOrigin.X - this.MouseSelectionCurrent.X);
                    var height = Math.Abs(_mouseSelectionOrigin.Y - this.MouseSelectionCurrent.Y);

                    extents = BuildExtentsFromScreenPoints(_mouseSelectionOrigin, MouseSelectionCurrent);

                    var widthRatio = width / MapWidth;
                    var heightRatio = height / MapHeight;
                    double scale;
                    if (widthRatio > heightRatio)
                    {
                        scale = MapScale * widthRatio;
                    }
                    else
                    {
                        scale = MapScale * heightRatio;
                    }
                    // Extents are built again from center and scale at 96 DPI, so the result keeps
                    // the map's aspect ratio whatever the box shape.
                    extents = MapUtils.CreateExtentsFromCenterScaleAndPixels(extents.Center, scale, (int)MapWidth, (int)MapHeight, 96d) as ExtentsClass;
                    break;
                case MapTool.ZoomOut:
                    // A click zooms out by enlarging the extents to 1.15 times their size, with
                    // the same shift toward the cursor as zoom-in.
                    if(distance < 2.5)
                    {
                        // simulate 15% zoomOut
                        extents = _extents.Clone();
                        var oldWidth = extents.Width;
                        var oldHeight = extents.Height;
                        extents.Expand(1.15, 1.15, true);
                        var newWidth = extents.Width;
                        var newHeight = extents.Height;
                        var xPercent = this.MouseSelectionCurrent.X / _layoutMapControl.ActualWidth;
                        var yPercent = (_layoutMapControl.ActualHeight - this.MouseSelectionCurrent.Y) / _layoutMapControl.ActualHeight;

                        var diffX = (oldWidth - newWidth) * (xPercent - 0.5);
                        var diffY = (oldHeight - newHeight) * (yPercent - 0.5);
                        extents.Pan(diffX, diffY);
                        break;
                    }

                    var rect = BuildExtentsFromScreenPoints(_mouseSelectionOrigin, MouseSelectionCurrent);

                    extents = _extents.Clone();

                    // Dragged rectangle: the extents grow by how many times the box fits into them
                    // along the tighter axis, e.g. a box a quarter as wide grows them 4×, and are
                    // then moved by the offset between their center and the box's center.
                    var ratioX = _extents.Width / rect.Width;
                    var ratioY = _extents.Height / rect.Height;

                    var ratioMax = Math.Max(ratioX, ratioY);
                    extents.Expand(ratioMax, ratioMax, true);

                    var diffXy = extents.CenterDifference(rect);

                    extents.Pan(diffXy[0], diffXy[1]);

                    break;
                case MapTool.Pan:
                    // done by extent property

                    break;
            }
            return extents;
        }

        /// <summary>
        /// Create extents from two points
        /// take care of PosX/PosY inversation, follow with MousePointToMap()
        /// </summary>
        private ExtentsClass BuildExtentsFromScreenPoints(Point originPoint, Point endPoint)
        {
            // Both corners go through MousePointToMap, which flips Y, and are then sorted so min
            // is below max whatever the drag direction; Z bounds are set to 0.
            var originMap = MousePointToMap(originPoint);
            var endMap = MousePointToMap(endPoint);

            var ext = new ExtentsClass();

            double x1;
            double x2;
            double y1;
            double y2;

            if(originMap.X < endMap.X)
            {
                x1 = originMap.X;
                x2 = endMap.X;
            }
            else
            {
                x1 = endMap.X;
                x2 = originMap.X;
            }

            if(originMap.Y < endMap.Y)
            {
                y1 = originMap.Y;
                y2 = endMap.Y;
            }
            else
            {
                y1 = endMap.Y;
                y2 = originMap.Y;
            }

            ext.SetBounds(x1, y1, zMin: 0.0, x2, y2, zMax: 0.0);
            
            return ext;
        }


        public void ZoomToExtents(Extents extents)
        {
             // _fromRenderMap is set before MapScale is assigned, so the setter does not render
             // with recalculated extents; RenderMap(false) then draws exactly the given extents.
             _extents = extents;
            _fromRenderMap = true;
            MapScale = (int)MapUtils.CalculateScale(extents, (int)MapWidth, (int)MapHeight, 96d);

            RenderMap(false);
            _fromRenderMap = false;
        }

        public void ZoomFullMapExtent()
        {
            // Runs on a background task: it gets the full map extent, fits it to the layout's
            // aspect with FillHeight, pads it by 5%, stores it, derives MapScale from it and
            // renders without recalculating.
            new Task(() =>
            {
                Extents mapFullExtent = MapUtils.GetFullExtent(GisMapControl);

                Kernel32.DebugLog("FullExtent: " + MapWinGIS.MapWinGISExtensions.ToWkt(mapFullExtent));
                var layoutExt = ToLayoutFullExtent(mapFullExtent, (int)MapWidth, (int)MapHeight, ExtentType.FillHeight);
                Kernel32.DebugLog("layoutExt: " + MapWinGIS.MapWinGISExtensions.ToWkt(layoutExt));

                layoutExt.Expand(1.05, 1.05, true);

                _extents = layoutExt;
                Kernel32.DebugLog($"ZoomFullMapExtent(): {_extents.ToDebugString()} Width: {_extents.Width}, Height: {_extents.Height}");


                _fromRenderMap = true;
                MapScale = (int)MapUtils.CalculateScale(_extents, (int)MapWidth, (int)MapHeight, 96d);
                RenderMap(false);
                _fromRenderMap = false;

            }).Start();
        }

        /// <summary>
        /// Widens or narrows the extent to the layout's aspect ratio around its center; a null
        /// extent or a non-positive size returns the input itself, and an equal ratio returns a
        /// clone.
        /// </summary>
        public static Extents ToLayoutFullExtent(Extents ext, int mapWidth, int mapHeight, ExtentType extentType = ExtentType.FillWithAndHeight)
        {
            if(ext == null || mapWidth <= 0 || mapHeight <= 0)
                return ext;

            var ratioLayout = (double)mapWidth / mapHeight;
            var ratioProj = ext.Width / ext.Height;

            var ret = ext.Clone();
            var center = ret.Center;

            if(Math.Abs(ratioProj - ratioLayout) < 1e-12)
            {
                return ret;
            }

            // If the extent is wider than the layout, or FillHeight is asked for, the height is
            // kept and the width is set from it; e.g. 1000×500 on a 400×400 layout gives
            // half-width 500 * 1 / 2 = 250, so the new width is 500.
            if(ratioProj > ratioLayout || extentType == ExtentType.FillHeight)
            {
                var newHalfWidth = ret.Height * ratioLayout / 2.0;

                ret.SetBounds(center.x - newHalfWidth, ret.yMin, ret.zMin,
                    center.x + newHalfWidth, ret.yMax, ret.zMax);

                return ret;
            }

            // Otherwise the width is kept and the height is set from it; e.g. 500×1000 on a square
            // layout with the default type gives half-height 250, so the new height is 500.
            var newHalfHeight = ret.Width / ratioLayout / 2.0;


            ret.SetBounds(ret.xMin, center.y - newHalfHeight, ret.zMin,
                ret.xMax, center.y + newHalfHeight, ret.zMax);

            return ret;
        }

        public double GetMeterPerPixelFactor()
        {
            // Returns 0 until extents are stored.
            if (_extents == null)
            {
                return 0;
            }

            // Map units across the width per map pixel; e.g. an extent 500 units wide on a
            // 250-pixel map gives 2.
            return _extents.Width / MapWidth;
        }

        #endregion
    }
}
