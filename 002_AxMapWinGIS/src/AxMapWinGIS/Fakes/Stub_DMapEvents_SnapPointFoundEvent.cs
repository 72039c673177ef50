/*
 * Wraps the map's snap-point-found event arguments in a Microsoft Fakes stub, so tests can supply
 * both the original and the snapped coordinates. All four doubles go unchanged to the base
 * constructor, and an empty initialization hook runs afterward. The remaining members only hold
 * settings for this instance. The behavior and observer getters return the library's current
 * defaults until a test assigns its own.
 */
namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS._DMapEvents_SnapPointFoundEvent</summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_SnapPointFoundEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Stub of _DMapEvents_SnapPointFoundEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Stub_DMapEvents_SnapPointFoundEvent : global::AxMapWinGIS._DMapEvents_SnapPointFoundEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_SnapPointFoundEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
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
        /// Backs CallBase. It starts false and changes only through the property setter.
        /// </summary>
        private bool ___callBase;
        /// <summary>
        /// This hook has an empty body. It runs after the base class has stored pointX, pointY,
        /// snappedX and snappedY, so the coordinates are never altered here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeStub()
        {
        }
        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_SnapPointFoundEvent(double pointX, double pointY, double snappedX, double snappedY) : 
                base(pointX, pointY, snappedX, snappedY)
        {
            this.InitializeStub();
        }
        /// <summary>Gets or sets the instance behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior
        {
            get
            {
                // When the field is null, the library's current behavior is returned. Assigning
                // null restores that fallback.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(this.___instanceBehavior);
            }
            set
            {
                this.___instanceBehavior = value;
            }
        }
        /// <summary>
        /// Left null until a test assigns a behavior, which keeps the default fallback in effect.
        /// </summary>
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
        /// <summary>Gets or sets the instance observer.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver
        {
            get
            {
                // The same null fallback applies here, returning the library's current observer.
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
