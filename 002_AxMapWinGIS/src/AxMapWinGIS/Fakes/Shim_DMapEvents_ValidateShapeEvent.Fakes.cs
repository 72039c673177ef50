namespace AxMapWinGIS.Fakes {
    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_ValidateShapeEvent" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of _DMapEvents_ValidateShapeEvent")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent))]
    public class Shim_DMapEvents_ValidateShapeEvent : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS._DMapEvents_ValidateShapeEvent> {
        /// <summary>Constructs an instance with no target object.</summary>
        public Shim_DMapEvents_ValidateShapeEvent() {}
        
        /// <summary>Constructs an instance with an underlying object.</summary>
        /// <param name="instance">The underlying object.</param>
        public Shim_DMapEvents_ValidateShapeEvent(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent instance) : 
                base(instance) {}
        /// <summary>Sets the behavior of the shim.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            set {
                // Write-only. Because the behaviour is tied to the event type, it applies to all
                // of its instances, not just the one this shim holds.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent), value);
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
            // After this, a constructor with no shim delegate throws instead of running.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the stub of _DMapEvents_ValidateShapeEvent.'.ctor'(Int32 shapeIndex, Shape shape, tkMwBoolean result)</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ValidateShapeEvent, System.Int32, global::MapWinGIS.Shape, global::MapWinGIS.tkMwBoolean> ConstructorInt32ShapetkMwBoolean {
            // Only the constructor is shimmed. The delegate gets the new object first, then the
            // index, shape and flag.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The type list must stay Int32, Shape, tkMwBoolean in this order to find the
                // constructor. A null instance makes it apply to every construction.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(((global::System.Delegate)(value)), typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent), null, ".ctor", typeof(void), new global::System.Type[] {
                            typeof(System.Int32),
                            typeof(global::MapWinGIS.Shape),
                            typeof(global::MapWinGIS.tkMwBoolean)});
            }
        }
    }
}
