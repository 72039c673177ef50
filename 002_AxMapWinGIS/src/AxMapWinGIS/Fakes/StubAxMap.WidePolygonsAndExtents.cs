/*
 * Overrides the wide-polygon and wide-circle drawing calls, FindSnapPoint and a group of AxMap,
 * AxHost and Control properties so that a test can observe, replace or pass through each one on a
 * StubAxMap instance. Every member runs the same sequence. First it reports the call and its
 * argument values to InstanceObserver when an observer is attached. Then it invokes the matching
 * delegate field if a test has assigned one; failing that, it calls the base member when
 * ___callBase is true; failing that, it lets InstanceBehavior supply ref outputs and the return
 * value. The observer, ___callBase, InstanceBehavior and the delegate fields are per-instance
 * state used by every member here, so setting ___callBase once affects every member that has no
 * delegate assigned. The read-write properties also call their AttachBackingFieldTo method at the
 * start of both accessors, before anything else.
 */
using System;
using System.Windows.Forms;
using MapWinGIS;
namespace AxMapWinGIS.Fakes {
    public partial class StubAxMap : AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub {
        /// <summary>
        /// Dispatch order decides who handles the call: a delegate in
        /// DrawWidePolygonObjectRefObjectRefInt32UInt32BooleanInt16 wins even when ___callBase is
        /// true, and the base drawing call runs only when that field is null. Because xPoints and
        /// yPoints are passed by ref, whichever path runs can replace the arrays the caller holds.
        /// </summary>
        public override void DrawWidePolygon(ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill, short width) {
            // The observer is read once into a local; when it is null the call is simply not
            // recorded and dispatch continues exactly the same way.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
            if (stubObserver != null) {
                // The observer receives a delegate bound to this very overload, which is how it
                // can tell this six-argument DrawWidePolygon apart from the seven-argument one,
                // whose delegate type differs.
                global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action6<object, object, int, uint, bool, short> handlerDelegate_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16 = new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action6<object, object, int, uint, bool, short>(this.DrawWidePolygon);
                // Argument values are captured at entry. The array holds the xPoints and yPoints
                // references as they were before dispatch, so if the hook or base call later
                // reassigns those ref parameters, the recorded entries still refer to the original
                // objects. The value-type arguments are boxed copies.
                stubObserver.Enter(typeof(AxMapWinGIS.AxMap), handlerDelegate_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16, new object[] {
                        xPoints,
                        yPoints,
                        numPoints,
                        color,
                        fill,
                        width});
            }
            // Copying the field into a local means the null check and the invocation use the same
            // delegate, even if the field is reassigned between them.
            global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action6<object, object, int, uint, bool, short> hook_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16 = DrawWidePolygonObjectRefObjectRefInt32UInt32BooleanInt16;
            if (hook_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16 != null) {
                hook_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16(ref xPoints, ref yPoints, numPoints, color, fill, width);
                return;
            }
            // Reached only when no delegate is assigned; the early returns keep the three paths
            // exclusive, so the base method never runs after a hook has handled the call.
            if (___callBase) {
                base.DrawWidePolygon(ref xPoints, ref yPoints, numPoints, color, fill, width);
                return;
            }
            // Fallback path: for each ref argument the instance behavior is consulted under a key
            // built from method and parameter name, and it may overwrite the value the caller sees
            // afterwards.
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygon.xPoints", ref xPoints);
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygon.yPoints", ref yPoints);
            // The name string carries no parameter types, and the seven-argument overload below
            // reports under the same string.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "DrawWidePolygon");
        }

