namespace AxMapWinGIS.Fakes
{
    using System;
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent" />.</summary>
    [ShimClass(typeof(_DMapEvents_MeasuringChangedEvent))]
    [DebuggerDisplay("Shim of _DMapEvents_MeasuringChangedEvent")]
    [DebuggerNonUserCode]
    public class Shim_DMapEvents_MeasuringChangedEvent: ShimBase<_DMapEvents_MeasuringChangedEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MeasuringChangedEvent" /> class.</summary>
        public Shim_DMapEvents_MeasuringChangedEvent() { }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MeasuringChangedEvent" /> class.</summary>
        /// <param name="instance">The instance of this type whose members will be shimmed.</param>
        public Shim_DMapEvents_MeasuringChangedEvent(_DMapEvents_MeasuringChangedEvent instance) : base(instance) { }

        /// <summary>Sets the shim behavior.</summary>
        /// <value>The shim behavior.</value>
        public static IShimBehavior Behavior
        {
            set
            {
                // Attaches to the type, so every _DMapEvents_MeasuringChangedEvent is affected and
                // not only a wrapped instance. The property is write-only.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_MeasuringChangedEvent), value);
            }
        }

        /// <summary>Sets the shim behavior to the "current proxy" behavior.</summary>
        public static void BehaveAsCurrent()
        {
            // Replaces any behaviour attached earlier to this type.
            Behavior = ShimBehaviors.CurrentProxy;
        }

        /// <summary>Sets the shim behavior to a new "not implemented" implementation.</summary>
        public static void BehaveAsNotImplemented()
        {
            // Members with no shim of their own then throw NotImplementedException.
            Behavior = ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the behavior of the <see cref="global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent._DMapEvents_MeasuringChangedEvent(global::MapWinGIS.tkMeasuringAction)" /> constructor when it is shimmed.</summary>
        /// <value>The constructor behavior.</value>
        public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent, global::MapWinGIS.tkMeasuringAction> ConstructortkMeasuringAction
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // A null instance makes every construction run the delegate, with the new object
                // first. The single tkMeasuringAction type selects the constructor, so it must
                // match the real signature.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MeasuringChangedEvent), null, ".ctor", typeof(void), new Type[] { typeof(global::MapWinGIS.tkMeasuringAction) });
            }
        }
    }
}
