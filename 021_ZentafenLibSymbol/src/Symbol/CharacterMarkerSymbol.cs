/*
 * Defines a map marker symbol that draws one font glyph into a small bitmap. The glyph comes from
 * a Unicode value, a glyph index, or glyph 0, in that order. GetSymbolInfo and MakeSymbolInfos
 * wrap the rendered bitmap in a SymbolInfo. Rendering looks up the font family by exact name. If
 * that fails it falls back to a lazily built, process-wide sorted cache of selected installed
 * families. It then reads the glyph's metrics and scales and centres the glyph in a square bitmap
 * sized from Size. Clone and Equals copy or compare the style values, with float tolerances in the
 * comparisons.
 */
using Zentafen.Db.Common;
using Zentafen.SystemUtils;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// A marker symbol for a single glyph. Both constructors that take arguments require a character
/// index or a Unicode value, but the parameterless one leaves both null. Rendering happens on every
/// GetSymbolInfo call and is not cached.
/// </summary>
public class CharacterMarkerSymbol : Symbol, ICharacterMarkerSymbol, IMarkerSymbol
{
	/// <summary>
	/// Used only by RenderFontSymbol to test whether a glyph's advance width equals 1 em.
	/// </summary>
	private const double Tolerance = 0.0001;
	/// <summary>
	/// Static and shared by all instances. It stays null until the Fonts getter first runs, and
	/// LoadFonts both assigns and returns it.
	/// </summary>
	private static SortedList<string, FontFamily> _slFonts;
    private float _size;

    public CharacterMarkerSymbol()
    {
        // Default marker size when built without arguments, as during XML deserialization.
        Size = 8.0f;
    }

    public CharacterMarkerSymbol(float size, SymbolColor color, string font, int? characterIndex, int? unicodeValue, GeoObjectType geoObjectType)
    {
		// At least one glyph selector is required. When both are given, rendering prefers the
		// Unicode value if the font maps it.
		if (!characterIndex.HasValue && !unicodeValue.HasValue)
		{
			throw new ApplicationException("characterIndex or unicodeValue must have value!");
		}
		
        Size = size;
        Color = color;
        Font = font;
		CharacterIndex = characterIndex;
		UnicodeValue = unicodeValue;
		GeoObjectType = geoObjectType;
    }

    public CharacterMarkerSymbol(float size, Color color, string font, int? characterIndex, int? unicodeValue, GeoObjectType geoObjectType)
    {
		if (!characterIndex.HasValue && !unicodeValue.HasValue)
		{
			throw new ApplicationException("characterIndex or unicodeValue must have value!");
		}

        Size = size;
        Color = new SymbolColor(color);
        Font = font;
		CharacterIndex = characterIndex;
		UnicodeValue = unicodeValue;
		GeoObjectType = geoObjectType;
    }

    [XmlIgnore]
    public override LibSymbolType SymbolType => LibSymbolType.CharacterMarkerSymbol;

    public sealed override GeoObjectType GeoObjectType { get; set; }

    public override List<SymbolInfo> MakeSymbolInfos()
    {
		int count = 1;
        List<SymbolInfo> symbolInfos = new List<SymbolInfo>(count);
        // SetCount makes the list length 1 before AsSpan. Without it the span would be empty and
        // writing index 0 would throw.
        CollectionsMarshal.SetCount(symbolInfos, count);

        Span<SymbolInfo> symbolInfo = CollectionsMarshal.AsSpan(symbolInfos);

        symbolInfo[0] = GetSymbolInfo();

        return symbolInfos;
    }

	public float Size
    {
        get { return _size; }
        set { _size = value; }
    }

    // The floats must be doubles when rendered!
    private float RenderSize => Size * 1.0f;

    public SymbolColor Color { get; set; }

    public float Angle { get; set; }

    public string Font { get; set; }

	public int? CharacterIndex { get; set; }

	public int? UnicodeValue { get; set; }

	public double XOffset { get; set; }
    public double YOffset { get; set; }

    public string RotationExpression { get; set; }

