namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_SelectBoxDragEvent</summary>
    [StubClass(typeof(_DMapEvents_SelectBoxDragEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_SelectBoxDragEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_SelectBoxDragEvent : _DMapEvents_SelectBoxDragEvent, IStub<_DMapEvents_SelectBoxDragEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// Defaults: CallBase false, behavior and observer null, meaning the current ones are used.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_SelectBoxDragEvent(int left, int right, int bottom, int top)
            : base(left, right, bottom, top)
        {
            // The order is left, right, bottom, top, not left, top, right, bottom; all four are
            // int, so a wrong order compiles and reaches the base unchanged.
            this.InitializeStub();
        }

        /// <summary>Gets or sets a value that indicates if the base method should be called instead of the fallback behavior</summary>
        public bool CallBase
        {
            get { return ___callBase;}
            set { ___callBase = value; }
        }

        /// <summary>Initializes the stub</summary>
        private void InitializeStub()
        {
        }

        /// <summary>Gets or sets the instance behavior.</summary>
        public IStubBehavior InstanceBehavior
        {
            get
            {
                // Per-instance behavior first, current behavior otherwise.
                return StubBehaviors.GetValueOrCurrent(___instanceBehavior);
            }
            set { ___instanceBehavior = value; }
        }

        /// <summary>Gets or sets the instance observer.</summary>
        public IStubObserver InstanceObserver
        {
            get
            {
                return StubObservers.GetValueOrCurrent(___instanceObserver);
            }
            // Null clears the per-instance observer.
            set { ___instanceObserver = value; }
        }
    }
}
