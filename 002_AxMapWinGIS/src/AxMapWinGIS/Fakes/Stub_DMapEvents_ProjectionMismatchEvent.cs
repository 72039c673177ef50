namespace AxMapWinGIS.Fakes
{
    using MapWinGIS;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_ProjectionMismatchEvent</summary>
    [StubClass(typeof(_DMapEvents_ProjectionMismatchEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_ProjectionMismatchEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_ProjectionMismatchEvent : _DMapEvents_ProjectionMismatchEvent, IStub<_DMapEvents_ProjectionMismatchEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase is false and both getters fall back to the current behavior and observer until
        /// set.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_ProjectionMismatchEvent(int layerHandle, tkMwBoolean cancelAdding, tkMwBoolean reproject)
            : base(layerHandle, cancelAdding, reproject)
        {
            // cancelAdding and reproject are tkMwBoolean, not bool, so a test passes enum members
            // rather than true or false; all three go to the base unchanged and in order.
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
                // Instance behavior wins over the current one.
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
            // Null reinstates the fallback.
            set { ___instanceObserver = value; }
        }
    }
}
