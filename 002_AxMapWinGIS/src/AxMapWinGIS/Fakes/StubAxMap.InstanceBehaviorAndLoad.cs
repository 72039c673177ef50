/*
 * Overrides a set of AxMap map-control members so a test can replace, watch or pass through each
 * one: properties from InertiaOnPanning to MapResizeBehavior, plus LoadLayerOptions, LoadMapState,
 * LoadTilesForSnapshot and LockWindow. Every member follows the same chain. It first reports the
 * call to the instance observer if one is set. It then runs the matching per-member delegate field
 * if a test assigned it, otherwise calls the real AxMap or Control member when ___callBase is
 * true, and otherwise asks the instance behavior for a result. The InstanceBehavior and
 * InstanceObserver properties hold the per-instance settings that every member consults, and each
 * read-write property also calls its AttachBackingFieldTo method first in both accessors.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices.ComTypes;

using AxMapWinGIS;
using MapWinGIS;

namespace AxMapWinGIS.Fakes
{
    public partial class StubAxMap : AxMap, Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<AxMap>, Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        #region InertiaOnPanning 

                /// <summary>
                /// Both accessors resolve in a fixed priority: InertiaOnPanningGet or
                /// InertiaOnPanningSettkCustomState first, then the real AxMap property when
                /// ___callBase is true, then InstanceBehavior. Every property below repeats this
                /// order, so a change made here alone would make this property behave unlike its
                /// neighbours.
                /// </summary>
                public override MapWinGIS.tkCustomState InertiaOnPanning
                {
                    get
                    {
                        // Called before the observer and delegate checks, so it runs on every
                        // read, whichever branch finally supplies the value.
                        this.AttachBackingFieldToInertiaOnPanning();
                        // The observer is read through the IStubObservable interface on each
                        // access, so one assigned or cleared between calls takes effect on the
                        // very next access.
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        // BindProperty builds a delegate for the accessor being entered; true
                        // marks the getter here, and the setter below passes false. The observer
                        // is told before any handler runs, so the access is reported even if the
                        // delegate or the base property then throws.
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCustomState>), this, typeof(AxMap), "InertiaOnPanning", true, typeof(MapWinGIS.tkCustomState)));
                        // Copying the field into a local means the delegate tested against null is
                        // the same one invoked, even if the field is cleared from another thread
                        // in between.
                        var func = InertiaOnPanningGet;
                        if (func != null)
                            return func();
                        // A test delegate wins over ___callBase: with InertiaOnPanningGet assigned
                        // and ___callBase true, the delegate's value is returned and the real
                        // control is never read.
                        if (this.___callBase)
                            return base.InertiaOnPanning;
                        // Reached only when no delegate is assigned and call-through is off; the
                        // instance behavior decides what the getter yields, and
                        // "get_InertiaOnPanning", the CLR name of this accessor, identifies the
                        // member to it.
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkCustomState>(this, "get_InertiaOnPanning");
                    }
                    set
                    {
                        // Same preparation as the getter, so writes and reads both pass through it
                        // before anything else.
                        this.AttachBackingFieldToInertiaOnPanning();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        // The assigned value is handed to the observer along with the accessor
                        // delegate, so recorded calls show what was written.
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCustomState>), this, typeof(AxMap), "InertiaOnPanning", false, typeof(MapWinGIS.tkCustomState)), value);
                        var func = InertiaOnPanningSettkCustomState;
                        if (func != null)
                        {
                            // The delegate replaces the write entirely; returning here keeps the
                            // value from also reaching the base property or the behavior.
                            func(value);
                            return;
                        }
                        // Call-through writes to the real AxMap property only when no setter
                        // delegate is assigned.
                        if (this.___callBase)
                        {
                            base.InertiaOnPanning = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_InertiaOnPanning");
                    }
                }
        #endregion

        private void InitializeStub()
        {
        }

        /// <summary>
        /// Per-instance behavior consulted whenever a member has neither a delegate nor
        /// call-through to answer with.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior
        {
            get
            {
                // GetValueOrCurrent returns the stored ___instanceBehavior when one is present and
                // otherwise the library's current behavior, so a stub with nothing assigned still
                // has a behavior to ask.
                return Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(this.___instanceBehavior);
            }
            set 
            {
                // Stored without checks; it governs every later fallback call on this instance,
                // for getters, setters and methods alike.
                this.___instanceBehavior = value;
            }
        }

        /// <summary>
        /// Per-instance observer that every member notifies on entry; each member tests it for
        /// null, so with no observer the reporting step is simply skipped.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver
        {
            get
            {
                // StubObservers.GetValueOrCurrent plays the same role for observers that
                // StubBehaviors.GetValueOrCurrent plays for behaviors, supplying the library's
                // current observer when ___instanceObserver holds none.
                return Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(this.___instanceObserver);
            }
            set
            {
                this.___instanceObserver = value;
            }
        }
        #region IsLocked 

                /// <summary>
                /// Shares the tkLockMode type with LockWindow's parameter, but the two are stubbed
                /// apart: assigning LockWindowtkLockMode does not change what IsLockedGet returns,
                /// and with call-through off neither reaches the real control.
                /// </summary>
                public override MapWinGIS.tkLockMode IsLocked
                {
                    get
                    {
                        this.AttachBackingFieldToIsLocked();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkLockMode>), this, typeof(AxMap), "IsLocked", true, typeof(MapWinGIS.tkLockMode)));
                        var func = IsLockedGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.IsLocked;
                        // The behavior is asked for a tkLockMode under "get_IsLocked", distinct
                        // from the "set_IsLocked" and "LockWindow" names used by the related
                        // members.
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkLockMode>(this, "get_IsLocked");
                    }
                    set
                    {
                        this.AttachBackingFieldToIsLocked();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkLockMode>), this, typeof(AxMap), "IsLocked", false, typeof(MapWinGIS.tkLockMode)), value);
                        var func = IsLockedSettkLockMode;
                        if (func != null)
                        {
                            func(value);
                            return;
                        }
                        if (this.___callBase)
                        {
                            base.IsLocked = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_IsLocked");
                    }
                }
        #endregion
        #region Key 

                /// <summary>
                /// Worked example: with KeyGet assigned a lambda returning "abc", reading Key
                /// returns "abc" whatever ___callBase holds; with KeyGet null and ___callBase true,
                /// the AxMap Key is returned instead.
                /// </summary>
                public override string Key
                {
                    get
                    {
                        this.AttachBackingFieldToKey();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.String>), this, typeof(AxMap), "Key", true, typeof(System.String)));
                        var func = KeyGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.Key;
                        // For a string result the behavior chooses the value, which may be null,
                        // so callers of a stub in this mode should not assume a non-null key.
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, System.String>(this, "get_Key");
                    }
                    set
                    {
                        this.AttachBackingFieldToKey();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.String>), this, typeof(AxMap), "Key", false, typeof(System.String)), value);
                        // The setter delegate is named KeySetString after the property and its
                        // parameter's CLR type, while the getter delegate is plain KeyGet.
                        var func = KeySetString;
                        if (func != null)
                        {
                            func(value);
                            return;
                        }
                        if (this.___callBase)
                        {
                            base.Key = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Key");
                    }
                }
        #endregion
        #region KnownExtents 

                /// <summary>
                /// The setter delegate is KnownExtentsSettkKnownExtents, again property name plus
                /// parameter type, and the getter delegate is KnownExtentsGet; assigning one does
                /// not affect the other.
                /// </summary>
                public override MapWinGIS.tkKnownExtents KnownExtents
                {
                    get
                    {
                        this.AttachBackingFieldToKnownExtents();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkKnownExtents>), this, typeof(AxMap), "KnownExtents", true, typeof(MapWinGIS.tkKnownExtents)));
                        var func = KnownExtentsGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.KnownExtents;
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkKnownExtents>(this, "get_KnownExtents");
                    }
                    set
                    {
                        this.AttachBackingFieldToKnownExtents();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkKnownExtents>), this, typeof(AxMap), "KnownExtents", false, typeof(MapWinGIS.tkKnownExtents)), value);
                        var func = KnownExtentsSettkKnownExtents;
                        if (func != null)
                        {
                            func(value);
                            return;
                        }
                        if (this.___callBase)
                        {
                            base.KnownExtents = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_KnownExtents");
                    }
                }
        #endregion
        #region LastErrorCode 

                /// <summary>
                /// Read-only, so there is no setter delegate and no AttachBackingFieldTo call; only
                /// LastErrorCodeGet, call-through or the behavior can supply the code.
                /// </summary>
                public override int LastErrorCode
                {
                    get
                    {
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Int32>), this, typeof(AxMap), "LastErrorCode", true, typeof(System.Int32)));
                        var func = LastErrorCodeGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.LastErrorCode;
                        // With no delegate and no call-through, the integer comes from the
                        // behavior and not from any earlier call made on this stub.
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, System.Int32>(this, "get_LastErrorCode");
                    }
                }
        #endregion
        #region Latitude 

                /// <summary>
                /// A float property bridged to Func&lt;System.Single&gt; and
                /// Action&lt;System.Single&gt;; its delegate fields LatitudeGet and
                /// LatitudeSetSingle use the CLR type name Single rather than the C# keyword.
                /// </summary>
                public override float Latitude
                {
                    get
                    {
                        this.AttachBackingFieldToLatitude();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Single>), this, typeof(AxMap), "Latitude", true, typeof(System.Single)));
                        var func = LatitudeGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.Latitude;
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, System.Single>(this, "get_Latitude");
                    }
                    set
                    {
                        this.AttachBackingFieldToLatitude();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Single>), this, typeof(AxMap), "Latitude", false, typeof(System.Single)), value);
                        // Assigning only LatitudeSetSingle intercepts writes while reads still go
                        // through LatitudeGet, call-through or the behavior.
                        var func = LatitudeSetSingle;
                        if (func != null)
                        {
                            func(value);
                            return;
                        }
                        if (this.___callBase)
                        {
                            base.Latitude = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Latitude");
                    }
                }
        #endregion
        #region LayoutEngine 

                /// <summary>
                /// Overrides a System.Windows.Forms.Control member rather than an AxMap one; it is
                /// read-only and has no AttachBackingFieldTo call.
                /// </summary>
                public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine
                {
                    get
                    {
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        // The observer is given typeof(Control) as the declaring type, unlike
                        // every AxMap member in this class, so recorded calls attribute this
                        // property to Control.
                        if (observer != null) observer.Enter(typeof(System.Windows.Forms.Control), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Windows.Forms.Layout.LayoutEngine>), this, typeof(System.Windows.Forms.Control), "LayoutEngine", true, typeof(System.Windows.Forms.Layout.LayoutEngine)));
                        var func = LayoutEngineGet;
                        if (func != null)
                            return func();
                        // Call-through returns the layout engine supplied by the base control
                        // chain.
                        if (this.___callBase)
                            return base.LayoutEngine;
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, System.Windows.Forms.Layout.LayoutEngine>(this, "get_LayoutEngine");
                    }
                }
        #endregion
        #region LoadLayerOptions 

                /// <summary>
                /// The ref description parameter makes this the most involved member, since the
                /// delegate, the base control or the behavior can each change it, and the caller
                /// sees whatever value it holds on return.
                /// </summary>
                public override System.Boolean LoadLayerOptions(System.Int32 layerHandle, System.String optionsName, ref System.String description)
                {
                    var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                    // A RefFunc over this method is bound for the observer, and description is
                    // passed as its value on entry, so changes made later by a handler are not
                    // part of what the observer receives.
                    if (observer != null) observer.Enter(typeof(AxMap), new Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefFunc<System.Int32, System.String, System.String, System.Boolean>(this.LoadLayerOptions), layerHandle, optionsName, description);
                    var func = LoadLayerOptionsInt32StringStringRef;
                    // The delegate takes description by ref, so a test can write an output: for
                    // example, a delegate that sets description to "opts" and returns true hands
                    // both "opts" and true back to the caller.
                    if (func != null)
                        return func(layerHandle, optionsName, ref description);
                    if (this.___callBase)
                        return base.LoadLayerOptions(layerHandle, optionsName, ref description);
                    // Read once into a local because the fallback path uses it twice, once for the
                    // ref argument and once for the result.
                    Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior stubInstanceBehavior = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior;
                    // The ref argument is offered to the behavior first under the key
                    // "LoadLayerOptions.description", then Result supplies the Boolean; both run
                    // before the method returns, so any value the behavior assigns reaches the
                    // caller.
                    stubInstanceBehavior.ValueAtEnterAndReturn<StubAxMap, System.String>(this, "LoadLayerOptions.description", ref description);
                    return stubInstanceBehavior.Result<StubAxMap, System.Boolean>(this, "LoadLayerOptions");
                }
        #endregion
        #region LoadMapState 

                /// <summary>
                /// filename and callback pass unchanged to whichever handler answers; with nothing
                /// configured, the base LoadMapState is not called and the Boolean comes from the
                /// behavior.
                /// </summary>
                public override System.Boolean LoadMapState(System.String filename, Object callback)
                {
                    var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                    // The Func is bound to this override itself, so an observer that invokes the
                    // recorded delegate re-enters the stub rather than calling AxMap directly.
                    if (observer != null) observer.Enter(typeof(AxMap), new Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.String, Object, System.Boolean>(this.LoadMapState), filename, callback);
                    var func = LoadMapStateStringObject;
                    if (func != null)
                        return func(filename, callback);
                    if (this.___callBase)
                        return base.LoadMapState(filename, callback);
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, System.Boolean>(this, "LoadMapState");
                }
        #endregion
        #region LoadTilesForSnapshot 

                /// <summary>
                /// extents, width and key are forwarded without checks, so a null extents or a
                /// negative width reaches the delegate or base method as is.
                /// </summary>
                public override System.Boolean LoadTilesForSnapshot(MapWinGIS.Extents extents, System.Int32 width, System.String key)
                {
                    var __observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                    // Reported exactly as in the other methods; only the local's name differs.
                    if (__observer != null) __observer.Enter(typeof(AxMap), new Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.Extents, System.Int32, System.String, System.Boolean>(this.LoadTilesForSnapshot), extents, width, key);
                    var func = LoadTilesForSnapshotExtentsInt32String;
                    if (func != null)
                        return func(extents, width, key);
                    if (this.___callBase)
                        return base.LoadTilesForSnapshot(extents, width, key);
                    return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, System.Boolean>(this, "LoadTilesForSnapshot");
                }
        #endregion
        #region LockWindow 

                /// <summary>
                /// The delegate path and the call-through path both return early, and VoidResult
                /// runs only when neither applies, so base.LockWindow and the behavior are never
                /// both reached in one call.
                /// </summary>
                public override void LockWindow(MapWinGIS.tkLockMode lockMode)
                {
                    var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                    // The lockMode argument is passed to the observer along with a delegate bound
                    // to this override.
                    if (observer != null) observer.Enter(typeof(AxMap), new Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkLockMode>(this.LockWindow), lockMode);
                    var func = LockWindowtkLockMode;
                    if (func != null)
                    {
                        func(lockMode);
                        return;
                    }
                    if (this.___callBase)
                    {
                        base.LockWindow(lockMode);
                        return;
                    }
                    ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "LockWindow");
                }
        #endregion
        #region Longitude 

                /// <summary>
                /// Mirrors Latitude: assigning only LongitudeSetSingle intercepts writes, while
                /// reads still follow LongitudeGet, call-through or the behavior.
                /// </summary>
                public override float Longitude
                {
                    get
                    {
                        this.AttachBackingFieldToLongitude();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<System.Single>), this, typeof(AxMap), "Longitude", true, typeof(System.Single)));
                        var func = LongitudeGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.Longitude;
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, System.Single>(this, "get_Longitude");
                    }
                    set
                    {
                        this.AttachBackingFieldToLongitude();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Single>), this, typeof(AxMap), "Longitude", false, typeof(System.Single)), value);
                        var func = LongitudeSetSingle;
                        if (func != null)
                        {
                            func(value);
                            return;
                        }
                        if (this.___callBase)
                        {
                            base.Longitude = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Longitude");
                    }
                }
        #endregion
        #region MapCursor 

                /// <summary>
                /// tkCursor values assigned through the setter go to MapCursorSettkCursor if it is
                /// set; otherwise, with call-through on, they are written to the real control's
                /// MapCursor.
                /// </summary>
                public override MapWinGIS.tkCursor MapCursor
                {
                    get
                    {
                        this.AttachBackingFieldToMapCursor();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCursor>), this, typeof(AxMap), "MapCursor", true, typeof(MapWinGIS.tkCursor)));
                        var func = MapCursorGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.MapCursor;
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkCursor>(this, "get_MapCursor");
                    }
                    set
                    {
                        this.AttachBackingFieldToMapCursor();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCursor>), this, typeof(AxMap), "MapCursor", false, typeof(MapWinGIS.tkCursor)), value);
                        // A delegate here takes precedence over ___callBase, so with both set the
                        // real control's cursor is left untouched.
                        var func = MapCursorSettkCursor;
                        if (func != null)
                        {
                            func(value);
                            return;
                        }
                        if (this.___callBase)
                        {
                            base.MapCursor = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_MapCursor");
                    }
                }
        #endregion
        #region MapResizeBehavior 

                /// <summary>
                /// Follows the same priority as the other read-write properties:
                /// MapResizeBehaviorGet or MapResizeBehaviorSettkResizeBehavior, then the base
                /// AxMap property, then the instance behavior.
                /// </summary>
                public override MapWinGIS.tkResizeBehavior MapResizeBehavior
                {
                    get
                    {
                        this.AttachBackingFieldToMapResizeBehavior();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkResizeBehavior>), this, typeof(AxMap), "MapResizeBehavior", true, typeof(MapWinGIS.tkResizeBehavior)));
                        var func = MapResizeBehaviorGet;
                        if (func != null)
                            return func();
                        if (this.___callBase)
                            return base.MapResizeBehavior;
                        // Like the other getters, it reports its accessor name
                        // "get_MapResizeBehavior" so the behavior can tell getter calls from
                        // "set_MapResizeBehavior" calls on the same property.
                        return ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<StubAxMap, MapWinGIS.tkResizeBehavior>(this, "get_MapResizeBehavior");
                    }
                    set
                    {
                        // Called before the observer is notified, matching the getter, so both
                        // accessors do their preparation in the same order.
                        this.AttachBackingFieldToMapResizeBehavior();
                        var observer = ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
                        if (observer != null) observer.Enter(typeof(AxMap), (System.Delegate)Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkResizeBehavior>), this, typeof(AxMap), "MapResizeBehavior", false, typeof(MapWinGIS.tkResizeBehavior)), value);
                        var func = MapResizeBehaviorSettkResizeBehavior;
                        if (func != null)
                        {
                            func(value);
                            return;
                        }
                        if (this.___callBase)
                        {
                            base.MapResizeBehavior = value;
                            return;
                        }
                        ((Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_MapResizeBehavior");
                    }
                }
        #endregion
    }
}
