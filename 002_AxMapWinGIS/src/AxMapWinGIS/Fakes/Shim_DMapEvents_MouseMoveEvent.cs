namespace AxMapWinGIS.Fakes
{
    using System;
    using System.Diagnostics;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;

    /// <summary>Shim type for <see cref="global::AxMapWinGIS._DMapEvents_MouseMoveEvent" />.</summary>
    [ShimClass(typeof(_DMapEvents_MouseMoveEvent))]
    [DebuggerDisplay("Shim of _DMapEvents_MouseMoveEvent")]
    [DebuggerNonUserCode]
    public class Shim_DMapEvents_MouseMoveEvent: ShimBase<_DMapEvents_MouseMoveEvent>
    {
        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MouseMoveEvent" /> class.</summary>
        public Shim_DMapEvents_MouseMoveEvent() { }

        /// <summary>Initializes a new instance of the <see cref="Shim_DMapEvents_MouseMoveEvent" /> class.</summary>
        /// <param name="instance">The instance of this type whose members will be shimmed.</param>
        public Shim_DMapEvents_MouseMoveEvent(_DMapEvents_MouseMoveEvent instance) : base(instance) { }

        /// <summary>Sets the shim behavior.</summary>
        /// <value>The shim behavior.</value>
        public static IShimBehavior Behavior
        {
            set
            {
                // Attaches to the type, so every _DMapEvents_MouseMoveEvent is affected and not
                // only a wrapped instance. The property is write-only.
                ShimBehaviors.AttachToType(typeof(_DMapEvents_MouseMoveEvent), value);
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

        /// <summary>Sets the behavior of the <see cref="global::AxMapWinGIS._DMapEvents_MouseMoveEvent._DMapEvents_MouseMoveEvent(System.Int16, System.Int16, System.Int32, System.Int32)" /> constructor when it is shimmed.</summary>
        /// <value>The constructor behavior.</value>
        public static FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_MouseMoveEvent, System.Int16, System.Int16, System.Int32, System.Int32> ConstructorInt16Int16Int32Int32
        {
            [ShimMethod(".ctor", 20)]
            set
            {
                // A null instance makes every construction run the delegate, with the new object
                // first. The two Int16 and two Int32 types, in this order, select the constructor
                // and must match it.
                ShimRuntime.SetShimPublicInstance(value, typeof(_DMapEvents_MouseMoveEvent), null, ".ctor", typeof(void), new Type[] { typeof(System.Int16), typeof(System.Int16), typeof(System.Int32), typeof(System.Int32) });
            }
        }
    }
}