    /// <summary>
    /// Builds the cache on first read and then returns its values in key order. GetFontByName uses
    /// this list only as a fallback.
    /// </summary>
    private static IEnumerable<FontFamily> Fonts
    {
        get
        {
            if (_slFonts == null)
            {
                _slFonts = LoadFonts();
            }

            return _slFonts.Values;
        }
    }

    /// <summary>
    /// RotationExpression is left null on the copy when the source is null or whitespace.
    /// </summary>
    public override ISymbol Clone()
    {
        // Angle, XOffset and YOffset are not passed to this constructor, so they are copied after it.
        var symbol = new CharacterMarkerSymbol(Size, Color.Clone(), Font, CharacterIndex, UnicodeValue, GeoObjectType)
        {
            Angle = Angle,
            XOffset = XOffset,
            YOffset = YOffset
        };

        if (!string.IsNullOrWhiteSpace(RotationExpression))
        {
            symbol.RotationExpression = RotationExpression;
        }

        return symbol;
    }

    /// <summary>
    /// Size, XOffset and YOffset match within 0.001 and Angle within 0.01. Font, both glyph
    /// selectors and Color must match exactly. RotationExpression and GeoObjectType are not
    /// compared.
    /// </summary>
    public override bool Equals(ISymbol symbol)
    {
        if (!(symbol is CharacterMarkerSymbol characterMarkerSymbol))
        {
            return false;
        }

        if (Math.Abs(Size - characterMarkerSymbol.Size) > 0.001)
        {
            return false;
        }

        if (!Color.AreEquals(characterMarkerSymbol.Color))
        {
            return false;
        }

        if (Math.Abs(Angle - characterMarkerSymbol.Angle) > 0.01)
        {
            return false;
        }

        if (Font != characterMarkerSymbol.Font)
        {
            return false;
        }

        if (CharacterIndex != characterMarkerSymbol.CharacterIndex)
        {
            return false;
        }

        if (UnicodeValue != characterMarkerSymbol.UnicodeValue)
		{
			return false;
		}
		
        if (Math.Abs(XOffset - characterMarkerSymbol.XOffset) > 0.001)
        {
            return false;
        }

        if (Math.Abs(YOffset - characterMarkerSymbol.YOffset) > 0.001)
        {
            return false;
        }

        return true;
    }

    public SymbolInfo GetSymbolInfo()
    {
        // The bitmap inside the returned SymbolInfo is null whenever rendering fails or there is
        // no main window.
        return new SymbolInfo(RenderCharacterMarkerSymbol(GetFontByName(Font), CharacterIndex, UnicodeValue, RenderSize, Color.Color), "", this, null);
    }

    #region IMarkerSymbolDecorator Members

    // The WSMarkerSymbol may expose a ValueField - a datafield that determines the value to map by 
    // For example, the dataset description may contain a URI for an image file
    [XmlIgnore]
    public string ValueField => null;

    // Returns the WSMarkerSymbol associated with a field value
    public IMarkerSymbol GetPointStyle(string value)
    {
        // The same instance is returned for every value, because ValueField is always null.
        return this;
    }

    // Creates a copy of the IWSMarkerSymbol
    IMarkerSymbol IMarkerSymbol.Clone()
    {
        // Unlike the public Clone, this copy does not carry RotationExpression.
        return new CharacterMarkerSymbol(Size, Color.Clone(), Font, CharacterIndex, UnicodeValue, GeoObjectType)
        {
            Angle = Angle,
            XOffset = XOffset,
            YOffset = YOffset
        };
    }

    #endregion

    /// <summary>
    /// Keeps only installed families whose Source starts with or equals one of the listed font
    /// names. SortedList.Add throws ArgumentException if two families report the same Source.
    /// </summary>
    private static SortedList<string, FontFamily> LoadFonts()
    {
        _slFonts = new SortedList<string, FontFamily>();

        foreach (var fontFamily in System.Windows.Media.Fonts.SystemFontFamilies)
        {
            if (fontFamily.Source.StartsWith("ESRI") || fontFamily.Source.StartsWith("Wingdings"))
            {
                _slFonts.Add(fontFamily.Source, fontFamily);
            }
            else if (fontFamily.Source == "Symbol" || fontFamily.Source == "Webdings")
            {
                _slFonts.Add(fontFamily.Source, fontFamily);
            }
        }

        return _slFonts;
    }

