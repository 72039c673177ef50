/*
 * Detours EndInvoke on the wrapped handler only, adapting an Action that takes just the
 * IAsyncResult into the instance-first shape the shim runtime uses.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_BeforeVertexDigitizedEventHandler
    {
        /// <summary>Sets the Action&lt;System.IAsyncResult&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler.EndInvoke(System.IAsyncResult)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // The void return type and single IAsyncResult parameter select EndInvoke, and
                // this.Instance keeps the replacement from reaching other handlers.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, System.IAsyncResult>(value), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), this.Instance, "EndInvoke", typeof(void), typeof(System.IAsyncResult));
            }
        }
    }
}
