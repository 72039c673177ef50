/*
 * Replaces BeginInvoke, EndInvoke and Invoke of the BeforeVertexDigitized handler delegate for
 * every instance at once. Each setter passes its delegate straight to
 * ShimRuntime.SetShimPublicInstance with a null instance, which makes the detour apply to the
 * whole type rather than to one object. The delegate's first parameter receives the handler
 * actually being called. The properties are write-only, so a test cannot read back what it
 * installed, and like all Fakes shims they take effect only inside an active ShimsContext.
 */
namespace AxMapWinGIS.Fakes
{
    using System;
    using System.Linq;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_BeforeVertexDigitizedEventHandler
    {
        /// <summary>Fakes all instances of the type</summary>
        public static class AllInstances
        {
            /// <summary>Sets the Func&lt;_DMapEvents_BeforeVertexDigitizedEventHandler,object,_DMapEvents_BeforeVertexDigitizedEvent,System.AsyncCallback,object,System.IAsyncResult&gt; value to be returned from <see cref="AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler.BeginInvoke(object,_DMapEvents_BeforeVertexDigitizedEvent,System.AsyncCallback,object)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, object, AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeVertexDigitizedEventAsyncCallbackObject
            {
                // The attribute names the delegate member this setter detours, tying the property
                // to BeginInvoke.
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // After the method name come the return type and then the parameter types in
                    // order, so IAsyncResult followed by object, event, AsyncCallback and object
                    // selects the four-argument BeginInvoke signature.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent), typeof(System.AsyncCallback), typeof(object));
                }
            }

            /// <summary>Sets the Action&lt;_DMapEvents_BeforeVertexDigitizedEventHandler,System.IAsyncResult&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler.EndInvoke(System.IAsyncResult)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // A void return type and a single IAsyncResult parameter select EndInvoke.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), null, "EndInvoke", typeof(void), typeof(System.IAsyncResult));
                }
            }

            /// <summary>Sets the Action&lt;_DMapEvents_BeforeVertexDigitizedEventHandler,object,_DMapEvents_BeforeVertexDigitizedEvent&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler.Invoke(object,_DMapEvents_BeforeVertexDigitizedEvent)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, object, AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent> InvokeObject_DMapEvents_BeforeVertexDigitizedEvent
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // The null instance argument applies this Invoke replacement to every handler;
                    // the per-instance property passes this.Instance instead.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), null, "Invoke", typeof(void), typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent));
                }
            }
        }
    }
}