    /// <summary>
    /// Matches Source exactly and case-sensitively against all installed families. If none matches,
    /// it returns the first cached family in key order, or null if the cache is empty.
    /// </summary>
    private FontFamily GetFontByName(string fontName)
    {
        var fonts = System.Windows.Media.Fonts.SystemFontFamilies.Where(fFam => fFam.Source == fontName);

        foreach (var family in fonts)
        {
            return family;
        }

        return Fonts.FirstOrDefault();
    }

    /// <summary>
    /// Glyph resolution: a Unicode value found in the font's character map gives its glyph index.
    /// If the value is missing, an explicit symbolIndex is kept, and otherwise the Unicode value is
    /// used as the index. With neither, glyph 0 is used. The method returns null when there is no
    /// glyph typeface, no main window, or no composition target, or when anything throws.
    /// </summary>
    private static RenderTargetBitmap RenderCharacterMarkerSymbol(FontFamily font, int? symbolIndex, int? unicodeValue, double symbolSize, Color fillColor)
    {
        try
        {
            // Only the family's first typeface is used, so style and weight variants are never
            // chosen.
            var typeface = font.GetTypefaces().First();

            if (!typeface.TryGetGlyphTypeface(out var glyphTypeface))
            {
                return null;
            }

            if (unicodeValue != null)
            {
                if (!glyphTypeface.CharacterToGlyphMap.ContainsKey(unicodeValue.Value))
                {
                    Kernel32.DebugLog($"Unicode value {unicodeValue.Value} does not exist in font!");
                    symbolIndex ??= unicodeValue;
                }
                else
                {
                    symbolIndex = glyphTypeface.CharacterToGlyphMap[unicodeValue.Value];
                }
            }

            symbolIndex ??= 0;

            if (Application.Current.MainWindow == null) return null;
            
                var presentationSource = PresentationSource.FromVisual(Application.Current.MainWindow);
                if (presentationSource?.CompositionTarget != null)
                {
                    var matrix = presentationSource.CompositionTarget.TransformToDevice;
                    // Turns the device transform's horizontal scale into a DPI value, for example
                    // M11 = 1.25 gives 120.
                    var ppi = (int)(matrix.M11 * 96);

                    // Advance width in em units. RenderFontSymbol reads it to size the glyph and
                    // then overwrites it.
                    double[] advanceWidths = { glyphTypeface.AdvanceWidths[(ushort)symbolIndex] };

                    var solidColorBrush = new SolidColorBrush(fillColor);

                    // The double size is truncated for the bitmap, so 8.7 gives an 8×8 area plus a
                    // 2-pixel border.
                    var renderTargetBitmap = RenderFontSymbol((int)symbolSize, (int)symbolSize, 2, glyphTypeface, symbolSize, advanceWidths, solidColorBrush, ppi, (ushort)symbolIndex,
	                    unicodeValue);

                    return renderTargetBitmap;
                }
        }
        catch (Exception)
        {
            return null;
        }

        return null;
    }

