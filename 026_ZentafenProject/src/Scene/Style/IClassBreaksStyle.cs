/*
 * Declares a contract for a class-breaks style: settable scalar settings plus per-class accessors,
 * each a Get/Set pair taking an integer index, for a symbol, label, description and two double
 * break values.
 */
using Zentafen.Common.Utils;
using System.Runtime.InteropServices;

namespace Zentafen.Project.Scene.Style
{
    public interface IClassBreaksStyle
    {
        int BreakCount { get; set; }
        string Field { get; set; }
        string NormField { get; set; }
        double MinimumBreak { get; set; }
        /// <summary>
        /// Read-only here, unlike the other properties.
        /// </summary>
        ClassBreakMethod Method { get; }
        ISingleStyle GetSymbol([In] int index);
        void SetSymbol([In] int index, [In] ISingleStyle style);
        string GetLabel([In] int index);
        void SetLabel([In] int index, [In] string label);
        string GetDescription([In] int index);
        void SetDescription([In] int index, [In] string text);
        double GetLowBreak(int index);
        void SetLowBreak(int index, double value);
        double GetBreak([In] int index);
        void SetBreak([In] int index, [In] double value);

    }
}
