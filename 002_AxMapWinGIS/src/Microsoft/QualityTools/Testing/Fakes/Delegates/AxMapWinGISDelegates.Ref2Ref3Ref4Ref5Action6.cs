/*
 * Declares a void delegate that reads a point by value and writes back the snapped X, snapped Y
 * and both flags by reference.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref2Ref3Ref4Ref5Action6<T0, T1, TRef2, TRef3, TRef4, TRef5>(T0 pointX, T1 pointY, ref TRef2 snappedX, ref TRef3 snappedY, ref TRef4 isFound, ref TRef5 isFinal);

    }
}
