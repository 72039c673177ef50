/*
 * Backs an editor for a character marker symbol: a font, a glyph in it, a fill color, a size and
 * map-space offsets, plus a rendered preview. Setting the font or fill color renders a thumbnail
 * for every glyph index reachable from the font's character map. Assigning that list to Symbols
 * re-selects the glyph by Unicode value. The selected glyph, size and color drive
 * DrawSymbolPreview. Both thumbnails and preview go through RenderFontSymbol, which draws one
 * GlyphRun into a RenderTargetBitmap taken from a static cache shared by all instances.
 * ReadSymbolValues, SetSymbol and GetSymbol copy values to and from stored or library symbol
 * objects.
 */
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Project;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;
using PixelFormat = System.Windows.Media.PixelFormat;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

/// <summary>
/// FOR Character MARKER SYMBOLS ONLY: Show preview only for character symbol types
/// </summary>
public class CharacterSymbolViewModel : SymbolBaseViewModel
{
  /// <summary>
  /// Cache of render targets keyed "width_height_border", shared by every instance. A cached target
  /// is cleared and reused on the next render of the same size, so RenderFontSymbol hands back the
  /// ToBitmapImage result rather than the target itself.
  /// </summary>
  private static readonly SortedList<string, RenderTargetBitmap> _slRenderBitmaps = new();

  public CharacterSymbolViewModel(ISymbolDef symbolDef)
  {
    var clr = symbolDef.Color.ToColor();
    // The stored SymbolIndex is passed both as the glyph index and, through a ushort cast, as the
    // Unicode value. Because the Unicode value is never null here, Init looks the glyph up by
    // Unicode value.
    Init(clr, symbolDef.SymbolSize, symbolDef.Font, symbolDef.SymbolIndex, (ushort)symbolDef.SymbolIndex);
  }

  public CharacterSymbolViewModel(Color backColor, double symbolSize, string fontName, int? unicodeValue = null)
  {
    // With no Unicode value, Init falls back to looking the glyph up by index 0.
    Init(backColor, symbolSize, fontName, 0, unicodeValue);
  }

  /// <summary>
  /// Show preview only for character symbol types
  /// </summary>
  public bool ShowSymbolPreview { get; set; }

  public static string ShowSymbolPreviewProperty => nameof(ShowSymbolPreview);

  #region Size: SymbolSize

  private double _symbolSize;

  /// <summary>
  /// Changes smaller than Tolerance (0.0001) are ignored. A real change redraws only the preview;
  /// thumbnails keep their fixed 25-pixel size.
  /// </summary>
  public double SymbolSize {
    get => _symbolSize;
    set {
      if (Math.Abs(_symbolSize - value) < Tolerance) {
        return; // Prevent repeated raising of changed event if value is the same
      }

      _symbolSize = value;
      OnPropertyChanged(SymbolSizeProperty);
      IsModified = true;
      DrawSymbolPreview();
    }
  }

  public static string SymbolSizeProperty => nameof(SymbolSize);

  #endregion Size: SymbolSize

  #region Offset: OffsetX (Map Space X,Y axis: West <- East and South <- North directions!)

  private double _offsetX;

  /// <summary>
  /// Map Space X,Y axis, with X = West <- East and Y = South <- North directions!
  /// </summary>
  public double OffsetX {
    get => _offsetX;
    set {
      if (Math.Abs(_offsetX - value) < Tolerance) {
        return; // Prevent repeated raising of changed event if value is the same
      }

      _offsetX = value;
      OnPropertyChanged(OffsetXProperty);
      IsModified = true;
    }
  }

  public static string OffsetXProperty => nameof(OffsetX);

  #endregion Offset: OffsetX (Map Space X,Y axis: West <- East and South <- North directions!)

  #region Offset: OffsetY (Map Space X,Y axis: West <- East and South <- North directions!)

  private double _offsetY;

  /// <summary>
  /// Map Space X,Y axis, with X = West <- East and Y = South <- North directions!
  /// </summary>
  public double OffsetY {
    get => _offsetY;
    set {
      if (Math.Abs(_offsetY - value) < Tolerance) {
        return; // Prevent repeated raising of changed event if value is the same
      }

      _offsetY = value;
      OnPropertyChanged(OffsetYProperty);
      IsModified = true;
    }
  }

