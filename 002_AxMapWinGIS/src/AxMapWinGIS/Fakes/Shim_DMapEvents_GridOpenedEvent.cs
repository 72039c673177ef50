namespace AxMapWinGIS.Fakes
{
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    /// <summary>Shim class for AxMapWinGIS._DMapEvents_GridOpenedEvent</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_GridOpenedEvent))]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_GridOpenedEvent")]
    public partial class Shim_DMapEvents_GridOpenedEvent : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMapWinGIS._DMapEvents_GridOpenedEvent>
    {
        
        /// <summary>Initializes a new instance</summary>
        public Shim_DMapEvents_GridOpenedEvent()
        {
        }
        
        /// <summary>Initializes a new instance that binds to a specified instance</summary>
        public Shim_DMapEvents_GridOpenedEvent(AxMapWinGIS._DMapEvents_GridOpenedEvent instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets the shim behavior to the current proxy behavior</summary>
        public static void BehaveAsCurrent()
        {
            // This affects every _DMapEvents_GridOpenedEvent, not only one bound instance.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Sets the shim behavior to not implemented</summary>
        public static void BehaveAsNotImplemented()
        {
            // Members without a shim delegate now follow the not-implemented behaviour.
            Behavior = Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the shim behavior</summary>
        public static Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // The type is passed explicitly because the static setter has no instance.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_GridOpenedEvent), value);
            }
        }

        /// <summary>Sets the .ctor(System.Int32,System.String,System.Int32,System.Boolean) value to be used by the constructor .ctor(System.Int32,System.String,System.Int32,System.Boolean)</summary>
        public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_GridOpenedEvent, int, string, int, bool> ConstructorInt32StringInt32Boolean
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // This replaces the (int, string, int, bool) constructor for every new instance.
                // The delegate gets the instance being built, then the four arguments in
                // declaration order. The type list must match that constructor exactly, or no
                // method is found.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_GridOpenedEvent), null, ".ctor", typeof(void), typeof(int), typeof(string), typeof(int), typeof(bool));
            }
        }
    }
}
