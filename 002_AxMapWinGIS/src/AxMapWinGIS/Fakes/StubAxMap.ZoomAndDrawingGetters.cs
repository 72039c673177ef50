/*
 * Stands in for the AxMap control's zoom members and several indexed getters, so tests can choose,
 * member by member, what each call does. Every override takes the same route. It first reports the
 * call to the instance observer, if one is attached. It then runs the delegate field for that
 * member, if one is set. Otherwise it calls the real AxMap member when ___callBase is true, or
 * asks InstanceBehavior for the outcome. The property accessors also call their
 * AttachBackingFieldTo method before any of this. The getter and setter of each property check
 * separate delegate fields, so a test can replace one accessor and leave the other on its fallback
 * path.
 */
using AxMapWinGIS;
using MapWinGIS;
using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>Sets the stub of AxMap.ZoomBarVerbosity</summary>
        public override global::MapWinGIS.tkZoomBarVerbosity ZoomBarVerbosity
        {
            // A read runs four steps in a fixed order: the backing-field hook, the observer
            // notification, the delegate, then the base-or-behavior fallback. Because the observer
            // comes before the delegate check, every read is recorded, even one a delegate
            // answers.
            get
            {
                // Runs on every read and before the observer and delegate checks, so whatever it
                // prepares is in place whichever branch answers.
                this.AttachBackingFieldToZoomBarVerbosity();
                // The observer is read once into a local, so the null check and the later Enter
                // call use the same instance. A null observer skips recording entirely.
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    // BindProperty resolves the ZoomBarVerbosity property declared on AxMap, bound
                    // to this instance. The true flag pairs with the Func type to select the
                    // getter, so the observer receives a delegate for the accessor itself and not
                    // for this stub method.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBarVerbosity> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBarVerbosity>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBarVerbosity>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBarVerbosity", true, typeof(global::MapWinGIS.tkZoomBarVerbosity))));
                    // A getter takes no arguments, so Enter gets only the declaring type and the
                    // bound delegate.
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
                }
                // Copying the field to a local means a test that clears the delegate between the
                // null check and the call cannot cause a null invocation.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBarVerbosity> handler = this.ZoomBarVerbosityGet;
                if ((handler != null))
                {
                    // A set delegate fully answers the read: its return value goes back unchanged,
                    // and neither the base control nor InstanceBehavior is consulted.
                    return handler();
                }
                // Reached only when no delegate is set. The flag decides between running the real
                // control's getter and letting the configured behavior decide.
                if (this.___callBase)
                {
                    // Delegates to the actual AxMap implementation, so the value comes from the
                    // real control's state.
                    return base.ZoomBarVerbosity;
                }
                else
                {
                    // The accessor name "get_ZoomBarVerbosity" identifies the member to the
                    // behavior. For example, a behavior that returns default(T) yields the enum
                    // value 0, and one that refuses unconfigured members throws here instead.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkZoomBarVerbosity>(this, "get_ZoomBarVerbosity");
                }
            }
            // The setter mirrors the getter's order. Its delegate receives the incoming value, and
            // nothing is stored by this method itself.
            set
            {
                // Called before the observer, as in the getter, so both accessors start from the
                // same setup.
                this.AttachBackingFieldToZoomBarVerbosity();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    // The false flag with the Action type selects the property's setter rather
                    // than its getter.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBarVerbosity> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBarVerbosity>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBarVerbosity>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBarVerbosity", false, typeof(global::MapWinGIS.tkZoomBarVerbosity))));
                    // Unlike the getter, the assigned value is passed to Enter, so an observer can
                    // see what was written.
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), value);
                }
                // Uses its own delegate field, separate from ZoomBarVerbosityGet. Replacing only
                // the setter leaves reads on the fallback path.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBarVerbosity> handler = this.ZoomBarVerbositySettkZoomBarVerbosity;
                if ((handler != null))
                {
                    // The delegate receives the value in place of the real setter.
                    handler(value);
                    // The early return stops the base setter or behavior from also running after
                    // the delegate.
                    return;
                }
                // With no setter delegate, the flag chooses between writing to the real control
                // and the behavior's void outcome.
                if (this.___callBase)
                {
                    // Forwards the write to AxMap. The return that follows keeps the behavior
                    // branch from running as well.
                    base.ZoomBarVerbosity = value;
                    return;
                }
                else
                {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ZoomBarVerbosity");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.ZoomBehavior</summary>
        public override global::MapWinGIS.tkZoomBehavior ZoomBehavior
        {
            // Same four-step order as ZoomBarVerbosity: the backing-field hook, the observer, the
            // ZoomBehaviorGet delegate, then the base-or-behavior fallback.
            get
            {
                this.AttachBackingFieldToZoomBehavior();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBehavior> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBehavior>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBehavior>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBehavior", true, typeof(global::MapWinGIS.tkZoomBehavior))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
                }
                // When ZoomBehaviorGet is set, it decides the value on every read, regardless of
                // ___callBase.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBehavior> handler = this.ZoomBehaviorGet;
                if ((handler != null))
                {
                    return handler();
                }
                if (this.___callBase)
                {
                    // Only reached with no getter delegate and ___callBase true.
                    return base.ZoomBehavior;
                }
                else
                {
                    // Under a default-value behavior this returns the tkZoomBehavior value 0.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkZoomBehavior>(this, "get_ZoomBehavior");
                }
            }
            // Writes go through ZoomBehaviorSettkZoomBehavior first. With no delegate and
            // ___callBase false, the value is handed to nothing except the behavior's void result.
            set
            {
                this.AttachBackingFieldToZoomBehavior();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBehavior> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBehavior>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBehavior>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBehavior", false, typeof(global::MapWinGIS.tkZoomBehavior))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), value);
                }
                // Independent of ZoomBehaviorGet, so a test that captures writes here must also
                // set the getter delegate if reads should return the captured value.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBehavior> handler = this.ZoomBehaviorSettkZoomBehavior;
                if ((handler != null))
                {
                    handler(value);
                    return;
                }
                if (this.___callBase)
                {
                    base.ZoomBehavior = value;
                    return;
                }
                else
                {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ZoomBehavior");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.ZoomBoxStyle</summary>
        public override global::MapWinGIS.tkZoomBoxStyle ZoomBoxStyle
        {
            // Follows the same getter path as the other enum properties, reading the
            // ZoomBoxStyleGet delegate before any fallback.
            get
            {
                this.AttachBackingFieldToZoomBoxStyle();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBoxStyle> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBoxStyle>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBoxStyle>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBoxStyle", true, typeof(global::MapWinGIS.tkZoomBoxStyle))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkZoomBoxStyle> handler = this.ZoomBoxStyleGet;
                if ((handler != null))
                {
                    return handler();
                }
                // ___callBase is consulted only after the delegate check, so a set delegate
                // overrides a stub configured to call the base.
                if (this.___callBase)
                {
                    return base.ZoomBoxStyle;
                }
                else
                {
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkZoomBoxStyle>(this, "get_ZoomBoxStyle");
                }
            }
            // The setter observes first, then the ZoomBoxStyleSettkZoomBoxStyle delegate, then the
            // base or behavior, returning after whichever branch runs.
            set
            {
                this.AttachBackingFieldToZoomBoxStyle();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBoxStyle> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBoxStyle>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBoxStyle>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBoxStyle", false, typeof(global::MapWinGIS.tkZoomBoxStyle))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), value);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkZoomBoxStyle> handler = this.ZoomBoxStyleSettkZoomBoxStyle;
                if ((handler != null))
                {
                    handler(value);
                    return;
                }
                // With no delegate, true sends the value to the real AxMap setter. False leaves
                // the outcome to InstanceBehavior.VoidResult.
                if (this.___callBase)
                {
                    base.ZoomBoxStyle = value;
                    return;
                }
                else
                {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ZoomBoxStyle");
                }
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomIn(Double percent)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override void ZoomIn(double percent)
        {
            // Methods use the same observer-delegate-fallback order as the properties, but there
            // is no backing-field hook.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // The observer receives a delegate to this override of ZoomIn, built from the
                // method group, rather than one bound through BindProperty as the properties do.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double>(this.ZoomIn);
                // The percent argument is forwarded to the observer exactly as received, before
                // any delegate or base call sees it.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), percent);
            }
            // ZoomInDouble is read once into a local before the null check and the call.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double> handler = this.ZoomInDouble;
            if ((handler != null))
            {
                // The delegate replaces the zoom entirely. The return that follows keeps
                // base.ZoomIn from also running.
                handler(percent);
                return;
            }
            // Without a delegate, ___callBase true performs a real zoom on the control. False goes
            // to the behavior's void result, which returns or throws depending on its kind.
            if (this.___callBase)
            {
                base.ZoomIn(percent);
                return;
            }
            else
            {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ZoomIn");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomOut(Double percent)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override void ZoomOut(double percent)
        {
            // Same path as ZoomIn, recording percent first and then consulting ZoomOutDouble.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double>(this.ZoomOut);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), percent);
            }
            // A set ZoomOutDouble intercepts every call; for example, a test delegate can append
            // percent to a list and skip the real zoom.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double> handler = this.ZoomOutDouble;
            if ((handler != null))
            {
                handler(percent);
                return;
            }
            if (this.___callBase)
            {
                // Reached only with no delegate and ___callBase true, so the control's own
                // zoom-out runs with the unchanged percent.
                base.ZoomOut(percent);
                return;
            }
            else
            {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ZoomOut");
            }
        }

        /// <summary>Sets the stub of AxMap.ZoomPercent</summary>
        public override double ZoomPercent
        {
            // The only double-valued property here, following the same getter order as the enum
            // properties.
            get
            {
                this.AttachBackingFieldToZoomPercent();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Double> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Double>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Double>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomPercent", true, typeof(global::System.Double))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
                }
                // With ZoomPercentGet set to a lambda returning 50.0, every read returns 50.0
                // without touching the control.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Double> handler = this.ZoomPercentGet;
                if ((handler != null))
                {
                    // The delegate's value is returned directly, with no range check applied by
                    // the stub.
                    return handler();
                }
                if (this.___callBase)
                {
                    return base.ZoomPercent;
                }
                else
                {
                    // With no delegate and ___callBase false, the behavior supplies the double. A
                    // default-value behavior gives 0.0.
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Double>(this, "get_ZoomPercent");
                }
            }
            // Assignments are observed with their value before the ZoomPercentSetDouble delegate
            // or the base setter is consulted.
            set
            {
                this.AttachBackingFieldToZoomPercent();
                Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double> callback = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double>)(Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomPercent", false, typeof(global::System.Double))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), value);
                }
                // A separate field from ZoomPercentGet. Setting only this delegate still leaves
                // reads on the getter's own fallback.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Double> handler = this.ZoomPercentSetDouble;
                if ((handler != null))
                {
                    // The delegate takes the place of the real setter, so the control's
                    // ZoomPercent is not changed on this path.
                    handler(value);
                    return;
                }
                if (this.___callBase)
                {
                    base.ZoomPercent = value;
                    return;
                }
                else
                {
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ZoomPercent");
                }
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToLayer(Int32 layerHandle)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override void ZoomToLayer(int layerHandle)
        {
            // Records layerHandle with the observer, then prefers the ZoomToLayerInt32 delegate
            // over the base call.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // A method-group delegate to this override, so replaying it through the observer
                // calls back into the stub's own dispatch.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Int32> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Int32>(this.ZoomToLayer);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), layerHandle);
            }
            // The handle is passed through unvalidated; any check on it belongs to the delegate or
            // to the base control.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Int32> handler = this.ZoomToLayerInt32;
            if ((handler != null))
            {
                handler(layerHandle);
                return;
            }
            if (this.___callBase)
            {
                // Runs the real control's ZoomToLayer with the same handle when no delegate is set
                // and ___callBase is true.
                base.ZoomToLayer(layerHandle);
                return;
            }
            else
            {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ZoomToLayer");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToMaxExtents()</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override void ZoomToMaxExtents()
        {
            // A parameterless void member: the observer gets no arguments, and the fallback is
            // either the base call or a void behavior result.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // With no parameters, both the Action delegate and the Enter call carry only the
                // type and the delegate.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.ZoomToMaxExtents);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
            }
            // ZoomToMaxExtents01 is the delegate field for this member. When it is set, the real
            // control is never asked to change its extents.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action handler = this.ZoomToMaxExtents01;
            if ((handler != null))
            {
                handler();
                return;
            }
            if (this.___callBase)
            {
                base.ZoomToMaxExtents();
                return;
            }
            else
            {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ZoomToMaxExtents");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToMaxVisibleExtents()</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override void ZoomToMaxVisibleExtents()
        {
            // Same shape as ZoomToMaxExtents, but with its own delegate field
            // ZoomToMaxVisibleExtents01.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.ZoomToMaxVisibleExtents);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
            }
            // Null here sends the call on to ___callBase and then InstanceBehavior.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action handler = this.ZoomToMaxVisibleExtents01;
            if ((handler != null))
            {
                handler();
                return;
            }
            if (this.___callBase)
            {
                base.ZoomToMaxVisibleExtents();
                return;
            }
            else
            {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ZoomToMaxVisibleExtents");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToNext()</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override int ZoomToNext()
        {
            // Returns an int, so all three branches must produce one: the delegate's result, the
            // base result, or the behavior's result.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32>(this.ZoomToNext);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
            }
            // ZoomToNext01 supplies the int when set; its result is passed on unchanged.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32> handler = this.ZoomToNext01;
            if ((handler != null))
            {
                // Whatever int the delegate returns reaches the caller unchanged, so a test can
                // script any value.
                return handler();
            }
            if (this.___callBase)
            {
                return base.ZoomToNext();
            }
            else
            {
                // With no delegate and ___callBase false, a default-value behavior yields 0 for
                // this int.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Int32>(this, "ZoomToNext");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToPrev()</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override int ZoomToPrev()
        {
            // Mirrors ZoomToNext with its own delegate field ZoomToPrev01, so the two can be
            // scripted differently.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32>(this.ZoomToPrev);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
            }
            // Null falls through to the base call or the behavior, exactly as in ZoomToNext.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32> handler = this.ZoomToPrev01;
            if ((handler != null))
            {
                return handler();
            }
            if (this.___callBase)
            {
                return base.ZoomToPrev();
            }
            else
            {
                // The member name "ZoomToPrev" is what the behavior sees, so a throwing behavior
                // reports this method.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Int32>(this, "ZoomToPrev");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToSelected(Int32 layerHandle)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override bool ZoomToSelected(int layerHandle)
        {
            // Records layerHandle, then returns a bool from the delegate, the base call or the
            // behavior, in that order of preference.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean>(this.ZoomToSelected);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), layerHandle);
            }
            // ZoomToSelectedInt32 receives the same layerHandle that was reported to the observer.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean> handler = this.ZoomToSelectedInt32;
            if ((handler != null))
            {
                // The delegate's bool is the result; no base zoom happens on this path.
                return handler(layerHandle);
            }
            if (this.___callBase)
            {
                return base.ZoomToSelected(layerHandle);
            }
            else
            {
                // A default-value behavior returns false here, the same value a real call
                // reporting failure would give.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Boolean>(this, "ZoomToSelected");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToShape(Int32 layerHandle, Int32 shape)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override void ZoomToShape(int layerHandle, int shape)
        {
            // Two arguments travel in declaration order, layerHandle then shape, to the observer,
            // the delegate and the base call alike.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Int32, global::System.Int32> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Int32, global::System.Int32>(this.ZoomToShape);
                // Enter gets both values in the same order as the method parameters, so recorded
                // calls can be matched argument by argument.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), layerHandle, shape);
            }
            // ZoomToShapeInt32Int32 takes both values. Setting it stops any real zoom to the
            // shape.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Int32, global::System.Int32> handler = this.ZoomToShapeInt32Int32;
            if ((handler != null))
            {
                // After the delegate runs, the early return keeps base.ZoomToShape from running as
                // well.
                handler(layerHandle, shape);
                return;
            }
            if (this.___callBase)
            {
                base.ZoomToShape(layerHandle, shape);
                return;
            }
            else
            {
                ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "ZoomToShape");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToTileLevel(Int32 zoom)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override bool ZoomToTileLevel(int zoom)
        {
            // Records the zoom argument first, then prefers ZoomToTileLevelInt32 over the base and
            // the behavior.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean>(this.ZoomToTileLevel);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), zoom);
            }
            // The zoom value reaches the delegate unchanged; the stub applies no bounds to it.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean> handler = this.ZoomToTileLevelInt32;
            if ((handler != null))
            {
                return handler(zoom);
            }
            if (this.___callBase)
            {
                return base.ZoomToTileLevel(zoom);
            }
            else
            {
                // With no delegate and ___callBase false, a default-value behavior returns false.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Boolean>(this, "ZoomToTileLevel");
            }
        }
        /// <summary>Sets the stub of AxMap.ZoomToWorld()</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override bool ZoomToWorld()
        {
            // Parameterless bool member: the observer sees only the delegate, and the result comes
            // from ZoomToWorld01, the base call or the behavior.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Boolean> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Boolean>(this.ZoomToWorld);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)));
            }
            // When ZoomToWorld01 is set, its bool is returned and the control's extents are left
            // as they were.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Boolean> handler = this.ZoomToWorld01;
            if ((handler != null))
            {
                return handler();
            }
            if (this.___callBase)
            {
                return base.ZoomToWorld();
            }
            else
            {
                // The behavior decides the bool when neither a delegate nor ___callBase applies.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Boolean>(this, "ZoomToWorld");
            }
        }

        /// <summary>Sets the stub of AxMap.get_DrawingKey(Int32 drawHandle)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override string get_DrawingKey(int drawHandle)
        {
            // get_DrawingKey is an ordinary method here, not a property accessor. It is recorded
            // as a method-group delegate, with no BindProperty call and no backing-field hook.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // The delegate points at this override, so the observer sees the stub's entry
                // point for get_DrawingKey with drawHandle as its argument.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String>(this.get_DrawingKey);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), drawHandle);
            }
            // The delegate field for this method is DrawingKeyGetInt32, which differs from the
            // method name.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String> handler = this.DrawingKeyGetInt32;
            if ((handler != null))
            {
                return handler(drawHandle);
            }
            if (this.___callBase)
            {
                return base.get_DrawingKey(drawHandle);
            }
            else
            {
                // A default-value behavior yields null for this string, so callers that do not
                // expect null fail when this path is taken.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.String>(this, "get_DrawingKey");
            }
        }
        /// <summary>Sets the stub of AxMap.get_DrawingLabels(Int32 drawingLayerIndex)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override global::MapWinGIS.Labels get_DrawingLabels(int drawingLayerIndex)
        {
            // Returns a Labels object keyed by drawingLayerIndex, which is passed to the observer,
            // the delegate or the base call.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::MapWinGIS.Labels> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::MapWinGIS.Labels>(this.get_DrawingLabels);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), drawingLayerIndex);
            }
            // Set DrawingLabelsGetInt32 to return a test Labels instance for chosen indexes; no
            // other index handling exists in the stub.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::MapWinGIS.Labels> handler = this.DrawingLabelsGetInt32;
            if ((handler != null))
            {
                return handler(drawingLayerIndex);
            }
            if (this.___callBase)
            {
                return base.get_DrawingLabels(drawingLayerIndex);
            }
            else
            {
                // For this reference type, a default-value behavior returns null rather than an
                // empty Labels object.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Labels>(this, "get_DrawingLabels");
            }
        }
        /// <summary>Sets the stub of AxMap.get_ErrorMsg(Int32 errorCode)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override string get_ErrorMsg(int errorCode)
        {
            // Maps errorCode to a message through the delegate, the base call or the behavior,
            // after reporting the code to the observer.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String>(this.get_ErrorMsg);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), errorCode);
            }
            // ErrorMsgGetInt32 lets a test return fixed text for any code, such as a message for
            // code 1, without consulting the control.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String> handler = this.ErrorMsgGetInt32;
            if ((handler != null))
            {
                return handler(errorCode);
            }
            if (this.___callBase)
            {
                // Reached only with ___callBase true, so the real control produces the message
                // text for the code.
                return base.get_ErrorMsg(errorCode);
            }
            else
            {
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.String>(this, "get_ErrorMsg");
            }
        }
        /// <summary>Sets the stub of AxMap.get_GetObject(Int32 layerHandle)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override object get_GetObject(int layerHandle)
        {
            // Returns an untyped object for layerHandle, so whoever supplies it, delegate or base,
            // determines its runtime type.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Object> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Object>(this.get_GetObject);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), layerHandle);
            }
            // GetObjectGetInt32 may return any object, and callers that cast the result must match
            // whatever the delegate returns.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Object> handler = this.GetObjectGetInt32;
            if ((handler != null))
            {
                return handler(layerHandle);
            }
            if (this.___callBase)
            {
                return base.get_GetObject(layerHandle);
            }
            else
            {
                // Under a default-value behavior this returns null, since the declared type is
                // object.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Object>(this, "get_GetObject");
            }
        }
        /// <summary>Sets the stub of AxMap.get_Image(Int32 layerHandle)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override global::MapWinGIS.Image get_Image(int layerHandle)
        {
            // Same path as get_GetObject, but typed as a MapWinGIS Image.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::MapWinGIS.Image> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::MapWinGIS.Image>(this.get_Image);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), layerHandle);
            }
            // ImageGetInt32 supplies the Image for a handle when set, bypassing the control's
            // layer lookup.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::MapWinGIS.Image> handler = this.ImageGetInt32;
            if ((handler != null))
            {
                return handler(layerHandle);
            }
            if (this.___callBase)
            {
                return base.get_Image(layerHandle);
            }
            else
            {
                // A default-value behavior gives null for this Image, so callers get no image
                // object on this path.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Image>(this, "get_Image");
            }
        }
        /// <summary>Sets the stub of AxMap.get_LayerDescription(Int32 layerHandle)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override string get_LayerDescription(int layerHandle)
        {
            // Reports layerHandle, then takes the description from LayerDescriptionGetInt32, the
            // base call or the behavior.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String>(this.get_LayerDescription);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), layerHandle);
            }
            // A set delegate answers every handle, including ones the real control has no layer
            // for.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.String> handler = this.LayerDescriptionGetInt32;
            if ((handler != null))
            {
                return handler(layerHandle);
            }
            if (this.___callBase)
            {
                return base.get_LayerDescription(layerHandle);
            }
            else
            {
                // As with the other string getters, a default-value behavior returns null rather
                // than an empty string.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.String>(this, "get_LayerDescription");
            }
        }
        /// <summary>Sets the stub of AxMap.get_LayerDynamicVisibility(Int32 layerHandle)</summary>
        [global::System.Diagnostics.DebuggerHidden()]
        public override bool get_LayerDynamicVisibility(int layerHandle)
        {
            // Returns the dynamic-visibility flag for layerHandle through the same observer,
            // delegate and fallback sequence.
            Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean>(this.get_LayerDynamicVisibility);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), ((global::System.Delegate)(callback)), layerHandle);
            }
            // LayerDynamicVisibilityGetInt32 lets a test report true or false per handle without
            // touching the control.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Int32, global::System.Boolean> handler = this.LayerDynamicVisibilityGetInt32;
            if ((handler != null))
            {
                return handler(layerHandle);
            }
            if (this.___callBase)
            {
                return base.get_LayerDynamicVisibility(layerHandle);
            }
            else
            {
                // Last fallback: a default-value behavior returns false for this flag.
                return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::System.Boolean>(this, "get_LayerDynamicVisibility");
            }
        }
    }
}
