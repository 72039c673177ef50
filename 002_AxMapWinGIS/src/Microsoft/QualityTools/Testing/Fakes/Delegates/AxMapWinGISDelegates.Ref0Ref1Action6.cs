/*
 * Declares a void delegate taking by-reference X and Y point arrays, then count, color, fill and
 * alpha.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref0Ref1Action6<TRef0, TRef1, T2, T3, T4, T5>(ref TRef0 xPoints, ref TRef1 yPoints, T2 numPoints, T3 color, T4 fill, T5 alpha);

    }
}
