/*
 * Backs an editor for a single point symbol: a colour, one of five shapes and a size, with a
 * rendered bitmap preview. Each constructor records whether the target is a point cloud and then
 * runs Init. Init loads values from an existing style, from a symbol definition or from defaults,
 * while _duringInit stops preview drawing. After Init, changing Color, the selected shape or
 * SymbolSize raises change notification, sets IsModified and redraws the preview. The redraw
 * passes the style that ReadStyle builds from the current values to the public static
 * RenderSimplePointStyle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.Project.Scene.Style;
using Style = Zentafen.Project.Scene.Style.Style;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.UIComponents.Components.Styles.ViewModels;

public class SimplePointStyleViewModel : StyleBaseViewModel
{
    /// <summary>
    /// These names are passed to OnPropertyChanged, and each must match the property it reports so
    /// that bindings refresh.
    /// </summary>
    public static string ColorProperty => "Color";
    public static string PointShapeStylesProperty => "PointShapeStyles";
    public static string SelectedPointShapeEnumProperty => "SelectedPointShapeEnum";
    public static string SymbolSizeProperty => "SymbolSize";
    public static string ShowSymbolPreviewProperty => "ShowSymbolPreview";
    public static string SymbolPreviewImageProperty => "SymbolPreviewImage";
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _color;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<EnumViewModel> _pointSymbolStyles;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _symbolSize;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showSymbolPreview;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BitmapSource _symbolPreviewImage;

    /// <summary>
    /// This is fixed at construction. When true, Init forces the Sphere shape, and the preview and
    /// renderer draw at twice SymbolSize.
    /// </summary>
    public bool IsPointCloud { get; }
    
    public Color Color
    {
        get => _color;
        set
        {
            if (_color == value)
                return;
            _color = value;
            OnPropertyChanged(ColorProperty);
            DrawSymbolPreview();
            IsModified = true;
        }
    }

    /// <summary>
    /// Init fills this once with the five selectable shapes. SelectedPointShape looks entries up
    /// here, so the list must be set before any shape is selected.
    /// </summary>
    public List<EnumViewModel> PointShapeStyles
    {
        get => _pointSymbolStyles;
        set
        {
            _pointSymbolStyles = value;
            OnPropertyChanged(PointShapeStylesProperty);
        }
    }

    private EnumViewModel _selectedPointShapeEnum;
    /// <summary>
    /// There is no equality check, so every assignment notifies, redraws and marks the model
    /// modified, even when it repeats the current entry.
    /// </summary>
    public EnumViewModel SelectedPointShapeEnum
    {
        get => _selectedPointShapeEnum;
        set
        {
            _selectedPointShapeEnum = value;
            OnPropertyChanged(SelectedPointShapeEnumProperty);
            DrawSymbolPreview();
            IsModified = true;
        }
    }

    public PointShape SelectedPointShape
    {
        // Casts the Value of the selected entry back to PointShape, so it needs a non-null
        // SelectedPointShapeEnum.
        get => (PointShape)SelectedPointShapeEnum.Value;
        // Unknown shapes give null here rather than an exception.
        set => SelectedPointShapeEnum = PointShapeStyles.FirstOrDefault(ps=>((PointShape)ps.Value) == value);
    }

    public double SymbolSize
    {
        get => _symbolSize;
        set
        {
            // Changes under 0.001 count as no change. For example, going from 4 to 4.0005 leaves
            // the size, the preview and IsModified untouched.
            if (Math.Abs(_symbolSize - value) < 0.001)
                return;
            _symbolSize = value;
            OnPropertyChanged(SymbolSizeProperty);
            IsModified = true;
            DrawSymbolPreview();
        }
    }
    
    /// <summary>
    /// This is the size the preview bitmap is built from. It doubles for point clouds in the same
    /// way RenderSimplePointStyle doubles the style size, so the shape and its bitmap agree;
    /// SymbolSize 4 gives 8.
    /// </summary>
    public double RenderSymbolSize => IsPointCloud ? _symbolSize * 2 : _symbolSize;

    public bool ShowSymbolPreview
    {
        get => _showSymbolPreview;
        set
        {
            _showSymbolPreview = value;
            OnPropertyChanged(ShowSymbolPreviewProperty);
        }
    }

    public BitmapSource SymbolPreviewImage
    {
        get => _symbolPreviewImage;
        set
        {
            _symbolPreviewImage = value;
            OnPropertyChanged(SymbolPreviewImageProperty);
        }
    }

    /// <summary>
    /// Stays true until Init has loaded every value. DrawSymbolPreview returns at once while it is
    /// set, so loading three values draws the preview once instead of after each setter.
    /// </summary>
    private bool _duringInit = true;

    public SimplePointStyleViewModel(bool isPointCloud)
    {
        IsPointCloud = isPointCloud;
        Init();
    }

    public SimplePointStyleViewModel(ISinglePointStyle ptStyle, bool isPointCloud)
    {
        IsPointCloud = isPointCloud;
        Init(ptStyle);
    }

    public SimplePointStyleViewModel(ISymbolDef symbolDef, bool isPointCloud)
    {
        IsPointCloud = isPointCloud;
        Init(null, symbolDef);
    }

    /// <summary>
    /// Builds the shape list first because SelectedPointShape searches it. Values come from ptStyle
    /// if given, else from symbolDef, else from defaults of black, Sphere and size 4. The setters
    /// used here set IsModified, so it is reset to false as the last step.
    /// </summary>
    private void Init(ISinglePointStyle ptStyle = null, ISymbolDef symbolDef = null)
    {
        var pss = new List<EnumViewModel>();
        pss.Add(new EnumViewModel(PointShape.Sphere.ToName(), PointShape.Sphere));
        pss.Add(new EnumViewModel(PointShape.SquareBox.ToName(), PointShape.SquareBox));
        pss.Add(new EnumViewModel(PointShape.Diamond.ToName(), PointShape.Diamond));
        pss.Add(new EnumViewModel(PointShape.Pyramid.ToName(), PointShape.Pyramid));
        pss.Add(new EnumViewModel(PointShape.Plus.ToName(), PointShape.Plus));
        PointShapeStyles = pss;

        if (ptStyle != null)
        {
            Color = ptStyle.Color.Color;
            SelectedPointShape = ptStyle.PointShape;
            SymbolSize = ptStyle.Size;
        }
        else if (symbolDef != null)
        {
            Color = symbolDef.Color.DbColorToColor();
            // SymbolIndex is cast straight to PointShape; an index that matches none of the listed
            // shapes falls back to Sphere.
            SelectedPointShape = (PointShape)symbolDef.SymbolIndex;
            if (SelectedPointShapeEnum == null)
                SelectedPointShape = PointShape.Sphere;
            SymbolSize = symbolDef.SymbolSize;
        }
        else
        {
            Color = Colors.Black;
            SelectedPointShape = PointShape.Sphere;
            SymbolSize = 4;
        }
        
        SelectFillColorCommand = new RelayCommand(SelectFillColorAction);

        // A point cloud always ends up as Sphere, whatever the loaded style held.
        if (IsPointCloud)
        {
            SelectedPointShape = PointShape.Sphere;
        }
        
        // This is cleared before the single explicit redraw; otherwise DrawSymbolPreview would
        // return without drawing.
        _duringInit = false;

        DrawSymbolPreview();
        
        IsModified = false;
    }

    /// <summary>
    /// Allocates a square bitmap RenderSymbolSize + 6 pixels wide at 96 dpi, so one layout unit is
    /// one pixel. SymbolSize 4 gives 10x10, or 14x14 for a point cloud. A failed render or an
    /// exception leaves SymbolPreviewImage null.
    /// </summary>
    private void DrawSymbolPreview()
    {
        if (_duringInit)
            return;
        try
        {
            var bmp = new RenderTargetBitmap(
                (int)(RenderSymbolSize + 6), (int)(RenderSymbolSize + 6), 96, 96, PixelFormats.Pbgra32);

            var ptStyle = ReadStyle() as ISinglePointStyle;
            // The renderer draws into the bitmap passed by ref. When it returns false, the preview
            // is cleared and ShowSymbolPreview turns off.
            SymbolPreviewImage = RenderSimplePointStyle(ref bmp, ptStyle, IsPointCloud) ? bmp : null;
            ShowSymbolPreview = SymbolPreviewImage != null;
        }
        catch (Exception err)
        {
            Kernel32.DebugLog(err.ToString());
            SymbolPreviewImage = null;
        }
    }

    /// <summary>
    /// Opens the colour picker seeded with the current Color and applies the pick only when the
    /// dialog returns true. A false or null result changes nothing.
    /// </summary>
    private void SelectFillColorAction(object param)
    {
        var selCol = new ColorPickerViewModel(Color, Strings.SelectColor, false);
        var dialogResult = DialogService.Instance.ShowDialog<ColorPickerDialog>(this, selCol);
        
        if (!dialogResult.HasValue || !dialogResult.Value) 
            return;

        Color = selCol.SelectedColor;
        // The Color setter already redraws when the colour differs; this call also redraws when
        // the same colour is picked.
        DrawSymbolPreview();
    }
    
    public override Style ReadStyle()
    {
        // Builds a new style from the current values and narrows SymbolSize to float. The preview
        // is drawn from this object, so the image shows exactly what ReadStyle returns.
        return new SinglePointStyle((float)SymbolSize, Color, SelectedPointShape);
    }

    public ICommand SelectFillColorCommand { get; private set; }
    
    /// <summary>
    /// Draws the shape of ptStyle into bmp and returns true, or logs any exception and returns
    /// false. Sphere, SquareBox and Plus are arranged at offset 2,2 with the size, so they need a
    /// bitmap of size + 2; DrawSymbolPreview allows size + 6.
    /// </summary>
    public static bool RenderSimplePointStyle(ref RenderTargetBitmap bmp, ISinglePointStyle ptStyle, bool isPointCloud = false)
    {
        try
        {
            var renderBrush = new SolidColorBrush(ptStyle.Color.Color);
            // Doubled for point clouds, matching RenderSymbolSize.
            var symbolSize = isPointCloud ? ptStyle.Size * 2 : ptStyle.Size;
            
            switch (ptStyle.PointShape)
            {
                case PointShape.Sphere:
                {
                    var circle = new Ellipse
                    {
                        SnapsToDevicePixels = true,
                        Fill = renderBrush
                    };
                    // Measure and Arrange lay out a shape that is outside any visual tree, which
                    // Render needs in order to draw it at a size. The 2,2 offset leaves a margin:
                    // size 4 in a 10x10 bitmap covers 2 to 6.
                    circle.Measure(new Size(symbolSize, symbolSize));
                    circle.Arrange(new Rect(2, 2, symbolSize, symbolSize));
                    bmp.Render(circle);
                }
                    break;
                case PointShape.SquareBox:
                {
                    var square = new Rectangle
                    {
                        SnapsToDevicePixels = true,
                        Fill = renderBrush
                    };
                    square.Measure(new Size(symbolSize, symbolSize));
                    square.Arrange(new Rect(2, 2, symbolSize, symbolSize));
                    bmp.Render(square);
                }
                    break;
                case PointShape.Pyramid:
                {
                    // Takes its coordinates from the bitmap size, not symbolSize: the apex sits at
                    // top centre and the base corners 2 in from the bottom corners. A 10x10 bitmap
                    // gives an apex at (5,2) and a base from (2,8) to (8,8).
                    var drawingVisual = new DrawingVisual();
                    var dc = drawingVisual.RenderOpen();
                    
                    var pthGeometry = new PathGeometry();
                    var pthFigure = new PathFigure();
                    var cx = bmp.Width / 2;
                    pthFigure.Segments.Add(new LineSegment(new Point(cx, 2), true));
                    pthFigure.Segments.Add(new LineSegment(new Point(bmp.Width - 2, bmp.Height - 2), true));
                    pthFigure.Segments.Add(new LineSegment(new Point(2, bmp.Height - 2), true));
                    pthFigure.Segments.Add(new LineSegment(new Point(cx, 2), true));
                    pthGeometry.Figures.Add(pthFigure);

                    StyleBaseViewModel.DrawGuidedPathGeometry(dc, renderBrush, null, pthGeometry);
                    
                    // What is drawn after RenderOpen is committed only on Close, so Close must
                    // come before bmp.Render.
                    dc.Close();
                    bmp.Render(drawingVisual);
                    
                }
                    break;
                case PointShape.Diamond:
                {
                    // This case draws a square rotated by -45 degrees (a diamond).
                    // LayoutTransform rotates before layout, so the drawn bounds grow past
                    // symbolSize.
                    var square = new Rectangle
                    {
                        LayoutTransform = new RotateTransform(-45),
                        SnapsToDevicePixels = true,
                        Fill = renderBrush
                    };
                    square.Measure(new Size(symbolSize, symbolSize));
                    square.Arrange(new Rect(2, 2, symbolSize, symbolSize));
                    bmp.Render(square);
                }
                    break;
                case PointShape.Plus:
                {
                    // Cuts the size into sixths, so each bar is a third wide (od to od + 2d), runs
                    // the full length and crosses the other in the middle third. For size 6, d is
                    // 1 and od is 2, so the vertical bar spans x 2 to 4 and the horizontal bar
                    // spans y 2 to 4, each running from 0 to 6.
                    float d = symbolSize / 6;
                    float od = symbolSize / 3;
                    float x1 = od;
                    float x2 = od + d * 2;
                    float x3 = symbolSize;
                    float y1 = symbolSize;
                    float y2 = od + d * 2;
                    float y3 = od;

                    var square = new Polygon();

                    var points = new PointCollection();
                    
                    // Twelve corners trace the outline of the cross, starting at the bottom of the
                    // vertical bar. The coordinates are local, and Arrange shifts them by 2,2.
                    points.Add(new Point(x1,y1));
                    points.Add(new Point(x2,y1));
                    points.Add(new Point(x2,y2));
                    points.Add(new Point(x3,y2));
                    points.Add(new Point(x3,y3));
                    points.Add(new Point(x2,y3));
                    points.Add(new Point(x2,0));
                    points.Add(new Point(x1,0));
                    points.Add(new Point(x1,y3));
                    points.Add(new Point(0,y3));
                    points.Add(new Point(0,y2));
                    points.Add(new Point(x1,y2));

                    square.Points = points;
                    square.SnapsToDevicePixels = true;
                    square.Fill = renderBrush;

                    square.Measure(new Size(symbolSize, symbolSize));
                    square.Arrange(new Rect(2, 2, symbolSize, symbolSize));
                    bmp.Render(square);
                }
                    break;
            }
            // Also reached for shapes that no case handles, with nothing drawn.
            return true;
        }
        catch (Exception err)
        {
            Kernel32.DebugLog(err.ToString());
            return false;
        }
    }
}