  public static string OffsetYProperty => nameof(OffsetY);

  #endregion Offset: OffsetY (Map Space X,Y axis: West <- East and South <- North directions!)

  #region Symbol

  private BitmapSource? _symbolPreviewImage;

  public BitmapSource? SymbolPreviewImage {
    get => _symbolPreviewImage;
    set {
      if (ReferenceEquals(_symbolPreviewImage, value)) {
        return;
      }

      _symbolPreviewImage = value;
      OnPropertyChanged(SymbolPreviewImageProperty);
    }
  }

  public static string SymbolPreviewImageProperty => nameof(SymbolPreviewImage);

  #endregion Symbol

  #region Symbols

  private List<FontSymbol>? _symbols;

  /// <summary>
  /// Replacing the list re-selects in this order: the previously selected Unicode value, then the
  /// one given at construction, then the first item, or null if the list is empty. For example, if
  /// the old selection was 0x41 and the new font has no glyph for it, the first thumbnail becomes
  /// selected.
  /// </summary>
  public List<FontSymbol>? Symbols {
    get => _symbols;
    set {
      if (ReferenceEquals(_symbols, value)) {
        return;
      }

      _symbols = value;
      // Captured before raising the change event, since handlers may change the selection.
      var unicodeValue = _selectedSymbol?.UnicodeValue;
      OnPropertyChanged(SymbolsProperty);

      // The SelectedSymbol setter always sets IsModified, so the earlier flag is saved here and
      // restored below; a list rebuild alone does not mark the symbol as modified.
      var isModified = IsModified;
      var symbol = _symbols?.FirstOrDefault(sym => sym.UnicodeValue == unicodeValue);

      // _startUnicodeValue is consumed on first use, so later list rebuilds no longer fall back to
      // it.
      if (symbol == null && _startUnicodeValue != null) { // take initial one if no current one
        symbol = _symbols?.FirstOrDefault(sym => sym.UnicodeValue == _startUnicodeValue);
        _startUnicodeValue = null;
      }

      SelectedSymbol = symbol ?? _symbols?.FirstOrDefault();
      IsModified = isModified;
    }
  }

  public static string SymbolsProperty => nameof(Symbols);

  #endregion Symbols

  #region SelectedSymbol

  private FontSymbol? _selectedSymbol;

  public FontSymbol? SelectedSymbol {
    get => _selectedSymbol;
    set {
      if (ReferenceEquals(_selectedSymbol, value)) {
        return;
      }

      _selectedSymbol = value;
      OnPropertyChanged(SelectedSymbolProperty);
      // Keeps the glyph index used by DrawSymbolPreview, or -1 when nothing is selected.
      _symbolIndex = _selectedSymbol != null ? (int)_selectedSymbol.SymbolIndex : -1;

      if (!_holdDrawPreview) {
        DrawSymbolPreview();
      }

      // On a null selection the previous Unicode value is kept, so the persisted value survives a
      // list with no match.
      if (_selectedSymbol != null) {
        SelectedSymbolUnicodeValue = _selectedSymbol.UnicodeValue;
      }

      IsModified = true;
    }
  }

  /// <summary>
  /// Raises no change event. ReadSymbolValues and GetSymbol persist this value, not SelectedSymbol.
  /// </summary>
  public int SelectedSymbolUnicodeValue { get; set; }

  public static string SelectedSymbolProperty => nameof(SelectedSymbol);

  #endregion SelectedSymbol

  #region Font: Fonts, SelectedFont

  /// <summary>
  /// Filled lazily by the Fonts getter and keyed by family Source, so Fonts lists families in name
  /// order.
  /// </summary>
  private SortedList<string, FontFamily>? _slFonts;

  /// <summary>
  /// Maps each glyph index to the first Unicode value found for it. It is set back to null whenever
  /// the font changes, so RenderFontSymbols rebuilds it for the new font.
  /// </summary>
  private SortedList<ushort, int>? _slSymbolIndexes;

  public IList<FontFamily> Fonts {
    get {
      if (_slFonts == null) {
        _slFonts = LoadFonts();
      }

      return _slFonts.Values;
    }
  }

  private FontFamily _selectedFont;

