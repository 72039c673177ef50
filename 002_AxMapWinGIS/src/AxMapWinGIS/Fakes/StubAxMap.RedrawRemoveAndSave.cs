/*
 * Overrides a group of AxMap members so a test can intercept each call: coordinate conversion,
 * projection and redraw settings, layer removal and reloading, resizing, and saving of layer
 * options and map state. Every member follows the same chain. It first reports the call to the
 * instance observer when one is attached, then runs the member's own delegate field if a test has
 * assigned it, otherwise forwards to the AxMap implementation when ___callBase is set, and
 * otherwise hands the call to the instance behavior. The first of these layers that applies
 * decides the result, and later layers are not reached. Each public property accessor here runs
 * its AttachBackingFieldTo step before that chain, while ___callBase, the observer and the
 * behavior serve every member of the instance.
 */
#pragma warning disable 1591

namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub 
    {
        /// <summary>
        /// Intercepts projected-to-pixel conversion. Because pixelX and pixelY are ref, whichever
        /// layer handles the call writes the caller's variables directly. Example: with
        /// ProjToPixelDoubleDoubleDoubleRefDoubleRef set to a delegate that assigns pixelX = 10, a
        /// caller passing pixelX = 0 sees 10 afterwards, and base is never run.
        /// </summary>
        public override void ProjToPixel(double projX, double projY, ref double pixelX, ref double pixelY)
        {
            // The observer is read once. A null observer means the call is not recorded; the rest
            // of the chain runs the same way either way.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                // A delegate bound to this override identifies the member to the observer. It is
                // only built when an observer exists, so unobserved calls never create it.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double> inst_2 = this.ProjToPixel;
                // The observer gets AxMap as the declaring type and the argument values as they
                // are on entry, including the incoming pixelX and pixelY, before any layer can
                // change them.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, projX, projY, pixelX, pixelY);
            }
            // Copying the field into a local means the null check and the invocation see the same
            // delegate, even if the field is reassigned in between.
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double> call = ProjToPixelDoubleDoubleDoubleRefDoubleRef;
            // The cast to object makes this a plain reference test, with no delegate equality
            // operator involved.
            if ((object)call != null) {
                // The test's delegate takes full precedence: after it returns, neither base nor
                // the behavior runs.
                call(projX, projY, ref pixelX, ref pixelY);
                return;
            }
            // This is reached only when no delegate is set. ___callBase then routes the call to
            // the real AxMap conversion.
            if (___callBase) {
                base.ProjToPixel(projX, projY, ref pixelX, ref pixelY);
                return;
            }
            // As the last resort, the instance behavior decides what happens when neither a
            // delegate nor call-through is configured.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior behavior = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior;
            // Each ref output is offered to the behavior under its own key, the method name plus
            // the parameter name, so a behavior can supply the two coordinates separately. The
            // pixelX step runs before pixelY.
            behavior.ValueAtEnterAndReturn<StubAxMap, double>(this, "ProjToPixel.pixelX", ref pixelX);
            behavior.ValueAtEnterAndReturn<StubAxMap, double>(this, "ProjToPixel.pixelY", ref pixelY);
            // VoidResult comes after both ref values, so the outputs are settled before the
            // behavior handles the method itself.
            behavior.VoidResult(this, "ProjToPixel");
        }

        /// <summary>
        /// The getter and setter each have their own delegate field, ProjectionGet and
        /// ProjectionSettkMapProjection. A test can replace one accessor and leave the other on
        /// call-through or behavior.
        /// </summary>
        public override MapWinGIS.tkMapProjection Projection
        {
            get
            {
                // Runs before the observer and delegate checks on every read, so whatever it
                // prepares is in place before any layer handles the getter. The setter makes the
                // same call first.
                this.AttachBackingFieldToProjection();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    // BindProperty yields a Func bound to the Projection getter on AxMap. The
                    // boolean passed here is true, while the setter passes false along with an
                    // Action delegate type.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkMapProjection> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkMapProjection>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkMapProjection>), this, typeof(global::AxMapWinGIS.AxMap), "Projection", true, typeof(MapWinGIS.tkMapProjection));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1);
                }
                // When ProjectionGet is set, its value is returned as is and base.Projection is
                // not consulted.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkMapProjection> call = ProjectionGet;
                if ((object)call != null)
                    return call();
                // With call-through off and no delegate, the value comes from the behavior under
                // the accessor name get_Projection rather than the property name.
                if (___callBase)
                    return base.Projection;
                else
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkMapProjection>(this, "get_Projection");
            }
            set
            {
                // This is the same attach step as in the getter, so reads and writes go through
                // identical preparation.
                AttachBackingFieldToProjection();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    // The observer receives the incoming value, so a recorded set shows what was
                    // assigned even when a delegate then handles it.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkMapProjection> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkMapProjection>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkMapProjection>), this, typeof(global::AxMapWinGIS.AxMap), "Projection", false, typeof(MapWinGIS.tkMapProjection));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1, value);
                }
                // A set delegate replaces the assignment entirely, and base.Projection is not
                // assigned on that path.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkMapProjection> call = ProjectionSettkMapProjection;
                if ((object)call != null) {
                    call(value);
                    return;
                }
                // Call-through stores the value in the real control. Otherwise the behavior
                // handles the write under the key set_Projection.
                if (___callBase) {
                    base.Projection = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "set_Projection");
                }
            }
        }

        /// <summary>
        /// Intercepts pointing a layer at a new source path. The layer handle and path go to the
        /// observer and to ReSourceLayerInt32String unchanged, and a null or empty newSrcPath is
        /// passed along without any check here.
        /// </summary>
        public override void ReSourceLayer(int layerHandle, string newSrcPath)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> inst_2 = this.ReSourceLayer;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, layerHandle, newSrcPath);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> call = ReSourceLayerInt32String;
            // Example: a test that sets ReSourceLayerInt32String to record its arguments sees (3,
            // path) for ReSourceLayer(3, path), and the AxMap implementation is not run.
            if ((object)call != null) {
                call(layerHandle, newSrcPath);
                return;
            }
            // Without a delegate, call-through decides between the real method and the behavior,
            // which is keyed by the bare name ReSourceLayer.
            if (___callBase) {
                base.ReSourceLayer(layerHandle, newSrcPath);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "ReSourceLayer");
            }
        }

        /// <summary>
        /// Uses the same accessor chain as Projection, with RecenterMapOnZoomGet and
        /// RecenterMapOnZoomSetBoolean as the test hooks. AttachBackingFieldToRecenterMapOnZoom is
        /// the first step of both accessors.
        /// </summary>
        public override bool RecenterMapOnZoom
        {
            get
            {
                this.AttachBackingFieldToRecenterMapOnZoom();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "RecenterMapOnZoom", true, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1);
                }
                // Example: RecenterMapOnZoomGet = () => true makes every read return true,
                // whatever ___callBase holds or whatever value was last set.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> call = RecenterMapOnZoomGet;
                if ((object)call != null)
                    return call();
                // The behavior's fallback value is keyed as get_RecenterMapOnZoom, matching the
                // accessor name.
                if (___callBase)
                    return base.RecenterMapOnZoom;
                else
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_RecenterMapOnZoom");
            }
            set
            {
                AttachBackingFieldToRecenterMapOnZoom();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "RecenterMapOnZoom", false, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1, value);
                }
                // A set delegate intercepts the write before call-through is checked, so
                // base.RecenterMapOnZoom is not assigned while that delegate is set.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> call = RecenterMapOnZoomSetBoolean;
                if ((object)call != null) {
                    call(value);
                    return;
                }
                if (___callBase) {
                    base.RecenterMapOnZoom = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "set_RecenterMapOnZoom");
                }
            }
        }

        /// <summary>
        /// The three redraw overloads each check only their own delegate field: Redraw01,
        /// Redraw2tkRedrawType and Redraw3tkRedrawTypeBoolean. Replacing one leaves calls to the
        /// other two on call-through or behavior.
        /// </summary>
        public override void Redraw()
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                // The parameterless overload binds an Action with no arguments, so observer.Enter
                // receives only the declaring type and the delegate.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action inst_1 = this.Redraw;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action call = Redraw01;
            if ((object)call != null) {
                call();
                return;
            }
            // Call-through runs the real redraw. Otherwise the behavior handles the call under the
            // key Redraw.
            if (___callBase) {
                base.Redraw();
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "Redraw");
            }
        }

        /// <summary>
        /// Forwards the redraw type unchanged to each layer; no tkRedrawType value is filtered or
        /// checked here.
        /// </summary>
        public override void Redraw2(MapWinGIS.tkRedrawType redrawType)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkRedrawType> inst_2 = this.Redraw2;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, redrawType);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkRedrawType> call = Redraw2tkRedrawType;
            if ((object)call != null) {
                call(redrawType);
                return;
            }
            if (___callBase) {
                base.Redraw2(redrawType);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "Redraw2");
            }
        }

        /// <summary>
        /// Both redrawType and reloadTiles reach the observer and the delegate in declaration
        /// order. The behavior key is the bare name Redraw3, with no argument information in it.
        /// </summary>
        public override void Redraw3(MapWinGIS.tkRedrawType redrawType, bool reloadTiles)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkRedrawType, bool> inst_3 = this.Redraw3;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_3, redrawType, reloadTiles);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkRedrawType, bool> call = Redraw3tkRedrawTypeBoolean;
            if ((object)call != null) {
                call(redrawType, reloadTiles);
                return;
            }
            if (___callBase) {
                base.Redraw3(redrawType, reloadTiles);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "Redraw3");
            }
        }

        /// <summary>
        /// The boolean result comes from the first layer that applies. Example: with
        /// ReloadOgrLayerFromSourceInt32 set to h =&gt; h == 3, a call with 3 returns true and a
        /// call with 5 returns false, and base is not run for either.
        /// </summary>
        public override bool ReloadOgrLayerFromSource(int ogrLayerHandle)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> inst_2 = this.ReloadOgrLayerFromSource;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, ogrLayerHandle);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> call = ReloadOgrLayerFromSourceInt32;
            if ((object)call != null)
                return call(ogrLayerHandle);
            // With call-through on, the result of the AxMap implementation is returned unchanged.
            if (___callBase)
                return base.ReloadOgrLayerFromSource(ogrLayerHandle);
            else
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "ReloadOgrLayerFromSource");
        }

        /// <summary>
        /// Intercepts clearing all layers. With RemoveAllLayers01 set, base.RemoveAllLayers is not
        /// run, and the call ends after that delegate.
        /// </summary>
        public override void RemoveAllLayers()
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action inst_1 = this.RemoveAllLayers;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action call = RemoveAllLayers01;
            if ((object)call != null) {
                call();
                return;
            }
            if (___callBase) {
                base.RemoveAllLayers();
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "RemoveAllLayers");
            }
        }

        /// <summary>
        /// RemoveLayer and RemoveLayerWithoutClosing share the Action&lt;int&gt; shape but have
        /// separate delegate fields, RemoveLayerInt32 and RemoveLayerWithoutClosingInt32. A test
        /// must set the field matching the call it wants to intercept.
        /// </summary>
        public override void RemoveLayer(int layerHandle)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> inst_2 = this.RemoveLayer;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, layerHandle);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> call = RemoveLayerInt32;
            if ((object)call != null) {
                call(layerHandle);
                return;
            }
            // Any int handle, including zero or a negative value, is forwarded to base unchanged;
            // the handle is not checked here.
            if (___callBase) {
                base.RemoveLayer(layerHandle);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "RemoveLayer");
            }
        }

        /// <summary>
        /// The optionsName string is passed as is, null included, to the observer and to
        /// RemoveLayerOptionsInt32String. The bool result comes from the delegate, the base or the
        /// behavior, in that order of precedence.
        /// </summary>
        public override bool RemoveLayerOptions(int layerHandle, string optionsName)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string, bool> inst_2 = this.RemoveLayerOptions;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, layerHandle, optionsName);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string, bool> call = RemoveLayerOptionsInt32String;
            if ((object)call != null)
                return call(layerHandle, optionsName);
            if (___callBase)
                return base.RemoveLayerOptions(layerHandle, optionsName);
            else
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "RemoveLayerOptions");
        }

        public override void RemoveLayerWithoutClosing(int layerHandle)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> inst_2 = this.RemoveLayerWithoutClosing;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, layerHandle);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> call = RemoveLayerWithoutClosingInt32;
            if ((object)call != null) {
                call(layerHandle);
                return;
            }
            // Call-through hands the handle to the AxMap variant of removal without closing.
            // Otherwise the behavior sees the key RemoveLayerWithoutClosing.
            if (___callBase) {
                base.RemoveLayerWithoutClosing(layerHandle);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "RemoveLayerWithoutClosing");
            }
        }

        /// <summary>
        /// Width and height pass unchanged through all layers, and zero or negative sizes are not
        /// clamped. Example: Resize(0, -1) with ResizeInt32Int32 set passes exactly (0, -1) to that
        /// delegate.
        /// </summary>
        public override void Resize(int width, int height)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> inst_3 = this.Resize;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_3, width, height);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> call = ResizeInt32Int32;
            if ((object)call != null) {
                call(width, height);
                return;
            }
            if (___callBase) {
                base.Resize(width, height);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "Resize");
            }
        }

        /// <summary>
        /// Takes an OGR layer handle like ReloadOgrLayerFromSource but returns nothing. Without a
        /// delegate or call-through, the behavior therefore gets VoidResult rather than Result.
        /// </summary>
        public override void RestartBackgroundLoading(int ogrLayerHandle)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> inst_2 = this.RestartBackgroundLoading;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, ogrLayerHandle);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> call = RestartBackgroundLoadingInt32;
            if ((object)call != null) {
                call(ogrLayerHandle);
                return;
            }
            if (___callBase) {
                base.RestartBackgroundLoading(ogrLayerHandle);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "RestartBackgroundLoading");
            }
        }

        /// <summary>
        /// Uses the same get/set chain as the other public properties, hooked by ReuseTileBufferGet
        /// and ReuseTileBufferSetBoolean, with the attach step running first in both accessors.
        /// </summary>
        public override bool ReuseTileBuffer
        {
            get
            {
                this.AttachBackingFieldToReuseTileBuffer();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ReuseTileBuffer", true, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> call = ReuseTileBufferGet;
                if ((object)call != null)
                    return call();
                // Without a delegate, call-through returns the real setting. Otherwise the
                // behavior answers under the key get_ReuseTileBuffer.
                if (___callBase)
                    return base.ReuseTileBuffer;
                else
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_ReuseTileBuffer");
            }
            set
            {
                AttachBackingFieldToReuseTileBuffer();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ReuseTileBuffer", false, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_1, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> call = ReuseTileBufferSetBoolean;
                if ((object)call != null) {
                    call(value);
                    return;
                }
                if (___callBase) {
                    base.ReuseTileBuffer = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "set_ReuseTileBuffer");
                }
            }
        }

        /// <summary>
        /// Unlike the AxMap members, RightToLeft is reported with System.Windows.Forms.AxHost as
        /// the declaring type, in both BindProperty and observer.Enter.
        /// </summary>
        public override bool RightToLeft
        {
            get
            {
                this.AttachBackingFieldToRightToLeft();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    // BindProperty looks the getter up on AxHost, so the bound delegate and the
                    // recorded type both refer to AxHost.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.AxHost), "RightToLeft", true, typeof(bool));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), (System.Delegate)inst_1);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> call = RightToLeftGet;
                if ((object)call != null)
                    return call();
                if (___callBase)
                    return base.RightToLeft;
                else
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_RightToLeft");
            }
            set
            {
                AttachBackingFieldToRightToLeft();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::System.Windows.Forms.AxHost), "RightToLeft", false, typeof(bool));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), (System.Delegate)inst_1, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> call = RightToLeftSetBoolean;
                if ((object)call != null) {
                    call(value);
                    return;
                }
                // Call-through assigns through base.RightToLeft. A set delegate, when present,
                // returns before this point, so that assignment does not happen.
                if (___callBase) {
                    base.RightToLeft = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult(this, "set_RightToLeft");
                }
            }
        }

        /// <summary>
        /// The four arguments pass through in declaration order: handle, options name, overwrite
        /// flag and description. Example: SaveLayerOptions(2, "opt", true, null) with a delegate
        /// set hands it (2, "opt", true, null) and returns whatever that delegate returns.
        /// </summary>
        public override bool SaveLayerOptions(int layerHandle, string optionsName, bool overwrite, string description)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                // The observer receives all four argument values before any layer handles the
                // call.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string, bool, string, bool> inst_2 = this.SaveLayerOptions;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, layerHandle, optionsName, overwrite, description);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string, bool, string, bool> call = SaveLayerOptionsInt32StringBooleanString;
            if ((object)call != null)
                return call(layerHandle, optionsName, overwrite, description);
            if (___callBase)
                return base.SaveLayerOptions(layerHandle, optionsName, overwrite, description);
            else
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "SaveLayerOptions");
        }

        /// <summary>
        /// Intercepts saving the map state to a file. The filename, relativePaths and overwrite
        /// reach each layer unchanged, and the bool returned is that layer's result.
        /// </summary>
        public override bool SaveMapState(string filename, bool relativePaths, bool overwrite)
        {
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string, bool, bool, bool> inst_2 = this.SaveMapState;
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (System.Delegate)inst_2, filename, relativePaths, overwrite);
            }
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string, bool, bool, bool> call = SaveMapStateStringBooleanBoolean;
            if ((object)call != null)
                return call(filename, relativePaths, overwrite);
            // With call-through on, the AxMap implementation performs the save. With a delegate
            // set, base is never run on this path.
            if (___callBase)
                return base.SaveMapState(filename, relativePaths, overwrite);
            else
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "SaveMapState");
        }

        /// <summary>
        /// This property is protected and read-only, so only a getter is overridden. Unlike the
        /// public properties it has no attach step, and the observer check is the first thing it
        /// does.
        /// </summary>
        protected override bool ScaleChildren
        {
            get
            {
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null) {
                    // The declaring type named here is System.Windows.Forms.Control, and the bound
                    // getter is looked up on Control rather than AxMap.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> inst_1 = (Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "ScaleChildren", true, typeof(bool));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), (System.Delegate)inst_1);
                }
                // ScaleChildrenGet is the only hook, since there is no setter to intercept.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> call = ScaleChildrenGet;
                if ((object)call != null)
                    return call();
                // Without a delegate or call-through, the behavior answers under the key
                // get_ScaleChildren.
                if (___callBase)
                    return base.ScaleChildren;
                else
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_ScaleChildren");
            }
        }
    }
}
