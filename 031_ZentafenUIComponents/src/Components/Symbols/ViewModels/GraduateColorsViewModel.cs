/*
 * Holds the settings for colouring graduated classes: start and end colours, class count, ramp
 * algorithm, and the choice between an algorithm ramp and a gallery ramp. Each setting raises a
 * change so dialogs rebind. The algorithm list has one entry per ColorRampAlgorithm value, and
 * SelectedAlgorithm points at one of those entries after construction. A class-breaks symbol can
 * seed the colours and the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Zentafen.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

/// <summary>
/// The colours of graduated classes: either a two-colour ramp from StartColor to EndColor by an
/// algorithm (SelectedColorsTypeIndex 0) or a ramp picked from the gallery (1).
/// </summary>
public class GraduateColorsViewModel : BaseViewModel
{
    private Color _startColor;
    private Color _endColor;
    private int _count;
    private int _selectedColorsTypeIndex;
    private EnumViewModel _selectedAlgorithm;

    public GraduateColorsViewModel(Color startColor, Color endColor, ColorRampAlgorithm algorithm)
    {
        // Each entry shows the enum name and keeps the value so the preselection below can compare
        // it.
        Algorithms = Enum.GetValues<ColorRampAlgorithm>().Select(a => new EnumViewModel(a.ToString(), a)).ToList();
        GalleryColorRampViewModel = new GalleryColorRampViewModel();
        _startColor = startColor;
        _endColor = endColor;
        // Picks the entry whose value equals the given algorithm; every enum value has an entry.
        _selectedAlgorithm = Algorithms.First(a => (ColorRampAlgorithm)a.Value == algorithm);
    }

    /// <summary>Starts from the colours of the first and last class of the symbol.</summary>
    public GraduateColorsViewModel(IClassBreaksSymbol cbSymbol)
        : this(ClassColor(cbSymbol, 0), ClassColor(cbSymbol, cbSymbol.BreakCount - 1), ColorRampAlgorithm.ArithmeticAsc)
    {
        // Only this constructor sets the count; the colour-only constructor leaves it at 0.
        _count = cbSymbol.BreakCount;
    }

    public GalleryColorRampViewModel GalleryColorRampViewModel { get; }
    public List<EnumViewModel> Algorithms { get; }

    public EnumViewModel SelectedAlgorithm
    {
        get => _selectedAlgorithm;
        set { _selectedAlgorithm = value; OnPropertyChanged(nameof(SelectedAlgorithm)); }
    }

    public int Count
    {
        get => _count;
        set { _count = value; OnPropertyChanged(nameof(Count)); }
    }

    public Color StartColor
    {
        get => _startColor;
        set { _startColor = value; OnPropertyChanged(nameof(StartColor)); }
    }

    public Color EndColor
    {
        get => _endColor;
        set { _endColor = value; OnPropertyChanged(nameof(EndColor)); }
    }

    public int SelectedColorsTypeIndex
    {
        get => _selectedColorsTypeIndex;
        set { _selectedColorsTypeIndex = value; OnPropertyChanged(nameof(SelectedColorsTypeIndex)); }
    }

    /// <summary>
    /// A symbol with no breaks gives black for both ends; otherwise 5 breaks read classes 0 and 4
    /// for the start and end colours.
    /// </summary>
    private static Color ClassColor(IClassBreaksSymbol cbSymbol, int index) =>
        cbSymbol.BreakCount <= 0 ? Colors.Black : SymbolsUtils.GetSymbolColor(cbSymbol.GetSymbol(index));
}
