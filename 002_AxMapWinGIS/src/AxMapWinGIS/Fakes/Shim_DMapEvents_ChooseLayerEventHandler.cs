/*
 * Shim for the ChooseLayer handler delegate, deriving from ShimBase so that each shim object
 * stands for one wrapped delegate. The static Behavior setter and its two shortcuts control
 * members left without a shim for the whole type, and ConstructorObjectIntPtr detours every
 * construction. Per-instance detours of Invoke, BeginInvoke and EndInvoke live in the other parts
 * of this partial class. AllInstances offers the type-wide versions of those detours.
 */
namespace AxMapWinGIS.Fakes
{
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    /// <summary>Shim class for AxMapWinGIS._DMapEvents_ChooseLayerEventHandler</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_ChooseLayerEventHandler")]
    public partial class Shim_DMapEvents_ChooseLayerEventHandler : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler>
    {
        
        /// <summary>Initializes a new instance</summary>
        public Shim_DMapEvents_ChooseLayerEventHandler()
        {
        }
        
        /// <summary>Initializes a new instance that binds to a specified instance</summary>
        public Shim_DMapEvents_ChooseLayerEventHandler(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets the shim behavior to the current proxy behavior</summary>
        public static void BehaveAsCurrent()
        {
            // The value goes through Behavior, so it applies to the ChooseLayer handler type as a
            // whole.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Sets the shim behavior to not implemented</summary>
        public static void BehaveAsNotImplemented()
        {
            // Makes calls to handler members that have no shim installed throw rather than fall
            // through to the real code.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the shim behavior</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The behavior is attached per type and is write-only from here.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), value);
            }
        }

        /// <summary>Binds to the target instance</summary>
        public Shim_DMapEvents_ChooseLayerEventHandler Bind(System.ICloneable target)
        {
            // Null is rejected with ArgumentNullException before ShimRuntime.Bind runs.
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // Because delegates implement ICloneable, this wires the wrapped handler's ICloneable
            // members to target; the last type argument selects that interface.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, Shim_DMapEvents_ChooseLayerEventHandler, System.ICloneable>(this, target);
            // Returning the shim itself allows chained calls.
            return this;
        }

        /// <summary>Binds to the target instance</summary>
        public Shim_DMapEvents_ChooseLayerEventHandler Bind(System.Runtime.Serialization.ISerializable target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            // The ISerializable overload does the same for the delegate type's other interface.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, Shim_DMapEvents_ChooseLayerEventHandler, System.Runtime.Serialization.ISerializable>(this, target);
            return this;
        }

        /// <summary>Sets the .ctor(System.Object,System.IntPtr) value to be used by the constructor .ctor(System.Object,System.IntPtr)</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ChooseLayerEventHandler, object, nint> ConstructorObjectIntPtr
        {
            // Detours the (object, IntPtr) constructor of every ChooseLayer handler while shims
            // are active, handing the new handler to the Action as its first argument.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // A null instance makes this apply type-wide, and nint matches the IntPtr
                // parameter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ChooseLayerEventHandler), null, ".ctor", typeof(void), typeof(object), typeof(nint));
            }
        }
    }
}
