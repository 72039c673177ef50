using System;
using System.Windows.Forms;
using System.Windows;

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// The BeforeDrawing event handler delegate, which will be shimmed.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BeforeDrawingEventHandler")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Shim_DMapEvents_BeforeDrawingEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler> {
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeDrawingEventHandler class.
        /// </summary>
        public Shim_DMapEvents_BeforeDrawingEventHandler() {
        }
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeDrawingEventHandler class.
        /// </summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_BeforeDrawingEventHandler(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler instance) : 
                base(instance) {
        }
        
        /// <summary>
        /// Sets the value to use for the BeginInvoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_BeforeDrawingEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeDrawingEventAsyncCallbackObject {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set {
                // Uncurrify adds the receiver as a leading parameter. For example, Func<object,
                // _DMapEvents_BeforeDrawingEvent, AsyncCallback, object, IAsyncResult> becomes the
                // same Func with _DMapEvents_BeforeDrawingEventHandler in front, which is the
                // shape the runtime expects. Passing base.Instance confines the detour to the one
                // handler this shim wraps. Detours act only while a ShimsContext is open.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, object, AxMapWinGIS._DMapEvents_BeforeDrawingEvent, global::System.AsyncCallback, object, global::System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), base.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                            typeof(object),
                            typeof(AxMapWinGIS._DMapEvents_BeforeDrawingEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(object)});
            }
        }
        
        /// <summary>
        /// Gets or sets the behavior of the shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // This sets the fallback for every member of the type that has no detour. It is
                // attached to the type itself, so it affects all instances and not only the one
                // this shim wraps.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), value);
            }
        }

        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsCurrent() {
            // CurrentProxy defers to whichever shim behavior is current when a member is called,
            // so later changes to the global behavior also reach this type.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // With this behavior, calling a member that has no detour throws instead of running
            // the real code. A test that forgot to shim a member therefore fails at that call.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>
        /// Binds this shim to the specified instance.
        /// </summary>
        /// <param name="target">The target to shim.</param>
        /// <returns>A reference to the updated shim object.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeDrawingEventHandler Bind(global::System.ICloneable target) {
            // A null target is rejected here, before the runtime is reached, so the exception
            // names the argument.
            if (target == null) {
                throw new global::System.ArgumentNullException("target");
            }
            // This routes the target's ICloneable members to this shim. The three type arguments
            // fix the shimmed type, the shim type and the interface. Returning this lets Bind
            // calls be chained.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeDrawingEventHandler, global::System.ICloneable>(this, target);
            return this;
        }
        
        /// <summary>
        /// Binds this shim to the specified instance.
        /// </summary>
        /// <param name="target">The target to shim.</param>
        /// <returns>A reference to the updated shim object.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeDrawingEventHandler Bind(global::System.Runtime.Serialization.ISerializable target) {
            // A null target is rejected here too, so this overload fails in the same way as the
            // ICloneable one.
            if (target == null) {
                throw new global::System.ArgumentNullException("target");
            }
            // Delegates implement both ICloneable and ISerializable, so each interface has its own
            // Bind. This overload routes only the ISerializable members.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeDrawingEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        
        /// <summary>
        /// Sets the value to use for the .ctor method.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, object, nint> ConstructorObjectIntPtr {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // Constructor detours are static and registered with a null instance, so they
                // catch every construction of the type. The first delegate argument is the object
                // being built. A delegate's constructor takes a target object and a native method
                // pointer, which is why the parameters are object and nint.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)value, typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(object),
                            typeof(nint)});
            }
        }
        
        /// <summary>
        /// Sets the value to use for the EndInvoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set {
                // EndInvoke returns nothing, so typeof(void) is given as the return type. After
                // Uncurrify the delegate is Action<_DMapEvents_BeforeDrawingEventHandler,
                // IAsyncResult>, which matches the AllInstances form.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, global::System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), base.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>
        /// Sets the value to use for the Invoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_BeforeDrawingEvent> InvokeObject_DMapEvents_BeforeDrawingEvent {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set {
                // The detour applies to this instance only. After Uncurrify it has the shape
                // Action<handler, object, _DMapEvents_BeforeDrawingEvent>. The Type array lists
                // the sender and the event argument in signature order.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, object, AxMapWinGIS._DMapEvents_BeforeDrawingEvent>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), base.Instance, "Invoke", typeof(void), new global::System.Type[] {
                            typeof(object),
                            typeof(AxMapWinGIS._DMapEvents_BeforeDrawingEvent)});
            }
        }

        /// <summary>
        /// Provides access to the static methods on the shim initializer.
        /// </summary>
        public static class AllInstances {
            
            /// <summary>
            /// Sets the value to use for the BeginInvoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, object, AxMapWinGIS._DMapEvents_BeforeDrawingEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeDrawingEventAsyncCallbackObject {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set {
                    // No Uncurrify is needed here because the delegate already takes the handler
                    // as its first argument. The null instance makes the detour apply to every
                    // _DMapEvents_BeforeDrawingEventHandler rather than to one bound instance.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                typeof(object),
                                typeof(AxMapWinGIS._DMapEvents_BeforeDrawingEvent),
                                typeof(global::System.AsyncCallback),
                                typeof(object)});
                }
            }
            
            /// <summary>
            /// Sets the value to use for the EndInvoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set {
                    // This is the type-wide EndInvoke detour. It is registered with a null
                    // instance and typeof(void), and the handler arrives as the first delegate
                    // argument.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.IAsyncResult)});
                }
            }
            
            /// <summary>
            /// Sets the value to use for the Invoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler, object, AxMapWinGIS._DMapEvents_BeforeDrawingEvent> InvokeObject_DMapEvents_BeforeDrawingEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set {
                    // This is the type-wide Invoke detour. Because the instance is null, it
                    // replaces Invoke on every BeforeDrawing handler, including ones created after
                    // this assignment.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                typeof(object),
                                typeof(AxMapWinGIS._DMapEvents_BeforeDrawingEvent)});
                }
            }
        }
    }
    
    /// <summary>
    /// The BeforeLayers event type, which will be shimmed.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BeforeLayersEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Shim_DMapEvents_BeforeLayersEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_BeforeLayersEvent> {
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeLayersEvent class.
        /// </summary>
        public Shim_DMapEvents_BeforeLayersEvent() {
        }
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeLayersEvent class.
        /// </summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_BeforeLayersEvent(global::AxMapWinGIS._DMapEvents_BeforeLayersEvent instance) : 
                base(instance) {
        }
        
        /// <summary>
        /// Gets or sets the behavior of the shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // The fallback behavior is attached to the _DMapEvents_BeforeLayersEvent type and
                // governs every member of that type that has no detour.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEvent), value);
            }
        }

        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsCurrent() {
            // The BeforeLayers event members that have no detour follow the shim behavior that is
            // current at call time.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // The BeforeLayers event members that have no detour throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>
        /// Sets the value to use for the .ctor method.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeLayersEvent, int, int, int, int, int, global::MapWinGIS.tkMwBoolean> ConstructorInt32Int32Int32Int32Int32tkMwBoolean {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The Type array must repeat the five int parameters and then the tkMwBoolean, in
                // the constructor's exact order. A different count or order names a different
                // signature, and the detour would not attach to this constructor.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)value, typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean)});
            }
        }
    }
    
    /// <summary>
    /// The BeforeLayers event handler delegate, which will be shimmed.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BeforeLayersEventHandler")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Shim_DMapEvents_BeforeLayersEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler> {
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeLayersEventHandler class.
        /// </summary>
        public Shim_DMapEvents_BeforeLayersEventHandler() {
        }
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeLayersEventHandler class.
        /// </summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_BeforeLayersEventHandler(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler instance) : 
                base(instance) {
        }
        
        /// <summary>
        /// Sets the value to use for the BeginInvoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_BeforeLayersEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeLayersEventAsyncCallbackObject {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set {
                // The BeforeLayers handler's BeginInvoke is detoured for base.Instance only.
                // Uncurrify places _DMapEvents_BeforeLayersEventHandler ahead of the four
                // parameters listed in the Type array.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, object, AxMapWinGIS._DMapEvents_BeforeLayersEvent, global::System.AsyncCallback, object, global::System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), base.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                            typeof(object),
                            typeof(AxMapWinGIS._DMapEvents_BeforeLayersEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(object)});
            }
        }
        
        /// <summary>
        /// Gets or sets the behavior of the shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // The fallback behavior is attached to _DMapEvents_BeforeLayersEventHandler as a
                // type, so it affects all of its instances.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), value);
            }
        }

        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsCurrent() {
            // The BeforeLayers handler members that have no detour follow the shim behavior that
            // is current at call time.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // The BeforeLayers handler members that have no detour throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>
        /// Binds this shim to the specified instance.
        /// </summary>
        /// <param name="target">The target to shim.</param>
        /// <returns>A reference to the updated shim object.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeLayersEventHandler Bind(global::System.ICloneable target) {
            // A null target throws ArgumentNullException, and nothing is bound.
            if (target == null) {
                throw new global::System.ArgumentNullException("target");
            }
            // This binds the ICloneable members of the given target to this BeforeLayers handler
            // shim.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeLayersEventHandler, global::System.ICloneable>(this, target);
            return this;
        }
        
        /// <summary>
        /// Binds this shim to the specified instance.
        /// </summary>
        /// <param name="target">The target to shim.</param>
        /// <returns>A reference to the updated shim object.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeLayersEventHandler Bind(global::System.Runtime.Serialization.ISerializable target) {
            // A null target throws ArgumentNullException, and nothing is bound.
            if (target == null) {
                throw new global::System.ArgumentNullException("target");
            }
            // This binds the ISerializable members of the given target to this BeforeLayers
            // handler shim.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeLayersEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        
        /// <summary>
        /// Sets the value to use for the .ctor method.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, object, nint> ConstructorObjectIntPtr {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The delegate constructor is detoured for every BeforeLayers handler. Its
                // parameters are the target object and the method pointer the handler is built
                // from.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)value, typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(object),
                            typeof(nint)});
            }
        }
        
        /// <summary>
        /// Sets the value to use for the EndInvoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set {
                // The per-instance EndInvoke detour gets the handler prepended by Uncurrify.
                // typeof(void) matches EndInvoke's return.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, global::System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), base.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>
        /// Sets the value to use for the Invoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_BeforeLayersEvent> InvokeObject_DMapEvents_BeforeLayersEvent {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set {
                // The per-instance Invoke detour takes the sender and a
                // _DMapEvents_BeforeLayersEvent. The Type array order must match the delegate's
                // Invoke signature.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, object, AxMapWinGIS._DMapEvents_BeforeLayersEvent>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), base.Instance, "Invoke", typeof(void), new global::System.Type[] {
                            typeof(object),
                            typeof(AxMapWinGIS._DMapEvents_BeforeLayersEvent)});
            }
        }

        /// <summary>
        /// Provides access to the static methods on the shim initializer.
        /// </summary>
        public static class AllInstances {
            
            /// <summary>
            /// Sets the value to use for the BeginInvoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, object, AxMapWinGIS._DMapEvents_BeforeLayersEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeLayersEventAsyncCallbackObject {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set {
                    // The type-wide BeginInvoke detour for BeforeLayers handlers is used without
                    // Uncurrify because the receiver is already the first delegate parameter.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                typeof(object),
                                typeof(AxMapWinGIS._DMapEvents_BeforeLayersEvent),
                                typeof(global::System.AsyncCallback),
                                typeof(object)});
                }
            }
            
            /// <summary>
            /// Sets the value to use for the EndInvoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set {
                    // The EndInvoke detour applies to all BeforeLayers handlers because the
                    // instance is null.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.IAsyncResult)});
                }
            }
            
            /// <summary>
            /// Sets the value to use for the Invoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler, object, AxMapWinGIS._DMapEvents_BeforeLayersEvent> InvokeObject_DMapEvents_BeforeLayersEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set {
                    // The Invoke detour applies to all BeforeLayers handlers. The delegate
                    // receives the handler, the sender and the event argument.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                typeof(object),
                                typeof(AxMapWinGIS._DMapEvents_BeforeLayersEvent)});
                }
            }
        }
    }
    
    /// <summary>
    /// The BeforeShapeEdit event type, which will be shimmed.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BeforeShapeEditEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Shim_DMapEvents_BeforeShapeEditEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent> {
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeShapeEditEvent class.
        /// </summary>
        public Shim_DMapEvents_BeforeShapeEditEvent() {
        }
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeShapeEditEvent class.
        /// </summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_BeforeShapeEditEvent(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent instance) : 
                base(instance) {
        }
        
        /// <summary>
        /// Gets or sets the behavior of the shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // The fallback behavior is attached to the BeforeShapeEdit event type as a whole.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent), value);
            }
        }

        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsCurrent() {
            // The BeforeShapeEdit event members that have no detour follow the shim behavior that
            // is current at call time.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // The BeforeShapeEdit event members that have no detour throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>
        /// Sets the value to use for the .ctor method.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent, int, int, global::MapWinGIS.tkMwBoolean> ConstructorInt32Int32tkMwBoolean {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The Type array must list two ints followed by tkMwBoolean, in the constructor's
                // order. Any other order would describe a constructor other than this one.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)value, typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean)});
            }
        }
    }
    
    /// <summary>
    /// The BeforeShapeEdit event handler delegate, which will be shimmed.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BeforeShapeEditEventHandler")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Shim_DMapEvents_BeforeShapeEditEventHandler : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler> {
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeShapeEditEventHandler class.
        /// </summary>
        public Shim_DMapEvents_BeforeShapeEditEventHandler() {
        }
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeShapeEditEventHandler class.
        /// </summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_BeforeShapeEditEventHandler(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler instance) : 
                base(instance) {
        }
        
        /// <summary>
        /// Sets the value to use for the BeginInvoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_BeforeShapeEditEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeShapeEditEventAsyncCallbackObject {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set {
                // The BeforeShapeEdit handler's BeginInvoke is detoured for base.Instance only.
                // Uncurrify adds _DMapEvents_BeforeShapeEditEventHandler as the leading parameter.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, object, AxMapWinGIS._DMapEvents_BeforeShapeEditEvent, global::System.AsyncCallback, object, global::System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), base.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                            typeof(object),
                            typeof(AxMapWinGIS._DMapEvents_BeforeShapeEditEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(object)});
            }
        }
        
        /// <summary>
        /// Gets or sets the behavior of the shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // The fallback behavior is attached to the BeforeShapeEdit handler type as a
                // whole.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), value);
            }
        }

        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsCurrent() {
            // The BeforeShapeEdit handler members that have no detour follow the shim behavior
            // that is current at call time.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // The BeforeShapeEdit handler members that have no detour throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>
        /// Binds this shim to the specified instance.
        /// </summary>
        /// <param name="target">The target to shim.</param>
        /// <returns>A reference to the updated shim object.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeShapeEditEventHandler Bind(global::System.ICloneable target) {
            // A null target throws ArgumentNullException, and nothing is bound.
            if (target == null) {
                throw new global::System.ArgumentNullException("target");
            }
            // This binds the ICloneable members of the given target to this BeforeShapeEdit
            // handler shim.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeShapeEditEventHandler, global::System.ICloneable>(this, target);
            return this;
        }
        
        /// <summary>
        /// Binds this shim to the specified instance.
        /// </summary>
        /// <param name="target">The target to shim.</param>
        /// <returns>A reference to the updated shim object.</returns>
        public global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeShapeEditEventHandler Bind(global::System.Runtime.Serialization.ISerializable target) {
            // A null target throws ArgumentNullException, and nothing is bound.
            if (target == null) {
                throw new global::System.ArgumentNullException("target");
            }
            // This binds the ISerializable members of the given target to this BeforeShapeEdit
            // handler shim.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, global::AxMapWinGIS.Fakes.Shim_DMapEvents_BeforeShapeEditEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }
        
        /// <summary>
        /// Sets the value to use for the .ctor method.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, object, nint> ConstructorObjectIntPtr {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // Every construction of a BeforeShapeEdit handler runs this detour, which receives
                // the target object and the method pointer.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)value, typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(object),
                            typeof(nint)});
            }
        }
        
        /// <summary>
        /// Sets the value to use for the EndInvoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set {
                // The per-instance EndInvoke detour returns void, and the handler is supplied by
                // Uncurrify.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, global::System.IAsyncResult>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), base.Instance, "EndInvoke", typeof(void), new global::System.Type[] {
                            typeof(global::System.IAsyncResult)});
            }
        }
        
        /// <summary>
        /// Sets the value to use for the Invoke method.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_BeforeShapeEditEvent> InvokeObject_DMapEvents_BeforeShapeEditEvent {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set {
                // The per-instance Invoke detour takes the sender and a
                // _DMapEvents_BeforeShapeEditEvent, in that order.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, object, AxMapWinGIS._DMapEvents_BeforeShapeEditEvent>(value), typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), base.Instance, "Invoke", typeof(void), new global::System.Type[] {
                            typeof(object),
                            typeof(AxMapWinGIS._DMapEvents_BeforeShapeEditEvent)});
            }
        }

        /// <summary>
        /// Provides access to the static methods on the shim initializer.
        /// </summary>
        public static class AllInstances {
            
            /// <summary>
            /// Sets the value to use for the BeginInvoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, object, AxMapWinGIS._DMapEvents_BeforeShapeEditEvent, global::System.AsyncCallback, object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_BeforeShapeEditEventAsyncCallbackObject {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set {
                    // The type-wide BeginInvoke detour for BeforeShapeEdit handlers is used as
                    // given, with a null instance.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[] {
                                typeof(object),
                                typeof(AxMapWinGIS._DMapEvents_BeforeShapeEditEvent),
                                typeof(global::System.AsyncCallback),
                                typeof(object)});
                }
            }
            
            /// <summary>
            /// Sets the value to use for the EndInvoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set {
                    // The EndInvoke detour applies to all BeforeShapeEdit handlers.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[] {
                                typeof(global::System.IAsyncResult)});
                }
            }
            
            /// <summary>
            /// Sets the value to use for the Invoke method.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler, object, AxMapWinGIS._DMapEvents_BeforeShapeEditEvent> InvokeObject_DMapEvents_BeforeShapeEditEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set {
                    // The Invoke detour applies to all BeforeShapeEdit handlers. The handler comes
                    // first, then the sender, then the event argument.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler), null, "Invoke", typeof(void), new global::System.Type[] {
                                typeof(object),
                                typeof(AxMapWinGIS._DMapEvents_BeforeShapeEditEvent)});
                }
            }
        }
    }
    
    /// <summary>
    /// The BeforeVertexDigitized event type, which will be shimmed.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BeforeVertexDigitizedEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Shim_DMapEvents_BeforeVertexDigitizedEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent> {
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeVertexDigitizedEvent class.
        /// </summary>
        public Shim_DMapEvents_BeforeVertexDigitizedEvent() {
        }
        
        /// <summary>
        /// Initializes a new instance of the Shim_DMapEvents_BeforeVertexDigitizedEvent class.
        /// </summary>
        /// <param name="instance">The instance to shim.</param>
        public Shim_DMapEvents_BeforeVertexDigitizedEvent(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent instance) : 
                base(instance) {
        }
        
        /// <summary>
        /// Gets or sets the behavior of the shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // The fallback behavior is attached to the BeforeVertexDigitized event type as a
                // whole.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent), value);
            }
        }

        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsCurrent() {
            // The BeforeVertexDigitized event members that have no detour follow the shim behavior
            // that is current at call time.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        /// <summary>
        /// Provides a strongly-typed interface for setting the shim behavior.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // The BeforeVertexDigitized event members that have no detour throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>
        /// Sets the value to use for the .ctor method.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent, double, double, int> ConstructorDoubleDoubleInt32 {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The Type array must list double, double, int in that order to match the
                // BeforeVertexDigitized constructor. The first delegate argument is the event
                // object under construction.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance((global::System.Delegate)value, typeof(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(double),
                            typeof(double),
                            typeof(int)});
            }
        }
    }
}
