using System;
using System.Runtime.CompilerServices;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_SnapPointRequestedEvent" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClass(typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEvent))]
    [global::System.Diagnostics.DebuggerDisplay("Shim of " + nameof(AxMapWinGIS._DMapEvents_SnapPointRequestedEvent))]
    public class Shim_DMapEvents_SnapPointRequestedEvent : ShimBase<AxMapWinGIS._DMapEvents_SnapPointRequestedEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_SnapPointRequestedEvent"/> class.</summary>
        public Shim_DMapEvents_SnapPointRequestedEvent()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_SnapPointRequestedEvent"/> class.</summary>
        /// <param name="instance">The instance to simulate using shimming.</param>
        public Shim_DMapEvents_SnapPointRequestedEvent(AxMapWinGIS._DMapEvents_SnapPointRequestedEvent instance)
            : base(instance)
        {
        }

        /// <summary>Runs the shim in fallthrough mode where the methods call the original code unless indicated differently.</summary>
        public static void BehaveAsCurrent()
        {
            // Unshimmed members of the snap-point-requested argument type run their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Runs the shim in NotImplemented mode where the methods throw an exception unless indicated differently.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Unshimmed members of the snap-point-requested argument type throw once this is set.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the instance behavior of the shim.</summary>
        /// <value>Sets the instance behavior of the shim.</value>
        /// <remarks>Instance behaviors allow you to customize the behavior of an individual shimmed instance.</remarks>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // Covers every instance of the argument type, because it is attached to the type.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEvent), value);
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointRequestedEvent, double, double, double, double, MapWinGIS.tkMwBoolean, MapWinGIS.tkMwBoolean> ConstructorDoubleDoubleDoubleDoubletkMwBooleantkMwBoolean
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod(".ctor", 20)]
            set
            {
                // The six types must match the constructor exactly: four doubles, then two
                // tkMwBoolean values, in that order. The delegate receives the new object first
                // and then the six arguments in call order. It replaces the constructor for all
                // instances, so the real body does not run.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEvent), null, ".ctor", typeof(void), new global::System.Type[]{typeof(double), typeof(double), typeof(double), typeof(double), typeof(MapWinGIS.tkMwBoolean), typeof(MapWinGIS.tkMwBoolean)});
            }
        }
    }
}
