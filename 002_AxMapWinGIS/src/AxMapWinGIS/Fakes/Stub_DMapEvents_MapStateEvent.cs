namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_MapStateEvent</summary>
    [StubClass(typeof(_DMapEvents_MapStateEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_MapStateEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_MapStateEvent : _DMapEvents_MapStateEvent, IStub<_DMapEvents_MapStateEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase defaults to false and the other two fields to null; null here means the current
        /// behavior or observer is used.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_MapStateEvent(int layerHandle)
            : base(layerHandle)
        {
            // layerHandle passes to the base unchanged; the call that follows runs an empty
            // method.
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
                // Reads the current behavior whenever this instance has none of its own.
                return StubBehaviors.GetValueOrCurrent(___instanceBehavior);
            }
            // Null clears the per-instance behavior.
            set { ___instanceBehavior = value; }
        }

        /// <summary>Gets or sets the instance observer.</summary>
        public IStubObserver InstanceObserver
        {
            get
            {
                // Same fallback rule as InstanceBehavior, applied to the observer.
                return StubObservers.GetValueOrCurrent(___instanceObserver);
            }
            set { ___instanceObserver = value; }
        }
    }
}