    /// <summary>
    /// Draws one glyph so that its ink box is centred in a square of (width + border) pixels at 96
    /// DPI. The em size is chosen so that the glyph's advance fills that square.
    /// </summary>
    private static RenderTargetBitmap RenderFontSymbol(int width, int height, int bitmapBorder, GlyphTypeface glyphTypeface, double size, double[] advanceWidths, Brush solidBrush,
	    Int32 xDpi, ushort symbolIndex, int? unicodeValue)
    {
        try
        {
            if (unicodeValue != null)
            {
                // Here a Unicode value missing from the map replaces symbolIndex outright, cast to
                // ushort, even when the caller passed a character index.
                if (!glyphTypeface.CharacterToGlyphMap.ContainsKey(unicodeValue.Value))
                {
                    symbolIndex = (ushort)unicodeValue.Value;
                }
                else
                {
                    symbolIndex = glyphTypeface.CharacterToGlyphMap[unicodeValue.Value];
                }
            }

            double advanceWidthsGTF = (double)glyphTypeface.AdvanceWidths[symbolIndex];             // values from 0..1
            double advanceHeightsGTF = (double)glyphTypeface.AdvanceHeights[symbolIndex];           // values from 0..1
            double topSideBearingsGTF = (double)glyphTypeface.TopSideBearings[symbolIndex];         // values from 0..1
            double bottomSideBearingsGTF = (double)glyphTypeface.BottomSideBearings[symbolIndex];     // values from 0..1
            double leftSideBearingsGTF = (double)glyphTypeface.LeftSideBearings[symbolIndex];         // values from 0..1
            double rightSideBearingsGTF = (double)glyphTypeface.RightSideBearings[symbolIndex];     // values from 0..1 
            double distancesFromHorizontalBaselineToBlackBoxBottom = (double)glyphTypeface.DistancesFromHorizontalBaselineToBlackBoxBottom[symbolIndex]; // values from 0..1

            // Vertical offset, in em units, from the baseline to the centre of the glyph's ink
            // box.
            double defaultSizeY = (advanceHeightsGTF - topSideBearingsGTF - bottomSideBearingsGTF) / 2 - distancesFromHorizontalBaselineToBlackBoxBottom;
            // Horizontal position, in em units, of the ink-box centre measured from the glyph
            // origin.
            double defaultSizeX = (advanceWidthsGTF - leftSideBearingsGTF - rightSideBearingsGTF) / 2 + leftSideBearingsGTF;

            // Glyphs exactly 1 em wide get no extra border width in this calculation.
            var widthToUse = Math.Abs(advanceWidths[0] - 1.0d) < Tolerance ? width : width + bitmapBorder;

            var xDpid = (double)xDpi;
            // Converts device pixels to DIPs. For width 8, border 2 and DPI 120, sizeX = 10 / 120
            // × 96 = 8.
            var sizeX = widthToUse / xDpid * 96;

            // Chooses the em size so that the advance spans sizeX. An advance of 0.6 gives 8 / 0.6
            // ≈ 13.33.
            var fontSizeOfOriginalGTF = sizeX / advanceWidths[0];
            // Moves the origin so that the ink-box centre lands at (sizeX/2, sizeX/2), with y
            // growing downward.
            var baselineOrigin = new Point((sizeX / 2.0d) - (defaultSizeX * fontSizeOfOriginalGTF), (sizeX / 2.0d) + (defaultSizeY * fontSizeOfOriginalGTF));

            // The run's advance uses the caller's symbol size, not the em size computed above. It
            // also overwrites the caller's array entry.
            var advancedWidth = glyphTypeface.AdvanceWidths[symbolIndex] * size;
            advanceWidths[0] = advancedWidth;

            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                var glyphRun = new GlyphRun(xDpi);
                ((ISupportInitialize)glyphRun).BeginInit();
                glyphRun.GlyphTypeface = glyphTypeface;
                glyphRun.FontRenderingEmSize = fontSizeOfOriginalGTF;
                glyphRun.GlyphIndices = new ushort[] { symbolIndex };
                glyphRun.BaselineOrigin = baselineOrigin;
                glyphRun.AdvanceWidths = new double[] { advancedWidth };
                ((ISupportInitialize)glyphRun).EndInit();

                //for symbols with AdvanceWidths==1 we do not expand the bitmap as a input size otherwise it would be incorrect positioned for a zero advance point

                drawingContext.DrawGlyphRun(solidBrush, glyphRun);
            }

            // Convert the DrawingVisual into a Bitmap
            var rtb = new RenderTargetBitmap(width + bitmapBorder, height + bitmapBorder, 96d, 96d, PixelFormats.Pbgra32);
            // The bitmap is sized width + border in both directions, so height is taken from
            // width's sibling argument.
            rtb.Render(drawingVisual);
            // Freezing makes the bitmap read-only and usable from other threads.
            rtb.Freeze();
            return rtb;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
