/*
 * Installs a BeginInvoke replacement on the one handler delegate this shim wraps. The supplied
 * Func leaves out the handler parameter, so the setter wraps it with Uncurrify into the
 * instance-first form that SetShimPublicInstance expects. It passes this.Instance so that only
 * that object is detoured.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_BeforeVertexDigitizedEventHandler
    {
        /// <summary>Sets the Func&lt;object,_DMapEvents_BeforeVertexDigitizedEvent,System.AsyncCallback,object,System.IAsyncResult&gt; value to be returned from <see cref="AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler.BeginInvoke(object,_DMapEvents_BeforeVertexDigitizedEvent,System.AsyncCallback,object)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeVertexDigitizedEventAsyncCallbackObject
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify's first type argument is the handler type, which becomes the added
                // leading parameter that the wrapper drops before calling value. The remaining
                // type arguments must match the Func's own parameters and result.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, object, AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent, System.AsyncCallback, object, System.IAsyncResult>(value), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), this.Instance, "BeginInvoke", typeof(System.IAsyncResult), typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent), typeof(System.AsyncCallback), typeof(object));
            }
        }
    }
}