  public FontFamily SelectedFont {
    get => _selectedFont;
    set {
      if (ReferenceEquals(_selectedFont, value)) {
        return;
      }

      _selectedFont = value;
      OnPropertyChanged(SelectedFontProperty);
      // Cleared before rendering so the thumbnail list is built from the new font's character map,
      // not the old one.
      _slSymbolIndexes = null;
      IsModified = true;

      using (new AutoLogSession("RenderFontSymbols() on font change")) {
        // Renders 25x28 thumbnails. RenderFontSymbols then assigns Symbols, whose setter
        // re-selects the glyph and redraws the preview.
        RenderFontSymbols(25, 28);
      }
    }
  }

  public static string SelectedFontProperty => nameof(SelectedFont);

  #endregion Font: Fonts, SelectedFont

  #region FillColor, DbFillColor

  private Color _fillColor;

  public Color FillColor {
    get => _fillColor;
    set {
      if (_fillColor == value) {
        return;
      }

      _fillColor = value;
      OnPropertyChanged(FillColorProperty);

      using (new AutoLogSession("RenderFontSymbols() on color change")) {
        // Thumbnails are drawn in the fill color, so every color change re-renders the whole list.
        RenderFontSymbols(25, 28);
      }
      if (!_holdDrawPreview) {
        DrawSymbolPreview();
      }
      IsModified = true;
    }
  }

  public int DbFillColor => FillColor.ColorToDbColorValue();

  public static string FillColorProperty => nameof(FillColor);

  public ICommand SelectFillColorCommand { get; private set; } = null!;

  #endregion FillColor, DbFillColor

  /// <summary>
  /// Writes backing fields directly so no setter triggers rendering during construction. On a fresh
  /// instance _symbols is still null, so the glyph lookup yields null and no preview is drawn. The
  /// Unicode value is then kept in _startUnicodeValue, so the first assignment of Symbols can
  /// select it.
  /// </summary>
  private void Init(Color color, double symbolSize, string font,
    short symbolIndex, int? unicodeValue)
  {
    _holdDrawPreview = true;
    ShowSymbolPreview = true;
    SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
    _fillColor = color;
    _symbolSize = symbolSize;
    _selectedFont = GetFontByName(font);
    _selectedSymbol = unicodeValue != null
      ? SymbolByUnicodeValue((int)unicodeValue)
      : SymbolByIndex(symbolIndex);

    _startUnicodeValue = unicodeValue;
    _symbolIndex = symbolIndex;
    // DrawSymbolPreview does nothing until this flag is cleared; before this point _duringInit
    // holds its initial value of true.
    _duringInit = false;
    _holdDrawPreview = false;

    if (_selectedSymbol != null) {
      DrawSymbolPreview();
    }

    // Construction itself never counts as a modification.
    IsModified = false;
  }

  public override void ReadSymbolValues(ISymbolDef symbolDef)
  {
    // An exception is logged and swallowed, so any fields assigned before it stay written to
    // symbolDef.
    try {
      symbolDef.Color = FillColor.ColorToDbColorValue();
      symbolDef.Font = SelectedFont.Source;
      // Stores the Unicode value, not the glyph index, narrowed to short; values above 32767 wrap
      // to negative numbers, which readers turn back with a ushort cast.
      symbolDef.SymbolIndex = (short)SelectedSymbolUnicodeValue;
      symbolDef.SymbolSize = SymbolSize;
      symbolDef.OffsetX = OffsetX;
      symbolDef.OffsetY = OffsetY;
      symbolDef.Type = SymbolDef.TypeName_CharacterMarkerSymbol;
    } catch (Exception ex) {
      Kernel32.DebugLog(ex.ToString());
    }
  }

