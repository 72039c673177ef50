/*
 * Shim for the BeforeVertexDigitized handler delegate, built on ShimBase so that each shim object
 * wraps one delegate instance. Static members act on the type as a whole: Behavior and its two
 * shortcuts decide what members without a shim do, and ConstructorObjectIntPtr detours
 * construction of every handler. Instance members across this partial class detour Invoke,
 * BeginInvoke and EndInvoke on the wrapped delegate alone, and the nested AllInstances class does
 * the same for every instance.
 */
namespace AxMapWinGIS.Fakes
{
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    /// <summary>Shim class for AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_BeforeVertexDigitizedEventHandler")]
    public partial class Shim_DMapEvents_BeforeVertexDigitizedEventHandler : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler>
    {
        
        /// <summary>Initializes a new instance</summary>
        public Shim_DMapEvents_BeforeVertexDigitizedEventHandler()
        {
        }
        
        /// <summary>Initializes a new instance that binds to a specified instance</summary>
        public Shim_DMapEvents_BeforeVertexDigitizedEventHandler(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets the shim behavior to the current proxy behavior</summary>
        public static void BehaveAsCurrent()
        {
            // Goes through the Behavior setter, so the choice attaches to the handler type rather
            // than to any one shim object.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Sets the shim behavior to not implemented</summary>
        public static void BehaveAsNotImplemented()
        {
            // Under this behavior, calling a handler member that has no shim installed throws
            // instead of running the real code.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the shim behavior</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // AttachToType records the behavior for the delegate type as a whole; there is no
                // getter, so the current setting cannot be read back here.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), value);
            }
        }

        /// <summary>Binds to the target instance</summary>
        public Shim_DMapEvents_BeforeVertexDigitizedEventHandler Bind(System.ICloneable target)
        {
            // A null target fails here with ArgumentNullException naming the parameter, before the
            // shim runtime is called.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Delegates implement ICloneable, so this overload wires the wrapped handler's
            // ICloneable members to target; the third type argument picks the interface.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, Shim_DMapEvents_BeforeVertexDigitizedEventHandler, System.ICloneable>(this, target);
            // Returning this lets a test chain calls on the same shim.
            return this;
        }

        /// <summary>Binds to the target instance</summary>
        public Shim_DMapEvents_BeforeVertexDigitizedEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Same wiring for ISerializable, the other interface the delegate type implements.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, Shim_DMapEvents_BeforeVertexDigitizedEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the .ctor(System.Object,System.IntPtr) value to be used by the constructor .ctor(System.Object,System.IntPtr)</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler, object, nint> ConstructorObjectIntPtr
        {
            // Replaces the delegate's (object, IntPtr) constructor for every handler created while
            // shims are active; the Action's first parameter is the handler under construction.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The null instance makes the constructor detour type-wide, and nint is the
                // native-sized IntPtr parameter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler), null, ".ctor", typeof(void), typeof(object), typeof(nint));
            }
        }
    }
}
