/*
 * Lets a test replace the methods of the _DMapEvents_ValidateShapeEventHandler delegate type using
 * the Microsoft Fakes shim runtime. Each setter-only property sends a replacement delegate to
 * ShimRuntime.SetShimPublicInstance, along with the method name, return type and ordered parameter
 * types that single out the method to detour. Instance properties bind the detour to
 * this.Instance, the handler supplied to the constructor. The AllInstances and constructor
 * properties pass null and so act on the type as a whole. The Behavior members decide how members
 * with no detour respond, and Bind points one of the handler's interfaces at another object.
 */
namespace AxMapWinGIS.Fakes {
    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_ValidateShapeEventHandler")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler))]
    public class Shim_DMapEvents_ValidateShapeEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler> {
        /// <summary>Constructs an instance with no target object.</summary>
        public Shim_DMapEvents_ValidateShapeEventHandler() {}
        
        /// <summary>Constructs an instance with an underlying object.</summary>
        /// <param name="instance">The underlying object.</param>
        public Shim_DMapEvents_ValidateShapeEventHandler(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler instance) : 
                base(instance) {}
        /// <summary>Sets the behavior of the shim.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            // Write-only: assigning attaches the behavior to the handler type itself, not to this
            // shim object.
            set {
                // The value reaches AttachToType unchecked, so a null assignment gets whatever
                // handling that method gives null.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), value);
            }
        }

        /// <summary>
        /// Fakes the behavior such that the current behavior delegates to call the original defined
        /// method.  This is equivalent to setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.
        /// </summary>
        public static void BehaveAsCurrent() {
            // Uses the Behavior setter rather than AttachToType directly, so changes to that
            // setter carry over to this helper.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Fakes the behavior such that the method is not implemented.  This is equivalent to
        /// setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented" />.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // Follows the same path as BehaveAsCurrent and passes a different behavior object.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Calls ShimRuntime.Bind with this shim and target, using the handler type, this shim
        /// class and ICloneable as type arguments. It then returns this, so a test can chain Bind
        /// calls and detour assignments on one shim.
        /// </summary>
        public Shim_DMapEvents_ValidateShapeEventHandler Bind(global::System.ICloneable target) {
            // A null target throws ArgumentNullException before any binding is registered.
            if (target == null)
                throw new global::System.ArgumentNullException("target");
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, Shim_DMapEvents_ValidateShapeEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Same steps as the ICloneable overload, for ISerializable. C# chooses the overload from
        /// the argument's static type, so an argument implementing both interfaces, as a delegate
        /// does, must be cast or the call is ambiguous.
        /// </summary>
        public Shim_DMapEvents_ValidateShapeEventHandler Bind(global::System.Runtime.Serialization.ISerializable target) {
            if (target == null)
                throw new global::System.ArgumentNullException("target");
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, Shim_DMapEvents_ValidateShapeEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        
        /// <summary>Sets the stub of _DMapEvents_ValidateShapeEventHandler.Invoke(Object sender, _DMapEvents_ValidateShapeEvent e)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent> InvokeObject_DMapEvents_ValidateShapeEvent {
            // The delegate takes only sender and event args, with no handler, because it is scoped
            // to the one handler this shim wraps.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set {
                // Uncurrify gives the delegate a leading handler parameter, and this.Instance
                // limits the detour to that handler. The "Invoke" name, void return and Object,
                // _DMapEvents_ValidateShapeEvent list pick the method. For example, (s, e) =>
                // seen.Add(e) becomes (h, s, e) => seen.Add(e), registered only for this.Instance.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent>(value))), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), this.Instance, "Invoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_ValidateShapeEventHandler.BeginInvoke(Object sender, _DMapEvents_ValidateShapeEvent e, AsyncCallback callback, object object)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_ValidateShapeEventAsyncCallbackObject {
            // A Func is required because BeginInvoke returns an IAsyncResult that is later handed
            // to EndInvoke.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set {
                // Registered like Invoke, but with an IAsyncResult return and four ordered types:
                // sender, event args, AsyncCallback and state object. Uncurrify puts the handler
                // in front, giving five arguments in all.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult>(value))), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), this.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_ValidateShapeEventHandler.EndInvoke(IAsyncResult result)</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult {
            // Gets the IAsyncResult passed to EndInvoke, which may be the one a BeginInvoke
            // replacement produced.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set {
                // Only IAsyncResult is listed and the return is void, matching EndInvoke on a
                // handler that returns nothing.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, global::System.IAsyncResult>(value))), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), this.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets the stub of _DMapEvents_ValidateShapeEventHandler.'.ctor'(Object object, IntPtr method)</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, global::System.Object, global::System.IntPtr> ConstructorObjectIntPtr {
            // Static, because the handler does not exist before its constructor runs. The delegate
            // gets the handler under construction, then the target object and the method pointer a
            // delegate constructor takes.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The value is not uncurrified because the handler is already its first parameter,
                // and the null instance applies the detour to the whole type.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(global::System.Object),
                            typeof(global::System.IntPtr)});
            }
        }
        
        /// <summary>
        /// Shims for the members of all instances of <see cref="global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler" />
        /// </summary>
        public static class AllInstances {
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_ValidateShapeEventHandler.Invoke(Object sender, _DMapEvents_ValidateShapeEvent
            /// e)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent> InvokeObject_DMapEvents_ValidateShapeEvent {
                // The handler comes first in this delegate, so one replacement can serve many
                // handlers and still tell which one was invoked.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set {
                    // Passing null where the instance property passes this.Instance is what makes
                    // the detour cover every handler of the type.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.Object),
                                typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent)});
                }
            }
            
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_ValidateShapeEventHandler.BeginInvoke(Object sender, _DMapEvents_ValidateShapeEvent
            /// e, AsyncCallback callback, object object)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_ValidateShapeEventAsyncCallbackObject {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set {
                    // The parameter types and IAsyncResult return match the per-instance
                    // registration, so both target the same BeginInvoke method.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                typeof(global::System.Object),
                                typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent),
                                typeof(global::System.AsyncCallback),
                                typeof(global::System.Object)});
                }
            }
            
            /// <summary>
            /// Sets the stub of
            /// _DMapEvents_ValidateShapeEventHandler.EndInvoke(IAsyncResult result)
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set {
                    // Registered for the whole type through the null instance, with a void return
                    // and one IAsyncResult parameter.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.IAsyncResult)});
                }
            }
        }
    }
}
