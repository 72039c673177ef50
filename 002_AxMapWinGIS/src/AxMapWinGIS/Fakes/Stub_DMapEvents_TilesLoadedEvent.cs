/*
 * Wraps the map's tiles-loaded event arguments in a Microsoft Fakes stub, so tests can set the
 * snapshot flag, the key string and the cache flag. The constructor hands all three values
 * unchanged to the base class and then calls an empty initialization hook. The other members only
 * store settings for this instance. The behavior and observer getters return the library's current
 * defaults until a test assigns its own.
 */
namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS._DMapEvents_TilesLoadedEvent</summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Stub of _DMapEvents_TilesLoadedEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Stub_DMapEvents_TilesLoadedEvent : global::AxMapWinGIS._DMapEvents_TilesLoadedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_TilesLoadedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>Gets or sets a value that indicates if the base method should be called instead of the fallback behavior</summary>
        public bool CallBase
        {
            get
            {
                return ___callBase;
            }
            set
            {
                ___callBase = value;
            }
        }
        /// <summary>
        /// Backs CallBase and defaults to false.
        /// </summary>
        private bool ___callBase;
        /// <summary>
        /// This hook is empty. It runs after the base class has received snapShot, key and
        /// fromCache, and it does not inspect the key, so an empty or null key passes through
        /// untouched.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeStub()
        {
        }
        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_TilesLoadedEvent(bool snapShot, string key, bool fromCache) : 
                base(snapShot, key, fromCache)
        {
            this.InitializeStub();
        }
        /// <summary>Gets or sets the instance behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior
        {
            get
            {
                // Returns the library's current behavior whenever the field is still null.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(this.___instanceBehavior);
            }
            set
            {
                this.___instanceBehavior = value;
            }
        }
        /// <summary>
        /// Null until assigned, which keeps the fallback described on the getter.
        /// </summary>
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
        /// <summary>Gets or sets the instance observer.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver
        {
            get
            {
                // A null field makes this getter return the library's current observer.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(this.___instanceObserver);
            }
            set
            {
                this.___instanceObserver = value;
            }
        }
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
    }
}
