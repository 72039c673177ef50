namespace AxMapWinGIS.Fakes
{
    using MapWinGIS;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_MeasuringChangedEvent</summary>
    [StubClass(typeof(_DMapEvents_MeasuringChangedEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_MeasuringChangedEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_MeasuringChangedEvent : _DMapEvents_MeasuringChangedEvent, IStub<_DMapEvents_MeasuringChangedEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// CallBase starts false; behavior and observer start null and resolve to the current ones
        /// on each read until set.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_MeasuringChangedEvent(tkMeasuringAction action)
            : base(action)
        {
            // action goes to the base as given; C# lets any int be cast to tkMeasuringAction, so a
            // value outside its named members also arrives unchanged.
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
                // The instance value takes precedence over the current behavior.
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
            // Null restores the fallback.
            set { ___instanceObserver = value; }
        }
    }
}
