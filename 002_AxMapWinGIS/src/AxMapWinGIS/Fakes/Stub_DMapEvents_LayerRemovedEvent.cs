namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_LayerRemovedEvent</summary>
    [StubClass(typeof(_DMapEvents_LayerRemovedEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_LayerRemovedEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_LayerRemovedEvent : _DMapEvents_LayerRemovedEvent, IStub<_DMapEvents_LayerRemovedEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase starts false; the behavior and observer fields start null, so their getters
        /// fall back to the current ones until a test sets them.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_LayerRemovedEvent(int layerHandle, bool fromRemoveAllLayers)
            : base(layerHandle, fromRemoveAllLayers)
        {
            // layerHandle and fromRemoveAllLayers reach the base constructor unchanged;
            // InitializeStub has an empty body, so the stub adds nothing to construction.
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
                // A behavior set on this instance wins; otherwise the current one is returned.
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
            // Assigning null restores the fallback to the current observer.
            set { ___instanceObserver = value; }
        }
    }
}
