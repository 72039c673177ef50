/*
 * Overrides a set of AxMap properties and methods so a test can replace each one with a delegate,
 * watch calls through an observer, or let the call reach the real map control. Every member uses
 * the same order: report the call to the instance observer if one is attached, then run that
 * member's own delegate field if it is set, otherwise call the AxMap base member when ___callBase
 * is true, and otherwise let InstanceBehavior produce the result. The observer step only reports
 * the call and does not change what is returned. Every property accessor except the ShapeEditor
 * getter first calls an AttachBackingFieldTo method for its property.
 */
namespace AxMapWinGIS.Fakes
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Windows.Forms;
    using global::System.Drawing;
    using global::System.ComponentModel;
    using global::MapWinGIS;
    using global::Microsoft.QualityTools.Testing.Fakes;
    
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub {
        /// <summary>Sets the stub of AxMap.ScalebarUnits</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override global::MapWinGIS.tkScalebarUnits ScalebarUnits
        {
            // Reading ScalebarUnits takes its value from one of three sources, checked in a fixed
            // order: the ScalebarUnitsGet delegate, then the real AxMap property when ___callBase
            // is set, and only then InstanceBehavior.
            get
            {
                // The attach call comes before the observer and before the delegate lookup, so it
                // runs on every read, even when a delegate later supplies the value.
                this.AttachBackingFieldToScalebarUnits();
                // The observer is read through the IStubObservable interface. When it is null, no
                // call is reported and no binding delegate is built, so unobserved reads skip that
                // cost.
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // BindProperty returns a Func bound to the ScalebarUnits getter of this
                    // instance. The true argument selects the getter; the setter below passes
                    // false for the same property. The observer gets this delegate as the identity
                    // of the member that was entered.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkScalebarUnits> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkScalebarUnits>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkScalebarUnits>), this, typeof(global::AxMapWinGIS.AxMap), "ScalebarUnits", true, typeof(global::MapWinGIS.tkScalebarUnits))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // Copying the delegate field into a local means the null check and the call use
                // the same reference. A test that clears ScalebarUnitsGet between the two steps
                // therefore cannot cause a call through null.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkScalebarUnits> fh1 = this.ScalebarUnitsGet;
                // A set delegate takes priority over ___callBase, so installing one fully detaches
                // this read from the real control.
                if ((fh1 != null))
                {
                    // Example: with ScalebarUnitsGet returning one fixed unit, that unit is
                    // returned even when ___callBase is true, and base.ScalebarUnits is never
                    // read.
                    return fh1();
                }
                else
                {
                    // Reached only when no getter delegate is installed; the ___callBase flag then
                    // chooses between the real control and InstanceBehavior.
                    if (this.___callBase)
                    {
                        // This reads the real AxMap ScalebarUnits, so any setup the underlying
                        // control needs applies here.
                        return base.ScalebarUnits;
                    }
                    else
                    {
                        // Last resort. InstanceBehavior receives the accessor name
                        // get_ScalebarUnits rather than the bare property name, and it alone
                        // decides the returned enum value.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.tkScalebarUnits>(this, "get_ScalebarUnits");
                    }
                }
            }
            // Writing follows the same order as reading but looks up
            // ScalebarUnitsSettkScalebarUnits, so the getter and the setter can be replaced
            // independently of each other.
            set
            {
                // Same attach step as the getter, again placed before the observer so it runs on
                // every assignment.
                this.AttachBackingFieldToScalebarUnits();
                // As on the read path, a null observer means the assignment is not reported
                // anywhere.
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // Here BindProperty gets false, which picks the setter, and Enter below also
                    // receives the incoming value so the observer can see what was assigned.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkScalebarUnits> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkScalebarUnits>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkScalebarUnits>), this, typeof(global::AxMapWinGIS.AxMap), "ScalebarUnits", false, typeof(global::MapWinGIS.tkScalebarUnits))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // Held in a local for the same reason as the getter: the checked reference is the
                // one that is invoked.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkScalebarUnits> fh1 = this.ScalebarUnitsSettkScalebarUnits;
                if ((fh1 != null))
                {
                    // When this delegate handles the set, base.ScalebarUnits is not touched.
                    // Example: with only this delegate installed and ___callBase true, an
                    // assignment runs the delegate, and a later read still returns the control's
                    // unchanged value through base.
                    fh1(value);
                }
                else
                {
                    // With no set delegate, ___callBase decides whether the assignment reaches the
                    // real control at all.
                    if (this.___callBase)
                    {
                        // The only branch in this setter that changes the real control's scale bar
                        // units.
                        base.ScalebarUnits = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ScalebarUnits");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.ScalebarVisible</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool ScalebarVisible
        {
            // Same three-step lookup as ScalebarUnits, with ScalebarVisibleGet as the replacement
            // delegate and a bool result.
            get
            {
                // The attach step for ScalebarVisible runs first on every read, exactly as for
                // ScalebarUnits.
                this.AttachBackingFieldToScalebarVisible();
                // No observer means no reporting; the value lookup below is the same either way.
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The getter flag true and typeof(bool) go to BindProperty together with the
                    // name ScalebarVisible, matching the declared property.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ScalebarVisible", true, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // Reading the field once keeps the check and the call on one reference even if a
                // test reassigns ScalebarVisibleGet meanwhile.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> fh1 = this.ScalebarVisibleGet;
                if ((fh1 != null))
                {
                    // Example: a test that sets ScalebarVisibleGet to () => false gets false here
                    // on every read, whatever the control itself holds.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Used only with no delegate and ___callBase true, so the real scale bar
                        // visibility is reported.
                        return base.ScalebarVisible;
                    }
                    else
                    {
                        // With no delegate and ___callBase false, the bool comes from
                        // InstanceBehavior under the name get_ScalebarVisible.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_ScalebarVisible");
                    }
                }
            }
            // The setter looks up ScalebarVisibleSetBoolean; the type suffix in the field name
            // keeps it apart from the getter field ScalebarVisibleGet.
            set
            {
                // Attach runs before the observer on the write path too.
                this.AttachBackingFieldToScalebarVisible();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The false flag selects the setter, and the assigned bool is passed to Enter
                    // along with the bound delegate.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "ScalebarVisible", false, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // The checked and invoked delegate are the same reference because of this local
                // copy.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> fh1 = this.ScalebarVisibleSetBoolean;
                if ((fh1 != null))
                {
                    // A set delegate swallows the assignment: the control's real visibility stays
                    // as it was unless the delegate itself changes it.
                    fh1(value);
                }
                else
                {
                    // When ___callBase is false and no delegate is set, the assigned value is
                    // dropped: the void-result call below receives only the stub and the name
                    // set_ScalebarVisible.
                    if (this.___callBase)
                    {
                        // Passes the assignment to the real control only when no set delegate
                        // exists and ___callBase is true.
                        base.ScalebarVisible = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ScalebarVisible");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SendMouseDown</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SendMouseDown
        {
            // SendMouseDown reads in the same order as the other bool properties; setting
            // SendMouseDownGet forces the flag without touching the control.
            get
            {
                // The SendMouseDown attach step precedes everything else in this getter.
                this.AttachBackingFieldToSendMouseDown();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // Binds the SendMouseDown getter for the observer; this work happens only when
                    // an observer exists.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendMouseDown", true, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // A single read of SendMouseDownGet, so the null check and the call below agree.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> fh1 = this.SendMouseDownGet;
                if ((fh1 != null))
                {
                    // Example: with SendMouseDownGet set to () => true, code under test that
                    // checks this flag always sees true.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Reads the real control's flag when no delegate is installed and
                        // ___callBase is true.
                        return base.SendMouseDown;
                    }
                    else
                    {
                        // Otherwise InstanceBehavior supplies the bool, keyed by
                        // get_SendMouseDown.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_SendMouseDown");
                    }
                }
            }
            // The setter uses SendMouseDownSetBoolean, separate from the getter delegate, so
            // replacing one leaves the other on its fallback path.
            set
            {
                // Attach first, matching the getter.
                this.AttachBackingFieldToSendMouseDown();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The setter binding differs from the getter only in the false flag and the
                    // Action type; the assigned value is passed to Enter as well.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendMouseDown", false, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // Local copy of the set delegate, read once.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> fh1 = this.SendMouseDownSetBoolean;
                if ((fh1 != null))
                {
                    // Handled entirely by the delegate; base.SendMouseDown is not assigned on this
                    // path.
                    fh1(value);
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Reaches the real control only with no set delegate and ___callBase true.
                        base.SendMouseDown = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_SendMouseDown");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SendMouseMove</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SendMouseMove
        {
            // SendMouseMove uses the same read order: SendMouseMoveGet, then the base property
            // when ___callBase is set, then InstanceBehavior.
            get
            {
                // Attach for SendMouseMove runs before the observer on every read.
                this.AttachBackingFieldToSendMouseMove();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The bound getter delegate is only built for an attached observer; a null
                    // observer skips this line.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendMouseMove", true, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // The field is read once so a concurrent reassignment cannot make the invoked
                // delegate differ from the checked one.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> fh1 = this.SendMouseMoveGet;
                if ((fh1 != null))
                {
                    // A configured getter overrides both ___callBase and InstanceBehavior for this
                    // property.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Real control value, reached with no delegate and ___callBase true.
                        return base.SendMouseMove;
                    }
                    else
                    {
                        // InstanceBehavior gets the accessor name get_SendMouseMove and determines
                        // the bool returned.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_SendMouseMove");
                    }
                }
            }
            // Assignments look up SendMouseMoveSetBoolean first; the getter delegate plays no part
            // here.
            set
            {
                // Attach step, before the observer, as in every property accessor except the
                // ShapeEditor getter.
                this.AttachBackingFieldToSendMouseMove();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The observer receives the setter binding and the new value, in that order.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendMouseMove", false, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // Same single-read pattern for the set delegate.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> fh1 = this.SendMouseMoveSetBoolean;
                if ((fh1 != null))
                {
                    // Example: a delegate that stores value into a test variable captures each
                    // assignment, while the control's own flag stays unchanged.
                    fh1(value);
                }
                else
                {
                    // Without a set delegate, ___callBase chooses between the real setter and a
                    // void InstanceBehavior call that does not receive the value.
                    if (this.___callBase)
                    {
                        // Only this branch changes the real SendMouseMove flag.
                        base.SendMouseMove = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_SendMouseMove");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SendMouseUp</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SendMouseUp
        {
            // SendMouseUp reading follows the same order, with SendMouseUpGet as the first source.
            get
            {
                // Attach runs first for SendMouseUp.
                this.AttachBackingFieldToSendMouseUp();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // Getter binding for the observer, built only when one is attached.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendMouseUp", true, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // The delegate field is read once into a local before use.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> fh1 = this.SendMouseUpGet;
                if ((fh1 != null))
                {
                    // The delegate's result is returned directly, bypassing the control.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Real control value when no delegate exists and ___callBase is true.
                        return base.SendMouseUp;
                    }
                    else
                    {
                        // Fallback keyed by get_SendMouseUp.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_SendMouseUp");
                    }
                }
            }
            // Writing uses SendMouseUpSetBoolean, independent of the getter delegate.
            set
            {
                // Attach precedes the observer on assignment.
                this.AttachBackingFieldToSendMouseUp();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The false flag picks the setter for the observer's bound delegate.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendMouseUp", false, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // Single read of the set delegate.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> fh1 = this.SendMouseUpSetBoolean;
                if ((fh1 != null))
                {
                    // Example: with both SendMouseUpGet and SendMouseUpSetBoolean backed by one
                    // test variable, a set followed by a get returns the value just assigned; with
                    // only this set delegate, a later get falls through to base or
                    // InstanceBehavior instead.
                    fh1(value);
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Forwards the assignment to the real control only on the ___callBase
                        // path.
                        base.SendMouseUp = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_SendMouseUp");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SendOnDrawBackBuffer</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SendOnDrawBackBuffer
        {
            // SendOnDrawBackBuffer reads in the same order, starting with SendOnDrawBackBufferGet.
            get
            {
                // Attach for SendOnDrawBackBuffer happens before any other work on read.
                this.AttachBackingFieldToSendOnDrawBackBuffer();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // Observer binding for the getter, created only with an observer present.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendOnDrawBackBuffer", true, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // One read of the delegate field.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> fh1 = this.SendOnDrawBackBufferGet;
                if ((fh1 != null))
                {
                    // A configured delegate fixes what code under test sees for this flag.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Reads the real control's flag on the ___callBase path.
                        return base.SendOnDrawBackBuffer;
                    }
                    else
                    {
                        // InstanceBehavior decides the bool for get_SendOnDrawBackBuffer.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_SendOnDrawBackBuffer");
                    }
                }
            }
            // Assignments try SendOnDrawBackBufferSetBoolean first.
            set
            {
                // Attach precedes the observer here as well.
                this.AttachBackingFieldToSendOnDrawBackBuffer();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The observer receives the setter binding plus the incoming bool.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendOnDrawBackBuffer", false, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // Set delegate read once.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> fh1 = this.SendOnDrawBackBufferSetBoolean;
                if ((fh1 != null))
                {
                    // The delegate alone handles the assignment; base is not touched.
                    fh1(value);
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Real control updated only when there is no delegate and ___callBase is
                        // true.
                        base.SendOnDrawBackBuffer = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_SendOnDrawBackBuffer");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SendSelectBoxDrag</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SendSelectBoxDrag
        {
            // SendSelectBoxDrag reads in the same order, starting with SendSelectBoxDragGet.
            get
            {
                // Attach runs first for SendSelectBoxDrag.
                this.AttachBackingFieldToSendSelectBoxDrag();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // Getter binding passed to the observer only when one is attached.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendSelectBoxDrag", true, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // Single read of the getter delegate.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> fh1 = this.SendSelectBoxDragGet;
                if ((fh1 != null))
                {
                    // The delegate's value wins over the real control.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Reads the real control's flag when falling back with ___callBase true.
                        return base.SendSelectBoxDrag;
                    }
                    else
                    {
                        // InstanceBehavior supplies the bool for get_SendSelectBoxDrag.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_SendSelectBoxDrag");
                    }
                }
            }
            // Assignments look up SendSelectBoxDragSetBoolean first.
            set
            {
                // Attach before observer on write.
                this.AttachBackingFieldToSendSelectBoxDrag();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The setter binding and the new value go to the observer.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendSelectBoxDrag", false, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // Set delegate read once into a local.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> fh1 = this.SendSelectBoxDragSetBoolean;
                if ((fh1 != null))
                {
                    // Only the delegate sees the assigned value on this path.
                    fh1(value);
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Forwards to the real control on the ___callBase path.
                        base.SendSelectBoxDrag = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_SendSelectBoxDrag");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SendSelectBoxFinal</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SendSelectBoxFinal
        {
            // SendSelectBoxFinal reads in the same order, with SendSelectBoxFinalGet first.
            get
            {
                // Attach step for SendSelectBoxFinal, first on every read.
                this.AttachBackingFieldToSendSelectBoxFinal();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // Observer binding for the getter, built only with an observer attached.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendSelectBoxFinal", true, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // Getter delegate read once.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> fh1 = this.SendSelectBoxFinalGet;
                if ((fh1 != null))
                {
                    // A set delegate decides the flag, ignoring ___callBase.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Real control value on the ___callBase path.
                        return base.SendSelectBoxFinal;
                    }
                    else
                    {
                        // InstanceBehavior result keyed by get_SendSelectBoxFinal.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "get_SendSelectBoxFinal");
                    }
                }
            }
            // Assignments try SendSelectBoxFinalSetBoolean before any fallback.
            set
            {
                // Attach precedes the observer.
                this.AttachBackingFieldToSendSelectBoxFinal();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // Setter binding plus the incoming value for the observer.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "SendSelectBoxFinal", false, typeof(bool))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, value);
                }
                // Set delegate read once.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> fh1 = this.SendSelectBoxFinalSetBoolean;
                if ((fh1 != null))
                {
                    // The delegate handles the assignment in place of the control.
                    fh1(value);
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Real control assigned only on the ___callBase path.
                        base.SendSelectBoxFinal = value;
                    }
                    else
                    {
                        ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "set_SendSelectBoxFinal");
                    }
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SerializeLayer(Int32 layerHandle)</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string SerializeLayer(int layerHandle)
        {
            // Methods have no attach step and begin directly with the observer check.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer1 != null))
            {
                // Instead of BindProperty, the observer's hook is a delegate to this same
                // SerializeLayer override, and layerHandle is cast to object for Enter.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> hook1 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string>(this.SerializeLayer);
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, ((object)(layerHandle)));
            }
            // The field name SerializeLayerInt32 carries the parameter type, which keeps it apart
            // from any other SerializeLayer overload.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> fh1 = this.SerializeLayerInt32;
            if ((fh1 != null))
            {
                // The argument reaches the delegate unchanged; for example, with
                // SerializeLayerInt32 = h => "layer" + h, a call with 3 returns "layer3".
                return fh1(layerHandle);
            }
            else
            {
                if (this.___callBase)
                {
                    // Calls the real control's serialization for this handle on the ___callBase
                    // path.
                    return base.SerializeLayer(layerHandle);
                }
                else
                {
                    // For methods InstanceBehavior receives the plain name SerializeLayer, with no
                    // get_ prefix, and decides the string returned.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, string>(this, "SerializeLayer");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SerializeMapState(Boolean relativePaths, String basePath)</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string SerializeMapState(bool relativePaths, string basePath)
        {
            // SerializeMapState takes the same route as SerializeLayer, with two arguments.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer1 != null))
            {
                // Both arguments are cast to object and passed to Enter in declaration order,
                // relativePaths before basePath.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool, string, string> hook1 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool, string, string>(this.SerializeMapState);
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, ((object)(relativePaths)), ((object)(basePath)));
            }
            // The delegate field name lists both parameter types, Boolean then String.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool, string, string> fh1 = this.SerializeMapStateBooleanString;
            if ((fh1 != null))
            {
                // Both arguments are forwarded to the delegate exactly as received, including a
                // null basePath.
                return fh1(relativePaths, basePath);
            }
            else
            {
                if (this.___callBase)
                {
                    // The real control serializes the map state only on the ___callBase path.
                    return base.SerializeMapState(relativePaths, basePath);
                }
                else
                {
                    // InstanceBehavior decides the string under the name SerializeMapState.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, string>(this, "SerializeMapState");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SetDrawingLayerVisible(Int32 layerHandle, Boolean visible)</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override void SetDrawingLayerVisible(int layerHandle, bool visible)
        {
            // SetDrawingLayerVisible returns nothing, so every path below ends without a value.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer1 != null))
            {
                // The hook is an Action rather than a Func because the method is void; both
                // arguments are cast to object for Enter.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> hook1 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool>(this.SetDrawingLayerVisible);
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, ((object)(layerHandle)), ((object)(visible)));
            }
            // Delegate field read once, keyed by the Int32 and Boolean parameter types.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> fh1 = this.SetDrawingLayerVisibleInt32Boolean;
            if ((fh1 != null))
            {
                // Example: a delegate that stores both arguments lets a test check that handle 2
                // was hidden by finding (2, false) after the call, with the real control
                // untouched.
                fh1(layerHandle, visible);
            }
            else
            {
                // Without a delegate and with ___callBase false, neither argument is passed on;
                // the void-result call gets only the method name.
                if (this.___callBase)
                {
                    // Only this branch changes drawing layer visibility on the real control.
                    base.SetDrawingLayerVisible(layerHandle, visible);
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "SetDrawingLayerVisible");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SetGeographicExtents(Extents pVal)</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SetGeographicExtents(global::MapWinGIS.Extents pVal)
        {
            // SetGeographicExtents follows the same method route with a single Extents argument
            // and a bool result.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer1 != null))
            {
                // pVal is already a reference, so the cast to object for Enter does not box it.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents, bool> hook1 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents, bool>(this.SetGeographicExtents);
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, ((object)(pVal)));
            }
            // Field named by the parameter type, Extents.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents, bool> fh1 = this.SetGeographicExtentsExtents;
            if ((fh1 != null))
            {
                // The delegate receives the same Extents reference and its bool is returned as is.
                return fh1(pVal);
            }
            else
            {
                if (this.___callBase)
                {
                    // Hands the extents to the real control on the ___callBase path and returns
                    // its result.
                    return base.SetGeographicExtents(pVal);
                }
                else
                {
                    // Fallback result keyed by the name SetGeographicExtents.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "SetGeographicExtents");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SetGeographicExtents2(Double xLongitude, Double yLatitude, Double widthKilometers)</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SetGeographicExtents2(double xLongitude, double yLatitude, double widthKilometers)
        {
            // SetGeographicExtents2 follows the same route with three double arguments.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer1 != null))
            {
                // Each double is boxed to object and passed to Enter in parameter order:
                // longitude, latitude, width.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, bool> hook1 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, bool>(this.SetGeographicExtents2);
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, ((object)(xLongitude)), ((object)(yLatitude)), ((object)(widthKilometers)));
            }
            // The field name lists the three parameter types in order.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, bool> fh1 = this.SetGeographicExtents2DoubleDoubleDouble;
            if ((fh1 != null))
            {
                // Example: with a delegate returning widthKilometers > 0, a call with (10, 20, 5)
                // returns true and a call with width 0 returns false.
                return fh1(xLongitude, yLatitude, widthKilometers);
            }
            else
            {
                if (this.___callBase)
                {
                    // Passes all three values to the real control only on the ___callBase path.
                    return base.SetGeographicExtents2(xLongitude, yLatitude, widthKilometers);
                }
                else
                {
                    // InstanceBehavior decides the bool under SetGeographicExtents2.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "SetGeographicExtents2");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SetImageLayerColorScheme(Int32 layerHandle, Object colorScheme)</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool SetImageLayerColorScheme(int layerHandle, object colorScheme)
        {
            // SetImageLayerColorScheme follows the same method route, taking a layer handle and an
            // untyped color scheme.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer1 != null))
            {
                // layerHandle is boxed, while colorScheme is already object and goes to Enter as
                // is.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object, bool> hook1 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object, bool>(this.SetImageLayerColorScheme);
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, ((object)(layerHandle)), colorScheme);
            }
            // Field keyed by Int32 and Object parameter types.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object, bool> fh1 = this.SetImageLayerColorSchemeInt32Object;
            if ((fh1 != null))
            {
                // The color scheme object is forwarded untouched, so the delegate must do any type
                // checks it needs.
                return fh1(layerHandle, colorScheme);
            }
            else
            {
                if (this.___callBase)
                {
                    // Real control call on the ___callBase path.
                    return base.SetImageLayerColorScheme(layerHandle, colorScheme);
                }
                else
                {
                    // Fallback bool keyed by SetImageLayerColorScheme.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, bool>(this, "SetImageLayerColorScheme");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.SetLatitudeLongitude(Double latitude, Double longitude)</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override void SetLatitudeLongitude(double latitude, double longitude)
        {
            // SetLatitudeLongitude is void, so it follows the same shape as
            // SetDrawingLayerVisible.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if ((observer1 != null))
            {
                // An Action hook with both doubles boxed, latitude first and longitude second.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double> hook1 = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double>(this.SetLatitudeLongitude);
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1, ((object)(latitude)), ((object)(longitude)));
            }
            // Delegate field read once; the name lists both double parameters.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double> fh1 = this.SetLatitudeLongitudeDoubleDouble;
            if ((fh1 != null))
            {
                // Arguments keep their order, so a delegate written as (lat, lon) receives
                // latitude first.
                fh1(latitude, longitude);
            }
            else
            {
                // With no delegate, ___callBase decides whether the real control moves or
                // InstanceBehavior's void handler runs.
                if (this.___callBase)
                {
                    // The only branch that changes the real control's position.
                    base.SetLatitudeLongitude(latitude, longitude);
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.VoidResult<StubAxMap>(this, "SetLatitudeLongitude");
                }
            }
        }
        
        /// <summary>Sets the stub of AxMap.ShapeEditor</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override global::MapWinGIS.ShapeEditor ShapeEditor
        {
            // ShapeEditor has only a getter in this stub and, unlike the other property accessors
            // here, makes no attach call before the observer check.
            get
            {
                // A null observer skips reporting; the lookup below runs either way.
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer1 = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if ((observer1 != null))
                {
                    // The true flag binds the ShapeEditor getter, with the MapWinGIS.ShapeEditor
                    // type passed alongside the name.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.ShapeEditor> hook1 = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.ShapeEditor>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.ShapeEditor>), this, typeof(global::AxMapWinGIS.AxMap), "ShapeEditor", true, typeof(global::MapWinGIS.ShapeEditor))));
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver)(observer1)).Enter(typeof(global::AxMapWinGIS.AxMap), hook1);
                }
                // Single read of ShapeEditorGet so the checked and called delegate are the same.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.ShapeEditor> fh1 = this.ShapeEditorGet;
                if ((fh1 != null))
                {
                    // A delegate can hand back any ShapeEditor instance, including null, and it is
                    // returned without checks.
                    return fh1();
                }
                else
                {
                    if (this.___callBase)
                    {
                        // Returns the real control's ShapeEditor on the ___callBase path.
                        return base.ShapeEditor;
                    }
                    else
                    {
                        // InstanceBehavior decides the ShapeEditor returned, keyed by
                        // get_ShapeEditor.
                        return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)(this)).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.ShapeEditor>(this, "get_ShapeEditor");
                    }
                }
            }
        }
    }
}
