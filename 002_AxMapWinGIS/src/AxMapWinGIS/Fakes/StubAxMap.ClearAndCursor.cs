/*
 * Sends each AxMap member overridden here through one fixed dispatch order: the three clear
 * methods, and the color, scale, zoom, menu, create-params, cursor, cursor-mode, drawing-flags and
 * data-context properties. Each call first reports itself to the instance observer, if one is
 * attached. It then runs a test-assigned delegate if one is present and returns. With no delegate,
 * the ___callBase flag chooses between the real base member and the instance behavior, which is
 * handed the member's name. Every property accessor except CreateParams first calls its
 * AttachBackingFieldTo method, on both get and set.
 */
namespace AxMapWinGIS.Fakes {
    using AxMapWinGIS;
    using MapWinGIS;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Stub type of AxMapWinGIS.AxMap
    /// </summary>
    public partial class StubAxMap : AxMap, Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<AxMap>, Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub {
        /// <summary>Sets the stub of AxMap.ClearExtentHistory()</summary>
        [ExcludeFromCodeCoverage()]
        public override void ClearExtentHistory() {
            // The observer is read through the IStubObservable interface. A null result means
            // nothing is recording, and the call goes straight to dispatch.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
            if ((observer != null)) {
                // The method group binds to this override itself, so the observer receives a
                // delegate to the stub's method, not to the base implementation.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action fakesDelegate = this.ClearExtentHistory;
                // Enter runs before any stub delegate or base call. The observer therefore records
                // the call even when a later branch replaces or skips the real work. This method
                // has no arguments to pass along.
                observer.Enter(typeof(AxMap), fakesDelegate);
            }
            // The field is copied to a local once, so the null check and the call use the same
            // delegate even if the field is reassigned in between.
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ClearExtentHistory01Sigy1 = ClearExtentHistory01;
            if ((ClearExtentHistory01Sigy1 != null)) {
                // A set delegate wins over ___callBase. Once it runs the method returns, so
                // base.ClearExtentHistory is skipped even when ___callBase is true.
                ClearExtentHistory01Sigy1();
                return;
            }
            // Reached only when no delegate is set. True forwards to the real AxMap method; false
            // reports the call to the instance behavior under the name ClearExtentHistory.
            if (this.___callBase) {
                base.ClearExtentHistory();
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ClearExtentHistory");
            }
        }
        
        /// <summary>Sets the stub of AxMap.ClearDrawingLabels(Int32 drawHandle)</summary>
        [ExcludeFromCodeCoverage()]
        public override void ClearDrawingLabels(int drawHandle) {
            // The observer is fetched on every call and never cached in a field, so attaching or
            // detaching one between calls takes effect on the next call.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
            if ((observer != null)) {
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> fakesDelegate = this.ClearDrawingLabels;
                // The drawHandle is passed to Enter along with the delegate. For
                // ClearDrawingLabels(3), the observer records typeof(AxMap), the delegate and 3.
                observer.Enter(typeof(AxMap), fakesDelegate, drawHandle);
            }
            // ClearDrawingLabelsInt32 is the field a test assigns to replace this method; it is
            // snapshotted like the other stub delegates.
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> ClearDrawingLabelsInt32Sigx = ClearDrawingLabelsInt32;
            if ((ClearDrawingLabelsInt32Sigx != null)) {
                // The delegate receives the caller's drawHandle unchanged. Nothing here checks its
                // range, so any int, negative included, reaches the delegate or the base.
                ClearDrawingLabelsInt32Sigx(drawHandle);
                return;
            }
            // With ___callBase true, the untouched handle reaches the real
            // AxMap.ClearDrawingLabels. Otherwise the instance behavior is given only the name
            // ClearDrawingLabels, not the handle.
            if (this.___callBase) {
                base.ClearDrawingLabels(drawHandle);
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ClearDrawingLabels");
            }
        }
        
