namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_SelectionChangedEvent</summary>
    [StubClass(typeof(_DMapEvents_SelectionChangedEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_SelectionChangedEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_SelectionChangedEvent : _DMapEvents_SelectionChangedEvent, IStub<_DMapEvents_SelectionChangedEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase is false by default; null behavior and observer fields fall back to the current
        /// ones.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_SelectionChangedEvent(int layerHandle)
            : base(layerHandle)
        {
            // layerHandle is handed to the base unchanged; InitializeStub, called next, has an
            // empty body.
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
                // Returns the behavior set here, else the current one.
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
            // Null restores the fallback to the current observer.
            set { ___instanceObserver = value; }
        }
    }
}
