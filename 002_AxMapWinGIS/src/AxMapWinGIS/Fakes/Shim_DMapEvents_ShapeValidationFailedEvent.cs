using System;
using System.Runtime.CompilerServices;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent" />.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClass(typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent))]
    [global::System.Diagnostics.DebuggerDisplay("Shim of " + nameof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent))]
    public class Shim_DMapEvents_ShapeValidationFailedEvent : ShimBase<AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_ShapeValidationFailedEvent"/> class.</summary>
        public Shim_DMapEvents_ShapeValidationFailedEvent()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_ShapeValidationFailedEvent"/> class.</summary>
        /// <param name="instance">The instance to simulate using shimming.</param>
        public Shim_DMapEvents_ShapeValidationFailedEvent(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent instance)
            : base(instance)
        {
        }

        /// <summary>Runs the shim in fallthrough mode where the methods call the original code unless indicated differently.</summary>
        public static void BehaveAsCurrent()
        {
            // Members of the event argument type that have no detour run their real code.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Runs the shim in NotImplemented mode where the methods throw an exception unless indicated differently.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Members of the event argument type that have no detour throw once this is set.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the instance behavior of the shim.</summary>
        /// <value>Sets the instance behavior of the shim.</value>
        /// <remarks>Instance behaviors allow you to customize the behavior of an individual shimmed instance.</remarks>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            set
            {
                // Covers every instance of the event argument type. This shim has no per-instance
                // member detours to override it.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent), value);
            }
        }

        /// <summary>Sets the method using shimming.</summary>
        /// <value>Type <see cref="global::System.Void" />.</value>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent, string> ConstructorString
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod(".ctor", 20)]
            set
            {
                // Replaces the one-string constructor for every instance. The delegate receives
                // the object under construction first and the string second, as passed, including
                // null. The real constructor body does not run, so the test must set up whatever
                // state it needs.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent), null, ".ctor", typeof(void), new global::System.Type[]{typeof(string)});
            }
        }
    }
}
