/*
 * Replaces EndInvoke on the wrapped ChooseLayer handler only, using Uncurrify to add the instance
 * parameter the supplied Action lacks.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_ChooseLayerEventHandler
    {
        /// <summary>Sets the Action&lt;System.IAsyncResult&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_ChooseLayerEventHandler.EndInvoke(System.IAsyncResult)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Passing this.Instance rather than null keeps other handlers on their own
                // behavior; void and IAsyncResult select EndInvoke.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, System.IAsyncResult>(value), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), this.Instance, "EndInvoke", typeof(void), typeof(System.IAsyncResult));
            }
        }
    }
}
