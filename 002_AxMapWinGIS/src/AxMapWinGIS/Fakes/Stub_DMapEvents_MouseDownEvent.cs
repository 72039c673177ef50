namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_MouseDownEvent</summary>
    [StubClass(typeof(_DMapEvents_MouseDownEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_MouseDownEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_MouseDownEvent : _DMapEvents_MouseDownEvent, IStub<_DMapEvents_MouseDownEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// Until set, CallBase is false and the getters fall back to the current behavior and
        /// observer.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_MouseDownEvent(short button, short shift, int x, int y)
            : base(button, shift, x, y)
        {
            // button and shift are short, x and y are int, all forwarded unchanged in that order;
            // mixing up x and y compiles without error.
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
                // Per-instance behavior if set, else the current one.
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
            // Assigning null reverts to the current observer.
            set { ___instanceObserver = value; }
        }
    }
}