  /// <summary>
  /// Sets fields directly and raises notifications by hand, so the thumbnails are rendered once
  /// rather than once per changed setter. _holdDrawPreview stops the preview from being drawn while
  /// the state is only partly applied.
  /// </summary>
  public void SetSymbol(ICharacterMarkerSymbol charMarkerSymbol)
  {
    try {
      _holdDrawPreview = true;
      _fillColor = charMarkerSymbol.Color.Color;
      _symbolSize = charMarkerSymbol.Size;
      _selectedFont = GetFontByName(charMarkerSymbol.Font);
      _slSymbolIndexes = null;
      OnPropertyChanged(FillColorProperty);
      OnPropertyChanged(SymbolSizeProperty);
      OnPropertyChanged(SelectedFontProperty);

      using (new AutoLogSession("RenderFontSymbols() on color change")) {
        // Must run before the glyph lookup below, because SymbolByUnicodeValue searches the
        // freshly rendered _symbols list.
        RenderFontSymbols(25, 28);
      }

      // A null CharacterIndex is looked up as 0. If the font has no such glyph, the selection
      // becomes null and SelectedSymbolUnicodeValue keeps its old value.
      _selectedSymbol = SymbolByUnicodeValue(charMarkerSymbol.CharacterIndex ?? 0);
      OnPropertyChanged(SelectedSymbolProperty);

      if (_selectedSymbol != null) {
        SelectedSymbolUnicodeValue = _selectedSymbol.UnicodeValue;
      }

      // These go through the setters, so unlike the fields above they mark the view model as
      // modified.
      OffsetX = charMarkerSymbol.XOffset;
      OffsetY = charMarkerSymbol.YOffset;
      _holdDrawPreview = false;
      DrawSymbolPreview();
    } catch (Exception ex) {
      Kernel32.DebugLog(ex.ToString());
    } finally {
      _holdDrawPreview = false;
    }
  }

  /// <summary>
  /// Builds a new object on each call; the size is narrowed from double to float.
  /// </summary>
  public ICharacterMarkerSymbol GetSymbol()
  {
    return new CharacterMarkerSymbol {
      Color = new SymbolColor(_fillColor),
      Size = (float)SymbolSize,
      Font = SelectedFont.Source,
      CharacterIndex = SelectedSymbolUnicodeValue,
      XOffset = OffsetX,
      YOffset = OffsetY
    };
  }

  /// <summary>
  /// The constructors never render thumbnails, so this builds them on first use. It returns early
  /// whenever the list already has items. The preview is drawn afterwards because the selection is
  /// only resolved when Symbols is assigned.
  /// </summary>
  internal void RenderSymbolsIfNeeded()
  {
    if (_symbols != null && _symbols.Count != 0) {
      return;
    }

    using (new AutoLogSession("RenderFontSymbols() on StartRendering()")) {
      RenderFontSymbols(25, 28);
    }

    DrawSymbolPreview();
  }

  #region Internals

  /// <summary>
  /// Starts true and is cleared once, at the end of Init.
  /// </summary>
  private bool _duringInit = true;

  private const double Tolerance = 0.0001;

  private int _symbolIndex;

  /// <summary>
  /// Unicode value from construction, waiting for the first thumbnail list that contains it.
  /// </summary>
  private int? _startUnicodeValue;

  /// <summary>
  /// Suppresses DrawSymbolPreview from setters while several fields are being changed together.
  /// </summary>
  private bool _holdDrawPreview;


  private void OnSelectFillColor(object? obj)
  {
    // An accepted color goes through the FillColor setter, which re-renders the thumbnails. The
    // preview below is redrawn whether or not the dialog was accepted.
    var dialog = new ColorPickerViewModel(FillColor, Strings.SelectColor, false);
    DialogService.Instance.ShowDialog<ColorPickerDialog>(this, dialog);
    if (dialog.DialogResult == true) {
      FillColor = dialog.SelectedColor;
    }

    // ReDraw preview
    DrawSymbolPreview();
  }

  /// <summary>
  /// Keeps system families whose Source matches a few fixed exact names or prefixes, or contains
  /// "Symbol" in any case. The two branches are exclusive, so each family is added at most once per
  /// pass.
  /// </summary>
  private SortedList<string, FontFamily> LoadFonts()
  {
    _slFonts = new SortedList<string, FontFamily>();
    foreach (var font in System.Windows.Media.Fonts.SystemFontFamilies) {
      if (font.Source == "Intrasis" || font.Source.StartsWith("ESRI") || font.Source.StartsWith("Wingdings")) {
        _slFonts.Add(font.Source, font);
      } else if (font.Source switch {
        "Symbol" => true,
        "Webdings" => true,
        _ => false
      } || font.Source.Contains("Symbol", StringComparison.CurrentCultureIgnoreCase)) {
        _slFonts.Add(font.Source, font);
      }
    }

    return _slFonts;
  }

