/*
 * Stands in for the AxMap map control in tests: each property accessor and method here overrides
 * the control's member and decides at call time who answers it. Every call is first reported to
 * the stub's InstanceObserver, when one is set, as a delegate bound to the overridden member plus
 * the call's arguments. Control then passes to the first of three handlers that applies: a
 * test-assigned delegate field, the real base member when ___callBase is set, or the stub's
 * InstanceBehavior keyed by the accessor or method name. Since the observer is notified before
 * dispatch, it records the call whichever handler runs.
 */
namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>Gets or sets the stub of the ShowCoordinates property</summary>
        public override global::MapWinGIS.tkCoordinatesDisplay ShowCoordinates
        {
            // Reports the read, then returns the value from the ShowCoordinatesGet delegate, the
            // base control, or InstanceBehavior, in that order of precedence.
            get
            {
                // Runs before the observer and the dispatch on both get and set, so whatever it
                // prepares for ShowCoordinates is in place before a test delegate or the base
                // property is reached.
                this.AttachBackingFieldToShowCoordinates();
                // The observer is reached through the IStubObservable interface; a null result
                // means no observer is set, and the call goes straight to dispatch without being
                // recorded.
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer001 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer001 != null)
                {
                    // The true argument asks BindProperty for the getter, which is why the result
                    // is cast to a parameterless Func returning tkCoordinatesDisplay; the setter
                    // passes false and casts to an Action instead.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCoordinatesDisplay> value002 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCoordinatesDisplay>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCoordinatesDisplay>), this, typeof(global::AxMapWinGIS.AxMap), "ShowCoordinates", true, typeof(global::MapWinGIS.tkCoordinatesDisplay));
                    // Enter gets the declaring type and the bound getter with no extra arguments,
                    // because a property read has none; this happens before any handler runs, so
                    // the read is recorded even if the handler later throws.
                    observer001.Enter(typeof(global::AxMapWinGIS.AxMap), value002);
                }
                // The delegate field is read once into a local, so the null test and the call
                // below both use the same delegate even if the field is reassigned in between.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCoordinatesDisplay> func001 = this.ShowCoordinatesGet;
                if ((object)func001 != null)
                {
                    // A test-assigned delegate takes priority over both ___callBase and
                    // InstanceBehavior; for example, ShowCoordinatesGet = () => someDisplay makes
                    // every read return someDisplay without touching the real control.
                    return func001();
                }
                else if (___callBase)
                {
                    // Only reached when no delegate is set and ___callBase is true, so the real
                    // control's getter produces the value.
                    return base.ShowCoordinates;
                }
                else
                {
                    // With no delegate and ___callBase false, the result is whatever the
                    // configured InstanceBehavior returns or throws for the key
                    // "get_ShowCoordinates"; the key is the property's getter name.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.tkCoordinatesDisplay>(this, "get_ShowCoordinates");
                }
            }
            // Mirrors the getter, but hands the incoming value along to the observer and to the
            // chosen handler.
            set
            {
                this.AttachBackingFieldToShowCoordinates();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer003 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer003 != null)
                {
                    // Passing false to BindProperty binds the setter, so the bound delegate is an
                    // Action taking one tkCoordinatesDisplay.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCoordinatesDisplay> value004 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCoordinatesDisplay>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCoordinatesDisplay>), this, typeof(global::AxMapWinGIS.AxMap), "ShowCoordinates", false, typeof(global::MapWinGIS.tkCoordinatesDisplay));
                    // The assigned value is passed to Enter after the bound setter, so the
                    // observer sees both what was called and with which argument.
                    observer003.Enter(typeof(global::AxMapWinGIS.AxMap), value004, value);
                }
                // The setter's delegate field name ends with the value's type name, here
                // tkCoordinatesDisplay, in the same way as the other setters in this class.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCoordinatesDisplay> action001 = this.ShowCoordinatesSettkCoordinatesDisplay;
                if ((object)action001 != null)
                {
                    action001(value);
                }
                else if (___callBase)
                {
                    // Only reached with no setter delegate and ___callBase true; the value is then
                    // stored on the real control.
                    base.ShowCoordinates = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ShowCoordinates");
                }
            }
        }

        /// <summary>Gets or sets the stub of the ShowCoordinatesBackground property</summary>
        public override bool ShowCoordinatesBackground
        {
            // Same three-way dispatch as ShowCoordinates, for a bool; the fallback key is
            // "get_ShowCoordinatesBackground".
            get
            {
                this.AttachBackingFieldToShowCoordinatesBackground();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer005 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer005 != null)
                {
                    // Binds the getter (true) of the property declared on AxMap, so the recorded
                    // delegate is a Func<bool>.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> value006 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowCoordinatesBackground", true, typeof(bool));
                    observer005.Enter(typeof(global::AxMapWinGIS.AxMap), value006);
                }
                // A test sets ShowCoordinatesBackgroundGet to fix what reads return; left null,
                // the ___callBase flag decides between base and InstanceBehavior.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> func002 = this.ShowCoordinatesBackgroundGet;
                if ((object)func002 != null)
                {
                    return func002();
                }
                else if (___callBase)
                {
                    return base.ShowCoordinatesBackground;
                }
                else
                {
                    // With no delegate and ___callBase false, a bool result comes from
                    // InstanceBehavior under the key "get_ShowCoordinatesBackground".
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_ShowCoordinatesBackground");
                }
            }
            set
            {
                this.AttachBackingFieldToShowCoordinatesBackground();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer007 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer007 != null)
                {
                    // Setter binding (false) of the bool property, recorded along with the value
                    // being assigned.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> value008 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowCoordinatesBackground", false, typeof(bool));
                    observer007.Enter(typeof(global::AxMapWinGIS.AxMap), value008, value);
                }
                // The field name ShowCoordinatesBackgroundSetBoolean ends with Boolean, the
                // value's type name.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> action002 = this.ShowCoordinatesBackgroundSetBoolean;
                if ((object)action002 != null)
                {
                    action002(value);
                }
                else if (___callBase)
                {
                    // Base assignment happens only when no setter delegate is set and ___callBase
                    // is true; otherwise the value never reaches the real control.
                    base.ShowCoordinatesBackground = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ShowCoordinatesBackground");
                }
            }
        }

        /// <summary>Gets or sets the stub of the ShowCoordinatesFormat property</summary>
        public override global::MapWinGIS.tkAngleFormat ShowCoordinatesFormat
        {
            // Same dispatch order for the tkAngleFormat property: delegate, then base when
            // ___callBase is set, then InstanceBehavior under "get_ShowCoordinatesFormat".
            get
            {
                this.AttachBackingFieldToShowCoordinatesFormat();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer009 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer009 != null)
                {
                    // Binds the getter of ShowCoordinatesFormat on AxMap so the observer records a
                    // Func returning tkAngleFormat.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkAngleFormat> value010 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkAngleFormat>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkAngleFormat>), this, typeof(global::AxMapWinGIS.AxMap), "ShowCoordinatesFormat", true, typeof(global::MapWinGIS.tkAngleFormat));
                    observer009.Enter(typeof(global::AxMapWinGIS.AxMap), value010);
                }
                // ShowCoordinatesFormatGet, when set, answers every read; it is read into a local
                // before the null test.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkAngleFormat> func003 = this.ShowCoordinatesFormatGet;
                if ((object)func003 != null)
                {
                    return func003();
                }
                else if (___callBase)
                {
                    return base.ShowCoordinatesFormat;
                }
                else
                {
                    // With no delegate and ___callBase false, the value comes from
                    // InstanceBehavior, so what unconfigured reads return depends on the behavior
                    // assigned to the stub.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.tkAngleFormat>(this, "get_ShowCoordinatesFormat");
                }
            }
            set
            {
                this.AttachBackingFieldToShowCoordinatesFormat();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer011 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer011 != null)
                {
                    // Setter binding (false) typed to tkAngleFormat; the assigned value follows it
                    // in the Enter call.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkAngleFormat> value012 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkAngleFormat>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkAngleFormat>), this, typeof(global::AxMapWinGIS.AxMap), "ShowCoordinatesFormat", false, typeof(global::MapWinGIS.tkAngleFormat));
                    observer011.Enter(typeof(global::AxMapWinGIS.AxMap), value012, value);
                }
                // ShowCoordinatesFormatSettkAngleFormat intercepts writes when set; otherwise
                // ___callBase decides whether base.ShowCoordinatesFormat receives the value.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkAngleFormat> action003 = this.ShowCoordinatesFormatSettkAngleFormat;
                if ((object)action003 != null)
                {
                    action003(value);
                }
                else if (___callBase)
                {
                    base.ShowCoordinatesFormat = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ShowCoordinatesFormat");
                }
            }
        }

        /// <summary>Gets the stub of the ShowFocusCues property</summary>
        protected override bool ShowFocusCues
        {
            // Unlike the AxMap properties, this protected read-only property has no
            // AttachBackingField call and no setter, so reads go straight to the observer and
            // dispatch.
            get
            {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer013 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer013 != null)
                {
                    // The property is bound against System.Windows.Forms.Control rather than
                    // AxMap, and Enter is given that same type, so the observer records the call
                    // under Control.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> value014 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "ShowFocusCues", true, typeof(bool));
                    observer013.Enter(typeof(global::System.Windows.Forms.Control), value014);
                }
                // ShowFocusCuesGet lets a test fix the value that base-class code reading this
                // protected property will see.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> func004 = this.ShowFocusCuesGet;
                if ((object)func004 != null)
                {
                    return func004();
                }
                else if (___callBase)
                {
                    return base.ShowFocusCues;
                }
                else
                {
                    // Without a delegate or ___callBase, InstanceBehavior answers under the key
                    // "get_ShowFocusCues".
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_ShowFocusCues");
                }
            }
        }

        /// <summary>Gets the stub of the ShowKeyboardCues property</summary>
        protected override bool ShowKeyboardCues
        {
            // Same shape as ShowFocusCues: protected, read-only, no AttachBackingField call,
            // dispatched through ShowKeyboardCuesGet, base, or InstanceBehavior.
            get
            {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer015 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer015 != null)
                {
                    // Bound against Control, the type passed to Enter as well.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> value016 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::System.Windows.Forms.Control), "ShowKeyboardCues", true, typeof(bool));
                    observer015.Enter(typeof(global::System.Windows.Forms.Control), value016);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> func005 = this.ShowKeyboardCuesGet;
                if ((object)func005 != null)
                {
                    return func005();
                }
                else if (___callBase)
                {
                    return base.ShowKeyboardCues;
                }
                else
                {
                    // The fallback key "get_ShowKeyboardCues" names the Control getter.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_ShowKeyboardCues");
                }
            }
        }

        /// <summary>Gets or sets the stub of the ShowRedrawTime property</summary>
        public override bool ShowRedrawTime
        {
            // Bool property with the full get and set pattern; the
            // AttachBackingFieldToShowRedrawTime call comes first in both accessors.
            get
            {
                this.AttachBackingFieldToShowRedrawTime();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer017 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer017 != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> value018 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowRedrawTime", true, typeof(bool));
                    observer017.Enter(typeof(global::AxMapWinGIS.AxMap), value018);
                }
                // ShowRedrawTimeGet, when set, answers every read; otherwise ___callBase decides
                // between the real control and InstanceBehavior.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> func006 = this.ShowRedrawTimeGet;
                if ((object)func006 != null)
                {
                    return func006();
                }
                else if (___callBase)
                {
                    return base.ShowRedrawTime;
                }
                else
                {
                    // With no delegate and ___callBase false, InstanceBehavior answers under
                    // "get_ShowRedrawTime".
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_ShowRedrawTime");
                }
            }
            // Writes are reported with the value, then passed to ShowRedrawTimeSetBoolean, the
            // base setter, or InstanceBehavior.VoidResult.
            set
            {
                this.AttachBackingFieldToShowRedrawTime();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer019 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer019 != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> value020 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowRedrawTime", false, typeof(bool));
                    observer019.Enter(typeof(global::AxMapWinGIS.AxMap), value020, value);
                }
                // The local copy of the delegate field keeps the null test and the call on the
                // same delegate.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> action004 = this.ShowRedrawTimeSetBoolean;
                if ((object)action004 != null)
                {
                    action004(value);
                }
                else if (___callBase)
                {
                    base.ShowRedrawTime = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ShowRedrawTime");
                }
            }
        }

        /// <summary>Sets the stub of AxMap.ShowToolTip(String text, Int32 milliseconds)</summary>
        public override void ShowToolTip(string text, int milliseconds)
        {
            // A method rather than a property, so the observer gets a delegate made from the
            // ShowToolTip method group instead of one from BindProperty.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer021 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((object)observer021 != null)
            {
                // Wrapping this.ShowToolTip in an Action<string, int> identifies the overridden
                // method for the observer; it is only created when an observer is set.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string, int> value022 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string, int>(this.ShowToolTip);
                // The text and milliseconds arguments are passed to Enter in declaration order,
                // for example ("Saved", 2000), so the observer can check both.
                observer021.Enter(typeof(global::AxMapWinGIS.AxMap), value022, text, milliseconds);
            }
            // The delegate field name ShowToolTipStringInt32 lists the parameter types, String
            // then Int32.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string, int> action005 = this.ShowToolTipStringInt32;
            if ((object)action005 != null)
            {
                action005(text, milliseconds);
                // Returning here skips the base call and InstanceBehavior, so a test delegate
                // fully replaces the tooltip call.
                return;
            }
            else if (___callBase)
            {
                base.ShowToolTip(text, milliseconds);
                // Returns right after the real control handles the call;
                // InstanceBehavior.VoidResult is reached only when neither branch ran.
                return;
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "ShowToolTip");
            }
        }

        /// <summary>Gets or sets the stub of the ShowVersionNumber property</summary>
        public override bool ShowVersionNumber
        {
            // Same bool pattern with AttachBackingFieldToShowVersionNumber running first in both
            // accessors.
            get
            {
                this.AttachBackingFieldToShowVersionNumber();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer025 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer025 != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> value026 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowVersionNumber", true, typeof(bool));
                    observer025.Enter(typeof(global::AxMapWinGIS.AxMap), value026);
                }
                // ShowVersionNumberGet answers reads when set; otherwise ___callBase decides
                // between the base value and InstanceBehavior under "get_ShowVersionNumber".
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> func007 = this.ShowVersionNumberGet;
                if ((object)func007 != null)
                {
                    return func007();
                }
                else if (___callBase)
                {
                    return base.ShowVersionNumber;
                }
                else
                {
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_ShowVersionNumber");
                }
            }
            set
            {
                this.AttachBackingFieldToShowVersionNumber();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer027 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer027 != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> value028 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowVersionNumber", false, typeof(bool));
                    observer027.Enter(typeof(global::AxMapWinGIS.AxMap), value028, value);
                }
                // ShowVersionNumberSetBoolean takes writes when set; with it null and ___callBase
                // false, InstanceBehavior.VoidResult receives "set_ShowVersionNumber".
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> action006 = this.ShowVersionNumberSetBoolean;
                if ((object)action006 != null)
                {
                    action006(value);
                }
                else if (___callBase)
                {
                    base.ShowVersionNumber = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ShowVersionNumber");
                }
            }
        }

        /// <summary>Gets or sets the stub of the ShowZoomBar property</summary>
        public override bool ShowZoomBar
        {
            // Bool property with the full get and set pattern, preceded in each accessor by
            // AttachBackingFieldToShowZoomBar.
            get
            {
                this.AttachBackingFieldToShowZoomBar();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer029 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer029 != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> value030 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowZoomBar", true, typeof(bool));
                    observer029.Enter(typeof(global::AxMapWinGIS.AxMap), value030);
                }
                // For example, ShowZoomBarGet = () => true makes every read return true regardless
                // of ___callBase.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> func008 = this.ShowZoomBarGet;
                if ((object)func008 != null)
                {
                    return func008();
                }
                else if (___callBase)
                {
                    return base.ShowZoomBar;
                }
                else
                {
                    // With no delegate and ___callBase false, the result is whatever
                    // InstanceBehavior gives for "get_ShowZoomBar".
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_ShowZoomBar");
                }
            }
            set
            {
                this.AttachBackingFieldToShowZoomBar();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer031 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer031 != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> value032 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ShowZoomBar", false, typeof(bool));
                    observer031.Enter(typeof(global::AxMapWinGIS.AxMap), value032, value);
                }
                // ShowZoomBarSetBoolean receives writes first; base.ShowZoomBar is set only when
                // it is null and ___callBase is true.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> action008 = this.ShowZoomBarSetBoolean;
                if ((object)action008 != null)
                {
                    action008(value);
                }
                else if (___callBase)
                {
                    base.ShowZoomBar = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ShowZoomBar");
                }
            }
        }

        /// <summary>Sets the stub of AxHost.Site(ISite value)</summary>
        public override global::System.ComponentModel.ISite Site
        {
            // Only the setter is overridden here, so reading Site is not intercepted by this stub.
            set
            {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer033 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((object)observer033 != null)
                {
                    // The setter is bound against System.Windows.Forms.AxHost, which is also the
                    // type given to Enter, so the observer records the call under AxHost.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.ComponentModel.ISite> value034 = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.ComponentModel.ISite>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.ComponentModel.ISite>), this, typeof(global::System.Windows.Forms.AxHost), "Site", false, typeof(global::System.ComponentModel.ISite));
                    observer033.Enter(typeof(global::System.Windows.Forms.AxHost), value034, value);
                }
                // SiteSetISite intercepts assignments of an ISite; a null value is passed to it,
                // to the base setter, or to the observer unchanged.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.ComponentModel.ISite> action009 = this.SiteSetISite;
                if ((object)action009 != null)
                {
                    action009(value);
                }
                else if (___callBase)
                {
                    // The site reaches the real AxHost only when no delegate is set and
                    // ___callBase is true.
                    base.Site = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_Site");
                }
            }
        }

        /// <summary>Sets the stub of AxMap.SnapShot(Extents boundBox)</summary>
        public override global::MapWinGIS.Image SnapShot(global::MapWinGIS.Extents boundBox)
        {
            // Returns a MapWinGIS Image for the given bounds from SnapShotExtents, the base
            // control, or InstanceBehavior, after reporting the call.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer035 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((object)observer035 != null)
            {
                // The bound delegate is built from the SnapShot method group; it is what the
                // observer sees as the called member.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents, global::MapWinGIS.Image> value036 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents, global::MapWinGIS.Image>(this.SnapShot);
                observer035.Enter(typeof(global::AxMapWinGIS.AxMap), value036, boundBox);
            }
            // The field name SnapShotExtents adds the parameter type to the method name, and the
            // boundBox argument is forwarded to it unchanged.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents, global::MapWinGIS.Image> func010 = this.SnapShotExtents;
            if ((object)func010 != null)
            {
                return func010(boundBox);
            }
            else if (___callBase)
            {
                // Only with ___callBase set does the real control take the snapshot, so an
                // unconfigured stub does not need a live control.
                return base.SnapShot(boundBox);
            }
            else
            {
                // The fallback key is the method name "SnapShot", without parameter types.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.Image>(this, "SnapShot");
            }
        }

        /// <summary>Sets the stub of AxMap.SnapShot2(Int32 clippingLayerNbr, Double zoom, Int32 pWidth)</summary>
        public override global::MapWinGIS.Image SnapShot2(int clippingLayerNbr, double zoom, int pWidth)
        {
            // Same dispatch for the three-argument snapshot; the arguments go to the observer and
            // the chosen handler in the order clippingLayerNbr, zoom, pWidth.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer037 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((object)observer037 != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double, int, global::MapWinGIS.Image> value038 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double, int, global::MapWinGIS.Image>(this.SnapShot2);
                // For a call SnapShot2(0, 1.5, 800), Enter receives 0, 1.5 and 800 after the bound
                // delegate.
                observer037.Enter(typeof(global::AxMapWinGIS.AxMap), value038, clippingLayerNbr, zoom, pWidth);
            }
            // The delegate field name SnapShot2Int32DoubleInt32 spells out the three parameter
            // types in order.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double, int, global::MapWinGIS.Image> func011 = this.SnapShot2Int32DoubleInt32;
            if ((object)func011 != null)
            {
                return func011(clippingLayerNbr, zoom, pWidth);
            }
            else if (___callBase)
            {
                return base.SnapShot2(clippingLayerNbr, zoom, pWidth);
            }
            else
            {
                // With no delegate and ___callBase false, InstanceBehavior gives the Image result
                // under "SnapShot2".
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.Image>(this, "SnapShot2");
            }
        }

        /// <summary>Sets the stub of AxMap.SnapShot3(Double left, Double right, Double top, Double bottom, Int32 width)</summary>
        public override global::MapWinGIS.Image SnapShot3(double left, double right, double top, double bottom, int width)
        {
            // Takes explicit bounds and a width; the values are passed through without any check
            // of their order or range.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer039 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((object)observer039 != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, double, int, global::MapWinGIS.Image> value040 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, double, int, global::MapWinGIS.Image>(this.SnapShot3);
                // For SnapShot3(0, 100, 50, 0, 800) the observer records left 0, right 100, top
                // 50, bottom 0 and width 800, in that order, after the bound delegate.
                observer039.Enter(typeof(global::AxMapWinGIS.AxMap), value040, left, right, top, bottom, width);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, double, int, global::MapWinGIS.Image> func012 = this.SnapShot3DoubleDoubleDoubleDoubleInt32;
            if ((object)func012 != null)
            {
                // The delegate gets the same five values in the same order; a test can check, say,
                // that width is 800.
                return func012(left, right, top, bottom, width);
            }
            else if (___callBase)
            {
                return base.SnapShot3(left, right, top, bottom, width);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.Image>(this, "SnapShot3");
            }
        }

        /// <summary>Sets the stub of AxMap.SnapShotToDC(IntPtr hDC, Extents extents, Int32 width)</summary>
        public override bool SnapShotToDC(global::System.IntPtr hDC, global::MapWinGIS.Extents extents, int width)
        {
            // Returns a bool from SnapShotToDC for the device-context handle, extents and width,
            // using the same delegate, base, InstanceBehavior order.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer041 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((object)observer041 != null)
            {
                // The handle, extents and width are recorded as given, including an IntPtr.Zero
                // handle, since nothing here inspects them.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.IntPtr, global::MapWinGIS.Extents, int, bool> value042 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.IntPtr, global::MapWinGIS.Extents, int, bool>(this.SnapShotToDC);
                observer041.Enter(typeof(global::AxMapWinGIS.AxMap), value042, hDC, extents, width);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.IntPtr, global::MapWinGIS.Extents, int, bool> func013 = this.SnapShotToDCIntPtrExtentsInt32;
            if ((object)func013 != null)
            {
                return func013(hDC, extents, width);
            }
            else if (___callBase)
            {
                // Only with ___callBase set is the real control asked to draw into the device
                // context.
                return base.SnapShotToDC(hDC, extents, width);
            }
            else
            {
                // An unhandled call resolves through InstanceBehavior under "SnapShotToDC", which
                // supplies the bool.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "SnapShotToDC");
            }
        }

        /// <summary>Sets the stub of AxMap.SnapShotToDC2(IntPtr hDC, Extents extents, Int32 width, Single offsetX, Single offsetY, Single clipX, Single clipY, Single clipWidth, Single clipHeight)</summary>
        public override bool SnapShotToDC2(global::System.IntPtr hDC, global::MapWinGIS.Extents extents, int width, float offsetX, float offsetY, float clipX, float clipY, float clipWidth, float clipHeight)
        {
            // Nine-argument variant of SnapShotToDC; the offsets and clip rectangle are passed
            // through untouched to whichever handler runs.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer043 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((object)observer043 != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.IntPtr, global::MapWinGIS.Extents, int, float, float, float, float, float, float, bool> value044 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.IntPtr, global::MapWinGIS.Extents, int, float, float, float, float, float, float, bool>(this.SnapShotToDC2);
                // The observer receives all nine arguments in declaration order: hDC, extents,
                // width, offsetX, offsetY, clipX, clipY, clipWidth, clipHeight.
                observer043.Enter(typeof(global::AxMapWinGIS.AxMap), value044, hDC, extents, width, offsetX, offsetY, clipX, clipY, clipWidth, clipHeight);
            }
            // The delegate field name lists the nine parameter types, IntPtr, Extents, Int32, then
            // six Singles, matching the order in which arguments are forwarded.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.IntPtr, global::MapWinGIS.Extents, int, float, float, float, float, float, float, bool> func014 = this.SnapShotToDC2IntPtrExtentsInt32SingleSingleSingleSingleSingleSingle;
            if ((object)func014 != null)
            {
                return func014(hDC, extents, width, offsetX, offsetY, clipX, clipY, clipWidth, clipHeight);
            }
            else if (___callBase)
            {
                return base.SnapShotToDC2(hDC, extents, width, offsetX, offsetY, clipX, clipY, clipWidth, clipHeight);
            }
            else
            {
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "SnapShotToDC2");
            }
        }

        /// <summary>Sets the stub of AxMap.StartNewBoundShape(Double x, Double y)</summary>
        public override bool StartNewBoundShape(double x, double y)
        {
            // Returns a bool for a start point (x, y), chosen from StartNewBoundShapeDoubleDouble,
            // the base control, or InstanceBehavior.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer045 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((object)observer045 != null)
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, bool> value046 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, bool>(this.StartNewBoundShape);
                // Both coordinates are reported, x then y, so an observer can check, for example,
                // a call with (10.5, 20.0).
                observer045.Enter(typeof(global::AxMapWinGIS.AxMap), value046, x, y);
            }
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, bool> func015 = this.StartNewBoundShapeDoubleDouble;
            if ((object)func015 != null)
            {
                // A test delegate's return value becomes the result, so it alone decides whether
                // the call reports true or false.
                return func015(x, y);
            }
            else if (___callBase)
            {
                return base.StartNewBoundShape(x, y);
            }
            else
            {
                // Without a delegate or ___callBase, the bool comes from InstanceBehavior under
                // "StartNewBoundShape".
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "StartNewBoundShape");
            }
        }
    }
}