        /// <summary>Sets the stub of AxMap.ClearDrawings()</summary>
        [ExcludeFromCodeCoverage()]
        public override void ClearDrawings() {
            // Same observe, delegate, then base-or-behavior order as the other clear methods.
            // Moving a step would change what an observer records or whether base runs.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
            if ((observer != null)) {
                // The delegate to this override serves as the identity of the call that the
                // observer records.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action fakesDelegate = this.ClearDrawings;
                observer.Enter(typeof(AxMap), fakesDelegate);
            }
            // ClearDrawings01 holds the replacement for this method. A null value falls through to
            // the ___callBase check below.
            Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ClearDrawings01Sigx = ClearDrawings01;
            if ((ClearDrawings01Sigx != null)) {
                ClearDrawings01Sigx();
                return;
            }
            // True runs the real AxMap.ClearDrawings. False routes to the instance behavior under
            // the name ClearDrawings.
            if (this.___callBase) {
                base.ClearDrawings();
            }
            else {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ClearDrawings");
            }
        }
        
        /// <summary>Sets the stub of AxMap.CtlbackColor.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override System.Drawing.Color CtlbackColor {
            get {
                // Called before the observer and delegate checks, so it runs on every get,
                // including gets that a delegate answers.
                AttachBackingFieldToCtlbackColor();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // BindProperty builds the observer's delegate from the property name. The true
                    // argument selects the getter, matching Func<Color>; the setter passes false
                    // with Action<Color>.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Drawing.Color> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Drawing.Color>), this, typeof(AxMap), "CtlbackColor", true, typeof(System.Drawing.Color)) as FakesDelegates.Func<System.Drawing.Color>;
                    observer.Enter(typeof(AxMap), fakesDelegate);
                }
                // CtlbackColorGet, when set, supplies the value returned to the caller.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Drawing.Color> CtlbackColorGetSigy2 = CtlbackColorGet;
                if ((CtlbackColorGetSigy2 != null)) {
                    // Example: with CtlbackColorGet returning Color.Red, the getter returns Red
                    // even when ___callBase is true, and base.CtlbackColor is never read.
                    return CtlbackColorGetSigy2();
                }
                if (this.___callBase) {
                    return base.CtlbackColor;
                }
                else {
                    // The instance behavior receives the CLR accessor name get_CtlbackColor rather
                    // than the property name. Its Result becomes the property value.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, System.Drawing.Color>(this, "get_CtlbackColor");
                }
            }
            set {
                // The setter calls the same attach method as the getter, again first, so even a
                // set that a delegate handles still runs it.
                AttachBackingFieldToCtlbackColor();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // The false argument selects the setter accessor. The resulting Action<Color>
                    // takes the assigned color.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Drawing.Color> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Drawing.Color>), this, typeof(AxMap), "CtlbackColor", false, typeof(System.Drawing.Color)) as FakesDelegates.Action<System.Drawing.Color>;
                    // The value goes to the observer, so recorded setter calls carry the color
                    // being assigned.
                    observer.Enter(typeof(AxMap), fakesDelegate, value);
                }
                // CtlbackColorSetColor, when set, receives the value in place of the base setter,
                // and the method returns right after it.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Drawing.Color> CtlbackColorSetColorsy3 = CtlbackColorSetColor;
                if ((CtlbackColorSetColorsy3 != null)) {
                    CtlbackColorSetColorsy3(value);
                    return;
                }
                if (this.___callBase) {
                    // Only with ___callBase true does the color reach the real AxMap property.
                    // Otherwise the instance behavior gets set_CtlbackColor without the value.
                    base.CtlbackColor = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_CtlbackColor");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.CurrentScale.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override double CurrentScale {
            get {
                // Runs before the scale is looked up from any source, just as in the setter below.
                AttachBackingFieldToCurrentScale();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // double is used both as the Func result and as the property type passed to
                    // BindProperty. Both must match for the cast to Func<double> to yield a
                    // non-null delegate.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double>), this, typeof(AxMap), "CurrentScale", true, typeof(double)) as FakesDelegates.Func<double>;
                    observer.Enter(typeof(AxMap), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double> CurrentScaleGetSigy4 = CurrentScaleGet;
                if ((CurrentScaleGetSigy4 != null)) {
                    // The delegate's double is returned as is. Nothing here limits it to positive
                    // or finite values, so NaN or a negative scale passes through.
                    return CurrentScaleGetSigy4();
                }
                if (this.___callBase) {
                    return base.CurrentScale;
                }
                else {
                    // With neither a delegate nor ___callBase, the returned double comes from the
                    // instance behavior under get_CurrentScale.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, double>(this, "get_CurrentScale");
                }
            }
            set {
                // The attach call comes first here too, before the assigned scale is observed or
                // stored anywhere.
                AttachBackingFieldToCurrentScale();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double>), this, typeof(AxMap), "CurrentScale", false, typeof(double)) as FakesDelegates.Action<double>;
                    // The observer sees the double being assigned together with the setter
                    // delegate bound by BindProperty.
                    observer.Enter(typeof(AxMap), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double> CurrentScaleSetDoublesy5 = CurrentScaleSetDouble;
                if ((CurrentScaleSetDoublesy5 != null)) {
                    // CurrentScaleSetDouble takes the scale in place of base storage. A later get
                    // goes through CurrentScaleGet, base or the instance behavior, not through
                    // this delegate.
                    CurrentScaleSetDoublesy5(value);
                    return;
                }
                if (this.___callBase) {
                    // The real AxMap CurrentScale setter is reached only with no set-delegate and
                    // ___callBase true.
                    base.CurrentScale = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_CurrentScale");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.CurrentZoom.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override int CurrentZoom {
            get {
                // Called on every read of the zoom, before any branch decides where the value
                // comes from.
                AttachBackingFieldToCurrentZoom();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // typeof(AxMap) is both the declaring type for BindProperty and the type
                    // reported to Enter below.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(AxMap), "CurrentZoom", true, typeof(int)) as FakesDelegates.Func<int>;
                    observer.Enter(typeof(AxMap), fakesDelegate);
                }
                // Example: CurrentZoomGet = () => 5 makes the getter return 5. When it is null and
                // ___callBase is false, the instance behavior decides the result.
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> CurrentZoomGetSigy6 = CurrentZoomGet;
                if ((CurrentZoomGetSigy6 != null)) {
                    return CurrentZoomGetSigy6();
                }
                if (this.___callBase) {
                    return base.CurrentZoom;
                }
                else {
                    // The int from the instance behavior is keyed by get_CurrentZoom, so behaviors
                    // that match on accessor names must use that form.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, int>(this, "get_CurrentZoom");
                }
            }
            set {
                // The setter also runs the attach method first, so it runs whether or not the zoom
                // is later forwarded.
                AttachBackingFieldToCurrentZoom();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>), this, typeof(AxMap), "CurrentZoom", false, typeof(int)) as FakesDelegates.Action<int>;
                    // The int being assigned is passed to the observer unchanged. No bounds are
                    // applied to zoom levels in this code.
                    observer.Enter(typeof(AxMap), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> CurrentZoomSetInt32sy7 = CurrentZoomSetInt32;
                if ((CurrentZoomSetInt32sy7 != null)) {
                    // CurrentZoomSetInt32 receives the zoom. Returning here skips both
                    // base.CurrentZoom and the instance behavior.
                    CurrentZoomSetInt32sy7(value);
                    return;
                }
                if (this.___callBase) {
                    // Forwarding to the real AxMap zoom happens only in this branch. The else
                    // branch reports set_CurrentZoom instead.
                    base.CurrentZoom = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_CurrentZoom");
                }
            }
        }
        
