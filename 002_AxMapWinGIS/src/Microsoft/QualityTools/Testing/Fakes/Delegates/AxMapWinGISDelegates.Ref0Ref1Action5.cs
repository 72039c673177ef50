/*
 * Declares a void delegate with two by-reference point arrays followed by count, color and fill
 * values.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref0Ref1Action5<TRef0, TRef1, T2, T3, T4>(ref TRef0 xPoints, ref TRef1 yPoints, T2 numPoints, T3 color, T4 fill);

    }
}
