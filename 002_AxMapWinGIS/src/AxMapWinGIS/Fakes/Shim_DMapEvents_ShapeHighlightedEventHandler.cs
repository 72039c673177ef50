/*
 * Lets tests replace the methods of the shape-highlighted handler delegate type, per object or for
 * all objects, with their own delegates. Every setter hands its delegate to
 * ShimRuntime.SetShimPublicInstance together with the type, the method name, the return type and
 * the parameter types that identify the target. Per-instance properties use the shim's Instance
 * and run Uncurrify so the delegate takes the receiver. AllInstances and constructor properties
 * pass null and expect the receiver as their first parameter. Behavior and the BehaveAs helpers
 * set type-wide fallbacks, and Bind maps an interface of the wrapped object onto another object.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    
    
    /// <summary>Shim type for AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler))]
    [DebuggerDisplay(@"Shim of _DMapEvents_ShapeHighlightedEventHandler")]
    [DebuggerNonUserCode()]
    public class Shim_DMapEvents_ShapeHighlightedEventHandler : ShimBase<_DMapEvents_ShapeHighlightedEventHandler>
    {
        
        /// <summary>
        /// Makes the shim without a caller-given handler; per-instance setters target the Instance
        /// provided by ShimBase.
        /// </summary>
        public Shim_DMapEvents_ShapeHighlightedEventHandler()
        {
        }
        
        /// <summary>
        /// Wraps an existing handler, so per-instance detours from this shim affect that object
        /// alone.
        /// </summary>
        public Shim_DMapEvents_ShapeHighlightedEventHandler(_DMapEvents_ShapeHighlightedEventHandler instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEventHandler.BeginInvoke(object, _DMapEvents_ShapeHighlightedEvent, AsyncCallback, object) method implementation.</summary>
        public FakesDelegates.Func<object, AxMapWinGIS._DMapEvents_ShapeHighlightedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_ShapeHighlightedEventAsyncCallbackObject
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
            set
            {
                // Uncurrify turns the replacement into a delegate whose first argument is the
                // handler, as the leading type argument shows. The four parameter types and the
                // IAsyncResult return identify BeginInvoke and need to stay aligned with the
                // delegate's types.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeHighlightedEvent, System.AsyncCallback, object, System.IAsyncResult>(), 
                        typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), 
                        Instance, 
                        "BeginInvoke", 
                        typeof(System.IAsyncResult), 
                        new System.Type[] {
                            typeof(object), 
                            typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent), 
                            typeof(System.AsyncCallback), 
                            typeof(object)});
            }
        }
        
        /// <summary>Sets the behavior of the type to the current proxy.</summary>
        public static void BehaveAsCurrent()
        {
            // Assigns through Behavior, which attaches the proxy behavior to the whole handler
            // type.
            Behavior = ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets all the behaviors to <see cref="NotImplemented"/>.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Assigns through Behavior as well, so every handler object is affected.
            Behavior = ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the behavior for current type.</summary>
        /// <param name="value">Value of the behavior.</param>
        public static IShimBehavior Behavior
        {
            set
            {
                // Keyed by type and write-only, so all handler objects share one fallback that
                // can't be read back here.
                ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), value);
            }
        }

        /// <summary>
        /// Returns this, allowing a chained Bind for the ISerializable interface.
        /// </summary>
        public Shim_DMapEvents_ShapeHighlightedEventHandler Bind(System.ICloneable target)
        {
            if (target == null)
            {
                // Throws before ShimRuntime.Bind runs, so a null target leaves no binding.
                throw new System.ArgumentNullException("target");
            }
            // Routes the wrapped handler's ICloneable members to target. The type arguments list
            // the shimmed type, this shim and the interface.
            ShimRuntime.Bind<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, Shim_DMapEvents_ShapeHighlightedEventHandler, System.ICloneable>(this, target);
            return this;
        }

        /// <summary>
        /// ISerializable overload, for the other interface delegate objects implement. Its null
        /// check and chaining match the ICloneable version.
        /// </summary>
        public Shim_DMapEvents_ShapeHighlightedEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Binds only the ISerializable methods; ICloneable members keep their earlier setup.
            ShimRuntime.Bind<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, Shim_DMapEvents_ShapeHighlightedEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEventHandler.#ctor(object, IntPtr) method implementation.</summary>
        public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, object, System.IntPtr> ConstructorObjectIntPtr
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // A constructor detour has no existing object to attach to, so it is static and
                // registered with a null instance. The delegate receives the object being built,
                // then the object and IntPtr constructor arguments.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), null, ".ctor", typeof(void), new System.Type[] {
                            typeof(object), 
                            typeof(System.IntPtr)});
            }
        }
        
        /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEventHandler.EndInvoke(IAsyncResult) method implementation.</summary>
        public FakesDelegates.Action<System.IAsyncResult> EndInvokeIAsyncResult
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
            set
            {
                // Uncurrify prepends the handler, and the lone IAsyncResult parameter with a void
                // return identifies EndInvoke.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, System.IAsyncResult>(), 
                        typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), 
                        Instance, 
                        "EndInvoke", 
                        typeof(void), 
                        new System.Type[] {
                            typeof(System.IAsyncResult)});
            }
        }
        
        /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEventHandler.Invoke(object, _DMapEvents_ShapeHighlightedEvent) method implementation.</summary>
        public FakesDelegates.Action<object, AxMapWinGIS._DMapEvents_ShapeHighlightedEvent> InvokeObject_DMapEvents_ShapeHighlightedEvent
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
            set
            {
                // Detours Invoke on this Instance only. The replacement sees the sender object and
                // the shape-highlighted event argument.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                        value.Uncurrify<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeHighlightedEvent>(), 
                        typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), 
                        Instance, 
                        "Invoke", 
                        typeof(void), 
                        new System.Type[] {
                            typeof(object), 
                            typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent)});
            }
        }
        
        /// <summary>
        /// All instances related stubs of <see
        /// cref="AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler"/> type.
        /// </summary>
        public static class AllInstances
        {
            /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEventHandler.BeginInvoke(object, _DMapEvents_ShapeHighlightedEvent, AsyncCallback, object) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler"/>.</summary>
            public static FakesDelegates.Func<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeHighlightedEvent, System.AsyncCallback, object, System.IAsyncResult> BeginInvokeObject_DMapEvents_ShapeHighlightedEventAsyncCallbackObject
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeginInvoke", 20)]
                set
                {
                    // The delegate already accepts the handler first, so it goes in unchanged, and
                    // the null instance applies it to all handler objects.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), 
                            null, 
                            "BeginInvoke", 
                            typeof(System.IAsyncResult), 
                            new System.Type[] {
                                typeof(object), 
                                typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent), 
                                typeof(System.AsyncCallback), 
                                typeof(object)});
                }
            }
            
            /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEventHandler.EndInvoke(IAsyncResult) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler"/>.</summary>
            public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, System.IAsyncResult> EndInvokeIAsyncResult
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("EndInvoke", 20)]
                set
                {
                    // Applies to all instances. The array holds only IAsyncResult, because the
                    // handler parameter is the receiver rather than an EndInvoke argument.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), 
                            null, 
                            "EndInvoke", 
                            typeof(void), 
                            new System.Type[] {
                                typeof(System.IAsyncResult)});
                }
            }
            
            /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEventHandler.Invoke(object, _DMapEvents_ShapeHighlightedEvent) method implementation for all instances of <see cref="AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler"/>.</summary>
            public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler, object, AxMapWinGIS._DMapEvents_ShapeHighlightedEvent> InvokeObject_DMapEvents_ShapeHighlightedEvent
            {
                [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Invoke", 20)]
                set
                {
                    // Applies to all handler objects, with arguments delivered as handler, sender
                    // object, then event argument.
                    Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(
                            value, 
                            typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler), 
                            null, 
                            "Invoke", 
                            typeof(void), 
                            new System.Type[] {
                                typeof(object), 
                                typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent)});
                }
            }
        }
    }
}
