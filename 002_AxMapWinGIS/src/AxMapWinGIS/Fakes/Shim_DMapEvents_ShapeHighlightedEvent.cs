/*
 * Lets tests detour the two-int constructor of the shape-highlighted event class and set fallback
 * behavior for the whole type. The constructor detour uses a null instance, so every object of the
 * type created while it is set runs the replacement. The replacement is given the new object and
 * then both int arguments in order.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using System;
    using System.Diagnostics;
    
    
    /// <summary>Shim type for AxMapWinGIS._DMapEvents_ShapeHighlightedEvent</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent))]
    [DebuggerDisplay(@"Shim of _DMapEvents_ShapeHighlightedEvent")]
    [DebuggerNonUserCode()]
    public class Shim_DMapEvents_ShapeHighlightedEvent : ShimBase<_DMapEvents_ShapeHighlightedEvent>
    {
        
        /// <summary>
        /// Neither constructor registers a detour; only ConstructorInt32Int32 and Behavior change
        /// runtime behavior.
        /// </summary>
        public Shim_DMapEvents_ShapeHighlightedEvent()
        {
        }
        
        public Shim_DMapEvents_ShapeHighlightedEvent(_DMapEvents_ShapeHighlightedEvent instance) : 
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
                // Keyed by type, so the BehaveAs helpers change the fallback for every event
                // object at once.
                ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent), value);
            }
        }

        /// <summary>Sets a fake version of _DMapEvents_ShapeHighlightedEvent.#ctor(int, int) method implementation.</summary>
        public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeHighlightedEvent, int, int> ConstructorInt32Int32
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // Two ints in the array select the two-argument constructor. For example, new
                // _DMapEvents_ShapeHighlightedEvent(2, 5) would call the replacement with the new
                // object, 2 and 5.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent), null, ".ctor", typeof(void), new System.Type[] {
                            typeof(int), 
                            typeof(int)});
            }
        }
    }
}
