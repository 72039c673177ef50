using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes {
    /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_VertexAddedEventHandler" /></summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClass(typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler))]
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_VertexAddedEventHandler")]
    public class Shim_DMapEvents_VertexAddedEventHandler : ShimBase<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler> {
        /// <summary>Initializes a runtime instance.</summary>
        public Shim_DMapEvents_VertexAddedEventHandler() { }
        
        /// <summary>Initializes a runtime instance.</summary>
        /// <param name="instance">The instance of System.MulticastDelegate.</param>
        public Shim_DMapEvents_VertexAddedEventHandler(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler instance) : base(instance) { }
        
        /// <summary>Sets the shim behavior to the current proxy.</summary>
        public static void BehaveAsCurrent() { Behavior = ShimBehaviors.CurrentProxy; }
        
        /// <summary>Sets the shim behavior to not implemented.</summary>
        public static void BehaveAsNotImplemented() { Behavior = ShimBehaviors.NotImplemented; }
        
        /// <summary>Sets the behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior { set { ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), @value); } }
        
        /// <summary>Shim constructor.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, object, System.IntPtr> ConstructorObjectIntPtr { [ShimMethod(".ctor", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(@value, typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), null, ".ctor", typeof(void), new System.Type[] { typeof(object), typeof(System.IntPtr) }); } }
        
        /// <summary>Bind a shim to the given target.</summary>
        /// <param name="target">The target instance.</param>
        /// <returns>The shim instance.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_VertexAddedEventHandler Bind(global::System.ICloneable target) { if (target == null) throw new System.ArgumentNullException("target"); ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_VertexAddedEventHandler, global::System.ICloneable>(this, target); return this; }
        
        /// <summary>Bind a shim to the given target.</summary>
        /// <param name="target">The target instance.</param>
        /// <returns>The shim instance.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_VertexAddedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target) { if (target == null) throw new System.ArgumentNullException("target"); ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_VertexAddedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target); return this; }
        
        /// <summary>Sets the shim method.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_VertexAddedEventAsyncCallbackObject { [ShimMethod("BeginInvoke", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent, System.AsyncCallback, object, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), base.Instance, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] { typeof(System.Object),typeof(AxMapWinGIS._DMapEvents_VertexAddedEvent),typeof(System.AsyncCallback),typeof(System.Object) }); } }
        
        /// <summary>Sets the shim method.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult { [ShimMethod("EndInvoke", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), base.Instance, "EndInvoke", typeof(void), new System.Type[] { typeof(System.IAsyncResult) }); } }
        
        /// <summary>Sets the shim method.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent> InvokeObject_DMapEvents_VertexAddedEvent { [ShimMethod("Invoke", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent>(value), typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), base.Instance, "Invoke", typeof(void), new System.Type[] { typeof(System.Object),typeof(AxMapWinGIS._DMapEvents_VertexAddedEvent) }); } }
        
        /// <summary>Provides static methods.</summary>
        public static class AllInstances {
            
            /// <summary>Sets the shim method for all instances.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_VertexAddedEventAsyncCallbackObject { [ShimMethod("BeginInvoke", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(@value, typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] { typeof(System.Object),typeof(AxMapWinGIS._DMapEvents_VertexAddedEvent),typeof(System.AsyncCallback),typeof(System.Object) }); } }
            
            /// <summary>Sets the shim method for all instances.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, System.IAsyncResult> EndInvokeIAsyncResult { [ShimMethod("EndInvoke", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(@value, typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), null, "EndInvoke", typeof(void), new System.Type[] { typeof(System.IAsyncResult) }); } }
            
            /// <summary>Sets the shim method for all instances.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent> InvokeObject_DMapEvents_VertexAddedEvent { [ShimMethod("Invoke", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(@value, typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler), null, "Invoke", typeof(void), new System.Type[] { typeof(System.Object),typeof(AxMapWinGIS._DMapEvents_VertexAddedEvent) }); } }
        }
    }
}