        /// <summary>
        /// Same sequence as the six-argument overload with alpha appended. A test must assign the
        /// delegate field ending in Int16Byte to intercept this overload, because the field used by
        /// the overload without alpha is never consulted here.
        /// </summary>
        public override void DrawWidePolygon(ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill, short width, byte alpha) {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
            if (stubObserver != null) {
                // This delegate type has seven parameters with the first two by ref, matching this
                // overload's signature, so the observer can distinguish it from the six-argument
                // form.
                global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action7<object, object, int, uint, bool, short, byte> handlerDelegate_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16Byte = new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action7<object, object, int, uint, bool, short, byte>(this.DrawWidePolygon);
                stubObserver.Enter(typeof(AxMapWinGIS.AxMap), handlerDelegate_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16Byte, new object[] {
                        xPoints,
                        yPoints,
                        numPoints,
                        color,
                        fill,
                        width,
                        alpha});
            }
            // Only this overload's own delegate is checked; a hook set for the six-argument
            // overload does not intercept calls that pass alpha.
            global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action7<object, object, int, uint, bool, short, byte> hook_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16Byte = DrawWidePolygonObjectRefObjectRefInt32UInt32BooleanInt16Byte;
            if (hook_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16Byte != null) {
                hook_DrawWidePolygon_RefObjectRefObjectInt32UInt32BooleanInt16Byte(ref xPoints, ref yPoints, numPoints, color, fill, width, alpha);
                return;
            }
            // As in the other overload, ___callBase is checked only after the hook, so a hook
            // always takes precedence over the base implementation.
            if (___callBase) {
                base.DrawWidePolygon(ref xPoints, ref yPoints, numPoints, color, fill, width, alpha);
                return;
            }
            // Uses the same keys, DrawWidePolygon.xPoints and DrawWidePolygon.yPoints, as the
            // six-argument overload, so ref values configured under those keys apply to both
            // overloads.
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygon.xPoints", ref xPoints);
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygon.yPoints", ref yPoints);
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "DrawWidePolygon");
        }

