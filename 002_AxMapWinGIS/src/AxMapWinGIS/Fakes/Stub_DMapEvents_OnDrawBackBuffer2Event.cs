namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event</summary>
    [StubClass(typeof(_DMapEvents_OnDrawBackBuffer2Event))]
    [DebuggerDisplay("Stub of _DMapEvents_OnDrawBackBuffer2Event")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_OnDrawBackBuffer2Event : _DMapEvents_OnDrawBackBuffer2Event, IStub<_DMapEvents_OnDrawBackBuffer2Event>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// Until a test sets them, CallBase is false and the behavior and observer resolve to the
        /// current ones.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_OnDrawBackBuffer2Event(int height, int width, int stride, int pixelFormat, int scan0)
            : base(height, width, stride, pixelFormat, scan0)
        {
            // Height comes before width, and both are int, so a swap compiles; all five values,
            // scan0 included, go to the base as plain ints untouched.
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
                // A per-instance behavior overrides the current one.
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
            // Null restores the current observer.
            set { ___instanceObserver = value; }
        }
    }
}
