using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.Imaging;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.Symbols.ViewModels;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Display row for a symbol, holding its names and a preview image rendered once during
/// construction.
/// </summary>
public class SymbolItemViewModel : BaseViewModel
{
    private readonly SymbolDef _symbolDef;
    private readonly FontFamily? _font;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="symbolDef"></param>
    public SymbolItemViewModel(SymbolDef symbolDef)
    {
        Name = symbolDef.Definition.Name;
        Code = symbolDef.CompositeCode;
        Class = symbolDef.Class.Name;
        _symbolDef = symbolDef;
        GeoDef = symbolDef.GeoDef.Definition.Name;
        // A font that is not installed gives null, and the character marker is then rendered with
        // a null font.
        _font = GetFontByName(symbolDef.Font);

        // The preview is rendered only here; later changes to the symbol do not refresh it.
        DrawSymbolPreview();
    }

    /// <summary>
    /// Name property, based on symbol definition name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Code property, based on symbol definition codes set
    /// </summary>
    public string Code { get; private set; }

    /// <summary>
    /// Symbol image property, based on current symbol styles
    /// </summary>
    public BitmapSource Symbol { get; set; }

    /// <summary>
    /// Class property, based on symbol class
    /// </summary>
    public string Class { get; set; }

    /// <summary>
    /// Geodef property, based on geodef related to this symbol
    /// </summary>
    public string GeoDef { get; set; }

    /// <summary>
    /// Call appropriate render method for the symbol type
    /// </summary>
    private void DrawSymbolPreview()
    {
        // Parsing ignores case; an unknown type name throws from the constructor, and a type
        // without a case leaves Symbol null.
        switch ((SymbolType)Enum.Parse(typeof(SymbolType), _symbolDef.Type, true))
        {
            case SymbolType.SimpleMarkerSymbol:
                Symbol = RenderSimpleMarkerSymbol();
                break;
            case SymbolType.SimpleLineSymbol:
                Symbol = RenderSimpleLineSymbol();
                break;
            case SymbolType.SimpleFillSymbol:
                Symbol = RenderFillSymbol();
                break;
            case SymbolType.CharacterMarkerSymbol:
                Symbol = RenderCharacterMarkerSymbol();
                break;
        }
    }

    /// <summary>
    /// Call render method in simple marker symbol viewmodel to get a preview symbol
    /// </summary>
    /// <returns></returns>
    private RenderTargetBitmap? RenderSimpleMarkerSymbol()
    {
        try
        {
            // The canvas is two pixels larger than the symbol on each side; for example, a size of
            // 10 gives 14 by 14 pixels.
            var symbolImage = new RenderTargetBitmap((int)(_symbolDef.SymbolSize + 4), (int)(_symbolDef.SymbolSize + 4), 96, 96, PixelFormats.Pbgra32);
            return SimpleMarkerSymbolViewModel.RenderSimpleMarkerSymbol(ref symbolImage, _symbolDef, true) ? symbolImage : null;
        }
        catch (Exception e)
        {
            // A render failure is logged and leaves the row without a preview rather than failing
            // the list.
            Kernel32.DebugLog(e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Call render method in simple line symbol viewmodel to get a preview symbol
    /// </summary>
    /// <returns></returns>
    private BitmapSource? RenderSimpleLineSymbol()
    {
        try
        {
            var symbolImage = new RenderTargetBitmap(140, 20, 96, 96, PixelFormats.Pbgra32);
            return SimpleLineSymbolViewModel.RenderSimpleLineSymbol(ref symbolImage, _symbolDef) ? symbolImage : null;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Call render method in simple fill symbol viewmodel to get a preview symbol
    /// </summary>
    /// <returns></returns>
    private BitmapSource? RenderFillSymbol()
    {
        try
        {
            var symbolImage = new RenderTargetBitmap(70, 20, 96, 96, PixelFormats.Pbgra32);
            return SimpleFillSymbolViewModel.RenderFillSymbol(ref symbolImage, _symbolDef) ? symbolImage : null;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Call render method in character marker symbol viewmodel to get a preview symbol
    /// </summary>
    /// <returns></returns>
    private BitmapSource? RenderCharacterMarkerSymbol()
    {
        try
        {
            var color = _symbolDef.Color.DbColorToColor();
            // The symbol index is passed in both index positions.
            return CharacterSymbolViewModel.RenderCharacterMarkerSymbol(_font, _symbolDef.SymbolIndex, _symbolDef.SymbolSize, color, (ushort)_symbolDef.SymbolIndex);
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Get a a font family from a given font name.
    /// </summary>
    /// <param name="fontName"></param>
    /// <returns></returns>
    private static FontFamily? GetFontByName(string? fontName)
    {
        // Font names must match exactly, including case.
        FontFamily? font = Fonts.SystemFontFamilies.FirstOrDefault(fFam => fFam.Source == fontName);
        // A null name gives null without logging; only named fonts that cannot be found are
        // logged.
        if (fontName != null && font == null)
            Kernel32.DebugLog("Failed to find font: " + fontName);
        return font;
    }

    protected override void DisposeAndCleanUp()
    {
        base.DisposeAndCleanUp();
        Symbol = null!;
    }
}
