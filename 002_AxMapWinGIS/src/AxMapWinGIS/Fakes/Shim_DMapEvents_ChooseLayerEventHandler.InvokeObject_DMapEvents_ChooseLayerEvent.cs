/*
 * Replaces Invoke on the ChooseLayer handler this shim wraps, so raising that handler runs the
 * test's Action with the sender and event instead of the delegate's target.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_ChooseLayerEventHandler
    {
        /// <summary>Sets the Action&lt;object,_DMapEvents_ChooseLayerEvent&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_ChooseLayerEventHandler.Invoke(object,_DMapEvents_ChooseLayerEvent)" /></summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_ChooseLayerEvent> InvokeObject_DMapEvents_ChooseLayerEvent
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Uncurrify prepends the handler parameter to the Action, and the trailing void,
                // object and event types match the Invoke(object, event) signature.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, object, AxMapWinGIS._DMapEvents_ChooseLayerEvent>(value), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), this.Instance, "Invoke", typeof(void), typeof(object), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent));
            }
        }
    }
}
