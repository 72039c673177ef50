namespace AxMapWinGIS.Fakes
{
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    /// <summary>Shim class for AxMapWinGIS._DMapEvents_ChooseLayerEvent</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_ChooseLayerEvent")]
    public partial class Shim_DMapEvents_ChooseLayerEvent : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMapWinGIS._DMapEvents_ChooseLayerEvent>
    {
        
        /// <summary>Initializes a new instance</summary>
        public Shim_DMapEvents_ChooseLayerEvent()
        {
        }
        
        /// <summary>Initializes a new instance that binds to a specified instance</summary>
        public Shim_DMapEvents_ChooseLayerEvent(AxMapWinGIS._DMapEvents_ChooseLayerEvent instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets the shim behavior to the current proxy behavior</summary>
        public static void BehaveAsCurrent()
        {
            // This affects every _DMapEvents_ChooseLayerEvent, not a single bound instance.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Sets the shim behavior to not implemented</summary>
        public static void BehaveAsNotImplemented()
        {
            // From now on, members without a shim delegate follow the not-implemented behaviour.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the shim behavior</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The static setter names the type explicitly because there is no instance here.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent), value);
            }
        }

        /// <summary>Sets the .ctor(System.Double,System.Double,System.Int32) value to be used by the constructor .ctor(System.Double,System.Double,System.Int32)</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ChooseLayerEvent, double, double, int> ConstructorDoubleDoubleInt32
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This replaces the (double, double, int) constructor for every new instance. The
                // delegate gets the instance being built, then the three arguments in declaration
                // order. The type list must match that constructor exactly or the runtime finds no
                // method.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent), null, ".ctor", typeof(void), typeof(double), typeof(double), typeof(int));
            }
        }
    }
}
