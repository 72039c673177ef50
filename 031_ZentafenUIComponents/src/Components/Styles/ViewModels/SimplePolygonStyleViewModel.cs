/*
 * Loads a polygon style in Init from an ISinglePolygonStyle, an ISymbolDef or defaults, and hands
 * the edited result back through ReadStyle. The user can switch fill and outline on and off, pick
 * either colour through one command and change the outline width. Each value setter redraws the
 * preview by passing the output of ReadStyle to the public static RenderSimplePolygonStyle,
 * skipping the redraw while _duringInit is set. Turning the outline off drops its colour and width
 * from the returned style but keeps them in the editor.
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

/// <summary>
/// Edits a polygon style: an optional fill, an optional outline and its width. A 48x24 rectangle
/// serves as the preview. The style setters mark the model modified, and IsModified is cleared
/// after Init.
/// </summary>
public class SimplePolygonStyleViewModel : StyleBaseViewModel
{
    public static string UseFillColorProperty => "UseFillColor";
    public static string FillColorProperty => "FillColor";
    public static string PointShapeStylesProperty => "PointShapeStyles";
    public static string SelectedPointShapeEnumProperty => "SelectedPointShapeEnum";
    public static string UseOutlineColorProperty => "UseOutlineColor";
    public static string OutlineColorProperty => "OutlineColor";
    public static string OutlineWidthProperty => "OutlineWidth";
    public static string ShowSymbolPreviewProperty => "ShowSymbolPreview";
    public static string SymbolPreviewImageProperty => "SymbolPreviewImage";
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _useFillColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _fillColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<EnumViewModel> _pointSymbolStyles;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _outlineWidth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Color _outlineColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showSymbolPreview;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BitmapSource _symbolPreviewImage;

    public bool UseFillColor
    {
        get => _useFillColor;
        set
        {
            // This setter has no equality check, so any assignment marks the style as changed.
            _useFillColor = value;
            OnPropertyChanged(UseFillColorProperty);
            DrawSymbolPreview();
            IsModified = true;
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
        get => (PointShape)SelectedPointShapeEnum.Value;
        set => SelectedPointShapeEnum = PointShapeStyles.FirstOrDefault(ps=>((PointShape)ps.Value) == value);
    }

    private bool _useOutlineColor;
    /// <summary>
    /// The equality check means that assigning the current value neither redraws nor marks the
    /// model modified.
    /// </summary>
    public bool UseOutlineColor
    {
        get => _useOutlineColor; 
        set
        {
            if (_useOutlineColor == value)
                return;
            _useOutlineColor = value;
            OnPropertyChanged(UseOutlineColorProperty);
            DrawSymbolPreview();
            IsModified = true;
        }
    }

    public Color OutlineColor
    {
        get => _outlineColor;
        set
        {
            if (_outlineColor == value)
                return;
            _outlineColor = value;
            OnPropertyChanged(OutlineColorProperty);
            DrawSymbolPreview();
            IsModified = true;
        }
    }
    
    public double OutlineWidth
    {
        get => _outlineWidth;
        set
        {
            // Changes under 0.001 count as none; for example, going from 1 to 1.0004 is ignored.
            if (Math.Abs(_outlineWidth - value) < 0.001)
                return;
            _outlineWidth = value;
            OnPropertyChanged(OutlineWidthProperty);
            IsModified = true;
            DrawSymbolPreview();
        }
    }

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
    /// While this is true, DrawSymbolPreview returns at once, so the many setter calls in Init
    /// render nothing.
    /// </summary>
    private bool _duringInit = true;

    public SimplePolygonStyleViewModel()
    {
        Init();
        SelectColorCommand = new RelayCommand(SelectColorAction);
    }

    public SimplePolygonStyleViewModel(ISinglePolygonStyle polyStyle)
    {
        Init(polyStyle);
        SelectColorCommand = new RelayCommand(SelectColorAction);
    }

    public SimplePolygonStyleViewModel(ISymbolDef symbolDef)
    {
        Init(null, symbolDef);
        SelectColorCommand = new RelayCommand(SelectColorAction);
    }

    /// <summary>
    /// Sets the outline off first, so a loaded source turns it on only when it has a usable border.
    /// The setters here raise IsModified, so it is cleared as the last step.
    /// </summary>
    private void Init(ISinglePolygonStyle polyStyle = null, ISymbolDef symbolDef = null)
    {
        var pss = new List<EnumViewModel>();
        pss.Add(new EnumViewModel(PointShape.Sphere.ToName(), PointShape.Sphere));
        pss.Add(new EnumViewModel(PointShape.SquareBox.ToName(), PointShape.SquareBox));
        pss.Add(new EnumViewModel(PointShape.Diamond.ToName(), PointShape.Diamond));
        PointShapeStyles = pss;
        
        UseOutlineColor = false;

        if (polyStyle != null)
        {
            // A missing fill or border colour still leaves black in the editor, so switching that
            // option on later has a colour to show. The outline is on only with both a border
            // colour and a width above 0; a border colour with width 0 loads as outline off.
            UseFillColor = polyStyle.FillColor != null;
            FillColor = polyStyle.FillColor?.Color ?? Colors.Black;
            OutlineWidth = polyStyle.BorderWidth;
            OutlineColor = polyStyle.BorderColor?.Color ?? Colors.Black;
            UseOutlineColor = polyStyle.BorderColor != null && polyStyle.BorderWidth > 0;
        }
        else if (symbolDef != null)
        {
            // The symbol's colour is loaded as the fill, and fill is on unless the symbol is hollow.
            UseFillColor = (FillSymbolStyle)symbolDef.SymbolIndex != FillSymbolStyle.Hollow;
            FillColor = symbolDef.Color.DbColorToColor();
            // Both border values are nullable and both must be present; otherwise the outline
            // stays off with width 1.
            if (symbolDef.BorderWidth != null && symbolDef.BorderColor != null)
            {
                UseOutlineColor = true;
                OutlineWidth = symbolDef.BorderWidth.Value;
                OutlineColor = symbolDef.BorderColor.Value.DbColorToColor();
            }
            else
            {
                OutlineWidth = 1;
            }
        }
        else
        {
            FillColor = Colors.Black;
            SelectedPointShape = PointShape.Sphere;
            OutlineWidth = 1;
            OutlineColor = Colors.Black;
        }

        // When the outline is off, the width becomes 1, so switching the outline on never starts
        // from a loaded width of 0. ReadStyle writes 0 in the off case anyway.
        if (!UseOutlineColor)
        {
            OutlineWidth = 1;
        }
        
        _duringInit = false;

        DrawSymbolPreview();
        
        IsModified = false;
    }

    /// <summary>
    /// Uses a fixed 48x24 bitmap at 96 dpi, whatever the outline width. A failed render or any
    /// exception leaves SymbolPreviewImage null.
    /// </summary>
    private void DrawSymbolPreview()
    {
        if (_duringInit)
            return;
        try
        {
            var bmp = new RenderTargetBitmap(
                48, 24, 96, 96, PixelFormats.Pbgra32);

            var ptStyle = ReadStyle() as ISinglePolygonStyle;
            SymbolPreviewImage = RenderSimplePolygonStyle(ref bmp, ptStyle) ? bmp : null;
            ShowSymbolPreview = SymbolPreviewImage != null;
        }
        catch (Exception err)
        {
            Kernel32.DebugLog(err.ToString());
            SymbolPreviewImage = null;
        }
    }

    private void SelectColorAction(object param)
    {
        // One command serves both colours. The parameter string "Fill" picks the fill colour,
        // while "Outline", null or any non-string value picks the outline colour.
        var isFill = (param as string ?? "Outline") == "Fill";
        var selCol = new ColorPickerViewModel(isFill? FillColor : OutlineColor, Strings.SelectColor, false);
        var dialogResult = DialogService.Instance.ShowDialog<ColorPickerDialog>(this, selCol);
        
        // Only a true dialog result applies the pick; a false or null result returns.
        if (!dialogResult.HasValue || !dialogResult.Value) 
            return;
        
        if (isFill)
            FillColor = selCol.SelectedColor;
        else
            OutlineColor = selCol.SelectedColor;
        
        // Redraws even when the picked colour equals the old one, a case the colour setters skip.
        DrawSymbolPreview();
    }

    /// <summary>
    /// With the outline off, the style gets width 0 and no border colour, whatever OutlineWidth and
    /// OutlineColor hold; with the fill off, the fill is null. So outline off and fill on with red
    /// gives width 0, a null border and a red fill.
    /// </summary>
    public override Style ReadStyle()
    {
        if (UseOutlineColor)
        {
            return new SinglePolygonStyle((float)OutlineWidth, OutlineColor, UseFillColor ? FillColor : null);
        }

        return new SinglePolygonStyle(0, null, UseFillColor ? FillColor : null);
    }

    public ICommand SelectColorCommand { get; }
    
    /// <summary>
    /// Fills only when the style has a fill colour, leaving the interior transparent otherwise. It
    /// strokes only when there is a border colour, using BorderWidth as the thickness, and any
    /// exception is logged and returns false.
    /// </summary>
    public static bool RenderSimplePolygonStyle(ref RenderTargetBitmap bmp, ISinglePolygonStyle polyStyle)
    {
        try
        {
            var renderBrush = polyStyle.FillColor != null ? new SolidColorBrush(polyStyle.FillColor.Color) : null;
            var square = new Rectangle
            {
                SnapsToDevicePixels = true,
                Fill = renderBrush
            };
            if (polyStyle.BorderColor != null)
            {
                square.Stroke = new SolidColorBrush(polyStyle.BorderColor.Color);
                square.StrokeThickness = polyStyle.BorderWidth;
            }

            // The rectangle starts 4 in from the left and top and spans the bitmap size minus 4.
            // On 48x24 it covers x 4 to 48 and y 4 to 24, with no margin on the right and bottom.
            square.Measure(new Size(bmp.Width - 4, bmp.Height - 4));
            square.Arrange(new Rect(4, 4, bmp.Width - 4, bmp.Height - 4));
            bmp.Render(square);
            return true;
        }
        catch (Exception err)
        {
            Kernel32.DebugLog(err.ToString());
            return false;
        }
    }
}