  private void DrawSymbolPreview()
  {
    // The preview needs both a font and a selected glyph, and is skipped while construction is
    // still in progress.
    if (_duringInit || SelectedFont == null || SelectedSymbol == null) {
      return;
    }

    // Passes no Unicode value, so the glyph is drawn from the stored glyph index _symbolIndex.
    SymbolPreviewImage = RenderCharacterMarkerSymbol(
      SelectedFont, _symbolIndex, SymbolSize, FillColor, null);
  }

  private static RenderTargetBitmap GetRenderTargetBitmap(int width, int height, int bitmapBorder)
  {
    // For example, 25, 28 and 2 give key "25_28_2" and a 27x30 target at 96 DPI. A repeat request
    // for the same key clears and returns that same target.
    string key = $"{width}_{height}_{bitmapBorder}";
    if (!_slRenderBitmaps.ContainsKey(key)) {
      var renderTargetBmp = new RenderTargetBitmap(width + bitmapBorder, height + bitmapBorder,
        96, 96, PixelFormats.Pbgra32);

      _slRenderBitmaps.Add(key, renderTargetBmp);
    } else {
      _slRenderBitmaps[key].Clear();
    }

    return _slRenderBitmaps[key];
  }

  /// <summary>
  /// Centres one glyph's ink box in a square of side devicePelWidth and returns an image, or null
  /// on any error. advanceWidths is read and written: its first entry chooses the layout and is
  /// overwritten with the scaled advance width. A Unicode value absent from the map, or a glyph
  /// index the font lacks, makes a lookup throw, and the catch turns that into null.
  /// </summary>
  private static BitmapSource? RenderFontSymbol(int width, int height, int bitmapBorder,
    GlyphTypeface glyphTypeface, double size, double[] advanceWidths,
    SolidColorBrush solidBrush, int xDpi, ushort symbolIndex, int? unicodeValue)
  {
    try {
      // get symbolIndex from unicodeValue
      if (unicodeValue != null) {
        if (!glyphTypeface.CharacterToGlyphMap.ContainsKey((int)unicodeValue)) {
          throw new ApplicationException($"Unicode value {unicodeValue} does not exist in font!");
        }

        symbolIndex = glyphTypeface.CharacterToGlyphMap[(int)unicodeValue];
      }

      var symbolAdvWidth = glyphTypeface.AdvanceWidths[symbolIndex];
      var symbolAdbHeight = glyphTypeface.AdvanceHeights[symbolIndex];
      var symbolTopBearing = glyphTypeface.TopSideBearings[symbolIndex];
      var symbolBottomBearing = glyphTypeface.BottomSideBearings[symbolIndex];
      var symbolLeftBearing = glyphTypeface.LeftSideBearings[symbolIndex];
      var symbolRightBearing = glyphTypeface.RightSideBearings[symbolIndex];
      var symbolDistToBottom = glyphTypeface.DistancesFromHorizontalBaselineToBlackBoxBottom[symbolIndex];

      // Horizontal and vertical centre of the glyph's ink box, in em units relative to the advance
      // origin and the baseline.
      var symbolBoundsY = (symbolAdbHeight - symbolTopBearing - symbolBottomBearing) / 2 - symbolDistToBottom;
      var symbolBoundsX = (symbolAdvWidth - symbolLeftBearing - symbolRightBearing) / 2 + symbolLeftBearing;

      // An incoming value of 1.0 marks a thumbnail call and keeps the bare width. Otherwise the
      // border is added: a preview of size 20 renders 22 wide.
      var bitmapWidth = Math.Abs(advanceWidths[0] - 1) < Tolerance ? width : width + bitmapBorder;

      double xDPIf = xDpi;
      var devicePelWidth = bitmapWidth / xDPIf * 96;
      // Scales the em so the given advance fills the width. For a thumbnail at 96 DPI this is
      // 25/1.0 = 25. For a preview with advance 0.5 it is 22/0.5 = 44.
      var emSizeScale = devicePelWidth / advanceWidths[0];

      var origin = new Point(
        devicePelWidth / 2 - symbolBoundsX * emSizeScale,
        devicePelWidth / 2 + symbolBoundsY * emSizeScale);

      var advanceWidth = glyphTypeface.AdvanceWidths[symbolIndex] * size;
      // The caller's array now holds this value, which is why RenderFontSymbols resets it to 1.0
      // before each glyph.
      advanceWidths[0] = advanceWidth;

      var drawingVisual = new DrawingVisual();
      using (var dc = drawingVisual.RenderOpen()) {
        var glyphRun = new GlyphRun(xDpi);
        ((ISupportInitialize)glyphRun).BeginInit();
        glyphRun.GlyphTypeface = glyphTypeface;
        glyphRun.FontRenderingEmSize = emSizeScale;
        glyphRun.GlyphIndices = new[] { symbolIndex };
        glyphRun.BaselineOrigin = origin;
        glyphRun.AdvanceWidths = new[] { advanceWidth };
        ((ISupportInitialize)glyphRun).EndInit();

        dc.DrawGlyphRun(solidBrush, glyphRun);
      }

      var rtb = GetRenderTargetBitmap(width, height, bitmapBorder);
      rtb.Render(drawingVisual);

      // RenderFontSymbols keeps this only through an "as BitmapImage" cast, so a result of any
      // other type becomes a null thumbnail image.
      return rtb.ToBitmapImage();
    }
    catch (Exception ex) {
      Kernel32.DebugLog(ex.ToString());
      return null;
    }
  }

