/*
 * Lets tests swap the BeginInvoke, EndInvoke, Invoke and constructor methods of the
 * selection-changed handler delegate type for their own delegates. Each setter registers its
 * delegate through ShimRuntime.SetShimPublicInstance, naming the method and giving its return and
 * parameter types so the runtime can find the exact signature. Instance-level properties pass the
 * shim's Instance and adapt the delegate with Uncurrify. AllInstances and the constructor property
 * pass null, and their delegates carry the receiver explicitly. Behavior and the two BehaveAs
 * methods set type-wide fallbacks, and the Bind overloads redirect ICloneable or ISerializable
 * members of the wrapped object.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    
    
    /// <summary>Shim type for AxMapWinGIS._DMapEvents_SelectionChangedEventHandler</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler))]
    [DebuggerDisplay(@"Shim of _DMapEvents_SelectionChangedEventHandler")]
    [DebuggerNonUserCode()]
    public class Shim_DMapEvents_SelectionChangedEventHandler : ShimBase<_DMapEvents_SelectionChangedEventHandler>
    {
        
        /// <summary>
        /// Builds the shim without a caller-supplied handler. The per-instance setters use whatever
        /// Instance ShimBase provides.
        /// </summary>
        public Shim_DMapEvents_SelectionChangedEventHandler()
        {
        }
        
        /// <summary>
        /// Wraps a given handler, so per-instance detours set on this shim reach only that object.
        /// </summary>
        public Shim_DMapEvents_SelectionChangedEventHandler(_DMapEvents_SelectionChangedEventHandler instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEventHandler.BeginInvoke(object, _DMapEvents_SelectionChangedEvent, AsyncCallback, object) method implementation.</summary>
        public FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_SelectionChangedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_SelectionChangedEventAsyncCallbackObject
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify adapts the receiver-free replacement into one taking the handler
                // first, matching the extra leading type argument. The array of object, event,
                // AsyncCallback and object, with IAsyncResult as the return type, identifies
                // BeginInvoke and must agree with those type arguments.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, object, AxMapWinGIS._DMapEvents_SelectionChangedEvent, System.AsyncCallback, object, System.IAsyncResult>(), 
                        typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), 
                        Instance, 
                        "BeginInvoke", 
                        typeof(System.IAsyncResult), 
                        new System.Type[] {
                            typeof(object), 
                            typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent), 
                            typeof(System.AsyncCallback), 
                            typeof(object)});
            }
        }
        
        /// <summary>Sets the behavior of the type to the current proxy.</summary>
        public static void BehaveAsCurrent()
        {
            // Assigns through Behavior, so the proxy behavior covers the whole handler type, not
            // just this shim.
            Behavior = ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets all the behaviors to <see cref="NotImplemented"/>.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Also assigns through Behavior and therefore affects every handler object, not only
            // the wrapped one.
            Behavior = ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the behavior for current type.</summary>
        /// <param name="value">Value of the behavior.</param>
        public static IShimBehavior Behavior
        {
            set
            {
                // Write-only and keyed by type, so all handler instances share the value and it
                // can't be queried here.
                ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), value);
            }
        }

        /// <summary>
        /// Returns this so a second Bind for the other interface can follow in the same expression.
        /// </summary>
        public Shim_DMapEvents_SelectionChangedEventHandler Bind(System.ICloneable target)
        {
            if (target == null)
            {
                // Rejects a null target before any binding is made, so a failed call registers
                // nothing.
                throw new System.ArgumentNullException("target");
            }
            // Routes the ICloneable members of the wrapped handler to target. The type arguments
            // are the shimmed type, this shim type and the bound interface.
            ShimRuntime.Bind<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, Shim_DMapEvents_SelectionChangedEventHandler, System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// Overload for ISerializable, the other interface delegate objects implement. It checks
        /// for null and chains in the same way as the ICloneable overload.
        /// </summary>
        public Shim_DMapEvents_SelectionChangedEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Binds only the ISerializable methods and leaves ICloneable members as they were.
            ShimRuntime.Bind<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, Shim_DMapEvents_SelectionChangedEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEventHandler.#ctor(object, IntPtr) method implementation.</summary>
        public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, object, System.IntPtr> ConstructorObjectIntPtr
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Static with a null instance, because a constructor detour can't belong to an
                // existing object. The runtime passes the object being constructed first, then the
                // object and IntPtr constructor arguments, with .ctor and a void return naming the
                // method.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), null, ".ctor", typeof(void), new System.Type[] {
                            typeof(object), 
                            typeof(System.IntPtr)});
            }
        }
        
        /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEventHandler.EndInvoke(IAsyncResult) method implementation.</summary>
        public FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Same shape as BeginInvoke: Uncurrify prepends the handler, and one IAsyncResult
                // parameter with a void return selects EndInvoke.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, System.IAsyncResult>(), 
                        typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), 
                        Instance, 
                        "EndInvoke", 
                        typeof(void), 
                        new System.Type[] {
                            typeof(System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEventHandler.Invoke(object, _DMapEvents_SelectionChangedEvent) method implementation.</summary>
        public FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_SelectionChangedEvent> InvokeObject_DMapEvents_SelectionChangedEvent
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Detours the synchronous Invoke on this Instance only. The replacement receives
                // the sender object and the selection-changed event argument.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, object, AxMapWinGIS._DMapEvents_SelectionChangedEvent>(), 
                        typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), 
                        Instance, 
                        "Invoke", 
                        typeof(void), 
                        new System.Type[] {
                            typeof(object), 
                            typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent)});
            }
        }
        
        /// <summary>
        /// All instances related stubs of <see
        /// cref="AxMapWinGIS._DMapEvents_SelectionChangedEventHandler"/> type.
        /// </summary>
        public static class AllInstances
        {
            /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEventHandler.BeginInvoke(object, _DMapEvents_SelectionChangedEvent, AsyncCallback, object) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_SelectionChangedEventHandler"/>.</summary>
            public static FakesDelegates.Func<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, object, AxMapWinGIS._DMapEvents_SelectionChangedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_SelectionChangedEventAsyncCallbackObject
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // No Uncurrify is needed because the delegate already takes the handler first.
                    // The null instance spreads the detour to every handler object.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), 
                            null, 
                            "BeginInvoke", 
                            typeof(System.IAsyncResult), 
                            new System.Type[] {
                                typeof(object), 
                                typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent), 
                                typeof(System.AsyncCallback), 
                                typeof(object)});
                }
            }
            
            /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEventHandler.EndInvoke(IAsyncResult) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_SelectionChangedEventHandler"/>.</summary>
            public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // Covers all instances. Only IAsyncResult appears in the array, because the
                    // leading handler parameter is the receiver, not an EndInvoke argument.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), 
                            null, 
                            "EndInvoke", 
                            typeof(void), 
                            new System.Type[] {
                                typeof(System.IAsyncResult)});
                }
            }
            
            /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEventHandler.Invoke(object, _DMapEvents_SelectionChangedEvent) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_SelectionChangedEventHandler"/>.</summary>
            public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_SelectionChangedEventHandler, object, AxMapWinGIS._DMapEvents_SelectionChangedEvent> InvokeObject_DMapEvents_SelectionChangedEvent
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Covers every handler object. The delegate's arguments arrive as handler,
                    // sender object, then event argument.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler), 
                            null, 
                            "Invoke", 
                            typeof(void), 
                            new System.Type[] {
                                typeof(object), 
                                typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent)});
                }
            }
        }
    }
}
