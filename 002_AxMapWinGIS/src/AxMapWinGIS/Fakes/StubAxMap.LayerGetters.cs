/*
 * Overrides the per-layer getters of AxMapWinGIS.AxMap so that a test can replace each one. Every
 * override follows the same path. It first reports the call to the instance observer when one is
 * attached. It then returns the result of its matching delegate field if that field is set.
 * Otherwise it forwards to the real AxMap getter when ___callBase is true, or asks the stub's
 * InstanceBehavior for a result named after the method. Each getter takes one int, which is a
 * layer handle except in get_LayerHandle, where it is a position. The delegate fields, the
 * observer and ___callBase are instance state read on every call, so a test sets them before the
 * code under test runs.
 */
using System;
namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>
        /// Returns the file name for a layer handle, taken from LayerFilenameGetInt32 when a test
        /// has set it. Example: with LayerFilenameGetInt32 = h =&gt; "a.shp" and no observer,
        /// get_LayerFilename(5) skips the observer block, invokes the delegate with 5 and returns
        /// "a.shp" without consulting ___callBase or the base control.
        /// </summary>
        public override string get_LayerFilename(int layerHandle)
        {
            // The observer is read once per call through the IStubObservable interface. When none
            // is attached the whole recording step is skipped, so an unobserved stub costs only
            // this null check.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Declared here but assigned only after the observer step, so the call is recorded
            // before any test delegate runs, and recording is not skipped when a delegate is
            // present.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> callback;
            if ((object)observer != null)
            {
                // The delegate wraps this same override, not the base method, so the observer
                // identifies the call by the stubbed member. Creating it inside the branch avoids
                // the allocation when nothing is observing.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string>(this.get_LayerFilename);
                // Passes AxMap as the declaring type and boxes the int argument so the observer
                // can keep it with the call. Because this happens first, the argument is recorded
                // even if a later step throws.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            // Copying the field into a local before the null test means the value checked is the
            // value invoked. Another thread clearing the field between the two steps therefore
            // cannot cause a call on a null delegate.
            callback = this.LayerFilenameGetInt32;
            if ((object)callback != null)
            {
                // A set delegate wins outright: its return value goes straight back, and neither
                // ___callBase nor the instance behavior is consulted.
                return callback(layerHandle);
            }
            // Reached only when no delegate is set. ___callBase lets a partial stub fall through
            // to the real AxMap getter instead of a canned value.
            if (___callBase)
            {
                // Calls the AxMap implementation directly, so its result, and any exception it
                // raises, reach the caller unchanged.
                return base.get_LayerFilename(layerHandle);
            }
            else
            {
                // The instance behavior decides the outcome from the stub, the return type and the
                // method name string. With the Fakes default-value behavior this gives null for a
                // string; with the not-implemented behavior it throws.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, string>(this, "get_LayerFilename");
            }
        }
        /// <summary>
        /// Maps a position to a handle; this is the one getter here whose argument is a position,
        /// and that same int is what the observer records and what LayerHandleGetInt32 receives.
        /// Stubbing this does not change get_LayerPosition, so a test that needs both directions
        /// sets both delegates to agree, e.g. position 0 to handle 7 here and handle 7 to position
        /// 0 there.
        /// </summary>
        public override int get_LayerHandle(int layerPosition)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int>(this.get_LayerHandle);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerPosition);
            }
            callback = this.LayerHandleGetInt32;
            if ((object)callback != null)
            {
                return callback(layerPosition);
            }
            if (___callBase)
            {
                return base.get_LayerHandle(layerPosition);
            }
            else
            {
                // For an int result, a default-value behavior yields 0.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, int>(this, "get_LayerHandle");
            }
        }
        /// <summary>
        /// Returns the key string for a layer handle through the same observer, delegate, base and
        /// behavior chain. A test that sets LayerKeyGetInt32 = h =&gt; "k" + h gets "k2" for handle
        /// 2; the delegate sees exactly the handle the caller passed, with no check on it.
        /// </summary>
        public override string get_LayerKey(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string>(this.get_LayerKey);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerKeyGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerKey(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, string>(this, "get_LayerKey");
            }
        }
        /// <summary>
        /// Returns the Labels object of a layer. Because the result is a reference type, whatever
        /// the delegate returns, including null, is handed back as is; the stub never wraps or
        /// checks it.
        /// </summary>
        public override global::MapWinGIS.Labels get_LayerLabels(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Labels> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Labels> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Labels>(this.get_LayerLabels);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerLabelsGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerLabels(layerHandle);
            }
            else
            {
                // With a default-value behavior this yields null rather than a Labels instance, so
                // a caller that dereferences the result needs either a delegate or ___callBase.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Labels>(this, "get_LayerLabels");
            }
        }
        /// <summary>
        /// Returns the maximum visible scale as a double. The stub does not relate it to
        /// get_LayerMinVisibleScale, so a test may configure a maximum below the minimum and the
        /// stub returns both unchanged.
        /// </summary>
        public override double get_LayerMaxVisibleScale(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double>(this.get_LayerMaxVisibleScale);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerMaxVisibleScaleGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerMaxVisibleScale(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, double>(this, "get_LayerMaxVisibleScale");
            }
        }
        /// <summary>
        /// Returns the maximum visible zoom as an int, served by LayerMaxVisibleZoomGetInt32. Zoom
        /// and scale getters are independent, so setting this delegate leaves
        /// get_LayerMaxVisibleScale on its own fallback path.
        /// </summary>
        public override int get_LayerMaxVisibleZoom(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int>(this.get_LayerMaxVisibleZoom);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerMaxVisibleZoomGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerMaxVisibleZoom(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, int>(this, "get_LayerMaxVisibleZoom");
            }
        }
        /// <summary>
        /// Returns the minimum visible scale for a handle. Example: with
        /// LayerMinVisibleScaleGetInt32 = h =&gt; 1000.0, every handle, valid or not, yields
        /// 1000.0, because the stub uses the handle only to pass it on.
        /// </summary>
        public override double get_LayerMinVisibleScale(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double>(this.get_LayerMinVisibleScale);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerMinVisibleScaleGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerMinVisibleScale(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, double>(this, "get_LayerMinVisibleScale");
            }
        }
        /// <summary>
        /// Returns the minimum visible zoom. When neither the delegate nor ___callBase applies, the
        /// result comes from the behavior under the name get_LayerMinVisibleZoom, which a
        /// default-value behavior answers with 0.
        /// </summary>
        public override int get_LayerMinVisibleZoom(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int>(this.get_LayerMinVisibleZoom);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerMinVisibleZoomGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerMinVisibleZoom(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, int>(this, "get_LayerMinVisibleZoom");
            }
        }
        /// <summary>
        /// Returns the name of a layer. Trace: with an observer attached, LayerNameGetInt32 = h
        /// =&gt; "roads" and a call with 3, the observer first records AxMap, a delegate to this
        /// method and a boxed 3, and then the delegate returns "roads".
        /// </summary>
        public override string get_LayerName(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string>(this.get_LayerName);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerNameGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerName(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, string>(this, "get_LayerName");
            }
        }
        /// <summary>
        /// Inverse lookup of get_LayerHandle: it takes a handle and returns a position. The two
        /// stubs share no state, so keeping them consistent is up to the test.
        /// </summary>
        public override int get_LayerPosition(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int>(this.get_LayerPosition);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerPositionGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerPosition(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, int>(this, "get_LayerPosition");
            }
        }
        /// <summary>
        /// Returns whether a layer is flagged to be skipped on saving. Under a default-value
        /// behavior a bool result comes back false.
        /// </summary>
        public override bool get_LayerSkipOnSaving(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.get_LayerSkipOnSaving);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerSkipOnSavingGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerSkipOnSaving(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_LayerSkipOnSaving");
            }
        }
        /// <summary>
        /// Returns the visibility flag of a layer. This getter and get_LayerVisibleAtCurrentScale
        /// are served by separate delegates, so a test can report a layer visible here yet hidden
        /// at the current scale.
        /// </summary>
        public override bool get_LayerVisible(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.get_LayerVisible);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerVisibleGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerVisible(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_LayerVisible");
            }
        }
        /// <summary>
        /// Returns whether a layer is visible at the current scale. The stub does not combine
        /// get_LayerVisible with the scale or zoom getters; it returns only what its own delegate,
        /// the base control or the behavior gives.
        /// </summary>
        public override bool get_LayerVisibleAtCurrentScale(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.get_LayerVisibleAtCurrentScale);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.LayerVisibleAtCurrentScaleGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_LayerVisibleAtCurrentScale(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_LayerVisibleAtCurrentScale");
            }
        }
        /// <summary>
        /// Returns the OgrLayer for a handle. As with get_LayerLabels, the reference is passed back
        /// unchanged, so an object a delegate returns twice is the same instance both times.
        /// </summary>
        public override global::MapWinGIS.OgrLayer get_OgrLayer(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.OgrLayer> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.OgrLayer> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.OgrLayer>(this.get_OgrLayer);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.OgrLayerGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_OgrLayer(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.OgrLayer>(this, "get_OgrLayer");
            }
        }
        /// <summary>
        /// Returns the fill drawing flag of a shape layer. ShapeLayerDrawFillGetInt32,
        /// ShapeLayerDrawLineGetInt32 and ShapeLayerDrawPointGetInt32 are independent fields, so
        /// setting one leaves the other two on their own fallback.
        /// </summary>
        public override bool get_ShapeLayerDrawFill(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.get_ShapeLayerDrawFill);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerDrawFillGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerDrawFill(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_ShapeLayerDrawFill");
            }
        }
        /// <summary>
        /// Returns the line drawing flag. The observer records the call under a delegate to this
        /// method, so it can tell this call apart from the fill and point flags even though all
        /// three share the Func&lt;int, bool&gt; type.
        /// </summary>
        public override bool get_ShapeLayerDrawLine(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.get_ShapeLayerDrawLine);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerDrawLineGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerDrawLine(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_ShapeLayerDrawLine");
            }
        }
        /// <summary>
        /// Returns the point drawing flag. ___callBase is read on each call, so toggling it between
        /// calls switches this getter between the real control and the behavior, unless
        /// ShapeLayerDrawPointGetInt32 is set.
        /// </summary>
        public override bool get_ShapeLayerDrawPoint(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.get_ShapeLayerDrawPoint);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerDrawPointGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerDrawPoint(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_ShapeLayerDrawPoint");
            }
        }
        /// <summary>
        /// Returns the fill color. Because Color is a struct, a default-value behavior yields
        /// default(Color) rather than null.
        /// </summary>
        public override global::System.Drawing.Color get_ShapeLayerFillColor(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color>(this.get_ShapeLayerFillColor);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerFillColorGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerFillColor(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Color>(this, "get_ShapeLayerFillColor");
            }
        }
        /// <summary>
        /// Returns the fill stipple as the tkFillStipple enum. A delegate may return any int cast
        /// to the enum, and the stub passes it through without checking that it is a defined
        /// member.
        /// </summary>
        public override global::MapWinGIS.tkFillStipple get_ShapeLayerFillStipple(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkFillStipple> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkFillStipple> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkFillStipple>(this.get_ShapeLayerFillStipple);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerFillStippleGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerFillStipple(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkFillStipple>(this, "get_ShapeLayerFillStipple");
            }
        }
        /// <summary>
        /// Returns fill transparency as a float. The stub enforces no range, so any value a
        /// delegate returns is passed through as is.
        /// </summary>
        public override float get_ShapeLayerFillTransparency(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float>(this.get_ShapeLayerFillTransparency);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerFillTransparencyGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerFillTransparency(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, float>(this, "get_ShapeLayerFillTransparency");
            }
        }
        /// <summary>
        /// Returns the line color. The fill, line, point and stipple colors each have their own
        /// delegate, so a test that sets only ShapeLayerFillColorGetInt32 still sees this getter
        /// fall back.
        /// </summary>
        public override global::System.Drawing.Color get_ShapeLayerLineColor(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color>(this.get_ShapeLayerLineColor);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerLineColorGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerLineColor(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Color>(this, "get_ShapeLayerLineColor");
            }
        }
        /// <summary>
        /// Returns the line stipple enum. Under a default-value behavior the result is the enum's
        /// zero value, whichever member that is.
        /// </summary>
        public override global::MapWinGIS.tkLineStipple get_ShapeLayerLineStipple(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkLineStipple> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkLineStipple> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkLineStipple>(this.get_ShapeLayerLineStipple);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerLineStippleGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerLineStipple(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkLineStipple>(this, "get_ShapeLayerLineStipple");
            }
        }
        /// <summary>
        /// Returns line width as a float. Example: with ShapeLayerLineWidthGetInt32 = h =&gt; h *
        /// 0.5f, handle 4 gives 2.0f, which shows a delegate may derive its answer from the handle.
        /// </summary>
        public override float get_ShapeLayerLineWidth(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float>(this.get_ShapeLayerLineWidth);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerLineWidthGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerLineWidth(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, float>(this, "get_ShapeLayerLineWidth");
            }
        }
        /// <summary>
        /// Returns the point color. When ___callBase is true and no delegate is set, the value
        /// comes from the real AxMap, so the test then depends on the control's state for that
        /// handle.
        /// </summary>
        public override global::System.Drawing.Color get_ShapeLayerPointColor(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color>(this.get_ShapeLayerPointColor);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerPointColorGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerPointColor(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Color>(this, "get_ShapeLayerPointColor");
            }
        }
        /// <summary>
        /// Returns point size as a float. The observer sees the call before the size is produced,
        /// so a delegate that throws still leaves the call recorded.
        /// </summary>
        public override float get_ShapeLayerPointSize(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float>(this.get_ShapeLayerPointSize);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerPointSizeGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerPointSize(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, float>(this, "get_ShapeLayerPointSize");
            }
        }
        /// <summary>
        /// Returns the point type enum. The behavior's Result call is generic over tkPointType, so
        /// a behavior that produces values per type is asked for this enum type rather than for
        /// int.
        /// </summary>
        public override global::MapWinGIS.tkPointType get_ShapeLayerPointType(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkPointType> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkPointType> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.tkPointType>(this.get_ShapeLayerPointType);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerPointTypeGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerPointType(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkPointType>(this, "get_ShapeLayerPointType");
            }
        }
        /// <summary>
        /// Returns the stipple color, in the same order as every other getter: observer first, then
        /// ShapeLayerStippleColorGetInt32, then base or behavior. Nothing here depends on the fill
        /// or line stipple getters.
        /// </summary>
        public override global::System.Drawing.Color get_ShapeLayerStippleColor(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> callback;
            if ((object)observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color> call = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::System.Drawing.Color>(this.get_ShapeLayerStippleColor);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), call, (object)layerHandle);
            }
            callback = this.ShapeLayerStippleColorGetInt32;
            if ((object)callback != null)
            {
                return callback(layerHandle);
            }
            if (___callBase)
            {
                return base.get_ShapeLayerStippleColor(layerHandle);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Color>(this, "get_ShapeLayerStippleColor");
            }
        }
    }
}
