namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_ShapeHighlightedEvent</summary>
    [StubClass(typeof(_DMapEvents_ShapeHighlightedEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_ShapeHighlightedEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_ShapeHighlightedEvent : _DMapEvents_ShapeHighlightedEvent, IStub<_DMapEvents_ShapeHighlightedEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase starts false; the behavior and observer stay null, and so resolve to the
        /// current ones, until a test assigns them.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_ShapeHighlightedEvent(int layerHandle, int shapeIndex)
            : base(layerHandle, shapeIndex)
        {
            // layerHandle comes first and shapeIndex second; both are int, so swapping them
            // compiles. Both are forwarded unchanged.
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
                // Per-instance behavior wins; otherwise the current one.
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
            // Null reverts to the current observer.
            set { ___instanceObserver = value; }
        }
    }
}
