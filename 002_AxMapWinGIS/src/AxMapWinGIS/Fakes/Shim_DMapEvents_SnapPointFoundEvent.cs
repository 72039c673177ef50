using System;
using System.Runtime.CompilerServices;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_SnapPointFoundEvent" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClass(typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent))]
    [global::System.Diagnostics.DebuggerDisplay("Shim of " + nameof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent))]
    public class Shim_DMapEvents_SnapPointFoundEvent : ShimBase<AxMapWinGIS._DMapEvents_SnapPointFoundEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_SnapPointFoundEvent"/> class.</summary>
        public Shim_DMapEvents_SnapPointFoundEvent()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_SnapPointFoundEvent"/> class.</summary>
        /// <param name="instance">The instance to simulate using shimming.</param>
        public Shim_DMapEvents_SnapPointFoundEvent(AxMapWinGIS._DMapEvents_SnapPointFoundEvent instance)
            : base(instance)
        {
        }

        /// <summary>Runs the shim in fallthrough mode where the methods call the original code unless indicated differently.</summary>
        public static void BehaveAsCurrent()
        {
            // Falls back to the real members of the snap-point-found argument type where no detour
            // is set.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Runs the shim in NotImplemented mode where the methods throw an exception unless indicated differently.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Unshimmed members of the snap-point-found argument type throw once this is set.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the instance behavior of the shim.</summary>
        /// <value>Sets the instance behavior of the shim.</value>
        /// <remarks>Instance behaviors allow you to customize the behavior of an individual shimmed instance.</remarks>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // Type-wide, so the behavior reaches every instance of the argument type.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent), value);
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointFoundEvent, double, double, double, double> ConstructorDoubleDoubleDoubleDouble
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod(".ctor", 20)]
            set
            {
                // The four doubles must keep their count and order to match the one constructor
                // taking four doubles. The delegate gets the new object first, then the four
                // values in call order. It applies to all instances, and the real constructor body
                // does not run.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent), null, ".ctor", typeof(void), new global::System.Type[]{typeof(double), typeof(double), typeof(double), typeof(double)});
            }
        }
    }
}
