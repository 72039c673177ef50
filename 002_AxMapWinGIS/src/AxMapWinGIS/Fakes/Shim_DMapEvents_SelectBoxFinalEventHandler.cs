/*
 * Lets tests replace the methods of the select-box-final event handler delegate type with their
 * own delegates, either for one object or for every object of the type. Each property setter
 * passes a delegate to ShimRuntime.SetShimPublicInstance along with the target type, the method
 * name, the return type and the parameter types; together these pick the method to detour.
 * Per-instance setters register against the Instance held by the ShimBase base, and they first run
 * Uncurrify so the delegate accepts the receiver. The AllInstances and constructor setters pass a
 * null instance and take the receiver as their own first parameter. Behavior sets type-wide
 * fallback behavior, and Bind redirects an interface of the wrapped object.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    
    
    /// <summary>Shim type for AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler))]
    [DebuggerDisplay(@"Shim of _DMapEvents_SelectBoxFinalEventHandler")]
    [DebuggerNonUserCode()]
    public class Shim_DMapEvents_SelectBoxFinalEventHandler : ShimBase<_DMapEvents_SelectBoxFinalEventHandler>
    {
        
        /// <summary>
        /// Creates the shim without a handler object from the caller. Per-instance setters then
        /// register against whatever Instance the ShimBase base supplies.
        /// </summary>
        public Shim_DMapEvents_SelectBoxFinalEventHandler()
        {
        }
        
        /// <summary>
        /// Wraps an existing handler object, so the per-instance setters below affect only that
        /// object and leave other handler instances alone.
        /// </summary>
        public Shim_DMapEvents_SelectBoxFinalEventHandler(_DMapEvents_SelectBoxFinalEventHandler instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets a fake version of _DMapEvents_SelectBoxFinalEventHandler.BeginInvoke(object, _DMapEvents_SelectBoxFinalEvent, AsyncCallback, object) method implementation.</summary>
        public FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_SelectBoxFinalEventAsyncCallbackObject
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // The replacement has no receiver parameter, so Uncurrify turns it into a delegate
                // whose first argument is the handler. The four types in the array, plus
                // IAsyncResult as the return type, select BeginInvoke, and they must match the
                // delegate's type arguments or the two describe different signatures.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, object, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent, System.AsyncCallback, object, System.IAsyncResult>(), 
                        typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), 
                        Instance, 
                        "BeginInvoke", 
                        typeof(System.IAsyncResult), 
                        new System.Type[] {
                            typeof(object), 
                            typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEvent), 
                            typeof(System.AsyncCallback), 
                            typeof(object)});
            }
        }
        
        /// <summary>Sets the behavior of the type to the current proxy.</summary>
        public static void BehaveAsCurrent()
        {
            // Goes through the Behavior setter, so the proxy behavior is attached to the whole
            // handler type rather than to this shim's Instance.
            Behavior = ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets all the behaviors to <see cref="NotImplemented"/>.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Also goes through Behavior, so the change reaches every handler object, not only the
            // one this shim wraps.
            Behavior = ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the behavior for current type.</summary>
        /// <param name="value">Value of the behavior.</param>
        public static IShimBehavior Behavior
        {
            set
            {
                // The property has only a setter, so the current behavior can't be read back here.
                // The value is attached by type, not by instance, which means all handler objects
                // share it.
                ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), value);
            }
        }

        /// <summary>
        /// Returns this so calls can be chained, for example shim.Bind(a).Bind(b) to cover both
        /// interfaces.
        /// </summary>
        public Shim_DMapEvents_SelectBoxFinalEventHandler Bind(System.ICloneable target)
        {
            if (target == null)
            {
                // A null target throws before ShimRuntime.Bind runs, so nothing is registered for
                // a failed call.
                throw new System.ArgumentNullException("target");
            }
            // Redirects the ICloneable members of the wrapped handler to target. The three type
            // arguments name the shimmed type, this shim type and the interface whose methods are
            // bound.
            ShimRuntime.Bind<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, Shim_DMapEvents_SelectBoxFinalEventHandler, System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Overload for ISerializable, the other interface that delegate objects implement. The
        /// null check and chaining work the same as in the ICloneable overload.
        /// </summary>
        public Shim_DMapEvents_SelectBoxFinalEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Binds only the ISerializable methods; the ICloneable members are not touched by this
            // call.
            ShimRuntime.Bind<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, Shim_DMapEvents_SelectBoxFinalEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets a fake version of _DMapEvents_SelectBoxFinalEventHandler.#ctor(object, IntPtr) method implementation.</summary>
        public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, object, System.IntPtr> ConstructorObjectIntPtr
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Static, because a constructor detour can't be tied to an object that already
                // exists. The instance argument is null, the name is .ctor with a void return, and
                // the delegate receives the object under construction followed by the object and
                // IntPtr constructor arguments.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), null, ".ctor", typeof(void), new System.Type[] {
                            typeof(object), 
                            typeof(System.IntPtr)});
            }
        }
        
        /// <summary>Sets a fake version of _DMapEvents_SelectBoxFinalEventHandler.EndInvoke(IAsyncResult) method implementation.</summary>
        public FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Follows the same pattern as BeginInvoke: Uncurrify adds the handler as the first
                // argument, and the single IAsyncResult parameter with a void return selects
                // EndInvoke.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, System.IAsyncResult>(), 
                        typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), 
                        Instance, 
                        "EndInvoke", 
                        typeof(void), 
                        new System.Type[] {
                            typeof(System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets a fake version of _DMapEvents_SelectBoxFinalEventHandler.Invoke(object, _DMapEvents_SelectBoxFinalEvent) method implementation.</summary>
        public FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent> InvokeObject_DMapEvents_SelectBoxFinalEvent
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Detours the synchronous call on this Instance only. The replacement receives the
                // sender object and the event argument that Invoke was called with.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, object, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent>(), 
                        typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), 
                        Instance, 
                        "Invoke", 
                        typeof(void), 
                        new System.Type[] {
                            typeof(object), 
                            typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEvent)});
            }
        }
        
        /// <summary>
        /// All instances related stubs of <see
        /// cref="AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler"/> type.
        /// </summary>
        public static class AllInstances
        {
            /// <summary>Sets a fake version of _DMapEvents_SelectBoxFinalEventHandler.BeginInvoke(object, _DMapEvents_SelectBoxFinalEvent, AsyncCallback, object) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler"/>.</summary>
            public static FakesDelegates.Func<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, object, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_SelectBoxFinalEventAsyncCallbackObject
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // The delegate already takes the handler as its first parameter, so it is
                    // passed straight through without Uncurrify. The null instance applies the
                    // detour to every handler object of the type.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), 
                            null, 
                            "BeginInvoke", 
                            typeof(System.IAsyncResult), 
                            new System.Type[] {
                                typeof(object), 
                                typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEvent), 
                                typeof(System.AsyncCallback), 
                                typeof(object)});
                }
            }
            
            /// <summary>Sets a fake version of _DMapEvents_SelectBoxFinalEventHandler.EndInvoke(IAsyncResult) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler"/>.</summary>
            public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // Applies to every instance. The parameter array lists only IAsyncResult,
                    // because the receiver in the delegate is not part of EndInvoke's own
                    // signature.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), 
                            null, 
                            "EndInvoke", 
                            typeof(void), 
                            new System.Type[] {
                                typeof(System.IAsyncResult)});
                }
            }
            
            /// <summary>Sets a fake version of _DMapEvents_SelectBoxFinalEventHandler.Invoke(object, _DMapEvents_SelectBoxFinalEvent) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler"/>.</summary>
            public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler, object, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent> InvokeObject_DMapEvents_SelectBoxFinalEvent
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Applies to every handler object. The delegate gets the handler being
                    // invoked, then the sender object, then the event argument.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler), 
                            null, 
                            "Invoke", 
                            typeof(void), 
                            new System.Type[] {
                                typeof(object), 
                                typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEvent)});
                }
            }
        }
    }
}
