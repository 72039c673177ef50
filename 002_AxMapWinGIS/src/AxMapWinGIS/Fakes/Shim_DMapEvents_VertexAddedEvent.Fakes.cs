namespace AxMapWinGIS.Fakes {
    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_VertexAddedEvent" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_VertexAddedEvent")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEvent))]
    public class Shim_DMapEvents_VertexAddedEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_VertexAddedEvent> {
        /// <summary>Constructs an instance with no target object.</summary>
        public Shim_DMapEvents_VertexAddedEvent() {}
        
        /// <summary>Constructs an instance with an underlying object.</summary>
        /// <param name="instance">The underlying object.</param>
        public Shim_DMapEvents_VertexAddedEvent(global::AxMapWinGIS._DMapEvents_VertexAddedEvent instance) : 
                base(instance) {}
        /// <summary>Sets the behavior of the shim.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // Write-only, and attached to the event type. Every instance without a member
                // delegate follows this behaviour.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEvent), value);
            }
        }

        /// <summary>
        /// Fakes the behavior such that the current behavior delegates to call the original defined
        /// method.  This is equivalent to setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy" />.
        /// </summary>
        public static void BehaveAsCurrent() {
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>
        /// Fakes the behavior such that the method is not implemented.  This is equivalent to
        /// setting the <see cref="Behavior" /> property to
        /// <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented" />.
        /// </summary>
        public static void BehaveAsNotImplemented() {
            // After this, a constructor without a shim delegate throws instead of running.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the stub of _DMapEvents_VertexAddedEvent.'.ctor'(Double x, Double y)</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_VertexAddedEvent, System.Double, System.Double> ConstructorDoubleDouble {
            // Only the constructor can be shimmed. The delegate receives the new object, then x
            // and y.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // Two Double types in this order must match the constructor. A null instance
                // applies this to every construction.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(System.Double),
                            typeof(System.Double)});
            }
        }
    }
}
