/*
 * Shim for the FileDropped handler delegate on top of ShimBase, with each shim object representing
 * one wrapped delegate. Type-wide control comes from the static members: Behavior and its
 * shortcuts govern members without a shim, and ConstructorObjectIntPtr detours construction of
 * every handler. The other parts of this partial class detour Invoke, BeginInvoke and EndInvoke on
 * the wrapped instance. AllInstances provides the same detours for all instances.
 */
namespace AxMapWinGIS.Fakes
{
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    /// <summary>Shim class for AxMapWinGIS._DMapEvents_FileDroppedEventHandler</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_FileDroppedEventHandler")]
    public partial class Shim_DMapEvents_FileDroppedEventHandler : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMapWinGIS._DMapEvents_FileDroppedEventHandler>
    {
        
        /// <summary>Initializes a new instance</summary>
        public Shim_DMapEvents_FileDroppedEventHandler()
        {
        }
        
        /// <summary>Initializes a new instance that binds to a specified instance</summary>
        public Shim_DMapEvents_FileDroppedEventHandler(AxMapWinGIS._DMapEvents_FileDroppedEventHandler instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets the shim behavior to the current proxy behavior</summary>
        public static void BehaveAsCurrent()
        {
            // Goes through Behavior, so it affects the whole FileDropped handler type.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Sets the shim behavior to not implemented</summary>
        public static void BehaveAsNotImplemented()
        {
            // Members left without a shim then throw when called instead of executing their real
            // code.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the shim behavior</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // Attached to the type, and there is no getter to read it back.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler), value);
            }
        }

        /// <summary>Binds to the target instance</summary>
        public Shim_DMapEvents_FileDroppedEventHandler Bind(System.ICloneable target)
        {
            // A null target is refused with ArgumentNullException before any binding happens.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Delegates implement ICloneable, so this wires the wrapped handler's ICloneable
            // members to target, with the interface chosen by the third type argument.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, Shim_DMapEvents_FileDroppedEventHandler, System.ICloneable>(this, target);
            // Returning this supports chaining.
            return this;
        }

        /// <summary>Binds to the target instance</summary>
        public Shim_DMapEvents_FileDroppedEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // The same binding for ISerializable, the delegate type's other interface.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, Shim_DMapEvents_FileDroppedEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the .ctor(System.Object,System.IntPtr) value to be used by the constructor .ctor(System.Object,System.IntPtr)</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_FileDroppedEventHandler, object, nint> ConstructorObjectIntPtr
        {
            // Detours the (object, IntPtr) constructor for every FileDropped handler built while
            // shims are active; the handler under construction is the Action's first argument.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The null instance makes the detour type-wide, and nint corresponds to the IntPtr
                // parameter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_FileDroppedEventHandler), null, ".ctor", typeof(void), typeof(object), typeof(nint));
            }
        }
    }
}
