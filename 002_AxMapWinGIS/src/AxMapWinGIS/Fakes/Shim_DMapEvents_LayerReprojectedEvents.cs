namespace AxMapWinGIS.Fakes
{
    using AxMapWinGIS;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using Microsoft.QualityTools.Testing.Fakes;
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>
    /// Shim for _DMapEvents_LayerRemovedEventHandler.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler))]
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_LayerRemovedEventHandler")]
    public class Shim_DMapEvents_LayerRemovedEventHandler : ShimBase<_DMapEvents_LayerRemovedEventHandler>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerRemovedEventHandler" /> class.
        /// </summary>
        public Shim_DMapEvents_LayerRemovedEventHandler()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerRemovedEventHandler" /> class underlied by instance.
        /// </summary>
        /// <param name="instance">Instance</param>
        public Shim_DMapEvents_LayerRemovedEventHandler(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler instance) : base(instance)
        {
        }

        /// <summary>
        /// Gets or sets shim for BeginInvoke(AxMapWinGIS._DMapEvents_LayerRemovedEvent,System.AsyncCallback,System.Object) in _DMapEvents_LayerRemovedEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerRemovedEventAsyncCallbackObject
        {
            // DebuggerHidden keeps the debugger from stopping inside this setter, so stepping
            // through a test moves past the registration.
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify turns the test's delegate, which leaves out the handler, into one that
                // takes the handler as its first argument, which is the form the runtime stores.
                // Passing this.Instance limits the detour to the one handler this shim wraps, so
                // other handlers keep their own BeginInvoke. The detour only applies while a
                // ShimsContext is open.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerRemovedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult>(), typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), this.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
            }
        }

        /// <summary>
        /// Assigns the 'Current' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsCurrent()
        {
            // CurrentProxy makes every member without its own shim delegate run the real code, so
            // a test can detour one method and leave the rest live.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Assigns the 'NotImplemented' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsNotImplemented()
        {
            // NotImplemented makes any member without its own shim delegate throw
            // ShimNotImplementedException, which brings out calls a test did not plan for.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the shim behavior for all methods of the shimmed type
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // Write-only. The behavior attaches to the whole handler type, so it reaches every
                // instance, not only the one this shim wraps. It is used only for members that
                // have no shim delegate of their own.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), value);
            }
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">Target</param>
        public Shim_DMapEvents_LayerRemovedEventHandler Bind(global::System.ICloneable target)
        {
            // A null target fails here with the parameter name, before anything reaches the shim
            // runtime.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Routes the handler's ICloneable members, which every delegate implements, to this
            // shim. Returning this lets a test chain the two Bind overloads.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<_DMapEvents_LayerRemovedEventHandler, Shim_DMapEvents_LayerRemovedEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">Target</param>
        public Shim_DMapEvents_LayerRemovedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // A null target is rejected here in the same way as in the ICloneable overload.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // This is the ISerializable counterpart. One shim may be bound to both interfaces,
            // because a delegate implements both.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<_DMapEvents_LayerRemovedEventHandler, Shim_DMapEvents_LayerRemovedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>
        /// Gets or sets shim for Constructor(System.Object,System.IntPtr) in _DMapEvents_LayerRemovedEventHandler.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<_DMapEvents_LayerRemovedEventHandler, global::System.Object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // A constructor shim is static and catches every construction of the handler type.
                // The first delegate argument is the handler being built. The object and IntPtr
                // are the target and method pointer that every delegate constructor receives.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), null, ".ctor", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::System.IntPtr)});
            }
        }

        /// <summary>
        /// Gets or sets shim for EndInvoke(System.IAsyncResult) in _DMapEvents_LayerRemovedEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // EndInvoke returns nothing, so typeof(void) is part of the signature match. Only
                // the IAsyncResult parameter is listed.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerRemovedEventHandler, global::System.IAsyncResult>(), typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), this.Instance, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
            }
        }

        /// <summary>
        /// Gets or sets shim for Invoke(System.Object,AxMapWinGIS._DMapEvents_LayerRemovedEvent) in _DMapEvents_LayerRemovedEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent> InvokeObject_DMapEvents_LayerRemovedEvent
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Invoke is the call an event raise goes through. Detouring it for this one
                // instance lets a test capture or suppress the sender and the LayerRemoved
                // argument without any real handler code running.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerRemovedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent>(), typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), this.Instance, "Invoke", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEvent)});
            }
        }

        /// <summary>
        /// Shim Class of _DMapEvents_LayerRemovedEventHandler for all instance methods and constructors
        /// </summary>
        public static class AllInstances
        {

            /// <summary>
            /// Gets or sets shim for BeginInvoke(AxMapWinGIS._DMapEvents_LayerRemovedEvent,System.AsyncCallback,System.Object) in _DMapEvents_LayerRemovedEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerRemovedEventAsyncCallbackObject
            {
                set
                {
                    // A null instance makes this detour apply to every handler of this type, not
                    // one object. The value is passed as it is, with no Uncurrify, because this
                    // delegate already takes the handler as its first argument.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
                }
            }

            /// <summary>
            /// Gets or sets shim for EndInvoke(System.IAsyncResult) in _DMapEvents_LayerRemovedEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                set
                {
                    // A null instance means every handler. The delegate's first argument is the
                    // handler whose EndInvoke was called.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
                }
            }

            /// <summary>
            /// Gets or sets shim for Invoke(System.Object,AxMapWinGIS._DMapEvents_LayerRemovedEvent) in _DMapEvents_LayerRemovedEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent> InvokeObject_DMapEvents_LayerRemovedEvent
            {
                set
                {
                    // This replaces Invoke on every LayerRemoved handler. A test that only needs
                    // one handler detoured should use the instance property instead.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler), null, "Invoke", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEvent)});
                }
            }
        }
    }

    /// <summary>
    /// Shim for _DMapEvents_LayerReprojectedEvent.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent))]
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_LayerReprojectedEvent")]
    public class Shim_DMapEvents_LayerReprojectedEvent : ShimBase<_DMapEvents_LayerReprojectedEvent>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedEvent" /> class.
        /// </summary>
        public Shim_DMapEvents_LayerReprojectedEvent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedEvent" /> class underlied by instance.
        /// </summary>
        /// <param name="instance">Instance</param>
        public Shim_DMapEvents_LayerReprojectedEvent(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent instance) : base(instance)
        {
        }

        /// <summary>
        /// Assigns the 'Current' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsCurrent()
        {
            // This runs the real code of the reprojected-event argument for any member without its
            // own shim delegate.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Assigns the 'NotImplemented' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsNotImplemented()
        {
            // Any member of the reprojected-event argument that has no shim delegate now throws.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the shim behavior for all methods of the shimmed type
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // This attaches to the event argument type, not to its handler type. The handler
                // shim keeps its own behavior and needs its own call.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent), value);
            }
        }

        /// <summary>
        /// Gets or sets shim for Constructor(System.Int32,System.Boolean) in _DMapEvents_LayerReprojectedEvent.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<_DMapEvents_LayerReprojectedEvent, int, bool> ConstructorInt32Boolean
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This catches every construction of the argument while the context is open. The
                // first delegate argument is the object being built, and the int and bool follow
                // in declared order. Swapping them in the type array leaves the constructor
                // unmatched.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent), null, ".ctor", typeof(void), new global::System.Type[]{typeof(int),
                            typeof(bool)});
            }
        }
    }

    /// <summary>
    /// Shim for _DMapEvents_LayerReprojectedEventHandler.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler))]
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_LayerReprojectedEventHandler")]
    public class Shim_DMapEvents_LayerReprojectedEventHandler : ShimBase<_DMapEvents_LayerReprojectedEventHandler>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedEventHandler" /> class.
        /// </summary>
        public Shim_DMapEvents_LayerReprojectedEventHandler()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedEventHandler" /> class underlied by instance.
        /// </summary>
        /// <param name="instance">Instance</param>
        public Shim_DMapEvents_LayerReprojectedEventHandler(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler instance) : base(instance)
        {
        }

        /// <summary>
        /// Gets or sets shim for BeginInvoke(AxMapWinGIS._DMapEvents_LayerReprojectedEvent,System.AsyncCallback,System.Object) in _DMapEvents_LayerReprojectedEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerReprojectedEventAsyncCallbackObject
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // As with the LayerRemoved handler, Uncurrify adds the handler as the leading
                // argument, and this.Instance limits the detour to this one handler.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerReprojectedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult>(), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), this.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
            }
        }

        /// <summary>
        /// Assigns the 'Current' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsCurrent()
        {
            // Unshimmed members of the reprojected handler run their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Assigns the 'NotImplemented' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsNotImplemented()
        {
            // Unshimmed members of the reprojected handler throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the shim behavior for all methods of the shimmed type
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // This is type-wide, so it also affects reprojected handlers not wrapped by this
                // shim.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), value);
            }
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">Target</param>
        public Shim_DMapEvents_LayerReprojectedEventHandler Bind(global::System.ICloneable target)
        {
            // A null target is rejected before binding.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Binds the ICloneable members and returns this so the calls can be chained.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<_DMapEvents_LayerReprojectedEventHandler, Shim_DMapEvents_LayerReprojectedEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">Target</param>
        public Shim_DMapEvents_LayerReprojectedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // A null target is rejected before binding.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Binds the ISerializable members, and can be combined with the ICloneable overload.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<_DMapEvents_LayerReprojectedEventHandler, Shim_DMapEvents_LayerReprojectedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>
        /// Gets or sets shim for Constructor(System.Object,System.IntPtr) in _DMapEvents_LayerReprojectedEventHandler.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<_DMapEvents_LayerReprojectedEventHandler, global::System.Object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This is static and applies to every reprojected handler constructed. The handler
                // arrives as the first argument, followed by the target and method pointer.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), null, ".ctor", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::System.IntPtr)});
            }
        }

        /// <summary>
        /// Gets or sets shim for EndInvoke(System.IAsyncResult) in _DMapEvents_LayerReprojectedEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // The EndInvoke detour is limited to this handler. The void return is part of the
                // signature match.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerReprojectedEventHandler, global::System.IAsyncResult>(), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), this.Instance, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
            }
        }

        /// <summary>
        /// Gets or sets shim for Invoke(System.Object,AxMapWinGIS._DMapEvents_LayerReprojectedEvent) in _DMapEvents_LayerReprojectedEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent> InvokeObject_DMapEvents_LayerReprojectedEvent
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // This detours Invoke for this one handler. The test's delegate gets the sender
                // and the reprojected argument.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerReprojectedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent>(), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), this.Instance, "Invoke", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent)});
            }
        }

        /// <summary>
        /// Shim Class of _DMapEvents_LayerReprojectedEventHandler for all instance methods and constructors
        /// </summary>
        public static class AllInstances
        {

            /// <summary>
            /// Gets or sets shim for BeginInvoke(AxMapWinGIS._DMapEvents_LayerReprojectedEvent,System.AsyncCallback,System.Object) in _DMapEvents_LayerReprojectedEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerReprojectedEventAsyncCallbackObject
            {
                set
                {
                    // The null instance covers all reprojected handlers. The delegate already
                    // takes the handler first, so there is no Uncurrify.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
                }
            }

            /// <summary>
            /// Gets or sets shim for EndInvoke(System.IAsyncResult) in _DMapEvents_LayerReprojectedEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                set
                {
                    // This is the EndInvoke detour for every reprojected handler.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
                }
            }

            /// <summary>
            /// Gets or sets shim for Invoke(System.Object,AxMapWinGIS._DMapEvents_LayerReprojectedEvent) in _DMapEvents_LayerReprojectedEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent> InvokeObject_DMapEvents_LayerReprojectedEvent
            {
                set
                {
                    // This is the Invoke detour for every reprojected handler, and it takes the
                    // handler as its first argument.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler), null, "Invoke", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent)});
                }
            }
        }
    }

    /// <summary>
    /// Shim for _DMapEvents_LayerReprojectedIncompleteEvent.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent))]
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_LayerReprojectedIncompleteEvent")]
    public class Shim_DMapEvents_LayerReprojectedIncompleteEvent : ShimBase<_DMapEvents_LayerReprojectedIncompleteEvent>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedIncompleteEvent" /> class.
        /// </summary>
        public Shim_DMapEvents_LayerReprojectedIncompleteEvent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedIncompleteEvent" /> class underlied by instance.
        /// </summary>
        /// <param name="instance">Instance</param>
        public Shim_DMapEvents_LayerReprojectedIncompleteEvent(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent instance) : base(instance)
        {
        }

        /// <summary>
        /// Assigns the 'Current' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsCurrent()
        {
            // Unshimmed members of the incomplete-reprojection argument run their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Assigns the 'NotImplemented' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsNotImplemented()
        {
            // Unshimmed members of the incomplete-reprojection argument throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the shim behavior for all methods of the shimmed type
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // This attaches to the argument type only. Its handler type is set up separately.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent), value);
            }
        }

        /// <summary>
        /// Gets or sets shim for Constructor(System.Int32,System.Int32,System.Int32) in _DMapEvents_LayerReprojectedIncompleteEvent.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<_DMapEvents_LayerReprojectedIncompleteEvent, int, int, int> ConstructorInt32Int32Int32
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This catches every construction of the argument. The three int parameters must
                // be listed in declared order. The first delegate argument is the object being
                // built.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent), null, ".ctor", typeof(void), new global::System.Type[]{typeof(int),
                            typeof(int),
                            typeof(int)});
            }
        }
    }

    /// <summary>
    /// Shim for _DMapEvents_LayerReprojectedIncompleteEventHandler.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler))]
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_LayerReprojectedIncompleteEventHandler")]
    public class Shim_DMapEvents_LayerReprojectedIncompleteEventHandler : ShimBase<_DMapEvents_LayerReprojectedIncompleteEventHandler>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedIncompleteEventHandler" /> class.
        /// </summary>
        public Shim_DMapEvents_LayerReprojectedIncompleteEventHandler()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_LayerReprojectedIncompleteEventHandler" /> class underlied by instance.
        /// </summary>
        /// <param name="instance">Instance</param>
        public Shim_DMapEvents_LayerReprojectedIncompleteEventHandler(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler instance) : base(instance)
        {
        }

        /// <summary>
        /// Gets or sets shim for BeginInvoke(AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent,System.AsyncCallback,System.Object) in _DMapEvents_LayerReprojectedIncompleteEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerReprojectedIncompleteEventAsyncCallbackObject
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify adds the handler as the leading argument, and this.Instance limits the
                // BeginInvoke detour to this handler.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult>(), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), this.Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
            }
        }

        /// <summary>
        /// Assigns the 'Current' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsCurrent()
        {
            // Unshimmed members of the incomplete-reprojection handler run their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Assigns the 'NotImplemented' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsNotImplemented()
        {
            // Unshimmed members of the incomplete-reprojection handler throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the shim behavior for all methods of the shimmed type
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // This is type-wide, so it affects every incomplete-reprojection handler.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), value);
            }
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">Target</param>
        public Shim_DMapEvents_LayerReprojectedIncompleteEventHandler Bind(global::System.ICloneable target)
        {
            // A null target is rejected before binding.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Binds the ICloneable members and returns this for chaining.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<_DMapEvents_LayerReprojectedIncompleteEventHandler, Shim_DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">Target</param>
        public Shim_DMapEvents_LayerReprojectedIncompleteEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // A null target is rejected before binding.
            if (target == null)
            {
                throw new global::System.ArgumentNullException("target");
            }
            // Binds the ISerializable members, and can be combined with the ICloneable overload.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<_DMapEvents_LayerReprojectedIncompleteEventHandler, Shim_DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>
        /// Gets or sets shim for Constructor(System.Object,System.IntPtr) in _DMapEvents_LayerReprojectedIncompleteEventHandler.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<_DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.Object, global::System.IntPtr> ConstructorObjectIntPtr
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This is static and applies to every handler constructed. The new handler comes
                // first, then the target and method pointer.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), null, ".ctor", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::System.IntPtr)});
            }
        }

        /// <summary>
        /// Gets or sets shim for EndInvoke(System.IAsyncResult) in _DMapEvents_LayerReprojectedIncompleteEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.IAsyncResult> EndInvokeIAsyncResult
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // The EndInvoke detour is limited to this handler.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.IAsyncResult>(), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), this.Instance, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
            }
        }

        /// <summary>
        /// Gets or sets shim for Invoke(System.Object,AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent) in _DMapEvents_LayerReprojectedIncompleteEventHandler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent> InvokeObject_DMapEvents_LayerReprojectedIncompleteEvent
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // This detours Invoke for this one handler, and the delegate gets the sender and
                // the argument.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent>(), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), this.Instance, "Invoke", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent)});
            }
        }

        /// <summary>
        /// Shim Class of _DMapEvents_LayerReprojectedIncompleteEventHandler for all instance methods and constructors
        /// </summary>
        public static class AllInstances
        {

            /// <summary>
            /// Gets or sets shim for BeginInvoke(AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent,System.AsyncCallback,System.Object) in _DMapEvents_LayerReprojectedIncompleteEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent, global::System.AsyncCallback, global::System.Object, global::System.IAsyncResult> BeginInvokeObject_DMapEvents_LayerReprojectedIncompleteEventAsyncCallbackObject
            {
                set
                {
                    // This applies to every incomplete-reprojection handler. The value already
                    // takes the handler first.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent),
                            typeof(global::System.AsyncCallback),
                            typeof(global::System.Object)});
                }
            }

            /// <summary>
            /// Gets or sets shim for EndInvoke(System.IAsyncResult) in _DMapEvents_LayerReprojectedIncompleteEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.IAsyncResult> EndInvokeIAsyncResult
            {
                set
                {
                    // This is the EndInvoke detour for every incomplete-reprojection handler.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
                }
            }

            /// <summary>
            /// Gets or sets shim for Invoke(System.Object,AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent) in _DMapEvents_LayerReprojectedIncompleteEventHandler for the instance to be passed as the first parameter.
            /// </summary>
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler, global::System.Object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent> InvokeObject_DMapEvents_LayerReprojectedIncompleteEvent
            {
                set
                {
                    // This is the Invoke detour for every incomplete-reprojection handler.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler), null, "Invoke", typeof(void), new global::System.Type[]{typeof(global::System.Object),
                            typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent)});
                }
            }
        }
    }

    /// <summary>
    /// Shim for _DMapEvents_MapStateEvent.
    /// </summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent))]
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_MapStateEvent")]
    public class Shim_DMapEvents_MapStateEvent : ShimBase<_DMapEvents_MapStateEvent>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_MapStateEvent" /> class.
        /// </summary>
        public Shim_DMapEvents_MapStateEvent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shim_DMapEvents_MapStateEvent" /> class underlied by instance.
        /// </summary>
        /// <param name="instance">Instance</param>
        public Shim_DMapEvents_MapStateEvent(global::AxMapWinGIS._DMapEvents_MapStateEvent instance) : base(instance)
        {
        }

        /// <summary>
        /// Assigns the 'Current' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsCurrent()
        {
            // Unshimmed members of the map-state argument run their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Assigns the 'NotImplemented' behavior for all methods of the shimmed type
        /// </summary>
        public static void BehaveAsNotImplemented()
        {
            // Unshimmed members of the map-state argument throw when called.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the shim behavior for all methods of the shimmed type
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // This attaches to the map-state argument type across all its instances.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent), value);
            }
        }

        /// <summary>
        /// Gets or sets shim for Constructor(System.Int32) in _DMapEvents_MapStateEvent.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<_DMapEvents_MapStateEvent, int> ConstructorInt32
        {
            [DebuggerHidden]
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This catches every construction of the map-state argument. Its only parameter is
                // an int, and the object being built comes first in the delegate.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent), null, ".ctor", typeof(void), new global::System.Type[]{typeof(int)});
            }
        }
    }
}
