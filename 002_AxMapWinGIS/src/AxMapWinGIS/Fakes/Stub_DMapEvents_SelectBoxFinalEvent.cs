namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_SelectBoxFinalEvent</summary>
    [StubClass(typeof(_DMapEvents_SelectBoxFinalEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_SelectBoxFinalEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_SelectBoxFinalEvent : _DMapEvents_SelectBoxFinalEvent, IStub<_DMapEvents_SelectBoxFinalEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase starts false; until set, the getters return the current behavior and observer.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_SelectBoxFinalEvent(int left, int right, int bottom, int top)
            : base(left, right, bottom, top)
        {
            // Same left, right, bottom, top order as the drag event; the values pass to the base
            // unchanged and no ordering between them is enforced here.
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
                // An instance behavior overrides the current one.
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
            // Assigning null falls back to the current observer.
            set { ___instanceObserver = value; }
        }
    }
}
