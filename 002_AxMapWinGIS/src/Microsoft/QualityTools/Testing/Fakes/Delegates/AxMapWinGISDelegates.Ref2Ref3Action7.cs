/*
 * Declares a void delegate that takes an instance and a layer handle, then by-reference point
 * arrays, count, color and fill.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref2Ref3Action7<T0, T1, TRef2, TRef3, T4, T5, T6>(T0 @this, T1 layerHandle, ref TRef2 xPoints, ref TRef3 yPoints, T4 numPoints, T5 color, T6 fill);

    }
}