  /// <summary>
  /// Uses the glyph typeface of the font's first typeface and renders one thumbnail per key of
  /// _slSymbolIndexes, in ascending glyph order. Without a main window or composition target it
  /// returns before touching Symbols, so the old list remains. If no glyph typeface is found, an
  /// empty list replaces the old one.
  /// </summary>
  private void RenderFontSymbols(int width, int height)
  {
    try {
      if (SelectedFont == null) {
        return;
      }

      var typeFaces = _selectedFont.GetTypefaces();
      var lstFontSymbol = new List<FontSymbol>();

      if (typeFaces.First().TryGetGlyphTypeface(out var glyphTypeface)) {
        if (_slSymbolIndexes == null) {
          _slSymbolIndexes = new SortedList<ushort, int>();
          // Several code points may map to one glyph; only the first one met in the map's
          // enumeration is kept, so each glyph yields a single thumbnail.
          foreach (var unicodeValue in glyphTypeface.CharacterToGlyphMap.Keys) {
            var symIndex = glyphTypeface.CharacterToGlyphMap[unicodeValue];
            // Omit keys (unicode values) mapping to the same symbolIndex
            if (!_slSymbolIndexes.ContainsKey(symIndex)) {
              _slSymbolIndexes.Add(symIndex, unicodeValue);
            }
          }
        }

        var size = width;

        double[] advanceWidths = new double[1] { 1.0 };

        var solidBrush = new SolidColorBrush(FillColor);

        var win = System.Windows.Application.Current.MainWindow;
        if (win == null) {
          return;
        }

        var source = PresentationSource.FromVisual(win);

        if (source is not { CompositionTarget: not null }) {
          return;
        }

        var m = source.CompositionTarget.TransformToDevice;
        // Horizontal device scale as DPI; at 150% scaling M11 is 1.5, giving 144.
        int xDpi = (int)(m.M11 * 96);

        foreach (ushort symbolIndex in _slSymbolIndexes.Keys) {
          // Reset on every pass because the previous call overwrote this entry.
          advanceWidths[0] = 1.0;

          var img = RenderFontSymbol(
            width, height, 2,
            glyphTypeface, size, advanceWidths,
            solidBrush, xDpi, symbolIndex, null);

          var fs = new FontSymbol(symbolIndex, _slSymbolIndexes[symbolIndex], img as BitmapImage);
          lstFontSymbol.Add(fs);
        }
      }

      // Only the old items' images are dropped. The still-selected FontSymbol keeps its
      // UnicodeValue, so the Symbols setter can find the same code point in the new list.
      ReleaseOldSymbols();
      Symbols = lstFontSymbol;
      GC.WaitForPendingFinalizers();
    } catch (Exception ex) {
      Kernel32.DebugLog(ex.ToString());
    }
  }

  /// <summary>
  /// Nulls the images and empties the list in place, without disposing the items as CleanUp does.
  /// </summary>
  private void ReleaseOldSymbols()
  {
    if (_symbols == null || !_symbols.Any()) {
      return;
    }

    foreach (var sym in _symbols) {
      sym.Image = null;
    }

    _symbols.Clear();
  }

