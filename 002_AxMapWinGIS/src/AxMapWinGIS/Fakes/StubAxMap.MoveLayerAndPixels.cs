/*
 * Overrides a set of AxMap and Control members so a test can replace each one with its own
 * delegate, fall through to the real control, or let a shared behavior object decide the outcome.
 * Every override runs the same chain in the same order. If an instance observer is attached, it is
 * told about the call first. Then a per-member delegate field is checked and invoked when set. If
 * no delegate is set and ___callBase is true, the base implementation runs; otherwise
 * InstanceBehavior supplies the result or handles the void call. Members with ref parameters also
 * let the behavior write those arguments before it produces the return value.
 */
using AxMapWinGIS;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Stubs;

namespace AxMapWinGIS.Fakes
{
  /// <summary>
  /// Stub type of AxMapWinGIS.AxMap
  /// </summary>
  public partial class StubAxMap : AxMap, IStub<AxMap>, IStub, IStubObservable, IPartialStub
  {
    /// <summary>
    /// Read-write property with the full dispatch chain on both accessors; reads are intercepted
    /// through MapUnitsGet and writes through MapUnitsSettkUnitsOfMeasure, so a test can stub one
    /// direction and leave the other on the fallback branches.
    /// </summary>
    public override global::MapWinGIS.tkUnitsOfMeasure MapUnits
    {
      get
      {
        // Both accessors call AttachBackingFieldToMapUnits before the observer and delegate
        // checks; the read-only properties in this class, such as MaxExtents, make no such call.
        this.AttachBackingFieldToMapUnits();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkUnitsOfMeasure> value = null;
        if (observer != null)
        {
          // BindProperty wraps this property's getter (the true argument selects the getter) as a
          // Func, so the observer receives a callable tied to MapUnits; the delegate serves only
          // the Enter notification.
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkUnitsOfMeasure>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkUnitsOfMeasure>), this, typeof(global::AxMapWinGIS.AxMap), "MapUnits", true, typeof(global::MapWinGIS.tkUnitsOfMeasure));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value);
        }
        // Reassigning the same local replaces the observer's delegate with the test-configured
        // one, which is why observing a call never changes which branch runs; a null field falls
        // through to the base or behavior branches.
        value = this.MapUnitsGet;
        if (value != null)
        {
          return value();
        }
        // With ___callBase set and no delegate configured, the real AxMap value is returned, so a
        // test that stubs only other members still sees the control's actual units.
        if (this.___callBase)
        {
          return base.MapUnits;
        }
        else
        {
          // Neither a delegate nor call-base applies, so the instance behavior decides; it is
          // keyed by the accessor name get_MapUnits, which keeps reads distinct from the
          // set_MapUnits key used for writes.
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkUnitsOfMeasure>(this , "get_MapUnits");
        }
      }
      set
      {
        this.AttachBackingFieldToMapUnits();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkUnitsOfMeasure> value_Delegate = null;
        if (observer != null)
        {
          // Passing false binds the setter instead, giving an Action that takes the new units;
          // Enter also receives the incoming value, so the observer can record what was about to
          // be written.
          value_Delegate = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkUnitsOfMeasure>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkUnitsOfMeasure>), this, typeof(global::AxMapWinGIS.AxMap), "MapUnits", false, typeof(global::MapWinGIS.tkUnitsOfMeasure));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, value);
        }
        value_Delegate = this.MapUnitsSettkUnitsOfMeasure;
        if (value_Delegate != null)
        {
          // The return right after this call is what keeps a stubbed write from also reaching
          // base.MapUnits or the behavior.
          value_Delegate(value);
          return;
        }
        if (this.___callBase)
        {
          base.MapUnits = value;
        }
        else
        {
          ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this , "set_MapUnits");
        }
      }
    }
    /// <summary>
    /// Get-only, so MaxExtentsGet is its only interception point and the chain has no write side.
    /// </summary>
    public override global::MapWinGIS.Extents MaxExtents
    {
      get
      {
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents> value = null;
        if (observer != null)
        {
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents>), this, typeof(global::AxMapWinGIS.AxMap), "MaxExtents", true, typeof(global::MapWinGIS.Extents));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value);
        }
        value = this.MaxExtentsGet;
        if (value != null)
        {
          return value();
        }
        if (this.___callBase)
        {
          return base.MaxExtents;
        }
        else
        {
          // The behavior is keyed get_MaxExtents, and whatever Extents object it yields is
          // returned to the caller as is.
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Extents>(this , "get_MaxExtents");
        }
      }
    }
    /// <summary>
    /// Declared on System.Windows.Forms.Control rather than AxMap, which is why BindProperty and
    /// observer.Enter name Control as the owning type here and in MinimumSize.
    /// </summary>
    public override global::System.Drawing.Size MaximumSize
    {
      get
      {
        // As with MapUnits, the read-write accessors call their AttachBackingFieldTo method before
        // anything else.
        this.AttachBackingFieldToMaximumSize();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size> value = null;
        if (observer != null)
        {
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>), this, typeof(global::System.Windows.Forms.Control), "MaximumSize", true, typeof(global::System.Drawing.Size));
          observer.Enter(typeof(global::System.Windows.Forms.Control), value);
        }
        value = this.MaximumSizeGet;
        if (value != null)
        {
          return value();
        }
        if (this.___callBase)
        {
          // Call-base reads the Control's own maximum size.
          return base.MaximumSize;
        }
        else
        {
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Size>(this , "get_MaximumSize");
        }
      }
      set
      {
        this.AttachBackingFieldToMaximumSize();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Size> value_Delegate = null;
        if (observer != null)
        {
          value_Delegate = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Size>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Size>), this, typeof(global::System.Windows.Forms.Control), "MaximumSize", false, typeof(global::System.Drawing.Size));
          observer.Enter(typeof(global::System.Windows.Forms.Control), value_Delegate, value);
        }
        // When MaximumSizeSetSize is set, base.MaximumSize is never assigned, so the control's
        // real size limit stays as it was.
        value_Delegate = this.MaximumSizeSetSize;
        if (value_Delegate != null)
        {
          value_Delegate(value);
          return;
        }
        if (this.___callBase)
        {
          base.MaximumSize = value;
        }
        else
        {
          ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this , "set_MaximumSize");
        }
      }
    }
    /// <summary>
    /// Get-only, like MaxExtents: only MeasuringGet, call-base or the behavior keyed get_Measuring
    /// can produce the Measuring object.
    /// </summary>
    public override global::MapWinGIS.Measuring Measuring
    {
      get
      {
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Measuring> value = null;
        if (observer != null)
        {
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Measuring>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Measuring>), this, typeof(global::AxMapWinGIS.AxMap), "Measuring", true, typeof(global::MapWinGIS.Measuring));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value);
        }
        value = this.MeasuringGet;
        if (value != null)
        {
          return value();
        }
        if (this.___callBase)
        {
          return base.Measuring;
        }
        else
        {
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Measuring>(this , "get_Measuring");
        }
      }
    }
    /// <summary>
    /// Mirrors MaximumSize, including the Control owner type and the backing-field call in both
    /// accessors; its delegates are separate fields, so stubbing one size limit leaves the other on
    /// its own chain.
    /// </summary>
    public override global::System.Drawing.Size MinimumSize
    {
      get
      {
        this.AttachBackingFieldToMinimumSize();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size> value = null;
        if (observer != null)
        {
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>), this, typeof(global::System.Windows.Forms.Control), "MinimumSize", true, typeof(global::System.Drawing.Size));
          observer.Enter(typeof(global::System.Windows.Forms.Control), value);
        }
        value = this.MinimumSizeGet;
        if (value != null)
        {
          return value();
        }
        if (this.___callBase)
        {
          return base.MinimumSize;
        }
        else
        {
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Size>(this , "get_MinimumSize");
        }
      }
      set
      {
        this.AttachBackingFieldToMinimumSize();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Size> value_Delegate = null;
        if (observer != null)
        {
          value_Delegate = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Size>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Size>), this, typeof(global::System.Windows.Forms.Control), "MinimumSize", false, typeof(global::System.Drawing.Size));
          observer.Enter(typeof(global::System.Windows.Forms.Control), value_Delegate, value);
        }
        value_Delegate = this.MinimumSizeSetSize;
        if (value_Delegate != null)
        {
          value_Delegate(value);
          return;
        }
        if (this.___callBase)
        {
          // Call-base writes the real Control minimum size only when no MinimumSizeSetSize
          // delegate was supplied.
          base.MinimumSize = value;
        }
        else
        {
          ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this , "set_MinimumSize");
        }
      }
    }
    /// <summary>
    /// Read-write double property following the MapUnits pattern, with MouseWheelSpeedGet and
    /// MouseWheelSpeedSetDouble as its interception points.
    /// </summary>
    public override double MouseWheelSpeed
    {
      get
      {
        this.AttachBackingFieldToMouseWheelSpeed();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double> value = null;
        if (observer != null)
        {
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double>), this, typeof(global::AxMapWinGIS.AxMap), "MouseWheelSpeed", true, typeof(double));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value);
        }
        value = this.MouseWheelSpeedGet;
        if (value != null)
        {
          return value();
        }
        if (this.___callBase)
        {
          return base.MouseWheelSpeed;
        }
        else
        {
          // With no delegate and no call-base, the speed returned is whatever the behavior yields
          // for get_MouseWheelSpeed.
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, double>(this , "get_MouseWheelSpeed");
        }
      }
      set
      {
        this.AttachBackingFieldToMouseWheelSpeed();
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double> value_Delegate = null;
        if (observer != null)
        {
          value_Delegate = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double>), this, typeof(global::AxMapWinGIS.AxMap), "MouseWheelSpeed", false, typeof(double));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, value);
        }
        value_Delegate = this.MouseWheelSpeedSetDouble;
        if (value_Delegate != null)
        {
          value_Delegate(value);
          return;
        }
        if (this.___callBase)
        {
          base.MouseWheelSpeed = value;
        }
        else
        {
          ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this , "set_MouseWheelSpeed");
        }
      }
    }
    /// <summary>
    /// Methods build the observer delegate from a method group on this instance rather than through
    /// BindProperty; the Func&lt;int, int, bool&gt; type picks out this two-argument override.
    /// </summary>
    public override bool MoveLayer(int initialPosition, int targetPosition)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int, bool> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int, bool>(this.MoveLayer);
        // Both positions go to Enter, so a call such as MoveLayer(3, 0) is reported to the
        // observer with the arguments 3 and 0.
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, initialPosition, targetPosition);
      }
      value_Delegate = this.MoveLayerInt32Int32;
      if (value_Delegate != null)
      {
        // The configured delegate's bool result is returned directly; base.MoveLayer is not called
        // in this case.
        return value_Delegate(initialPosition, targetPosition);
      }
      if (this.___callBase)
      {
        return base.MoveLayer(initialPosition, targetPosition);
      }
      else
      {
        // Method calls are keyed by their plain name, not by a get_ or set_ accessor name.
        return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this , "MoveLayer");
      }
    }
    /// <summary>
    /// Same chain as MoveLayer with a single position. Each single-argument move (bottom, down,
    /// top, up) has its own delegate field, so stubbing one leaves the others on call-base or the
    /// behavior.
    /// </summary>
    public override bool MoveLayerBottom(int initialPosition)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.MoveLayerBottom);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, initialPosition);
      }
      value_Delegate = this.MoveLayerBottomInt32;
      if (value_Delegate != null)
      {
        return value_Delegate(initialPosition);
      }
      if (this.___callBase)
      {
        return base.MoveLayerBottom(initialPosition);
      }
      else
      {
        return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this , "MoveLayerBottom");
      }
    }
    /// <summary>
    /// Delegate field MoveLayerDownInt32; the behavior key is MoveLayerDown.
    /// </summary>
    public override bool MoveLayerDown(int initialPosition)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.MoveLayerDown);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, initialPosition);
      }
      value_Delegate = this.MoveLayerDownInt32;
      if (value_Delegate != null)
      {
        return value_Delegate(initialPosition);
      }
      if (this.___callBase)
      {
        return base.MoveLayerDown(initialPosition);
      }
      else
      {
        return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this , "MoveLayerDown");
      }
    }
    /// <summary>
    /// Delegate field MoveLayerTopInt32; the behavior key is MoveLayerTop.
    /// </summary>
    public override bool MoveLayerTop(int initialPosition)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.MoveLayerTop);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, initialPosition);
      }
      value_Delegate = this.MoveLayerTopInt32;
      if (value_Delegate != null)
      {
        return value_Delegate(initialPosition);
      }
      if (this.___callBase)
      {
        return base.MoveLayerTop(initialPosition);
      }
      else
      {
        return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this , "MoveLayerTop");
      }
    }
    /// <summary>
    /// Delegate field MoveLayerUpInt32; the behavior key is MoveLayerUp.
    /// </summary>
    public override bool MoveLayerUp(int initialPosition)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.MoveLayerUp);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, initialPosition);
      }
      value_Delegate = this.MoveLayerUpInt32;
      if (value_Delegate != null)
      {
        return value_Delegate(initialPosition);
      }
      if (this.___callBase)
      {
        return base.MoveLayerUp(initialPosition);
      }
      else
      {
        return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this , "MoveLayerUp");
      }
    }
    /// <summary>
    /// Returns an int. The projection argument is forwarded unchanged to the delegate or to
    /// base.NewDrawing, and the behavior fallback ignores it.
    /// </summary>
    public override int NewDrawing(global::MapWinGIS.tkDrawReferenceList projection)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkDrawReferenceList, int> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkDrawReferenceList, int>(this.NewDrawing);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, projection);
      }
      value_Delegate = this.NewDrawingtkDrawReferenceList;
      if (value_Delegate != null)
      {
        return value_Delegate(projection);
      }
      if (this.___callBase)
      {
        return base.NewDrawing(projection);
      }
      else
      {
        return ((IStub)this).InstanceBehavior.Result<StubAxMap, int>(this , "NewDrawing");
      }
    }
    /// <summary>
    /// Get-only layer count; under the behavior fallback it is keyed get_NumLayers.
    /// </summary>
    public override int NumLayers
    {
      get
      {
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> value = null;
        if (observer != null)
        {
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(global::AxMapWinGIS.AxMap), "NumLayers", true, typeof(int));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value);
        }
        value = this.NumLayersGet;
        if (value != null)
        {
          return value();
        }
        if (this.___callBase)
        {
          return base.NumLayers;
        }
        else
        {
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, int>(this , "get_NumLayers");
        }
      }
    }
    /// <summary>
    /// Has two ref outputs: a configured delegate receives them by reference, so whatever it writes
    /// to degreesLngX and degreesLatY reaches the caller, as does a call-base conversion.
    /// </summary>
    public override bool PixelToDegrees(double pixelX, double pixelY, ref double degreesLngX, ref double degreesLatY)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, bool> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, bool>(this.PixelToDegrees);
        // Enter receives the current ref values as ordinary arguments, so the observer sees them
        // as they were on entry, not as the chain later sets them.
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, pixelX, pixelY, degreesLngX, degreesLatY);
      }
      value_Delegate = this.PixelToDegreesDoubleDoubleDoubleRefDoubleRef;
      if (value_Delegate != null)
      {
        return value_Delegate(pixelX, pixelY, ref degreesLngX, ref degreesLatY);
      }
      if (this.___callBase)
      {
        return base.PixelToDegrees(pixelX, pixelY, ref degreesLngX, ref degreesLatY);
      }
      else
      {
        // The behavior branch offers each ref argument to ValueAtEnterAndReturn first, longitude
        // then latitude, keyed PixelToDegrees.degreesLngX and PixelToDegrees.degreesLatY. Only
        // after that does it ask for the bool result, so the outputs are settled before the method
        // returns.
        IStubBehavior behavior = ((IStub)this).InstanceBehavior;
        behavior.ValueAtEnterAndReturn<StubAxMap, double>(this , "PixelToDegrees.degreesLngX", ref degreesLngX);
        behavior.ValueAtEnterAndReturn<StubAxMap, double>(this , "PixelToDegrees.degreesLatY", ref degreesLatY);
        return behavior.Result<StubAxMap, bool>(this , "PixelToDegrees");
      }
    }
    /// <summary>
    /// Void counterpart of PixelToDegrees with ref outputs projX and projY, using a RefRefAction
    /// instead of a RefRefFunc.
    /// </summary>
    public override void PixelToProj(double pixelX, double pixelY, ref double projX, ref double projY)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double>(this.PixelToProj);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, pixelX, pixelY, projX, projY);
      }
      value_Delegate = this.PixelToProjDoubleDoubleDoubleRefDoubleRef;
      if (value_Delegate != null)
      {
        // Return after the delegate so neither base.PixelToProj nor the behavior writes to projX
        // or projY a second time.
        value_Delegate(pixelX, pixelY, ref projX, ref projY);
        return;
      }
      if (this.___callBase)
      {
        base.PixelToProj(pixelX, pixelY, ref projX, ref projY);
      }
      else
      {
        // The behavior may fill projX and projY through their dotted keys, and VoidResult then
        // settles the call itself.
        IStubBehavior behavior = ((IStub)this).InstanceBehavior;
        behavior.ValueAtEnterAndReturn<StubAxMap, double>(this , "PixelToProj.projX", ref projX);
        behavior.ValueAtEnterAndReturn<StubAxMap, double>(this , "PixelToProj.projY", ref projY);
        behavior.VoidResult<StubAxMap>(this , "PixelToProj");
      }
    }
    /// <summary>
    /// Get-only double; it follows the same read chain as NumLayers, keyed get_PixelsPerDegree
    /// under the behavior.
    /// </summary>
    public override double PixelsPerDegree
    {
      get
      {
        IStubObserver observer = ((IStubObservable)this).InstanceObserver;
        global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double> value = null;
        if (observer != null)
        {
          value = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double>), this, typeof(global::AxMapWinGIS.AxMap), "PixelsPerDegree", true, typeof(double));
          observer.Enter(typeof(global::AxMapWinGIS.AxMap), value);
        }
        value = this.PixelsPerDegreeGet;
        if (value != null)
        {
          return value();
        }
        if (this.___callBase)
        {
          return base.PixelsPerDegree;
        }
        else
        {
          return ((IStub)this).InstanceBehavior.Result<StubAxMap, double>(this , "get_PixelsPerDegree");
        }
      }
    }
    /// <summary>
    /// The layer handle is forwarded unchanged. The PlacedLabels result comes from the delegate,
    /// the base control, or the behavior keyed PlaceAllMapLabels.
    /// </summary>
    public override global::MapWinGIS.PlacedLabels PlaceAllMapLabels(int layerHandle)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.PlacedLabels> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.PlacedLabels>(this.PlaceAllMapLabels);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, layerHandle);
      }
      value_Delegate = this.PlaceAllMapLabelsInt32;
      if (value_Delegate != null)
      {
        return value_Delegate(layerHandle);
      }
      if (this.___callBase)
      {
        return base.PlaceAllMapLabels(layerHandle);
      }
      else
      {
        return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.PlacedLabels>(this , "PlaceAllMapLabels");
      }
    }
    /// <summary>
    /// Shape matches PixelToDegrees, with projected inputs instead of pixels; the delegate and
    /// call-base receive both ref outputs by reference.
    /// </summary>
    public override bool ProjToDegrees(double projX, double projY, ref double degreesLngX, ref double degreesLatY)
    {
      IStubObserver observer = ((IStubObservable)this).InstanceObserver;
      global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, bool> value_Delegate = null;
      if (observer != null)
      {
        value_Delegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, bool>(this.ProjToDegrees);
        observer.Enter(typeof(global::AxMapWinGIS.AxMap), value_Delegate, projX, projY, degreesLngX, degreesLatY);
      }
      value_Delegate = this.ProjToDegreesDoubleDoubleDoubleRefDoubleRef;
      if (value_Delegate != null)
      {
        return value_Delegate(projX, projY, ref degreesLngX, ref degreesLatY);
      }
      if (this.___callBase)
      {
        return base.ProjToDegrees(projX, projY, ref degreesLngX, ref degreesLatY);
      }
      else
      {
        // Ref outputs are resolved through ValueAtEnterAndReturn under ProjToDegrees.degreesLngX
        // and ProjToDegrees.degreesLatY before the bool result is taken from the behavior.
        IStubBehavior behavior = ((IStub)this).InstanceBehavior;
        behavior.ValueAtEnterAndReturn<StubAxMap, double>(this , "ProjToDegrees.degreesLngX", ref degreesLngX);
        behavior.ValueAtEnterAndReturn<StubAxMap, double>(this , "ProjToDegrees.degreesLatY", ref degreesLatY);
        return behavior.Result<StubAxMap, bool>(this , "ProjToDegrees");
      }
    }
  }
}
