/*
 * Replaces Invoke on the one handler this shim wraps. Calling that handler then runs the test's
 * Action with the sender and event arguments instead of the delegate's target, while other
 * handlers are untouched unless shimmed separately.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_BeforeVertexDigitizedEventHandler
    {
        /// <summary>Sets the Action&lt;object,_DMapEvents_BeforeVertexDigitizedEvent&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler.Invoke(object,_DMapEvents_BeforeVertexDigitizedEvent)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent> InvokeObject_DMapEvents_BeforeVertexDigitizedEvent
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Uncurrify adds a leading handler parameter to the two-argument Action; the
                // trailing type list of void, object and event matches Invoke(object, event).
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, object, AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent>(value), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), this.Instance, "Invoke", typeof(void), typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent));
            }
        }
    }
}
