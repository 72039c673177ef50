/*
 * Declares a delegate that returns a value of type R, taking a by-reference message followed by
 * key data passed by value.
 */
namespace Microsoft.QualityTools.Testing.Fakes.Delegates
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class AxMapWinGISDelegates
    {
        public delegate R Ref0Func3<TRef0, T1, R>(ref TRef0 msg, T1 keyData);

    }
}
