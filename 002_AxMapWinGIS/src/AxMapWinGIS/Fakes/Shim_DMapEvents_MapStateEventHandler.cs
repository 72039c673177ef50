namespace AxMapWinGIS.Fakes
{
    using System;
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler" />.</summary>
    [ShimClass(typeof(_DMapEvents_MapStateEventHandler))]
    [DebuggerDisplay("Shim of _DMapEvents_MapStateEventHandler")]
    [DebuggerNonUserCode]
    public class Shim_DMapEvents_MapStateEventHandler: ShimBase<_DMapEvents_MapStateEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MapStateEventHandler" /> class.</summary>
        public Shim_DMapEvents_MapStateEventHandler() { }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MapStateEventHandler" /> class.</summary>
        /// <param name="instance">The instance of this type whose members will be shimmed.</param>
        public Shim_DMapEvents_MapStateEventHandler(_DMapEvents_MapStateEventHandler instance) : base(instance) { }

        /// <summary>Sets the shim behavior.</summary>
        /// <value>The shim behavior.</value>
        public static IShimBehavior Behavior
        {
            set
            {
                // Attaches to the type rather than to this shim, so the behaviour covers every
                // instance of _DMapEvents_MapStateEventHandler. The property is write-only, so the
                // behaviour set earlier cannot be read back here.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_MapStateEventHandler), value);
            }
        }

        /// <summary>Sets the shim behavior to the "current proxy" behavior.</summary>
        public static void BehaveAsCurrent()
        {
            // Because Behavior attaches per type, this replaces whatever behaviour an earlier call
            // attached to _DMapEvents_MapStateEventHandler.
            Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to a new "not implemented" implementation.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Members with no shim of their own then throw NotImplementedException, so a call the
            // test did not set up fails at once.
            Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>Creates a binding between shims and a live instance.</summary>
        /// <param name="target">The instance to be used by the shims.</param>
        /// <returns>The current <see cref="Shim_DMapEvents_MapStateEventHandler" /> so that additional calls can be "chained".</returns>
        /// <exception cref="System.ArgumentNullException">target cannot be null (Nothing in Visual Basic).</exception>
        public Shim_DMapEvents_MapStateEventHandler Bind(System.ICloneable target)
        {
            // Checked before the runtime call, so a null target fails here with the parameter
            // name.
            if (target == null) throw new System.ArgumentNullException("target");
            // Delegates implement ICloneable, so this routes that interface's members on the
            // shimmed handler to target.
            ShimRuntime.Bind<_DMapEvents_MapStateEventHandler, Shim_DMapEvents_MapStateEventHandler, System.ICloneable>(this, target);
            // Returning the same shim lets the ICloneable and ISerializable bindings be chained in
            // one expression.
            return this;
        }

        /// <summary>Creates a binding between shims and a live instance.</summary>
        /// <param name="target">The instance to be used by the shims.</param>
        /// <returns>The current <see cref="Shim_DMapEvents_MapStateEventHandler" /> so that additional calls can be "chained".</returns>
        /// <exception cref="System.ArgumentNullException">target cannot be null (Nothing in Visual Basic).</exception>
        public Shim_DMapEvents_MapStateEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            // Same guard as the ICloneable overload, so neither binding can receive a null target.
            if (target == null) throw new System.ArgumentNullException("target");
            // Delegates also implement ISerializable; this binding is separate from the ICloneable
            // one, and both may be set.
            ShimRuntime.Bind<_DMapEvents_MapStateEventHandler, Shim_DMapEvents_MapStateEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the behavior of the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler" /> constructor taking an object and a native pointer when it is shimmed.</summary>
        /// <value>The constructor behavior.</value>
        public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MapStateEventHandler, System.Object, nint> ConstructorObjectIntPtr
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // A null instance makes this apply to every construction of the handler, and the
                // new object arrives as the first delegate argument. The object and nint types
                // select the delegate constructor, so they must match its parameters exactly.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MapStateEventHandler), null, ".ctor", typeof(void), new Type[] { typeof(System.Object), typeof(nint) });
            }
        }

        /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler.BeginInvoke(System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent, System.AsyncCallback, System.Object)" /> method of the shimmed instance.</summary>
        /// <value>The method behavior.</value>
        public FakesDelegates.Func<System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent, System.AsyncCallback, System.Object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MapStateEventAsyncCallbackObject
        {
            [ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify adds the leading handler parameter that the runtime passes. Passing
                // Instance limits the detour to the one handler this shim wraps, whereas
                // AllInstances covers every handler.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS._DMapEvents_MapStateEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent, System.AsyncCallback, System.Object, System.IAsyncResult>(), typeof(_DMapEvents_MapStateEventHandler), Instance, "BeginInvoke", typeof(System.IAsyncResult), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent), typeof(System.AsyncCallback), typeof(System.Object) });
            }
        }

        /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler.EndInvoke(System.IAsyncResult)" /> method of the shimmed instance.</summary>
        /// <value>The method behavior.</value>
        public FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            [ShimMethod("EndInvoke", 20)]
            set
            {
                // typeof(void) and the single IAsyncResult type must match EndInvoke exactly, or
                // the overload is not the one detoured.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS._DMapEvents_MapStateEventHandler, System.IAsyncResult>(), typeof(_DMapEvents_MapStateEventHandler), Instance, "EndInvoke", typeof(void), new Type[] { typeof(System.IAsyncResult) });
            }
        }

        /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler.Invoke(System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent)" /> method of the shimmed instance.</summary>
        /// <value>The method behavior.</value>
        public FakesDelegates.Action<System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent> InvokeObject_DMapEvents_MapStateEvent
        {
            [ShimMethod("Invoke", 20)]
            set
            {
                // Scoped to Instance like BeginInvoke, so other handlers keep their own Invoke
                // behaviour unless AllInstances is set.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS._DMapEvents_MapStateEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent>(), typeof(_DMapEvents_MapStateEventHandler), Instance, "Invoke", typeof(void), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent) });
            }
        }

        /// <summary>Provides access to the shims of instance members for all instances of the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler" /> type.</summary>
        public static class AllInstances
        {
            /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler.BeginInvoke(System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent, System.AsyncCallback, System.Object)" /> method for all instances.</summary>
            /// <value>The method behavior.</value>
            public static FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_MapStateEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent, System.AsyncCallback, System.Object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MapStateEventAsyncCallbackObject
            {
                [ShimMethod("BeginInvoke", 20)]
                set
                {
                    // A null instance applies this to every handler. Unlike the per-instance
                    // property, the delegate here takes the handler itself as its first argument,
                    // so no Uncurrify step is needed.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MapStateEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent), typeof(System.AsyncCallback), typeof(System.Object) });
                }
            }

            /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler.EndInvoke(System.IAsyncResult)" /> method for all instances.</summary>
            /// <value>The method behavior.</value>
            public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MapStateEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethod("EndInvoke", 20)]
                set
                {
                    // Covers every handler; the first delegate argument is the handler whose
                    // EndInvoke was called.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MapStateEventHandler), null, "EndInvoke", typeof(void), new Type[] { typeof(System.IAsyncResult) });
                }
            }

            /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MapStateEventHandler.Invoke(System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent)" /> method for all instances.</summary>
            /// <value>The method behavior.</value>
            public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MapStateEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MapStateEvent> InvokeObject_DMapEvents_MapStateEvent
            {
                [ShimMethod("Invoke", 20)]
                set
                {
                    // Covers every handler. The parameter types must match Invoke's sender and
                    // event arguments in order.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MapStateEventHandler), null, "Invoke", typeof(void), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent) });
                }
            }
        }
    }
}
