/*
 * Replaces BeginInvoke, EndInvoke or Invoke of the FileDropped handler delegate across every
 * instance. Each setter forwards the test's delegate unchanged to SetShimPublicInstance with a
 * null instance, making the replacement type-wide. The first delegate parameter carries whichever
 * handler is being called. Nothing here can read a replacement back, and as with all Fakes shims
 * the detours apply only inside an active ShimsContext.
 */
namespace AxMapWinGIS.Fakes
{
    using System;
    using System.Linq;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_FileDroppedEventHandler
    {
        /// <summary>Fakes all instances of the type</summary>
        public static class AllInstances
        {
            /// <summary>Sets the Func&lt;_DMapEvents_FileDroppedEventHandler,object,_DMapEvents_FileDroppedEvent,System.AsyncCallback,object,System.IAsyncResult&gt; value to be returned from <see cref="AxMapWinGIS._DMapEvents_FileDroppedEventHandler.BeginInvoke(object,_DMapEvents_FileDroppedEvent,System.AsyncCallback,object)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, object, AxMapWinGIS._DMapEvents_FileDroppedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_FileDroppedEventAsyncCallbackObject
            {
                // Ties this setter to the handler's BeginInvoke member.
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // After the method name, IAsyncResult is the return type, and object,
                    // FileDropped event, AsyncCallback and object are the parameters in
                    // declaration order, which pins down BeginInvoke.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), typeof(object), typeof(AxMapWinGIS._DMapEvents_FileDroppedEvent), typeof(System.AsyncCallback), typeof(object));
                }
            }

            /// <summary>Sets the Action&lt;_DMapEvents_FileDroppedEventHandler,System.IAsyncResult&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_FileDroppedEventHandler.EndInvoke(System.IAsyncResult)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // A void return and a lone IAsyncResult parameter pin down EndInvoke.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler), null, "EndInvoke", typeof(void), typeof(System.IAsyncResult));
                }
            }

            /// <summary>Sets the Action&lt;_DMapEvents_FileDroppedEventHandler,object,_DMapEvents_FileDroppedEvent&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_FileDroppedEventHandler.Invoke(object,_DMapEvents_FileDroppedEvent)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, object, AxMapWinGIS._DMapEvents_FileDroppedEvent> InvokeObject_DMapEvents_FileDroppedEvent
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // With a null instance, every FileDropped handler runs this Action instead of
                    // its own Invoke.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler), null, "Invoke", typeof(void), typeof(object), typeof(AxMapWinGIS._DMapEvents_FileDroppedEvent));
                }
            }
        }
    }
}
