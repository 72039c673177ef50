/*
 * Lets tests detour the int constructor of the selection-changed event class and set fallback
 * behavior for the whole type. The constructor detour is registered with a null instance, so it
 * applies to every object of the type being built. The replacement receives the new object first
 * and the int argument second.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using System;
    using System.Diagnostics;
    
    
    /// <summary>Shim type for AxMapWinGIS._DMapEvents_SelectionChangedEvent</summary>
    [Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent))]
    [DebuggerDisplay(@"Shim of _DMapEvents_SelectionChangedEvent")]
    [DebuggerNonUserCode()]
    public class Shim_DMapEvents_SelectionChangedEvent : ShimBase<_DMapEvents_SelectionChangedEvent>
    {
        
        /// <summary>
        /// Neither constructor registers a detour; only the ConstructorInt32 setter and Behavior
        /// change what the runtime does.
        /// </summary>
        public Shim_DMapEvents_SelectionChangedEvent()
        {
        }
        
        public Shim_DMapEvents_SelectionChangedEvent(_DMapEvents_SelectionChangedEvent instance) : 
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
                // Attaches the behavior by type, so BehaveAsCurrent and BehaveAsNotImplemented
                // both change it for every event object, not only for one shim.
                ShimBehaviors.AttachToType(typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent), value);
            }
        }

        /// <summary>Sets a fake version of _DMapEvents_SelectionChangedEvent.#ctor(int) method implementation.</summary>
        public static FakesDelegates.Action<AxMapWinGIS._DMapEvents_SelectionChangedEvent, int> ConstructorInt32
        {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The single int in the array selects the one-argument constructor. For example,
                // new _DMapEvents_SelectionChangedEvent(3) would run the replacement with the new
                // object and 3.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent), null, ".ctor", typeof(void), new System.Type[] {
                            typeof(int)});
            }
        }
    }
}
