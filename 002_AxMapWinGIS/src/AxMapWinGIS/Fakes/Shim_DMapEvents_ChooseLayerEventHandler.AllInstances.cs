/*
 * Lets a test replace BeginInvoke, EndInvoke or Invoke of the ChooseLayer handler delegate for all
 * of its instances together. Each setter hands the delegate unchanged to SetShimPublicInstance
 * with a null instance, so the detour is not limited to a particular object. The handler being
 * invoked arrives as the delegate's first argument. The properties have only setters, and the
 * replacements are active only within a ShimsContext.
 */
namespace AxMapWinGIS.Fakes
{
    using System;
    using System.Linq;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class Shim_DMapEvents_ChooseLayerEventHandler
    {
        /// <summary>Fakes all instances of the type</summary>
        public static class AllInstances
        {
            /// <summary>Sets the Func&lt;_DMapEvents_ChooseLayerEventHandler,object,_DMapEvents_ChooseLayerEvent,System.AsyncCallback,object,System.IAsyncResult&gt; value to be returned from <see cref="AxMapWinGIS._DMapEvents_ChooseLayerEventHandler.BeginInvoke(object,_DMapEvents_ChooseLayerEvent,System.AsyncCallback,object)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, object, AxMapWinGIS._DMapEvents_ChooseLayerEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_ChooseLayerEventAsyncCallbackObject
            {
                // The attribute ties this setter to the BeginInvoke member of the handler.
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // The return type comes first and the parameter types follow in order, so
                    // IAsyncResult with object, ChooseLayer event, AsyncCallback and object
                    // identifies BeginInvoke.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), typeof(object), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent), typeof(System.AsyncCallback), typeof(object));
                }
            }

            /// <summary>Sets the Action&lt;_DMapEvents_ChooseLayerEventHandler,System.IAsyncResult&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_ChooseLayerEventHandler.EndInvoke(System.IAsyncResult)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // A void return and one IAsyncResult parameter identify EndInvoke.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), null, "EndInvoke", typeof(void), typeof(System.IAsyncResult));
                }
            }

            /// <summary>Sets the Action&lt;_DMapEvents_ChooseLayerEventHandler,object,_DMapEvents_ChooseLayerEvent&gt; value to be used by <see cref="AxMapWinGIS._DMapEvents_ChooseLayerEventHandler.Invoke(object,_DMapEvents_ChooseLayerEvent)" /></summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, object, AxMapWinGIS._DMapEvents_ChooseLayerEvent> InvokeObject_DMapEvents_ChooseLayerEvent
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // A null instance means every ChooseLayer handler runs this Action in place of
                    // Invoke.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), null, "Invoke", typeof(void), typeof(object), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent));
                }
            }
        }
    }
}
