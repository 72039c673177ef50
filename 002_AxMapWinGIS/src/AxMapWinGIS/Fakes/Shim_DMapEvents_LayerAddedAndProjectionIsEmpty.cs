using System;
namespace AxMapWinGIS.Fakes
{
    using System;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_GridOpenedEventHandler")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler))]
    public class Shim_DMapEvents_GridOpenedEventHandler : ShimBase<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_GridOpenedEventHandler" /> class.</summary>
        public Shim_DMapEvents_GridOpenedEventHandler()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_GridOpenedEventHandler" /> class.</summary>
        /// <param name="instance">The shimmed instance with which to initialize this instance.</param>
        public Shim_DMapEvents_GridOpenedEventHandler(global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler instance) : base(instance)
        {
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler.BeginInvoke(global::System.Object,global::AxMapWinGIS._DMapEvents_GridOpenedEvent,global::System.AsyncCallback,global::System.Object)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_GridOpenedEventAsyncCallbackObject
        {
            // The member name in this attribute and the name string passed in the setter body both
            // read BeginInvoke. Keep them in step if either is edited.
            [ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify turns the test's delegate, which leaves out the receiver, into one
                // that takes the handler as its first argument. That is the shape the runtime
                // stores. Passing Instance rather than null limits the detour to the one handler
                // this shim wraps, so other handlers of the same type keep their behaviour. The
                // type array must list the parameter types in declaration order (object, event,
                // AsyncCallback, object) so the runtime resolves the exact BeginInvoke signature.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent, global::System.AsyncCallback, object, global::System.IAsyncResult>(value), typeof(_DMapEvents_GridOpenedEventHandler), Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEvent), typeof(global::System.AsyncCallback), typeof(object) });
            }
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // The behaviour applies to every member of the type that has no replacement of its
            // own. It is attached to the type, not to the instance this shim may wrap, so it
            // affects all handlers of this type.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.NotImplemented" />.</summary>
        public static void BehaveAsNotImplemented()
        {
            // With NotImplemented, any member without a replacement throws when called. A test
            // then fails loudly on calls it did not set up, instead of silently running other
            // code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the shim behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The setter is static and keys on the shimmed type alone, so the instance held by
                // this shim plays no part.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_GridOpenedEventHandler), value);
            }
        }

        /// <summary>Instantiates the shim and binds it to <paramref name="target" />.</summary>
        /// <param name="target">The instantiated instance of the type <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler" />.</param>
        /// <returns>The shim instance</returns>
        public Shim_DMapEvents_GridOpenedEventHandler Bind(global::System.ICloneable target)
        {
            // Null is rejected before the runtime is touched, so nothing is registered when this
            // throws.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // This routes the ICloneable members of target to this shim. The type arguments name
            // the shimmed type, this shim class and the interface, in that order. Returning this
            // lets calls be chained.
            ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, Shim_DMapEvents_GridOpenedEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>Instantiates the shim and binds it to <paramref name="target" />.</summary>
        /// <param name="target">The instantiated instance of the type <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler" />.</param>
        /// <returns>The shim instance</returns>
        public Shim_DMapEvents_GridOpenedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // This has the same null rule as the ICloneable overload. A delegate implements both
            // ICloneable and ISerializable, hence the two overloads.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Only ISerializable members are routed here. Binding one interface does not bind the
            // other, so a test that needs both calls Bind twice.
            ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, Shim_DMapEvents_GridOpenedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets a replacement for the constructor <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler(global::System.Object,global::System.IntPtr)" />.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            [ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Constructor replacements are static and pass null as the instance, so they apply
                // to every handler of this type created while shims are active. The delegate gets
                // the object under construction first, then the target object and method pointer
                // that a delegate constructor takes.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_GridOpenedEventHandler), null, ".ctor", typeof(void), new[] { typeof(object), typeof(global::System.IntPtr) });
            }
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler.EndInvoke(global::System.IAsyncResult)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            // The attribute names EndInvoke to match the name string in the setter below.
            [ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // EndInvoke has no result, so typeof(void) is passed as the return type. This and
                // the single IAsyncResult parameter must match the shimmed signature, or the
                // lookup will not find the member.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, global::System.IAsyncResult>(value), typeof(_DMapEvents_GridOpenedEventHandler), Instance, "EndInvoke", typeof(void), new[] { typeof(global::System.IAsyncResult) });
            }
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler.Invoke(global::System.Object,global::AxMapWinGIS._DMapEvents_GridOpenedEvent)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent> InvokeObject_DMapEvents_GridOpenedEvent
        {
            // The attribute names Invoke to match the name string in the setter below.
            [ShimMethodAttribute("Invoke", 20)]
            set
            {
                // This replaces what runs when this one handler is raised. The test's delegate
                // gets the sender and the event object but not the handler, which Uncurrify
                // supplies.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent>(value), typeof(_DMapEvents_GridOpenedEventHandler), Instance, "Invoke", typeof(void), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEvent) });
            }
        }

        /// <summary>The all-instances methods of <see cref="AxMapWinGIS._DMapEvents_GridOpenedEventHandler"/> type.</summary>
        public static class AllInstances
        {
            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler.BeginInvoke(global::System.Object,global::AxMapWinGIS._DMapEvents_GridOpenedEvent,global::System.AsyncCallback,global::System.Object)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_GridOpenedEventAsyncCallbackObject
            {
                [ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // The AllInstances delegate already takes the handler as its first argument,
                    // so no Uncurrify is needed. Null as the instance makes the replacement apply
                    // to every handler of this type, not one bound instance.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_GridOpenedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEvent), typeof(global::System.AsyncCallback), typeof(object) });
                }
            }

            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler.EndInvoke(global::System.IAsyncResult)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // This has the same rule as the instance-level EndInvoke: a void return and a
                    // single IAsyncResult parameter. Here it applies to every handler of the type.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_GridOpenedEventHandler), null, "EndInvoke", typeof(void), new[] { typeof(global::System.IAsyncResult) });
                }
            }

            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler.Invoke(global::System.Object,global::AxMapWinGIS._DMapEvents_GridOpenedEvent)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler, object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent> InvokeObject_DMapEvents_GridOpenedEvent
            {
                [ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Every handler of this type runs this replacement when raised. The delegate
                    // receives the handler, the sender and the event object in that order.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_GridOpenedEventHandler), null, "Invoke", typeof(void), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEvent) });
                }
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using System;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEvent" />.</summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_LayerAddedEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEvent))]
    public class Shim_DMapEvents_LayerAddedEvent : ShimBase<global::AxMapWinGIS._DMapEvents_LayerAddedEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerAddedEvent" /> class.</summary>
        public Shim_DMapEvents_LayerAddedEvent()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerAddedEvent" /> class.</summary>
        /// <param name="instance">The shimmed instance with which to initialize this instance.</param>
        public Shim_DMapEvents_LayerAddedEvent(global::AxMapWinGIS._DMapEvents_LayerAddedEvent instance) : base(instance)
        {
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.NotImplemented" />.</summary>
        public static void BehaveAsNotImplemented()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the shim behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The behaviour covers all event objects of this type that lack a replacement, not
                // only the one this shim may wrap.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_LayerAddedEvent), value);
            }
        }

