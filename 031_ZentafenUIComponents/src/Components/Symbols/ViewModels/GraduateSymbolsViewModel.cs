using System.Windows.Media;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Project.Scene.Style;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

/// <summary>
/// Graduated symbols: one base marker or line symbol (or scene style) drawn at sizes stepping from
/// StartSize to EndSize. Marker sizes set Size, line sizes set Width.
/// </summary>
public class GraduateSymbolsViewModel : BaseViewModel
{
    private ISymbol _symbol;
    private ISingleStyle _style;
    private double _startSize = 4;
    private double _endSize = 12;
    private string _selectedSymbolType = Strings.MarkerSymbol;

    /// <summary>The database is not read here; the base symbol starts as a marker in the colour.</summary>
    public GraduateSymbolsViewModel(IDbFacade dbFacade, Color color)
    {
        _symbol = new SimpleMarkerSymbol { Color = new SymbolColor(color), Size = (float)_startSize };
    }

    public SymbolType SymbolType { get; set; }
    public bool MarkerSymbolEnabled { get; set; } = true;
    public bool LineSymbolEnabled { get; set; }
    public bool FillSymbolEnabled { get; set; }

    public string SelectedSymbolType
    {
        get => _selectedSymbolType;
        set { _selectedSymbolType = value; OnPropertyChanged(nameof(SelectedSymbolType)); }
    }

    public double StartSize
    {
        get => _startSize;
        set { _startSize = value; OnPropertyChanged(nameof(StartSize)); }
    }

    public double EndSize
    {
        get => _endSize;
        set { _endSize = value; OnPropertyChanged(nameof(EndSize)); }
    }

    public void SetSymbol(ISymbol symbol) => _symbol = symbol;

    public void SetStyle(ISingleStyle style) => _style = style;

    /// <summary>A copy of the base symbol at the given size; null for other kinds of symbol.</summary>
    public ISymbol GetSymbol(double size)
    {
        switch (_symbol)
        {
            case IMarkerSymbol marker:
                var m = marker.Clone();
                m.Size = (float)size;
                return m;
            case ILineSymbol line:
                var l = line.Clone();
                l.Width = size;
                return l;
            default:
                return null;
        }
    }

    /// <summary>A copy of the base style at the given size; null for other kinds of style.</summary>
    public ISingleStyle GetStyle(double size)
    {
        var style = _style?.Clone();
        if (style is ISinglePointStyle point)
            point.Size = (float)size;
        else if (style is ISinglePolylineStyle line)
            line.Width = (float)size;
        else
            return null;
        return style;
    }
}
