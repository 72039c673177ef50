/*
 * Provides a Microsoft Fakes stub of the AxMap control in which every overridden property and
 * method follows one fixed order: report the call to the instance observer if one is attached, run
 * a delegate a test has assigned, fall back to the real AxMap member when ___callBase is set, and
 * otherwise ask the instance behavior for a result. Each property accessor first calls a matching
 * AttachBackingFieldTo method. When no delegate is set, call-base is off and the behavior supplies
 * a value, that method installs a getter and setter pair sharing one value holder, so a later get
 * returns what an earlier set stored. Members share state only through the per-member delegate
 * fields, the ___callBase flag and the stub's InstanceBehavior and InstanceObserver. A test must
 * therefore assign delegates or flags before the calls it wants to shape.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System;
    
    
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    /// <exclude />
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("Stub of AxMap")]
    [global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClassAttribute(typeof(global::AxMapWinGIS.AxMap))]
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, IStub<AxMap>, IStubObservable, Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub {
        /// <summary>Initializes a new instance of the <see cref="StubAxMap" /> class.</summary>
        public StubAxMap() {
            // Each new stub runs InitializeStub here, before any test code can assign delegates or
            // read a property.
            InitializeStub();
        }

        /// <summary>Attaches a backing field to <see cref="AllowDrop" />.</summary>
        public void AttachBackingFieldToAllowDrop() {
            // The behavior is read through the IStub view of this instance, the same object the
            // accessors later fall back to for results.
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // All four checks must pass before storage is attached. If a test assigned only
            // AllowDropGet, its getter is kept and the setter stays null, so sets go to the base
            // control or to VoidResult. With ___callBase on, nothing is attached and both
            // accessors use the real control. If TryGetValue yields false, both fields stay null
            // and reads reach InstanceBehavior.Result.
            if (this.AllowDropGet == null && this.AllowDropSetBoolean == null && !___callBase && behavior.TryGetValue<System.Boolean>((object)this, out var backingField)) {
                // One holder, seeded with the value the behavior supplied, backs both delegates so
                // they share a single stored value.
                var stub = new StubValueHolder<System.Boolean>(backingField);
                this.AllowDropGet = stub.GetGetter();
                // Once both fields are non-null, the null checks above fail and attaching never
                // repeats. For example, setting AllowDrop to true and then reading it returns true
                // from the holder without asking the behavior again.
                this.AllowDropSetBoolean = stub.GetSetter();
            }
        }

        /// <summary>Gets or sets the value of <see cref="AllowDrop" />.</summary>
        public override bool AllowDrop {
            get {
                // Attaching comes first so that, on the very first read, a value the behavior
                // offers is installed as AllowDropGet before the delegate lookup below. Without
                // this step the read would fall straight through to InstanceBehavior.Result.
                this.AttachBackingFieldToAllowDrop();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((IStubObservable) this).InstanceObserver;
                // Observation is optional; with no observer attached, the call goes straight to
                // the delegate, base or behavior chain.
                if ((object)observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> observedCall;
                    // The flag true binds the getter, and the owning type is
                    // System.Windows.Forms.Control because AllowDrop is inherited from the
                    // WinForms control rather than declared on AxMap.
                    observedCall = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "AllowDrop", true, typeof(bool));
                    // The observer is entered before any delegate, base getter or behavior runs,
                    // so it sees the read even when one of those later throws.
                    observer.Enter(typeof(global::System.Windows.Forms.Control), (Delegate)observedCall);

                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> baseBehavior;
                // Precedence is fixed: an assigned AllowDropGet wins, then the real control when
                // ___callBase is set, then the behavior. A test delegate therefore overrides
                // call-base mode.
                baseBehavior = this.AllowDropGet;
                if ((object)baseBehavior != null) {
                    return baseBehavior();
                }
                if (___callBase) {
                    return base.AllowDrop;
                }
                // The accessor name get_AllowDrop is passed as the key, which lets the behavior
                // tell which member reached it.
                return ((IStub) this).InstanceBehavior.Result<StubAxMap, global::System.Boolean>(this, "get_AllowDrop");
            }
            set {
                // The setter also attaches storage first, so a set made before any read still
                // lands in the shared holder when the behavior supplies a value.
                this.AttachBackingFieldToAllowDrop();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((IStubObservable) this).InstanceObserver;
                if ((object)observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> observedCall;
                    // The flag false binds the setter of Control.AllowDrop instead of the getter.
                    observedCall = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::System.Windows.Forms.Control), "AllowDrop", false, typeof(bool));
                    // The new value is boxed and handed to the observer together with the bound
                    // setter, so the recorded call carries its argument.
                    observer.Enter(typeof(global::System.Windows.Forms.Control), (Delegate)observedCall, (object) value);

                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> baseBehavior;
                baseBehavior = this.AllowDropSetBoolean;
                // The order matches the getter: an assigned AllowDropSetBoolean receives the
                // value, otherwise the real control is updated under ___callBase, otherwise
                // VoidResult is called with key set_AllowDrop. In that last case this code stores
                // the value nowhere.
                if ((object)baseBehavior != null) {
                    baseBehavior(value);
                } else {
                    if (___callBase) {
                        base.AllowDrop = value;
                    } else {
                        ((IStub) this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_AllowDrop");
                    }
                }
            }
        }
        
        /// <summary>Attaches a backing field to <see cref="Anchor" />.</summary>
        public void AttachBackingFieldToAnchor() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.AnchorGet == null && this.AnchorSetAnchorStyles == null && !___callBase && behavior.TryGetValue<System.Windows.Forms.AnchorStyles>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Windows.Forms.AnchorStyles>(backingField);
                this.AnchorGet = stub.GetGetter();
                this.AnchorSetAnchorStyles = stub.GetSetter();
            }
        }

        /// <summary>Gets or sets the value of <see cref="Anchor" />.</summary>
        public override global::System.Windows.Forms.AnchorStyles Anchor {
            get {
                // Anchor repeats the attach, observe and dispatch steps of AllowDrop, using
                // AnchorStyles values and AnchorGet and AnchorSetAnchorStyles as its delegate
                // fields.
                this.AttachBackingFieldToAnchor();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((IStubObservable) this).InstanceObserver;
                if ((object)observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.AnchorStyles> observedCall;
                    // Anchor is also bound and reported against System.Windows.Forms.Control as
                    // its declaring type.
                    observedCall = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.AnchorStyles>)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.AnchorStyles>), this, typeof(global::System.Windows.Forms.Control), "Anchor", true, typeof(global::System.Windows.Forms.AnchorStyles));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), (Delegate)observedCall);

                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.AnchorStyles> baseBehavior;
                baseBehavior = this.AnchorGet;
                if ((object)baseBehavior != null) {
                    return baseBehavior();
                }
                if (___callBase) {
                    return base.Anchor;
                }
                // A read with no delegate, no call-base and no value from the behavior ends here,
                // keyed get_Anchor.
                return ((IStub) this).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.AnchorStyles>(this, "get_Anchor");
            }
            set {
                this.AttachBackingFieldToAnchor();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((IStubObservable) this).InstanceObserver;
                if ((object)observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.AnchorStyles> observedCall;
                    observedCall = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.AnchorStyles>)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.AnchorStyles>), this, typeof(global::System.Windows.Forms.Control), "Anchor", false, typeof(global::System.Windows.Forms.AnchorStyles));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), (Delegate)observedCall, (object) value);

                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.AnchorStyles> baseBehavior;
                // A setter delegate assigned by a test takes the value even when ___callBase is
                // on, so base.Anchor is reached only while AnchorSetAnchorStyles is null.
                baseBehavior = this.AnchorSetAnchorStyles;
                if ((object)baseBehavior != null) {
                    baseBehavior(value);
                } else {
                    if (___callBase) {
                        base.Anchor = value;
                    } else {
                        ((IStub) this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Anchor");
                    }
                }
            }
        }
        
        /// <summary>Attaches a backing field to <see cref="AnimationOnZooming" />.</summary>
        public void AttachBackingFieldToAnimationOnZooming() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // The attach check mirrors AllowDrop, with the holder typed to tkCustomState to match
            // the property.
            if (this.AnimationOnZoomingGet == null && this.AnimationOnZoomingSettkCustomState == null && !___callBase && behavior.TryGetValue<global::MapWinGIS.tkCustomState>((object)this, out var backingField)) {
                var stub = new StubValueHolder<global::MapWinGIS.tkCustomState>(backingField);
                this.AnimationOnZoomingGet = stub.GetGetter();
                this.AnimationOnZoomingSettkCustomState = stub.GetSetter();
            }
        }

        /// <summary>Gets or sets the value of <see cref="AnimationOnZooming" />.</summary>
        public override global::MapWinGIS.tkCustomState AnimationOnZooming {
            get {
                this.AttachBackingFieldToAnimationOnZooming();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((IStubObservable) this).InstanceObserver;
                if ((object)observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCustomState> observedCall;
                    // Unlike the inherited control properties, AnimationOnZooming is bound and
                    // observed against AxMap itself, the type that declares it.
                    observedCall = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCustomState>)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCustomState>), this, typeof(global::AxMapWinGIS.AxMap), "AnimationOnZooming", true, typeof(global::MapWinGIS.tkCustomState));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (Delegate)observedCall);

                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCustomState> baseBehavior;
                baseBehavior = this.AnimationOnZoomingGet;
                if ((object)baseBehavior != null) {
                    return baseBehavior();
                }
                if (___callBase) {
                    return base.AnimationOnZooming;
                }
                // The behavior answers with a tkCustomState keyed get_AnimationOnZooming when
                // neither a delegate nor call-base applies.
                return ((IStub) this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkCustomState>(this, "get_AnimationOnZooming");
            }
            set {
                this.AttachBackingFieldToAnimationOnZooming();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((IStubObservable) this).InstanceObserver;
                if ((object)observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCustomState> observedCall;
                    observedCall = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCustomState>)StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCustomState>), this, typeof(global::AxMapWinGIS.AxMap), "AnimationOnZooming", false, typeof(global::MapWinGIS.tkCustomState));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), (Delegate)observedCall, (object) value);

                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCustomState> baseBehavior;
                // A set with neither delegate nor call-base only notifies the behavior, through
                // VoidResult keyed set_AnimationOnZooming.
                baseBehavior = this.AnimationOnZoomingSettkCustomState;
                if ((object)baseBehavior != null) {
                    baseBehavior(value);
                } else {
                    if (___callBase) {
                        base.AnimationOnZooming = value;
                    } else {
                        ((IStub) this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_AnimationOnZooming");
                    }
                }
            }
        }
        
        /// <summary>Attaches a backing field to <see cref="AutoScrollOffset" />.</summary>
        public void AttachBackingFieldToAutoScrollOffset() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // AutoScrollOffset uses the same all-or-nothing rule with a Point holder; it attaches
            // only while AutoScrollOffsetGet and AutoScrollOffsetSetPoint are both null.
            if (this.AutoScrollOffsetGet == null && this.AutoScrollOffsetSetPoint == null && !___callBase && behavior.TryGetValue<System.Drawing.Point>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Drawing.Point>(backingField);
                this.AutoScrollOffsetGet = stub.GetGetter();
                this.AutoScrollOffsetSetPoint = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="AutoSize" />.</summary>
        public void AttachBackingFieldToAutoSize() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // AutoSize gets its own Boolean holder, separate from the ones for AllowDrop,
            // DisableWaitCursor, DoubleBuffered and Enabled, so each property keeps its own stored
            // value.
            if (this.AutoSizeGet == null && this.AutoSizeSetBoolean == null && !___callBase && behavior.TryGetValue<System.Boolean>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Boolean>(backingField);
                this.AutoSizeGet = stub.GetGetter();
                this.AutoSizeSetBoolean = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="BackColor" />.</summary>
        public void AttachBackingFieldToBackColor() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // BackColor and CtlbackColor both hold Color values but get separate holders and
            // delegate pairs, so storing one never changes what the other returns.
            if (this.BackColorGet == null && this.BackColorSetColor == null && !___callBase && behavior.TryGetValue<System.Drawing.Color>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Drawing.Color>(backingField);
                this.BackColorGet = stub.GetGetter();
                this.BackColorSetColor = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="BackgroundImage" />.</summary>
        public void AttachBackingFieldToBackgroundImage() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // Reference-typed properties such as BackgroundImage follow the same rule; attachment
            // depends only on the two delegate fields, ___callBase and TryGetValue, not on the
            // kind of value held.
            if (this.BackgroundImageGet == null && this.BackgroundImageSetImage == null && !___callBase && behavior.TryGetValue<System.Drawing.Image>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Drawing.Image>(backingField);
                this.BackgroundImageGet = stub.GetGetter();
                this.BackgroundImageSetImage = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="BackgroundImageLayout" />.</summary>
        public void AttachBackingFieldToBackgroundImageLayout() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.BackgroundImageLayoutGet == null && this.BackgroundImageLayoutSetImageLayout == null && !___callBase && behavior.TryGetValue<System.Windows.Forms.ImageLayout>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Windows.Forms.ImageLayout>(backingField);
                this.BackgroundImageLayoutGet = stub.GetGetter();
                this.BackgroundImageLayoutSetImageLayout = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="BindingContext" />.</summary>
        public void AttachBackingFieldToBindingContext() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // BindingContext is attached only if neither BindingContextGet nor
            // BindingContextSetBindingContext was assigned; assigning either one leaves the other
            // to base or behavior dispatch.
            if (this.BindingContextGet == null && this.BindingContextSetBindingContext == null && !___callBase && behavior.TryGetValue<System.Windows.Forms.BindingContext>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Windows.Forms.BindingContext>(backingField);
                this.BindingContextGet = stub.GetGetter();
                this.BindingContextSetBindingContext = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="ContextMenu" />.</summary>
        public void AttachBackingFieldToContextMenu() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // ContextMenu and ContextMenuStrip are separate properties with separate holders; a
            // value stored for one is not visible through the other.
            if (this.ContextMenuGet == null && this.ContextMenuSetContextMenu == null && !___callBase && behavior.TryGetValue<System.Windows.Forms.ContextMenu>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Windows.Forms.ContextMenu>(backingField);
                this.ContextMenuGet = stub.GetGetter();
                this.ContextMenuSetContextMenu = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="ContextMenuStrip" />.</summary>
        public void AttachBackingFieldToContextMenuStrip() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.ContextMenuStripGet == null && this.ContextMenuStripSetContextMenuStrip == null && !___callBase && behavior.TryGetValue<System.Windows.Forms.ContextMenuStrip>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Windows.Forms.ContextMenuStrip>(backingField);
                this.ContextMenuStripGet = stub.GetGetter();
                this.ContextMenuStripSetContextMenuStrip = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="CtlbackColor" />.</summary>
        public void AttachBackingFieldToCtlbackColor() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.CtlbackColorGet == null && this.CtlbackColorSetColor == null && !___callBase && behavior.TryGetValue<System.Drawing.Color>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Drawing.Color>(backingField);
                this.CtlbackColorGet = stub.GetGetter();
                this.CtlbackColorSetColor = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="CurrentScale" />.</summary>
        public void AttachBackingFieldToCurrentScale() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // CurrentScale is held as a Double; a value the behavior supplies becomes the starting
            // scale that later sets overwrite in the same holder.
            if (this.CurrentScaleGet == null && this.CurrentScaleSetDouble == null && !___callBase && behavior.TryGetValue<System.Double>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Double>(backingField);
                this.CurrentScaleGet = stub.GetGetter();
                this.CurrentScaleSetDouble = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="CurrentZoom" />.</summary>
        public void AttachBackingFieldToCurrentZoom() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // CurrentZoom and ExtentHistory both hold Int32 values, but each has its own holder
            // and delegate pair, so a stored zoom does not appear as the history setting.
            if (this.CurrentZoomGet == null && this.CurrentZoomSetInt32 == null && !___callBase && behavior.TryGetValue<System.Int32>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Int32>(backingField);
                this.CurrentZoomGet = stub.GetGetter();
                this.CurrentZoomSetInt32 = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="Cursor" />.</summary>
        public void AttachBackingFieldToCursor() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.CursorGet == null && this.CursorSetCursor == null && !___callBase && behavior.TryGetValue<System.Windows.Forms.Cursor>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Windows.Forms.Cursor>(backingField);
                this.CursorGet = stub.GetGetter();
                this.CursorSetCursor = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="CursorMode" />.</summary>
        public void AttachBackingFieldToCursorMode() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // CursorMode holds a tkCursorMode and is independent of the Cursor property attached
            // just above, which holds a WinForms Cursor.
            if (this.CursorModeGet == null && this.CursorModeSettkCursorMode == null && !___callBase && behavior.TryGetValue<global::MapWinGIS.tkCursorMode>((object)this, out var backingField)) {
                var stub = new StubValueHolder<global::MapWinGIS.tkCursorMode>(backingField);
                this.CursorModeGet = stub.GetGetter();
                this.CursorModeSettkCursorMode = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="CustomDrawingFlags" />.</summary>
        public void AttachBackingFieldToCustomDrawingFlags() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // The holder is typed to tkCustomDrawingFlags, and a combined flags value is kept
            // exactly as set, with no masking by this code.
            if (this.CustomDrawingFlagsGet == null && this.CustomDrawingFlagsSettkCustomDrawingFlags == null && !___callBase && behavior.TryGetValue<global::MapWinGIS.tkCustomDrawingFlags>((object)this, out var backingField)) {
                var stub = new StubValueHolder<global::MapWinGIS.tkCustomDrawingFlags>(backingField);
                this.CustomDrawingFlagsGet = stub.GetGetter();
                this.CustomDrawingFlagsSettkCustomDrawingFlags = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="DataContext" />.</summary>
        public void AttachBackingFieldToDataContext() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.DataContextGet == null && this.DataContextSetObject == null && !___callBase && behavior.TryGetValue<System.Object>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Object>(backingField);
                this.DataContextGet = stub.GetGetter();
                this.DataContextSetObject = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="DisableWaitCursor" />.</summary>
        public void AttachBackingFieldToDisableWaitCursor() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.DisableWaitCursorGet == null && this.DisableWaitCursorSetBoolean == null && !___callBase && behavior.TryGetValue<System.Boolean>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Boolean>(backingField);
                this.DisableWaitCursorGet = stub.GetGetter();
                this.DisableWaitCursorSetBoolean = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="Dock" />.</summary>
        public void AttachBackingFieldToDock() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // Dock follows the same attach rule with a DockStyle holder.
            if (this.DockGet == null && this.DockSetDockStyle == null && !___callBase && behavior.TryGetValue<System.Windows.Forms.DockStyle>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Windows.Forms.DockStyle>(backingField);
                this.DockGet = stub.GetGetter();
                this.DockSetDockStyle = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="DoubleBuffered" />.</summary>
        public void AttachBackingFieldToDoubleBuffered() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.DoubleBufferedGet == null && this.DoubleBufferedSetBoolean == null && !___callBase && behavior.TryGetValue<System.Boolean>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Boolean>(backingField);
                this.DoubleBufferedGet = stub.GetGetter();
                this.DoubleBufferedSetBoolean = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="Enabled" />.</summary>
        public void AttachBackingFieldToEnabled() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            if (this.EnabledGet == null && this.EnabledSetBoolean == null && !___callBase && behavior.TryGetValue<System.Boolean>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Boolean>(backingField);
                this.EnabledGet = stub.GetGetter();
                this.EnabledSetBoolean = stub.GetSetter();
            }
        }

        /// <summary>Attaches a backing field to <see cref="ExtentHistory" />.</summary>
        public void AttachBackingFieldToExtentHistory() {
            IStubBehavior behavior = ((IStub) this).InstanceBehavior;
            // As with every attach method here, this returns without changes once either
            // ExtentHistory delegate is set or ___callBase is true.
            if (this.ExtentHistoryGet == null && this.ExtentHistorySetInt32 == null && !___callBase && behavior.TryGetValue<System.Int32>((object)this, out var backingField)) {
                var stub = new StubValueHolder<System.Int32>(backingField);
                this.ExtentHistoryGet = stub.GetGetter();
                this.ExtentHistorySetInt32 = stub.GetSetter();
            }
        }

        /// <summary>Calls the configured behavior of <see cref="AddLayer" />.</summary>
        public override int AddLayer(global::System.Object @object, global::System.Boolean visible) {
            // Methods have no backing-field step; only the observer, the AddLayerObjectBoolean
            // delegate, call-base and the behavior decide the result.
            IStubObserver observer = ((IStubObservable) this).InstanceObserver;
            if ((object) observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::System.Boolean, global::System.Int32> observedCall;
                // The observed delegate is bound directly to this override rather than looked up
                // by name, and both arguments are boxed in parameter order for the observer.
                observedCall = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::System.Boolean, global::System.Int32>(this.AddLayer);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (Delegate) observedCall, (object) @object, (object) visible);

            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Object, global::System.Boolean, global::System.Int32> baseBehavior;
            // The delegate field's name spells out the parameter types Object and Boolean, tying
            // it to this signature.
            baseBehavior = this.AddLayerObjectBoolean;
            if ((object) baseBehavior != null) {
                // An assigned delegate receives the caller's object and visible unchanged, and its
                // int is returned as is.
                return baseBehavior(@object, @visible);
            }
            if (___callBase) {
                return base.AddLayer(@object, @visible);
            }
            // With no delegate and call-base off, the int comes from the behavior, keyed by the
            // plain method name AddLayer rather than a get_ or set_ accessor name.
            return ((IStub) this).InstanceBehavior.Result<StubAxMap, global::System.Int32>(this, "AddLayer");
        }

        /// <summary>Calls the configured behavior of <see cref="AddLayerFromDatabase"/>.</summary>
        public override int AddLayerFromDatabase(global::System.String connectionString, global::System.String layerNameOrQuery, global::System.Boolean visible) {
            IStubObserver observer = ((IStubObservable) this).InstanceObserver;
            if ((object) observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.String, global::System.String, global::System.Boolean, global::System.Int32> observedCall;
                observedCall = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.String, global::System.String, global::System.Boolean, global::System.Int32>(this.AddLayerFromDatabase);
                // The connection string, the layer name or query, and the visibility flag are
                // boxed for the observer in declaration order.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (Delegate) observedCall, (object) connectionString, (object) layerNameOrQuery, (object) visible);

            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.String, global::System.String, global::System.Boolean, global::System.Int32> baseBehavior;
            baseBehavior = this.AddLayerFromDatabaseStringStringBoolean;
            if ((object) baseBehavior != null) {
                // The strings are forwarded untouched; this stub neither inspects nor validates
                // the connection string or query, leaving null or empty values to the delegate,
                // base or behavior.
                return baseBehavior(connectionString, layerNameOrQuery, @visible);
            }
            if (___callBase) {
                return base.AddLayerFromDatabase(connectionString, layerNameOrQuery, @visible);
            }
            // The fallback result is keyed AddLayerFromDatabase, so the behavior can answer this
            // call separately from AddLayer.
            return ((IStub) this).InstanceBehavior.Result<StubAxMap, global::System.Int32>(this, "AddLayerFromDatabase");
        }

        /// <summary>Calls the configured behavior of <see cref="AddLayerFromFilename"/>.</summary>
        public override int AddLayerFromFilename(global::System.String filename, global::MapWinGIS.tkFileOpenStrategy openStrategy, global::System.Boolean visible) {
            IStubObserver observer = ((IStubObservable) this).InstanceObserver;
            if ((object) observer != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.String, global::MapWinGIS.tkFileOpenStrategy, global::System.Boolean, global::System.Int32> observedCall;
                observedCall = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.String, global::MapWinGIS.tkFileOpenStrategy, global::System.Boolean, global::System.Int32>(this.AddLayerFromFilename);
                // The tkFileOpenStrategy argument is boxed together with the filename and the
                // visibility flag, so the observer records which open strategy was requested.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), (Delegate) observedCall, (object) filename, (object) openStrategy, (object) visible);

            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.String, global::MapWinGIS.tkFileOpenStrategy, global::System.Boolean, global::System.Int32> baseBehavior;
            // The delegate field is named for the parameter types String, tkFileOpenStrategy and
            // Boolean and matches this three-argument signature.
            baseBehavior = this.AddLayerFromFilenameStringtkFileOpenStrategyBoolean;
            if ((object) baseBehavior != null) {
                return baseBehavior(filename, openStrategy, @visible);
            }
            if (___callBase) {
                // Under ___callBase the real AxMap method runs with the same three arguments, but
                // only when no AddLayerFromFilenameStringtkFileOpenStrategyBoolean delegate is
                // assigned.
                return base.AddLayerFromFilename(filename, openStrategy, @visible);
            }
            // If nothing else handles the call, the behavior supplies the int result, keyed
            // AddLayerFromFilename.
            return ((IStub) this).InstanceBehavior.Result<StubAxMap, global::System.Int32>(this, "AddLayerFromFilename");
        }
    }
}
