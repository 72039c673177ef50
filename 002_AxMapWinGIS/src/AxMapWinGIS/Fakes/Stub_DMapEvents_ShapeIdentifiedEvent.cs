namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Stub type of AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent</summary>
    [StubClass(typeof(_DMapEvents_ShapeIdentifiedEvent))]
    [DebuggerDisplay("Stub of _DMapEvents_ShapeIdentifiedEvent")]
    [DebuggerNonUserCode]
    public class Stub_DMapEvents_ShapeIdentifiedEvent : _DMapEvents_ShapeIdentifiedEvent, IStub<_DMapEvents_ShapeIdentifiedEvent>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// Until set, CallBase is false and the null behavior and observer fields defer to the
        /// current ones.
        /// </summary>
        private bool ___callBase;
        private IStubBehavior ___instanceBehavior;
        private IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance</summary>
        public Stub_DMapEvents_ShapeIdentifiedEvent(int layerHandle, int shapeIndex, double pointX, double pointY)
            : base(layerHandle, shapeIndex, pointX, pointY)
        {
            // pointX and pointY are double, so NaN or infinity pass to the base like any other
            // value; layerHandle and shapeIndex are both int and can be swapped unnoticed.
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
                // Instance behavior first, current behavior otherwise.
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
            // Assigning null restores the fallback.
            set { ___instanceObserver = value; }
        }
    }
}
