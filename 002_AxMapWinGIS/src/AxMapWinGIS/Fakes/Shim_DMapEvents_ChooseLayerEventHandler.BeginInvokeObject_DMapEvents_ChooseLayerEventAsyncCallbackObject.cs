/*
 * Detours BeginInvoke on the single ChooseLayer handler this shim wraps. Uncurrify turns the Func,
 * which has no handler parameter, into the instance-first delegate the runtime expects, and
 * this.Instance restricts the replacement to that one object.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_ChooseLayerEventHandler
    {
        /// <summary>Sets the Func&lt;object,_DMapEvents_ChooseLayerEvent,System.AsyncCallback,object,System.IAsyncResult&gt; value to be returned from <see cref="AxMapWinGIS._DMapEvents_ChooseLayerEventHandler.BeginInvoke(object,_DMapEvents_ChooseLayerEvent,System.AsyncCallback,object)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_ChooseLayerEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_ChooseLayerEventAsyncCallbackObject
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // The handler type is prepended as the parameter that Uncurrify discards; the
                // other type arguments mirror the Func's parameters and IAsyncResult result.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, object, AxMapWinGIS._DMapEvents_ChooseLayerEvent, System.AsyncCallback, object, System.IAsyncResult>(value), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), this.Instance, "BeginInvoke", typeof(System.IAsyncResult), typeof(object), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent), typeof(System.AsyncCallback), typeof(object));
            }
        }
    }
}
