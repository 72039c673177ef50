/*
 * Detours BeginInvoke on the one FileDropped handler this shim wraps. The Func has no handler
 * parameter, so Uncurrify adapts it to the instance-first shape, and this.Instance confines the
 * replacement to that object.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_FileDroppedEventHandler
    {
        /// <summary>Sets the Func&lt;object,_DMapEvents_FileDroppedEvent,System.AsyncCallback,object,System.IAsyncResult&gt; value to be returned from <see cref="AxMapWinGIS._DMapEvents_FileDroppedEventHandler.BeginInvoke(object,_DMapEvents_FileDroppedEvent,System.AsyncCallback,object)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_FileDroppedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_FileDroppedEventAsyncCallbackObject
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // The handler type is the extra leading parameter Uncurrify ignores; the rest
                // mirror the Func's four parameters and its IAsyncResult result.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, object, AxMapWinGIS._DMapEvents_FileDroppedEvent, System.AsyncCallback, object, System.IAsyncResult>(value), typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler), this.Instance, "BeginInvoke", typeof(System.IAsyncResult), typeof(object), typeof(AxMapWinGIS._DMapEvents_FileDroppedEvent), typeof(System.AsyncCallback), typeof(object));
            }
        }
    }
}
