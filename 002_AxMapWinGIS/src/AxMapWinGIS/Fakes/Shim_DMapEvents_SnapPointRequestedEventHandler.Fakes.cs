/*
 * Lets a test replace the methods of the _DMapEvents_SnapPointRequestedEventHandler delegate type
 * through the Microsoft Fakes shim runtime. Each setter-only property passes a replacement
 * delegate to ShimRuntime.SetShimPublicInstance, together with a method name, a return type and a
 * parameter type list that pick out one method to detour. Properties on a shim object tie the
 * detour to this.Instance, the handler given to the constructor. The static properties, in
 * AllInstances and ConstructorObjectIntPtr, pass null instead and so cover the whole type. The
 * static Behavior members set what happens to members with no detour, and Bind points one of the
 * handler's interfaces at another object.
 */
namespace AxMapWinGIS.Fakes {
    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_SnapPointRequestedEventHandler")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler))]
    public class Shim_DMapEvents_SnapPointRequestedEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler> {
        /// <summary>Constructs an instance with no target object.</summary>
        public Shim_DMapEvents_SnapPointRequestedEventHandler() {}
        
        /// <summary>Constructs an instance with an underlying object.</summary>
        /// <param name="instance">The underlying object.</param>
        public Shim_DMapEvents_SnapPointRequestedEventHandler(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler instance) : 
                base(instance) {}
        /// <summary>Sets the behavior of the shim.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            // Write-only: assigning is the only thing this property does, and it attaches the
            // behavior to the shimmed handler type, not to this shim object.
            set {
                // The value goes straight to AttachToType with no null check here, so a null
                // assignment does whatever that method does with null.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), value);
            }
        }

        /// <summary>
        /// Fakes the behavior such that the current behavior delegates to call the original defined
        /// method.  This is equivalent to setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.
        /// </summary>
        public static void BehaveAsCurrent() {
            // Goes through the static Behavior setter rather than calling AttachToType itself, so
            // a change to that setter also changes this helper.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Fakes the behavior such that the method is not implemented.  This is equivalent to
        /// setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented" />.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // Takes the same path as BehaveAsCurrent and differs only in the behavior object it
            // assigns.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Passes this shim and target to ShimRuntime.Bind, typed by the handler type, this shim
        /// class and ICloneable. It then returns this, so calls such as new
        /// Shim_DMapEvents_SnapPointRequestedEventHandler(h).Bind(a) can be chained with property
        /// assignments.
        /// </summary>
        public Shim_DMapEvents_SnapPointRequestedEventHandler Bind(global::System.ICloneable target) {
            // A null target throws ArgumentNullException before ShimRuntime.Bind runs, so nothing
            // is registered for it.
            if (target == null)
                throw new global::System.ArgumentNullException("target");
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, Shim_DMapEvents_SnapPointRequestedEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Same steps as the ICloneable overload, but for ISerializable. C# chooses the overload
        /// from the argument's static type, so an argument that implements both interfaces, as a
        /// delegate does, must be cast to one of them or the call is ambiguous.
        /// </summary>
        public Shim_DMapEvents_SnapPointRequestedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target) {
            if (target == null)
                throw new global::System.ArgumentNullException("target");
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, Shim_DMapEvents_SnapPointRequestedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        
        /// <summary>Sets the stub of _DMapEvents_SnapPointRequestedEventHandler.Invoke(Object sender, _DMapEvents_SnapPointRequestedEvent e)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent> InvokeObject_DMapEvents_SnapPointRequestedEvent {
            // The assigned delegate takes only sender and event args, with no handler parameter,
            // because it serves the single handler this shim wraps.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set {
                // Uncurrify turns the two-argument delegate into one that takes the handler first,
                // and this.Instance limits the detour to that handler. The name "Invoke", the void
                // return and the Object, _DMapEvents_SnapPointRequestedEvent list together select
                // the method. For example, (s, e) => calls++ becomes (h, s, e) => calls++,
                // registered for this.Instance only.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent>(value))), typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), this.Instance, "Invoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_SnapPointRequestedEventHandler.BeginInvoke(Object sender, _DMapEvents_SnapPointRequestedEvent e, AsyncCallback callback, object object)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_SnapPointRequestedEventAsyncCallbackObject {
            // A Func is needed here because the detoured BeginInvoke returns an IAsyncResult,
            // which the caller later passes to EndInvoke.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set {
                // Registered like Invoke, but with IAsyncResult as the return type and four
                // parameter types in order: sender, event args, AsyncCallback and the state
                // object. After Uncurrify the runtime sees five arguments, the handler first.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult>(value))), typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), this.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_SnapPointRequestedEventHandler.EndInvoke(IAsyncResult result)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult {
            // The replacement receives whatever IAsyncResult the caller passes to EndInvoke, which
            // can be the value returned by a BeginInvoke replacement.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set {
                // Lists only IAsyncResult, with a void return, so it matches EndInvoke on a
                // handler that returns nothing.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, global::System.IAsyncResult>(value))), typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), this.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_SnapPointRequestedEventHandler.'.ctor'(Object object, IntPtr method)</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, global::System.Object, global::System.IntPtr> ConstructorObjectIntPtr {
            // Static, because a constructor detour cannot be tied to an existing handler. The
            // delegate gets the handler under construction first, then the target object and
            // method pointer that a delegate constructor takes.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The value is not uncurrified because it already has the handler as its first
                // parameter, and null for the instance applies the detour to the type rather than
                // to one handler.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::System.IntPtr)});
            }
        }
        
        /// <summary>
        /// Shims for the members of all instances of <see cref="global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler" />
        /// </summary>
        public static class AllInstances {
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_SnapPointRequestedEventHandler.Invoke(Object sender, _DMapEvents_SnapPointRequestedEvent
            /// e)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent> InvokeObject_DMapEvents_SnapPointRequestedEvent {
                // Unlike the per-instance property, this delegate takes the handler as its first
                // parameter, so one replacement can serve many handlers and still tell which one
                // was invoked.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set {
                    // Passing null where the per-instance setter passes this.Instance is what
                    // widens the detour to every handler of the type. No Uncurrify is needed
                    // because the handler parameter is already there.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.Object),
                                typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent)});
                }
            }
            
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_SnapPointRequestedEventHandler.BeginInvoke(Object sender, _DMapEvents_SnapPointRequestedEvent
            /// e, AsyncCallback callback, object object)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_SnapPointRequestedEventAsyncCallbackObject {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set {
                    // The parameter type list and the IAsyncResult return type match the
                    // per-instance registration, so both refer to the same BeginInvoke method.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                typeof(global::System.Object),
                                typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent),
                                typeof(global::System.AsyncCallback),
                                typeof(global::System.Object)});
                }
            }
            
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_SnapPointRequestedEventHandler.EndInvoke(IAsyncResult result)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set {
                    // Registered type-wide through the null instance, with a void return and the
                    // single IAsyncResult parameter.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.IAsyncResult)});
                }
            }
        }
    }
}
