/*
 * Declares a void delegate that takes an instance first, then X and Y by reference, then a vertex
 * argument.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref1Ref2Action4<T0, TRef1, TRef2, T3>(T0 @this, ref TRef1 pointX, ref TRef2 pointY, T3 selectedVertex);

    }
}
