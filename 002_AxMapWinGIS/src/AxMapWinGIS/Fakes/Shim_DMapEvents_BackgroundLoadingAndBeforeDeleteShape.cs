using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.QualityTools.Testing.Fakes;
using MapWinGIS;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> Shim Class
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_BackgroundLoadingFinishedEventHandler")]
    [ShimClass(typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler))]
    public class Shim_DMapEvents_BackgroundLoadingFinishedEventHandler : ShimBase<_DMapEvents_BackgroundLoadingFinishedEventHandler> {

        /// <summary>
        /// Initializes a new shim
        /// </summary>
        public Shim_DMapEvents_BackgroundLoadingFinishedEventHandler() {
        }

        /// <summary>
        /// Initializes a new shim for the given instance
        /// </summary>
        /// <param name="instance">The shimmed instance.</param>
        public Shim_DMapEvents_BackgroundLoadingFinishedEventHandler(_DMapEvents_BackgroundLoadingFinishedEventHandler instance) : base(instance) {
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> BeginInvoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent e, AsyncCallback callback, Object obj) Shim
        /// </summary>
        public FakesDelegates.Func<object,_DMapEvents_BackgroundLoadingFinishedEvent,AsyncCallback,object,IAsyncResult> BeginInvokeObject_DMapEvents_BackgroundLoadingFinishedEventAsyncCallbackObject
        {
            [ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify adds a leading handler parameter that the test's delegate does not
                // take, so the delegate fits the per-type shape. Passing Instance rather than null
                // limits the detour to the one handler this shim wraps.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BackgroundLoadingFinishedEventHandler,object,_DMapEvents_BackgroundLoadingFinishedEvent,AsyncCallback,object,IAsyncResult>(), typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), Instance, "BeginInvoke", typeof(IAsyncResult), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingFinishedEvent), typeof(AsyncCallback), typeof(Object) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> EndInvoke(IAsyncResult result) Shim
        /// </summary>
        public FakesDelegates.Action<IAsyncResult> EndInvokeIAsyncResult
        {
            [ShimMethod("EndInvoke", 20)]
            set
            {
                // EndInvoke returns nothing, so typeof(void) is passed. BeginInvoke above passes
                // typeof(IAsyncResult) to match its return type.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BackgroundLoadingFinishedEventHandler,IAsyncResult>(), typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), Instance, "EndInvoke", typeof(void), new Type[] { typeof(IAsyncResult) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> Invoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent e) Shim
        /// </summary>
        public FakesDelegates.Action<object,_DMapEvents_BackgroundLoadingFinishedEvent> InvokeObject_DMapEvents_BackgroundLoadingFinishedEvent
        {
            [ShimMethod("Invoke", 20)]
            set
            {
                // The Type array must list the parameter types of Invoke in declaration order,
                // sender before the event argument. A mismatch would target no member or a
                // different one.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BackgroundLoadingFinishedEventHandler,object,_DMapEvents_BackgroundLoadingFinishedEvent>(), typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), Instance, "Invoke", typeof(void), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingFinishedEvent) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> Constructor (Object object, IntPtr method) Shim
        /// </summary>
        public static FakesDelegates.Action<_DMapEvents_BackgroundLoadingFinishedEventHandler,object,IntPtr> ConstructorObjectIntPtr
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // Constructor detours are static and pass null for the instance. The delegate
                // receives the handler being built as its first argument, then the target object
                // and method pointer in that order.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), null, ".ctor", typeof(void), new Type[] { typeof(Object), typeof(IntPtr) });
            }
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">The implementation to bind.</param>
        /// <returns>The instance of the shim.</returns>
        public Shim_DMapEvents_BackgroundLoadingFinishedEventHandler Bind(System.ICloneable target) {
             // The null check runs before ShimRuntime.Bind, so a null target fails here with the
             // parameter named and nothing gets partly bound.
             if(target == null)
             {
               throw new ArgumentNullException("target");
             }

             // This routes the ICloneable members of the wrapped handler to target. The delegate
             // type implements that interface, which is why this overload exists.
             ShimRuntime.Bind<_DMapEvents_BackgroundLoadingFinishedEventHandler, Shim_DMapEvents_BackgroundLoadingFinishedEventHandler, System.ICloneable>(this, target);
             // Returning the shim lets a test chain both Bind overloads or further setters in one
             // expression.
             return this;
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">The implementation to bind.</param>
        /// <returns>The instance of the shim.</returns>
        public Shim_DMapEvents_BackgroundLoadingFinishedEventHandler Bind(System.Runtime.Serialization.ISerializable target) {
             if(target == null)
             {
               throw new ArgumentNullException("target");
             }

             // Same routing as the ICloneable overload, but for the ISerializable members, so each
             // interface can be bound to a different object.
             ShimRuntime.Bind<_DMapEvents_BackgroundLoadingFinishedEventHandler, Shim_DMapEvents_BackgroundLoadingFinishedEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
             return this;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to call the original implementation.
        /// </summary>
        public static void BehaveAsCurrent() {
			// Members without a delegate then run the real handler code instead of throwing.
			Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to throw a not implemented exception.
        /// </summary>
        public static void BehaveAsNotImplemented() {
			// Any member left without a delegate now throws, which exposes calls a test did not
			// expect.
			Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the fallback behavior for the shimmed type.
        /// </summary>
        public static IShimBehavior Behavior
        {
            set
            {
                // The fallback is attached to the whole type, not to this shim's instance, so it
                // also covers members of other instances that no delegate has replaced.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), value);
            }
        }

        /// <summary>
        /// AllInstances Shim Class for <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/>
        /// </summary>
        public static class AllInstances
        {
            /// <summary>
            /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> BeginInvoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent e, AsyncCallback callback, Object obj) Shim
            /// </summary>
            public static FakesDelegates.Func<_DMapEvents_BackgroundLoadingFinishedEventHandler,object,_DMapEvents_BackgroundLoadingFinishedEvent,AsyncCallback,object,IAsyncResult> BeginInvokeObject_DMapEvents_BackgroundLoadingFinishedEventAsyncCallbackObject
            {
                [ShimMethod("BeginInvoke", 20)]
                set
                {
                    // Unlike the per-instance setter, this one passes the delegate unchanged with
                    // a null instance. That makes it apply to every handler of this type, so the
                    // delegate must take the handler as its first parameter.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), null, "BeginInvoke", typeof(IAsyncResult), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingFinishedEvent), typeof(AsyncCallback), typeof(Object) });
                }
            }

            /// <summary>
            /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> EndInvoke(IAsyncResult result) Shim
            /// </summary>
            public static FakesDelegates.Action<_DMapEvents_BackgroundLoadingFinishedEventHandler,IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethod("EndInvoke", 20)]
                set
                {
                    // This is applied to all handlers of this type; the delegate gets the handler
                    // first, then the IAsyncResult.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), null, "EndInvoke", typeof(void), new Type[] { typeof(IAsyncResult) });
                }
            }

            /// <summary>
            /// <see cref="_DMapEvents_BackgroundLoadingFinishedEventHandler"/> Invoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent e) Shim
            /// </summary>
            public static FakesDelegates.Action<_DMapEvents_BackgroundLoadingFinishedEventHandler,object,_DMapEvents_BackgroundLoadingFinishedEvent> InvokeObject_DMapEvents_BackgroundLoadingFinishedEvent
            {
                [ShimMethod("Invoke", 20)]
                set
                {
                    // The delegate takes the handler, the sender and the event argument, matching
                    // the order of the Type array.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingFinishedEventHandler), null, "Invoke", typeof(void), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingFinishedEvent) });
                }
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// <see cref="_DMapEvents_BackgroundLoadingStartedEvent"/> Shim Class
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_BackgroundLoadingStartedEvent")]
    [ShimClass(typeof(_DMapEvents_BackgroundLoadingStartedEvent))]
    public class Shim_DMapEvents_BackgroundLoadingStartedEvent : ShimBase<_DMapEvents_BackgroundLoadingStartedEvent> {

        /// <summary>
        /// Initializes a new shim
        /// </summary>
        public Shim_DMapEvents_BackgroundLoadingStartedEvent() {
        }

        /// <summary>
        /// Initializes a new shim for the given instance
        /// </summary>
        /// <param name="instance">The shimmed instance.</param>
        public Shim_DMapEvents_BackgroundLoadingStartedEvent(_DMapEvents_BackgroundLoadingStartedEvent instance) : base(instance) {
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingStartedEvent"/> Constructor (Int32 count, Int32 percentComplete) Shim
        /// </summary>
        public static FakesDelegates.Action<_DMapEvents_BackgroundLoadingStartedEvent,int,int> ConstructorInt32Int32
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // The two Int32 entries match the count and percentComplete parameters in order. A
                // detour here replaces construction of every event argument of this type, since
                // the instance is null.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingStartedEvent), null, ".ctor", typeof(void), new Type[] { typeof(Int32), typeof(Int32) });
            }
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to call the original implementation.
        /// </summary>
        public static void BehaveAsCurrent() {
			Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to throw a not implemented exception.
        /// </summary>
        public static void BehaveAsNotImplemented() {
			Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the fallback behavior for the shimmed type.
        /// </summary>
        public static IShimBehavior Behavior
        {
            set
            {
                // This fallback covers only the event-argument type; the handler type has its own
                // Behavior setter, and each must be set separately.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_BackgroundLoadingStartedEvent), value);
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> Shim Class
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_BackgroundLoadingStartedEventHandler")]
    [ShimClass(typeof(_DMapEvents_BackgroundLoadingStartedEventHandler))]
    public class Shim_DMapEvents_BackgroundLoadingStartedEventHandler : ShimBase<_DMapEvents_BackgroundLoadingStartedEventHandler> {

        /// <summary>
        /// Initializes a new shim
        /// </summary>
        public Shim_DMapEvents_BackgroundLoadingStartedEventHandler() {
        }

        /// <summary>
        /// Initializes a new shim for the given instance
        /// </summary>
        /// <param name="instance">The shimmed instance.</param>
        public Shim_DMapEvents_BackgroundLoadingStartedEventHandler(_DMapEvents_BackgroundLoadingStartedEventHandler instance) : base(instance) {
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> BeginInvoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent e, AsyncCallback callback, Object obj) Shim
        /// </summary>
        public FakesDelegates.Func<object,_DMapEvents_BackgroundLoadingStartedEvent,AsyncCallback,object,IAsyncResult> BeginInvokeObject_DMapEvents_BackgroundLoadingStartedEventAsyncCallbackObject
        {
            [ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify again adds the leading handler parameter. The Type array lists sender,
                // event argument, callback and state, and typeof(IAsyncResult) matches
                // BeginInvoke's return.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BackgroundLoadingStartedEventHandler,object,_DMapEvents_BackgroundLoadingStartedEvent,AsyncCallback,object,IAsyncResult>(), typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), Instance, "BeginInvoke", typeof(IAsyncResult), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingStartedEvent), typeof(AsyncCallback), typeof(Object) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> EndInvoke(IAsyncResult result) Shim
        /// </summary>
        public FakesDelegates.Action<IAsyncResult> EndInvokeIAsyncResult
        {
            [ShimMethod("EndInvoke", 20)]
            set
            {
                // This is scoped to the wrapped instance through Instance. The AllInstances
                // variant below passes null and affects every handler.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BackgroundLoadingStartedEventHandler,IAsyncResult>(), typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), Instance, "EndInvoke", typeof(void), new Type[] { typeof(IAsyncResult) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> Invoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent e) Shim
        /// </summary>
        public FakesDelegates.Action<object,_DMapEvents_BackgroundLoadingStartedEvent> InvokeObject_DMapEvents_BackgroundLoadingStartedEvent
        {
            [ShimMethod("Invoke", 20)]
            set
            {
                // This detours Invoke only on this shim's handler. Other handlers of the same type
                // keep their own behaviour or the type's fallback.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BackgroundLoadingStartedEventHandler,object,_DMapEvents_BackgroundLoadingStartedEvent>(), typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), Instance, "Invoke", typeof(void), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingStartedEvent) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> Constructor (Object object, IntPtr method) Shim
        /// </summary>
        public static FakesDelegates.Action<_DMapEvents_BackgroundLoadingStartedEventHandler,object,IntPtr> ConstructorObjectIntPtr
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // This is static with a null instance, so it affects every construction of this
                // handler type, not only the wrapped one.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), null, ".ctor", typeof(void), new Type[] { typeof(Object), typeof(IntPtr) });
            }
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">The implementation to bind.</param>
        /// <returns>The instance of the shim.</returns>
        public Shim_DMapEvents_BackgroundLoadingStartedEventHandler Bind(System.ICloneable target) {
             // Rejecting null here keeps ShimRuntime.Bind from ever receiving a null target.
             if(target == null)
             {
               throw new ArgumentNullException("target");
             }

             // The handler's ICloneable members now go to target. The fluent return below allows
             // chaining.
             ShimRuntime.Bind<_DMapEvents_BackgroundLoadingStartedEventHandler, Shim_DMapEvents_BackgroundLoadingStartedEventHandler, System.ICloneable>(this, target);
             return this;
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">The implementation to bind.</param>
        /// <returns>The instance of the shim.</returns>
        public Shim_DMapEvents_BackgroundLoadingStartedEventHandler Bind(System.Runtime.Serialization.ISerializable target) {
             if(target == null)
             {
               throw new ArgumentNullException("target");
             }

             // ISerializable members of the wrapped handler are routed to target after the null
             // check above.
             ShimRuntime.Bind<_DMapEvents_BackgroundLoadingStartedEventHandler, Shim_DMapEvents_BackgroundLoadingStartedEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
             return this;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to call the original implementation.
        /// </summary>
        public static void BehaveAsCurrent() {
			Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to throw a not implemented exception.
        /// </summary>
        public static void BehaveAsNotImplemented() {
			Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the fallback behavior for the shimmed type.
        /// </summary>
        public static IShimBehavior Behavior
        {
            set
            {
                // This is write-only. A test cannot read back which fallback is attached, so it
                // must set one explicitly if it depends on it.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), value);
            }
        }

        /// <summary>
        /// AllInstances Shim Class for <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/>
        /// </summary>
        public static class AllInstances
        {
            /// <summary>
            /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> BeginInvoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent e, AsyncCallback callback, Object obj) Shim
            /// </summary>
            public static FakesDelegates.Func<_DMapEvents_BackgroundLoadingStartedEventHandler,object,_DMapEvents_BackgroundLoadingStartedEvent,AsyncCallback,object,IAsyncResult> BeginInvokeObject_DMapEvents_BackgroundLoadingStartedEventAsyncCallbackObject
            {
                [ShimMethod("BeginInvoke", 20)]
                set
                {
                    // The handler comes first in the delegate; the remaining parameters follow
                    // BeginInvoke's own order.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), null, "BeginInvoke", typeof(IAsyncResult), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingStartedEvent), typeof(AsyncCallback), typeof(Object) });
                }
            }

            /// <summary>
            /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> EndInvoke(IAsyncResult result) Shim
            /// </summary>
            public static FakesDelegates.Action<_DMapEvents_BackgroundLoadingStartedEventHandler,IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethod("EndInvoke", 20)]
                set
                {
                    // This applies to every handler of this type, because a null instance is
                    // passed.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), null, "EndInvoke", typeof(void), new Type[] { typeof(IAsyncResult) });
                }
            }

            /// <summary>
            /// <see cref="_DMapEvents_BackgroundLoadingStartedEventHandler"/> Invoke(Object sender, AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent e) Shim
            /// </summary>
            public static FakesDelegates.Action<_DMapEvents_BackgroundLoadingStartedEventHandler,object,_DMapEvents_BackgroundLoadingStartedEvent> InvokeObject_DMapEvents_BackgroundLoadingStartedEvent
            {
                [ShimMethod("Invoke", 20)]
                set
                {
                    // The per-type Invoke detour takes the handler as its first argument; the
                    // per-instance one does not.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BackgroundLoadingStartedEventHandler), null, "Invoke", typeof(void), new Type[] { typeof(Object), typeof(_DMapEvents_BackgroundLoadingStartedEvent) });
                }
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// <see cref="_DMapEvents_BeforeDeleteShapeEvent"/> Shim Class
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_BeforeDeleteShapeEvent")]
    [ShimClass(typeof(_DMapEvents_BeforeDeleteShapeEvent))]
    public class Shim_DMapEvents_BeforeDeleteShapeEvent : ShimBase<_DMapEvents_BeforeDeleteShapeEvent> {

        /// <summary>
        /// Initializes a new shim
        /// </summary>
        public Shim_DMapEvents_BeforeDeleteShapeEvent() {
        }

        /// <summary>
        /// Initializes a new shim for the given instance
        /// </summary>
        /// <param name="instance">The shimmed instance.</param>
        public Shim_DMapEvents_BeforeDeleteShapeEvent(_DMapEvents_BeforeDeleteShapeEvent instance) : base(instance) {
        }

        /// <summary>
        /// <see cref="_DMapEvents_BeforeDeleteShapeEvent"/> Constructor (tkDeleteTarget DeleteTarget, tkMwBoolean Cancel) Shim
        /// </summary>
        public static FakesDelegates.Action<_DMapEvents_BeforeDeleteShapeEvent,tkDeleteTarget,tkMwBoolean> ConstructortkDeleteTargettkMwBoolean
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // The entries tkDeleteTarget then tkMwBoolean must stay in that order to match
                // DeleteTarget and Cancel. The detour receives the event argument being
                // constructed first.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BeforeDeleteShapeEvent), null, ".ctor", typeof(void), new Type[] { typeof(tkDeleteTarget), typeof(tkMwBoolean) });
            }
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to call the original implementation.
        /// </summary>
        public static void BehaveAsCurrent() {
			Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to throw a not implemented exception.
        /// </summary>
        public static void BehaveAsNotImplemented() {
			Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the fallback behavior for the shimmed type.
        /// </summary>
        public static IShimBehavior Behavior
        {
            set
            {
                // This attaches to the event-argument type only, so handler shims keep whatever
                // fallback they were given.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_BeforeDeleteShapeEvent), value);
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> Shim Class
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_BeforeDeleteShapeEventHandler")]
    [ShimClass(typeof(_DMapEvents_BeforeDeleteShapeEventHandler))]
    public class Shim_DMapEvents_BeforeDeleteShapeEventHandler : ShimBase<_DMapEvents_BeforeDeleteShapeEventHandler> {

        /// <summary>
        /// Initializes a new shim
        /// </summary>
        public Shim_DMapEvents_BeforeDeleteShapeEventHandler() {
        }

        /// <summary>
        /// Initializes a new shim for the given instance
        /// </summary>
        /// <param name="instance">The shimmed instance.</param>
        public Shim_DMapEvents_BeforeDeleteShapeEventHandler(_DMapEvents_BeforeDeleteShapeEventHandler instance) : base(instance) {
        }

        /// <summary>
        /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> BeginInvoke(Object sender, AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent e, AsyncCallback callback, Object obj) Shim
        /// </summary>
        public FakesDelegates.Func<object,_DMapEvents_BeforeDeleteShapeEvent,AsyncCallback,object,IAsyncResult> BeginInvokeObject_DMapEvents_BeforeDeleteShapeEventAsyncCallbackObject
        {
            [ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify adapts the delegate to take the handler first. Instance keeps the
                // detour to this one handler.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BeforeDeleteShapeEventHandler,object,_DMapEvents_BeforeDeleteShapeEvent,AsyncCallback,object,IAsyncResult>(), typeof(_DMapEvents_BeforeDeleteShapeEventHandler), Instance, "BeginInvoke", typeof(IAsyncResult), new Type[] { typeof(Object), typeof(_DMapEvents_BeforeDeleteShapeEvent), typeof(AsyncCallback), typeof(Object) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> EndInvoke(IAsyncResult result) Shim
        /// </summary>
        public FakesDelegates.Action<IAsyncResult> EndInvokeIAsyncResult
        {
            [ShimMethod("EndInvoke", 20)]
            set
            {
                // Scoped to this instance; typeof(void) matches EndInvoke's return.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BeforeDeleteShapeEventHandler,IAsyncResult>(), typeof(_DMapEvents_BeforeDeleteShapeEventHandler), Instance, "EndInvoke", typeof(void), new Type[] { typeof(IAsyncResult) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> Invoke(Object sender, AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent e) Shim
        /// </summary>
        public FakesDelegates.Action<object,_DMapEvents_BeforeDeleteShapeEvent> InvokeObject_DMapEvents_BeforeDeleteShapeEvent
        {
            [ShimMethod("Invoke", 20)]
            set
            {
                // Sender and event argument must appear in the Type array in the same order as
                // Invoke declares them.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<_DMapEvents_BeforeDeleteShapeEventHandler,object,_DMapEvents_BeforeDeleteShapeEvent>(), typeof(_DMapEvents_BeforeDeleteShapeEventHandler), Instance, "Invoke", typeof(void), new Type[] { typeof(Object), typeof(_DMapEvents_BeforeDeleteShapeEvent) });
            }
        }

        /// <summary>
        /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> Constructor (Object object, IntPtr method) Shim
        /// </summary>
        public static FakesDelegates.Action<_DMapEvents_BeforeDeleteShapeEventHandler,object,IntPtr> ConstructorObjectIntPtr
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // With a null instance, every construction of this handler type goes through the
                // delegate.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BeforeDeleteShapeEventHandler), null, ".ctor", typeof(void), new Type[] { typeof(Object), typeof(IntPtr) });
            }
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">The implementation to bind.</param>
        /// <returns>The instance of the shim.</returns>
        public Shim_DMapEvents_BeforeDeleteShapeEventHandler Bind(System.ICloneable target) {
             // A null target throws before any binding is attempted.
             if(target == null)
             {
               throw new ArgumentNullException("target");
             }

             // This routes ICloneable members of the wrapped handler to target.
             ShimRuntime.Bind<_DMapEvents_BeforeDeleteShapeEventHandler, Shim_DMapEvents_BeforeDeleteShapeEventHandler, System.ICloneable>(this, target);
             return this;
        }

        /// <summary>
        /// Binds the members of the interface to the shim.
        /// </summary>
        /// <param name="target">The implementation to bind.</param>
        /// <returns>The instance of the shim.</returns>
        public Shim_DMapEvents_BeforeDeleteShapeEventHandler Bind(System.Runtime.Serialization.ISerializable target) {
             if(target == null)
             {
               throw new ArgumentNullException("target");
             }

             // This routes ISerializable members of the wrapped handler to target.
             ShimRuntime.Bind<_DMapEvents_BeforeDeleteShapeEventHandler, Shim_DMapEvents_BeforeDeleteShapeEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
             return this;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to call the original implementation.
        /// </summary>
        public static void BehaveAsCurrent() {
			Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to throw a not implemented exception.
        /// </summary>
        public static void BehaveAsNotImplemented() {
			Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the fallback behavior for the shimmed type.
        /// </summary>
        public static IShimBehavior Behavior
        {
            set
            {
                // This sets the fallback for all handlers of this type, including ones not wrapped
                // by this shim.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_BeforeDeleteShapeEventHandler), value);
            }
        }

        /// <summary>
        /// AllInstances Shim Class for <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/>
        /// </summary>
        public static class AllInstances
        {
            /// <summary>
            /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> BeginInvoke(Object sender, AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent e, AsyncCallback callback, Object obj) Shim
            /// </summary>
            public static FakesDelegates.Func<_DMapEvents_BeforeDeleteShapeEventHandler,object,_DMapEvents_BeforeDeleteShapeEvent,AsyncCallback,object,IAsyncResult> BeginInvokeObject_DMapEvents_BeforeDeleteShapeEventAsyncCallbackObject
            {
                [ShimMethod("BeginInvoke", 20)]
                set
                {
                    // The null instance makes this type-wide; the delegate takes the handler, then
                    // the four BeginInvoke parameters.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BeforeDeleteShapeEventHandler), null, "BeginInvoke", typeof(IAsyncResult), new Type[] { typeof(Object), typeof(_DMapEvents_BeforeDeleteShapeEvent), typeof(AsyncCallback), typeof(Object) });
                }
            }

            /// <summary>
            /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> EndInvoke(IAsyncResult result) Shim
            /// </summary>
            public static FakesDelegates.Action<_DMapEvents_BeforeDeleteShapeEventHandler,IAsyncResult> EndInvokeIAsyncResult
            {
                [ShimMethod("EndInvoke", 20)]
                set
                {
                    // This is a type-wide EndInvoke detour; the handler is followed by the
                    // IAsyncResult.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BeforeDeleteShapeEventHandler), null, "EndInvoke", typeof(void), new Type[] { typeof(IAsyncResult) });
                }
            }

            /// <summary>
            /// <see cref="_DMapEvents_BeforeDeleteShapeEventHandler"/> Invoke(Object sender, AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent e) Shim
            /// </summary>
            public static FakesDelegates.Action<_DMapEvents_BeforeDeleteShapeEventHandler,object,_DMapEvents_BeforeDeleteShapeEvent> InvokeObject_DMapEvents_BeforeDeleteShapeEvent
            {
                [ShimMethod("Invoke", 20)]
                set
                {
                    // This is a type-wide Invoke detour; the handler comes first, then sender and
                    // event argument.
                    ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BeforeDeleteShapeEventHandler), null, "Invoke", typeof(void), new Type[] { typeof(Object), typeof(_DMapEvents_BeforeDeleteShapeEvent) });
                }
            }
        }
    }
}

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// <see cref="_DMapEvents_BeforeDrawingEvent"/> Shim Class
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerDisplay("Shim of _DMapEvents_BeforeDrawingEvent")]
    [ShimClass(typeof(_DMapEvents_BeforeDrawingEvent))]
    public class Shim_DMapEvents_BeforeDrawingEvent : ShimBase<_DMapEvents_BeforeDrawingEvent> {

        /// <summary>
        /// Initializes a new shim
        /// </summary>
        public Shim_DMapEvents_BeforeDrawingEvent() {
        }

        /// <summary>
        /// Initializes a new shim for the given instance
        /// </summary>
        /// <param name="instance">The shimmed instance.</param>
        public Shim_DMapEvents_BeforeDrawingEvent(_DMapEvents_BeforeDrawingEvent instance) : base(instance) {
        }

        /// <summary>
        /// <see cref="_DMapEvents_BeforeDrawingEvent"/> Constructor (Int32 Left, Int32 Top, Int32 Right, Int32 Bottom, Int32 hdc, tkMwBoolean Cancel) Shim
        /// </summary>
        public static FakesDelegates.Action<_DMapEvents_BeforeDrawingEvent,int,int,int,int,int,tkMwBoolean> ConstructorInt32Int32Int32Int32Int32tkMwBoolean
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // The six entries follow the constructor's order Left, Top, Right, Bottom, hdc,
                // Cancel. Five are Int32, so a swap among them still matches the same constructor
                // and is not caught by type.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_BeforeDrawingEvent), null, ".ctor", typeof(void), new Type[] { typeof(Int32), typeof(Int32), typeof(Int32), typeof(Int32), typeof(Int32), typeof(tkMwBoolean) });
            }
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to call the original implementation.
        /// </summary>
        public static void BehaveAsCurrent() {
			Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Sets the behavior of the shimmed type to throw a not implemented exception.
        /// </summary>
        public static void BehaveAsNotImplemented() {
			Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>
        /// Sets the fallback behavior for the shimmed type.
        /// </summary>
        public static IShimBehavior Behavior
        {
            set
            {
                // This affects only this event-argument type's unshimmed members, not the handler
                // that receives it.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_BeforeDrawingEvent), value);
            }
        }
    }
}
