/*
 * Overrides a set of AxMap layer and drawing accessors so that a test can replace, record or pass
 * through each call. Every override here follows the same order. It first reports the call to the
 * instance observer, if one is attached. Next it runs the matching delegate field if a test has
 * assigned one. Failing that, it calls the real AxMap member when ___callBase is set, and
 * otherwise it lets the stub's InstanceBehavior decide the outcome. The delegate fields,
 * ___callBase and the observer are state shared with the rest of StubAxMap. Each call reads them
 * at the moment it runs, so a test must assign them before exercising the code under test.
 */
namespace AxMapWinGIS.Fakes
{
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>
        /// Returns the stipple-transparency flag for a layer handle. For example, with
        /// ShapeLayerStippleTransparentGetInt32 set to h =&gt; h == 3, a call with handle 3 returns
        /// true and a call with 5 returns false, and the base getter is never reached.
        /// </summary>
        public override bool get_ShapeLayerStippleTransparent(int layerHandle)
        {
            // The observer is fetched through the IStubObservable interface, so it is the one
            // attached to this instance. Null means no test is recording calls, and the block
            // below is skipped.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                // The delegate points back at this override, so the recorded call identifies the
                // stubbed member. It is built only when an observer exists, so unobserved calls
                // allocate no delegate.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.get_ShapeLayerStippleTransparent);
                // Enter runs before any dispatch, so the call and its layerHandle are recorded
                // even if the faked delegate or the base getter later throws.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> fakedDelegate;
            // Copying the field into a local means the null check and the invocation use the same
            // delegate. Another thread clearing the field between them therefore cannot cause a
            // NullReferenceException here.
            fakedDelegate = ShapeLayerStippleTransparentGetInt32;
            // An assigned delegate takes precedence over ___callBase. A test that sets both gets
            // the delegate's result, and the real getter is not run.
            if (fakedDelegate != null)
                return fakedDelegate(layerHandle);
            // Reached only when no delegate is assigned. The base keyword calls AxMap's own getter
            // non-virtually, so it cannot loop back into this override.
            if (___callBase)
                return base.get_ShapeLayerStippleTransparent(layerHandle);
            // With neither a delegate nor ___callBase, InstanceBehavior produces the bool, using
            // the member name string to identify the call. Whether that yields a default value or
            // throws depends on the behavior the test configured.
            return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_ShapeLayerStippleTransparent");
        }

        /// <summary>
        /// Returns the Shapefile for a layer handle. A test can supply prepared objects through
        /// ShapefileGetInt32, for example h =&gt; h == 0 ? sf : null, so handle 0 yields sf and
        /// handle 2 yields null, without calling the base member.
        /// </summary>
        public override global::MapWinGIS.Shapefile get_Shapefile(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                // Bound to get_Shapefile on this stub, so virtual dispatch makes the observer's
                // record refer to this override rather than the base implementation.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Shapefile> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Shapefile>(this.get_Shapefile);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Shapefile> fakedDelegate;
            fakedDelegate = ShapefileGetInt32;
            // A delegate that returns null still counts as having handled the call. Its null is
            // returned, and neither the base getter nor InstanceBehavior is consulted.
            if (fakedDelegate != null)
                return fakedDelegate(layerHandle);
            if (___callBase)
                return base.get_Shapefile(layerHandle);
            // The type arguments make InstanceBehavior produce a Shapefile-typed result for this
            // member, matching the override's return type.
            return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Shapefile>(this, "get_Shapefile");
        }

        /// <summary>
        /// Returns the WmsLayer for a layer handle, taken from WmsLayerGetInt32 when that field is
        /// assigned. The handle is passed through unchanged, so a negative or unknown handle
        /// reaches the delegate or the base getter as it is, and any check on it is theirs to make.
        /// </summary>
        public override global::MapWinGIS.WmsLayer get_WmsLayer(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.WmsLayer> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.WmsLayer>(this.get_WmsLayer);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.WmsLayer> fakedDelegate;
            // Read once per call, so a test that reassigns WmsLayerGetInt32 between two calls sees
            // the second call use the new delegate.
            fakedDelegate = WmsLayerGetInt32;
            if (fakedDelegate != null)
                return fakedDelegate(layerHandle);
            // Only this path runs AxMap's own getter. Setting ___callBase makes the stub behave
            // like the real control for this member whenever no delegate is assigned.
            if (___callBase)
                return base.get_WmsLayer(layerHandle);
            return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.WmsLayer>(this, "get_WmsLayer");
        }

