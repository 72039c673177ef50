/*
 * Declares a void delegate like the snap delegate above, with an instance argument first and the
 * four snap results returned through ref.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    public static partial class AxMapWinGISDelegates
    {
        public delegate void Ref3Ref4Ref5Ref6Action7<T0, T1, T2, TRef3, TRef4, TRef5, TRef6>(T0 @this, T1 pointX, T2 pointY, ref TRef3 snappedX, ref TRef4 snappedY, ref TRef5 isFound, ref TRef6 isFinal);

    }
}
