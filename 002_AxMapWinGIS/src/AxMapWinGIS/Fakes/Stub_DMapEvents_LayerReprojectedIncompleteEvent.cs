namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent</summary>
    [StubClass(typeof(_DMapEvents_LayerReprojectedIncompleteEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_LayerReprojectedIncompleteEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_LayerReprojectedIncompleteEvent : _DMapEvents_LayerReprojectedIncompleteEvent, IStub<_DMapEvents_LayerReprojectedIncompleteEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// The behavior and observer start null, so each getter yields the current one until a test
        /// sets a value here; CallBase starts false.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_LayerReprojectedIncompleteEvent(int layerHandle, int numReprojected, int numShapes)
            : base(layerHandle, numReprojected, numShapes)
        {
            // The base receives layerHandle, numReprojected and numShapes in that order, untouched
            // here; all three are int, so swapping the last two compiles without error.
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
                // Per-instance behavior first, the current behavior otherwise.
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
            // A null assignment makes the getter fall back to the current observer again.
            set { ___instanceObserver = value; }
        }
    }
}
