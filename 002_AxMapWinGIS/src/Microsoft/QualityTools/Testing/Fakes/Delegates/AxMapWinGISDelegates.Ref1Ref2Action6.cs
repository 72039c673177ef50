/*
 * Declares a void delegate that takes a layer handle, by-reference X and Y arrays, then count,
 * color and fill.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref1Ref2Action6<T0, TRef1, TRef2, T3, T4, T5>(T0 layerHandle, ref TRef1 xPoints, ref TRef2 yPoints, T3 numPoints, T4 color, T5 fill);

    }
}
