/*
 * Declares a void delegate whose first two arguments are passed by reference, so an implementation
 * can write back new X and Y values.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref0Ref1Action3<TRef0, TRef1, T2>(ref TRef0 pointX, ref TRef1 pointY, T2 selectedVertex);

    }
}
