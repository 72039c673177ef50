/*
 * Lets tests replace or watch selected members of AxMapWinGIS.AxMap: StartNewBoundShapeEx, Undo,
 * ToString, and a set of text, tile, cursor, panning, zoom-bar, version and undo-list properties.
 * Each override runs the same chain. First it reports the call to the instance observer if one is
 * set. Then it runs the member's own stub delegate if a test has assigned one, otherwise calls the
 * AxMap implementation when ___callBase is true, and otherwise lets the stub's InstanceBehavior
 * produce the result. The observer, ___callBase and InstanceBehavior are shared by all these
 * members, while each member reads only its own delegate, so tests can configure members one at a
 * time.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System;


    /// <summary>
    /// Stub type of AxMapWinGIS.AxMap
    /// </summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>
        /// Sets the stub of AxMap.StartNewBoundShapeEx(Int32 layerHandle)
        /// </summary>
        public override bool StartNewBoundShapeEx(int layerHandle)
        {
            // The observer is read once into a local, so the null check and the Enter call below
            // both work on the same reference even if the observable's property is reassigned in
            // between.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // With no observer attached, nothing is recorded and the call costs only this null
            // check before the stub logic runs.
            if (observer != null)
            {
                // The delegate is made from this virtual method on this instance, so invoking it
                // later dispatches back into this override and its whole chain, not directly into
                // AxMap's implementation.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> enterDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool>(this.StartNewBoundShapeEx);
                // Enter gets the declaring type, the bound method and the layer handle, so an
                // observer can log which member ran with which argument; it happens before any
                // branch below, so the call is recorded even when a stub delegate or the base
                // answers it.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, layerHandle);
            }
            // Copying the field into a local means the delegate that passed the null check is
            // exactly the one invoked, even if a test swaps the field concurrently.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> stubDelegate = this.StartNewBoundShapeExInt32;
            if (stubDelegate != null)
            {
                // A stub delegate wins over both the base call and the behavior: with
                // StartNewBoundShapeExInt32 set to h => h > 0, a call with 3 returns true and a
                // call with 0 returns false, and AxMap's implementation never runs.
                return stubDelegate(layerHandle);
            }
            // ___callBase is consulted only when no delegate is assigned; when true, this member
            // behaves like a real AxMap.
            if (this.___callBase)
            {
                // The layer handle is passed to AxMap unchanged and its result is returned as is.
                return base.StartNewBoundShapeEx(layerHandle);
            }
            else
            {
                // With no delegate and no base call, the configured instance behavior supplies the
                // value, keyed by the stub type and the member name; depending on that behavior
                // this may be a default value or an exception.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "StartNewBoundShapeEx");
            }
        }
        
        /// <summary>
        /// Gets or sets the instance Text. Backing field property.
        /// </summary>
        public override string Text
        {
            // The getter runs the same chain as the methods, but the observer receives a delegate
            // built by BindProperty, because C# cannot name a property accessor directly as a
            // method group.
            get
            {
                // AttachBackingFieldToText is called first in both accessors, before the observer,
                // delegate or base is reached, so it runs on every access whichever branch finally
                // answers.
                this.AttachBackingFieldToText();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    // BindProperty builds a Func<string> bound to Text as declared on AxHost; true
                    // selects the getter here, while the setter below passes false with an
                    // Action<string>.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string>), this, typeof(global::System.Windows.Forms.AxHost), "Text", true, typeof(string))));
                    // The reported declaring type is AxHost, not AxMap, matching the type given to
                    // BindProperty for Text.
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), enterDelegate);
                }
                // TextGet only replaces reads; writes are governed separately by TextSetString.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string> stubDelegate = this.TextGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    // Reads the inherited Text from the control, so the value reflects what the
                    // base holds rather than anything a stub setter received.
                    return base.Text;
                }
                else
                {
                    // The name get_Text is the accessor's own name, which lets the behavior tell
                    // the getter apart from the setter.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, string>(this, "get_Text");
                }
            }
            // The setter mirrors the getter step for step, passing the incoming value to the
            // observer, the delegate and the base.
            set
            {
                // Attaching in the setter as well means the attach step runs whether Text is first
                // read or first written.
                this.AttachBackingFieldToText();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string>), this, typeof(global::System.Windows.Forms.AxHost), "Text", false, typeof(string))));
                    // The new value goes to Enter, so an observer sees what was being assigned and
                    // not only that an assignment happened.
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), enterDelegate, value);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string> stubDelegate = this.TextSetString;
                if (stubDelegate != null)
                {
                    stubDelegate(value);
                    // Returning here means a stubbed setter never reaches AxHost's Text, so the
                    // control's own value is left as it was.
                    return;
                }
                if (this.___callBase)
                {
                    // Only with ___callBase true and no TextSetString does the assignment reach
                    // the real control.
                    base.Text = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_Text");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the instance TileProvider. Backing field property.
        /// </summary>
        public override global::MapWinGIS.tkTileProvider TileProvider
        {
            // TileProvider follows the Text pattern, except that AxMap is named as the declaring
            // type and MapWinGIS.tkTileProvider as the property type.
            get
            {
                // As with Text, the attach call comes first, so it takes effect even when
                // TileProviderGet answers the read.
                this.AttachBackingFieldToTileProvider();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    // True asks BindProperty for the getter of AxMap.TileProvider, typed as a Func
                    // returning the enum.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkTileProvider> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkTileProvider>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkTileProvider>), this, typeof(global::AxMapWinGIS.AxMap), "TileProvider", true, typeof(global::MapWinGIS.tkTileProvider))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // TileProviderGet and TileProviderSettkTileProvider are separate fields, so a test
                // can stub reads while writes still go to the base or the behavior.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkTileProvider> stubDelegate = this.TileProviderGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    return base.TileProvider;
                }
                else
                {
                    // The enum result comes from the behavior; under a default-value behavior this
                    // is default(tkTileProvider), the enum's zero value.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.tkTileProvider>(this, "get_TileProvider");
                }
            }
            set
            {
                // The setter repeats the attach call so the ordering matches the getter.
                this.AttachBackingFieldToTileProvider();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkTileProvider> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkTileProvider>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkTileProvider>), this, typeof(global::AxMapWinGIS.AxMap), "TileProvider", false, typeof(global::MapWinGIS.tkTileProvider))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, value);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkTileProvider> stubDelegate = this.TileProviderSettkTileProvider;
                if (stubDelegate != null)
                {
                    // The delegate receives the enum value as assigned, with no range check, so a
                    // test can pass any tkTileProvider value, named or not.
                    stubDelegate(value);
                    // Returning stops the value reaching AxMap.TileProvider; a later read returns
                    // whatever TileProviderGet or the base gives, not necessarily this value.
                    return;
                }
                if (this.___callBase)
                {
                    // With ___callBase set, the provider change is passed to AxMap's own property.
                    base.TileProvider = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_TileProvider");
                }
            }
        }
        
        /// <summary>
        /// Gets the instance Tiles.
        /// </summary>
        public override global::MapWinGIS.Tiles Tiles
        {
            // Tiles is read-only here and has no backing-field attach step, so the getter goes
            // straight to the observer check.
            get
            {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    // The observer gets a getter bound to AxMap.Tiles, with true selecting the get
                    // accessor.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Tiles> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Tiles>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Tiles>), this, typeof(global::AxMapWinGIS.AxMap), "Tiles", true, typeof(global::MapWinGIS.Tiles))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Tiles> stubDelegate = this.TilesGet;
                if (stubDelegate != null)
                {
                    // A TilesGet delegate lets a test supply its own Tiles object without the base
                    // property being touched.
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    // Only reached when TilesGet is null and ___callBase is true, so AxMap's own
                    // Tiles object is returned.
                    return base.Tiles;
                }
                else
                {
                    // The behavior supplies a Tiles value keyed by get_Tiles; under a
                    // default-value behavior this would be null, which callers must tolerate.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.Tiles>(this, "get_Tiles");
                }
            }
        }
        
        /// <summary>
        /// Sets the stub of AxMap.ToString()
        /// </summary>
        public override string ToString()
        {
            // ToString uses the same chain as the AxMap methods, overriding the inherited Object
            // method on this control.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                // The method group this.ToString dispatches virtually, so the delegate handed to
                // the observer leads back into this override.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string> enterDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string>(this.ToString);
                // Component is reported as the declaring type here, unlike the AxMap members in
                // this file.
                observer.Enter(typeof(global::System.ComponentModel.Component), enterDelegate);
            }
            // ToString01 is the replacement delegate for this parameterless ToString.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string> stubDelegate = this.ToString01;
            if (stubDelegate != null)
            {
                return stubDelegate();
            }
            if (this.___callBase)
            {
                // With ___callBase true, the inherited ToString of the control runs.
                return base.ToString();
            }
            else
            {
                // The behavior result is keyed by ToString, the plain method name, unlike the get_
                // and set_ names used for properties.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, string>(this, "ToString");
            }
        }
        
        /// <summary>
        /// Gets or sets the instance TrapRMouseDown. Backing field property.
        /// </summary>
        public override bool TrapRMouseDown
        {
            // TrapRMouseDown is a bool backing-field property with the same get and set chain as
            // TileProvider, declared on AxMap.
            get
            {
                // The attach step precedes everything, so a read through TrapRMouseDownGet still
                // triggers it.
                this.AttachBackingFieldToTrapRMouseDown();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "TrapRMouseDown", true, typeof(bool))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // Setting TrapRMouseDownGet to () => true makes every read return true regardless
                // of ___callBase or any value assigned earlier.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> stubDelegate = this.TrapRMouseDownGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    return base.TrapRMouseDown;
                }
                else
                {
                    // Under a default-value behavior an unstubbed read yields false, the default
                    // for bool.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_TrapRMouseDown");
                }
            }
            set
            {
                // The setter attaches too, so the attach step runs on whichever accessor is used
                // first.
                this.AttachBackingFieldToTrapRMouseDown();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "TrapRMouseDown", false, typeof(bool))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, value);
                }
                // TrapRMouseDownSetBoolean can capture assigned values for a test to inspect,
                // since nothing else is done with them on that path.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> stubDelegate = this.TrapRMouseDownSetBoolean;
                if (stubDelegate != null)
                {
                    stubDelegate(value);
                    // Returning here keeps a stubbed write away from AxMap.
                    return;
                }
                if (this.___callBase)
                {
                    // The base receives the flag only when no setter delegate is set and
                    // ___callBase is true.
                    base.TrapRMouseDown = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_TrapRMouseDown");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the instance UDCursorHandle. Backing field property.
        /// </summary>
        public override int UDCursorHandle
        {
            // UDCursorHandle is an int backing-field property following the same chain, with AxMap
            // as the declaring type.
            get
            {
                // The attach call runs before the observer in both accessors, as for the other
                // backing-field properties.
                this.AttachBackingFieldToUDCursorHandle();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(global::AxMapWinGIS.AxMap), "UDCursorHandle", true, typeof(int))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // UDCursorHandleGet answers reads ahead of any base value; UDCursorHandleSetInt32
                // handles writes independently.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> stubDelegate = this.UDCursorHandleGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    // The base read returns AxMap's own handle value.
                    return base.UDCursorHandle;
                }
                else
                {
                    // Under a default-value behavior an unstubbed read returns 0.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, int>(this, "get_UDCursorHandle");
                }
            }
            set
            {
                this.AttachBackingFieldToUDCursorHandle();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>), this, typeof(global::AxMapWinGIS.AxMap), "UDCursorHandle", false, typeof(int))));
                    // The observer sees the int being assigned, so handle values set by code under
                    // test can be recorded.
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, value);
                }
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> stubDelegate = this.UDCursorHandleSetInt32;
                if (stubDelegate != null)
                {
                    stubDelegate(value);
                    // A stubbed write ends here, so the base handle does not change.
                    return;
                }
                if (this.___callBase)
                {
                    // The int is passed to AxMap as is, with no check on its value.
                    base.UDCursorHandle = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_UDCursorHandle");
                }
            }
        }
        
        /// <summary>
        /// Sets the stub of AxMap.Undo()
        /// </summary>
        public override void Undo()
        {
            // Undo takes no arguments and returns nothing, so the observer sees only the call and
            // the behavior step uses VoidResult.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (observer != null)
            {
                // The parameterless Action is bound to this override, so invoking it re-enters the
                // full chain.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action enterDelegate = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action(this.Undo);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
            }
            // Undo01 is the replacement delegate for this parameterless Undo.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action stubDelegate = this.Undo01;
            if (stubDelegate != null)
            {
                stubDelegate();
                // With Undo01 assigned, the call stops here and AxMap's Undo is never reached.
                return;
            }
            if (this.___callBase)
            {
                // The base undo runs only when Undo01 is null and ___callBase is true.
                base.Undo();
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "Undo");
            }
        }
        
        /// <summary>
        /// Gets the instance UndoList.
        /// </summary>
        public override global::MapWinGIS.UndoList UndoList
        {
            // UndoList is read-only with no attach step, like Tiles.
            get
            {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.UndoList> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.UndoList>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.UndoList>), this, typeof(global::AxMapWinGIS.AxMap), "UndoList", true, typeof(global::MapWinGIS.UndoList))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // UndoListGet lets a test return a prepared UndoList in place of AxMap's.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.UndoList> stubDelegate = this.UndoListGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    // With ___callBase set, AxMap's own UndoList object is returned.
                    return base.UndoList;
                }
                else
                {
                    // The behavior supplies the UndoList keyed by get_UndoList; under a
                    // default-value behavior this is null.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, global::MapWinGIS.UndoList>(this, "get_UndoList");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the instance UseAlternatePanCursor. Backing field property.
        /// </summary>
        public override bool UseAlternatePanCursor
        {
            // UseAlternatePanCursor is a bool backing-field property with the same ordering as
            // TrapRMouseDown.
            get
            {
                // Attaching first keeps this step ahead of the observer, the delegate and the base
                // on every read.
                this.AttachBackingFieldToUseAlternatePanCursor();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "UseAlternatePanCursor", true, typeof(bool))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // UseAlternatePanCursorGet overrides reads while UseAlternatePanCursorSetBoolean
                // separately controls writes.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> stubDelegate = this.UseAlternatePanCursorGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    return base.UseAlternatePanCursor;
                }
                else
                {
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_UseAlternatePanCursor");
                }
            }
            // The setter follows the getter's order, carrying the bool value through each step.
            set
            {
                this.AttachBackingFieldToUseAlternatePanCursor();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "UseAlternatePanCursor", false, typeof(bool))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, value);
                }
                // A test can assign this delegate to record or ignore writes without reaching
                // AxMap.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> stubDelegate = this.UseAlternatePanCursorSetBoolean;
                if (stubDelegate != null)
                {
                    stubDelegate(value);
                    return;
                }
                if (this.___callBase)
                {
                    // The flag reaches AxMap only on the ___callBase path.
                    base.UseAlternatePanCursor = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_UseAlternatePanCursor");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the instance UseSeamlessPan. Backing field property.
        /// </summary>
        public override bool UseSeamlessPan
        {
            // UseSeamlessPan is another bool backing-field property using the same chain.
            get
            {
                // The attach step comes before any other work here too.
                this.AttachBackingFieldToUseSeamlessPan();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "UseSeamlessPan", true, typeof(bool))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // UseSeamlessPanGet takes priority over ___callBase; with () => false reads return
                // false even if the base value is true.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> stubDelegate = this.UseSeamlessPanGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    return base.UseSeamlessPan;
                }
                else
                {
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, bool>(this, "get_UseSeamlessPan");
                }
            }
            set
            {
                // The setter also attaches first, so a write before any read still triggers it.
                this.AttachBackingFieldToUseSeamlessPan();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "UseSeamlessPan", false, typeof(bool))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, value);
                }
                // UseSeamlessPanSetBoolean intercepts assignments before ___callBase is consulted.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> stubDelegate = this.UseSeamlessPanSetBoolean;
                if (stubDelegate != null)
                {
                    stubDelegate(value);
                    return;
                }
                if (this.___callBase)
                {
                    // Without a setter delegate, the base is updated only when ___callBase is
                    // true.
                    base.UseSeamlessPan = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_UseSeamlessPan");
                }
            }
        }
        
        /// <summary>
        /// Gets the instance VersionNumber.
        /// </summary>
        public override string VersionNumber
        {
            // VersionNumber is read-only with no attach step, so reads go straight to the observer
            // check.
            get
            {
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string>), this, typeof(global::AxMapWinGIS.AxMap), "VersionNumber", true, typeof(string))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // VersionNumberGet lets a test fix the reported version string independently of
                // the base.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string> stubDelegate = this.VersionNumberGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    // With ___callBase set, AxMap's own version string is returned unchanged.
                    return base.VersionNumber;
                }
                else
                {
                    // Under a default-value behavior an unstubbed read returns null for this
                    // string.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, string>(this, "get_VersionNumber");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the instance ZoomBarMaxZoom. Backing field property.
        /// </summary>
        public override int ZoomBarMaxZoom
        {
            // ZoomBarMaxZoom is an int backing-field property paired with ZoomBarMinZoom below;
            // each has its own delegates, so the two can be stubbed separately.
            get
            {
                // The attach call precedes the observer, matching the other backing-field
                // properties.
                this.AttachBackingFieldToZoomBarMaxZoom();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBarMaxZoom", true, typeof(int))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // With ZoomBarMaxZoomGet set to () => 18 and ZoomBarMinZoomGet unset with
                // ___callBase false, max reads 18 while min comes from the behavior; nothing here
                // checks that min stays below max.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> stubDelegate = this.ZoomBarMaxZoomGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    // The base read returns AxMap's own maximum.
                    return base.ZoomBarMaxZoom;
                }
                else
                {
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, int>(this, "get_ZoomBarMaxZoom");
                }
            }
            set
            {
                // The setter attaches first as well.
                this.AttachBackingFieldToZoomBarMaxZoom();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBarMaxZoom", false, typeof(int))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, value);
                }
                // ZoomBarMaxZoomSetInt32 intercepts writes before the base or the behavior can see
                // them.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> stubDelegate = this.ZoomBarMaxZoomSetInt32;
                if (stubDelegate != null)
                {
                    stubDelegate(value);
                    // A stubbed write stops here, so AxMap's maximum is left unchanged.
                    return;
                }
                if (this.___callBase)
                {
                    // The value reaches AxMap unchanged; this code does not compare it with the
                    // minimum.
                    base.ZoomBarMaxZoom = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ZoomBarMaxZoom");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the instance ZoomBarMinZoom. Backing field property.
        /// </summary>
        public override int ZoomBarMinZoom
        {
            // ZoomBarMinZoom mirrors ZoomBarMaxZoom, using its own Get and SetInt32 delegates.
            get
            {
                // The attach step runs first, as in the other backing-field properties.
                this.AttachBackingFieldToZoomBarMinZoom();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBarMinZoom", true, typeof(int))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate);
                }
                // ZoomBarMinZoomGet answers reads ahead of the base, independently of any maximum
                // stub.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> stubDelegate = this.ZoomBarMinZoomGet;
                if (stubDelegate != null)
                {
                    return stubDelegate();
                }
                if (this.___callBase)
                {
                    return base.ZoomBarMinZoom;
                }
                else
                {
                    // Under a default-value behavior an unstubbed read returns 0.
                    return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<global::AxMapWinGIS.Fakes.StubAxMap, int>(this, "get_ZoomBarMinZoom");
                }
            }
            set
            {
                // The setter repeats the attach call so both accessors keep the same order.
                this.AttachBackingFieldToZoomBarMinZoom();
                global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver observer = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                if (observer != null)
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> enterDelegate = ((global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>)(global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int>), this, typeof(global::AxMapWinGIS.AxMap), "ZoomBarMinZoom", false, typeof(int))));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), enterDelegate, value);
                }
                // ZoomBarMinZoomSetInt32 receives the raw int with no range check.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> stubDelegate = this.ZoomBarMinZoomSetInt32;
                if (stubDelegate != null)
                {
                    stubDelegate(value);
                    return;
                }
                if (this.___callBase)
                {
                    // Only with ___callBase true and no setter delegate does the minimum reach
                    // AxMap.
                    base.ZoomBarMinZoom = value;
                }
                else
                {
                    ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(this, "set_ZoomBarMinZoom");
                }
            }
        }
    }
}
