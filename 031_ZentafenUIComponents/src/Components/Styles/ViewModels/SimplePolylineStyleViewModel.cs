/*
 * Holds the editable color and width of a single polyline style and keeps a 22 by 22 preview
 * bitmap in step with them. Each constructor seeds both values through Init from an existing
 * style, from a symbol definition, or with black at width 2. Only after that does Init enable
 * preview drawing and clear IsModified. Each real change to Color or Width then raises its change
 * notification, marks the model modified and redraws the preview. The redraw builds a fresh style
 * through ReadStyle and renders it as a horizontal line. SelectColorCommand opens a color picker
 * dialog and applies the picked color only when the dialog is confirmed.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using ColorMine.ColorSpaces;
using Zentafen.UIBase;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Style = Zentafen.Project.Scene.Style.Style;
using Zentafen.Common;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using UISU = Zentafen.SystemUtils;

namespace Zentafen.UIComponents.Components.Styles.ViewModels
{
  /// <summary>
  /// The simple polyline style view model class.
  /// </summary>
  public class SimplePolylineStyleViewModel : StyleBaseViewModel
  {
    #region members

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Windows.Media.Color _color;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showSymbolPreview;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BitmapSource _symbolPreviewImage;

    /// <summary>
    /// Starts true so the setter calls made inside Init skip rendering; Init clears it once both
    /// values are in place.
    /// </summary>
    private bool _duringInit = true;

    #endregion members

    #region constructors and destructor

    public SimplePolylineStyleViewModel() 
    { 
      Init();
      SelectColorCommand = new RelayCommand(SelectColorAction);
    }

    public SimplePolylineStyleViewModel(ISinglePolylineStyle pLineStyle) 
    { 
      Init(pLineStyle);
      SelectColorCommand = new RelayCommand(SelectColorAction);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SimplePolylineStyleViewModel" /> class.
    /// </summary>
    /// <param name="symbolDef">The symbol definition.</param>
    public SimplePolylineStyleViewModel(Zentafen.Db.Common.ISymbolDef symbolDef)
    {
      Init(null, symbolDef);
      SelectColorCommand = new RelayCommand(SelectColorAction);
    }

    #endregion constructors and destructor
    #region public properties

    public static string ColorProperty { get { return "Color"; } }
    public static string WidthProperty { get { return "Width"; } }
    public static string ShowSymbolPreviewProperty { get { return "ShowSymbolPreview"; } }
    public static string SymbolPreviewImageProperty { get { return "SymbolPreviewImage"; } }

    public System.Windows.Media.Color Color
    {
      get { return _color; }

      set
      {
        // Returning on an equal color avoids a needless redraw and keeps IsModified from being
        // set.
        if(_color == value)
          return;

        _color = value;
        OnPropertyChanged(ColorProperty);
        DrawSymbolPreview();
        IsModified = true;
      }
    }

    public double Width
    {
      get => _width;
      set
      {
        // Differences under 0.001 count as equal, e.g. setting 2.0005 while the width is 2 leaves
        // it at 2 and raises nothing.
        if(Math.Abs(_width - value) < 0.001)
          return;

        _width = value;
        OnPropertyChanged(WidthProperty);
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

    #endregion public properties

    #region commands

    public ICommand SelectColorCommand { get; }
    
    #endregion commands

    #region public methods

    public override Style ReadStyle()
    {
      // A new style object is built on every call from the current values, with the width narrowed
      // to float.
      var polyline = 
        new SinglePolylineStyle((float)Width, Color);

      return polyline;
    }

    #endregion methods
    #region private methods

    /// <summary>
    /// A given line style takes precedence over a symbol definition; when both are null the
    /// defaults are black at width 2.
    /// </summary>
    private void Init(ISinglePolylineStyle pLineStyle = null, Zentafen.Db.Common.ISymbolDef symbolDef = null)
    {
      if(pLineStyle != null)
      {
        Color = pLineStyle.Color.Color;
        Width = pLineStyle.Width;
      }
      else if(symbolDef != null)
      {
        Color = Zentafen.Imaging.ImgUtils.DbColorToColor(symbolDef.Color);
        Width = symbolDef.SymbolSize;
      }
      else
      {
        Color = System.Windows.Media.Colors.Black;
        Width = 2d;
      }

      // The flag is cleared before the draw so that this call actually renders, and IsModified is
      // reset last because the setters above set it to true.
      _duringInit = false;
      DrawSymbolPreview();
      IsModified = false;
    }

    private void DrawSymbolPreview()
    {
      if(_duringInit)   // _duringInit suppresses the rendering within the constructor
        return;
      
      try
      {
        // A 22 by 22 bitmap at 96 dpi, so each drawing unit maps to one device pixel.
        var bmp = new RenderTargetBitmap(22, 22, 96, 96, PixelFormats.Pbgra32);
        var pSingleLineStyle = ReadStyle() as ISinglePolylineStyle;
        // When rendering reports failure the image becomes null, and the line below then hides the
        // preview.
        SymbolPreviewImage = RenderSimplePolygonStyle(ref bmp, pSingleLineStyle)
          ? bmp
          : null;

        ShowSymbolPreview = SymbolPreviewImage != null;
      }
      catch(Exception ex)
      {
        // Any exception while building or rendering the preview is logged and the image is
        // dropped.
        Zentafen.SystemUtils.Kernel32.DebugLog(ex.ToString());
        SymbolPreviewImage = null;
      }
    }

    private void SelectColorAction(object param)
    {
      var picker = new ColorPickerViewModel(Color, Zentafen.Translations.Strings.SelectColor, false);
      var diaRes = DialogService.Instance.ShowDialog<ColorPickerDialog>(this, picker);
      // A cancelled or closed dialog returns false or null, leaving the current color untouched.
      if(diaRes.HasValue && diaRes.Value == true)
      {
        Color = picker.SelectedColor;
        DrawSymbolPreview();
      }
    }

    #endregion private methods

    /// <summary>
    /// Draws the style as a horizontal line across the bitmap's middle, inset 2 units at each end,
    /// e.g. from (2, 11) to (20, 11) on a 22 by 22 bitmap, with the pen as thick as the style
    /// width. Returns false after logging if anything throws.
    /// </summary>
    public static bool RenderSimplePolygonStyle(ref RenderTargetBitmap bmp, ISinglePolylineStyle pLineStyle)
    {
      try
      {
        var brush = new SolidColorBrush(pLineStyle.Color.Color);

        var dv = new DrawingVisual();
        var dc = dv.RenderOpen();

        var h = bmp.Height / 2;

        var pen = new Pen(brush, pLineStyle.Width);
        StyleBaseViewModel.DrawingGuidedLine(dc, pen, new System.Windows.Point(2, h), new System.Windows.Point(bmp.Width - 2, h));

        dc.Close();

        bmp.Render(dv);

        return true;
      }
      catch(System.Exception ex)
      {
        UISU.Kernel32.DebugLog(ex.ToString());
        return false;
      }
    }

  }
}
