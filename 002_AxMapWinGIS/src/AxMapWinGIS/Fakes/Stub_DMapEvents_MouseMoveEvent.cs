namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_MouseMoveEvent</summary>
    [StubClass(typeof(_DMapEvents_MouseMoveEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_MouseMoveEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_MouseMoveEvent : _DMapEvents_MouseMoveEvent, IStub<_DMapEvents_MouseMoveEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// Null behavior and observer fields mean the current ones are used; CallBase is false
        /// until set.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_MouseMoveEvent(short button, short shift, int x, int y)
            : base(button, shift, x, y)
        {
            // Arguments reach the base unchanged as button, shift, x, y; because x and y share a
            // type, passing them swapped is not caught.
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
                // Reads through to the current behavior when this stub has none.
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
            // Null clears the per-instance observer.
            set { ___instanceObserver = value; }
        }
    }
}
