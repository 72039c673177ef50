/*
 * Wraps the map's snap-point-requested event arguments in a Microsoft Fakes stub, so tests can
 * build one with chosen point, snapped point and flag values. The two tkMwBoolean flags, isFound
 * and isFinal, go to the base constructor by value together with the four coordinates, and an
 * empty hook runs afterward. CallBase, InstanceBehavior and InstanceObserver store settings for
 * this instance only. The behavior and observer getters fall back to the library's current
 * defaults while their fields are null.
 */
namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS._DMapEvents_SnapPointRequestedEvent</summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Stub of _DMapEvents_SnapPointRequestedEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Stub_DMapEvents_SnapPointRequestedEvent : global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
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
        /// Backs CallBase and starts false until a test assigns it.
        /// </summary>
        private bool ___callBase;
        /// <summary>
        /// This hook is empty. It runs only after the base constructor has taken all six arguments,
        /// so the stub sets nothing more itself.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeStub()
        {
        }
        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_SnapPointRequestedEvent(double pointX, double pointY, double snappedX, double snappedY, global::MapWinGIS.tkMwBoolean isFound, global::MapWinGIS.tkMwBoolean isFinal) : 
                base(pointX, pointY, snappedX, snappedY, isFound, isFinal)
        {
            this.InitializeStub();
        }
        /// <summary>Gets or sets the instance behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior
        {
            get
            {
                // A null field yields the library's current behavior rather than null.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(this.___instanceBehavior);
            }
            set
            {
                this.___instanceBehavior = value;
            }
        }
        /// <summary>
        /// Null until a test sets it, so the shared current behavior applies.
        /// </summary>
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
        /// <summary>Gets or sets the instance observer.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver
        {
            get
            {
                // Follows the same rule as InstanceBehavior: a null field means the library's
                // current observer is returned.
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
