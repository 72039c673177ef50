/*
 * Lets tests that run under Microsoft Fakes replace the behavior of the AxMapWinGIS event-argument
 * types and their handler delegate types. Each shim class derives from ShimBase<T>. Its static
 * setters register a delegate with ShimRuntime for every instance of the shimmed type by passing a
 * null instance. Its instance setters register against base.Instance, so only the one wrapped
 * object is affected. The Behavior setters attach a fallback IShimBehavior to the whole type
 * through ShimBehaviors.AttachToType, and the handler shims add Bind overloads that route
 * ICloneable or ISerializable members to another object. Fakes only applies these registrations
 * while a ShimsContext is active, so tests set them inside one.
 */
namespace AxMapWinGIS.Fakes
{
    using global::System;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS._DMapEvents_AfterDrawingEvent" /></summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_AfterDrawingEvent")]
    public class Shim_DMapEvents_AfterDrawingEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_AfterDrawingEvent>
    {
        
        /// <summary>Initializes a new instance of the shim type for all instances of the shimmed type.</summary>
        public Shim_DMapEvents_AfterDrawingEvent()
        {
        }
        
        /// <summary>Constructs an instance of the shim type for a specified instance of <see cref="T:AxMapWinGIS._DMapEvents_AfterDrawingEvent" />.</summary>
        public Shim_DMapEvents_AfterDrawingEvent(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent instance)
        : 
                base(instance)
        {
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`7" /> value.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterDrawingEvent, int, int, int, int, int, global::MapWinGIS.tkMwBoolean> ConstructorInt32Int32Int32Int32Int32tkMwBoolean
        {
            // The attribute marks this setter as the replacement for the shimmed type's
            // constructor, which lets the Fakes runtime match the setter to that member.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Passing null as the instance makes the detour apply to every construction of the
                // type. The delegate gets the new object first, then the constructor's arguments
                // in order. For example, constructing with (1, 2, 3, 4, 5, flag) calls value(obj,
                // 1, 2, 3, 4, 5, flag). The Type array must list the constructor's parameter types
                // in the same order, and the return type is void, or the runtime cannot find the
                // member.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                                    typeof(int),
                                    typeof(int),
                                    typeof(int),
                                    typeof(int),
                                    typeof(int),
                                    typeof(global::MapWinGIS.tkMwBoolean)});
            }
        }
        
        /// <summary>Behaves like <see cref="P:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase`1.CurrentBehavior" />, and the underlying method behavior is <see cref="F:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // CurrentProxy sends each member that has no shim delegate to the real implementation,
            // so only the members a test has set are replaced.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets the behavior of the shim type to its initial value.</summary>
        public static void BehaveAsNotImplemented()
        {
            // With NotImplemented, each member that has no shim delegate throws a not-implemented
            // exception, so unexpected calls show up in a test instead of running real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" /> value that defines the behavior of each shimmed method in the shim type on a per-method-call basis.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // The property has only a setter, so the behavior in force cannot be read back here;
            // assigning it again replaces the earlier behavior.
            set
            {
                // AttachToType applies the behavior to the shimmed type as a whole, not just to
                // the instance passed to the constructor, so it also changes every other instance
                // in the active context.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent), value);
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using global::System;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS._DMapEvents_AfterDrawingEventHandler" /></summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_AfterDrawingEventHandler")]
    public class Shim_DMapEvents_AfterDrawingEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_AfterDrawingEventHandler>
    {
        
        /// <summary>Initializes a new instance of the shim type for all instances of the shimmed type.</summary>
        public Shim_DMapEvents_AfterDrawingEventHandler()
        {
        }
        
        /// <summary>Constructs an instance of the shim type for a specified instance of <see cref="T:AxMapWinGIS._DMapEvents_AfterDrawingEventHandler" />.</summary>
        public Shim_DMapEvents_AfterDrawingEventHandler(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler instance)
        : 
                base(instance)
        {
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func`5" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_AfterDrawingEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_AfterDrawingEventAsyncCallbackObject
        {
            // Links this setter to the handler delegate's BeginInvoke, the asynchronous way of
            // raising it.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify turns this delegate, which has no receiver parameter, into the
                // receiver-taking form the runtime stores. base.Instance limits the detour to the
                // handler this shim wraps. A call handler.BeginInvoke(sender, e, cb, state) on
                // that handler runs value(sender, e, cb, state), and the IAsyncResult it returns
                // goes back to the caller. The Type array of four parameters must match
                // BeginInvoke exactly.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), base.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent),
                                    typeof(global::System.AsyncCallback),
                                    typeof(object)});
            }
        }
        
        /// <summary>Behaves like <see cref="P:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase`1.CurrentBehavior" />, and the underlying method behavior is <see cref="F:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // After this call, handler members without a delegate run their real code, for example
            // a plain Invoke still calls the subscribed method.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets the behavior of the shim type to its initial value.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Restores the default, in which an unshimmed member on this handler type throws
            // rather than running real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" /> value that defines the behavior of each shimmed method in the shim type on a per-method-call basis.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // The value is write-only and type-wide; there is no per-instance form of this
            // behavior here.
            set
            {
                // The behavior is keyed by the handler delegate type, so each handler shown in
                // this namespace keeps its own setting, separate from the event-argument types'
                // settings.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), value);
            }
        }
        
        /// <summary>Binds the shim type to a specific target instance.</summary>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterDrawingEventHandler Bind(global::System.ICloneable target)
        {
            // Checks for null before reaching ShimRuntime, so the caller gets an
            // ArgumentNullException that names "target".
            if ((target == null))
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Redirects the ICloneable members of the wrapped handler to target, so a test can
            // decide what cloning the handler returns without shimming each member one by one.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterDrawingEventHandler, global::System.ICloneable>(this, target);
            // Returning the shim itself lets calls be chained, such as
            // shim.Bind(cloneTarget).Bind(serializableTarget).
            return this;
        }
        
        /// <summary>Binds the shim type to a specific target instance.</summary>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterDrawingEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // Same null guard as the ICloneable overload; a null target stops before any binding
            // is registered.
            if ((target == null))
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Binds the ISerializable members of the wrapped handler to target, so serialization
            // of the handler goes through the given object.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterDrawingEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            // Returns this for chaining with the other Bind overload or the instance setters.
            return this;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`3" /> value.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler, object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            // Ties this setter to the handler delegate's constructor, whose (object, IntPtr)
            // parameters are a delegate's target object and method pointer.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This setter is static and registered with a null instance, so it detours the
                // construction of every handler of this type; the delegate receives the new
                // handler, the target object and the pointer.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::System.IntPtr)});
            }
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`1" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            // Marks this setter as the replacement for EndInvoke, the call that finishes an
            // asynchronous raise started with BeginInvoke.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Uncurrify and base.Instance again confine the detour to the wrapped handler;
                // EndInvoke returns void, so the delegate only receives the IAsyncResult. For
                // example, handler.EndInvoke(ar) runs value(ar).
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), base.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                                    typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`2" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_AfterDrawingEvent> InvokeObject_DMapEvents_AfterDrawingEvent
        {
            // Links this setter to Invoke, the synchronous call made when the handler delegate is
            // raised.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // For the wrapped handler only, raising it as handler(sender, e) runs
                // value(sender, e) instead of the method it was created from. Handlers that are
                // not wrapped by this shim are untouched unless the AllInstances form or a
                // type-wide behavior is set.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), base.Instance, "Invoke", typeof(void), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent)});
            }
        }
        
        /// <summary>Fakes all instance methods of the declaring type.</summary>
        public static class AllInstances
        {
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func`6" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler, object, global::AxMapWinGIS._DMapEvents_AfterDrawingEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_AfterDrawingEventAsyncCallbackObject
            {
                // Inside AllInstances each delegate takes the handler as an explicit first
                // parameter, so the test can tell which handler was raised.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // The delegate already carries the receiver, so it is cast and passed as is,
                    // with no Uncurrify step. A null instance makes it apply to every handler of
                    // this type: h.BeginInvoke(s, e, cb, st) runs value(h, s, e, cb, st).
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                        typeof(object),
                                        typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent),
                                        typeof(global::System.AsyncCallback),
                                        typeof(object)});
                }
            }
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`2" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                // Type-wide counterpart of the instance EndInvoke setter.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // Registered with a null instance, so h.EndInvoke(ar) on any handler of this
                    // type runs value(h, ar).
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                        typeof(global::System.IAsyncResult)});
                }
            }
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`3" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler, object, global::AxMapWinGIS._DMapEvents_AfterDrawingEvent> InvokeObject_DMapEvents_AfterDrawingEvent
            {
                // Type-wide counterpart of the instance Invoke setter, with the handler passed
                // first.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // With a null instance, raising any handler h of this type as h(s, e) runs
                    // value(h, s, e). If an instance-level Invoke delegate is also set on one
                    // handler, the two registrations overlap for that object, so tests should set
                    // only one of them.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                        typeof(object),
                                        typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent)});
                }
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using global::System;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS._DMapEvents_AfterLayersEvent" /></summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_AfterLayersEvent")]
    public class Shim_DMapEvents_AfterLayersEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_AfterLayersEvent>
    {
        
        /// <summary>Initializes a new instance of the shim type for all instances of the shimmed type.</summary>
        public Shim_DMapEvents_AfterLayersEvent()
        {
        }
        
        /// <summary>Constructs an instance of the shim type for a specified instance of <see cref="T:AxMapWinGIS._DMapEvents_AfterLayersEvent" />.</summary>
        public Shim_DMapEvents_AfterLayersEvent(global::AxMapWinGIS._DMapEvents_AfterLayersEvent instance)
        : 
                base(instance)
        {
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`7" /> value.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterLayersEvent, int, int, int, int, int, global::MapWinGIS.tkMwBoolean> ConstructorInt32Int32Int32Int32Int32tkMwBoolean
        {
            // Tells the Fakes runtime that this setter stands in for the layers event-argument
            // type's constructor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // A null instance detours every construction of the type. The delegate takes the
                // new object followed by five ints and a tkMwBoolean, as listed in the Type array,
                // so new(1, 2, 3, 4, 5, flag) runs value(obj, 1, 2, 3, 4, 5, flag).
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                                    typeof(int),
                                    typeof(int),
                                    typeof(int),
                                    typeof(int),
                                    typeof(int),
                                    typeof(global::MapWinGIS.tkMwBoolean)});
            }
        }
        
        /// <summary>Behaves like <see cref="P:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase`1.CurrentBehavior" />, and the underlying method behavior is <see cref="F:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // Members of this event-argument type that have no delegate run their real
            // implementation from now on.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets the behavior of the shim type to its initial value.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Puts the type back to throwing on each member that has no delegate.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" /> value that defines the behavior of each shimmed method in the shim type on a per-method-call basis.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Write-only; assigning again replaces the previous behavior for the whole type.
            set
            {
                // The behavior is stored against the layers event-argument type alone, so the
                // handler type's behavior has to be set separately.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent), value);
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using global::System;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS._DMapEvents_AfterLayersEventHandler" /></summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_AfterLayersEventHandler")]
    public class Shim_DMapEvents_AfterLayersEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_AfterLayersEventHandler>
    {
        
        /// <summary>Initializes a new instance of the shim type for all instances of the shimmed type.</summary>
        public Shim_DMapEvents_AfterLayersEventHandler()
        {
        }
        
        /// <summary>Constructs an instance of the shim type for a specified instance of <see cref="T:AxMapWinGIS._DMapEvents_AfterLayersEventHandler" />.</summary>
        public Shim_DMapEvents_AfterLayersEventHandler(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler instance)
        : 
                base(instance)
        {
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func`5" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_AfterLayersEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_AfterLayersEventAsyncCallbackObject
        {
            // Connects this setter to BeginInvoke on the layers handler delegate.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify adds the receiver the runtime expects, and base.Instance restricts the
                // detour to the wrapped handler. A call BeginInvoke(sender, e, cb, state) on it
                // returns whatever IAsyncResult the delegate produces.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), base.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent),
                                    typeof(global::System.AsyncCallback),
                                    typeof(object)});
            }
        }
        
        /// <summary>Behaves like <see cref="P:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase`1.CurrentBehavior" />, and the underlying method behavior is <see cref="F:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // Switches the layers handler type so that members without a delegate run their real
            // code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets the behavior of the shim type to its initial value.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Switches the layers handler type back to throwing for members without a delegate.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" /> value that defines the behavior of each shimmed method in the shim type on a per-method-call basis.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Only a setter exists; the current value cannot be queried from this shim.
            set
            {
                // Attached to the layers handler type as a whole, so every instance in the active
                // context is affected, not only the one this shim wraps.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), value);
            }
        }
        
        /// <summary>Binds the shim type to a specific target instance.</summary>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterLayersEventHandler Bind(global::System.ICloneable target)
        {
            // A null target is rejected before registration, and nothing is bound.
            if ((target == null))
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Sends the wrapped layers handler's ICloneable members to target.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterLayersEventHandler, global::System.ICloneable>(this, target);
            // Returns the same shim so further setters or Bind calls can follow in one expression.
            return this;
        }
        
        /// <summary>Binds the shim type to a specific target instance.</summary>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterLayersEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // Guards the ISerializable overload the same way; the exception names "target".
            if ((target == null))
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Sends the wrapped layers handler's ISerializable members to target.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterLayersEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            // Returns this, for chaining like the other overload.
            return this;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`3" /> value.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler, object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            // Stands in for the layers handler delegate's (object, IntPtr) constructor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The static registration with a null instance catches the creation of every
                // layers handler; the delegate receives the handler being built, its target object
                // and the method pointer.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::System.IntPtr)});
            }
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`1" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            // Stands in for EndInvoke on the layers handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Limited to base.Instance; EndInvoke(ar) on that handler runs value(ar) and
                // returns nothing.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), base.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                                    typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`2" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_AfterLayersEvent> InvokeObject_DMapEvents_AfterLayersEvent
        {
            // Stands in for Invoke, the synchronous raise of the layers handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // On the wrapped handler, handler(sender, e) runs value(sender, e) in place of the
                // subscribed method, which lets a test observe or suppress that event.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), base.Instance, "Invoke", typeof(void), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent)});
            }
        }
        
        /// <summary>Fakes all instance methods of the declaring type.</summary>
        public static class AllInstances
        {
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func`6" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler, object, global::AxMapWinGIS._DMapEvents_AfterLayersEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_AfterLayersEventAsyncCallbackObject
            {
                // Type-wide BeginInvoke detour; the handler comes first in the delegate's
                // parameters.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // No Uncurrify is needed because the receiver is already the first parameter;
                    // null as the instance applies it to every layers handler.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                        typeof(object),
                                        typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent),
                                        typeof(global::System.AsyncCallback),
                                        typeof(object)});
                }
            }
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`2" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                // Type-wide EndInvoke detour for the layers handler.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // Any layers handler h finishing with h.EndInvoke(ar) runs value(h, ar).
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                        typeof(global::System.IAsyncResult)});
                }
            }
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`3" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler, object, global::AxMapWinGIS._DMapEvents_AfterLayersEvent> InvokeObject_DMapEvents_AfterLayersEvent
            {
                // Type-wide Invoke detour for the layers handler.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Raising any layers handler h as h(s, e) runs value(h, s, e), so one delegate
                    // can record every raise in a test.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                        typeof(object),
                                        typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent)});
                }
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using global::System;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS._DMapEvents_AfterShapeEditEvent" /></summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_AfterShapeEditEvent")]
    public class Shim_DMapEvents_AfterShapeEditEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_AfterShapeEditEvent>
    {
        
        /// <summary>Initializes a new instance of the shim type for all instances of the shimmed type.</summary>
        public Shim_DMapEvents_AfterShapeEditEvent()
        {
        }
        
        /// <summary>Constructs an instance of the shim type for a specified instance of <see cref="T:AxMapWinGIS._DMapEvents_AfterShapeEditEvent" />.</summary>
        public Shim_DMapEvents_AfterShapeEditEvent(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent instance)
        : 
                base(instance)
        {
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`4" /> value.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent, global::MapWinGIS.tkUndoOperation, int, int> ConstructortkUndoOperationInt32Int32
        {
            // Ties this setter to the constructor of the shape-edit event-argument type.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The constructor shimmed here takes a tkUndoOperation and two ints, in that
                // order. With a null instance, new(op, 7, 9) runs value(obj, op, 7, 9) for every
                // object built.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                                    typeof(global::MapWinGIS.tkUndoOperation),
                                    typeof(int),
                                    typeof(int)});
            }
        }
        
        /// <summary>Behaves like <see cref="P:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase`1.CurrentBehavior" />, and the underlying method behavior is <see cref="F:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // Lets members of the shape-edit event-argument type that have no delegate fall
            // through to real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets the behavior of the shim type to its initial value.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Returns the shape-edit event-argument type to throwing on members without a
            // delegate.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" /> value that defines the behavior of each shimmed method in the shim type on a per-method-call basis.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Write-only and type-wide, like the other Behavior properties in this namespace.
            set
            {
                // Stored against the shape-edit event-argument type only.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent), value);
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using global::System;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler" /></summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_AfterShapeEditEventHandler")]
    public class Shim_DMapEvents_AfterShapeEditEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_AfterShapeEditEventHandler>
    {
        
        /// <summary>Initializes a new instance of the shim type for all instances of the shimmed type.</summary>
        public Shim_DMapEvents_AfterShapeEditEventHandler()
        {
        }
        
        /// <summary>Constructs an instance of the shim type for a specified instance of <see cref="T:AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler" />.</summary>
        public Shim_DMapEvents_AfterShapeEditEventHandler(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler instance)
        : 
                base(instance)
        {
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func`5" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_AfterShapeEditEventAsyncCallbackObject
        {
            // Links to BeginInvoke on the shape-edit handler delegate.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Converted with Uncurrify and scoped to base.Instance, so only the wrapped
                // handler's asynchronous raises run value(sender, e, cb, state) and return its
                // IAsyncResult.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), base.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent),
                                    typeof(global::System.AsyncCallback),
                                    typeof(object)});
            }
        }
        
        /// <summary>Behaves like <see cref="P:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase`1.CurrentBehavior" />, and the underlying method behavior is <see cref="F:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // Real code runs for shape-edit handler members that have no delegate.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets the behavior of the shim type to its initial value.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Shape-edit handler members that have no delegate throw again.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" /> value that defines the behavior of each shimmed method in the shim type on a per-method-call basis.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // No getter, so a test cannot read back which behavior is set.
            set
            {
                // Applies to the shape-edit handler type for all its instances in the active
                // context.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), value);
            }
        }
        
        /// <summary>Binds the shim type to a specific target instance.</summary>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterShapeEditEventHandler Bind(global::System.ICloneable target)
        {
            // Null check first, so ShimRuntime.Bind never receives a null target.
            if ((target == null))
            {
                throw new global::System.ArgumentNullException("target");
            }
            // The wrapped shape-edit handler's ICloneable members are served by target from here
            // on.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterShapeEditEventHandler, global::System.ICloneable>(this, target);
            // Returns the shim for chaining.
            return this;
        }
        
        /// <summary>Binds the shim type to a specific target instance.</summary>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterShapeEditEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // Same guard for the ISerializable overload.
            if ((target == null))
            {
                throw new global::System.ArgumentNullException("target");
            }
            // The wrapped shape-edit handler's ISerializable members are served by target.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_AfterShapeEditEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            // Returns the shim for chaining.
            return this;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`3" /> value.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler, object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            // Stands in for the shape-edit handler's (object, IntPtr) constructor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Static and registered with a null instance, so every shape-edit handler created
                // while the context is active passes through value(handler, target, pointer).
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::System.IntPtr)});
            }
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`1" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            // Stands in for EndInvoke on the shape-edit handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Scoped to the wrapped handler; value receives only the IAsyncResult.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), base.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                                    typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`2" /> value.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent> InvokeObject_DMapEvents_AfterShapeEditEvent
        {
            // Stands in for Invoke on the shape-edit handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Only the wrapped handler is affected: handler(sender, e) runs value(sender, e)
                // instead of the method it was built from.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify(value))), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), base.Instance, "Invoke", typeof(void), new global::System.Type[] {
                                    typeof(object),
                                    typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent)});
            }
        }
        
        /// <summary>Fakes all instance methods of the declaring type.</summary>
        public static class AllInstances
        {
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func`6" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler, object, global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_AfterShapeEditEventAsyncCallbackObject
            {
                // Type-wide BeginInvoke detour; the delegate sees which shape-edit handler was
                // called.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // A null instance makes it apply to every shape-edit handler, and the delegate
                    // is passed without Uncurrify because it already takes the receiver.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                        typeof(object),
                                        typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent),
                                        typeof(global::System.AsyncCallback),
                                        typeof(object)});
                }
            }
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`2" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                // Type-wide EndInvoke detour for shape-edit handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // h.EndInvoke(ar) on any shape-edit handler runs value(h, ar).
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                        typeof(global::System.IAsyncResult)});
                }
            }
            
            /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`3" /> value.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler, object, global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent> InvokeObject_DMapEvents_AfterShapeEditEvent
            {
                // Type-wide Invoke detour for shape-edit handlers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Every raise h(s, e) of a shape-edit handler runs value(h, s, e) while this
                    // is set.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                        typeof(object),
                                        typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent)});
                }
            }
        }
    }
}
namespace AxMapWinGIS.Fakes
{
    using global::System;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent" /></summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BackgroundLoadingFinishedEvent")]
    public class Shim_DMapEvents_BackgroundLoadingFinishedEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<_DMapEvents_BackgroundLoadingFinishedEvent>
    {
        
        /// <summary>Initializes a new instance of the shim type for all instances of the shimmed type.</summary>
        public Shim_DMapEvents_BackgroundLoadingFinishedEvent()
        {
        }
        
        /// <summary>Constructs an instance of the shim type for a specified instance of <see cref="T:AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent" />.</summary>
        public Shim_DMapEvents_BackgroundLoadingFinishedEvent(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent instance)
        : 
                base(instance)
        {
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action`5" /> value.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent, int, int, int, int> ConstructorInt32Int32Int32Int32
        {
            // Ties this setter to the constructor of the background-loading-finished
            // event-argument type.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This constructor takes four ints. With a null instance, new(1, 2, 3, 4) runs
                // value(obj, 1, 2, 3, 4) for every object built, and the Type array must list
                // exactly those four ints.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                                    typeof(int),
                                    typeof(int),
                                    typeof(int),
                                    typeof(int)});
            }
        }
        
        /// <summary>Behaves like <see cref="P:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase`1.CurrentBehavior" />, and the underlying method behavior is <see cref="F:Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.</summary>
        public static void BehaveAsCurrent()
        {
            // Members of the background-loading event-argument type that have no delegate now run
            // their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets the behavior of the shim type to its initial value.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Members of the background-loading event-argument type that have no delegate throw
            // again.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets a <see cref="T:Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" /> value that defines the behavior of each shimmed method in the shim type on a per-method-call basis.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // Write-only; a later assignment replaces the earlier one for the type.
            set
            {
                // The behavior is attached to the background-loading event-argument type as a
                // whole, so it covers every instance, not only one wrapped by an instance shim.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent), value);
            }
        }
    }
}
