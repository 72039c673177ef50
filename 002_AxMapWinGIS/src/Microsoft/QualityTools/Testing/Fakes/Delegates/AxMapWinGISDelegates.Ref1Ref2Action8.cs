/*
 * Declares a void delegate with a layer handle, by-reference X and Y arrays, and then count,
 * color, fill, outline width and alpha.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref1Ref2Action8<T0, TRef1, TRef2, T3, T4, T5, T6, T7>(T0 layerHandle, ref TRef1 xPoints, ref TRef2 yPoints, T3 numPoints, T4 color, T5 fill, T6 outlineWidth, T7 alpha);

    }
}
