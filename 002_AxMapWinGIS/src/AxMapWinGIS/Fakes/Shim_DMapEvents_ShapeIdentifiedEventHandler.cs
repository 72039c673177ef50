using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClass(typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler))]
    [global::System.Diagnostics.DebuggerDisplay("Shim of " + nameof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler))]
    public class Shim_DMapEvents_ShapeIdentifiedEventHandler : ShimBase<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_ShapeIdentifiedEventHandler"/> class.</summary>
        public Shim_DMapEvents_ShapeIdentifiedEventHandler()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_ShapeIdentifiedEventHandler"/> class.</summary>
        /// <param name="instance">The instance to simulate using shimming.</param>
        public Shim_DMapEvents_ShapeIdentifiedEventHandler(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler instance)
            : base(instance)
        {
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.IAsyncResult" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_ShapeIdentifiedEventAsyncCallbackObject
        {
            // The name in ShimMethod and the name string passed in the setter must stay the same,
            // or the attribute and the registration point at different members.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify turns a delegate that leaves out the handler into one that takes the
                // handler as its first argument. Passing Instance limits the detour to the one
                // handler this shim wraps. The type array must match BeginInvoke's parameters in
                // count and order, because it picks which method is detoured.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent, AsyncCallback, object, IAsyncResult>(), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent), typeof(global::System.AsyncCallback), typeof(object)});
            }
        }

        /// <summary>Runs the shim in fallthrough mode where the methods call the original code unless indicated differently.</summary>
        public static void BehaveAsCurrent()
        {
            // With CurrentProxy, every handler member that has no detour of its own runs its real
            // code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Runs the shim in NotImplemented mode where the methods throw an exception unless indicated differently.</summary>
        public static void BehaveAsNotImplemented()
        {
            // With this behavior, any handler member that has no detour throws instead of running
            // its real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the instance behavior of the shim.</summary>
        /// <value>Sets the instance behavior of the shim.</value>
        /// <remarks>Instance behaviors allow you to customize the behavior of an individual shimmed instance.</remarks>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The behavior is attached to the handler type, so it covers every handler of this
                // type, not just Instance.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), value);
            }
        }

        /// <summary>Binds the shim to the provided context.</summary>
        /// <param name="target">The target.</param>
        /// <returns>Returns the shim.</returns>
        public Shim_DMapEvents_ShapeIdentifiedEventHandler Bind(global::System.ICloneable target)
        {
            // A null target is rejected before anything is registered with the shim runtime.
            if (target == null)
                throw new global::System.ArgumentNullException(nameof(target));
            // Routes the ICloneable members of the handler to detours held by this shim.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, Shim_DMapEvents_ShapeIdentifiedEventHandler, global::System.ICloneable>(this, target);
            // Returning the shim lets the ICloneable and ISerializable binds be chained on one
            // expression.
            return this;
        }

        /// <summary>Binds the shim to the provided context.</summary>
        /// <param name="target">The target.</param>
        /// <returns>Returns the shim.</returns>
        public Shim_DMapEvents_ShapeIdentifiedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
                throw new global::System.ArgumentNullException(nameof(target));
            // Same binding as the ICloneable overload, for the ISerializable members of the
            // handler.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, Shim_DMapEvents_ShapeIdentifiedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, object, nint> ConstructorObjectIntPtr
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod(".ctor", 20)]
            set
            {
                // Static with a null instance, so while it is set every handler built from an
                // object and a native pointer runs this delegate. The delegate gets the handler
                // under construction as its first argument.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), null, ".ctor", typeof(void), new global::System.Type[]{typeof(object), typeof(nint)});
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<IAsyncResult> EndInvokeIAsyncResult
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("EndInvoke", 20)]
            set
            {
                // Instance ties this EndInvoke detour to one handler. Other handlers keep their
                // real EndInvoke or their own detours.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, IAsyncResult>(), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), Instance, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent> InvokeObject_DMapEvents_ShapeIdentifiedEvent
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Invoke", 20)]
            set
            {
                // A plain delegate call goes through Invoke, so setting this replaces what the
                // wrapped handler does when raised. Only Instance is affected.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent>(), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), Instance, "Invoke", typeof(void), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent)});
            }
        }

        /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler" />.</summary>
        public static class AllInstances
        {

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.IAsyncResult" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_ShapeIdentifiedEventAsyncCallbackObject
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("BeginInvoke", 20)]
                set
                {
                    // A null instance means every handler of this type is detoured. That is why
                    // the delegate already takes the handler first and is passed without
                    // Uncurrify.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent), typeof(global::System.AsyncCallback), typeof(object)});
                }
            }

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.Void" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, IAsyncResult> EndInvokeIAsyncResult
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("EndInvoke", 20)]
                set
                {
                    // Applies to all handlers. A per-instance EndInvoke set on a shim is a
                    // separate registration for that one handler.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
                }
            }

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.Void" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent> InvokeObject_DMapEvents_ShapeIdentifiedEvent
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Invoke", 20)]
                set
                {
                    // Replaces Invoke for every handler of this type. The first delegate argument
                    // is the handler being called, then the sender and event object.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler), null, "Invoke", typeof(void), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent)});
                }
            }

        }
    }
}