        /// <summary>
        /// layerHandle comes first and is passed by value, so the ref parameters sit in the second
        /// and third positions and the delegate type differs from the DrawWidePolygon ones;
        /// otherwise the flow is the same.
        /// </summary>
        public override void DrawWidePolygonEx(int layerHandle, ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill, short outlineWidth) {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
            if (stubObserver != null) {
                global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action7<int, object, object, int, uint, bool, short> handlerDelegate_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16 = new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action7<int, object, object, int, uint, bool, short>(this.DrawWidePolygonEx);
                // layerHandle is recorded first, ahead of the point arrays, in the same order the
                // hook receives its arguments.
                stubObserver.Enter(typeof(AxMapWinGIS.AxMap), handlerDelegate_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16, new object[] {
                        layerHandle,
                        xPoints,
                        yPoints,
                        numPoints,
                        color,
                        fill,
                        outlineWidth});
            }
            // Only DrawWidePolygonExInt32ObjectRefObjectRefInt32UInt32BooleanInt16 intercepts this
            // overload; the DrawWidePolygon delegates have no effect here.
            global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action7<int, object, object, int, uint, bool, short> hook_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16 = DrawWidePolygonExInt32ObjectRefObjectRefInt32UInt32BooleanInt16;
            if (hook_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16 != null) {
                hook_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill, outlineWidth);
                return;
            }
            if (___callBase) {
                base.DrawWidePolygonEx(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill, outlineWidth);
                return;
            }
            // These keys carry the DrawWidePolygonEx prefix, so they are separate from those of
            // DrawWidePolygon but shared by both DrawWidePolygonEx overloads.
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygonEx.xPoints", ref xPoints);
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygonEx.yPoints", ref yPoints);
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "DrawWidePolygonEx");
        }

        /// <summary>
        /// The alpha variant of DrawWidePolygonEx. Interception needs the delegate field ending in
        /// Int16Byte, which is separate from the one used by the overload without alpha; the
        /// observer is given all eight argument values.
        /// </summary>
        public override void DrawWidePolygonEx(int layerHandle, ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill, short outlineWidth, byte alpha) {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
            if (stubObserver != null) {
                global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action8<int, object, object, int, uint, bool, short, byte> handlerDelegate_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16Byte = new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action8<int, object, object, int, uint, bool, short, byte>(this.DrawWidePolygonEx);
                stubObserver.Enter(typeof(AxMapWinGIS.AxMap), handlerDelegate_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16Byte, new object[] {
                        layerHandle,
                        xPoints,
                        yPoints,
                        numPoints,
                        color,
                        fill,
                        outlineWidth,
                        alpha});
            }
            // Copied into a local before the null check, as in every other member, so the check
            // and the call use one delegate.
            global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action8<int, object, object, int, uint, bool, short, byte> hook_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16Byte = DrawWidePolygonExInt32ObjectRefObjectRefInt32UInt32BooleanInt16Byte;
            if (hook_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16Byte != null) {
                hook_DrawWidePolygonEx_Int32RefObjectRefObjectInt32UInt32BooleanInt16Byte(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill, outlineWidth, alpha);
                return;
            }
            if (___callBase) {
                base.DrawWidePolygonEx(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill, outlineWidth, alpha);
                return;
            }
            // Behavior keys and the void result name match the seven-argument DrawWidePolygonEx,
            // so one configuration covers both overloads.
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygonEx.xPoints", ref xPoints);
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "DrawWidePolygonEx.yPoints", ref yPoints);
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "DrawWidePolygonEx");
        }

        /// <summary>
        /// Every argument is passed by value, so the fallback path has no ref values to resolve and
        /// only reports a void result; the hook and the base call receive the arguments exactly as
        /// given.
        /// </summary>
        public override void DrawWideCircleEx(int layerHandle, double x, double y, double radius, uint color, bool fill, short outlineWidth, byte alpha) {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
            if (stubObserver != null) {
                // A plain eight-argument action delegate type is enough here because no parameter
                // is passed by ref.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, uint, bool, short, byte> handlerDelegate_DrawWideCircleEx_Int32DoubleDoubleDoubleUInt32BooleanInt16Byte = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, uint, bool, short, byte>(this.DrawWideCircleEx);
                stubObserver.Enter(typeof(AxMapWinGIS.AxMap), handlerDelegate_DrawWideCircleEx_Int32DoubleDoubleDoubleUInt32BooleanInt16Byte, new object[] {
                        layerHandle,
                        x,
                        y,
                        radius,
                        color,
                        fill,
                        outlineWidth,
                        alpha});
            }
            // The hook must match all eight parameters in order: layer handle, centre x and y,
            // radius, colour, fill flag, outline width and alpha.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, uint, bool, short, byte> hook_DrawWideCircleEx_Int32DoubleDoubleDoubleUInt32BooleanInt16Byte = DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16Byte;
            if (hook_DrawWideCircleEx_Int32DoubleDoubleDoubleUInt32BooleanInt16Byte != null) {
                hook_DrawWideCircleEx_Int32DoubleDoubleDoubleUInt32BooleanInt16Byte(layerHandle, x, y, radius, color, fill, outlineWidth, alpha);
                return;
            }
            if (___callBase) {
                base.DrawWideCircleEx(layerHandle, x, y, radius, color, fill, outlineWidth, alpha);
                return;
            }
            // With no hook and ___callBase false, the base drawing call is skipped and the
            // instance behavior alone decides the outcome of the call.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "DrawWideCircleEx");
        }

        /// <summary>Gets or sets a value indicating whether this object is enabled.</summary>
        public override bool Enabled {
            // The observer and the bound property are identified with typeof(AxHost) rather than
            // AxMap, so a test inspecting observed calls sees this access under AxHost.
            get {
                // Runs before the observer and before every dispatch path, on both get and set, so
                // whatever it attaches is in place even when a hook or the base property handles
                // the access.
                this.AttachBackingFieldToEnabled();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    // BindProperty is asked for the getter (the true argument) of Enabled, and
                    // that delegate is handed to the observer, which records the read without any
                    // argument values.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> handlerDelegate_Enabled_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(AxHost), "Enabled", true, typeof(bool));
                    stubObserver.Enter(typeof(AxHost), handlerDelegate_Enabled_Get_);
                }
                // A delegate assigned to EnabledGet replaces the base property entirely;
                // ___callBase is not consulted when it is set.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook_Enabled_Get_ = EnabledGet;
                if (hook_Enabled_Get_ != null) {
                    return hook_Enabled_Get_();
                }
                if (___callBase) {
                    return base.Enabled;
                }
                // With no hook and ___callBase false, the returned bool comes from the instance
                // behavior under the accessor name get_Enabled.
                return this.InstanceBehavior.Result<StubAxMap, bool>(this, "get_Enabled");
            }
            // The setter follows the getter's order. The new value goes to the observer, then to
            // the hook, or else to base.Enabled, or else only the accessor name is reported to the
            // behavior.
            set {
                this.AttachBackingFieldToEnabled();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    // The false argument selects the setter when binding the property for the
                    // observer, and the assigned value is passed along as the single recorded
                    // argument.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> handlerDelegate_Enabled_Set_Boolean = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(AxHost), "Enabled", false, typeof(bool));
                    stubObserver.Enter(typeof(AxHost), handlerDelegate_Enabled_Set_Boolean, value);
                }
                // A hook in EnabledSetBoolean receives the value and the base setter is then
                // skipped, so the control's own Enabled state is left untouched.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook_Enabled_Set_Boolean = EnabledSetBoolean;
                if (hook_Enabled_Set_Boolean != null) {
                    hook_Enabled_Set_Boolean(value);
                    return;
                }
                if (___callBase) {
                    base.Enabled = value;
                    return;
                }
                // Only the accessor name set_Enabled reaches the behavior; the assigned value
                // itself is not passed on this path.
                this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_Enabled");
            }
        }

        /// <summary>Sets or gets the extent history.</summary>
        public override int ExtentHistory {
            // ExtentHistory is reported with typeof(AxMap), and like Enabled both accessors first
            // call their attach method.
            get {
                this.AttachBackingFieldToExtentHistory();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> handlerDelegate_ExtentHistory_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(AxMap), "ExtentHistory", true, typeof(int));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_ExtentHistory_Get_);
                }
                // A hook in ExtentHistoryGet takes precedence; otherwise base.ExtentHistory is
                // read only when ___callBase is set, and the behavior answers in every other case.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> hook_ExtentHistory_Get_ = ExtentHistoryGet;
                if (hook_ExtentHistory_Get_ != null) {
                    return hook_ExtentHistory_Get_();
                }
                if (___callBase) {
                    return base.ExtentHistory;
                }
                return this.InstanceBehavior.Result<StubAxMap, int>(this, "get_ExtentHistory");
            }
            // Setting ExtentHistory through a hook does not also reach the base property; the
            // test's delegate alone decides what happens to the value.
            set {
                this.AttachBackingFieldToExtentHistory();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> handlerDelegate_ExtentHistory_Set_Int32 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>), this, typeof(AxMap), "ExtentHistory", false, typeof(int));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_ExtentHistory_Set_Int32, value);
                }
                // ExtentHistorySetInt32 is independent of ExtentHistoryGet, so a test replacing
                // only the setter still reads through the getter's own dispatch.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> hook_ExtentHistory_Set_Int32 = ExtentHistorySetInt32;
                if (hook_ExtentHistory_Set_Int32 != null) {
                    hook_ExtentHistory_Set_Int32(value);
                    return;
                }
                if (___callBase) {
                    base.ExtentHistory = value;
                    return;
                }
                this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ExtentHistory");
            }
        }

        /// <summary>Gets the count of the redos available after changing the extent.</summary>
        public override int ExtentHistoryRedoCount {
            // Read-only: there is no setter, and unlike the read-write properties no
            // AttachBackingFieldTo call is made before dispatch.
            get {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> handlerDelegate_ExtentHistoryRedoCount_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(AxMap), "ExtentHistoryRedoCount", true, typeof(int));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_ExtentHistoryRedoCount_Get_);
                }
                // The redo count is dispatched on its own, so a hook here does not affect what
                // ExtentHistoryUndoCount or ExtentHistory return.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> hook_ExtentHistoryRedoCount_Get_ = ExtentHistoryRedoCountGet;
                if (hook_ExtentHistoryRedoCount_Get_ != null) {
                    return hook_ExtentHistoryRedoCount_Get_();
                }
                if (___callBase) {
                    return base.ExtentHistoryRedoCount;
                }
                return this.InstanceBehavior.Result<StubAxMap, int>(this, "get_ExtentHistoryRedoCount");
            }
        }

        /// <summary>Gets the count of Undos available after changing the extent.</summary>
        public override int ExtentHistoryUndoCount {
            // Mirrors ExtentHistoryRedoCount with its own delegate and accessor name, so undo and
            // redo counts are configured independently.
            get {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> handlerDelegate_ExtentHistoryUndoCount_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(AxMap), "ExtentHistoryUndoCount", true, typeof(int));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_ExtentHistoryUndoCount_Get_);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> hook_ExtentHistoryUndoCount_Get_ = ExtentHistoryUndoCountGet;
                if (hook_ExtentHistoryUndoCount_Get_ != null) {
                    return hook_ExtentHistoryUndoCount_Get_();
                }
                if (___callBase) {
                    return base.ExtentHistoryUndoCount;
                }
                return this.InstanceBehavior.Result<StubAxMap, int>(this, "get_ExtentHistoryUndoCount");
            }
        }

        /// <summary>Sets or gets the percent padding for the current extent.</summary>
        public override double ExtentPad {
            // A double property; with neither a hook nor a base call the value comes from the
            // behavior under get_ExtentPad.
            get {
                this.AttachBackingFieldToExtentPad();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double> handlerDelegate_ExtentPad_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double>), this, typeof(AxMap), "ExtentPad", true, typeof(double));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_ExtentPad_Get_);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double> hook_ExtentPad_Get_ = ExtentPadGet;
                if (hook_ExtentPad_Get_ != null) {
                    return hook_ExtentPad_Get_();
                }
                if (___callBase) {
                    return base.ExtentPad;
                }
                return this.InstanceBehavior.Result<StubAxMap, double>(this, "get_ExtentPad");
            }
            // The double value is boxed into the observer call, while the hook and the base setter
            // receive it unchanged.
            set {
                this.AttachBackingFieldToExtentPad();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double> handlerDelegate_ExtentPad_Set_Double = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double>), this, typeof(AxMap), "ExtentPad", false, typeof(double));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_ExtentPad_Set_Double, value);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double> hook_ExtentPad_Set_Double = ExtentPadSetDouble;
                if (hook_ExtentPad_Set_Double != null) {
                    hook_ExtentPad_Set_Double(value);
                    return;
                }
                if (___callBase) {
                    base.ExtentPad = value;
                    return;
                }
                this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ExtentPad");
            }
        }

        /// <summary>Sets or Gets the current map extents.</summary>
        public override MapWinGIS.Extents Extents {
            // Extents is a reference type; whichever path answers, its result is returned without
            // any checks.
            get {
                this.AttachBackingFieldToExtents();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.Extents> handlerDelegate_Extents_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.Extents>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.Extents>), this, typeof(AxMap), "Extents", true, typeof(MapWinGIS.Extents));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_Extents_Get_);
                }
                // ExtentsGet lets a test hand back a prepared Extents object without the base map
                // being involved.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.Extents> hook_Extents_Get_ = ExtentsGet;
                if (hook_Extents_Get_ != null) {
                    return hook_Extents_Get_();
                }
                if (___callBase) {
                    return base.Extents;
                }
                return this.InstanceBehavior.Result<StubAxMap, MapWinGIS.Extents>(this, "get_Extents");
            }
            // This accessor passes the same Extents reference to the observer, the hook or the
            // base setter; it makes no copy of its own.
            set {
                this.AttachBackingFieldToExtents();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.Extents> handlerDelegate_Extents_Set_Extents = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.Extents>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.Extents>), this, typeof(AxMap), "Extents", false, typeof(MapWinGIS.Extents));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_Extents_Set_Extents, value);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.Extents> hook_Extents_Set_Extents = ExtentsSetExtents;
                if (hook_Extents_Set_Extents != null) {
                    hook_Extents_Set_Extents(value);
                    return;
                }
                if (___callBase) {
                    base.Extents = value;
                    return;
                }
                this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_Extents");
            }
        }

        /// <summary>Gets a wrapper around the Filemanager.</summary>
        public override MapWinGIS.FileManager FileManager {
            // Read-only and without a backing-field attach; with no hook and no base call, the
            // FileManager returned is whatever the instance behavior produces for get_FileManager.
            get {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.FileManager> handlerDelegate_FileManager_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.FileManager>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.FileManager>), this, typeof(AxMap), "FileManager", true, typeof(MapWinGIS.FileManager));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_FileManager_Get_);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.FileManager> hook_FileManager_Get_ = FileManagerGet;
                if (hook_FileManager_Get_ != null) {
                    return hook_FileManager_Get_();
                }
                if (___callBase) {
                    return base.FileManager;
                }
                return this.InstanceBehavior.Result<StubAxMap, MapWinGIS.FileManager>(this, "get_FileManager");
            }
        }

        /// <summary>
        /// Returns a bool and also writes two ref doubles, so every path must settle both. The hook
        /// and the base method write the outputs through the ref parameters, while the fallback
        /// path asks the behavior for each output before asking for the bool.
        /// </summary>
        public override bool FindSnapPoint(double tolerance, double xScreen, double yScreen, ref double xFound, ref double yFound) {
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
            if (stubObserver != null) {
                // A ref-ref function delegate is used because the last two parameters are ref and
                // the method returns a value.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, double, bool> handlerDelegate_FindSnapPoint_DoubleDoubleDoubleDoubleRefDoubleRef = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, double, bool>(this.FindSnapPoint);
                // xFound and yFound are recorded as boxed copies of their values at entry, for
                // example 0.0 and 0.0 if the caller initialised them that way; later writes by the
                // hook or base method do not appear in this array.
                stubObserver.Enter(typeof(AxMapWinGIS.AxMap), handlerDelegate_FindSnapPoint_DoubleDoubleDoubleDoubleRefDoubleRef, new object[] {
                        tolerance,
                        xScreen,
                        yScreen,
                        xFound,
                        yFound});
            }
            // The hook takes tolerance and the screen coordinates by value and the found
            // coordinates by ref, in parameter order, and its bool becomes the method's result
            // directly.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, double, bool> hook_FindSnapPoint_DoubleDoubleDoubleDoubleRefDoubleRef = FindSnapPointDoubleDoubleDoubleDoubleRefDoubleRef;
            if (hook_FindSnapPoint_DoubleDoubleDoubleDoubleRefDoubleRef != null) {
                return hook_FindSnapPoint_DoubleDoubleDoubleDoubleRefDoubleRef(tolerance, xScreen, yScreen, ref xFound, ref yFound);
            }
            if (___callBase) {
                return base.FindSnapPoint(tolerance, xScreen, yScreen, ref xFound, ref yFound);
            }
            // The ref outputs are resolved first, under FindSnapPoint.xFound and
            // FindSnapPoint.yFound, and only then is the bool result requested, so both outputs
            // are settled before the method returns on this path.
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, double>(this, "FindSnapPoint.xFound", ref xFound);
            this.InstanceBehavior.ValueAtEnterAndReturn<StubAxMap, double>(this, "FindSnapPoint.yFound", ref yFound);
            return this.InstanceBehavior.Result<StubAxMap, bool>(this, "FindSnapPoint");
        }

        /// <summary>Gets a the drawing rectangle in Pixels that indicates where the map is Focused.</summary>
        public override MapWinGIS.DrawingRectangle FocusRectangle {
            // Read-only getter with the same dispatch order; no attach call is made because there
            // is no setter.
            get {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.DrawingRectangle> handlerDelegate_FocusRectangle_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.DrawingRectangle>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.DrawingRectangle>), this, typeof(AxMap), "FocusRectangle", true, typeof(MapWinGIS.DrawingRectangle));
                    stubObserver.Enter(typeof(AxMap), handlerDelegate_FocusRectangle_Get_);
                }
                // FocusRectangleGet lets a test supply a DrawingRectangle without the base control
                // computing one.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.DrawingRectangle> hook_FocusRectangle_Get_ = FocusRectangleGet;
                if (hook_FocusRectangle_Get_ != null) {
                    return hook_FocusRectangle_Get_();
                }
                if (___callBase) {
                    return base.FocusRectangle;
                }
                return this.InstanceBehavior.Result<StubAxMap, MapWinGIS.DrawingRectangle>(this, "get_FocusRectangle");
            }
        }

        /// <summary>
        /// Focused is reported against typeof(Control), not AxMap or AxHost, both to the observer
        /// and when binding the property.
        /// </summary>
        public override bool Focused {
            get {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver stubObserver = this.InstanceObserver;
                if (stubObserver != null) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> handlerDelegate_Focused_Get_ = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(Control), "Focused", true, typeof(bool));
                    stubObserver.Enter(typeof(Control), handlerDelegate_Focused_Get_);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook_Focused_Get_ = FocusedGet;
                if (hook_Focused_Get_ != null) {
                    return hook_Focused_Get_();
                }
                if (___callBase) {
                    // This path reads the inherited control property only when ___callBase is true
                    // and no FocusedGet hook is assigned.
                    return base.Focused;
                }
                // Otherwise the bool comes from the instance behavior under get_Focused, like
                // every other getter here.
                return this.InstanceBehavior.Result<StubAxMap, bool>(this, "get_Focused");
            }
        }
    }
}
