/*
 * Lets a test detour the methods of the _DMapEvents_TilesLoadedEventHandler delegate type through
 * the Microsoft Fakes shim runtime. Every setter-only property forwards a replacement delegate to
 * ShimRuntime.SetShimPublicInstance, with the method name, return type and ordered parameter types
 * that identify the target method. Instance properties scope the detour to this.Instance, the
 * handler passed to the constructor. AllInstances and the constructor property pass null, so they
 * apply to the type as a whole. Behavior and its two helpers choose how members with no detour
 * respond, and Bind redirects an interface the handler implements to another object.
 */
namespace AxMapWinGIS.Fakes {
    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_TilesLoadedEventHandler")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler))]
    public class Shim_DMapEvents_TilesLoadedEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler> {
        /// <summary>Constructs an instance with no target object.</summary>
        public Shim_DMapEvents_TilesLoadedEventHandler() {}
        
        /// <summary>Constructs an instance with an underlying object.</summary>
        /// <param name="instance">The underlying object.</param>
        public Shim_DMapEvents_TilesLoadedEventHandler(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler instance) : 
                base(instance) {}
        /// <summary>Sets the behavior of the shim.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            // Write-only: assigning attaches the behavior to the handler type, not to this shim
            // object, so it reaches beyond a single shim.
            set {
                // There is no null check before AttachToType, so a null value is handled however
                // that method handles it.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), value);
            }
        }

        /// <summary>
        /// Fakes the behavior such that the current behavior delegates to call the original defined
        /// method.  This is equivalent to setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.
        /// </summary>
        public static void BehaveAsCurrent() {
            // Goes through the Behavior setter instead of calling AttachToType directly, so this
            // helper follows any change to that setter.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Fakes the behavior such that the method is not implemented.  This is equivalent to
        /// setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented" />.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // Same route as BehaveAsCurrent; only the behavior object assigned differs.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Hands this shim and target to ShimRuntime.Bind, with the handler type, this shim class
        /// and ICloneable as type arguments. It returns this, so Bind calls and detour assignments
        /// can be chained on one shim.
        /// </summary>
        public Shim_DMapEvents_TilesLoadedEventHandler Bind(global::System.ICloneable target) {
            // A null target throws ArgumentNullException before anything reaches ShimRuntime.Bind.
            if (target == null)
                throw new global::System.ArgumentNullException("target");
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, Shim_DMapEvents_TilesLoadedEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Mirrors the ICloneable overload for ISerializable. Overload choice follows the
        /// argument's static type, so passing an object that implements both interfaces, such as a
        /// delegate, needs a cast or the call is ambiguous.
        /// </summary>
        public Shim_DMapEvents_TilesLoadedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target) {
            if (target == null)
                throw new global::System.ArgumentNullException("target");
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, Shim_DMapEvents_TilesLoadedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        
        /// <summary>Sets the stub of _DMapEvents_TilesLoadedEventHandler.Invoke(Object sender, _DMapEvents_TilesLoadedEvent e)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent> InvokeObject_DMapEvents_TilesLoadedEvent {
            // The delegate has no handler parameter, only sender and event args, because it
            // applies to the one handler this shim wraps.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set {
                // Uncurrify adds the handler as a leading parameter, and this.Instance restricts
                // the detour to that handler. The "Invoke" name, void return and Object,
                // _DMapEvents_TilesLoadedEvent list select the method. For example, (s, e) =>
                // loaded = true becomes (h, s, e) => loaded = true, registered for this.Instance
                // alone.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent>(value))), typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), this.Instance, "Invoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEvent)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_TilesLoadedEventHandler.BeginInvoke(Object sender, _DMapEvents_TilesLoadedEvent e, AsyncCallback callback, object object)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_TilesLoadedEventAsyncCallbackObject {
            // A Func is used because BeginInvoke returns an IAsyncResult, which the caller later
            // hands to EndInvoke.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set {
                // Registered like Invoke, but with an IAsyncResult return and four ordered
                // parameter types: sender, event args, AsyncCallback and the state object. After
                // Uncurrify the handler becomes a fifth, leading argument.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult>(value))), typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), this.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_TilesLoadedEventHandler.EndInvoke(IAsyncResult result)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult {
            // Receives the IAsyncResult given to EndInvoke, which may be the one a BeginInvoke
            // replacement returned.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set {
                // A void return and the single IAsyncResult parameter type match EndInvoke for a
                // handler that returns nothing.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, global::System.IAsyncResult>(value))), typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), this.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_TilesLoadedEventHandler.'.ctor'(Object object, IntPtr method)</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, global::System.Object, global::System.IntPtr> ConstructorObjectIntPtr {
            // Static, since no handler exists yet when its constructor runs. The delegate gets the
            // handler being built first, then the target object and the method pointer a delegate
            // constructor takes.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // No Uncurrify is applied because the handler is already the first parameter, and
                // the null instance makes the detour type-wide.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::System.IntPtr)});
            }
        }
        
        /// <summary>
        /// Shims for the members of all instances of <see cref="global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler" />
        /// </summary>
        public static class AllInstances {
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_TilesLoadedEventHandler.Invoke(Object sender, _DMapEvents_TilesLoadedEvent
            /// e)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent> InvokeObject_DMapEvents_TilesLoadedEvent {
                // This delegate takes the handler first, so a single replacement can cover many
                // handlers and still see which one fired.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set {
                    // Null in place of this.Instance is what extends the detour from one handler
                    // to every handler of the type.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.Object),
                                typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEvent)});
                }
            }
            
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_TilesLoadedEventHandler.BeginInvoke(Object sender, _DMapEvents_TilesLoadedEvent
            /// e, AsyncCallback callback, object object)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_TilesLoadedEventAsyncCallbackObject {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set {
                    // The type list and IAsyncResult return match the per-instance registration,
                    // so both select the same BeginInvoke method.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                typeof(global::System.Object),
                                typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEvent),
                                typeof(global::System.AsyncCallback),
                                typeof(global::System.Object)});
                }
            }
            
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_TilesLoadedEventHandler.EndInvoke(IAsyncResult result)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set {
                    // Registered type-wide through the null instance, with a void return and one
                    // IAsyncResult parameter.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.IAsyncResult)});
                }
            }
        }
    }
}
