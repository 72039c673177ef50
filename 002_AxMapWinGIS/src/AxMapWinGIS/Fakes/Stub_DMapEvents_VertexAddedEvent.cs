/*
 * Wraps the map's vertex-added event arguments in a Microsoft Fakes stub, so tests can build one
 * with a chosen X and Y. Both doubles go unchanged to the base constructor, followed by an
 * initialization hook that is empty. CallBase, InstanceBehavior and InstanceObserver hold settings
 * for this instance only. The behavior and observer getters return the library's current defaults
 * until a test assigns its own.
 */
namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS._DMapEvents_VertexAddedEvent</summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Stub of _DMapEvents_VertexAddedEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Stub_DMapEvents_VertexAddedEvent : global::AxMapWinGIS._DMapEvents_VertexAddedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_VertexAddedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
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
        /// Backs CallBase and stays false until set.
        /// </summary>
        private bool ___callBase;
        /// <summary>
        /// This hook is empty and runs once the base class has pointX and pointY, so the
        /// coordinates reach the base class exactly as passed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeStub()
        {
        }
        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_VertexAddedEvent(double pointX, double pointY) : 
                base(pointX, pointY)
        {
            this.InitializeStub();
        }
        /// <summary>Gets or sets the instance behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior
        {
            get
            {
                // When the field is null, the library's current behavior is returned instead.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(this.___instanceBehavior);
            }
            set
            {
                this.___instanceBehavior = value;
            }
        }
        /// <summary>
        /// Null until assigned, so the default fallback applies.
        /// </summary>
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
        /// <summary>Gets or sets the instance observer.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver
        {
            get
            {
                // A null field means the library's current observer is returned.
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
