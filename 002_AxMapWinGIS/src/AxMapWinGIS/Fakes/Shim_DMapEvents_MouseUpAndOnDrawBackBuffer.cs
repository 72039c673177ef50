/*
 * Lets tests replace the behavior of six AxMapWinGIS map-event types through the Microsoft Fakes
 * shim runtime. Three are event-handler delegate types: mouse move, mouse up and the second
 * back-buffer drawing event. The other three are the event-argument classes those handlers
 * receive: mouse up and both back-buffer drawing events. Each shim registers a detour with
 * ShimRuntime by giving the target type, the method name, the return type and the ordered
 * parameter types, so the runtime can find the one method to redirect. Per-instance setters limit
 * a detour to the object given to the shim's constructor, while static setters and the nested
 * AllInstances classes pass a null instance so the detour covers every object of the type. Detours
 * and Behavior fallbacks take effect only while a ShimsContext is active in the test.
 */
namespace AxMapWinGIS.Fakes
{
    using System;
    
    
    /// <summary>Shim type of _DMapEvents_MouseMoveEventHandler </summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_MouseMoveEventHandler")]
    public class Shim_DMapEvents_MouseMoveEventHandler : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_MouseMoveEventHandler>
    {
        /// <summary>Initializes a new instance of the Shim class.</summary>
        public Shim_DMapEvents_MouseMoveEventHandler()
        {
        }
        /// <summary>Initializes a new instance of the Shim class.</summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_MouseMoveEventHandler(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler instance) : 
                base(instance)
        {
        }
        /// <summary>Sets the shim behavior of BeginInvoke(Object, _DMapEvents_MouseMoveEvent, AsyncCallback, Object).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MouseMoveEventAsyncCallbackObject
        {
            // Ties this setter to the delegate's BeginInvoke method so the Fakes runtime can match
            // the property to the shimmed member by name.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify turns the assigned four-argument Func into a five-argument one whose
                // new first parameter receives the handler being called, the shape the runtime
                // calls detours with. Passing base.Instance limits the detour to the delegate
                // given to this shim's constructor. The Type array lists object,
                // _DMapEvents_MouseMoveEvent, AsyncCallback and object in the order of the real
                // signature, and together with the IAsyncResult return type selects BeginInvoke;
                // the array's order has to match that signature.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent, System.AsyncCallback, object, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), base.Instance, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] {
                                typeof(object),
                                typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEvent),
                                typeof(System.AsyncCallback),
                                typeof(object)});
            }
        }
        /// <summary>Sets the current-proxy behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsCurrent()
        {
            // Goes through the Behavior setter, so the current-proxy fallback attaches to the
            // whole _DMapEvents_MouseMoveEventHandler type, not only to this shim's instance.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>Sets the not-implemented behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Same path as BehaveAsCurrent but with the NotImplemented fallback: any method of the
            // type without a detour throws NotImplementedException when called, which exposes
            // calls a test did not plan for.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        /// <summary>Sets the shim behavior for all methods of the shimmed type.</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Write-only: with no getter, a test cannot read back which fallback is attached.
            set
            {
                // AttachToType registers the fallback against the Type itself, so it covers every
                // instance of the handler type within the shim context, including delegates
                // created by code under test.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), value);
            }
        }
        /// <summary>Binds the shim to the target.</summary>
        /// <param name="target">The ICloneable instance to bind to.</param>
        public Shim_DMapEvents_MouseMoveEventHandler Bind(System.ICloneable target)
        {
            // Checked here so the runtime's Bind never receives a null target, and the exception
            // names the parameter.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Attaches the target's ICloneable implementation to the shimmed delegate, so Clone
            // calls on this shim's instance are answered by the target instead of the real
            // delegate.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, Shim_DMapEvents_MouseMoveEventHandler, System.ICloneable>(this, target);
            // Returning this lets a test chain the ISerializable overload or the detour setters
            // onto one expression.
            return this;
        }
        /// <summary>Binds the shim to the target.</summary>
        /// <param name="target">The ISerializable instance to bind to.</param>
        public Shim_DMapEvents_MouseMoveEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            // Same null guard as the ICloneable overload, for the same reason.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Attaches the target's ISerializable implementation, so GetObjectData calls on the
            // shimmed delegate are served by the target.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, Shim_DMapEvents_MouseMoveEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        /// <summary>Sets the shim behavior of .ctor(Object, IntPtr).</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, object, nint> ConstructorObjectIntPtr
        {
            // Links the setter to the constructor (.ctor) of the handler delegate type.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Static, with a null instance, because no object exists until the constructor
                // runs. The runtime passes the object under construction as the delegate's first
                // argument, followed by the target object and method pointer that a delegate
                // constructor takes. That is why two Type entries describe a three-parameter
                // Action. The detour runs in place of the real constructor, so the delegate it
                // builds holds whatever the detour sets up.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), null, ".ctor", typeof(void), new System.Type[] {
                                typeof(object),
                                typeof(nint)});
            }
        }
        /// <summary>Sets the shim behavior of EndInvoke(IAsyncResult).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            // Links the setter to EndInvoke on the handler delegate.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Uncurrify adds the handler as a leading parameter to the one-argument Action,
                // giving the two-argument form the runtime calls. Its single Type entry,
                // IAsyncResult, plus the void return type selects EndInvoke, and base.Instance
                // limits the detour to this shim's delegate.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), base.Instance, "EndInvoke", typeof(void), new System.Type[] {
                                typeof(System.IAsyncResult)});
            }
        }
        /// <summary>Sets the shim behavior of Invoke(Object, _DMapEvents_MouseMoveEvent).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent> InvokeObject_DMapEvents_MouseMoveEvent
        {
            // Links the setter to Invoke, the synchronous call path used when the handler is
            // raised directly.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Once set, invoking this particular delegate runs the detour with the sender
                // object and the _DMapEvents_MouseMoveEvent instead of the handler's own target
                // method. The two Type entries follow that parameter order, and Uncurrify supplies
                // the handler as an extra first argument.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent>(value), typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), base.Instance, "Invoke", typeof(void), new System.Type[] {
                                typeof(object),
                                typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEvent)});
            }
        }
        
        /// <summary>Provides access to static versions of all shimmed methods.</summary>
        public static class AllInstances
        {
            /// <summary>Sets the shim behavior of BeginInvoke(Object, _DMapEvents_MouseMoveEvent, AsyncCallback, Object).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MouseMoveEventAsyncCallbackObject
            {
                // Links this static setter to BeginInvoke for every handler instance.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // No Uncurrify here, because the assigned Func already takes the handler as
                    // its first parameter, so the detour can tell which delegate was called. The
                    // null instance makes the detour apply to every
                    // _DMapEvents_MouseMoveEventHandler. The outer class's setter, by contrast,
                    // targets one object.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEvent),
                                    typeof(System.AsyncCallback),
                                    typeof(object)});
                }
            }
            /// <summary>Sets the shim behavior of EndInvoke(IAsyncResult).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                // Links this static setter to EndInvoke for every handler instance.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // The Action takes the handler explicitly, then the IAsyncResult, so one Type
                    // entry describes its only real parameter; the null instance widens the detour
                    // to all handlers.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), null, "EndInvoke", typeof(void), new System.Type[] {
                                    typeof(System.IAsyncResult)});
                }
            }
            /// <summary>Sets the shim behavior of Invoke(Object, _DMapEvents_MouseMoveEvent).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent> InvokeObject_DMapEvents_MouseMoveEvent
            {
                // Links this static setter to Invoke for every handler instance.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Every raise of any mouse-move handler in the shim context goes to this
                    // delegate, which receives the handler, the sender and the event object in
                    // that order.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEventHandler), null, "Invoke", typeof(void), new System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEvent)});
                }
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    using System;
    
    
    /// <summary>Shim type of _DMapEvents_MouseUpEvent </summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_MouseUpEvent")]
    public class Shim_DMapEvents_MouseUpEvent : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_MouseUpEvent>
    {
        /// <summary>Initializes a new instance of the Shim class.</summary>
        public Shim_DMapEvents_MouseUpEvent()
        {
        }
        /// <summary>Initializes a new instance of the Shim class.</summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_MouseUpEvent(global::AxMapWinGIS._DMapEvents_MouseUpEvent instance) : 
                base(instance)
        {
        }
        /// <summary>Sets the current-proxy behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsCurrent()
        {
            // Attaches the current-proxy fallback to the whole _DMapEvents_MouseUpEvent type
            // through the Behavior setter. This shim offers no per-method setters, only the
            // fallback and the constructor detour.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>Sets the not-implemented behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsNotImplemented()
        {
            // With NotImplemented attached, any method of _DMapEvents_MouseUpEvent called in the
            // shim context throws NotImplementedException, since this shim defines no method
            // detours to take precedence.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        /// <summary>Sets the shim behavior for all methods of the shimmed type.</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Write-only, as in the handler shims; the attached fallback cannot be read back.
            set
            {
                // Keyed by the event type, so the fallback reaches every _DMapEvents_MouseUpEvent,
                // including ones created by code under test.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent), value);
            }
        }
        /// <summary>Sets the shim behavior of .ctor(Int16, Int16, Int32, Int32).</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseUpEvent, short, short, int, int> ConstructorInt16Int16Int32Int32
        {
            // Links the setter to the _DMapEvents_MouseUpEvent constructor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The four Type entries, two short then two int, must match the real constructor's
                // parameter order. The detour receives the new object first and then the four
                // values. For example, new _DMapEvents_MouseUpEvent(1, 2, 3, 4) reaches it as
                // (obj, 1, 2, 3, 4). The detour replaces the real constructor body, so any state
                // the test needs has to be set by the detour.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent), null, ".ctor", typeof(void), new System.Type[] {
                                typeof(short),
                                typeof(short),
                                typeof(int),
                                typeof(int)});
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    using System;
    
    
    /// <summary>Shim type of _DMapEvents_MouseUpEventHandler </summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_MouseUpEventHandler")]
    public class Shim_DMapEvents_MouseUpEventHandler : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_MouseUpEventHandler>
    {
        /// <summary>Initializes a new instance of the Shim class.</summary>
        public Shim_DMapEvents_MouseUpEventHandler()
        {
        }
        /// <summary>Initializes a new instance of the Shim class.</summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_MouseUpEventHandler(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler instance) : 
                base(instance)
        {
        }
        /// <summary>Sets the shim behavior of BeginInvoke(Object, _DMapEvents_MouseUpEvent, AsyncCallback, Object).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_MouseUpEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MouseUpEventAsyncCallbackObject
        {
            // Links this per-instance setter to BeginInvoke on the mouse-up handler delegate.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Follows the same pattern as the mouse-move handler. Uncurrify prepends the
                // handler parameter, base.Instance scopes the detour to one delegate, and the four
                // Type entries with the IAsyncResult return type select the asynchronous
                // BeginInvoke overload.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseUpEvent, System.AsyncCallback, object, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), base.Instance, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] {
                                typeof(object),
                                typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent),
                                typeof(System.AsyncCallback),
                                typeof(object)});
            }
        }
        /// <summary>Sets the current-proxy behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsCurrent()
        {
            // Attaches the current-proxy fallback to all _DMapEvents_MouseUpEventHandler delegates
            // through the Behavior setter.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>Sets the not-implemented behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Makes every non-detoured member of the mouse-up handler type throw
            // NotImplementedException within the shim context.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        /// <summary>Sets the shim behavior for all methods of the shimmed type.</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Setter only; the fallback is registered and never stored on this shim.
            set
            {
                // Registered against the handler type rather than base.Instance, so even shims
                // built for one instance change the fallback for all of them.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), value);
            }
        }
        /// <summary>Binds the shim to the target.</summary>
        /// <param name="target">The ICloneable instance to bind to.</param>
        public Shim_DMapEvents_MouseUpEventHandler Bind(System.ICloneable target)
        {
            // Rejects a null target before it reaches the runtime.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Routes Clone on the shimmed mouse-up handler to the target's ICloneable
            // implementation.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, Shim_DMapEvents_MouseUpEventHandler, System.ICloneable>(this, target);
            // Returns the same shim so further Bind or setter calls can be chained.
            return this;
        }
        /// <summary>Binds the shim to the target.</summary>
        /// <param name="target">The ISerializable instance to bind to.</param>
        public Shim_DMapEvents_MouseUpEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            // Rejects a null target for the ISerializable overload too.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Routes ISerializable members of the shimmed handler to the target, so serialization
            // of this delegate goes through the target's GetObjectData.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, Shim_DMapEvents_MouseUpEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        /// <summary>Sets the shim behavior of .ctor(Object, IntPtr).</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, object, nint> ConstructorObjectIntPtr
        {
            // Links the setter to the mouse-up handler's delegate constructor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Static with a null instance because the object is still being built. The Action
                // gets that object plus the target object and method pointer, so construction of
                // every mouse-up handler runs this detour.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), null, ".ctor", typeof(void), new System.Type[] {
                                typeof(object),
                                typeof(nint)});
            }
        }
        /// <summary>Sets the shim behavior of EndInvoke(IAsyncResult).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            // Links the per-instance setter to EndInvoke on the mouse-up handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Uncurrify turns Action of IAsyncResult into Action of handler and IAsyncResult.
                // The runtime fills the handler slot, and the test's delegate ignores it.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), base.Instance, "EndInvoke", typeof(void), new System.Type[] {
                                typeof(System.IAsyncResult)});
            }
        }
        /// <summary>Sets the shim behavior of Invoke(Object, _DMapEvents_MouseUpEvent).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_MouseUpEvent> InvokeObject_DMapEvents_MouseUpEvent
        {
            // Links the per-instance setter to Invoke on the mouse-up handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Raising this one delegate with a sender and a _DMapEvents_MouseUpEvent runs the
                // detour instead. Other mouse-up handlers keep their own targets unless
                // AllInstances is used.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseUpEvent>(value), typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), base.Instance, "Invoke", typeof(void), new System.Type[] {
                                typeof(object),
                                typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent)});
            }
        }
        
        /// <summary>Provides access to static versions of all shimmed methods.</summary>
        public static class AllInstances
        {
            /// <summary>Sets the shim behavior of BeginInvoke(Object, _DMapEvents_MouseUpEvent, AsyncCallback, Object).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseUpEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_MouseUpEventAsyncCallbackObject
            {
                // Links the static setter to BeginInvoke for all mouse-up handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // Null instance and no Uncurrify, because the Func already names the handler
                    // as its first parameter.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent),
                                    typeof(System.AsyncCallback),
                                    typeof(object)});
                }
            }
            /// <summary>Sets the shim behavior of EndInvoke(IAsyncResult).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                // Links the static setter to EndInvoke for all mouse-up handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // One Type entry for IAsyncResult; the explicit handler parameter is not part
                    // of the real signature, so it is not listed.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), null, "EndInvoke", typeof(void), new System.Type[] {
                                    typeof(System.IAsyncResult)});
                }
            }
            /// <summary>Sets the shim behavior of Invoke(Object, _DMapEvents_MouseUpEvent).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseUpEventHandler, object, global::AxMapWinGIS._DMapEvents_MouseUpEvent> InvokeObject_DMapEvents_MouseUpEvent
            {
                // Links the static setter to Invoke for all mouse-up handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Every mouse-up handler raised in the shim context calls this delegate with
                    // the handler, the sender and the event object, which lets a test see all
                    // mouse-up raises.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MouseUpEventHandler), null, "Invoke", typeof(void), new System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent)});
                }
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    using System;
    
    
    /// <summary>Shim type of _DMapEvents_OnDrawBackBuffer2Event </summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_OnDrawBackBuffer2Event")]
    public class Shim_DMapEvents_OnDrawBackBuffer2Event : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_OnDrawBackBuffer2Event>
    {
        /// <summary>Initializes a new instance of the Shim class.</summary>
        public Shim_DMapEvents_OnDrawBackBuffer2Event()
        {
        }
        /// <summary>Initializes a new instance of the Shim class.</summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_OnDrawBackBuffer2Event(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event instance) : 
                base(instance)
        {
        }
        /// <summary>Sets the current-proxy behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsCurrent()
        {
            // Attaches the current-proxy fallback to every _DMapEvents_OnDrawBackBuffer2Event
            // through the Behavior setter.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>Sets the not-implemented behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Any method of this event type called in the shim context throws
            // NotImplementedException, since this shim defines no per-method detours.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        /// <summary>Sets the shim behavior for all methods of the shimmed type.</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Write-only fallback property, as for the other event-argument shims.
            set
            {
                // The fallback is keyed by the event type, so all instances share it.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event), value);
            }
        }
        /// <summary>Sets the shim behavior of .ctor(Int32, Int32, Int32, Int32, Int32).</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event, int, int, int, int, int> ConstructorInt32Int32Int32Int32Int32
        {
            // Links the setter to the _DMapEvents_OnDrawBackBuffer2Event constructor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Five int Type entries describe the real constructor; the Action has six
                // parameters because the new object comes first. For example, new
                // _DMapEvents_OnDrawBackBuffer2Event(10, 20, 30, 40, 50) reaches the detour as
                // (obj, 10, 20, 30, 40, 50). The real constructor body does not run.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event), null, ".ctor", typeof(void), new System.Type[] {
                                typeof(int),
                                typeof(int),
                                typeof(int),
                                typeof(int),
                                typeof(int)});
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    using System;
    
    
    /// <summary>Shim type of _DMapEvents_OnDrawBackBuffer2EventHandler </summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_OnDrawBackBuffer2EventHandler")]
    public class Shim_DMapEvents_OnDrawBackBuffer2EventHandler : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_OnDrawBackBuffer2EventHandler>
    {
        /// <summary>Initializes a new instance of the Shim class.</summary>
        public Shim_DMapEvents_OnDrawBackBuffer2EventHandler()
        {
        }
        /// <summary>Initializes a new instance of the Shim class.</summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_OnDrawBackBuffer2EventHandler(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler instance) : 
                base(instance)
        {
        }
        /// <summary>Sets the shim behavior of BeginInvoke(Object, _DMapEvents_OnDrawBackBuffer2Event, AsyncCallback, Object).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_OnDrawBackBuffer2EventAsyncCallbackObject
        {
            // Links the per-instance setter to BeginInvoke on the second back-buffer drawing
            // handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Same shape as the mouse handlers, with _DMapEvents_OnDrawBackBuffer2Event as the
                // second Type entry. Uncurrify adds the handler parameter, and base.Instance
                // confines the detour to this delegate.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event, System.AsyncCallback, object, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), base.Instance, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] {
                                typeof(object),
                                typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event),
                                typeof(System.AsyncCallback),
                                typeof(object)});
            }
        }
        /// <summary>Sets the current-proxy behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsCurrent()
        {
            // Attaches the current-proxy fallback to every
            // _DMapEvents_OnDrawBackBuffer2EventHandler through the Behavior setter.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>Sets the not-implemented behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Makes any non-detoured member of this handler type throw NotImplementedException
            // within the shim context.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        /// <summary>Sets the shim behavior for all methods of the shimmed type.</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Setter only; the fallback is handed to the runtime and not kept here.
            set
            {
                // Registered by type, so it also covers handler instances created by code under
                // test.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), value);
            }
        }
        /// <summary>Binds the shim to the target.</summary>
        /// <param name="target">The ICloneable instance to bind to.</param>
        public Shim_DMapEvents_OnDrawBackBuffer2EventHandler Bind(System.ICloneable target)
        {
            // Guards against a null ICloneable target before binding.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Sends Clone calls on the shimmed drawing handler to the target's ICloneable
            // implementation.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, Shim_DMapEvents_OnDrawBackBuffer2EventHandler, System.ICloneable>(this, target);
            return this;
        }
        /// <summary>Binds the shim to the target.</summary>
        /// <param name="target">The ISerializable instance to bind to.</param>
        public Shim_DMapEvents_OnDrawBackBuffer2EventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            // Guards against a null ISerializable target before binding.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Sends ISerializable calls on the shimmed drawing handler to the target, and then
            // returns this for chaining.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, Shim_DMapEvents_OnDrawBackBuffer2EventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        /// <summary>Sets the shim behavior of .ctor(Object, IntPtr).</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, object, nint> ConstructorObjectIntPtr
        {
            // Links the setter to the drawing handler's delegate constructor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Static with a null instance. The detour receives the handler being built, the
                // target object and the method pointer, matching the two listed Type entries after
                // the implicit first argument.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), null, ".ctor", typeof(void), new System.Type[] {
                                typeof(object),
                                typeof(nint)});
            }
        }
        /// <summary>Sets the shim behavior of EndInvoke(IAsyncResult).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            // Links the per-instance setter to EndInvoke on the drawing handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Uncurrify supplies the handler slot the runtime expects. The single IAsyncResult
                // Type entry with a void return selects EndInvoke on this delegate only.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), base.Instance, "EndInvoke", typeof(void), new System.Type[] {
                                typeof(System.IAsyncResult)});
            }
        }
        /// <summary>Sets the shim behavior of Invoke(Object, _DMapEvents_OnDrawBackBuffer2Event).</summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event> InvokeObject_DMapEvents_OnDrawBackBuffer2Event
        {
            // Links the per-instance setter to Invoke on the drawing handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Raising this delegate with a sender and a _DMapEvents_OnDrawBackBuffer2Event
                // runs the detour in place of the handler's target. The two Type entries keep the
                // sender first.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event>(value), typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), base.Instance, "Invoke", typeof(void), new System.Type[] {
                                typeof(object),
                                typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event)});
            }
        }
        
        /// <summary>Provides access to static versions of all shimmed methods.</summary>
        public static class AllInstances
        {
            /// <summary>Sets the shim behavior of BeginInvoke(Object, _DMapEvents_OnDrawBackBuffer2Event, AsyncCallback, Object).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_OnDrawBackBuffer2EventAsyncCallbackObject
            {
                // Links the static setter to BeginInvoke for all second back-buffer drawing
                // handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // The null instance widens the detour to every handler of this type, and the
                    // Func's first parameter receives the handler called.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), null, "BeginInvoke", typeof(System.IAsyncResult), new System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event),
                                    typeof(System.AsyncCallback),
                                    typeof(object)});
                }
            }
            /// <summary>Sets the shim behavior of EndInvoke(IAsyncResult).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                // Links the static setter to EndInvoke for all drawing handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // Only IAsyncResult is listed, because the leading handler parameter comes
                    // from the shim runtime and is not part of EndInvoke's signature.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), null, "EndInvoke", typeof(void), new System.Type[] {
                                    typeof(System.IAsyncResult)});
                }
            }
            /// <summary>Sets the shim behavior of Invoke(Object, _DMapEvents_OnDrawBackBuffer2Event).</summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler, object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event> InvokeObject_DMapEvents_OnDrawBackBuffer2Event
            {
                // Links the static setter to Invoke for all drawing handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Every raise of any handler of this type in the shim context goes to this
                    // delegate as (handler, sender, event).
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler), null, "Invoke", typeof(void), new System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event)});
                }
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    using System;
    
    
    /// <summary>Shim type of _DMapEvents_OnDrawBackBufferEvent </summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_OnDrawBackBufferEvent")]
    public class Shim_DMapEvents_OnDrawBackBufferEvent : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_OnDrawBackBufferEvent>
    {
        /// <summary>Initializes a new instance of the Shim class.</summary>
        public Shim_DMapEvents_OnDrawBackBufferEvent()
        {
        }
        /// <summary>Initializes a new instance of the Shim class.</summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_OnDrawBackBufferEvent(global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent instance) : 
                base(instance)
        {
        }
        /// <summary>Sets the current-proxy behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsCurrent()
        {
            // Attaches the current-proxy fallback to every _DMapEvents_OnDrawBackBufferEvent
            // through the Behavior setter.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>Sets the not-implemented behavior for all methods of the shimmed type.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Any method of this event type without a detour throws NotImplementedException while
            // the shim context is active.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        /// <summary>Sets the shim behavior for all methods of the shimmed type.</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Write-only, like the other fallback properties.
            set
            {
                // Keyed by the event type, so every instance within the shim context shares this
                // fallback.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent), value);
            }
        }
        /// <summary>Sets the shim behavior of .ctor(Int32).</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent, int> ConstructorInt32
        {
            // Links the setter to the single-int constructor of _DMapEvents_OnDrawBackBufferEvent.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // One int Type entry, and the Action has two parameters because the new object
                // comes first. For example, new _DMapEvents_OnDrawBackBufferEvent(7) reaches the
                // detour as (obj, 7), and the real constructor body is skipped.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent), null, ".ctor", typeof(void), new System.Type[] {
                                typeof(int)});
            }
        }
    }
}
