/*
 * Wraps the map's shape-validation-failure event arguments in a Microsoft Fakes stub, so tests can
 * build one with any error message they choose. The constructor passes the message unchanged to
 * the base class and then runs an initialization hook that is empty. CallBase, InstanceBehavior
 * and InstanceObserver only store settings for this one instance. The behavior and observer
 * getters fall back to the library's current defaults while their fields are null.
 */
namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent</summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClassAttribute(typeof(global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Stub of _DMapEvents_ShapeValidationFailedEvent")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Stub_DMapEvents_ShapeValidationFailedEvent : global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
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
        /// Backs CallBase and stays false until a test sets it.
        /// </summary>
        private bool ___callBase;
        /// <summary>
        /// This hook is empty and runs at the end of the constructor, after the base class has
        /// received the error message, so the stub adds no state of its own.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeStub()
        {
        }
        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_ShapeValidationFailedEvent(string errorMessage) : 
                base(errorMessage)
        {
            this.InitializeStub();
        }
        /// <summary>Gets or sets the instance behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior
        {
            get
            {
                // A null field means no behavior was set for this instance, so the library's
                // current behavior is returned instead. Setting null again later restores that
                // fallback.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(this.___instanceBehavior);
            }
            set
            {
                this.___instanceBehavior = value;
            }
        }
        /// <summary>
        /// Null by default, which makes InstanceBehavior report the shared current behavior.
        /// </summary>
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
        /// <summary>Gets or sets the instance observer.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver
        {
            get
            {
                // Uses the same fallback rule as InstanceBehavior: a null field yields the
                // library's current observer.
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