        /// <summary>Sets a replacement for the constructor <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEvent(global::System.Int32)" />.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerAddedEvent, int> ConstructorInt32
        {
            [ShimMethodAttribute(".ctor", 20)]
            set
            {
                // A single int parameter selects the constructor. The delegate gets the new event
                // object first and the int second. Null as the instance makes it apply to every
                // construction.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerAddedEvent), null, ".ctor", typeof(void), new[] { typeof(int) });
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using System;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_LayerAddedEventHandler")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler))]
    public class Shim_DMapEvents_LayerAddedEventHandler : ShimBase<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerAddedEventHandler" /> class.</summary>
        public Shim_DMapEvents_LayerAddedEventHandler()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerAddedEventHandler" /> class.</summary>
        /// <param name="instance">The shimmed instance with which to initialize this instance.</param>
        public Shim_DMapEvents_LayerAddedEventHandler(global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler instance) : base(instance)
        {
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler.BeginInvoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerAddedEvent,global::System.AsyncCallback,global::System.Object)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerAddedEventAsyncCallbackObject
        {
            [ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // This works as in the grid-opened handler shim. Passing Instance limits the
                // detour to the wrapped handler, and the parameter types must follow BeginInvoke's
                // declaration order.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent, global::System.AsyncCallback, object, global::System.IAsyncResult>(value), typeof(_DMapEvents_LayerAddedEventHandler), Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEvent), typeof(global::System.AsyncCallback), typeof(object) });
            }
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.NotImplemented" />.</summary>
        public static void BehaveAsNotImplemented()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the shim behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The behaviour is attached to the whole handler type, not to the instance held by
                // this shim.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_LayerAddedEventHandler), value);
            }
        }

        /// <summary>Instantiates the shim and binds it to <paramref name="target" />.</summary>
        /// <param name="target">The instantiated instance of the type <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler" />.</param>
        /// <returns>The shim instance</returns>
        public Shim_DMapEvents_LayerAddedEventHandler Bind(global::System.ICloneable target)
        {
            // Null fails here, before any binding is registered.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, Shim_DMapEvents_LayerAddedEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>Instantiates the shim and binds it to <paramref name="target" />.</summary>
        /// <param name="target">The instantiated instance of the type <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler" />.</param>
        /// <returns>The shim instance</returns>
        public Shim_DMapEvents_LayerAddedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // This routes ISerializable members only. A separate Bind call is needed for
            // ICloneable.
            ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, Shim_DMapEvents_LayerAddedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets a replacement for the constructor <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler(global::System.Object,global::System.IntPtr)" />.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            [ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This applies to every handler of this type constructed while shims are active.
                // The delegate receives the new handler, then the target object and method
                // pointer.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerAddedEventHandler), null, ".ctor", typeof(void), new[] { typeof(object), typeof(global::System.IntPtr) });
            }
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler.EndInvoke(global::System.IAsyncResult)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            [ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // The return type is typeof(void) and the only parameter is IAsyncResult. Both
                // must match EndInvoke's signature.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, global::System.IAsyncResult>(value), typeof(_DMapEvents_LayerAddedEventHandler), Instance, "EndInvoke", typeof(void), new[] { typeof(global::System.IAsyncResult) });
            }
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler.Invoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerAddedEvent)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent> InvokeObject_DMapEvents_LayerAddedEvent
        {
            [ShimMethodAttribute("Invoke", 20)]
            set
            {
                // The detour is limited to the wrapped handler through Instance. Uncurrify adds
                // the handler as the first argument.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent>(value), typeof(_DMapEvents_LayerAddedEventHandler), Instance, "Invoke", typeof(void), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEvent) });
            }
        }

