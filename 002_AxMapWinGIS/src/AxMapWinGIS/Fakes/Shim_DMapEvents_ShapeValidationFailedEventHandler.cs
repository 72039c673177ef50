/*
 * Lets tests swap in their own delegates for the members of the ShapeValidationFailed event
 * handler delegate type through the Microsoft Fakes shim runtime. Each property setter passes the
 * test's delegate to ShimRuntime.SetShimPublicInstance with a member name, return type and
 * parameter type list, so the runtime can pick the exact overload. Setters on an object of this
 * class pass its Instance and affect only that handler, while the static constructor setter and
 * the AllInstances setters pass null and affect every handler. The static Behavior members decide
 * what unshimmed members do, and the Bind overloads attach the shim to an interface the handler
 * implements.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClass(typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler))]
    [global::System.Diagnostics.DebuggerDisplay("Shim of " + nameof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler))]
    public class Shim_DMapEvents_ShapeValidationFailedEventHandler : ShimBase<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_ShapeValidationFailedEventHandler"/> class.</summary>
        public Shim_DMapEvents_ShapeValidationFailedEventHandler()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_ShapeValidationFailedEventHandler"/> class.</summary>
        /// <param name="instance">The instance to simulate using shimming.</param>
        public Shim_DMapEvents_ShapeValidationFailedEventHandler(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler instance)
            : base(instance)
        {
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.IAsyncResult" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_ShapeValidationFailedEventAsyncCallbackObject
        {
            // The attribute links this setter to the handler's BeginInvoke member so the runtime
            // knows which method the delegate replaces.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("BeginInvoke", 20)]
            set
            {
                // Uncurrify turns the test's delegate, which lacks the handler, into one that
                // takes the handler as its first argument, matching BeginInvoke's full instance
                // signature. The Type array (object, event, AsyncCallback, object) chooses that
                // exact overload, and passing Instance limits the shim to this one handler object.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent, AsyncCallback, object, IAsyncResult>(), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), Instance, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent), typeof(global::System.AsyncCallback), typeof(object)});
            }
        }

        /// <summary>Runs the shim in fallthrough mode where the methods call the original code unless indicated differently.</summary>
        public static void BehaveAsCurrent()
        {
            // With CurrentProxy, any member left unshimmed runs the handler's own code instead of
            // a replacement.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Runs the shim in NotImplemented mode where the methods throw an exception unless indicated differently.</summary>
        public static void BehaveAsNotImplemented()
        {
            // With NotImplemented, calling any member that has no shim delegate throws instead of
            // running the real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the instance behavior of the shim.</summary>
        /// <value>Sets the instance behavior of the shim.</value>
        /// <remarks>Instance behaviors allow you to customize the behavior of an individual shimmed instance.</remarks>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // The property has only a setter, so a behavior can be assigned but never read back
            // through this class.
            set
            {
                // The handler type, not a single object, goes to AttachToType, so the chosen
                // behavior covers that whole type.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), value);
            }
        }

        /// <summary>Binds the shim to the provided context.</summary>
        /// <param name="target">The target.</param>
        /// <returns>Returns the shim.</returns>
        public Shim_DMapEvents_ShapeValidationFailedEventHandler Bind(global::System.ICloneable target)
        {
            // A null target is refused here, before ShimRuntime.Bind is ever called.
            if (target == null)
                throw new global::System.ArgumentNullException(nameof(target));
            // The type arguments name the shimmed handler type, this shim class and ICloneable as
            // the interface to bind. Returning this allows Bind calls to be chained.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, Shim_DMapEvents_ShapeValidationFailedEventHandler, global::System.ICloneable>(this, target);
            return this;
        }

        /// <summary>Binds the shim to the provided context.</summary>
        /// <param name="target">The target.</param>
        /// <returns>Returns the shim.</returns>
        public Shim_DMapEvents_ShapeValidationFailedEventHandler Bind(global::System.Runtime.Serialization.ISerializable target)
        {
            // The same null check as the ICloneable overload, done before any binding.
            if (target == null)
                throw new global::System.ArgumentNullException(nameof(target));
            // Works like the ICloneable overload but passes ISerializable as the interface type,
            // and also returns this for chaining.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, Shim_DMapEvents_ShapeValidationFailedEventHandler, global::System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, object, nint> ConstructorObjectIntPtr
        {
            // Links this setter to the handler's constructor, named ".ctor" in the shim runtime.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod(".ctor", 20)]
            set
            {
                // Passing null instead of an instance makes the constructor shim apply to every
                // construction. The parameter list (object, nint) with a void return picks that
                // constructor, and the delegate gets the handler being built as its first
                // argument.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), null, ".ctor", typeof(void), new global::System.Type[]{typeof(object), typeof(nint)});
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<IAsyncResult> EndInvokeIAsyncResult
        {
            // Links this setter to the handler's EndInvoke member.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("EndInvoke", 20)]
            set
            {
                // Uncurrify adds the handler as the first argument so the delegate fits
                // EndInvoke(IAsyncResult). The single-element Type array selects that overload,
                // and Instance limits the shim to this handler object.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, IAsyncResult>(), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), Instance, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent> InvokeObject_DMapEvents_ShapeValidationFailedEvent
        {
            // Links this setter to the handler's Invoke member, the synchronous call.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Invoke", 20)]
            set
            {
                // The test's delegate gets the sender object and the validation-failed event
                // object. Uncurrify adds the handler in front of them, and Instance keeps the
                // replacement on this one handler object.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent>(), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), Instance, "Invoke", typeof(void), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent)});
            }
        }

        /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler" />.</summary>
        public static class AllInstances
        {

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.IAsyncResult" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent, AsyncCallback, object, IAsyncResult> BeginInvokeObject_DMapEvents_ShapeValidationFailedEventAsyncCallbackObject
            {
                // AllInstances delegates already take the handler as their first argument, so no
                // Uncurrify step is needed.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("BeginInvoke", 20)]
                set
                {
                    // A null instance registers the BeginInvoke replacement for every handler
                    // object, not for one chosen object.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), null, "BeginInvoke", typeof(global::System.IAsyncResult), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent), typeof(global::System.AsyncCallback), typeof(object)});
                }
            }

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.Void" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, IAsyncResult> EndInvokeIAsyncResult
            {
                // Links this type-wide setter to EndInvoke.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("EndInvoke", 20)]
                set
                {
                    // The null instance and the single IAsyncResult parameter make this EndInvoke
                    // replacement cover every handler object.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), null, "EndInvoke", typeof(void), new global::System.Type[]{typeof(global::System.IAsyncResult)});
                }
            }

            /// <summary>Sets the instance method using shimming.</summary>
            /// <value>Type <see cref="global::System.Void" />.</value>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent> InvokeObject_DMapEvents_ShapeValidationFailedEvent
            {
                // Links this type-wide setter to Invoke.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Invoke", 20)]
                set
                {
                    // A null instance makes every handler's Invoke(object, event) call reach this
                    // delegate, with the handler passed as its first argument.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler), null, "Invoke", typeof(void), new global::System.Type[]{typeof(object), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent)});
                }
            }

        }
    }
}
