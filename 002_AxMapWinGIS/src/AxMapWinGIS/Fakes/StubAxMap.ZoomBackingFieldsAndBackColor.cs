/*
 * Provides part of a test stub for the AxMap control, built on Microsoft Fakes: methods that back
 * a property with one shared value, and overrides that pass each property access or method call
 * through a fixed chain. Each override here first reports the call to the instance observer, if
 * one is set. It then runs the delegate the test assigned for that member, falls back to the base
 * implementation when CallBase is true, and otherwise asks the instance behavior for a result. The
 * read-write property overrides first call their matching AttachBackingFieldTo method, so any
 * value-holder wiring is done before the delegate fields are read. The Attach methods shown join a
 * getter and a setter delegate over one StubValueHolder, but only while neither delegate is
 * assigned and CallBase is false.
 */
namespace AxMapWinGIS.Fakes {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq.Expressions;
    using System.Windows.Forms;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    
    
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, IStub<global::AxMapWinGIS.AxMap>, IStub, IStubObservable, IPartialStub {
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToTileProvider() {
            // The instance behavior is the only source of a starting value for the holder, and it
            // is consulted only if the guard below passes.
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            global::MapWinGIS.tkTileProvider value;
            // Wiring happens only when the test has assigned neither TileProviderGet nor
            // TileProviderSettkTileProvider and CallBase is off. A delegate set by the test is
            // therefore never replaced, and base calls are not hidden behind a holder. After a
            // successful wiring both fields are non-null, so later calls fall through this test
            // and do nothing.
            if ((TileProviderGet == null && TileProviderSettkTileProvider == null) && !___callBase) {
                // When TryGetValue returns false, nothing is assigned and both delegates stay
                // null.
                if (behavior.TryGetValue<global::MapWinGIS.tkTileProvider>(this, out value)) {
                    // One holder seeded with the behavior's value backs both delegates, so
                    // whatever the setter stores is what the getter returns next. For example,
                    // seeded with value X, a set to Y makes the following get return Y.
                    StubValueHolder<global::MapWinGIS.tkTileProvider> holder = new StubValueHolder<global::MapWinGIS.tkTileProvider>(value);
                    // Getter and setter must come from the same holder; taking them from two
                    // holders would let reads miss earlier writes.
                    TileProviderGet = holder.GetGetter();
                    TileProviderSettkTileProvider = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToTrapRMouseDown() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            bool value;
            // Both TrapRMouseDownGet and TrapRMouseDownSetBoolean must be null. If the test
            // assigned only one of them, no holder is created and the other delegate stays null.
            if ((TrapRMouseDownGet == null && TrapRMouseDownSetBoolean == null) && !___callBase) {
                if (behavior.TryGetValue<bool>(this, out value)) {
                    // Example: seeded with false, calling TrapRMouseDownSetBoolean(true) makes
                    // TrapRMouseDownGet return true from then on.
                    StubValueHolder<bool> holder = new StubValueHolder<bool>(value);
                    TrapRMouseDownGet = holder.GetGetter();
                    TrapRMouseDownSetBoolean = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToUDCursorHandle() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            int value;
            // The guard also makes this method idempotent: once UDCursorHandleGet is set, a second
            // call changes nothing, even if the behavior would now supply a different number.
            if ((UDCursorHandleGet == null && UDCursorHandleSetInt32 == null) && !___callBase) {
                if (behavior.TryGetValue<int>(this, out value)) {
                    // Example: if TryGetValue supplies 5, UDCursorHandleGet returns 5 until
                    // UDCursorHandleSetInt32 stores another int.
                    StubValueHolder<int> holder = new StubValueHolder<int>(value);
                    UDCursorHandleGet = holder.GetGetter();
                    UDCursorHandleSetInt32 = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToUseAlternatePanCursor() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            bool value;
            // With CallBase true this method does nothing, even when the behavior has a value, and
            // leaves both delegates null.
            if ((UseAlternatePanCursorGet == null && UseAlternatePanCursorSetBoolean == null) && !___callBase) {
                if (behavior.TryGetValue<bool>(this, out value)) {
                    // The bool type argument selects which value the behavior looks up; the holder
                    // keeps a bool shared by the two delegates.
                    StubValueHolder<bool> holder = new StubValueHolder<bool>(value);
                    UseAlternatePanCursorGet = holder.GetGetter();
                    UseAlternatePanCursorSetBoolean = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToUseSeamlessPan() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            bool value;
            // A test that wants its own UseSeamlessPan logic must assign a delegate before this
            // runs; afterwards the holder's delegates are in place and only a direct reassignment
            // replaces them.
            if ((UseSeamlessPanGet == null && UseSeamlessPanSetBoolean == null) && !___callBase) {
                if (behavior.TryGetValue<bool>(this, out value)) {
                    // Reads through UseSeamlessPanGet return the last value passed to
                    // UseSeamlessPanSetBoolean, or the seed if nothing was set.
                    StubValueHolder<bool> holder = new StubValueHolder<bool>(value);
                    UseSeamlessPanGet = holder.GetGetter();
                    UseSeamlessPanSetBoolean = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToZoomBarMaxZoom() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            int value;
            // The maximum and the minimum below each get their own holder, and nothing here
            // relates them. For example, setting ZoomBarMinZoom to 18 and ZoomBarMaxZoom to 3 both
            // stick as given.
            if ((ZoomBarMaxZoomGet == null && ZoomBarMaxZoomSetInt32 == null) && !___callBase) {
                if (behavior.TryGetValue<int>(this, out value)) {
                    // Seeded with the int the behavior supplies. Example: a seed of 19 stays in
                    // place until ZoomBarMaxZoomSetInt32 stores another value.
                    StubValueHolder<int> holder = new StubValueHolder<int>(value);
                    ZoomBarMaxZoomGet = holder.GetGetter();
                    ZoomBarMaxZoomSetInt32 = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToZoomBarMinZoom() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            int value;
            // Same guard as for the maximum: both ZoomBarMinZoom delegates null and CallBase
            // false.
            if ((ZoomBarMinZoomGet == null && ZoomBarMinZoomSetInt32 == null) && !___callBase) {
                if (behavior.TryGetValue<int>(this, out value)) {
                    // A holder separate from the maximum's holder, so setting one value never
                    // changes the other.
                    StubValueHolder<int> holder = new StubValueHolder<int>(value);
                    ZoomBarMinZoomGet = holder.GetGetter();
                    ZoomBarMinZoomSetInt32 = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToZoomBarVerbosity() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            global::MapWinGIS.tkZoomBarVerbosity value;
            // The enum type tkZoomBarVerbosity is the type argument given to TryGetValue, so the
            // behavior is asked for a value of that exact type.
            if ((ZoomBarVerbosityGet == null && ZoomBarVerbositySettkZoomBarVerbosity == null) && !___callBase) {
                if (behavior.TryGetValue<global::MapWinGIS.tkZoomBarVerbosity>(this, out value)) {
                    // The holder stores the enum value as given; any number the enum can hold is
                    // kept and returned unchanged.
                    StubValueHolder<global::MapWinGIS.tkZoomBarVerbosity> holder = new StubValueHolder<global::MapWinGIS.tkZoomBarVerbosity>(value);
                    ZoomBarVerbosityGet = holder.GetGetter();
                    ZoomBarVerbositySettkZoomBarVerbosity = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToZoomBehavior() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            global::MapWinGIS.tkZoomBehavior value;
            // Skipped when either ZoomBehavior delegate is already assigned, so a test's own
            // getter or setter for ZoomBehavior is left alone.
            if ((ZoomBehaviorGet == null && ZoomBehaviorSettkZoomBehavior == null) && !___callBase) {
                if (behavior.TryGetValue<global::MapWinGIS.tkZoomBehavior>(this, out value)) {
                    // Both delegates share this holder's tkZoomBehavior value.
                    StubValueHolder<global::MapWinGIS.tkZoomBehavior> holder = new StubValueHolder<global::MapWinGIS.tkZoomBehavior>(value);
                    ZoomBehaviorGet = holder.GetGetter();
                    ZoomBehaviorSettkZoomBehavior = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToZoomBoxStyle() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            global::MapWinGIS.tkZoomBoxStyle value;
            // Skipped when CallBase is true, so with CallBase on, ZoomBoxStyle reads go to the
            // base control rather than to a holder.
            if ((ZoomBoxStyleGet == null && ZoomBoxStyleSettkZoomBoxStyle == null) && !___callBase) {
                if (behavior.TryGetValue<global::MapWinGIS.tkZoomBoxStyle>(this, out value)) {
                    // The getter and setter for ZoomBoxStyle share this one holder.
                    StubValueHolder<global::MapWinGIS.tkZoomBoxStyle> holder = new StubValueHolder<global::MapWinGIS.tkZoomBoxStyle>(value);
                    ZoomBoxStyleGet = holder.GetGetter();
                    ZoomBoxStyleSettkZoomBoxStyle = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches the observation delegate to the backing field</summary>
        public void AttachBackingFieldToZoomPercent() {
            IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            double value;
            // Same guard applied to ZoomPercentGet and ZoomPercentSetDouble.
            if ((ZoomPercentGet == null && ZoomPercentSetDouble == null) && !___callBase) {
                if (behavior.TryGetValue<double>(this, out value)) {
                    // Example: seeded with 100.0, ZoomPercentGet returns 100.0; after
                    // ZoomPercentSetDouble(50.0) it returns 50.0.
                    StubValueHolder<double> holder = new StubValueHolder<double>(value);
                    ZoomPercentGet = holder.GetGetter();
                    ZoomPercentSetDouble = holder.GetSetter();
                }
            }
        }
        
        /// <summary>Gets or sets the value of the underlying 'AutoScrollOffset' property.</summary>
        public override global::System.Drawing.Point AutoScrollOffset {
            get {
                // Runs before the observer and delegate checks, so any wiring it does is already
                // in place when AutoScrollOffsetGet is read below.
                this.AttachBackingFieldToAutoScrollOffset();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Point> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // BindProperty makes a delegate for the AutoScrollOffset getter of Control,
                    // bound to this stub; true selects the getter. The observer thus receives a
                    // callable reference to the member being entered.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Point> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Point>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Point>), this, typeof(global::System.Windows.Forms.Control), "AutoScrollOffset", true, typeof(global::System.Drawing.Point))));
                    // The observer is told before any delegate or base code runs, so the access is
                    // recorded even if a later step throws.
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback);
                }
                // A test-assigned AutoScrollOffsetGet wins over CallBase: with both set, the
                // delegate's value is returned and base.AutoScrollOffset is never read.
                ExpressionTemp_ObserverCall = this.AutoScrollOffsetGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Reached only when no getter delegate is set. With CallBase false, the value
                    // comes from the instance behavior's Result for get_AutoScrollOffset instead.
                    return base.AutoScrollOffset;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Point>(this, "get_AutoScrollOffset");
            }
            set {
                // The setter runs the same Attach step, so writing the property first can also
                // trigger the wiring.
                this.AttachBackingFieldToAutoScrollOffset();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Point> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // false selects the setter when binding, giving an Action that takes the new
                    // Point.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Point> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Point>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Point>), this, typeof(global::System.Windows.Forms.Control), "AutoScrollOffset", false, typeof(global::System.Drawing.Point))));
                    // The incoming value is passed to the observer along with the callback, so
                    // recorded calls include their argument.
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback, value);
                }
                ExpressionTemp_ObserverCall = this.AutoScrollOffsetSetPoint;
                // When a setter delegate exists it receives the value and the method returns, so
                // neither base nor the behavior sees the write.
                if ((ExpressionTemp_ObserverCall != null)) {
                    ExpressionTemp_ObserverCall(value);
                    return;
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Writes reach the real control only when no setter delegate is set and
                    // CallBase is true; otherwise VoidResult on the behavior decides the outcome.
                    base.AutoScrollOffset = value;
                    return;
                }
                // To ignore on void methods
                ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_AutoScrollOffset");
            }
        }
        
        /// <summary>Gets or sets the value of the underlying 'AutoSize' property.</summary>
        public override bool AutoSize {
            get {
                // Runs the AutoSize Attach step on every read, before anything else, so the
                // delegate field checked below reflects any wiring.
                this.AttachBackingFieldToAutoSize();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // The observer sees the call as entering AutoSize on Control, which is the
                    // declaring type given to BindProperty.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "AutoSize", true, typeof(bool))));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback);
                }
                // Order matters: AutoSizeGet is checked before CallBase, so a test can override
                // one read while CallBase stays on for other members.
                ExpressionTemp_ObserverCall = this.AutoSizeGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Example: with CallBase true and AutoSizeGet null, the getter returns
                    // whatever base.AutoSize reports.
                    return base.AutoSize;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_AutoSize");
            }
            set {
                // Same Attach step for the write path, so a first write can also set up the
                // backing wiring.
                this.AttachBackingFieldToAutoSize();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::System.Windows.Forms.Control), "AutoSize", false, typeof(bool))));
                    // The bool being written is forwarded to the observer as the call's argument.
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback, value);
                }
                ExpressionTemp_ObserverCall = this.AutoSizeSetBoolean;
                if ((ExpressionTemp_ObserverCall != null)) {
                    // The delegate takes the write and the base setter is skipped.
                    ExpressionTemp_ObserverCall(value);
                    return;
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // With CallBase false and no AutoSizeSetBoolean, the write goes to VoidResult
                    // for set_AutoSize instead of the control.
                    base.AutoSize = value;
                    return;
                }
                // To ignore on void methods
                ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_AutoSize");
            }
        }
        
        /// <summary>Gets or sets the value of the underlying 'BackColor' property.</summary>
        public override global::System.Drawing.Color BackColor {
            get {
                // Attach runs first here as for the other read-write properties.
                this.AttachBackingFieldToBackColor();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // Unlike AutoSize, BackColor is bound and reported with AxHost as its
                    // declaring type, so an observer filtering on type sees AxHost here.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color>), this, typeof(global::System.Windows.Forms.AxHost), "BackColor", true, typeof(global::System.Drawing.Color))));
                    // The Enter call names AxHost, matching the type used when binding the
                    // callback.
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), ExpressionTemp_ObserverCallback);
                }
                // BackColorGet takes priority over both the base getter and the behavior.
                ExpressionTemp_ObserverCall = this.BackColorGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Only used when CallBase is true and no BackColorGet is assigned.
                    return base.BackColor;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Color>(this, "get_BackColor");
            }
            set {
                // Setter path: Attach, observer, delegate, base, behavior, in that order.
                this.AttachBackingFieldToBackColor();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color>), this, typeof(global::System.Windows.Forms.AxHost), "BackColor", false, typeof(global::System.Drawing.Color))));
                    // The Color being written is recorded with the call.
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), ExpressionTemp_ObserverCallback, value);
                }
                ExpressionTemp_ObserverCall = this.BackColorSetColor;
                if ((ExpressionTemp_ObserverCall != null)) {
                    // Once the delegate handles the write, base.BackColor is not touched.
                    ExpressionTemp_ObserverCall(value);
                    return;
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Forwarded to the AxHost implementation only when no setter delegate is set
                    // and CallBase is on.
                    base.BackColor = value;
                    return;
                }
                // To ignore on void methods
                ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_BackColor");
            }
        }
        
        /// <summary>Gets or sets the value of the underlying 'BackgroundImage' property.</summary>
        public override global::System.Drawing.Image BackgroundImage {
            get {
                // Attach runs before the Image getter delegate is read.
                this.AttachBackingFieldToBackgroundImage();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Image> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // Bound with AxHost as declaring type and Image as the property type.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Image> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Image>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Image>), this, typeof(global::System.Windows.Forms.AxHost), "BackgroundImage", true, typeof(global::System.Drawing.Image))));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), ExpressionTemp_ObserverCallback);
                }
                // A null BackgroundImageGet means no override; the chain moves on to CallBase.
                ExpressionTemp_ObserverCall = this.BackgroundImageGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // The base value is returned as given, including null.
                    return base.BackgroundImage;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Image>(this, "get_BackgroundImage");
            }
            set {
                // Same Attach step on the write path.
                this.AttachBackingFieldToBackgroundImage();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Image> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Image> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Image>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Image>), this, typeof(global::System.Windows.Forms.AxHost), "BackgroundImage", false, typeof(global::System.Drawing.Image))));
                    // A null image is still passed to the observer as the argument; no null check
                    // happens before dispatch.
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), ExpressionTemp_ObserverCallback, value);
                }
                ExpressionTemp_ObserverCall = this.BackgroundImageSetImage;
                if ((ExpressionTemp_ObserverCall != null)) {
                    // The delegate receives the Image exactly as passed, null included.
                    ExpressionTemp_ObserverCall(value);
                    return;
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Reached only when no BackgroundImageSetImage is assigned and CallBase is
                    // true.
                    base.BackgroundImage = value;
                    return;
                }
                // To ignore on void methods
                ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_BackgroundImage");
            }
        }
        
        /// <summary>Gets or sets the value of the underlying 'BackgroundImageLayout' property.</summary>
        public override global::System.Windows.Forms.ImageLayout BackgroundImageLayout {
            get {
                // Attach is called before the ImageLayout getter is consulted.
                this.AttachBackingFieldToBackgroundImageLayout();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImageLayout> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // The property type given here is ImageLayout, so the bound callback is a Func
                    // returning ImageLayout.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImageLayout> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImageLayout>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImageLayout>), this, typeof(global::System.Windows.Forms.AxHost), "BackgroundImageLayout", true, typeof(global::System.Windows.Forms.ImageLayout))));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), ExpressionTemp_ObserverCallback);
                }
                // A test delegate here overrides the layout read regardless of CallBase.
                ExpressionTemp_ObserverCall = this.BackgroundImageLayoutGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // With CallBase false and no delegate, the behavior's Result for
                    // get_BackgroundImageLayout supplies the value instead.
                    return base.BackgroundImageLayout;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.ImageLayout>(this, "get_BackgroundImageLayout");
            }
            set {
                // Runs before the setter delegate is checked.
                this.AttachBackingFieldToBackgroundImageLayout();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImageLayout> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImageLayout> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImageLayout>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImageLayout>), this, typeof(global::System.Windows.Forms.AxHost), "BackgroundImageLayout", false, typeof(global::System.Windows.Forms.ImageLayout))));
                    // The ImageLayout value is handed to the observer with the setter callback.
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), ExpressionTemp_ObserverCallback, value);
                }
                ExpressionTemp_ObserverCall = this.BackgroundImageLayoutSetImageLayout;
                if ((ExpressionTemp_ObserverCall != null)) {
                    // The delegate consumes the write; the base setter and VoidResult are both
                    // skipped.
                    ExpressionTemp_ObserverCall(value);
                    return;
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Only when CallBase is on and no setter delegate exists.
                    base.BackgroundImageLayout = value;
                    return;
                }
                // To ignore on void methods
                ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_BackgroundImageLayout");
            }
        }
        
        /// <summary>Gets or sets the value of the underlying 'BindingContext' property.</summary>
        public override global::System.Windows.Forms.BindingContext BindingContext {
            get {
                // Attach step for BindingContext before the getter chain.
                this.AttachBackingFieldToBindingContext();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.BindingContext> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // BindingContext is bound and reported against Control, not AxHost.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.BindingContext> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.BindingContext>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.BindingContext>), this, typeof(global::System.Windows.Forms.Control), "BindingContext", true, typeof(global::System.Windows.Forms.BindingContext))));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback);
                }
                // A test can return its own BindingContext instance through this delegate.
                ExpressionTemp_ObserverCall = this.BindingContextGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Returns the base control's context only with CallBase on and no getter
                    // delegate.
                    return base.BindingContext;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.BindingContext>(this, "get_BindingContext");
            }
            set {
                // Attach step on the write path too.
                this.AttachBackingFieldToBindingContext();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.BindingContext> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.BindingContext> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.BindingContext>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.BindingContext>), this, typeof(global::System.Windows.Forms.Control), "BindingContext", false, typeof(global::System.Windows.Forms.BindingContext))));
                    // The BindingContext being assigned is recorded as the argument.
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback, value);
                }
                ExpressionTemp_ObserverCall = this.BindingContextSetBindingContext;
                if ((ExpressionTemp_ObserverCall != null)) {
                    // The delegate gets the assigned context and the method returns.
                    ExpressionTemp_ObserverCall(value);
                    return;
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Passed to the base setter only when no delegate is assigned and CallBase is
                    // true.
                    base.BindingContext = value;
                    return;
                }
                // To ignore on void methods
                ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_BindingContext");
            }
        }
        
        /// <summary>Gets or sets a value indicating whether the base should be called for virtual members.</summary>
        public bool CallBase {
            // Backs the CallBase checks in every override and the guard in every Attach method in
            // this document.
            get {
                return ___callBase;
            }
            set {
                // Changing this after an Attach method has wired a holder does not remove those
                // delegates, and delegates are checked before CallBase, so the holder keeps
                // priority over base.
                ___callBase = value;
            }
        }
        
        /// <summary>Gets the value of the underlying 'CanEnableIme' property.</summary>
        protected override bool CanEnableIme {
            get {
                // Read-only, so there is no Attach step and no setter delegate; the chain is
                // observer, CanEnableImeGet, base, then behavior.
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // Bound as a getter on Control with a bool result.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "CanEnableIme", true, typeof(bool))));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback);
                }
                // A CanEnableImeGet delegate fixes the result regardless of CallBase.
                ExpressionTemp_ObserverCall = this.CanEnableImeGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Base value used only with CallBase on and no delegate; otherwise Result for
                    // get_CanEnableIme decides.
                    return base.CanEnableIme;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_CanEnableIme");
            }
        }
        
        /// <summary>Gets the value of the underlying 'CanRaiseEvents' property.</summary>
        protected override bool CanRaiseEvents {
            get {
                // Also read-only with no Attach step; the same four-step chain as CanEnableIme.
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ExpressionTemp_ObserverCall;
                if ((observer != null)) {
                    // Bound against Control as a bool getter.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ExpressionTemp_ObserverCallback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "CanRaiseEvents", true, typeof(bool))));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), ExpressionTemp_ObserverCallback);
                }
                // Setting CanRaiseEventsGet lets a test control this protected value directly.
                ExpressionTemp_ObserverCall = this.CanRaiseEventsGet;
                if ((ExpressionTemp_ObserverCall != null)) {
                    return ExpressionTemp_ObserverCall();
                }
                // If CallOriginal is defined
                if (___callBase) {
                    // Falls back to the control's own value only when CallBase is true.
                    return base.CanRaiseEvents;
                }
                // If method has return type
                return ((IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_CanRaiseEvents");
            }
        }
        
        /// <summary>Sets the stub of AxMap.Clear()</summary>
        public override void Clear() {
            // Methods use the same order as properties: observer, delegate, CallBase, behavior.
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ExpressionTemp_ObserverCall;
            if ((observer != null)) {
                // The observer receives a delegate to this override itself, so invoking it runs
                // the whole chain again, including the observer notification.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ExpressionTemp_ObserverCallback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.Clear);
                // Reported with AxMap as the declaring type, since Clear is overridden from AxMap.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ExpressionTemp_ObserverCallback);
            }
            // Clear01 is the test-assigned delegate for Clear; when set, it replaces both base and
            // behavior handling.
            ExpressionTemp_ObserverCall = this.Clear01;
            if ((ExpressionTemp_ObserverCall != null)) {
                ExpressionTemp_ObserverCall();
                return;
            }
            // If CallOriginal is defined
            if (___callBase) {
                // The real Clear runs only with CallBase on and Clear01 null; otherwise VoidResult
                // for Clear decides the outcome.
                base.Clear();
                return;
            }
            // To ignore on void methods
            ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "Clear");
        }
        
        /// <summary>Sets the stub of AxMap.ClearDrawing(Int32 drawHandle)</summary>
        /// <param name="drawHandle">Type: System.Int32</param>
        public override void ClearDrawing(int drawHandle) {
            // Same chain as Clear, with drawHandle carried through each step.
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> ExpressionTemp_ObserverCall;
            if ((observer != null)) {
                // The callback points back at this override, so replaying it with a handle runs
                // the full stub chain for that handle.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> ExpressionTemp_ObserverCallback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>(this.ClearDrawing);
                // drawHandle is passed to the observer so each recorded call keeps which handle it
                // named.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ExpressionTemp_ObserverCallback, drawHandle);
            }
            ExpressionTemp_ObserverCall = this.ClearDrawingInt32;
            if ((ExpressionTemp_ObserverCall != null)) {
                // The delegate receives drawHandle unchanged; no range or validity check happens
                // here, so 0 or a negative handle passes through as is.
                ExpressionTemp_ObserverCall(drawHandle);
                return;
            }
            // If CallOriginal is defined
            if (___callBase) {
                // The handle reaches the base ClearDrawing only when no ClearDrawingInt32 delegate
                // is set and CallBase is true.
                base.ClearDrawing(drawHandle);
                return;
            }
            // To ignore on void methods
            ((IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ClearDrawing");
        }
    }
}
