/*
 * Lets tests detour the four-argument constructor of the shape-identified event class, taking two
 * ints and two doubles, and set fallback behavior for the type. The constructor detour is
 * registered with a null instance, so it applies to every object created while it is set. The
 * replacement receives the new object first and then the four arguments in declaration order.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using System;
    using System.Diagnostics;
    
    
    /// <summary>Shim type for AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent))]
    [DebuggerDisplay(@"Shim of _DMapEvents_ShapeIdentifiedEvent")]
    [DebuggerNonUserCode()]
    public class Shim_DMapEvents_ShapeIdentifiedEvent : ShimBase<_DMapEvents_ShapeIdentifiedEvent>
    {
        
        /// <summary>
        /// Neither constructor registers a detour; only the constructor property and Behavior
        /// change runtime behavior.
        /// </summary>
        public Shim_DMapEvents_ShapeIdentifiedEvent()
        {
        }
        
        public Shim_DMapEvents_ShapeIdentifiedEvent(_DMapEvents_ShapeIdentifiedEvent instance) : 
                base(instance)
        {
        }
        
        /// <summary>Sets the behavior of the type to the current proxy.</summary>
        public static void BehaveAsCurrent()
        {
            Behavior = ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Resets all the behaviors to <see cref="NotImplemented"/>.</summary>
        public static void BehaveAsNotImplemented()
        {
            Behavior = ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the behavior for current type.</summary>
        /// <param name="value">Value of the behavior.</param>
        public static IShimBehavior Behavior
        {
            set
            {
                // Attached per type, so BehaveAsCurrent and BehaveAsNotImplemented change the
                // fallback for every event object rather than for one shim.
                ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent), value);
            }
        }

        /// <summary>Sets a fake version of _DMapEvents_ShapeIdentifiedEvent.#ctor(int, int, double, double) method implementation.</summary>
        public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent, int, int, double, double> ConstructorInt32Int32DoubleDouble
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The array's order of int, int, double, double must match the constructor's
                // parameters to select it. For example, new _DMapEvents_ShapeIdentifiedEvent(1, 4,
                // 10.5, 20.25) would call the replacement with the new object, 1, 4, 10.5 and
                // 20.25.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent), null, ".ctor", typeof(void), new System.Type[] {
                            typeof(int), 
                            typeof(int), 
                            typeof(double), 
                            typeof(double)});
            }
        }
    }
}
