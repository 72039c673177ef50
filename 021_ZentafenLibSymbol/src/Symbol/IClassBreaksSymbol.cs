/*
 * Contract for a symbol that splits the values of Field into BreakCount classes. Each class has
 * its own symbol, label, description, low break and break value, and the index given to each
 * Get/Set pair selects the class. Method, LegendInfo, ColorRamp and BaseSymbol are read-only here.
 */
using Zentafen.Common.Utils;
using MapWinGIS;
using System.Runtime.InteropServices;

namespace Zentafen.LibSymbol.Symbol;

public interface IClassBreaksSymbol : ISymbol
{
    int BreakCount { get; set; }
    string Field { get; set; }
    string NormField { get; set; }
    double MinimumBreak { get; set; }
    ClassBreakMethod Method { get; }
    string LegendInfo { get; }
    string ColorRamp { get; }
    ISymbol BaseSymbol { get; }

    ISymbol GetSymbol([In] int index);
    void SetSymbol([In] int index, [In] ISymbol style);
    string GetLabel([In] int index);
    void SetLabel([In] int index, [In] string label);
    string GetDescription([In] int index);
    void SetDescription([In] int index, [In] string text);
    double GetLowBreak(int index);
    void SetLowBreak(int index, double value);
    double GetBreak([In] int index);
    void SetBreak([In] int index, [In] double value);
}
