using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClass(typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler))]
    [global::System.Diagnostics.DebuggerDisplay("Shim of " + nameof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler))]
    public class Shim_DMapEvents_SnapPointFoundEventHandler : ShimBase<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_SnapPointFoundEventHandler"/> class.</summary>
        public Shim_DMapEvents_SnapPointFoundEventHandler()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_SnapPointFoundEventHandler"/> class.</summary>
        /// <param name="instance">The instance to simulate using shimming.</param>
        public Shim_DMapEvents_SnapPointFoundEventHandler(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler instance)
            : base(instance)
        {
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.IAsyncResult" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_SnapPointFoundEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_SnapPointFoundEventAsyncCallbackObject
        {
            // The ShimMethod name and the name string passed below must stay identical.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify adds the handler as the first parameter. Instance scopes the detour to
                // the wrapped handler only. The type list must equal BeginInvoke's parameters in
                // order.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, object, AxMapWinGIS._DMapEvents_SnapPointFoundEvent, AsyncCallback, object, IAsyncResult>(), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent), typeof(global::System.AsyncCallback), typeof(object)});
            }
        }

        /// <summary>Runs the shim in fallthrough mode where the methods call the original code unless indicated differently.</summary>
        public static void BehaveAsCurrent()
        {
            // Handler members with no detour run their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Runs the shim in NotImplemented mode where the methods throw an exception unless indicated differently.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Handler members with no detour throw after this call.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the instance behavior of the shim.</summary>
        /// <value>Sets the instance behavior of the shim.</value>
        /// <remarks>Instance behaviors allow you to customize the behavior of an individual shimmed instance.</remarks>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // Attached to the handler type, so it is not limited to Instance.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), value);
            }
        }

        /// <summary>Binds the shim to the provided context.</summary>
        /// <param name="target">The target.</param>
        /// <returns>Returns the shim.</returns>
        public Shim_DMapEvents_SnapPointFoundEventHandler Bind(global::System.ICloneable target)
        {
            // Null is rejected before any binding reaches the runtime.
            if (target == null)
                throw new global::System.ArgumentNullException(nameof(target));
            // Points the handler's ICloneable members at this shim's detours.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, Shim_DMapEvents_SnapPointFoundEventHandler, global::System.ICloneable>(this, target);
            // Returns the shim so that binds can be chained.
            return this;
        }

        /// <summary>Binds the shim to the provided context.</summary>
        /// <param name="target">The target.</param>
        /// <returns>Returns the shim.</returns>
        public Shim_DMapEvents_SnapPointFoundEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
                throw new global::System.ArgumentNullException(nameof(target));
            // Points the handler's ISerializable members at this shim's detours.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, Shim_DMapEvents_SnapPointFoundEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, object, nint> ConstructorObjectIntPtr
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod(".ctor", 20)]
            set
            {
                // The null instance makes this apply to every handler built from an object and a
                // native pointer, with the handler under construction as the first argument.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), null, ".ctor", typeof(void), new global::System.Type[]{typeof(object), typeof(nint)});
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<IAsyncResult> EndInvokeIAsyncResult
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("EndInvoke", 20)]
            set
            {
                // Scoped to the wrapped handler. Other handlers keep their own EndInvoke.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, IAsyncResult>(), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), Instance, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_SnapPointFoundEvent> InvokeObject_DMapEvents_SnapPointFoundEvent
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Invoke", 20)]
            set
            {
                // A direct delegate call runs Invoke, so this replaces what the wrapped handler
                // does when the snap-point-found event is raised. It receives the sender, then the
                // event object.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, object, AxMapWinGIS._DMapEvents_SnapPointFoundEvent>(), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), Instance, "Invoke", typeof(void), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent)});
            }
        }

        /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler" />.</summary>
        public static class AllInstances
        {

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.IAsyncResult" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, object, AxMapWinGIS._DMapEvents_SnapPointFoundEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_SnapPointFoundEventAsyncCallbackObject
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("BeginInvoke", 20)]
                set
                {
                    // Every handler of this type is detoured. The delegate is stored as given,
                    // because it already takes the handler first.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent), typeof(global::System.AsyncCallback), typeof(object)});
                }
            }

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.Void" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, IAsyncResult> EndInvokeIAsyncResult
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("EndInvoke", 20)]
                set
                {
                    // Detours EndInvoke for all handlers of this type.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
                }
            }

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.Void" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler, object, AxMapWinGIS._DMapEvents_SnapPointFoundEvent> InvokeObject_DMapEvents_SnapPointFoundEvent
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Invoke", 20)]
                set
                {
                    // Detours Invoke for all handlers of this type. The handler comes first, then
                    // the sender and event object.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler), null, "Invoke", typeof(void), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent)});
                }
            }

        }
    }
}
