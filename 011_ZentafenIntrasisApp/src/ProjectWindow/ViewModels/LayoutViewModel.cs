/*
 * View model behind a page layout: it holds the paper size, the canvas zoom and pan, and an
 * observable list of layout elements whose every change is written back to the layout content
 * through SetLayoutDirty. InitializeContent, or a direct call to LoadAllControls, turns the stored
 * elements into view models. When the layout is new, it first makes a default map frame. The map
 * frame is not kept in a field; it is found on each access as the first LayoutMapControlViewModel
 * in the list. Map tools, scale and rendering calls go to that frame, and layer and selection
 * queries go to the GIS view's map view model. Insert commands from the context menu place new
 * elements at ContextMenuPosition and go through the same collection, so they are stored at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Project;
using Zentafen.Project.Layout;
using Zentafen.UIBase.Commands;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// The print composer of one GIS view: the paper, its zoom and pan on the canvas, and the
    /// layout elements (map frame, legend, scalebar, north arrow, text, drawings) placed on it.
    /// The elements are kept in the layout content of the project.
    /// </summary>
    public class LayoutViewModel : DocumentViewModel, IMapViewModel, Zentafen.Map.IPage
    {
        /// <summary>Pixels per millimetre of paper at 96 dpi.</summary>
        private const double DefaultPaperPixelFactor = 96 / 25.4;

        /// <summary>
        /// Scale of the page on the canvas. Together with CanvasPosXCurrent and CanvasPosYCurrent
        /// it turns canvas mouse positions into page pixels.
        /// </summary>
        private double _scale = 1;
        private double _zoom = 1;
        private double _canvasPosXCurrent;
        private double _canvasPosYCurrent;
        private double _zoomWidth;
        private double _zoomHeight;
        private double _mouseSelectionPosX;
        private double _mouseSelectionPosY;
        private double _mouseSelectionWidth;
        private double _mouseSelectionHeight;
        /// <summary>
        /// The paper defaults to 297 by 210 mm, and Orientation defaults to 0, which is landscape.
        /// </summary>
        private double _paperWidth = 297;
        private double _paperHeight = 210;
        /// <summary>
        /// Used as the map scale only while the page has no map frame.
        /// </summary>
        private double _mapScale = 1;

        /// <summary>
        /// Raised on every set of Zoom, even when the value does not change.
        /// </summary>
        public event EventHandler ZoomChanged;
        public event EventHandler CanvasPosYCurrentChanged;

        /// <summary>
        /// Order matters here: DrawShapeViewModel and LayoutToolbarViewModel must exist before the
        /// MapToolChanged handler can run. LayoutElements must be created before its
        /// CollectionChanged handler is attached.
        /// </summary>
        public LayoutViewModel(IDbSession dbSession, LayoutContent layoutContent, GisViewContent gisViewContent,
            GISViewViewModel gisViewViewModel, ICommand closeCommand, ICommand browseObjectCommand, ICommand printCommand)
            : base(layoutContent.Name, closeCommand, ImageCacheMgr.GetImage("Layout"))
        {
            DbSession = dbSession;
            LayoutContent = layoutContent;
            GISViewContent = gisViewContent;
            GisViewViewModel = gisViewViewModel;
            PrintActionCommand = printCommand;
            PaperPixelFactor = DefaultPaperPixelFactor;

            MapToolsContainer = new MapToolsContainer(browseObjectCommand, this);
            LayoutToolbarViewModel = new LayoutToolbarViewModel(this);
            DrawShapeViewModel = new DrawShapeViewModel(this);
            // The drawing and rotate tools only record themselves for a layout: the page shows its
            // drawing surface while a drawing tool is chosen, and turns its elements by its own tool.
            MapToolsContainer.MapToolChanged += (_, tool) =>
            {
                // Any tool whose enum value lies between NewMarker and NewText, both included,
                // shows the drawing surface, so this depends on the order of the MapTool members.
                DrawShapeViewModel.DrawShapeIsVisible = tool is >= Zentafen.Map.Commands.MapTool.NewMarker and <= Zentafen.Map.Commands.MapTool.NewText;
                if (tool == Zentafen.Map.Commands.MapTool.RotateElement)
                {
                    // Only the rotate tool is copied to the toolbar. Other tools leave the
                    // toolbar's current tool as it is.
                    LayoutToolbarViewModel.CurrentMapTool = tool;
                }
            };
            RotateElementTool = new RotateElementTool(this);
            LayoutElements = new ObservableCollection<BaseLayoutElementModel>();
            // Every add, remove or clear rebuilds the stored layout content and marks it changed,
            // so each single change to the page is saved without a further call.
            LayoutElements.CollectionChanged += (_, _) => SetLayoutDirty();

            ZoomToWholePageCommand = new RelayCommand(_ => new LayoutZoomCommand(this).ZoomToWholePage());
            MouseMoveCommand = new RelayCommand(p =>
            {
                if (p is MouseEventArgs e && e.Source is IInputElement source)
                {
                    var position = e.GetPosition(source);
                    // Example: a position of (150, 80) with canvas offsets 50 and 20 and Scale 2
                    // gives (50, 30) in page pixels.
                    MousePosition = new Point((position.X - CanvasPosXCurrent) / Scale, (position.Y - CanvasPosYCurrent) / Scale);
                }
            });

            // The page's context menu inserts its elements where it was opened; the scale bar and
            // the scale text follow the map frame's scale.
            InsertLegendCommand = new RelayCommand(_ =>
            {
                var legend = new LayoutLegendViewModel(this, LayoutToolbarViewModel);
                // The legend is filled before Insert adds it, so the store that the add triggers
                // already holds its layers.
                legend.LoadAllLayers();
                Insert(legend);
            });
            InsertNorthArrowCommand = new RelayCommand(_ =>
            {
                var northArrow = new NorthArrowViewModel(this, LayoutToolbarViewModel);
                Insert(northArrow, northArrow.OutlineWidth, northArrow.OutlineHeight);
            });
            InsertScaleBarCommand = new RelayCommand(_ =>
            {
                var scalebar = new ScalebarViewModel(this, LayoutToolbarViewModel);
                // Drawing once with width 0 gives the bar its image size before it is placed. With
                // no segment distance set, the bar fits itself to 90 percent of a 100 pixel width.
                // At map scale 1000 that is about 0.265 m per pixel, so each of 4 segments is 5 m,
                // about 19 pixels wide.
                scalebar.RefreshScaleBar(0, 0);
                Insert(scalebar, scalebar.ImageWidth, scalebar.ImageHeight);
            }, _ => LayoutMapControlViewModel != null);
            InsertScaleTextCommand = new RelayCommand(_ =>
            {
                var scale = new LayoutScaleViewModel(this, LayoutToolbarViewModel);
                scale.SetScale();
                Insert(scale);
            }, _ => LayoutMapControlViewModel != null);
            // Text goes through the drawing tool's AddText, not through Insert.
            InsertTextElementCommand = new RelayCommand(_ => DrawShapeViewModel.AddText(ContextMenuPosition));
        }

        #region Content
        public IDbSession DbSession { get; }
        public LayoutContent LayoutContent { get; }
        public GisViewContent GISViewContent { get; }
        public string Name => LayoutContent.Name;
        public GISViewViewModel GisViewViewModel { get; }
        public LayoutToolbarViewModel LayoutToolbarViewModel { get; }
        public MapToolsContainer MapToolsContainer { get; }
        /// <summary>
        /// A layout has no 3D scene, so there are no scene tools.
        /// </summary>
        public Zentafen.IntrasisApp.Engine3D.SceneToolsContainer SceneToolsContainer => null;
        public DrawShapeViewModel DrawShapeViewModel { get; }
        public RotateElementTool RotateElementTool { get; }
        public ObservableCollection<BaseLayoutElementModel> LayoutElements { get; }

        /// <summary>The elements read from the project or from a template, turned into view models by LoadAllControls.</summary>
        public LayoutElements ImportedLayoutElements { get; set; }

        /// <summary>
        /// Found by scanning the elements on each access; null when the page has no map frame.
        /// </summary>
        public LayoutMapControlViewModel LayoutMapControlViewModel => LayoutElements.OfType<LayoutMapControlViewModel>().FirstOrDefault();

        public bool Initialized { get; set; }
        public ICommand ZoomToWholePageCommand { get; }
        public ICommand MouseMoveCommand { get; }
        public ICommand PrintActionCommand { get; }
        public PrintTicket CurrentPrintTicket { get; set; }
        public NetTopologySuite.Geometries.Envelope PrintableBounds { get; set; }
        public Point ContextMenuPosition { get; set; }
        public ICommand InsertLegendCommand { get; }
        public ICommand InsertNorthArrowCommand { get; }
        public ICommand InsertScaleBarCommand { get; }
        public ICommand InsertScaleTextCommand { get; }
        public ICommand InsertTextElementCommand { get; }
        public bool ContextMenuWasOpen { get; set; }
        public bool MouseRightButtonIsDown { get; set; }
        public Point MousePosition { get; private set; }
        #endregion

        #region Paper
        /// <summary>1 is portrait, 0 landscape.</summary>
        public short Orientation { get; set; }

        /// <summary>Paper width in millimetres.</summary>
        public double PaperWidth
        {
            get => _paperWidth;
            // PaperPixelWidth is derived, so bindings to it are told to re-read as well.
            set { _paperWidth = value; OnPropertyChanged(nameof(PaperWidth)); OnPropertyChanged(nameof(PaperPixelWidth)); }
        }

        /// <summary>Paper height in millimetres.</summary>
        public double PaperHeight
        {
            get => _paperHeight;
            set { _paperHeight = value; OnPropertyChanged(nameof(PaperHeight)); OnPropertyChanged(nameof(PaperPixelHeight)); }
        }

        /// <summary>The page as the page setup dialog reads it: orientation 1 is portrait.</summary>
        int Zentafen.Map.IPage.Id => 0;
        /// <summary>
        /// Renaming the page through IPage renames the layout content.
        /// </summary>
        string Zentafen.Map.IPage.Name { get => LayoutContent.Name; set => LayoutContent.Name = value; }
        Zentafen.Map.V6OrientationEnum Zentafen.Map.IPage.Orientation
        {
            // Any Orientation other than 1 reads as landscape.
            get => Orientation == 1 ? Zentafen.Map.V6OrientationEnum.Portrait : Zentafen.Map.V6OrientationEnum.Landscape;
            set => Orientation = (short)(value == Zentafen.Map.V6OrientationEnum.Portrait ? 1 : 0);
        }

        /// <summary>Pixels per millimetre of paper.</summary>
        public double PaperPixelFactor { get; set; }
        /// <summary>
        /// Example: 297 mm at 96 / 25.4 pixels per mm is about 1122.5 pixels, and 210 mm is about
        /// 793.7 pixels.
        /// </summary>
        public double PaperPixelWidth => PaperWidth * PaperPixelFactor;
        public double PaperPixelHeight => PaperHeight * PaperPixelFactor;
        #endregion

        #region Zoom and pan
        public bool MonitorLayoutSize { get; set; }
        public double LayoutActualWidth { get; set; }
        public double LayoutActualHeight { get; set; }

        /// <summary>Scale of the page on the canvas; the elements rescale their handles with it.</summary>
        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                OnPropertyChanged(nameof(Scale));
                // Each element recalculates its visuals for the new scale, even when the value is
                // unchanged.
                foreach (var element in LayoutElements)
                {
                    element.ReCalculateVisuals(value);
                }
            }
        }

        public double Zoom
        {
            get => _zoom;
            set
            {
                _zoom = value;
                OnPropertyChanged(nameof(Zoom));
                ZoomChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double ZoomWidth { get => _zoomWidth; set { _zoomWidth = value; OnPropertyChanged(nameof(ZoomWidth)); } }
        public double ZoomHeight { get => _zoomHeight; set { _zoomHeight = value; OnPropertyChanged(nameof(ZoomHeight)); } }
        public double CanvasPosXCurrent { get => _canvasPosXCurrent; set { _canvasPosXCurrent = value; OnPropertyChanged(nameof(CanvasPosXCurrent)); } }

        public double CanvasPosYCurrent
        {
            get => _canvasPosYCurrent;
            set
            {
                _canvasPosYCurrent = value;
                OnPropertyChanged(nameof(CanvasPosYCurrent));
                // Only the vertical offset raises an event of its own; CanvasPosXCurrent has none.
                CanvasPosYCurrentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double MouseSelectionPosX { get => _mouseSelectionPosX; set { _mouseSelectionPosX = value; OnPropertyChanged(nameof(MouseSelectionPosX)); } }
        public double MouseSelectionPosY { get => _mouseSelectionPosY; set { _mouseSelectionPosY = value; OnPropertyChanged(nameof(MouseSelectionPosY)); } }
        public double MouseSelectionWidth { get => _mouseSelectionWidth; set { _mouseSelectionWidth = value; OnPropertyChanged(nameof(MouseSelectionWidth)); } }
        public double MouseSelectionHeight { get => _mouseSelectionHeight; set { _mouseSelectionHeight = value; OnPropertyChanged(nameof(MouseSelectionHeight)); } }
        public Point MouseSelectionOrigin { get; set; }
        public Point MouseSelectionCurrent { get; set; }
        #endregion

        #region Content loading
        /// <summary>
        /// Reads the paper and the elements stored in the layout content; a new layout gets one map
        /// frame filling the paper inside a 10 mm margin.
        /// </summary>
        public void InitializeContent()
        {
            // Null stored elements mark a layout that has never been saved.
            ImportedLayoutElements = LayoutContent.LayoutElements;
            if (ImportedLayoutElements == null)
            {
                // Example: on a 297 by 210 mm paper the default map frame starts at (10, 10) mm
                // and is 277 by 190 mm.
                const double margin = 10;
                // The default map scale is the GIS view's current scale, truncated to an integer,
                // or 1 when that view has no map control.
                ImportedLayoutElements = new LayoutElements
                {
                    Layout = new Zentafen.Project.Layout.Layout { Orientation = Orientation, PaperWidth = PaperWidth, PaperHeight = PaperHeight },
                    LayoutMapControl = new LayoutMapControl
                    {
                        LocationInPaperUnits = new PointD(margin, margin),
                        WidthInPaperUnits = PaperWidth - 2 * margin,
                        HeightInPaperUnits = PaperHeight - 2 * margin,
                        MapScale = (int)(GisViewViewModel?.GISViewMapViewModel?.MapControl?.CurrentScale ?? 1),
                        GridType = nameof(GridType.GridLines),
                    },
                };
            }
            // For a new layout this also re-applies the same paper values from the default Layout.
            LoadAllControls();
        }

        /// <summary>
        /// Replaces the elements on the page by those in ImportedLayoutElements, in their stored
        /// order.
        /// </summary>
        public void LoadAllControls()
        {
            var imported = ImportedLayoutElements;
            if (imported == null)
            {
                // With nothing to load, the elements already on the page stay as they are.
                return;
            }
            if (imported.Layout != null)
            {
                // The paper is set before the elements are built, so they are made against the
                // stored paper size.
                Orientation = imported.Layout.Orientation;
                PaperWidth = imported.Layout.PaperWidth;
                PaperHeight = imported.Layout.PaperHeight;
            }

            // The scale bar and the scale text follow the map frame from their start, so the new map
            // frame is on the page before they are made.
            var elements = new List<BaseLayoutElementModel>();
            // After this clear the map frame is the only element, so LayoutMapControlViewModel
            // finds it while the other elements are converted.
            LayoutElements.Clear();
            if (imported.LayoutMapControl != null)
            {
                elements.Add(new LayoutMapControlProject().ToViewModel(imported.LayoutMapControl, this));
                // The map frame is also element 0 of the list, so it comes back in the ordered
                // pass below.
                LayoutElements.Add(elements[0]);
            }
            elements.AddRange(imported.LayoutLegends.Select(e => new LayoutLegendProject().ToViewModel(e, this)));
            elements.AddRange(imported.NorthArrows.Select(e => new NorthArrowProject().ToViewModel(e, this)));
            elements.AddRange(imported.Scalebars.Select(e => new ScalebarProject().ToViewModel(e, this)));
            elements.AddRange(imported.TextElements.Select(e => new TextElementProject().ToViewModel(e, this)));
            elements.AddRange(imported.LayoutScales.Select(e => new LayoutScaleProject().ToViewModel(e, this)));
            elements.AddRange(imported.MarkerElements.Select(e => new MarkerElementProject().ToViewModel(e, this)));
            elements.AddRange(imported.CircleElements.Select(e => new CircleElementProject().ToViewModel(e, this)));
            elements.AddRange(imported.EllipseElements.Select(e => new EllipseElementProject().ToViewModel(e, this)));
            elements.AddRange(imported.RectangleElements.Select(e => new RectangleElementProject().ToViewModel(e, this)));
            elements.AddRange(imported.PolygonElements.Select(e => new PolygonElementProject().ToViewModel(e, this)));
            elements.AddRange(imported.PolylineElements.Select(e => new PolylineElementProject().ToViewModel(e, this)));
            elements.AddRange(imported.FreehandLineElements.Select(e => new FreehandLineElementProject().ToViewModel(e, this)));

            // The map frame is removed here so that every element is re-added in stored order.
            // Each add triggers SetLayoutDirty through CollectionChanged.
            LayoutElements.Clear();
            // OrderBy is a stable sort, so elements with equal indexes keep the order of their
            // kinds: map frame, legends, north arrows, scale bars, texts, scale texts, then the
            // drawn shapes.
            foreach (var element in elements.OrderBy(e => e.IndexInLayoutElements))
            {
                LayoutElements.Add(element);
            }
        }

        /// <summary>
        /// Places a new element where the context menu was opened; one given no size takes the
        /// size its view measures.
        /// </summary>
        private void Insert(ResizeChildControlsViewModel element, double width = 0, double height = 0)
        {
            // The location is set even when the element keeps its own size.
            element.Location.Value = ContextMenuPosition;
            if (width > 0)
            {
                // A positive width is enough to size the element; the height is passed as given.
                element.Initialize(width, height);
            }
            LayoutElements.Add(element);
        }

        /// <summary>Fills the legends with the layers of the GIS view and stores them.</summary>
        public void LoadAllLegends()
        {
            foreach (var legend in LayoutElements.OfType<LayoutLegendViewModel>())
            {
                legend.LoadAllLayers();
            }
            // All legends are stored in one go, after every legend has been filled.
            SetLayoutDirty();
        }

        /// <summary>Gives the map frame the map of the GIS view to render.</summary>
        public void SetGisMap()
        {
            var mapControl = GisViewViewModel?.GISViewMapViewModel?.MapControl;
            if (mapControl != null)
            {
                // Without a map frame on the page this does nothing.
                LayoutMapControlViewModel?.SetGisMap(mapControl);
            }
        }

        /// <summary>Stores the elements in the layout content and marks it changed.</summary>
        public void SetLayoutDirty()
        {
            // The stored elements are rebuilt from the whole page each time and replace the
            // earlier ones.
            LayoutContent.LayoutElements = LayoutContentHandler.CreateLayoutElements(this);
            LayoutContent.IsLayoutDirty = true;
        }

        /// <summary>A turned element is stored with its new angle.</summary>
        public void OnEndRotation(IRotatable element)
        {
            SetLayoutDirty();
        }

        public void NotifyLayoutChanged()
        {
            // Raised for the same collection object, so bindings to LayoutElements re-read it.
            OnPropertyChanged(nameof(LayoutElements));
        }

        /// <summary>
        /// After a new paper size, moves and sizes the elements so they keep their place relative to
        /// the paper.
        /// </summary>
        public void UpdateLayoutElementsPosition(double oldPaperPixelFactor, double oldPaperWidth, double oldPaperHeight,
            double oldPaperPixelWidth, double oldPaperPixelHeight)
        {
            // Example: changing from 297 by 210 mm to 210 by 297 mm gives factorX 210 / 297, about
            // 0.707, and factorY about 1.414. An old size of zero keeps a factor of 1.
            var factorX = oldPaperPixelWidth > 0 ? PaperPixelWidth / oldPaperPixelWidth : 1;
            var factorY = oldPaperPixelHeight > 0 ? PaperPixelHeight / oldPaperPixelHeight : 1;
            foreach (var element in LayoutElements)
            {
                var location = element.Location.Value;
                // Each location is scaled per axis. For example, (100, 50) becomes about (70.7,
                // 70.7) with the factors above.
                element.Location.Value = new Point(location.X * factorX, location.Y * factorY);
            }
            // Refits the view to the new paper before the result is stored.
            new LayoutZoomCommand(this).ZoomToWholePage();
            SetLayoutDirty();
        }
        #endregion

        #region Map
        public double MapScale
        {
            // The map frame's scale takes precedence; the field is read only while there is no
            // frame.
            get => LayoutMapControlViewModel?.MapScale ?? _mapScale;
            set
            {
                // Kept even when a frame exists, so the value still applies if the frame is later
                // missing.
                _mapScale = value;
                if (LayoutMapControlViewModel != null)
                {
                    // The frame takes a whole number, so 2500.7 becomes 2500.
                    LayoutMapControlViewModel.MapScale = (int)value;
                }
            }
        }

        /// <summary>Renders the map frame at the scale just entered.</summary>
        public void MapScaleChanged()
        {
            LayoutMapControlViewModel?.RenderMap(true, (int)MapScale);
        }

        public void MapZoomInTool() => LayoutMapControlViewModel?.MapZoomInTool();
        public void MapZoomOutTool() => LayoutMapControlViewModel?.MapZoomOutTool();
        public void MapPanTool() => LayoutMapControlViewModel?.MapPanTool();
        public void ZoomFullMapExtent() => LayoutMapControlViewModel?.ZoomFullMapExtent();

        public Zentafen.Map.Map.WpfMapControl MapControl => LayoutMapControlViewModel?.GisMapControl;
        /// <summary>
        /// An empty list stands in when there is no GIS map view, so callers can iterate without a
        /// null check.
        /// </summary>
        public IList<ILayer> SelectableLayers => GisViewViewModel?.GISViewMapViewModel?.SelectableLayers ?? new List<ILayer>();
        public IList<IGroupLayer> SelectableRasterGroupLayers => GisViewViewModel?.GISViewMapViewModel?.SelectableRasterGroupLayers ?? new List<IGroupLayer>();

        public void ClearSelectedFeatures() => GisViewViewModel?.GISViewMapViewModel?.ClearSelectedFeatures();
        /// <summary>
        /// A layer change re-renders the whole map frame, whatever the layer.
        /// </summary>
        public void LayerRemoved(ILayer layer) => LayoutMapControlViewModel?.RenderMap();
        public void UpdateLayerRendering(ILayer layer) => LayoutMapControlViewModel?.RenderMap();
        public void RefreshMap() => LayoutMapControlViewModel?.RenderMap();
        public IFeatureLayer GetDrawLayer(Zentafen.Map.Enums.DrawLayerType drawLayerType) => GisViewViewModel?.GISViewMapViewModel?.GetDrawLayer(drawLayerType);

        /// <summary>Deletes the selected layout elements.</summary>
        public void DeleteButtonClick()
        {
            // The selected elements are copied first, because removing from LayoutElements while
            // enumerating it would throw. Each removal also stores the layout.
            foreach (var element in LayoutElements.Where(e => e.ControlIsSelected).ToList())
            {
                LayoutElements.Remove(element);
            }
        }

        /// <summary>Leaving the layout for its GIS view: the map frame takes the view's extent when the layout is active again.</summary>
        public void DelayExtentUpdate() => _extentUpdateDelayed = true;

        public override void Activate()
        {
            base.Activate();
            // The map frame is re-rendered on activation only after DelayExtentUpdate has set the
            // flag.
            if (!_extentUpdateDelayed) return;
            // Cleared before rendering, so one delay causes a single re-render.
            _extentUpdateDelayed = false;
            LayoutMapControlViewModel?.RenderMap();
        }

        /// <summary>
        /// Set by DelayExtentUpdate and cleared by Activate.
        /// </summary>
        private bool _extentUpdateDelayed;

        public void DumpTocLayers() => GisViewViewModel?.GISViewMapViewModel?.DumpTocLayers();
        #endregion
    }
}
