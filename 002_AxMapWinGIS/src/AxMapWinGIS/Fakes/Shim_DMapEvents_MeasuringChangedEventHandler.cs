namespace AxMapWinGIS.Fakes
{
    using System;
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler" />.</summary>
    [ShimClass(typeof(_DMapEvents_MeasuringChangedEventHandler))]
    [DebuggerDisplay("Shim of _DMapEvents_MeasuringChangedEventHandler")]
    [DebuggerNonUserCode]
    public class Shim_DMapEvents_MeasuringChangedEventHandler: ShimBase<_DMapEvents_MeasuringChangedEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MeasuringChangedEventHandler" /> class.</summary>
        public Shim_DMapEvents_MeasuringChangedEventHandler() { }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MeasuringChangedEventHandler" /> class.</summary>
        /// <param name="instance">The instance of this type whose members will be shimmed.</param>
        public Shim_DMapEvents_MeasuringChangedEventHandler(_DMapEvents_MeasuringChangedEventHandler instance) : base(instance) { }

        /// <summary>Sets the shim behavior.</summary>
        /// <value>The shim behavior.</value>
        public static IShimBehavior Behavior
        {
            set
            {
                // Attaches to the type, so every _DMapEvents_MeasuringChangedEventHandler is
                // affected, not only the one this shim wraps. The property is write-only.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_MeasuringChangedEventHandler), value);
            }
        }

        /// <summary>Sets the shim behavior to the "current proxy" behavior.</summary>
        public static void BehaveAsCurrent()
        {
            // Because Behavior attaches per type, this replaces whatever behaviour an earlier call
            // attached.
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
        /// <returns>The current <see cref="Shim_DMapEvents_MeasuringChangedEventHandler" /> so that additional calls can be "chained".</returns>
        /// <exception cref="System.ArgumentNullException">target cannot be null (Nothing in Visual Basic).</exception>
        public Shim_DMapEvents_MeasuringChangedEventHandler Bind(System.ICloneable target)
        {
            // Checked before the runtime call, so a null target fails here with the parameter
            // name.
            if (target == null) throw new System.ArgumentNullException("target");
            // Delegates implement ICloneable, so this routes that interface's members on the
            // shimmed handler to target.
            ShimRuntime.Bind<_DMapEvents_MeasuringChangedEventHandler, Shim_DMapEvents_MeasuringChangedEventHandler, System.ICloneable>(this, target);
            // Returning the same shim lets both Bind overloads be chained in one expression.
            return this;
        }

        /// <summary>Creates a binding between shims and a live instance.</summary>
        /// <param name="target">The instance to be used by the shims.</param>
        /// <returns>The current <see cref="Shim_DMapEvents_MeasuringChangedEventHandler" /> so that additional calls can be "chained".</returns>
        /// <exception cref="System.ArgumentNullException">target cannot be null (Nothing in Visual Basic).</exception>
        public Shim_DMapEvents_MeasuringChangedEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            // Same guard as the ICloneable overload, so neither binding can receive a null target.
            if (target == null) throw new System.ArgumentNullException("target");
            // Delegates also implement ISerializable; this binding is separate from the ICloneable
            // one, and both may be set.
            ShimRuntime.Bind<_DMapEvents_MeasuringChangedEventHandler, Shim_DMapEvents_MeasuringChangedEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the behavior of the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler" /> constructor taking an object and a native pointer when it is shimmed.</summary>
        /// <value>The constructor behavior.</value>
        public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler, System.Object, nint> ConstructorObjectIntPtr
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // A null instance applies this to every construction, with the new handler as the
                // first delegate argument. The object and nint types pick the delegate
                // constructor, so they must match its parameters exactly.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MeasuringChangedEventHandler), null, ".ctor", typeof(void), new Type[] { typeof(System.Object), typeof(nint) });
            }
        }

        /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler.BeginInvoke(System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent, System.AsyncCallback, System.Object)" /> method of the shimmed instance.</summary>
        /// <value>The method behavior.</value>
        public FakesDelegates.Func<System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent, System.AsyncCallback, System.Object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MeasuringChangedEventAsyncCallbackObject
        {
            [ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify adds the leading handler parameter the runtime supplies. Passing
                // Instance keeps the detour on this one handler, whereas AllInstances reaches
                // every handler.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent, System.AsyncCallback, System.Object, System.IAsyncResult>(), typeof(_DMapEvents_MeasuringChangedEventHandler), Instance, "BeginInvoke", typeof(System.IAsyncResult), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent), typeof(System.AsyncCallback), typeof(System.Object) });
            }
        }

        /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler.EndInvoke(System.IAsyncResult)" /> method of the shimmed instance.</summary>
        /// <value>The method behavior.</value>
        public FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            [ShimMethod("EndInvoke", 20)]
            set
            {
                // typeof(void) and the IAsyncResult parameter must match EndInvoke exactly, or the
                // overload is not the one detoured.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler, System.IAsyncResult>(), typeof(_DMapEvents_MeasuringChangedEventHandler), Instance, "EndInvoke", typeof(void), new Type[] { typeof(System.IAsyncResult) });
            }
        }

        /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler.Invoke(System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent)" /> method of the shimmed instance.</summary>
        /// <value>The method behavior.</value>
        public FakesDelegates.Action<System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent> InvokeObject_DMapEvents_MeasuringChangedEvent
        {
            [ShimMethod("Invoke", 20)]
            set
            {
                // Scoped to Instance like BeginInvoke, so other handlers keep their Invoke
                // behaviour unless AllInstances is set.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent>(), typeof(_DMapEvents_MeasuringChangedEventHandler), Instance, "Invoke", typeof(void), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent) });
            }
        }

        /// <summary>Provides access to the shims of instance members for all instances of the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler" /> type.</summary>
        public static class AllInstances
        {
            /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler.BeginInvoke(System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent, System.AsyncCallback, System.Object)" /> method for all instances.</summary>
            /// <value>The method behavior.</value>
            public static FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent, System.AsyncCallback, System.Object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MeasuringChangedEventAsyncCallbackObject
            {
                [ShimMethod("BeginInvoke", 20)]
                set
                {
                    // A null instance applies this to every handler. The delegate already takes
                    // the handler as its first argument, so it is passed without Uncurrify.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MeasuringChangedEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent), typeof(System.AsyncCallback), typeof(System.Object) });
                }
            }

            /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler.EndInvoke(System.IAsyncResult)" /> method for all instances.</summary>
            /// <value>The method behavior.</value>
            public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethod("EndInvoke", 20)]
                set
                {
                    // Covers every handler; the first delegate argument is the handler whose
                    // EndInvoke was called.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MeasuringChangedEventHandler), null, "EndInvoke", typeof(void), new Type[] { typeof(System.IAsyncResult) });
                }
            }

            /// <summary>Sets the behavior for the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler.Invoke(System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent)" /> method for all instances.</summary>
            /// <value>The method behavior.</value>
            public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler, System.Object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent> InvokeObject_DMapEvents_MeasuringChangedEvent
            {
                [ShimMethod("Invoke", 20)]
                set
                {
                    // Covers every handler. The types must follow Invoke's sender and event
                    // arguments in order.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MeasuringChangedEventHandler), null, "Invoke", typeof(void), new Type[] { typeof(System.Object), typeof(global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent) });
                }
            }
        }
    }
}