        /// <summary>
        /// Returns an Extents for a layer handle. The member name starts with a lowercase l, and
        /// that exact spelling appears in the override, the observer delegate and the behavior
        /// string, while the delegate field is LayerExtentsGetInt32.
        /// </summary>
        public override global::MapWinGIS.Extents get_layerExtents(int layerHandle)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Extents> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Extents>(this.get_layerExtents);
                // The single layerHandle argument is forwarded to the observer, so a recorded call
                // can be checked for the handle that was queried.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.Extents> fakedDelegate;
            fakedDelegate = LayerExtentsGetInt32;
            if (fakedDelegate != null)
                return fakedDelegate(layerHandle);
            if (___callBase)
                return base.get_layerExtents(layerHandle);
            // The string passed here names the member to InstanceBehavior, so a behavior that
            // reports or throws on unconfigured calls can say which member was hit.
            return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Extents>(this, "get_layerExtents");
        }

        /// <summary>
        /// Setter form of the dispatch, taking a drawing handle and a key string and returning
        /// nothing. Because nothing is returned, each handled branch needs an explicit return to
        /// stop the fall-through.
        /// </summary>
        public override void set_DrawingKey(int drawHandle, string param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string>(this.set_DrawingKey);
                // Both arguments go to the observer in declaration order, drawHandle first and
                // then param0, so a recorded call can be matched against expected values.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, drawHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> fakedDelegate;
            fakedDelegate = DrawingKeySetInt32String;
            if (fakedDelegate != null) {
                fakedDelegate(drawHandle, param0);
                // Without this return, the call would fall through after the delegate ran and then
                // also run the base setter or VoidResult.
                return;
            }
            if (___callBase) {
                base.set_DrawingKey(drawHandle, param0);
                // Stops here so that VoidResult is not also invoked after the real setter has run.
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_DrawingKey");
        }

        /// <summary>
        /// Sets the Labels object for a drawing layer index. The Labels reference is passed along
        /// untouched, so a delegate that captures param0 holds the same object the caller passed,
        /// and a null argument arrives as null.
        /// </summary>
        public override void set_DrawingLabels(int drawingLayerIndex, global::MapWinGIS.Labels param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Labels> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Labels>(this.set_DrawingLabels);
                // The observer receives the same reference. A test inspecting the record later
                // therefore sees any changes the caller made to that Labels object after the call.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, drawingLayerIndex, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Labels> fakedDelegate;
            // A test can capture the argument with (i, l) => captured = l. A call with index 2 and
            // labels object L then sets captured to L, and nothing else runs.
            fakedDelegate = DrawingLabelsSetInt32Labels;
            if (fakedDelegate != null) {
                fakedDelegate(drawingLayerIndex, param0);
                return;
            }
            if (___callBase) {
                base.set_DrawingLabels(drawingLayerIndex, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_DrawingLabels");
        }

        /// <summary>
        /// Redirects or records visibility changes for drawing labels. With
        /// DrawingLabelsVisibleSetInt32Boolean unset and ___callBase false, the call ends in
        /// VoidResult, so the configured behavior decides whether an unexpected call is ignored or
        /// fails.
        /// </summary>
        public override void set_DrawingLabelsVisible(int drawHandle, bool param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.set_DrawingLabelsVisible);
                // The bool is boxed when passed to Enter, so the observer records the value as it
                // was at call time.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, drawHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fakedDelegate;
            fakedDelegate = DrawingLabelsVisibleSetInt32Boolean;
            if (fakedDelegate != null) {
                fakedDelegate(drawHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_DrawingLabelsVisible(drawHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_DrawingLabelsVisible");
        }

        /// <summary>
        /// Assigns an Image to a layer handle through ImageSetInt32Image when that field is
        /// assigned. The Image reference reaches the handler unchanged, and null is forwarded as
        /// null.
        /// </summary>
        public override void set_Image(int layerHandle, global::MapWinGIS.Image param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Image> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Image>(this.set_Image);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Image> fakedDelegate;
            fakedDelegate = ImageSetInt32Image;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // The only path in this method that runs AxMap's own image setter. With a delegate
                // assigned, the real control never receives the image.
                base.set_Image(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Image");
        }

        /// <summary>
        /// Sets a layer description string. The string may be null or empty and is forwarded
        /// unchecked to whichever handler runs.
        /// </summary>
        public override void set_LayerDescription(int layerHandle, string param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string>(this.set_LayerDescription);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> fakedDelegate;
            fakedDelegate = LayerDescriptionSetInt32String;
            // Replacing this delegate silences the base setter completely. A test that wants both
            // recording and the real effect must set ___callBase and use the observer instead.
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_LayerDescription(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerDescription");
        }

        /// <summary>
        /// Sets the dynamic-visibility flag for a layer. A test counting calls with (h, v) =&gt;
        /// calls++ sees calls go from 0 to 2 after two calls, whatever the handle or flag, because
        /// the delegate replaces the base setter entirely.
        /// </summary>
        public override void set_LayerDynamicVisibility(int layerHandle, bool param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.set_LayerDynamicVisibility);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fakedDelegate;
            fakedDelegate = LayerDynamicVisibilitySetInt32Boolean;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // With ___callBase set and no delegate, the flag reaches AxMap's own setter, and
                // the stub adds nothing beyond the optional observer record.
                base.set_LayerDynamicVisibility(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerDynamicVisibility");
        }

        /// <summary>
        /// Sets a layer key string through LayerKeySetInt32String. Repeated calls for one handle
        /// are each forwarded, so a delegate storing keys in a dictionary keeps only the last one:
        /// calls (1, "a") then (1, "b") leave "b" for handle 1.
        /// </summary>
        public override void set_LayerKey(int layerHandle, string param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string>(this.set_LayerKey);
                // The observer sees every call, including repeats. Its record keeps both calls
                // from the example above, not only the final key.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> fakedDelegate;
            fakedDelegate = LayerKeySetInt32String;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_LayerKey(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerKey");
        }

        /// <summary>
        /// Counterpart of set_DrawingLabels for ordinary layers, taking layerHandle instead of
        /// drawingLayerIndex. It has its own delegate field, LayerLabelsSetInt32Labels, so faking
        /// one of the two setters leaves the other on its own path.
        /// </summary>
        public override void set_LayerLabels(int layerHandle, global::MapWinGIS.Labels param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Labels> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Labels>(this.set_LayerLabels);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.Labels> fakedDelegate;
            fakedDelegate = LayerLabelsSetInt32Labels;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // Runs the real setter for the labels with the same handle and reference the
                // caller supplied.
                base.set_LayerLabels(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerLabels");
        }

        /// <summary>
        /// Takes the maximum visible scale as a double. The value is forwarded as it is, including
        /// NaN or infinity, and nothing here compares it with the minimum set by
        /// set_LayerMinVisibleScale.
        /// </summary>
        public override void set_LayerMaxVisibleScale(int layerHandle, double param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double>(this.set_LayerMaxVisibleScale);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double> fakedDelegate;
            // Separate from LayerMaxVisibleZoomSetInt32Int32. A test faking both scale and zoom
            // limits must assign each field, since the two are not linked.
            fakedDelegate = LayerMaxVisibleScaleSetInt32Double;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_LayerMaxVisibleScale(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerMaxVisibleScale");
        }

        /// <summary>
        /// Integer zoom counterpart of the maximum-scale setter. Zero, negative or very large
        /// values are forwarded without any range check.
        /// </summary>
        public override void set_LayerMaxVisibleZoom(int layerHandle, int param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int>(this.set_LayerMaxVisibleZoom);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> fakedDelegate;
            fakedDelegate = LayerMaxVisibleZoomSetInt32Int32;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_LayerMaxVisibleZoom(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerMaxVisibleZoom");
        }

        /// <summary>
        /// Takes the minimum visible scale as a double. Minimum and maximum are separate calls with
        /// separate handlers, so a minimum of 50000 set after a maximum of 10000 reaches the
        /// handler without complaint. Any ordering check belongs to the base setter or the test's
        /// delegate.
        /// </summary>
        public override void set_LayerMinVisibleScale(int layerHandle, double param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double>(this.set_LayerMinVisibleScale);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double> fakedDelegate;
            fakedDelegate = LayerMinVisibleScaleSetInt32Double;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // The real minimum-scale setter runs only on this path, after both the observer
                // step and the delegate check.
                base.set_LayerMinVisibleScale(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerMinVisibleScale");
        }

        /// <summary>
        /// Integer zoom counterpart of the minimum-scale setter, with its own delegate field and
        /// the same observer, delegate, base and behavior order.
        /// </summary>
        public override void set_LayerMinVisibleZoom(int layerHandle, int param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int>(this.set_LayerMinVisibleZoom);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> fakedDelegate;
            fakedDelegate = LayerMinVisibleZoomSetInt32Int32;
            // If a test assigns the delegate after some calls have already been made, only later
            // calls reach it, because each call reads the field when it runs.
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_LayerMinVisibleZoom(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerMinVisibleZoom");
        }

        /// <summary>
        /// Sets a layer name string. Null, empty or duplicate names across handles are all
        /// forwarded unchanged, and no uniqueness is enforced here.
        /// </summary>
        public override void set_LayerName(int layerHandle, string param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string>(this.set_LayerName);
                // Recording the name alongside the handle lets a test check which layer was
                // renamed, not just that some layer was.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> fakedDelegate;
            fakedDelegate = LayerNameSetInt32String;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_LayerName(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerName");
        }

        /// <summary>
        /// Sets whether a layer is skipped on saving. The stub only routes the flag and writes
        /// nothing, and any effect on saving exists only when the base setter runs.
        /// </summary>
        public override void set_LayerSkipOnSaving(int layerHandle, bool param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.set_LayerSkipOnSaving);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fakedDelegate;
            fakedDelegate = LayerSkipOnSavingSetInt32Boolean;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // Runs only with ___callBase set and no delegate, so a test checking saving
                // behavior needs the real setter on this path.
                base.set_LayerSkipOnSaving(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerSkipOnSaving");
        }

        /// <summary>
        /// Sets a layer's visibility flag through LayerVisibleSetInt32Boolean. A delegate such as
        /// (h, v) =&gt; visible[h] = v turns calls (4, true) then (4, false) into a final false for
        /// handle 4.
        /// </summary>
        public override void set_LayerVisible(int layerHandle, bool param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.set_LayerVisible);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fakedDelegate;
            fakedDelegate = LayerVisibleSetInt32Boolean;
            if (fakedDelegate != null) {
                // The delegate's own exceptions propagate to the caller unchanged, and the
                // observer has already recorded the call by then.
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_LayerVisible(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_LayerVisible");
        }

        /// <summary>
        /// First of three independent shape-layer drawing flags. Fill, line and point each use
        /// their own delegate field, so faking set_ShapeLayerDrawFill does not intercept
        /// set_ShapeLayerDrawLine or set_ShapeLayerDrawPoint.
        /// </summary>
        public override void set_ShapeLayerDrawFill(int layerHandle, bool param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.set_ShapeLayerDrawFill);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fakedDelegate;
            // Only the fill flag passes through this field. Setting it to null again restores the
            // base or behavior path for later calls.
            fakedDelegate = ShapeLayerDrawFillSetInt32Boolean;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_ShapeLayerDrawFill(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerDrawFill");
        }

        /// <summary>
        /// Line-drawing flag for a shape layer. Its dispatch matches the fill flag's, but it uses
        /// ShapeLayerDrawLineSetInt32Boolean.
        /// </summary>
        public override void set_ShapeLayerDrawLine(int layerHandle, bool param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.set_ShapeLayerDrawLine);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fakedDelegate;
            fakedDelegate = ShapeLayerDrawLineSetInt32Boolean;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // Forwards both the handle and the flag to AxMap's own line setter, unchanged.
                base.set_ShapeLayerDrawLine(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerDrawLine");
        }

        /// <summary>
        /// Point-drawing flag for a shape layer, routed through ShapeLayerDrawPointSetInt32Boolean
        /// when that field is assigned.
        /// </summary>
        public override void set_ShapeLayerDrawPoint(int layerHandle, bool param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.set_ShapeLayerDrawPoint);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fakedDelegate;
            fakedDelegate = ShapeLayerDrawPointSetInt32Boolean;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // The real point setter is reached only when no point delegate is assigned and
                // ___callBase is set.
                base.set_ShapeLayerDrawPoint(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerDrawPoint");
        }

        /// <summary>
        /// The fill colour arrives as a uint and is forwarded bit for bit. The stub applies no
        /// conversion, so a test asserting a colour compares the same integer the caller passed.
        /// </summary>
        public override void set_ShapeLayerFillColor(int layerHandle, uint param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, uint> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, uint>(this.set_ShapeLayerFillColor);
                // The uint is boxed for the observer, which records the exact numeric value
                // received.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, uint> fakedDelegate;
            fakedDelegate = ShapeLayerFillColorSetInt32UInt32;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_ShapeLayerFillColor(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerFillColor");
        }

        /// <summary>
        /// The tkFillStipple value is forwarded as it is. That includes values outside the enum's
        /// declared members, which C# permits when an integer is cast to an enum type.
        /// </summary>
        public override void set_ShapeLayerFillStipple(int layerHandle, global::MapWinGIS.tkFillStipple param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.tkFillStipple> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.tkFillStipple>(this.set_ShapeLayerFillStipple);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, global::MapWinGIS.tkFillStipple> fakedDelegate;
            // A delegate here receives the enum value directly, so a test can assert on it without
            // conversion.
            fakedDelegate = ShapeLayerFillStippleSetInt32tkFillStipple;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                base.set_ShapeLayerFillStipple(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerFillStipple");
        }

        /// <summary>
        /// Fill transparency arrives as a float and is forwarded without clamping. A value of 1.5
        /// or -0.2 reaches the handler exactly as passed.
        /// </summary>
        public override void set_ShapeLayerFillTransparency(int layerHandle, float param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, float> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, float>(this.set_ShapeLayerFillTransparency);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, float> fakedDelegate;
            fakedDelegate = ShapeLayerFillTransparencySetInt32Single;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // The base setter receives the float unchanged. Any range handling is left to
                // AxMap's own setter.
                base.set_ShapeLayerFillTransparency(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerFillTransparency");
        }

        /// <summary>
        /// Line colour for a shape layer, handled like the fill colour but through its own field,
        /// ShapeLayerLineColorSetInt32UInt32. Faking one colour setter leaves the other on its own
        /// path.
        /// </summary>
        public override void set_ShapeLayerLineColor(int layerHandle, uint param0)
        {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, uint> observedDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, uint>(this.set_ShapeLayerLineColor);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), observedDelegate, layerHandle, param0);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, uint> fakedDelegate;
            fakedDelegate = ShapeLayerLineColorSetInt32UInt32;
            if (fakedDelegate != null) {
                fakedDelegate(layerHandle, param0);
                return;
            }
            if (___callBase) {
                // Runs AxMap's own line-colour setter with the uint unchanged, the last fallback
                // before VoidResult.
                base.set_ShapeLayerLineColor(layerHandle, param0);
                return;
            }
            ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerLineColor");
        }
    }
}
