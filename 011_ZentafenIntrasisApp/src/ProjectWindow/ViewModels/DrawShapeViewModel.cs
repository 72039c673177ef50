/*
 * Tracks one shape being drawn on a layout with the mouse, and turns it into a layout element when
 * drawing finishes. The Draw… methods take each new pointer position and update the shared origin,
 * current position, size and point list that the preview binds to. AddMarker and AddText instead
 * place an element at once. FinishDrawingCommand, run from the context menu, reads the current map
 * tool and builds the matching element view model from that shared state. It adds the element to
 * LayoutViewModel.LayoutElements, then ResetProperties clears the state for the next shape. The
 * *IsVisible flags pick which preview shows and, for circles, how the location is computed.
 */
using Zentafen.SystemUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.Map.Commands;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Menus;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class DrawShapeViewModel : BaseViewModel
    {
        /// <summary>
        /// Layout that new elements are built for and added to; also the source of the current map
        /// tool.
        /// </summary>
        public readonly LayoutViewModel LayoutViewModel;

        public DrawShapeViewModel(LayoutViewModel layoutViewModel)
        {
            // Null is rejected here because InitializeProperties dereferences LayoutViewModel
            // right after.
            LayoutViewModel = layoutViewModel ?? throw new ArgumentNullException(nameof(layoutViewModel));
            InitializeProperties();
            PopulateContextMenu();
        }

        private List<MenuItem> _drawShapeContextMenu;
        private bool _contextMenuIsOpen;
        private bool _drawShapeIsVisible;
        private double _paperPixelHeight;
        private double _paperPixelWidth;
        private Point _mousePositionCurrent;
        private Point _mouseDownOrigin;
        private System.Collections.ObjectModel.ObservableCollection<Point> _shapePoints;
        private double _mousePositionCurrentY;
        private double _mousePositionCurrentX;
        private double _shapeHeight;
        private double _shapeWidth;
        private bool _rectangleIsVisible;
        private bool _circleIsVisible;
        private bool _polylineIsVisible;
        private bool _ellipseIsVisible;
        private bool _polygonIsVisible;
        private bool _freehandLineIsVisible;

        #region Properties

        public static string DrawShapeContextMenuProperty => "DrawShapeContextMenu";

        /// <summary>
        /// When true, DrawFreehandLine and DrawPolygonAndPolyline ignore pointer moves;
        /// ResetProperties sets it back to false.
        /// </summary>
        public bool StopMouseMoveEvent { get; set; }

        /// <summary>
        /// Template whose marker settings AddMarker copies when its UseCurrentSettings is set.
        /// </summary>
        public MarkerElementViewModel CurrentMarkerElementViewModel { get; set; }

        public List<MenuItem> DrawShapeContextMenu
        {
            get { return _drawShapeContextMenu; }
            set
            {
                _drawShapeContextMenu = value;
                OnPropertyChanged(DrawShapeContextMenuProperty);
            }
        }

        public static string ContextMenuIsOpenProperty => "ContextMenuIsOpen";

        public bool ContextMenuIsOpen
        {
            get { return _contextMenuIsOpen; }
            set
            {
                _contextMenuIsOpen = value;
                OnPropertyChanged(ContextMenuIsOpenProperty);
            }
        }

        /// <summary>
        /// Set by the second context menu item just before FinishDrawingCommand, so the new
        /// element's properties dialog opens. ResetProperties clears it afterwards.
        /// </summary>
        public bool OpenDrawItemPropertiesDialog { get; set; }

        public static string DrawShapeIsVisibleProperty => "DrawShapeIsVisible";

        public bool DrawShapeIsVisible
        {
            get => _drawShapeIsVisible;
            set
            {
                _drawShapeIsVisible = value;
                OnPropertyChanged(DrawShapeIsVisibleProperty);
            }
        }

        public static string PaperPixelHeightProperty => "PaperPixelHeight";

        public double PaperPixelHeight
        {
            get => _paperPixelHeight;
            set
            {
                _paperPixelHeight = value;
                OnPropertyChanged(PaperPixelHeightProperty);
            }
        }

        public static string PaperPixelWidthProperty => "PaperPixelWidth";

        public double PaperPixelWidth
        {
            get => _paperPixelWidth;
            set
            {
                _paperPixelWidth = value;
                OnPropertyChanged(PaperPixelWidthProperty);
            }
        }

        public static string MouseDownOriginProperty => "MouseDownOrigin";

        public Point MouseDownOrigin
        {
            get => _mouseDownOrigin;
            set
            {
                _mouseDownOrigin = value;
                OnPropertyChanged(MouseDownOriginProperty);
            }
        }

        public static string MousePositionCurrentProperty => "MousePositionCurrent";

        public Point MousePositionCurrent
        {
            get => _mousePositionCurrent;
            set
            {
                _mousePositionCurrent = value;
                OnPropertyChanged(MousePositionCurrentProperty);
            }
        }

        public static string ShapePointsProperty => "ShapePoints";

        /// <summary>
        /// The Draw… methods mutate this collection in place and then assign it to itself, which
        /// raises the property change that redraws the preview.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Point> ShapePoints
        {
            get => _shapePoints;
            set
            {
                _shapePoints = value;
                OnPropertyChanged(ShapePointsProperty);
            }
        }

        public static string MousePositionCurrentYProperty => "MousePositionCurrentY";

        /// <summary>
        /// Top edge of the rectangle, ellipse or circle preview. For rectangles and ellipses it
        /// only changes when the pointer is above the origin.
        /// </summary>
        public double MousePositionCurrentY
        {
            get => _mousePositionCurrentY;
            set
            {
                _mousePositionCurrentY = value;
                OnPropertyChanged(MousePositionCurrentYProperty);
            }
        }

        public static string MousePositionCurrentXProperty => "MousePositionCurrentX";

        /// <summary>
        /// Left edge of the shape preview. For rectangles and ellipses it only changes when the
        /// pointer is left of the origin.
        /// </summary>
        public double MousePositionCurrentX
        {
            get => _mousePositionCurrentX;
            set
            {
                _mousePositionCurrentX = value;
                OnPropertyChanged(MousePositionCurrentXProperty);
            }
        }

        public static string ShapeHeightProperty => "ShapeHeight";

        public double ShapeHeight
        {
            get => _shapeHeight;
            set
            {
                _shapeHeight = value;
                OnPropertyChanged(ShapeHeightProperty);
            }
        }

        public static string ShapeWidthProperty => "ShapeWidth";

        public double ShapeWidth
        {
            get => _shapeWidth;
            set
            {
                _shapeWidth = value;
                OnPropertyChanged(ShapeWidthProperty);
            }
        }

        public static string RectangleIsVisibleProperty => "RectangleIsVisible";

        public bool RectangleIsVisible
        {
            get => _rectangleIsVisible;
            set
            {
                _rectangleIsVisible = value;
                OnPropertyChanged(RectangleIsVisibleProperty);
            }
        }

        public static string CircleIsVisibleProperty => "CircleIsVisible";

        public bool CircleIsVisible
        {
            get => _circleIsVisible;
            set
            {
                _circleIsVisible = value;
                OnPropertyChanged(CircleIsVisibleProperty);
            }
        }

        public static string EllipseIsVisibleProperty => "EllipseIsVisible";

        public bool EllipseIsVisible
        {
            get => _ellipseIsVisible;
            set
            {
                _ellipseIsVisible = value;
                OnPropertyChanged(EllipseIsVisibleProperty);
            }
        }

        public static string PolylineIsVisibleProperty => "PolylineIsVisible";

        public bool PolylineIsVisible
        {
            get => _polylineIsVisible;
            set
            {
                _polylineIsVisible = value;
                OnPropertyChanged(PolylineIsVisibleProperty);
            }
        }

        public static string PolygonIsVisibleProperty => "PolygonIsVisible";

        public bool PolygonIsVisible
        {
            get => _polygonIsVisible;
            set
            {
                _polygonIsVisible = value;
                OnPropertyChanged(PolygonIsVisibleProperty);
            }
        }

        public static string FreehandLineIsVisibleProperty => "FreehandLineIsVisible";

        public bool FreehandLineIsVisible
        {
            get => _freehandLineIsVisible;
            set
            {
                _freehandLineIsVisible = value;
                OnPropertyChanged(FreehandLineIsVisibleProperty);
            }
        }

        #endregion

        /// <summary>
        /// Must run after LayoutViewModel is set, since the marker template is built from it.
        /// </summary>
        private void InitializeProperties()
        {
            ShapePoints = new System.Collections.ObjectModel.ObservableCollection<Point>();

            CurrentMarkerElementViewModel = new MarkerElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
        }

        /// <summary>
        /// Offers finish, finish-and-open-properties, and cancel. Cancel only runs ResetProperties,
        /// so nothing is added to the layout.
        /// </summary>
        private void PopulateContextMenu()
        {
            DrawShapeContextMenu = new List<MenuItem>
            {
                new MenuItemCommand("Finish draw command.", new RelayCommand(_ => FinishDrawingCommand()), false),
                new MenuItemCommand("Finish draw command & open properties.", new RelayCommand(_ =>
                {
                    OpenDrawItemPropertiesDialog = true;
                    FinishDrawingCommand();
                }), false),
                new MenuItemCommand("Cancel draw command.", new RelayCommand(_ => ResetProperties()), false),
            };
        }

        /// <summary>
        /// Each branch builds an element from the shared drawing state and runs its Initialize with
        /// the final ShapeWidth and ShapeHeight. It optionally opens the element's properties
        /// dialog before the element is added to LayoutElements, then hides that shape's preview. A
        /// map tool with no branch adds nothing, but the state is still reset.
        /// </summary>
        private void FinishDrawingCommand()
        {
            MapTool currentMapTool = LayoutViewModel.MapToolsContainer.CurrentMapTool;
            switch (currentMapTool)
            {
                case MapTool.NewLine:
                {
                    PolylineElementViewModel polylineElementViewModel = new PolylineElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
                    // Also overwrites ShapeWidth and ShapeHeight with the points' bounding box, so
                    // it has to come before Initialize.
                    SetPolygonViewModelFromShapePoints(polylineElementViewModel);
                    polylineElementViewModel.Initialize(ShapeWidth, ShapeHeight);
                    if (OpenDrawItemPropertiesDialog)
                    {
                        polylineElementViewModel.OpenDrawItemPropertiesCommand.Execute(polylineElementViewModel);
                    }

                    LayoutViewModel.LayoutElements.Add(polylineElementViewModel);
                    PolylineIsVisible = false;
                    break;
                }
                case MapTool.NewFreehandLine:
                {
                    FreehandLineElementViewModel freehandLineElementViewModel = new FreehandLineElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
                    SetPolygonViewModelFromShapePoints(freehandLineElementViewModel);
                    freehandLineElementViewModel.Initialize(ShapeWidth, ShapeHeight);
                    if (OpenDrawItemPropertiesDialog)
                    {
                        freehandLineElementViewModel.OpenDrawItemPropertiesCommand.Execute(freehandLineElementViewModel);
                    }

                    LayoutViewModel.LayoutElements.Add(freehandLineElementViewModel);
                    FreehandLineIsVisible = false;
                    break;
                }
                case MapTool.NewPolygon:
                {
                    PolygonElementViewModel polygonElementViewModel = new PolygonElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
                    SetPolygonViewModelFromShapePoints(polygonElementViewModel);
                    polygonElementViewModel.Initialize(ShapeWidth, ShapeHeight);
                    if (OpenDrawItemPropertiesDialog)
                    {
                        polygonElementViewModel.OpenDrawItemPropertiesCommand.Execute(polygonElementViewModel);
                    }

                    LayoutViewModel.LayoutElements.Add(polygonElementViewModel);
                    PolygonIsVisible = false;
                    break;
                }
                case MapTool.NewCircle:
                {
                    CircleElementViewModel circleElementViewModel = new CircleElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
                    // tm is the default Point (0,0), so the corners are simply those of a
                    // ShapeWidth by ShapeHeight box starting at (0,0).
                    Point tm = new Point();
                    circleElementViewModel.ShapePoints = new System.Collections.ObjectModel.ObservableCollection<Point>
                    {
                        new Point(0 - tm.X, 0 - tm.Y),
                        new Point(ShapeWidth - tm.X, 0 - tm.Y),
                        new Point(ShapeWidth - tm.X, ShapeHeight - tm.Y),
                        new Point(0 - tm.X, ShapeHeight - tm.Y),
                    };

                    // CircleIsVisible is cleared only after this call, so while it is set
                    // SetLocationValue uses its circle branch.
                    SetLocationValue(circleElementViewModel);
                    circleElementViewModel.Initialize(ShapeWidth, ShapeHeight);
                    if (OpenDrawItemPropertiesDialog)
                    {
                        circleElementViewModel.OpenDrawItemPropertiesCommand.Execute(circleElementViewModel);
                    }

                    LayoutViewModel.LayoutElements.Add(circleElementViewModel);
                    CircleIsVisible = false;
                    break;
                }
                case MapTool.NewEllipse:
                {
                    EllipseElementViewModel ellipseElementViewModel = new EllipseElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
                    SetEllipseViewModelFromShapes(ellipseElementViewModel);
                    SetLocationValue(ellipseElementViewModel);
                    ellipseElementViewModel.Initialize(ShapeWidth, ShapeHeight);
                    if (OpenDrawItemPropertiesDialog)
                    {
                        ellipseElementViewModel.OpenDrawItemPropertiesCommand.Execute(ellipseElementViewModel);
                    }

                    LayoutViewModel.LayoutElements.Add(ellipseElementViewModel);
                    EllipseIsVisible = false;
                    break;
                }
                case MapTool.NewRectangle:
                {
                    RectangleElementViewModel rectangleElementViewModel = new RectangleElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
                    SetPolygonViewModelFromShapes(rectangleElementViewModel);
                    SetLocationValue(rectangleElementViewModel);
                    rectangleElementViewModel.Initialize(ShapeWidth, ShapeHeight);
                    if (OpenDrawItemPropertiesDialog)
                    {
                        rectangleElementViewModel.OpenDrawItemPropertiesCommand.Execute(rectangleElementViewModel);
                    }

                    LayoutViewModel.LayoutElements.Add(rectangleElementViewModel);
                    RectangleIsVisible = false;
                    break;
                }
            }

            // ResetProperties does not touch the *IsVisible flags; each branch clears only the
            // flag of the shape it built.
            ResetProperties();
        }

        /// <summary>
        /// Sets the element's top-left. In the circle case the result is the origin minus half
        /// ShapeHeight on both axes, centering the shape on the mouse-down point: origin (100,100)
        /// with ShapeHeight 10 gives (95,95). Otherwise it picks the top-left of the box spanned by
        /// MouseDownOrigin and MousePositionCurrent. For example, origin (10,20) with current
        /// (4,30) matches only the third test and gives (4,20). Ties on an axis match several
        /// tests, but all of them yield the same corner.
        /// </summary>
        private void SetLocationValue(BaseShapeElementModel vm)
        {
            if (CircleIsVisible)
            {
                vm.Location.Value = new Point(MouseDownOrigin.X - ShapeHeight * 0.5, MouseDownOrigin.Y - ShapeHeight * 0.5);
                return;
            }

            if (MouseDownOrigin.X <= MousePositionCurrent.X &&
                MouseDownOrigin.Y <= MousePositionCurrent.Y)
            {
                vm.Location.Value = MouseDownOrigin;
            }

            if (MouseDownOrigin.X >= MousePositionCurrent.X &&
                MouseDownOrigin.Y >= MousePositionCurrent.Y)
            {
                vm.Location.Value = MousePositionCurrent;
            }

            if (MouseDownOrigin.X >= MousePositionCurrent.X &&
                MouseDownOrigin.Y <= MousePositionCurrent.Y)
            {
                vm.Location.Value = new Point(MousePositionCurrent.X, MouseDownOrigin.Y);
            }

            if (MouseDownOrigin.X <= MousePositionCurrent.X &&
                MouseDownOrigin.Y >= MousePositionCurrent.Y)
            {
                vm.Location.Value = new Point(MouseDownOrigin.X, MousePositionCurrent.Y);
            }
        }

        /// <summary>
        /// Takes the bounding box of ShapePoints and stores its size in ShapeWidth and ShapeHeight
        /// and on the element. It then shifts the points so the box's top-left becomes (0,0),
        /// dropping every repeated point, not only neighbours. ShapePoints needs at least one
        /// point, since Min and Max throw on an empty sequence. Example: (10,20), (30,25), (10,20)
        /// give width 20, height 5 and points (0,0), (20,5). The location is (8,18), the min corner
        /// moved 2 left and 2 up.
        /// </summary>
        private void SetPolygonViewModelFromShapePoints(BasePolygonElement vm)
        {
            double shapeMin = ShapePoints.Min(sp => sp.X);
            double shapeMax = ShapePoints.Max(sp => sp.X);
            double shapeMinY = ShapePoints.Min(sp => sp.Y);
            double shapeMaxY = ShapePoints.Max(sp => sp.Y);
            ShapeHeight = shapeMaxY - shapeMinY;
            ShapeWidth = shapeMax - shapeMin;
            Vector offset = new Vector(shapeMin, shapeMinY);
            var rr = ShapePoints.Distinct().Select(sp => sp - offset).ToObservableCollection(false);
            vm.ShapePoints = rr;
            vm.OriginalHeight = ShapeHeight;
            vm.OriginalWidth = ShapeWidth;
            vm.Location.Value = new Point(offset.X - 2, offset.Y - 2);
        }

        /// <summary>
        /// Outline of a ShapeWidth by ShapeHeight box in the order top-left, top-right,
        /// bottom-right, bottom-left, with y growing downward. tm is (0,0), so it shifts nothing;
        /// the location is set separately by SetLocationValue.
        /// </summary>
        private void SetPolygonViewModelFromShapes(BasePolygonElement vm)
        {
            Point tm = new Point();
            vm.ShapePoints = new System.Collections.ObjectModel.ObservableCollection<Point>
            {
                new Point(0 - tm.X,0 - tm.Y),
                new Point(ShapeWidth - tm.X,0 - tm.Y),
                new Point(ShapeWidth - tm.X,ShapeHeight - tm.Y),
                new Point(0 - tm.X,ShapeHeight - tm.Y)
            };

            vm.OriginalHeight = ShapeHeight;
            vm.OriginalWidth = ShapeWidth;
        }

        /// <summary>
        /// Leaves point generation to the ellipse itself and records the size it was built at.
        /// </summary>
        private void SetEllipseViewModelFromShapes(EllipseElementViewModel vm)
        {
            vm.SetShapePoints(ShapeWidth, ShapeHeight);
            vm.OriginalHeight = ShapeHeight;
            vm.OriginalWidth = ShapeWidth;
        }

        /// <summary>
        /// Either copies size, symbol, stroke, fill and outline setting from
        /// CurrentMarkerElementViewModel, or falls back to the new marker's own defaults.
        /// </summary>
        internal void AddMarker(Point mousePositionCurrent)
        {
            MarkerElementViewModel markerElementViewModel = new MarkerElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);

            if (CurrentMarkerElementViewModel.UseCurrentSettings)
            {
                markerElementViewModel.MarkerSize = CurrentMarkerElementViewModel.MarkerSize;
                markerElementViewModel.PointSymbolStyle = CurrentMarkerElementViewModel.PointSymbolStyle;
                markerElementViewModel.Stroke = CurrentMarkerElementViewModel.Stroke;
                markerElementViewModel.StrokeWidth = CurrentMarkerElementViewModel.StrokeWidth;
                markerElementViewModel.Fill = CurrentMarkerElementViewModel.Fill;
                markerElementViewModel.UseOutlineColor = CurrentMarkerElementViewModel.UseOutlineColor;
            }
            else
            {
                markerElementViewModel.InitializeProperties();
            }

            // Centers the marker on the click with the same 2-unit shift used for polygon
            // locations: a click at (50,50) with MarkerSize 10 gives (43,43).
            markerElementViewModel.Location.Value = new Point(mousePositionCurrent.X - markerElementViewModel.MarkerSize * 0.5 - 2, mousePositionCurrent.Y - markerElementViewModel.MarkerSize * 0.5 - 2);
            markerElementViewModel.Initialize(markerElementViewModel.MarkerSize, markerElementViewModel.MarkerSize);
            LayoutViewModel.LayoutElements.Add(markerElementViewModel);
        }

        /// <summary>
        /// Text is placed with its top-left at the click, unlike markers, which are centered. Its
        /// properties dialog runs before it is positioned and sized.
        /// </summary>
        internal void AddText(Point mousePositionCurrent)
        {
            TextElementViewModel textElementViewModel = new TextElementViewModel(LayoutViewModel, LayoutViewModel.LayoutToolbarViewModel);
            textElementViewModel.OpenPropertiesDialog(null);
            textElementViewModel.Location.Value = mousePositionCurrent;
            textElementViewModel.UpdateControlSize();
            LayoutViewModel.LayoutElements.Add(textElementViewModel);
            textElementViewModel.DumpOutlinePoints(true);
        }

        /// <summary>
        /// Appends each pointer position to the stroke, but does nothing until ShapePoints holds a
        /// first point.
        /// </summary>
        internal void DrawFreehandLine(Point mousePositionCurrent)
        {
            if (StopMouseMoveEvent)
            {
                return;
            }

            if (!ShapePoints.Any())
            {
                return;
            }

            ShapePoints.Add(mousePositionCurrent);
            ShapePoints[ShapePoints.Count - 1] = mousePositionCurrent;
            ShapePoints = ShapePoints;
        }

        /// <summary>
        /// Moves only the last point to the pointer, giving a rubber-band segment from the previous
        /// point. This method never adds points, so the list must already hold the segment's end.
        /// </summary>
        internal void DrawPolygonAndPolyline(Point mousePositionCurrent)
        {
            if (StopMouseMoveEvent)
            {
                return;
            }

            if (!ShapePoints.Any())
            {
                return;
            }

            ShapePoints[ShapePoints.Count - 1] = mousePositionCurrent;
            ShapePoints = ShapePoints;
        }

        /// <summary>
        /// Width and height are the absolute drag distances. Example: origin (10,10) and pointer
        /// (4,16) give width 6, height 6 and MousePositionCurrentX 4, while the Y value keeps its
        /// old value because the pointer is below the origin. Reassigning MouseDownOrigin to itself
        /// only raises its change notification.
        /// </summary>
        internal void DrawRectangle(Point mousePositionCurrent)
        {
            Vector v = MouseDownOrigin - mousePositionCurrent;

            if (mousePositionCurrent.Y < MouseDownOrigin.Y)
            {
                MousePositionCurrentY = mousePositionCurrent.Y;
            }

            if (mousePositionCurrent.X < MouseDownOrigin.X)
            {
                MousePositionCurrentX = mousePositionCurrent.X;
            }

            ShapeHeight = Math.Abs(v.Y);
            ShapeWidth = Math.Abs(v.X);
            MouseDownOrigin = MouseDownOrigin;
            MousePositionCurrent = mousePositionCurrent;
        }

        /// <summary>
        /// The drag length acts as the radius: ShapeWidth and ShapeHeight are twice it, and the
        /// top-left is the origin minus it, keeping the circle centered on the mouse-down point.
        /// Example: origin (100,100) and pointer (103,104) give length 5, size 10 and top-left
        /// (95,95).
        /// </summary>
        internal void DrawCircle(Point mousePositionCurrent)
        {
            Vector v = MouseDownOrigin - (mousePositionCurrent);
            double diameter = v.Length;
            MousePositionCurrentX = MouseDownOrigin.X - diameter;
            MousePositionCurrentY = MouseDownOrigin.Y - diameter;
            ShapeHeight = diameter * 2;
            ShapeWidth = ShapeHeight;
        }

        /// <summary>
        /// Mirrors DrawRectangle; the box it computes becomes the ellipse's bounding box in
        /// FinishDrawingCommand.
        /// </summary>
        internal void DrawEllipse(Point mousePositionCurrent)
        {
            Vector v = MouseDownOrigin - mousePositionCurrent;
            if (mousePositionCurrent.Y < MouseDownOrigin.Y)
            {
                MousePositionCurrentY = mousePositionCurrent.Y;
            }

            if (mousePositionCurrent.X < MouseDownOrigin.X)
            {
                MousePositionCurrentX = mousePositionCurrent.X;
            }

            ShapeHeight = Math.Abs(v.Y);
            ShapeWidth = Math.Abs(v.X);
            MouseDownOrigin = MouseDownOrigin;
            MousePositionCurrent = mousePositionCurrent;
        }

        /// <summary>
        /// Clears the drawing state after finishing or cancelling. MousePositionCurrent and the
        /// *IsVisible flags are left as they are.
        /// </summary>
        private void ResetProperties()
        {
            MouseDownOrigin = new Point();

            MousePositionCurrentX = 0;
            MousePositionCurrentY = 0;
            ShapePoints = new ObservableCollectionEx<Point>();
            OpenDrawItemPropertiesDialog = false;
            ShapeHeight = 0;
            ShapeWidth = 0;
            StopMouseMoveEvent = false;
        }
    }
}
