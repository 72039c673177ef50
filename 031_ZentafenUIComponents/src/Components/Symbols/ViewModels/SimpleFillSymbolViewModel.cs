/*
 * Edits a simple fill symbol (fill color, fill style, outline color and width) and keeps a small
 * rendered preview image current for a WPF view. Values come in from an ISymbolDef, from raw
 * color, index and border values, or from an ISimpleFillSymbol. They go out either through
 * ReadSymbolValues into an ISymbolDef or through GetSymbol as a new SimpleFillSymbol. Each
 * editable setter raises change notification, marks IsModified and redraws the preview. The redraw
 * runs through ReadSymbolValues into a fresh SymbolDef and then through the static
 * RenderFillSymbol, so the preview and the stored values share one encoding.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Point = System.Windows.Point;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

public class SimpleFillSymbolViewModel : SymbolBaseViewModel
{
    double _borderWidth;
    /// <summary>
    /// Starts true so that the setters run by Init do not render a preview before every value is in
    /// place; Init clears it and then draws once.
    /// </summary>
    bool _duringInit = true;
    BitmapSource? _symbolPreviewImage;
    Color _fillColor;
    Color _borderColor;
    bool _useFillColor;
    bool _useOutlineColor;
    FillSymbolStyle _selectedFillSymbolStyle;

    /// <summary>
    /// Property names passed to OnPropertyChanged, also readable by other code so it can match
    /// change notifications without string literals.
    /// </summary>
    public static string BorderWidthProperty => nameof(BorderWidth);
    public static string SymbolPreviewImageProperty => nameof(SymbolPreviewImage);
    public static string FillColorProperty => nameof(FillColor);
    public static string BorderColorProperty => nameof(BorderColor);
    public static string UseFillColorProperty => nameof(UseFillColor);
    public static string UseOutlineColorProperty => nameof(UseOutlineColor);
    public static string FillSymbolStylesProperty => nameof(FillSymbolStyles);
    public static string SelectedFillSymbolStyleProperty => nameof(SelectedFillSymbolStyle);

    /// <summary>
    /// The stored color is converted with ColorHelper.ToColor, and SymbolIndex is cast straight to
    /// FillSymbolStyle without a range check.
    /// </summary>
    public SimpleFillSymbolViewModel(ISymbolDef symbolDef)
    {
        _duringInit = true;
        var color = ColorHelper.ToColor(symbolDef.Color);
        Init(color, (FillSymbolStyle)symbolDef.SymbolIndex, symbolDef.BorderColor, symbolDef.BorderWidth);
        SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
        SelectOutlineColorCommand = new RelayCommand(OnSelectOutlineColor);
    }

    public SimpleFillSymbolViewModel(Color color, short symbolIndex, int? borderColor, double? borderWidth)
    {
        _duringInit = true;
        Init(color, (FillSymbolStyle)symbolIndex, borderColor, borderWidth);
        SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
        SelectOutlineColorCommand = new RelayCommand(OnSelectOutlineColor);
    }

    /// <summary>
    /// With the defaults the symbol is Solid and has no outline; a null borderColor leaves the
    /// outline off, black and 1 wide.
    /// </summary>
    public SimpleFillSymbolViewModel(Color color, FillSymbolStyle style = FillSymbolStyle.Solid, int? borderColor = null, double? borderWidth = null)
    {
        Init(color, style, borderColor, borderWidth);
        SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
        SelectOutlineColorCommand = new RelayCommand(OnSelectOutlineColor);
    }

    public bool ShowSymbolPreview { get; set; }

    public double BorderWidth
    {
        get => _borderWidth;
        set
        {
            // Changes below 0.01 count as equal, so setting 1.005 over 1 is ignored: no
            // notification, no IsModified and no redraw.
            if (Math.Abs(_borderWidth - value) < 0.01)
                return;
            _borderWidth = value;
            OnPropertyChanged(BorderWidthProperty);
            IsModified = true;
            DrawSymbolPreview();
        }
    }

    public BitmapSource? SymbolPreviewImage
    {
        get => _symbolPreviewImage;
        set
        {
            if (_symbolPreviewImage == value)
                return;
            _symbolPreviewImage = value;
            OnPropertyChanged(SymbolPreviewImageProperty);
        }
    }

    public Color FillColor
    {
        get => _fillColor;
        set
        {
            if (_fillColor == value)
                return;
            _fillColor = value;
            OnPropertyChanged(FillColorProperty);
            DrawSymbolPreview();
            IsModified = true;
        }
    }

    /// <summary>
    /// Fill color in the integer form used by ISymbolDef.Color, the same conversion
    /// ReadSymbolValues applies.
    /// </summary>
    public int FillColorDbValue => _fillColor.ColorToDbColorValue();

    public Color BorderColor
    {
        get => _borderColor;
        set
        {
            if (_borderColor == value)
                return;
            _borderColor = value;
            OnPropertyChanged(BorderColorProperty);
            DrawSymbolPreview();
            IsModified = true;
        }
    }

    public int BorderColorDbValue => _borderColor.ColorToDbColorValue();

    public bool UseFillColor
    {
        get => _useFillColor;
        set
        {
            if (_useFillColor == value)
                return;
            _useFillColor = value;
            OnPropertyChanged(UseFillColorProperty);
            IsModified = true;
            // Toggling the fill also forces the style: on gives Solid and off gives Hollow,
            // replacing any hatch style. A hatch style therefore has to be set after this
            // property, as Init and SetSymbol do.
            SelectedFillSymbolStyle = _useFillColor ? FillSymbolStyle.Solid : FillSymbolStyle.Hollow;
            DrawSymbolPreview();
        }
    }

    public bool UseOutlineColor
    {
        get => _useOutlineColor;
        set
        {
            if (_useOutlineColor == value)
                return;
            _useOutlineColor = value;
            OnPropertyChanged(UseOutlineColorProperty);
            IsModified = true;
            DrawSymbolPreview();
        }
    }

    /// <summary>
    /// Filled by Init with every FillSymbolStyle value except NotSet, in enum order.
    /// </summary>
    public List<FillSymbolStyle> FillSymbolStyles { get; private set; }

    public FillSymbolStyle SelectedFillSymbolStyle
    {
        get => _selectedFillSymbolStyle;
        set
        {
            if (_selectedFillSymbolStyle == value)
                return;
            _selectedFillSymbolStyle = value;
            OnPropertyChanged(SelectedFillSymbolStyleProperty);
            DrawSymbolPreview();
            IsModified = true;
        }
    }

    public ICommand SelectOutlineColorCommand { get; }
    public ICommand SelectFillColorCommand { get; }

    /// <summary>
    /// Writes the editor state in the stored encoding: -1 in Color means no fill, and a null
    /// BorderColor and BorderWidth mean no outline. Any exception is logged and swallowed, which
    /// can leave symbolDef partly written.
    /// </summary>
    public override void ReadSymbolValues(ISymbolDef symbolDef)
    {
        try
        {
            if (UseFillColor)
                symbolDef.Color = FillColor.ColorToDbColorValue();
            else
                symbolDef.Color = -1;
            if (!UseOutlineColor)
            {
                symbolDef.BorderColor = null;
                symbolDef.BorderWidth = null;
            }
            else
            {
                symbolDef.BorderColor = BorderColor.ColorToDbColorValue();
                // The cast truncates, so a width of 2.7 is stored as 2; the preview is built from
                // these values too and so also draws a width of 2.
                symbolDef.BorderWidth = (int)BorderWidth;
            }


            symbolDef.SymbolIndex = (short)SelectedFillSymbolStyle;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Order matters: UseFillColor is set first and may switch the style to Solid or Hollow, and
    /// the symbol's own FillStyle is then applied over it. An outline is taken only when there is a
    /// BorderColor and a width above zero. Otherwise the outline is turned off, and the previous
    /// border color and width stay. Each setter redraws, so the preview can update several times
    /// here.
    /// </summary>
    public void SetSymbol(ISimpleFillSymbol simpleFillSymbol)
    {
        UseFillColor = simpleFillSymbol.Color != null;
        if (simpleFillSymbol.Color != null)
            FillColor = simpleFillSymbol.Color.Color;
        SelectedFillSymbolStyle = simpleFillSymbol.FillStyle;
        if (simpleFillSymbol.BorderColor != null && simpleFillSymbol.BorderWidth > 0)
        {
            BorderColor = simpleFillSymbol.BorderColor.Color;
            BorderWidth = simpleFillSymbol.BorderWidth;
            UseOutlineColor = true;
        }
        else
        {
            UseOutlineColor = false;
        }
    }

    /// <summary>
    /// Color is assigned only when the fill is on, and BorderColor is set to null when the outline
    /// is off; BorderWidth is then left as the new object has it.
    /// </summary>
    public ISymbol GetSymbol()
    {
        var symbol = new SimpleFillSymbol();
        if (UseFillColor)
            symbol.Color = new SymbolColor(FillColor);

        if (UseOutlineColor)
        {
            symbol.BorderColor = new SymbolColor(BorderColor);
            symbol.BorderWidth = (float)BorderWidth;
        }
        else
        {
            symbol.BorderColor = null;
        }

        symbol.FillStyle = SelectedFillSymbolStyle;
        return symbol;
    }

    void Init(Color color, FillSymbolStyle style, int? borderColor, double? borderWidth)
    {
        ShowSymbolPreview = true;
        // A new list on each Init, so the styles offered never include NotSet.
        FillSymbolStyles = [];
        foreach (var val in Enum.GetValues(typeof(FillSymbolStyle)))
            if ((int)val != (int)FillSymbolStyle.NotSet)
                FillSymbolStyles.Add((FillSymbolStyle)val);

        // Set before the fill flag so that the Hollow check below sees the requested style.
        SelectedFillSymbolStyle = style;
        FillColor = color;
        // Fill is on only for a color that is not fully transparent and a style that is not
        // Hollow. For example, Horizontal with an opaque color turns the fill on, which makes the
        // setter switch the style to Solid. If the flag already holds the computed value, the
        // setter returns early and leaves the style alone.
        UseFillColor = color.A > 0 && SelectedFillSymbolStyle != FillSymbolStyle.Hollow;
        // Restores the requested style after the fill flag may have replaced it, so Horizontal
        // from the example above ends as Horizontal again.
        SelectedFillSymbolStyle = style;
        if (borderColor.HasValue)
        {
            BorderColor = borderColor.Value.DbColorToColor();
            // A border color with no width gets a width of 1.
            BorderWidth = borderWidth ?? 1;
            UseOutlineColor = true;
        }
        else
        {
            // Without an outline, black and width 1 are still set so that turning the outline on
            // later starts from visible values.
            BorderColor = Colors.Black;
            UseOutlineColor = false;
            BorderWidth = 1;
        }

        _duringInit = false;
        DrawSymbolPreview();
        // Cleared last because the setters above have all set IsModified to true.
        IsModified = false;
    }

    /// <summary>
    /// Only a true DialogResult applies the picked color; false or null keeps the current one. The
    /// preview is redrawn either way.
    /// </summary>
    void OnSelectFillColor(object obj)
    {
        var colorPickerViewModel = new ColorPickerViewModel(FillColor, Strings.SelectColor, false);
        DialogService.Instance.ShowDialog<ColorPickerDialog>(this, colorPickerViewModel);
        if (colorPickerViewModel.DialogResult.GetValueOrDefault())
            FillColor = colorPickerViewModel.SelectedColor;
        DrawSymbolPreview();
    }

    void OnSelectOutlineColor(object obj)
    {
        var colorPickerViewModel = new ColorPickerViewModel(BorderColor, Strings.SelectColor, false);
        DialogService.Instance.ShowDialog<ColorPickerDialog>(this, colorPickerViewModel);
        if (colorPickerViewModel.DialogResult.GetValueOrDefault())
            BorderColor = colorPickerViewModel.SelectedColor;
        DrawSymbolPreview();
    }

    /// <summary>
    /// Renders a 70 by 30 pixel preview at 96 DPI. Any failure, whether a false result from
    /// RenderFillSymbol or an exception, leaves SymbolPreviewImage null.
    /// </summary>
    void DrawSymbolPreview()
    {
        // Skipped while Init runs, so partial states are never drawn.
        if (_duringInit)
            return;
        try
        {
            var bmp = new RenderTargetBitmap(70, 30, 96, 96, PixelFormats.Pbgra32);
            var fillSymbolDef = new SymbolDef();
            ReadSymbolValues(fillSymbolDef);
            SymbolPreviewImage = RenderFillSymbol(ref bmp, fillSymbolDef) ? bmp : null;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            SymbolPreviewImage = null;
        }
    }

    /// <summary>
    /// Draws symbolDef into bmp as a rounded rectangle inset by 2 on each side with corner radius
    /// 6. For the 70 by 30 preview the rectangle is (2, 2, 66, 26). If drawing throws, the
    /// exception is logged and false is returned; bmp itself is not replaced.
    /// </summary>
    public static bool RenderFillSymbol(ref RenderTargetBitmap bmp, ISymbolDef symbolDef)
    {
        try
        {
            var dv = new AliasedVisual();
            var dc = dv.RenderOpen();
            Brush? brush = null;
            Pen? pen = null;
            var fillStyle = (FillSymbolStyle)symbolDef.SymbolIndex;
            // No brush, and so no fill, when Color is -1 or the style is Hollow; a style with no
            // case below also leaves brush null.
            if (symbolDef.Color != -1 && fillStyle != FillSymbolStyle.Hollow)
            {
                var imgBrush = new SolidColorBrush((symbolDef.Color != -1 ? symbolDef.Color : 0).DbColorToColor());
                switch (fillStyle)
                {
                    case FillSymbolStyle.Solid:
                        brush = imgBrush;
                        break;
                    // Each hatch style tiles an 8 by 8 cell whose lines use a 1-wide pen in the
                    // fill color. Absolute viewport units fix the cell at 8 units whatever the
                    // rectangle size, and Stretch.None keeps the lines at their drawn size within
                    // the cell.
                    case FillSymbolStyle.Horizontal:
                    {
                        var tile = new LineGeometry(new Point(0, 0), new Point(8, 0));
                        brush = new DrawingBrush(new GeometryDrawing(null, new Pen(imgBrush, 1), tile))
                        {
                            TileMode = TileMode.Tile,
                            Stretch = Stretch.None,
                            Viewport = new Rect(0, 0, 8, 8),
                            ViewportUnits = BrushMappingMode.Absolute
                        };
                        break;
                    }
                    case FillSymbolStyle.Vertical:
                    {
                        var tile = new LineGeometry(new Point(0, 0), new Point(0, 8));
                        brush = new DrawingBrush(new GeometryDrawing(null, new Pen(imgBrush, 1), tile))
                        {
                            TileMode = TileMode.Tile,
                            Stretch = Stretch.None,
                            Viewport = new Rect(0, 0, 8, 8),
                            ViewportUnits = BrushMappingMode.Absolute
                        };
                        break;
                    }
                    // One line from the top-left to the bottom-right corner of each cell, so
                    // adjacent cells join into continuous diagonals 8 units apart.
                    case FillSymbolStyle.ForwardDiagonal:
                    {
                        var tile = new LineGeometry(new Point(0, 0), new Point(8, 8));
                        brush = new DrawingBrush(new GeometryDrawing(null, new Pen(imgBrush, 1), tile))
                        {
                            TileMode = TileMode.Tile,
                            Stretch = Stretch.None,
                            Viewport = new Rect(0, 0, 8, 8),
                            ViewportUnits = BrushMappingMode.Absolute
                        };
                        break;
                    }
                    case FillSymbolStyle.BackwardDiagonal:
                    {
                        // Mirror of ForwardDiagonal, running from the top-right to the bottom-left
                        // corner of each cell.
                        var tile = new LineGeometry(new Point(8, 0), new Point(0, 8));
                        brush = new DrawingBrush(new GeometryDrawing(null, new Pen(imgBrush, 1), tile))
                        {
                            TileMode = TileMode.Tile,
                            Stretch = Stretch.None,
                            Viewport = new Rect(0, 0, 8, 8),
                            ViewportUnits = BrushMappingMode.Absolute
                        };
                        break;
                    }
                    // Lines on the cell's left and top edges join across tiles into a grid of
                    // 8-unit squares.
                    case FillSymbolStyle.Cross:
                    {
                        var tile = new GeometryGroup();
                        tile.Children.Add(new LineGeometry(new Point(0, 0), new Point(0, 8)));
                        tile.Children.Add(new LineGeometry(new Point(0, 0), new Point(8, 0)));
                        brush = new DrawingBrush(new GeometryDrawing(null, new Pen(imgBrush, 1), tile))
                        {
                            TileMode = TileMode.Tile,
                            Stretch = Stretch.None,
                            Viewport = new Rect(0, 0, 8, 8),
                            ViewportUnits = BrushMappingMode.Absolute
                        };
                        break;
                    }
                    // Both cell diagonals, giving an X in every 8 by 8 cell.
                    case FillSymbolStyle.DiagonalCross:
                    {
                        var tile = new GeometryGroup();
                        tile.Children.Add(new LineGeometry(new Point(0, 0), new Point(8, 8)));
                        tile.Children.Add(new LineGeometry(new Point(0, 8), new Point(8, 0)));
                        brush = new DrawingBrush(new GeometryDrawing(null, new Pen(imgBrush, 1), tile))
                        {
                            TileMode = TileMode.Tile,
                            Stretch = Stretch.None,
                            Viewport = new Rect(0, 0, 8, 8),
                            ViewportUnits = BrushMappingMode.Absolute
                        };
                        break;
                    }
                }
            }

            // An outline is drawn only when there is a BorderColor; a null BorderWidth falls back
            // to a width of 1.
            if (symbolDef.BorderColor != null)
                pen = new Pen(
                    new SolidColorBrush(((int)symbolDef.BorderColor).DbColorToColor()),
                    symbolDef.BorderWidth ?? 1);
            dc.DrawRoundedRectangle(brush, pen, new Rect(2, 2, bmp.Width - 4, bmp.Height - 4), 6, 6);
            dc.Close();
            bmp.Render(dv);
            return true;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return false;
        }
    }

    /// <summary>
    /// Aliased edge mode turns off edge anti-aliasing, so the 1-wide hatch lines and the outline
    /// render as hard pixels instead of blurred ones.
    /// </summary>
    class AliasedVisual : DrawingVisual
    {
        public AliasedVisual()
        {
            VisualEdgeMode = EdgeMode.Aliased;
        }
    }
}