        /// <summary>Sets the stub of Control.ContextMenu.get()</summary>
        [ExcludeFromCodeCoverage()]
        [Obsolete]
        public override System.Windows.Forms.ContextMenu ContextMenu {
            get {
                // The attach call for ContextMenu runs before the getter is observed, as with the
                // AxMap properties above.
                AttachBackingFieldToContextMenu();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // ContextMenu is declared on Control, so BindProperty and Enter get
                    // typeof(Control) rather than AxMap. Observers that filter by type must expect
                    // Control for this member.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.ContextMenu> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.ContextMenu>), this, typeof(Control), "ContextMenu", true, typeof(System.Windows.Forms.ContextMenu)) as FakesDelegates.Func<System.Windows.Forms.ContextMenu>;
                    observer.Enter(typeof(Control), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.ContextMenu> ContextMenuGetSigy8 = ContextMenuGet;
                if ((ContextMenuGetSigy8 != null)) {
                    // A ContextMenuGet delegate may return null. The value is passed back without
                    // checks.
                    return ContextMenuGetSigy8();
                }
                if (this.___callBase) {
                    return base.ContextMenu;
                }
                else {
                    // Reached only when no delegate is set and ___callBase is false. The instance
                    // behavior supplies the menu under get_ContextMenu.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, System.Windows.Forms.ContextMenu>(this, "get_ContextMenu");
                }
            }
            // The setter carries the same Obsolete marking as the property.
            [Obsolete]
            set {
                AttachBackingFieldToContextMenu();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // Built the same way as the getter's delegate, with false for the setter and
                    // typeof(Control) as the declaring type.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.ContextMenu> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.ContextMenu>), this, typeof(Control), "ContextMenu", false, typeof(System.Windows.Forms.ContextMenu)) as FakesDelegates.Action<System.Windows.Forms.ContextMenu>;
                    observer.Enter(typeof(Control), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.ContextMenu> ContextMenuSetContextMenusy9 = ContextMenuSetContextMenu;
                if ((ContextMenuSetContextMenusy9 != null)) {
                    // ContextMenuSetContextMenu takes the menu, null included, and the base
                    // Control setter is skipped.
                    ContextMenuSetContextMenusy9(value);
                    return;
                }
                if (this.___callBase) {
                    // With ___callBase true the menu reaches the real Control property. Otherwise
                    // only the name set_ContextMenu reaches the instance behavior.
                    base.ContextMenu = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ContextMenu");
                }
            }
        }
        
        /// <summary>Sets the stub of AxHost.CreateParams.get()</summary>
        [ExcludeFromCodeCoverage()]
        protected override System.Windows.Forms.CreateParams CreateParams {
            // This is the one property here with no attach call and no setter. It is protected, so
            // only the control and its subclasses read it, and it starts directly with the
            // observer.
            get {
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // CreateParams is bound against AxHost, the type that declares the overridden
                    // getter, and the same type is given to Enter.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.CreateParams> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.CreateParams>), this, typeof(AxHost), "CreateParams", true, typeof(System.Windows.Forms.CreateParams)) as FakesDelegates.Func<System.Windows.Forms.CreateParams>;
                    observer.Enter(typeof(AxHost), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.CreateParams> CreateParamsGetSigy10 = CreateParamsGet;
                if ((CreateParamsGetSigy10 != null)) {
                    // A CreateParamsGet delegate replaces the create parameters entirely. Nothing
                    // from the base object is merged in.
                    return CreateParamsGetSigy10();
                }
                if (this.___callBase) {
                    // With ___callBase true, the real AxHost parameters are returned.
                    return base.CreateParams;
                }
                else {
                    // Otherwise the instance behavior supplies the CreateParams object under
                    // get_CreateParams.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, System.Windows.Forms.CreateParams>(this, "get_CreateParams");
                }
            }
        }
        
        /// <summary>Sets the stub of AxHost.Cursor.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override System.Windows.Forms.Cursor Cursor {
            get {
                // The attach call for Cursor runs first on every read.
                AttachBackingFieldToCursor();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // Cursor is bound against AxHost, not Control or AxMap, so the observer
                    // records typeof(AxHost) for both accessors.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.Cursor> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.Cursor>), this, typeof(AxHost), "Cursor", true, typeof(System.Windows.Forms.Cursor)) as FakesDelegates.Func<System.Windows.Forms.Cursor>;
                    observer.Enter(typeof(AxHost), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.Cursor> CursorGetSigy11 = CursorGet;
                if ((CursorGetSigy11 != null)) {
                    // The cursor from CursorGet is returned as is, including null.
                    return CursorGetSigy11();
                }
                if (this.___callBase) {
                    return base.Cursor;
                }
                else {
                    // With no delegate and ___callBase false, the cursor comes from the instance
                    // behavior as get_Cursor.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, System.Windows.Forms.Cursor>(this, "get_Cursor");
                }
            }
            set {
                // The setter's attach call also runs before the observer sees the new cursor.
                AttachBackingFieldToCursor();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.Cursor> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.Cursor>), this, typeof(AxHost), "Cursor", false, typeof(System.Windows.Forms.Cursor)) as FakesDelegates.Action<System.Windows.Forms.Cursor>;
                    observer.Enter(typeof(AxHost), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.Cursor> CursorSetCursorsy12 = CursorSetCursor;
                if ((CursorSetCursorsy12 != null)) {
                    // CursorSetCursor, when set, takes the cursor and ends the call, so
                    // base.Cursor stays unchanged.
                    CursorSetCursorsy12(value);
                    return;
                }
                if (this.___callBase) {
                    // The real AxHost cursor setter runs only here.
                    base.Cursor = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Cursor");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.CursorMode.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override MapWinGIS.tkCursorMode CursorMode {
            get {
                // Runs before the cursor mode is read from any source.
                AttachBackingFieldToCursorMode();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // The tkCursorMode enum type is given to BindProperty both as the Func result
                    // and as the property type.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCursorMode> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCursorMode>), this, typeof(AxMap), "CursorMode", true, typeof(MapWinGIS.tkCursorMode)) as FakesDelegates.Func<MapWinGIS.tkCursorMode>;
                    observer.Enter(typeof(AxMap), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCursorMode> CursorModeGetSigy13 = CursorModeGet;
                if ((CursorModeGetSigy13 != null)) {
                    // The delegate's tkCursorMode is returned without checking that it is a
                    // defined member of the enum.
                    return CursorModeGetSigy13();
                }
                if (this.___callBase) {
                    return base.CursorMode;
                }
                else {
                    // The instance behavior supplies the mode under get_CursorMode when neither a
                    // delegate nor ___callBase applies.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkCursorMode>(this, "get_CursorMode");
                }
            }
            set {
                // The attach call precedes every observation of an assigned cursor mode.
                AttachBackingFieldToCursorMode();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCursorMode> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCursorMode>), this, typeof(AxMap), "CursorMode", false, typeof(MapWinGIS.tkCursorMode)) as FakesDelegates.Action<MapWinGIS.tkCursorMode>;
                    observer.Enter(typeof(AxMap), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCursorMode> CursorModeSettkCursorModesy14 = CursorModeSettkCursorMode;
                if ((CursorModeSettkCursorModesy14 != null)) {
                    // CursorModeSettkCursorMode takes the mode. Returning here means the real
                    // AxMap mode is not changed.
                    CursorModeSettkCursorModesy14(value);
                    return;
                }
                if (this.___callBase) {
                    // Only with ___callBase true is the mode passed to the base AxMap setter.
                    base.CursorMode = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_CursorMode");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.CustomDrawingFlags.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override MapWinGIS.tkCustomDrawingFlags CustomDrawingFlags {
            get {
                // The attach call runs before any branch chooses the source of the drawing flags.
                AttachBackingFieldToCustomDrawingFlags();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // Bound by name against AxMap, with tkCustomDrawingFlags as the delegate and
                    // property type.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCustomDrawingFlags> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCustomDrawingFlags>), this, typeof(AxMap), "CustomDrawingFlags", true, typeof(MapWinGIS.tkCustomDrawingFlags)) as FakesDelegates.Func<MapWinGIS.tkCustomDrawingFlags>;
                    observer.Enter(typeof(AxMap), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCustomDrawingFlags> CustomDrawingFlagsGetSigy15 = CustomDrawingFlagsGet;
                if ((CustomDrawingFlagsGetSigy15 != null)) {
                    // The flags value from the delegate is returned unchanged, whatever
                    // combination of bits it holds.
                    return CustomDrawingFlagsGetSigy15();
                }
                if (this.___callBase) {
                    return base.CustomDrawingFlags;
                }
                else {
                    // The instance behavior decides the flags under get_CustomDrawingFlags when
                    // nothing else answers.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkCustomDrawingFlags>(this, "get_CustomDrawingFlags");
                }
            }
            set {
                // Same attach-first order as the getter, so set and get both run it.
                AttachBackingFieldToCustomDrawingFlags();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCustomDrawingFlags> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCustomDrawingFlags>), this, typeof(AxMap), "CustomDrawingFlags", false, typeof(MapWinGIS.tkCustomDrawingFlags)) as FakesDelegates.Action<MapWinGIS.tkCustomDrawingFlags>;
                    observer.Enter(typeof(AxMap), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCustomDrawingFlags> CustomDrawingFlagsSettkCustomDrawingFlagssy16 = CustomDrawingFlagsSettkCustomDrawingFlags;
                if ((CustomDrawingFlagsSettkCustomDrawingFlagssy16 != null)) {
                    // CustomDrawingFlagsSettkCustomDrawingFlags takes the flags in place of the
                    // base setter.
                    CustomDrawingFlagsSettkCustomDrawingFlagssy16(value);
                    return;
                }
                if (this.___callBase) {
                    // The real AxMap flags setter runs only here; otherwise set_CustomDrawingFlags
                    // goes to the instance behavior.
                    base.CustomDrawingFlags = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_CustomDrawingFlags");
                }
            }
        }
        
        /// <summary>Sets the stub of Control.DataContext.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override object DataContext {
            get {
                // The attach call for DataContext runs on every read, before the observer.
                AttachBackingFieldToDataContext();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // DataContext is declared on Control, so Control, not AxMap, is the type given
                    // to BindProperty and Enter.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object>), this, typeof(Control), "DataContext", true, typeof(object)) as FakesDelegates.Func<object>;
                    observer.Enter(typeof(Control), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object> DataContextGetSigy17 = DataContextGet;
                if ((DataContextGetSigy17 != null)) {
                    // The object from DataContextGet is returned as is. Null is a valid result.
                    return DataContextGetSigy17();
                }
                if (this.___callBase) {
                    return base.DataContext;
                }
                else {
                    // With no delegate and ___callBase false, get_DataContext is the name the
                    // instance behavior receives.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, object>(this, "get_DataContext");
                }
            }
            set {
                // The attach call comes first in the setter as well.
                AttachBackingFieldToDataContext();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object>), this, typeof(Control), "DataContext", false, typeof(object)) as FakesDelegates.Action<object>;
                    observer.Enter(typeof(Control), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object> DataContextSetObjectsy18 = DataContextSetObject;
                if ((DataContextSetObjectsy18 != null)) {
                    // DataContextSetObject takes any object, null included, and the base Control
                    // setter is skipped.
                    DataContextSetObjectsy18(value);
                    return;
                }
                if (this.___callBase) {
                    // Only this branch passes the value to the real Control.DataContext.
                    base.DataContext = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_DataContext");
                }
            }
        }
        
        /// <summary>Sets the stub of Control.ContextMenuStrip.get()</summary>
        [ExcludeFromCodeCoverage()]
        public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip {
            get {
                // The attach call runs first, as on every other property here except CreateParams.
                AttachBackingFieldToContextMenuStrip();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    // ContextMenuStrip is bound against Control, the type that declares it.
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.ContextMenuStrip> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.ContextMenuStrip>), this, typeof(Control), "ContextMenuStrip", true, typeof(System.Windows.Forms.ContextMenuStrip)) as FakesDelegates.Func<System.Windows.Forms.ContextMenuStrip>;
                    observer.Enter(typeof(Control), fakesDelegate);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.ContextMenuStrip> ContextMenuStripGetSigy19 = ContextMenuStripGet;
                if ((ContextMenuStripGetSigy19 != null)) {
                    // ContextMenuStripGet answers the read completely. Neither base nor the
                    // instance behavior is consulted once it returns.
                    return ContextMenuStripGetSigy19();
                }
                if (this.___callBase) {
                    return base.ContextMenuStrip;
                }
                else {
                    // Without a delegate or ___callBase, the strip comes from the instance
                    // behavior under get_ContextMenuStrip.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, System.Windows.Forms.ContextMenuStrip>(this, "get_ContextMenuStrip");
                }
            }
            set {
                // The setter's attach call precedes observation and dispatch.
                AttachBackingFieldToContextMenuStrip();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)(this)).InstanceObserver;
                if ((observer != null)) {
                    Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.ContextMenuStrip> fakesDelegate = StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.ContextMenuStrip>), this, typeof(Control), "ContextMenuStrip", false, typeof(System.Windows.Forms.ContextMenuStrip)) as FakesDelegates.Action<System.Windows.Forms.ContextMenuStrip>;
                    observer.Enter(typeof(Control), fakesDelegate, value);
                }
                Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Windows.Forms.ContextMenuStrip> ContextMenuStripSetContextMenuStripsy20 = ContextMenuStripSetContextMenuStrip;
                if ((ContextMenuStripSetContextMenuStripsy20 != null)) {
                    // ContextMenuStripSetContextMenuStrip takes the strip, and the method returns
                    // without touching the base property.
                    ContextMenuStripSetContextMenuStripsy20(value);
                    return;
                }
                if (this.___callBase) {
                    // With ___callBase true the strip reaches the real Control property. Otherwise
                    // only set_ContextMenuStrip is reported to the instance behavior.
                    base.ContextMenuStrip = value;
                }
                else {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ContextMenuStrip");
                }
            }
        }
    }
}