        /// <summary>The all-instances methods of <see cref="AxMapWinGIS._DMapEvents_LayerAddedEventHandler"/> type.</summary>
        public static class AllInstances
        {
            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler.BeginInvoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerAddedEvent,global::System.AsyncCallback,global::System.Object)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerAddedEventAsyncCallbackObject
            {
                [ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // Null as the instance applies this replacement to every handler of the type,
                    // and the delegate takes the handler first.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerAddedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEvent), typeof(global::System.AsyncCallback), typeof(object) });
                }
            }

            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler.EndInvoke(global::System.IAsyncResult)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerAddedEventHandler), null, "EndInvoke", typeof(void), new[] { typeof(global::System.IAsyncResult) });
                }
            }

            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler.Invoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerAddedEvent)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent> InvokeObject_DMapEvents_LayerAddedEvent
            {
                [ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Every handler of this type runs this when raised, receiving the handler,
                    // sender and event object.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerAddedEventHandler), null, "Invoke", typeof(void), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEvent) });
                }
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using System;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent" />.</summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_LayerProjectionIsEmptyEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent))]
    public class Shim_DMapEvents_LayerProjectionIsEmptyEvent : ShimBase<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerProjectionIsEmptyEvent" /> class.</summary>
        public Shim_DMapEvents_LayerProjectionIsEmptyEvent()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerProjectionIsEmptyEvent" /> class.</summary>
        /// <param name="instance">The shimmed instance with which to initialize this instance.</param>
        public Shim_DMapEvents_LayerProjectionIsEmptyEvent(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent instance) : base(instance)
        {
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.NotImplemented" />.</summary>
        public static void BehaveAsNotImplemented()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the shim behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The behaviour is set for the event type as a whole, so it covers all such event
                // objects without replacements.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_LayerProjectionIsEmptyEvent), value);
            }
        }

        /// <summary>Sets a replacement for the constructor <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent(global::System.Int32,global::MapWinGIS.tkMwBoolean)" />.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent, int, global::MapWinGIS.tkMwBoolean> ConstructorInt32tkMwBoolean
        {
            [ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The second parameter is the MapWinGIS tkMwBoolean type, not System.Boolean.
                // Using typeof(bool) here would describe a different signature and miss this
                // constructor.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerProjectionIsEmptyEvent), null, ".ctor", typeof(void), new[] { typeof(int), typeof(global::MapWinGIS.tkMwBoolean) });
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using System;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_LayerProjectionIsEmptyEventHandler")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler))]
    public class Shim_DMapEvents_LayerProjectionIsEmptyEventHandler : ShimBase<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerProjectionIsEmptyEventHandler" /> class.</summary>
        public Shim_DMapEvents_LayerProjectionIsEmptyEventHandler()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerProjectionIsEmptyEventHandler" /> class.</summary>
        /// <param name="instance">The shimmed instance with which to initialize this instance.</param>
        public Shim_DMapEvents_LayerProjectionIsEmptyEventHandler(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler instance) : base(instance)
        {
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler.BeginInvoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent,global::System.AsyncCallback,global::System.Object)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerProjectionIsEmptyEventAsyncCallbackObject
        {
            [ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Instance limits the detour to the wrapped handler. The type array must keep
                // BeginInvoke's parameter order.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent, global::System.AsyncCallback, object, global::System.IAsyncResult>(value), typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent), typeof(global::System.AsyncCallback), typeof(object) });
            }
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.NotImplemented" />.</summary>
        public static void BehaveAsNotImplemented()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the shim behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // This is attached per type, so it reaches every handler of this type, not only
                // the wrapped one.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), value);
            }
        }

        /// <summary>Instantiates the shim and binds it to <paramref name="target" />.</summary>
        /// <param name="target">The instantiated instance of the type <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler" />.</param>
        /// <returns>The shim instance</returns>
        public Shim_DMapEvents_LayerProjectionIsEmptyEventHandler Bind(global::System.ICloneable target)
        {
            // Null is rejected before the runtime is called.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, Shim_DMapEvents_LayerProjectionIsEmptyEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>Instantiates the shim and binds it to <paramref name="target" />.</summary>
        /// <param name="target">The instantiated instance of the type <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler" />.</param>
        /// <returns>The shim instance</returns>
        public Shim_DMapEvents_LayerProjectionIsEmptyEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // This binds ISerializable members only. ICloneable needs the other overload.
            ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, Shim_DMapEvents_LayerProjectionIsEmptyEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets a replacement for the constructor <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler(global::System.Object,global::System.IntPtr)" />.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            [ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This is static and passes a null instance, so it covers every construction of
                // this handler type while shims are active.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), null, ".ctor", typeof(void), new[] { typeof(object), typeof(global::System.IntPtr) });
            }
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler.EndInvoke(global::System.IAsyncResult)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            [ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // The void return and single IAsyncResult parameter must agree with EndInvoke's
                // signature.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, global::System.IAsyncResult>(value), typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), Instance, "EndInvoke", typeof(void), new[] { typeof(global::System.IAsyncResult) });
            }
        }

        /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler.Invoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent)" />.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent> InvokeObject_DMapEvents_LayerProjectionIsEmptyEvent
        {
            [ShimMethodAttribute("Invoke", 20)]
            set
            {
                // This replaces what runs when the wrapped handler is raised, with the handler
                // supplied first by Uncurrify.
                ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent>(value), typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), Instance, "Invoke", typeof(void), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent) });
            }
        }

        /// <summary>The all-instances methods of <see cref="AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler"/> type.</summary>
        public static class AllInstances
        {
            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler.BeginInvoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent,global::System.AsyncCallback,global::System.Object)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerProjectionIsEmptyEventAsyncCallbackObject
            {
                [ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // The null instance applies this to all handlers of the type.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent), typeof(global::System.AsyncCallback), typeof(object) });
                }
            }

            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler.EndInvoke(global::System.IAsyncResult)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), null, "EndInvoke", typeof(void), new[] { typeof(global::System.IAsyncResult) });
                }
            }

            /// <summary>Sets a replacement for the inherited method <see cref="global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler.Invoke(global::System.Object,global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent)" />.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler, object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent> InvokeObject_DMapEvents_LayerProjectionIsEmptyEvent
            {
                [ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Every handler of this type runs this when raised. The delegate gets the
                    // handler, sender and event object in that order.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerProjectionIsEmptyEventHandler), null, "Invoke", typeof(void), new[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent) });
                }
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using System;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_LayerRemovedEvent" />.</summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_LayerRemovedEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEvent))]
    public class Shim_DMapEvents_LayerRemovedEvent : ShimBase<global::AxMapWinGIS._DMapEvents_LayerRemovedEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerRemovedEvent" /> class.</summary>
        public Shim_DMapEvents_LayerRemovedEvent()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_LayerRemovedEvent" /> class.</summary>
        /// <param name="instance">The shimmed instance with which to initialize this instance.</param>
        public Shim_DMapEvents_LayerRemovedEvent(global::AxMapWinGIS._DMapEvents_LayerRemovedEvent instance) : base(instance)
        {
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to <see cref="ShimBehaviors.NotImplemented" />.</summary>
        public static void BehaveAsNotImplemented()
        {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the shim behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The behaviour is attached to the whole event type, not to one object.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_LayerRemovedEvent), value);
            }
        }

        /// <summary>Sets a replacement for the constructor <see cref="global::AxMapWinGIS._DMapEvents_LayerRemovedEvent(global::System.Int32,global::System.Boolean)" />.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerRemovedEvent, int, bool> ConstructorInt32Boolean
        {
            [ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This constructor takes System.Boolean as its second parameter, unlike the
                // projection-empty event, which takes tkMwBoolean. The type array has to follow
                // each signature as declared.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_LayerRemovedEvent), null, ".ctor", typeof(void), new[] { typeof(int), typeof(bool) });
            }
        }
    }
}