  /// <summary>
  /// Publishes an empty list first, so bound views let go of the old items before their image
  /// streams are disposed.
  /// </summary>
  public void CleanUp()
  {
    var oldSymbols = _symbols;
    _symbols = new List<FontSymbol>();
    OnPropertyChanged(SymbolsProperty);

    if (oldSymbols != null) {
      foreach (var sym in oldSymbols) {
        sym.Dispose();
      }
    }
    oldSymbols?.Clear();
    oldSymbols = null;
    GC.WaitForPendingFinalizers();
  }

  private FontSymbol? SymbolByIndex(short symbolIndex)
  {
    return _symbols?.FirstOrDefault(fntSym => fntSym.SymbolIndex == symbolIndex);
  }

  private FontSymbol? SymbolByUnicodeValue(int unicodeValue)
  {
    return _symbols?.FirstOrDefault(fntSym => fntSym .UnicodeValue == unicodeValue);
  }

  private FontFamily GetFontByName(string fontName)
  {
    // Picks the system family with exactly this Source; if there is none, it takes the first
    // filtered font by name, which may trigger LoadFonts.
    return System.Windows.Media.Fonts.SystemFontFamilies.Where(fFam => fFam.Source == fontName).FirstOrDefault()
           ?? Fonts.FirstOrDefault()!;
  }

  /// <summary>
  /// Static renderer used for the preview. The bitmap side is the size truncated to an int, for
  /// example 20.7 gives 20.
  /// </summary>
  public static BitmapSource? RenderCharacterMarkerSymbol(FontFamily? font, int symbolIndex,
    double symbolSize, Color fillColor, int? unicodeValue)
  {
    try {
      if (!font!.GetTypefaces().First().TryGetGlyphTypeface(out var glyphTypeface)) {
        return null;
      }

      var win = System.Windows.Application.Current.MainWindow;
      if (win == null) {
        return null;
      }

      var source = PresentationSource.FromVisual(win);

      if (source is not { CompositionTarget: not null }) {
        return null;
      }

      var m = source.CompositionTarget.TransformToDevice;
      int xDpi = (int)(m.M11 * 96);

      // A Unicode value that is present in the map wins over the glyph index. The advance passed
      // on is the glyph's em-fraction advance rather than 1.0, which selects the bordered preview
      // layout in RenderFontSymbol.
      var glyphIndex = unicodeValue != null && glyphTypeface.CharacterToGlyphMap.TryGetValue(unicodeValue.Value, out var mappedIndex) ? mappedIndex : (ushort)symbolIndex;
      var advanceWidths = new[] { glyphTypeface.AdvanceWidths[glyphIndex] };
      var solidBrush = new SolidColorBrush(fillColor);

      return RenderFontSymbol((int)symbolSize, (int)symbolSize, 2,
        glyphTypeface, symbolSize, advanceWidths,
        solidBrush, xDpi, (ushort)symbolIndex, unicodeValue);
    } catch (Exception ex) {
      var fName = font?.Source ?? "font?";
      Kernel32.DebugLog($"RenderCharacterMarkerSymbol({fName}, {symbolIndex}) Exception: {ex}");
      return null;
    }
  }
  #endregion Internals

  /// <summary>
  /// One entry of the thumbnail list: a glyph index, the Unicode value chosen for it, and its
  /// image. The Item sizes add 2 pixels to the image size.
  /// </summary>
  public class FontSymbol : IDisposable
  {
    public uint SymbolIndex { get; set; }

    public int UnicodeValue { get; set; }

    public BitmapImage? Image { get; set; }

    public double ImageWidth => Image!.Width;

    public double ImageHeight => Image!.Height;

    public double ItemHeight => Image!.Height + 2;

    public double ItemWidth => Image!.Width + 2;

    public FontSymbol()
    {
    }

    public FontSymbol(uint symbolIndex, int unicodeValue, BitmapImage? bmp)
    {
      SymbolIndex = symbolIndex;
      UnicodeValue = unicodeValue;
      Image = bmp;
    }

    /// <summary>
    /// Disposes any stream behind the image and then drops the image itself.
    /// </summary>
    public void Dispose()
    {
      if (Image != null) {
        Image.StreamSource?.Dispose();
        Image.StreamSource = null;
      }

      Image = null;
    }
  }
}
