namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_LayerReprojectedEvent</summary>
    [StubClass(typeof(_DMapEvents_LayerReprojectedEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_LayerReprojectedEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_LayerReprojectedEvent : _DMapEvents_LayerReprojectedEvent, IStub<_DMapEvents_LayerReprojectedEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// Unset fields mean CallBase is false and both getters below return the current behavior
        /// or observer rather than a per-instance one.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_LayerReprojectedEvent(int layerHandle, bool success)
            : base(layerHandle, success)
        {
            // layerHandle and success are forwarded to the base constructor unchanged and in the
            // same order; the empty InitializeStub adds nothing after them.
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
                // Returns the behavior set on this stub, or the current one when none was set.
                return StubBehaviors.GetValueOrCurrent(___instanceBehavior);
            }
            // Setting null returns this stub to the current behavior.
            set { ___instanceBehavior = value; }
        }

        /// <summary>Gets or sets the instance observer.</summary>
        public IStubObserver InstanceObserver
        {
            get
            {
                return StubObservers.GetValueOrCurrent(___instanceObserver);
            }
            set { ___instanceObserver = value; }
        }
    }
}
