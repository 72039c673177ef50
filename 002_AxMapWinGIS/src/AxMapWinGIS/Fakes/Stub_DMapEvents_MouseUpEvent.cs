namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_MouseUpEvent</summary>
    [StubClass(typeof(_DMapEvents_MouseUpEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_MouseUpEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_MouseUpEvent : _DMapEvents_MouseUpEvent, IStub<_DMapEvents_MouseUpEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase starts false; the two null fields make the getters return the current behavior
        /// and observer.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_MouseUpEvent(short button, short shift, int x, int y)
            : base(button, shift, x, y)
        {
            // Same argument order as the other mouse events, button, shift, x, y, passed to the
            // base unchanged.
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
                // Instance value first, current behavior otherwise.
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
            // Setting null brings back the fallback.
            set { ___instanceObserver = value; }
        }
    }
}
