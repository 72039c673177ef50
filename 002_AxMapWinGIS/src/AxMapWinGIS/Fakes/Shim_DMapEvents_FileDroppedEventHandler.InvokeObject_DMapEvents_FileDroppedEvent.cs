/*
 * Replaces Invoke on the wrapped FileDropped handler, so raising it runs the test's Action with
 * the sender and event rather than the delegate's target.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_FileDroppedEventHandler
    {
        /// <summary>Sets the Action&lt;object,_DMapEvents_FileDroppedEvent&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_FileDroppedEventHandler.Invoke(object,_DMapEvents_FileDroppedEvent)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_FileDroppedEvent> InvokeObject_DMapEvents_FileDroppedEvent
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Uncurrify prepends the handler parameter, and void, object and event identify
                // Invoke(object, event).
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, object, AxMapWinGIS._DMapEvents_FileDroppedEvent>(value), typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler), this.Instance, "Invoke", typeof(void), typeof(object), typeof(AxMapWinGIS._DMapEvents_FileDroppedEvent));
            }
        }
    }
}
