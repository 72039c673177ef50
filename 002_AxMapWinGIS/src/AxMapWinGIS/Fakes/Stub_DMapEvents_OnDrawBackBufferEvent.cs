namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent</summary>
    [StubClass(typeof(_DMapEvents_OnDrawBackBufferEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_OnDrawBackBufferEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_OnDrawBackBufferEvent : _DMapEvents_OnDrawBackBufferEvent, IStub<_DMapEvents_OnDrawBackBufferEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase starts false; null behavior and observer fields defer to the current ones.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_OnDrawBackBufferEvent(int backBuffer)
            : base(backBuffer)
        {
            // backBuffer is an int handed to the base as is; nothing in this stub reads or
            // dereferences it.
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
                // Returns this instance's behavior, or the current one if none is set.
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
            // Null makes the getter defer to the current observer again.
            set { ___instanceObserver = value; }
        }
    }
}
