/*
 * Lets tests intercept each map event callback of AxMapEventMulticaster through one uniform
 * dispatch per override. Each override reports the call and its entry argument values to an
 * optional observer. It then runs the matching public delegate field if one is assigned, else the
 * base handler when CallBase is true, else the instance behavior. For handlers with ref
 * parameters, the behavior is asked for each ref value before the void result, so tests can steer
 * flags such as cancel or handled. The delegate fields, CallBase, and the behavior and observer
 * fields form the per-instance state a test sets before events are raised.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Delegates;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System;
    using System.Drawing.Design;
    using System.Windows.Forms;


    /// <summary>Stub type of AxMapWinGIS.AxMapEventMulticaster</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Stub of AxMapEventMulticaster")]
    [global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClassAttribute(typeof(global::AxMapWinGIS.AxMapEventMulticaster))]
    public class StubAxMapEventMulticaster : global::AxMapWinGIS.AxMapEventMulticaster, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMapEventMulticaster>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>Sets the stub of AxMapEventMulticaster.AfterDrawing(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean> AfterDrawingInt32Int32Int32Int32Int32tkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.AfterLayers(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean> AfterLayersInt32Int32Int32Int32Int32tkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.AfterShapeEdit(MapWinGIS.tkUndoOperation operation, Int32 layerHandle, Int32 shapeIndex)</summary>
        public FakesDelegates.Action<global::MapWinGIS.tkUndoOperation, int, int> AfterShapeEdittkUndoOperationInt32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.BackgroundLoadingFinished(Int32 taskId, Int32 layerHandle, Int32 numFeatures, Int32 numLoaded)</summary>
        public FakesDelegates.Action<int, int, int, int> BackgroundLoadingFinishedInt32Int32Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.BackgroundLoadingStarted(Int32 taskId, Int32 layerHandle)</summary>
        public FakesDelegates.Action<int, int> BackgroundLoadingStartedInt32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeDeleteShape(MapWinGIS.tkDeleteTarget target, ref MapWinGIS.tkMwBoolean cancel)</summary>
        public FakesDelegates.RefAction<global::MapWinGIS.tkDeleteTarget, global::MapWinGIS.tkMwBoolean> BeforeDeleteShapetkDeleteTargettkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeDrawing(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean> BeforeDrawingInt32Int32Int32Int32Int32tkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeLayers(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean> BeforeLayersInt32Int32Int32Int32Int32tkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeShapeEdit(Int32 layerHandle, Int32 shapeIndex, ref MapWinGIS.tkMwBoolean cancel)</summary>
        public FakesDelegates.RefAction<int, int, global::MapWinGIS.tkMwBoolean> BeforeShapeEditInt32Int32tkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeVertexDigitized(ref Double pointX, ref Double pointY, Int32 selectedVertex)</summary>
        public AxMapWinGISDelegates.Ref0Ref1Action3<double, double, int> BeforeVertexDigitizedDoubleRefDoubleRefInt32;

        /// <summary>Sets the stub of AxMapEventMulticaster.ChooseLayer(Double xProj, Double yProj, ref Int32 layerHandle)</summary>
        public FakesDelegates.RefAction<double, double, int> ChooseLayerDoubleDoubleInt32Ref;

        /// <summary>Sets the stub of AxMapEventMulticaster.DblClick()</summary>
        public FakesDelegates.Action DblClick01;

        /// <summary>Sets the stub of AxMapEventMulticaster.ExtentsChanged()</summary>
        public FakesDelegates.Action ExtentsChanged01;

        /// <summary>Sets the stub of AxMapEventMulticaster.FileDropped(String filename)</summary>
        public FakesDelegates.Action<string> FileDroppedString;

        /// <summary>Sets the stub of AxMapEventMulticaster.GridOpened(Int32 layerHandle, String gridFilename, Int32 bandIndex, Boolean isUsingProxy)</summary>
        public FakesDelegates.Action<int, string, int, bool> GridOpenedInt32StringInt32Boolean;

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerAdded(Int32 layerHandle)</summary>
        public FakesDelegates.Action<int> LayerAddedInt32;

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerProjectionIsEmpty(Int32 layerHandle, ref MapWinGIS.tkMwBoolean cancelAdding)</summary>
        public FakesDelegates.RefAction<int, global::MapWinGIS.tkMwBoolean> LayerProjectionIsEmptyInt32tkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerRemoved(Int32 layerHandle, Boolean fromRemoveAllLayers)</summary>
        public FakesDelegates.Action<int, bool> LayerRemovedInt32Boolean;

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerReprojectedIncomplete(Int32 layerHandle, Int32 numReprojected, Int32 numShapes)</summary>
        public FakesDelegates.Action<int, int, int> LayerReprojectedIncompleteInt32Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerReprojected(Int32 layerHandle, Boolean success)</summary>
        public FakesDelegates.Action<int, bool> LayerReprojectedInt32Boolean;

        /// <summary>Sets the stub of AxMapEventMulticaster.MapState(Int32 layerHandle)</summary>
        public FakesDelegates.Action<int> MapStateInt32;

        /// <summary>Sets the stub of AxMapEventMulticaster.MeasuringChanged(MapWinGIS.tkMeasuringAction action)</summary>
        public FakesDelegates.Action<global::MapWinGIS.tkMeasuringAction> MeasuringChangedtkMeasuringAction;

        /// <summary>Sets the stub of AxMapEventMulticaster.MouseDown(Int16 button, Int16 shift, Int32 x, Int32 y)</summary>
        public FakesDelegates.Action<short, short, int, int> MouseDownInt16Int16Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.MouseMove(Int16 button, Int16 shift, Int32 x, Int32 y)</summary>
        public FakesDelegates.Action<short, short, int, int> MouseMoveInt16Int16Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.MouseUp(Int16 button, Int16 shift, Int32 x, Int32 y)</summary>
        public FakesDelegates.Action<short, short, int, int> MouseUpInt16Int16Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.OnDrawBackBuffer2(Int32 height, Int32 width, Int32 stride, Int32 pixelFormat, Int32 scan0)</summary>
        public FakesDelegates.Action<int, int, int, int, int> OnDrawBackBuffer2Int32Int32Int32Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.OnDrawBackBuffer(Int32 backBuffer)</summary>
        public FakesDelegates.Action<int> OnDrawBackBufferInt32;

        /// <summary>Sets the stub of AxMapEventMulticaster.ProjectionChanged()</summary>
        public FakesDelegates.Action ProjectionChanged01;

        /// <summary>Sets the stub of AxMapEventMulticaster.ProjectionMismatch(Int32 layerHandle, ref MapWinGIS.tkMwBoolean cancelAdding, ref MapWinGIS.tkMwBoolean reproject)</summary>
        public FakesDelegates.RefRefAction<int, global::MapWinGIS.tkMwBoolean, global::MapWinGIS.tkMwBoolean> ProjectionMismatchInt32tkMwBooleanReftkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.SelectBoxDrag(Int32 left, Int32 right, Int32 bottom, Int32 top)</summary>
        public FakesDelegates.Action<int, int, int, int> SelectBoxDragInt32Int32Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.SelectBoxFinal(Int32 left, Int32 right, Int32 bottom, Int32 top)</summary>
        public FakesDelegates.Action<int, int, int, int> SelectBoxFinalInt32Int32Int32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.SelectionChanged(Int32 layerHandle)</summary>
        public FakesDelegates.Action<int> SelectionChangedInt32;

        /// <summary>Sets the stub of AxMapEventMulticaster.ShapeHighlighted(Int32 layerHandle, Int32 shapeIndex)</summary>
        public FakesDelegates.Action<int, int> ShapeHighlightedInt32Int32;

        /// <summary>Sets the stub of AxMapEventMulticaster.ShapeIdentified(Int32 layerHandle, Int32 shapeIndex, Double pointX, Double pointY)</summary>
        public FakesDelegates.Action<int, int, double, double> ShapeIdentifiedInt32Int32DoubleDouble;

        /// <summary>Sets the stub of AxMapEventMulticaster.ShapeValidationFailed(String errorMessage)</summary>
        public FakesDelegates.Action<string> ShapeValidationFailedString;

        /// <summary>Sets the stub of AxMapEventMulticaster.SnapPointFound(Double pointX, Double pointY, ref Double snappedX, ref Double snappedY)</summary>
        public FakesDelegates.RefRefAction<double, double, double, double> SnapPointFoundDoubleDoubleDoubleRefDoubleRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.SnapPointRequested(Double pointX, Double pointY, ref Double snappedX, ref Double snappedY, ref MapWinGIS.tkMwBoolean isFound, ref MapWinGIS.tkMwBoolean isFinal)</summary>
        public AxMapWinGISDelegates.Ref2Ref3Ref4Ref5Action6<double, double, double, double, global::MapWinGIS.tkMwBoolean, global::MapWinGIS.tkMwBoolean> SnapPointRequestedDoubleDoubleDoubleRefDoubleReftkMwBooleanReftkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.TilesLoaded(Boolean snapShot, String key, Boolean fromCache)</summary>
        public FakesDelegates.Action<bool, string, bool> TilesLoadedBooleanStringBoolean;

        /// <summary>Sets the stub of AxMapEventMulticaster.UndoListChanged()</summary>
        public FakesDelegates.Action UndoListChanged01;

        /// <summary>Sets the stub of AxMapEventMulticaster.ValidateShape(Int32 layerHandle, MapWinGIS.Shape shape, ref MapWinGIS.tkMwBoolean cancel)</summary>
        public FakesDelegates.RefAction<int, global::MapWinGIS.Shape, global::MapWinGIS.tkMwBoolean> ValidateShapeInt32ShapetkMwBooleanRef;

        /// <summary>Sets the stub of AxMapEventMulticaster.VertexAdded(Double pointX, Double pointY)</summary>
        public FakesDelegates.Action<double, double> VertexAddedDoubleDouble;

        /// <summary>
        /// Backing store for InstanceBehavior. It stays null until a test assigns a behavior, and
        /// while it is null the getter falls back to the library's current default. This means a
        /// stub built with no setup still has a fallback for every override that has neither a
        /// delegate nor CallBase.
        /// </summary>
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;

        /// <summary>
        /// Backing store for InstanceObserver. It stays null until set, and the getter then falls
        /// back to the library's current observer. Every override null-checks the observer it reads
        /// before calling Enter.
        /// </summary>
        private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;

        /// <summary>Initializes a new instance of the <see cref="StubAxMapEventMulticaster"/> class.</summary>
        public StubAxMapEventMulticaster(global::AxMapWinGIS.AxMap parent)
            : base(parent)
        {
            // Runs after the base constructor has received parent. Its body is empty, so
            // construction adds no state: every delegate field starts null and CallBase starts
            // false, which sends each call to the instance behavior until the test configures the
            // stub.
            InitializeStub();
        }
        /// <summary>Sets the stub of AxMapEventMulticaster.AfterDrawing(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public override void AfterDrawing(int hDC, int xMin, int xMax, int yMin, int yMax, ref global::MapWinGIS.tkMwBoolean handled)
        {
            // Read through IStubObservable before any dispatch happens. A recording observer
            // therefore sees the call even when the replacement delegate or the base method then
            // throws.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Enter receives handled by value, so the observer records the value it had on entry,
            // not whatever the replacement, base or behavior writes back afterwards. The method
            // group this.AfterDrawing tells the observer which override was hit.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(this.AfterDrawing), hDC, xMin, xMax, yMin, yMax, handled);
            // The field is copied into a local once, so the null test and the invocation use the
            // same delegate even if a test reassigns or clears the field between the two.
            var call1Replacement = AfterDrawingInt32Int32Int32Int32Int32tkMwBooleanRef;
            // Dispatch order is fixed: an assigned delegate wins, then CallBase, then the instance
            // behavior. For example, with the delegate set and CallBase true, only the delegate
            // runs and base.AfterDrawing is skipped.
            if (null != call1Replacement)
                call1Replacement(hDC, xMin, xMax, yMin, yMax, ref handled);
            else if (this.CallBase)
                base.AfterDrawing(hDC, xMin, xMax, yMin, yMax, ref handled);
            else
            {
                // Read once, so the value request and the void result go to the same behavior
                // object even if InstanceBehavior is reassigned between them.
                var behavior = this.InstanceBehavior;
                // The key "AfterDrawing.handled" names the ref parameter, so the behavior can
                // choose what handled carries back. Because handled is a ref, anything the
                // behavior writes lands in the caller's variable at once, before VoidResult runs.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "AfterDrawing.handled", ref handled);
                // Comes last, after every ref parameter has been offered to the behavior. Whether
                // this returns quietly or throws depends on the behavior in use.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "AfterDrawing");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.AfterLayers(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public override void AfterLayers(int hDC, int xMin, int xMax, int yMin, int yMax, ref global::MapWinGIS.tkMwBoolean handled)
        {
            // Fetched through IStubObservable on every call rather than cached, so an observer
            // attached midway through a test starts recording from the next AfterLayers event.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The five ints and handled are passed as entry values. An observer sees handled as it
            // arrived, even if a replacement later changes it.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(this.AfterLayers), hDC, xMin, xMax, yMin, yMax, handled);
            // The local copy keeps the null check and the call consistent. A test that clears the
            // field afterwards only affects later AfterLayers events.
            var call1Replacement = AfterLayersInt32Int32Int32Int32Int32tkMwBooleanRef;
            // A non-null delegate fully replaces AfterLayers: neither the base handler nor the
            // behavior runs, and handled keeps whatever the delegate assigns.
            if (null != call1Replacement)
                call1Replacement(hDC, xMin, xMax, yMin, yMax, ref handled);
            else if (this.CallBase)
                base.AfterLayers(hDC, xMin, xMax, yMin, yMax, ref handled);
            else
            {
                // Reached only when no delegate is set and CallBase is false, which is the state
                // right after construction.
                var behavior = this.InstanceBehavior;
                // The behavior gets one chance to set handled. The key combines the method name
                // and the parameter name, so the AfterLayers and AfterDrawing keys stay distinct
                // even though their signatures match.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "AfterLayers.handled", ref handled);
                // Reported after handled has been written. Even if this call throws, the caller's
                // handled variable already holds the behavior's value.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "AfterLayers");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.AfterShapeEdit(MapWinGIS.tkUndoOperation operation, Int32 layerHandle, Int32 shapeIndex)</summary>
        public override void AfterShapeEdit(global::MapWinGIS.tkUndoOperation operation, int layerHandle, int shapeIndex)
        {
            // AfterShapeEdit has no ref parameters, so this path only records and dispatches, and
            // nothing flows back to the caller through arguments.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The operation, layer handle and shape index are recorded exactly as passed. For
            // example, a call with layerHandle 3 and shapeIndex 10 is logged with those two
            // numbers.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkUndoOperation, int, int>(this.AfterShapeEdit), operation, layerHandle, shapeIndex);
            // Captured once, so a concurrent reassignment cannot turn the checked delegate into a
            // null at invocation time.
            var call1Replacement = AfterShapeEdittkUndoOperationInt32Int32;
            // When a delegate is assigned, base.AfterShapeEdit is never reached even with CallBase
            // true. With neither set, only the behavior's void result runs, because there is no
            // ref value to supply.
            if (null != call1Replacement)
                call1Replacement(operation, layerHandle, shapeIndex);
            else if (this.CallBase)
                base.AfterShapeEdit(operation, layerHandle, shapeIndex);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "AfterShapeEdit");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.BackgroundLoadingFinished(Int32 taskId, Int32 layerHandle, Int32 numFeatures, Int32 numLoaded)</summary>
        public override void BackgroundLoadingFinished(int taskId, int layerHandle, int numFeatures, int numLoaded)
        {
            // Same observer lookup as the other overrides. It happens before the four counts reach
            // any handler, so a throwing handler cannot hide the call from the observer.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // taskId, layerHandle, numFeatures and numLoaded are forwarded unchanged. The observer
            // does no arithmetic on them, so a call with 100 features and 40 loaded is logged as
            // 100 and 40.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int>(this.BackgroundLoadingFinished), taskId, layerHandle, numFeatures, numLoaded);
            // Local copy of the test delegate for BackgroundLoadingFinished, read exactly once per
            // call.
            var call1Replacement = BackgroundLoadingFinishedInt32Int32Int32Int32;
            // A delegate set here takes priority over CallBase. Assigning null restores the
            // CallBase or behavior path for the next call.
            if (null != call1Replacement)
                call1Replacement(taskId, layerHandle, numFeatures, numLoaded);
            else if (this.CallBase)
                base.BackgroundLoadingFinished(taskId, layerHandle, numFeatures, numLoaded);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "BackgroundLoadingFinished");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.BackgroundLoadingStarted(Int32 taskId, Int32 layerHandle)</summary>
        public override void BackgroundLoadingStarted(int taskId, int layerHandle)
        {
            // The observer is consulted before BackgroundLoadingStarted does anything else, so the
            // start and finish events are recorded in the order the caller raised them.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Only the task id and layer handle are recorded. There is nothing returned to
            // capture.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int>(this.BackgroundLoadingStarted), taskId, layerHandle);
            // Snapshot of the delegate, so the check and the call see the same value.
            var call1Replacement = BackgroundLoadingStartedInt32Int32;
            // The three branches are exclusive: exactly one of the delegate, the base method or
            // the behavior's void result runs for each call.
            if (null != call1Replacement)
                call1Replacement(taskId, layerHandle);
            else if (this.CallBase)
                base.BackgroundLoadingStarted(taskId, layerHandle);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "BackgroundLoadingStarted");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeDeleteShape(MapWinGIS.tkDeleteTarget target, ref MapWinGIS.tkMwBoolean cancel)</summary>
        public override void BeforeDeleteShape(global::MapWinGIS.tkDeleteTarget target, ref global::MapWinGIS.tkMwBoolean cancel)
        {
            // BeforeDeleteShape carries a ref cancel flag, so unlike the plain events its fallback
            // below also asks the behavior for a value.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // cancel is recorded with its incoming value. Any decision the handler makes about
            // cancelling is visible only through the caller's ref variable, not in this log entry.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<global::MapWinGIS.tkDeleteTarget, global::MapWinGIS.tkMwBoolean>(this.BeforeDeleteShape), target, cancel);
            // The local keeps the dispatch stable if the field changes during the call.
            var call1Replacement = BeforeDeleteShapetkDeleteTargettkMwBooleanRef;
            // A test can force a cancel decision by assigning a delegate that sets cancel. Because
            // cancel is passed by ref, the assignment reaches the caller directly.
            if (null != call1Replacement)
                call1Replacement(target, ref cancel);
            else if (this.CallBase)
                base.BeforeDeleteShape(target, ref cancel);
            else
            {
                // One behavior instance serves both the cancel request and the void result.
                var behavior = this.InstanceBehavior;
                // The key "BeforeDeleteShape.cancel" lets a behavior return a chosen flag. If the
                // behavior leaves it alone, cancel keeps the caller's incoming value.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "BeforeDeleteShape.cancel", ref cancel);
                // Runs after cancel has been settled, so cancel holds its final value before this
                // call can throw.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "BeforeDeleteShape");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeDrawing(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public override void BeforeDrawing(int hDC, int xMin, int xMax, int yMin, int yMax, ref global::MapWinGIS.tkMwBoolean handled)
        {
            // BeforeDrawing mirrors AfterDrawing. The two differ only in their delegate field and
            // behavior keys, so stubbing one leaves the other on its own path.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The device context handle and the four bounds are logged as integers, together with
            // handled as it was on entry.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(this.BeforeDrawing), hDC, xMin, xMax, yMin, yMax, handled);
            // Read once, so clearing BeforeDrawingInt32Int32Int32Int32Int32tkMwBooleanRef mid-call
            // cannot cause a null invocation.
            var call1Replacement = BeforeDrawingInt32Int32Int32Int32Int32tkMwBooleanRef;
            // With a delegate, the test alone decides handled. Without one, CallBase hands the
            // decision to the real handler.
            if (null != call1Replacement)
                call1Replacement(hDC, xMin, xMax, yMin, yMax, ref handled);
            else if (this.CallBase)
                base.BeforeDrawing(hDC, xMin, xMax, yMin, yMax, ref handled);
            else
            {
                // Fallback path for when neither a delegate nor CallBase is configured.
                var behavior = this.InstanceBehavior;
                // The key "BeforeDrawing.handled" is distinct from the AfterDrawing and
                // BeforeLayers keys, so a behavior can answer each event differently.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "BeforeDrawing.handled", ref handled);
                // The void result comes after the ref value. Reversing the two would let a
                // throwing behavior skip setting handled.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "BeforeDrawing");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeLayers(Int32 hDC, Int32 xMin, Int32 xMax, Int32 yMin, Int32 yMax, ref MapWinGIS.tkMwBoolean handled)</summary>
        public override void BeforeLayers(int hDC, int xMin, int xMax, int yMin, int yMax, ref global::MapWinGIS.tkMwBoolean handled)
        {
            // BeforeLayers shares the shape of BeforeDrawing. The observer call distinguishes them
            // by the method group passed as the second argument.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Logs hDC, xMin, xMax, yMin and yMax plus handled. For example, bounds of 0, 800, 0,
            // 600 appear in that parameter order: x pair first, then y pair.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(this.BeforeLayers), hDC, xMin, xMax, yMin, yMax, handled);
            // Single read of the replacement field for this call.
            var call1Replacement = BeforeLayersInt32Int32Int32Int32Int32tkMwBooleanRef;
            // A replacement that ignores handled leaves the caller's value unchanged, since
            // nothing else writes it on this branch.
            if (null != call1Replacement)
                call1Replacement(hDC, xMin, xMax, yMin, yMax, ref handled);
            else if (this.CallBase)
                base.BeforeLayers(hDC, xMin, xMax, yMin, yMax, ref handled);
            else
            {
                // Reached only when no delegate is set and CallBase is false.
                var behavior = this.InstanceBehavior;
                // Requests a value for handled under the key "BeforeLayers.handled" before any
                // result is produced.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "BeforeLayers.handled", ref handled);
                // Ends the fallback. Only the behavior decides whether this throws.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "BeforeLayers");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeShapeEdit(Int32 layerHandle, Int32 shapeIndex, ref MapWinGIS.tkMwBoolean cancel)</summary>
        public override void BeforeShapeEdit(int layerHandle, int shapeIndex, ref global::MapWinGIS.tkMwBoolean cancel)
        {
            // BeforeShapeEdit passes layerHandle and shapeIndex by value and only cancel by ref,
            // so cancel is the only thing a handler can hand back.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // For example, an edit on layer 2, shape 5 is logged as 2, 5 and the entry value of
            // cancel.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, global::MapWinGIS.tkMwBoolean>(this.BeforeShapeEdit), layerHandle, shapeIndex, cancel);
            // The local guards the dispatch against the field being changed while the call is in
            // progress.
            var call1Replacement = BeforeShapeEditInt32Int32tkMwBooleanRef;
            // A delegate here can veto an edit by setting cancel. The base handler and the
            // behavior are both skipped.
            if (null != call1Replacement)
                call1Replacement(layerHandle, shapeIndex, ref cancel);
            else if (this.CallBase)
                base.BeforeShapeEdit(layerHandle, shapeIndex, ref cancel);
            else
            {
                // Fallback used while the stub is unconfigured for this event.
                var behavior = this.InstanceBehavior;
                // Only cancel is requested from the behavior. layerHandle and shapeIndex are
                // inputs and are never written.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "BeforeShapeEdit.cancel", ref cancel);
                // Issued after cancel is settled, matching the order used by every ref-carrying
                // override here.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "BeforeShapeEdit");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.BeforeVertexDigitized(ref Double pointX, ref Double pointY, Int32 selectedVertex)</summary>
        public override void BeforeVertexDigitized(ref double pointX, ref double pointY, int selectedVertex)
        {
            // BeforeVertexDigitized is the only override whose first two parameters are both ref,
            // so it uses a dedicated delegate type instead of a FakesDelegates one.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // pointX and pointY are logged at their entry values. An adjustment made by the
            // handler is seen only by the caller.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action3<double, double, int>(this.BeforeVertexDigitized), pointX, pointY, selectedVertex);
            // The field type Ref0Ref1Action3 matches this signature: its first two arguments are
            // passed by ref and the third by value.
            var call1Replacement = BeforeVertexDigitizedDoubleRefDoubleRefInt32;
            // A delegate can move the digitized point by writing pointX and pointY. selectedVertex
            // is read-only to it.
            if (null != call1Replacement)
                call1Replacement(ref pointX, ref pointY, selectedVertex);
            else if (this.CallBase)
                base.BeforeVertexDigitized(ref pointX, ref pointY, selectedVertex);
            else
            {
                // Fallback for the unconfigured case, one behavior for all three requests.
                var behavior = this.InstanceBehavior;
                // pointX is requested first under its own key, so a behavior can adjust X
                // independently of Y.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, double>(this, "BeforeVertexDigitized.pointX", ref pointX);
                // pointY follows. Both coordinates are written back to the caller before the void
                // result.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, double>(this, "BeforeVertexDigitized.pointY", ref pointY);
                // Closes the fallback once both coordinates have been offered to the behavior.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "BeforeVertexDigitized");
            }
        }

        /// <summary>Gets or sets a value that indicates if the base method should be called instead of the fallback behavior</summary>
        public bool CallBase { get; set; }

        /// <summary>Sets the stub of AxMapEventMulticaster.ChooseLayer(Double xProj, Double yProj, ref Int32 layerHandle)</summary>
        public override void ChooseLayer(double xProj, double yProj, ref int layerHandle)
        {
            // ChooseLayer hands back an int through layerHandle instead of a flag, so the fallback
            // asks the behavior for an int.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // xProj and yProj are logged with the caller's initial layerHandle, not the one chosen
            // by the handler.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<double, double, int>(this.ChooseLayer), xProj, yProj, layerHandle);
            // One read of the ChooseLayer replacement per call.
            var call1Replacement = ChooseLayerDoubleDoubleInt32Ref;
            // A test delegate can pick a layer by assigning layerHandle. For example, setting it
            // to 4 makes the caller receive 4.
            if (null != call1Replacement)
                call1Replacement(xProj, yProj, ref layerHandle);
            else if (this.CallBase)
                base.ChooseLayer(xProj, yProj, ref layerHandle);
            else
            {
                // Used only while neither a delegate nor CallBase is set.
                var behavior = this.InstanceBehavior;
                // The behavior supplies layerHandle under "ChooseLayer.layerHandle". If it
                // declines, the caller's initial value is kept.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, int>(this, "ChooseLayer.layerHandle", ref layerHandle);
                // Finishes the fallback after the chosen handle is written.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ChooseLayer");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.DblClick()</summary>
        public override void DblClick()
        {
            // DblClick has no parameters, so the observer entry carries only the declaring type
            // and the method group.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Passing no arguments to Enter matches the empty signature of DblClick.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.DblClick));
            // Stores DblClick01 in a local before testing it.
            var call1Replacement = DblClick01;
            // A delegate turns the double-click into test code. Without one, CallBase decides
            // whether the real handler runs.
            if (null != call1Replacement)
                call1Replacement();
            else if (this.CallBase)
                base.DblClick();
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "DblClick");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.ExtentsChanged()</summary>
        public override void ExtentsChanged()
        {
            // ExtentsChanged, like DblClick, is a parameterless notification, so only the fact of
            // the call is recorded.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // There are no arguments to record, only that the event happened.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.ExtentsChanged));
            // Local copy of ExtentsChanged01 for a consistent check and call.
            var call1Replacement = ExtentsChanged01;
            // An assigned delegate suppresses both the base handler and the behavior for this
            // event.
            if (null != call1Replacement)
                call1Replacement();
            else if (this.CallBase)
                base.ExtentsChanged();
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ExtentsChanged");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.FileDropped(String filename)</summary>
        public override void FileDropped(string filename)
        {
            // FileDropped takes a string that is passed through unchanged, including null if the
            // caller passes null.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The file name is logged exactly as received.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string>(this.FileDropped), filename);
            // One read of FileDroppedString.
            var call1Replacement = FileDroppedString;
            // The delegate, if any, receives filename as is. Nothing here validates or normalizes
            // it.
            if (null != call1Replacement)
                call1Replacement(filename);
            else if (this.CallBase)
                base.FileDropped(filename);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "FileDropped");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.GridOpened(Int32 layerHandle, String gridFilename, Int32 bandIndex, Boolean isUsingProxy)</summary>
        public override void GridOpened(int layerHandle, string gridFilename, int bandIndex, bool isUsingProxy)
        {
            // GridOpened mixes int, string and bool arguments, all passed by value, so nothing is
            // written back.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Records layerHandle, gridFilename, bandIndex and isUsingProxy in declaration order,
            // for example 1, a file name, 0 and false.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string, int, bool>(this.GridOpened), layerHandle, gridFilename, bandIndex, isUsingProxy);
            // Snapshot of the GridOpened replacement delegate.
            var call1Replacement = GridOpenedInt32StringInt32Boolean;
            // Priority is delegate, then CallBase, then the behavior's void result, with exactly
            // one of them running.
            if (null != call1Replacement)
                call1Replacement(layerHandle, gridFilename, bandIndex, isUsingProxy);
            else if (this.CallBase)
                base.GridOpened(layerHandle, gridFilename, bandIndex, isUsingProxy);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "GridOpened");
        }

        /// <summary>
        /// Empty, so it leaves every field at its default. The constructor calls it once, after the
        /// base constructor has run.
        /// </summary>
        void InitializeStub()
        {
        }

        /// <summary>Gets or sets the instance behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior
        {
            // Never returns the raw field when it is null, so callers of InstanceBehavior can use
            // the result without a null check.
            get
            {
                // Returns the field when a test has set one, otherwise the library's current
                // default behavior. Setting the property back to null therefore restores that
                // default.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(this.___instanceBehavior);
            }
            // Assigning a behavior here affects only this stub instance, not other stubs.
            set
            {
                // Stored as is, including null, which the getter treats as "use the current
                // default".
                this.___instanceBehavior = value;
            }
        }

        /// <summary>Gets or sets the instance observer.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver
        {
            // Unlike InstanceBehavior, the overrides still null-check the value this produces
            // before using it.
            get
            {
                // Returns the instance observer when set, otherwise the library's current one,
                // which may be null when no observer is active.
                return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(this.___instanceObserver);
            }
            // Setting an observer makes every later override call report through Enter before
            // dispatching.
            set
            {
                // Kept per instance. A null assignment hands observation back to the library-wide
                // fallback.
                this.___instanceObserver = value;
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerAdded(Int32 layerHandle)</summary>
        public override void LayerAdded(int layerHandle)
        {
            // LayerAdded carries one handle by value. It is recorded before any handler sees it.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // For example, adding layer 7 logs a single argument, 7.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>(this.LayerAdded), layerHandle);
            // Local copy of LayerAddedInt32.
            var call1Replacement = LayerAddedInt32;
            // With no delegate and CallBase false, only the behavior's void result runs.
            if (null != call1Replacement)
                call1Replacement(layerHandle);
            else if (this.CallBase)
                base.LayerAdded(layerHandle);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "LayerAdded");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerProjectionIsEmpty(Int32 layerHandle, ref MapWinGIS.tkMwBoolean cancelAdding)</summary>
        public override void LayerProjectionIsEmpty(int layerHandle, ref global::MapWinGIS.tkMwBoolean cancelAdding)
        {
            // LayerProjectionIsEmpty returns a cancelAdding flag by ref, so its fallback includes
            // a value request.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // cancelAdding is recorded at its entry value alongside layerHandle.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, global::MapWinGIS.tkMwBoolean>(this.LayerProjectionIsEmpty), layerHandle, cancelAdding);
            // Single read of the replacement for this call.
            var call1Replacement = LayerProjectionIsEmptyInt32tkMwBooleanRef;
            // A delegate can refuse the layer by setting cancelAdding, which updates the caller's
            // variable directly.
            if (null != call1Replacement)
                call1Replacement(layerHandle, ref cancelAdding);
            else if (this.CallBase)
                base.LayerProjectionIsEmpty(layerHandle, ref cancelAdding);
            else
            {
                // Fallback path, one behavior for both steps.
                var behavior = this.InstanceBehavior;
                // Keyed "LayerProjectionIsEmpty.cancelAdding". The caller keeps its incoming flag
                // if the behavior writes nothing.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "LayerProjectionIsEmpty.cancelAdding", ref cancelAdding);
                // Reported after cancelAdding is settled.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "LayerProjectionIsEmpty");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerRemoved(Int32 layerHandle, Boolean fromRemoveAllLayers)</summary>
        public override void LayerRemoved(int layerHandle, bool fromRemoveAllLayers)
        {
            // LayerRemoved passes a handle and a bool by value, so it is a notification only.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Logs the handle and whether the removal came from removing all layers, as given by
            // fromRemoveAllLayers.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.LayerRemoved), layerHandle, fromRemoveAllLayers);
            // Local copy of LayerRemovedInt32Boolean.
            var call1Replacement = LayerRemovedInt32Boolean;
            // A delegate here replaces the base handler entirely. CallBase is ignored while it is
            // set.
            if (null != call1Replacement)
                call1Replacement(layerHandle, fromRemoveAllLayers);
            else if (this.CallBase)
                base.LayerRemoved(layerHandle, fromRemoveAllLayers);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "LayerRemoved");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerReprojected(Int32 layerHandle, Boolean success)</summary>
        public override void LayerReprojected(int layerHandle, bool success)
        {
            // LayerReprojected reports a handle and a success bool, with nothing returned to the
            // caller.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Both values are logged as passed, for example layer 2 with success false.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.LayerReprojected), layerHandle, success);
            // One read of the LayerReprojected delegate.
            var call1Replacement = LayerReprojectedInt32Boolean;
            // This branch order matches every other override in this stub.
            if (null != call1Replacement)
                call1Replacement(layerHandle, success);
            else if (this.CallBase)
                base.LayerReprojected(layerHandle, success);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "LayerReprojected");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.LayerReprojectedIncomplete(Int32 layerHandle, Int32 numReprojected, Int32 numShapes)</summary>
        public override void LayerReprojectedIncomplete(int layerHandle, int numReprojected, int numShapes)
        {
            // LayerReprojectedIncomplete carries two counts alongside the handle. They are passed
            // through without being compared or checked.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // For example, 80 reprojected of 100 shapes is logged as 80 and 100, in that order
            // after the handle.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int>(this.LayerReprojectedIncomplete), layerHandle, numReprojected, numShapes);
            // Snapshot of the replacement delegate.
            var call1Replacement = LayerReprojectedIncompleteInt32Int32Int32;
            // Whichever branch runs receives the counts untouched.
            if (null != call1Replacement)
                call1Replacement(layerHandle, numReprojected, numShapes);
            else if (this.CallBase)
                base.LayerReprojectedIncomplete(layerHandle, numReprojected, numShapes);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "LayerReprojectedIncomplete");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.MapState(Int32 layerHandle)</summary>
        public override void MapState(int layerHandle)
        {
            // MapState carries a single int named layerHandle, forwarded unchanged.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Logged with its value on entry.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>(this.MapState), layerHandle);
            // Local copy of MapStateInt32.
            var call1Replacement = MapStateInt32;
            // A delegate overrides both CallBase and the behavior for MapState.
            if (null != call1Replacement)
                call1Replacement(layerHandle);
            else if (this.CallBase)
                base.MapState(layerHandle);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "MapState");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.MeasuringChanged(MapWinGIS.tkMeasuringAction action)</summary>
        public override void MeasuringChanged(global::MapWinGIS.tkMeasuringAction action)
        {
            // MeasuringChanged passes one enum value, recorded before dispatch.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The action value is logged as is. No mapping of enum values happens here.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkMeasuringAction>(this.MeasuringChanged), action);
            // One read of the replacement.
            var call1Replacement = MeasuringChangedtkMeasuringAction;
            // Exactly one of the three paths handles the action.
            if (null != call1Replacement)
                call1Replacement(action);
            else if (this.CallBase)
                base.MeasuringChanged(action);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "MeasuringChanged");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.MouseDown(Int16 button, Int16 shift, Int32 x, Int32 y)</summary>
        public override void MouseDown(short button, short shift, int x, int y)
        {
            // MouseDown, MouseMove and MouseUp share a signature but each has its own delegate
            // field, so a test can stub them separately.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // button and shift are shorts and x and y are ints, logged in that order, for example
            // 1, 0, 120, 45.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<short, short, int, int>(this.MouseDown), button, shift, x, y);
            // Local copy of the MouseDown replacement.
            var call1Replacement = MouseDownInt16Int16Int32Int32;
            // Setting only this field leaves MouseMove and MouseUp on their own CallBase or
            // behavior path.
            if (null != call1Replacement)
                call1Replacement(button, shift, x, y);
            else if (this.CallBase)
                base.MouseDown(button, shift, x, y);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "MouseDown");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.MouseMove(Int16 button, Int16 shift, Int32 x, Int32 y)</summary>
        public override void MouseMove(short button, short shift, int x, int y)
        {
            // MouseMove can fire often, and each call still makes a separate observer lookup and
            // Enter call when an observer exists.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Logs the same four values as MouseDown, keyed to the MouseMove method group.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<short, short, int, int>(this.MouseMove), button, shift, x, y);
            // One read of MouseMoveInt16Int16Int32Int32 per move.
            var call1Replacement = MouseMoveInt16Int16Int32Int32;
            // A delegate receives every move event, and no base call happens while it is set.
            if (null != call1Replacement)
                call1Replacement(button, shift, x, y);
            else if (this.CallBase)
                base.MouseMove(button, shift, x, y);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "MouseMove");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.MouseUp(Int16 button, Int16 shift, Int32 x, Int32 y)</summary>
        public override void MouseUp(short button, short shift, int x, int y)
        {
            // MouseUp completes the mouse trio, with the same dispatch and no values returned.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Button, shift and coordinates are recorded as passed.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<short, short, int, int>(this.MouseUp), button, shift, x, y);
            // Local copy of the MouseUp delegate.
            var call1Replacement = MouseUpInt16Int16Int32Int32;
            // The fallback is a void result only, because there are no ref parameters.
            if (null != call1Replacement)
                call1Replacement(button, shift, x, y);
            else if (this.CallBase)
                base.MouseUp(button, shift, x, y);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "MouseUp");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.OnDrawBackBuffer(Int32 backBuffer)</summary>
        public override void OnDrawBackBuffer(int backBuffer)
        {
            // OnDrawBackBuffer passes a single int named backBuffer by value. The stub records and
            // forwards it without using it.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The int is logged as is.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>(this.OnDrawBackBuffer), backBuffer);
            // Snapshot of OnDrawBackBufferInt32.
            var call1Replacement = OnDrawBackBufferInt32;
            // A delegate gets the raw int. The base handler runs only if no delegate is set and
            // CallBase is true.
            if (null != call1Replacement)
                call1Replacement(backBuffer);
            else if (this.CallBase)
                base.OnDrawBackBuffer(backBuffer);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "OnDrawBackBuffer");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.OnDrawBackBuffer2(Int32 height, Int32 width, Int32 stride, Int32 pixelFormat, Int32 scan0)</summary>
        public override void OnDrawBackBuffer2(int height, int width, int stride, int pixelFormat, int scan0)
        {
            // OnDrawBackBuffer2 passes five ints, which the stub neither checks nor combines.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Recorded in declaration order: height, width, stride, pixelFormat, scan0.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int, int>(this.OnDrawBackBuffer2), height, width, stride, pixelFormat, scan0);
            // One read of the replacement delegate.
            var call1Replacement = OnDrawBackBuffer2Int32Int32Int32Int32Int32;
            // Whichever branch runs receives all five values unchanged.
            if (null != call1Replacement)
                call1Replacement(height, width, stride, pixelFormat, scan0);
            else if (this.CallBase)
                base.OnDrawBackBuffer2(height, width, stride, pixelFormat, scan0);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "OnDrawBackBuffer2");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.ProjectionChanged()</summary>
        public override void ProjectionChanged()
        {
            // ProjectionChanged is parameterless, so observation records only the call itself.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // There are no argument values to capture.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.ProjectionChanged));
            // Local copy of ProjectionChanged01.
            var call1Replacement = ProjectionChanged01;
            // A delegate replaces the base handler, and otherwise CallBase chooses between base
            // and behavior.
            if (null != call1Replacement)
                call1Replacement();
            else if (this.CallBase)
                base.ProjectionChanged();
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ProjectionChanged");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.ProjectionMismatch(Int32 layerHandle, ref MapWinGIS.tkMwBoolean cancelAdding, ref MapWinGIS.tkMwBoolean reproject)</summary>
        public override void ProjectionMismatch(int layerHandle, ref global::MapWinGIS.tkMwBoolean cancelAdding, ref global::MapWinGIS.tkMwBoolean reproject)
        {
            // ProjectionMismatch returns two flags by ref, so its fallback makes two value
            // requests.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // cancelAdding and reproject are both logged at their entry values.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<int, global::MapWinGIS.tkMwBoolean, global::MapWinGIS.tkMwBoolean>(this.ProjectionMismatch), layerHandle, cancelAdding, reproject);
            // Single read of the RefRefAction replacement.
            var call1Replacement = ProjectionMismatchInt32tkMwBooleanReftkMwBooleanRef;
            // A delegate can set both flags. For example, it can leave cancelAdding unchanged and
            // set reproject, and the caller receives both.
            if (null != call1Replacement)
                call1Replacement(layerHandle, ref cancelAdding, ref reproject);
            else if (this.CallBase)
                base.ProjectionMismatch(layerHandle, ref cancelAdding, ref reproject);
            else
            {
                // One behavior serves both flag requests and the result.
                var behavior = this.InstanceBehavior;
                // cancelAdding is requested first, under its own key.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "ProjectionMismatch.cancelAdding", ref cancelAdding);
                // reproject is requested second. Both are written before the void result.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "ProjectionMismatch.reproject", ref reproject);
                // Ends the fallback after both flags are settled, so a throwing behavior cannot
                // skip either flag.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ProjectionMismatch");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.SelectBoxDrag(Int32 left, Int32 right, Int32 bottom, Int32 top)</summary>
        public override void SelectBoxDrag(int left, int right, int bottom, int top)
        {
            // SelectBoxDrag passes four ints by value, in left, right, bottom, top order.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The order is kept in the log, for example 10, 90, 80, 20, with no reordering into
            // min and max.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int>(this.SelectBoxDrag), left, right, bottom, top);
            // Local copy of the drag replacement.
            var call1Replacement = SelectBoxDragInt32Int32Int32Int32;
            // A delegate receives each drag update. The base handler is skipped while it is set.
            if (null != call1Replacement)
                call1Replacement(left, right, bottom, top);
            else if (this.CallBase)
                base.SelectBoxDrag(left, right, bottom, top);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "SelectBoxDrag");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.SelectBoxFinal(Int32 left, Int32 right, Int32 bottom, Int32 top)</summary>
        public override void SelectBoxFinal(int left, int right, int bottom, int top)
        {
            // SelectBoxFinal has the same signature as SelectBoxDrag but its own field, so a test
            // can tell the final box from intermediate drags.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The final box edges are logged in parameter order.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int>(this.SelectBoxFinal), left, right, bottom, top);
            // One read of SelectBoxFinalInt32Int32Int32Int32.
            var call1Replacement = SelectBoxFinalInt32Int32Int32Int32;
            // Exactly one of the three paths runs for the final box.
            if (null != call1Replacement)
                call1Replacement(left, right, bottom, top);
            else if (this.CallBase)
                base.SelectBoxFinal(left, right, bottom, top);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "SelectBoxFinal");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.SelectionChanged(Int32 layerHandle)</summary>
        public override void SelectionChanged(int layerHandle)
        {
            // SelectionChanged carries one handle by value, recorded before dispatch.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Logged with its value on entry.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>(this.SelectionChanged), layerHandle);
            // Local copy of the replacement.
            var call1Replacement = SelectionChangedInt32;
            // A delegate suppresses both base and behavior for this event.
            if (null != call1Replacement)
                call1Replacement(layerHandle);
            else if (this.CallBase)
                base.SelectionChanged(layerHandle);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "SelectionChanged");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.ShapeHighlighted(Int32 layerHandle, Int32 shapeIndex)</summary>
        public override void ShapeHighlighted(int layerHandle, int shapeIndex)
        {
            // ShapeHighlighted passes a layer and shape index by value. Nothing is written back.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // For example, layer 1, shape 0 is logged as 1 and 0.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int>(this.ShapeHighlighted), layerHandle, shapeIndex);
            // Snapshot of ShapeHighlightedInt32Int32.
            var call1Replacement = ShapeHighlightedInt32Int32;
            // Priority is delegate, then CallBase, then the behavior's void result.
            if (null != call1Replacement)
                call1Replacement(layerHandle, shapeIndex);
            else if (this.CallBase)
                base.ShapeHighlighted(layerHandle, shapeIndex);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ShapeHighlighted");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.ShapeIdentified(Int32 layerHandle, Int32 shapeIndex, Double pointX, Double pointY)</summary>
        public override void ShapeIdentified(int layerHandle, int shapeIndex, double pointX, double pointY)
        {
            // ShapeIdentified adds the point coordinates as doubles, all passed by value.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Logs both indices, then pointX and pointY, exactly as received.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, double, double>(this.ShapeIdentified), layerHandle, shapeIndex, pointX, pointY);
            // One read of the replacement delegate.
            var call1Replacement = ShapeIdentifiedInt32Int32DoubleDouble;
            // The coordinates reach whichever branch runs unchanged.
            if (null != call1Replacement)
                call1Replacement(layerHandle, shapeIndex, pointX, pointY);
            else if (this.CallBase)
                base.ShapeIdentified(layerHandle, shapeIndex, pointX, pointY);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ShapeIdentified");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.ShapeValidationFailed(String errorMessage)</summary>
        public override void ShapeValidationFailed(string errorMessage)
        {
            // ShapeValidationFailed takes a message string passed through unchanged, null
            // included.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The message is logged verbatim.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string>(this.ShapeValidationFailed), errorMessage);
            // Local copy of ShapeValidationFailedString.
            var call1Replacement = ShapeValidationFailedString;
            // A delegate sees the message first, and the base handler runs only when no delegate
            // is set and CallBase is true.
            if (null != call1Replacement)
                call1Replacement(errorMessage);
            else if (this.CallBase)
                base.ShapeValidationFailed(errorMessage);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ShapeValidationFailed");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.SnapPointFound(Double pointX, Double pointY, ref Double snappedX, ref Double snappedY)</summary>
        public override void SnapPointFound(double pointX, double pointY, ref double snappedX, ref double snappedY)
        {
            // SnapPointFound takes the input point by value and returns the snapped point through
            // two ref doubles.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // snappedX and snappedY are logged at their entry values, alongside pointX and pointY.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double>(this.SnapPointFound), pointX, pointY, snappedX, snappedY);
            // One read of the RefRefAction replacement.
            var call1Replacement = SnapPointFoundDoubleDoubleDoubleRefDoubleRef;
            // A delegate can write any snapped position. For example, setting snappedX and
            // snappedY to pointX and pointY leaves the point unsnapped.
            if (null != call1Replacement)
                call1Replacement(pointX, pointY, ref snappedX, ref snappedY);
            else if (this.CallBase)
                base.SnapPointFound(pointX, pointY, ref snappedX, ref snappedY);
            else
            {
                // Fallback behavior shared by both coordinate requests.
                var behavior = this.InstanceBehavior;
                // snappedX is requested first. If the behavior writes nothing, the caller keeps
                // its incoming value.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, double>(this, "SnapPointFound.snappedX", ref snappedX);
                // snappedY is requested second, under its own key.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, double>(this, "SnapPointFound.snappedY", ref snappedY);
                // Issued once both snapped coordinates are settled.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "SnapPointFound");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.SnapPointRequested(Double pointX, Double pointY, ref Double snappedX, ref Double snappedY, ref MapWinGIS.tkMwBoolean isFound, ref MapWinGIS.tkMwBoolean isFinal)</summary>
        public override void SnapPointRequested(double pointX, double pointY, ref double snappedX, ref double snappedY, ref global::MapWinGIS.tkMwBoolean isFound, ref global::MapWinGIS.tkMwBoolean isFinal)
        {
            // SnapPointRequested has four ref parameters after two by-value inputs, so it uses a
            // dedicated delegate type.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // All six values are logged at entry, including the two flags before any handler sets
            // them.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref2Ref3Ref4Ref5Action6<double, double, double, double, global::MapWinGIS.tkMwBoolean, global::MapWinGIS.tkMwBoolean>(this.SnapPointRequested), pointX, pointY, snappedX, snappedY, isFound, isFinal);
            // Single read of the six-argument replacement.
            var call1Replacement = SnapPointRequestedDoubleDoubleDoubleRefDoubleReftkMwBooleanReftkMwBooleanRef;
            // A delegate can set the snapped point and both flags in one call. The caller sees
            // every write through its ref variables.
            if (null != call1Replacement)
                call1Replacement(pointX, pointY, ref snappedX, ref snappedY, ref isFound, ref isFinal);
            else if (this.CallBase)
                base.SnapPointRequested(pointX, pointY, ref snappedX, ref snappedY, ref isFound, ref isFinal);
            else
            {
                // One behavior answers all four ref requests.
                var behavior = this.InstanceBehavior;
                // Requests snappedX first.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, double>(this, "SnapPointRequested.snappedX", ref snappedX);
                // Then snappedY, so both coordinates are written before the flags.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, double>(this, "SnapPointRequested.snappedY", ref snappedY);
                // isFound is requested third, under its own key.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "SnapPointRequested.isFound", ref isFound);
                // isFinal is requested last of the ref parameters.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "SnapPointRequested.isFinal", ref isFinal);
                // Ends the fallback after all four ref values have been offered to the behavior.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "SnapPointRequested");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.TilesLoaded(Boolean snapShot, String key, Boolean fromCache)</summary>
        public override void TilesLoaded(bool snapShot, string key, bool fromCache)
        {
            // TilesLoaded passes two bools and a string by value, so it is a notification only.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Logs snapShot, key and fromCache in that order, the key string exactly as received.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool, string, bool>(this.TilesLoaded), snapShot, key, fromCache);
            // Local copy of the TilesLoaded replacement.
            var call1Replacement = TilesLoadedBooleanStringBoolean;
            // Exactly one branch handles the event, with no values returned.
            if (null != call1Replacement)
                call1Replacement(snapShot, key, fromCache);
            else if (this.CallBase)
                base.TilesLoaded(snapShot, key, fromCache);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "TilesLoaded");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.UndoListChanged()</summary>
        public override void UndoListChanged()
        {
            // UndoListChanged is parameterless, like DblClick and ExtentsChanged.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Records only that the undo list event fired.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.UndoListChanged));
            // One read of UndoListChanged01.
            var call1Replacement = UndoListChanged01;
            // A delegate replaces the base handler. Otherwise CallBase chooses between base and
            // the behavior's void result.
            if (null != call1Replacement)
                call1Replacement();
            else if (this.CallBase)
                base.UndoListChanged();
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "UndoListChanged");
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.ValidateShape(Int32 layerHandle, MapWinGIS.Shape shape, ref MapWinGIS.tkMwBoolean cancel)</summary>
        public override void ValidateShape(int layerHandle, global::MapWinGIS.Shape shape, ref global::MapWinGIS.tkMwBoolean cancel)
        {
            // ValidateShape passes a Shape object by value and returns a cancel flag by ref. The
            // shape reference is forwarded, not replaced.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The layer handle, the shape reference and cancel's entry value are logged.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, global::MapWinGIS.Shape, global::MapWinGIS.tkMwBoolean>(this.ValidateShape), layerHandle, shape, cancel);
            // Snapshot of the validation replacement delegate.
            var call1Replacement = ValidateShapeInt32ShapetkMwBooleanRef;
            // A delegate can reject the shape by setting cancel. Whatever the delegate does to the
            // Shape object is visible to the caller through the shared reference.
            if (null != call1Replacement)
                call1Replacement(layerHandle, shape, ref cancel);
            else if (this.CallBase)
                base.ValidateShape(layerHandle, shape, ref cancel);
            else
            {
                // Fallback for when validation is not configured.
                var behavior = this.InstanceBehavior;
                // Only cancel is requested. The shape argument is never replaced by the behavior.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster, global::MapWinGIS.tkMwBoolean>(this, "ValidateShape.cancel", ref cancel);
                // Reported after cancel is settled.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "ValidateShape");
            }
        }

        /// <summary>Sets the stub of AxMapEventMulticaster.VertexAdded(Double pointX, Double pointY)</summary>
        public override void VertexAdded(double pointX, double pointY)
        {
            // VertexAdded passes two doubles by value, with nothing returned.
            var instanceObserver = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // For example, a vertex at 12.5, 40.0 is logged as those two values.
            if (instanceObserver != null)
                instanceObserver.Enter(typeof(global::AxMapWinGIS.AxMapEventMulticaster), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double>(this.VertexAdded), pointX, pointY);
            // One read of VertexAddedDoubleDouble.
            var call1Replacement = VertexAddedDoubleDouble;
            // The delegate, the base handler or the behavior's void result runs, in that order of
            // priority.
            if (null != call1Replacement)
                call1Replacement(pointX, pointY);
            else if (this.CallBase)
                base.VertexAdded(pointX, pointY);
            else
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMapEventMulticaster>(this, "VertexAdded");
        }
    }
}
