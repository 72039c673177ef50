/*
 * Overrides a run of AxMap and inherited Windows Forms members so that a test can choose, call by
 * call, what each one does. Every member follows the same order. First, if an instance observer is
 * attached, it is told about the call and given a delegate bound to the member plus the argument
 * values. Then a per-member delegate field, when set, answers alone. Otherwise `___callBase`
 * decides between the real base implementation and the instance behavior, which is keyed by a
 * member-name string. Observer, `___callBase` and behavior are state shared by every member here.
 */
using Microsoft.QualityTools.Testing.Fakes.Stubs;
using MapWinGIS;
using System;

namespace AxMapWinGIS.Fakes
{
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, IStub<global::AxMapWinGIS.AxMap>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// Shows the getter pattern the other read-only properties copy. A test can fix the default
        /// cursor through `DefaultCursorGet` without touching the real control, fall back to
        /// `Control.DefaultCursor`, or let the behavior produce a value.
        /// </summary>
        protected override global::System.Windows.Forms.Cursor DefaultCursor
        {
            get
            {
                // The observer is read once into a local, so the null check and the `Enter` call
                // use the same instance even if the property changes in between.
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    // `BindProperty` is given `true` to bind the getter rather than the setter.
                    // `Control` is passed as the declaring type because that is where
                    // `DefaultCursor` is declared.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Cursor> funcCursorGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Cursor>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Cursor>), this, typeof(global::System.Windows.Forms.Control), "DefaultCursor", true, typeof(global::System.Windows.Forms.Cursor));
                    // The observer sees the call before any branch below runs, so it is recorded
                    // even when the hook or the base getter then throws.
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcCursorGet);
                }
                // Copying the delegate field to a local before testing it means the test and the
                // call use the same delegate, even if another thread clears the field in between.
                var hook = DefaultCursorGet;
                if ((object)hook != null)
                    return hook();
                // The hook takes priority over `___callBase`. A set hook answers even when
                // call-base is on, so base code runs only when no hook is set.
                if (___callBase)
                    return base.DefaultCursor;
                // The last fallback when neither a hook nor call-base applies. The behavior gets
                // the accessor name `get_DefaultCursor`, which is the key it sees for this
                // property.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.Cursor>(this, "get_DefaultCursor");
            }
        }

        /// <summary>
        /// Same getter order as `DefaultCursor`, for the IME mode. `DefaultImeModeGet` wins over
        /// the base value, and the behavior key is `get_DefaultImeMode`.
        /// </summary>
        protected override global::System.Windows.Forms.ImeMode DefaultImeMode
        {
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImeMode> funcImeModeGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImeMode>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImeMode>), this, typeof(global::System.Windows.Forms.Control), "DefaultImeMode", true, typeof(global::System.Windows.Forms.ImeMode));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcImeModeGet);
                }
                var hook = DefaultImeModeGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DefaultImeMode;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.ImeMode>(this, "get_DefaultImeMode");
            }
        }

        /// <summary>
        /// Lets a test replace the default margin. `Padding` is a struct, so the hook, the base
        /// getter or the behavior must each produce a full value; none of them can leave it null.
        /// </summary>
        protected override global::System.Windows.Forms.Padding DefaultMargin
        {
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Padding> funcPaddingGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Padding>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Padding>), this, typeof(global::System.Windows.Forms.Control), "DefaultMargin", true, typeof(global::System.Windows.Forms.Padding));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcPaddingGet);
                }
                // When this hook is null and `___callBase` is false, the margin comes only from
                // the behavior result for `get_DefaultMargin`.
                var hook = DefaultMarginGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DefaultMargin;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.Padding>(this, "get_DefaultMargin");
            }
        }

        /// <summary>
        /// Default maximum size override. It is bound against `Control` for the observer and falls
        /// back to `Control.DefaultMaximumSize` when call-base is on.
        /// </summary>
        protected override global::System.Drawing.Size DefaultMaximumSize
        {
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size> funcSizeGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>), this, typeof(global::System.Windows.Forms.Control), "DefaultMaximumSize", true, typeof(global::System.Drawing.Size));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcSizeGet);
                }
                var hook = DefaultMaximumSizeGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DefaultMaximumSize;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Size>(this, "get_DefaultMaximumSize");
            }
        }

        /// <summary>
        /// Default minimum size override. It is shaped like `DefaultMaximumSize`, but it uses its
        /// own hook field and its own behavior key, so the two sizes can be stubbed independently.
        /// </summary>
        protected override global::System.Drawing.Size DefaultMinimumSize
        {
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size> funcSizeGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>), this, typeof(global::System.Windows.Forms.Control), "DefaultMinimumSize", true, typeof(global::System.Drawing.Size));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcSizeGet);
                }
                var hook = DefaultMinimumSizeGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DefaultMinimumSize;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Size>(this, "get_DefaultMinimumSize");
            }
        }

        /// <summary>
        /// Default padding override. It keeps the same observer, then hook, then base, then
        /// behavior order as the other `Default*` getters.
        /// </summary>
        protected override global::System.Windows.Forms.Padding DefaultPadding
        {
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Padding> funcPaddingGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Padding>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.Padding>), this, typeof(global::System.Windows.Forms.Control), "DefaultPadding", true, typeof(global::System.Windows.Forms.Padding));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcPaddingGet);
                }
                var hook = DefaultPaddingGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DefaultPadding;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.Padding>(this, "get_DefaultPadding");
            }
        }

        /// <summary>
        /// The base value here comes from `AxHost`, not `Control`, because `AxHost` overrides
        /// `DefaultSize`. The observer binding below names `AxHost` to match.
        /// </summary>
        protected override global::System.Drawing.Size DefaultSize
        {
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    // Uses `typeof(AxHost)` both for the binding and for the type given to
                    // `Enter`. That lets an observer tell this override apart from the
                    // `Control`-level `Default*` members above.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size> funcSizeGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Size>), this, typeof(global::System.Windows.Forms.AxHost), "DefaultSize", true, typeof(global::System.Drawing.Size));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), funcSizeGet);
                }
                var hook = DefaultSizeGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DefaultSize;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Size>(this, "get_DefaultSize");
            }
        }

        /// <summary>
        /// Degree-to-pixel conversion with two ref outputs. The hook and the base call both get the
        /// caller's variables by reference, so whatever they write to `pixelX` and `pixelY` reaches
        /// the caller.
        /// </summary>
        public override bool DegreesToPixel(double degreesLngX, double degreesLatY, ref double pixelX, ref double pixelY)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                // The delegate wraps `this.DegreesToPixel`, a virtual call, so invoking it from
                // the observer dispatches back into this override and walks the same hook,
                // call-base and behavior chain again.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<global::System.Double, global::System.Double, global::System.Double, global::System.Double, global::System.Boolean> baseDegreesToPixelDoubleDoubleDoubleRefDoubleRef = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<System.Double, System.Double, System.Double, System.Double, System.Boolean>(this.DegreesToPixel);
                // The `pixelX` and `pixelY` arguments are boxed here, so the observer receives
                // their values at entry and cannot change the caller's variables through them.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), baseDegreesToPixelDoubleDoubleDoubleRefDoubleRef, degreesLngX, degreesLatY, pixelX, pixelY);
            }
            // A hook written with ref parameters can set the output coordinates. For example, a
            // hook that assigns 10 and 20 leaves the caller's `pixelX` at 10 and `pixelY` at 20,
            // and the hook's own bool is returned.
            var hook = DegreesToPixelDoubleDoubleDoubleRefDoubleRef;
            if ((object)hook != null)
                return hook(degreesLngX, degreesLatY, ref pixelX, ref pixelY);
            // With call-base on, the real conversion runs and fills the ref outputs. The override
            // adds nothing to its result.
            if (___callBase)
                return base.DegreesToPixel(degreesLngX, degreesLatY, ref pixelX, ref pixelY);
            // The behavior is fetched once and used for both ref values and for the return value,
            // so all three come from the same behavior instance.
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            // Each ref argument goes to the behavior by reference under a key made of the method
            // name and the parameter name, which lets the behavior supply the value the caller
            // receives.
            behavior.ValueAtEnterAndReturn<StubAxMap, global::System.Double>(this, "DegreesToPixel.pixelX", ref pixelX);
            behavior.ValueAtEnterAndReturn<StubAxMap, global::System.Double>(this, "DegreesToPixel.pixelY", ref pixelY);
            // Called after both ref values are settled: `pixelX` first, then `pixelY`, then the
            // bool result under the plain method name `DegreesToPixel`.
            return behavior.Result<StubAxMap, bool>(this, "DegreesToPixel");
        }

        /// <summary>
        /// Degree-to-projection conversion. It mirrors `DegreesToPixel`: the same ref-output
        /// handling, with `projX` and `projY` in place of the pixel coordinates.
        /// </summary>
        public override bool DegreesToProj(double degreesLngX, double degreesLatY, ref double projX, ref double projY)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<global::System.Double, global::System.Double, global::System.Double, global::System.Double, global::System.Boolean> baseDegreesToProjDoubleDoubleDoubleRefDoubleRef = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<System.Double, System.Double, System.Double, System.Double, System.Boolean>(this.DegreesToProj);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), baseDegreesToProjDoubleDoubleDoubleRefDoubleRef, degreesLngX, degreesLatY, projX, projY);
            }
            // The hook receives `projX` and `projY` by reference, so a test can both read the
            // values passed in and hand back projected coordinates.
            var hook = DegreesToProjDoubleDoubleDoubleRefDoubleRef;
            if ((object)hook != null)
                return hook(degreesLngX, degreesLatY, ref projX, ref projY);
            if (___callBase)
                return base.DegreesToProj(degreesLngX, degreesLatY, ref projX, ref projY);
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            // Behavior keys are `DegreesToProj.projX` and `DegreesToProj.projY`. They are distinct
            // from the `DegreesToPixel` keys, so the two conversions can return different stubbed
            // coordinates.
            behavior.ValueAtEnterAndReturn<StubAxMap, global::System.Double>(this, "DegreesToProj.projX", ref projX);
            behavior.ValueAtEnterAndReturn<StubAxMap, global::System.Double>(this, "DegreesToProj.projY", ref projY);
            return behavior.Result<StubAxMap, bool>(this, "DegreesToProj");
        }

        /// <summary>
        /// Layer deserialization override. With no hook and call-base off, nothing is parsed. The
        /// bool comes only from the behavior, whatever the handle or the string holds.
        /// </summary>
        public override bool DeserializeLayer(int layerHandle, string newVal)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String, global::System.Boolean> baseDeserializeLayerInt32String = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Int32, System.String, System.Boolean>(this.DeserializeLayer);
                // The observer receives both the handle and the raw string as given, null
                // included, before any branch looks at them.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), baseDeserializeLayerInt32String, layerHandle, newVal);
            }
            var hook = DeserializeLayerInt32String;
            if ((object)hook != null)
                return hook(layerHandle, newVal);
            if (___callBase)
                return base.DeserializeLayer(layerHandle, newVal);
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "DeserializeLayer");
        }

        /// <summary>
        /// Map-state deserialization override. All three arguments pass through unchanged to the
        /// hook or to the base method.
        /// </summary>
        public override bool DeserializeMapState(string state, bool loadLayers, string basePath)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.String, global::System.Boolean, global::System.String, global::System.Boolean> baseDeserializeMapStateStringBooleanString = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.String, System.Boolean, System.String, System.Boolean>(this.DeserializeMapState);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), baseDeserializeMapStateStringBooleanString, state, loadLayers, basePath);
            }
            var hook = DeserializeMapStateStringBooleanString;
            if ((object)hook != null)
                return hook(state, loadLayers, basePath);
            if (___callBase)
                return base.DeserializeMapState(state, loadLayers, basePath);
            // Used when neither a hook nor call-base applies. In that case the state string, the
            // load flag and the base path are never read.
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "DeserializeMapState");
        }

        /// <summary>
        /// Unlike the getters above, this property has a setter, and both accessors call
        /// `AttachBackingFieldToDisableWaitCursor` before anything else.
        /// </summary>
        public override bool DisableWaitCursor
        {
            get
            {
                // Runs before the observer and the hook checks, so its effect is in place
                // whichever branch then answers the get.
                AttachBackingFieldToDisableWaitCursor();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> funcBooleanGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "DisableWaitCursor", true, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), funcBooleanGet);
                }
                var hook = DisableWaitCursorGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DisableWaitCursor;
                // The getter's behavior key is `get_DisableWaitCursor`, separate from the setter's
                // `set_DisableWaitCursor` below, so reads and writes can be stubbed independently.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_DisableWaitCursor");
            }
            set
            {
                AttachBackingFieldToDisableWaitCursor();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    // `BindProperty` gets `false` here to bind the setter, and the new value is
                    // passed on to the observer through `Enter`.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> actionBooleanSetBoolean = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "DisableWaitCursor", false, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), actionBooleanSetBoolean, value);
                }
                // A set hook takes the value instead of the base setter, so with a hook in place
                // `base.DisableWaitCursor` is never assigned.
                var hook = DisableWaitCursorSetBoolean;
                if ((object)hook != null) {
                    hook(value);
                    return;
                }
                // Each branch returns on its own so that at most one of hook, base setter or
                // behavior handles a given assignment.
                if (___callBase) {
                    base.DisableWaitCursor = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_DisableWaitCursor");
            }
        }

        /// <summary>
        /// Display rectangle override. It is read-only, with no backing-field call, and follows the
        /// plain getter order down to the `get_DisplayRectangle` behavior key.
        /// </summary>
        public override global::System.Drawing.Rectangle DisplayRectangle
        {
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Rectangle> funcRectangleGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Rectangle>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Rectangle>), this, typeof(global::System.Windows.Forms.Control), "DisplayRectangle", true, typeof(global::System.Drawing.Rectangle));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcRectangleGet);
                }
                var hook = DisplayRectangleGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DisplayRectangle;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Rectangle>(this, "get_DisplayRectangle");
            }
        }

        /// <summary>
        /// Dispose override. A set hook fully replaces `base.Dispose`, so the `AxHost` cleanup runs
        /// only when no hook is set and call-base is on.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                // Bound with a method-group conversion to the virtual `Dispose`. As with the other
                // methods, invoking the delegate re-enters this override.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> baseDisposeBoolean = this.Dispose;
                // Reported against `AxHost`, whose `Dispose(bool)` this overrides, with the
                // `disposing` flag passed as given.
                observer.Enter(typeof(global::System.Windows.Forms.AxHost), baseDisposeBoolean, disposing);
            }
            var hook = DisposeBoolean;
            if ((object)hook != null) {
                hook(disposing);
                return;
            }
            // With call-base on and no hook, the real `AxHost` dispose runs with the same
            // `disposing` flag.
            if (___callBase) {
                base.Dispose(disposing);
                return;
            }
            ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "Dispose");
        }

        /// <summary>
        /// Dock property override. It has a getter and a setter, and both attach the `Dock` backing
        /// field first, as `DisableWaitCursor` does.
        /// </summary>
        public override global::System.Windows.Forms.DockStyle Dock
        {
            get
            {
                // Comes before the observer check in the getter, as in the setter below, so both
                // accessors see the same setup.
                AttachBackingFieldToDock();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.DockStyle> funcDockStyleGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.DockStyle>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.DockStyle>), this, typeof(global::System.Windows.Forms.Control), "Dock", true, typeof(global::System.Windows.Forms.DockStyle));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcDockStyleGet);
                }
                var hook = DockGet;
                if ((object)hook != null)
                    return hook();
                // With call-base on, the real `Control.Dock` is read. Otherwise, with no hook set,
                // the behavior supplies the value under `get_Dock`.
                if (___callBase)
                    return base.Dock;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.DockStyle>(this, "get_Dock");
            }
            set
            {
                AttachBackingFieldToDock();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.DockStyle> actionDockStyleSetDockStyle = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.DockStyle>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.DockStyle>), this, typeof(global::System.Windows.Forms.Control), "Dock", false, typeof(global::System.Windows.Forms.DockStyle));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), actionDockStyleSetDockStyle, value);
                }
                // The setter hook receives the new dock style. Returning right after it keeps
                // `base.Dock` from also being assigned.
                var hook = DockSetDockStyle;
                if ((object)hook != null) {
                    hook(value);
                    return;
                }
                if (___callBase) {
                    base.Dock = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Dock");
            }
        }

        /// <summary>
        /// Double-buffering property override. It is protected, bound against `Control`, and
        /// attaches its backing field before either accessor does anything else.
        /// </summary>
        protected override bool DoubleBuffered
        {
            get
            {
                // Called first so that the getter hook, the base getter or the behavior read
                // happens after the attach, never before it.
                AttachBackingFieldToDoubleBuffered();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> funcBooleanGet = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "DoubleBuffered", true, typeof(bool));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), funcBooleanGet);
                }
                var hook = DoubleBufferedGet;
                if ((object)hook != null)
                    return hook();
                if (___callBase)
                    return base.DoubleBuffered;
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_DoubleBuffered");
            }
            set
            {
                AttachBackingFieldToDoubleBuffered();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((object)observer != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> actionBooleanSetBoolean = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(object)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::System.Windows.Forms.Control), "DoubleBuffered", false, typeof(bool));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), actionBooleanSetBoolean, value);
                }
                // The setter is routed in the order hook, then `base.DoubleBuffered` when
                // call-base is on, then a void behavior call keyed `set_DoubleBuffered`.
                var hook = DoubleBufferedSetBoolean;
                if ((object)hook != null) {
                    hook(value);
                    return;
                }
                if (___callBase) {
                    base.DoubleBuffered = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_DoubleBuffered");
            }
        }

        /// <summary>
        /// Back-buffer drawing override. With no hook and call-base off, the void behavior runs in
        /// its place and the real draw does not.
        /// </summary>
        public override void DrawBackBuffer(int hDC, int imageWidth, int imageHeight)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                // The observer gets the device context handle and both image sizes exactly as
                // passed.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Int32, global::System.Int32, global::System.Int32> baseDrawBackBufferInt32Int32Int32 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Int32, System.Int32>(this.DrawBackBuffer);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), baseDrawBackBufferInt32Int32Int32, hDC, imageWidth, imageHeight);
            }
            var hook = DrawBackBufferInt32Int32Int32;
            if ((object)hook != null) {
                hook(hDC, imageWidth, imageHeight);
                return;
            }
            // Only this branch passes the device context and sizes to the real AxMap drawing.
            if (___callBase) {
                base.DrawBackBuffer(hDC, imageWidth, imageHeight);
                return;
            }
            ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "DrawBackBuffer");
        }

        /// <summary>
        /// Circle drawing without an alpha argument. The hook field name ends in `UInt32Boolean`,
        /// which keeps it apart from the overload that takes alpha.
        /// </summary>
        public override void DrawCircle(double x, double y, double pixelRadius, uint color, bool fill)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double, global::System.Double, global::System.Double, global::System.UInt32, global::System.Boolean> baseDrawCircleDoubleDoubleDoubleUInt32Boolean = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Double, System.Double, System.Double, System.UInt32, System.Boolean>(this.DrawCircle);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), baseDrawCircleDoubleDoubleDoubleUInt32Boolean, x, y, pixelRadius, color, fill);
            }
            // This overload's hook handles only the five-argument call. A test that stubs only the
            // alpha overload leaves this one to call-base or the behavior.
            var hook = DrawCircleDoubleDoubleDoubleUInt32Boolean;
            if ((object)hook != null) {
                hook(x, y, pixelRadius, color, fill);
                return;
            }
            if (___callBase) {
                base.DrawCircle(x, y, pixelRadius, color, fill);
                return;
            }
            ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "DrawCircle");
        }

        /// <summary>
        /// Circle drawing with an extra alpha byte. Its hook field and observer delegate are
        /// distinct from the other overload's, and the alpha is forwarded untouched.
        /// </summary>
        public override void DrawCircle(double x, double y, double pixelRadius, uint color, bool fill, byte alpha)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((object)observer != null) {
                // The observer delegate is a six-argument `Action`, so an observer can tell this
                // overload from the five-argument one by the delegate type.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double, global::System.Double, global::System.Double, global::System.UInt32, global::System.Boolean, global::System.Byte> baseDrawCircleDoubleDoubleDoubleUInt32BooleanByte = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Double, System.Double, System.Double, System.UInt32, System.Boolean, System.Byte>(this.DrawCircle);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), baseDrawCircleDoubleDoubleDoubleUInt32BooleanByte, x, y, pixelRadius, color, fill, alpha);
            }
            var hook = DrawCircleDoubleDoubleDoubleUInt32BooleanByte;
            if ((object)hook != null) {
                hook(x, y, pixelRadius, color, fill, alpha);
                return;
            }
            // Passes the alpha through to the base overload that takes alpha, not to the
            // five-argument one.
            if (___callBase) {
                base.DrawCircle(x, y, pixelRadius, color, fill, alpha);
                return;
            }
            ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "DrawCircle");
        }
    }
}
