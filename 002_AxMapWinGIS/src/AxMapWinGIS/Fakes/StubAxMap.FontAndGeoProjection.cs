/*
 * Lets a test replace, one member at a time, a group of AxMap members: font and fore colour,
 * projection settings, geodesic measures, extents, colour scheme, service lookup, global callback,
 * window handle, identification results and IME mode. Every override here runs the same four-step
 * sequence. It first reports the call to the attached IStubObserver, if there is one. It then runs
 * the test-supplied delegate field if that field is set, otherwise defers to the base member when
 * ___callBase is true, and otherwise asks the stub's IStubBehavior for the result. The delegate
 * fields and ___callBase are instance state read fresh on each call, so assigning them between
 * calls changes how later calls resolve. Every writable property here calls its
 * AttachBackingFieldTo... method first in both accessors, and the read-only ones do not.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, IStub<global::AxMapWinGIS.AxMap>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>Sets the stub of AxHost.Font</summary>
        public override global::System.Drawing.Font Font
        {
            // The getter resolves in a fixed order: observer, then FontGet, then the base control,
            // then the behavior. The first step that produces a value ends the getter.
            get
            {
                // AttachBackingFieldToFont runs before anything else, so it runs no matter which
                // of the later branches ends up supplying the font.
                this.AttachBackingFieldToFont();
                // The observer is told about the call before any value is produced, so the call is
                // still reported even when the delegate or behavior later throws.
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    // Passing true to BindProperty asks for the getter of Font as declared on
                    // AxHost, bound to this instance. The observer receives that delegate as the
                    // identity of the call, and both calls name typeof(AxHost).
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Font> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Font>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Font>), this, typeof(global::System.Windows.Forms.AxHost), "Font", true, typeof(global::System.Drawing.Font));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), callback);
                }
                // A delegate set by the test takes priority over everything that follows. For
                // example, FontGet = () => f makes this getter return f without consulting the
                // control at all.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Font> func = this.FontGet;
                if ((func != null))
                {
                    return func();
                }
                // This branch is reached only when FontGet is null. With ___callBase set, the read
                // passes straight through to the real AxHost font.
                if (this.___callBase)
                {
                    return base.Font;
                }
                // With neither a delegate nor call-base, the instance behavior decides the
                // outcome, keyed by the accessor name get_Font.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Font>(this, "get_Font");
            }
            // The setter mirrors the getter, but it produces no value and stops at whichever
            // branch first handles the assignment.
            set
            {
                // The same attach step as the getter runs first, so a read and a write go through
                // it in the same position.
                this.AttachBackingFieldToFont();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    // Passing false to BindProperty selects the setter, and the assigned font is
                    // handed to Enter so the observer records the value being written.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Font> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Font>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Font>), this, typeof(global::System.Windows.Forms.AxHost), "Font", false, typeof(global::System.Drawing.Font));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), callback, value);
                }
                // The return right after the delegate means a stubbed setter neither writes to the
                // base control nor reaches the behavior.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Font> action = this.FontSetFont;
                if ((action != null))
                {
                    action(value);
                    return;
                }
                // Only when no FontSetFont delegate is present does ___callBase let the assignment
                // reach AxHost.
                if (this.___callBase)
                {
                    base.Font = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_Font");
            }
        }
        
        /// <summary>Sets the stub of AxHost.ForeColor</summary>
        public override global::System.Drawing.Color ForeColor
        {
            // This getter has the same four-step resolution as Font, applied to the ForeColor
            // property.
            get
            {
                // The attach step comes first here too, ahead of the observer notification.
                this.AttachBackingFieldToForeColor();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    // Like Font, ForeColor is bound and reported under AxHost, the type passed to
                    // both BindProperty and Enter.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color>), this, typeof(global::System.Windows.Forms.AxHost), "ForeColor", true, typeof(global::System.Drawing.Color));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), callback);
                }
                // For example, ForeColorGet = () => Color.Red makes every read return red,
                // whatever colour the control holds.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color> func = this.ForeColorGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.ForeColor;
                }
                // Result is typed to Color, a struct, so this fallback yields a Color value rather
                // than a null reference.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Drawing.Color>(this, "get_ForeColor");
            }
            set
            {
                // The attach step runs before the observer sees the new colour.
                this.AttachBackingFieldToForeColor();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    // The setter delegate takes the Color that is being assigned, and the observer
                    // receives that same value through Enter.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color>), this, typeof(global::System.Windows.Forms.AxHost), "ForeColor", false, typeof(global::System.Drawing.Color));
                    observer.Enter(typeof(global::System.Windows.Forms.AxHost), callback, value);
                }
                // When ForeColorSetColor is set, it fully replaces the assignment and the method
                // returns immediately after it.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Drawing.Color> action = this.ForeColorSetColor;
                if ((action != null))
                {
                    action(value);
                    return;
                }
                // Call-base forwards the colour to the real control only when no setter delegate
                // took the call.
                if (this.___callBase)
                {
                    base.ForeColor = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ForeColor");
            }
        }
        
        /// <summary>Sets the stub of AxMap.GeoProjection</summary>
        public override global::MapWinGIS.GeoProjection GeoProjection
        {
            // Unlike Font and ForeColor, GeoProjection is an AxMap member, so BindProperty and
            // Enter use typeof(AxMap) here.
            get
            {
                // The attach step runs ahead of the observer and delegate checks, in the same
                // position as in the other writable properties.
                this.AttachBackingFieldToGeoProjection();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.GeoProjection> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.GeoProjection>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.GeoProjection>), this, typeof(global::AxMapWinGIS.AxMap), "GeoProjection", true, typeof(global::MapWinGIS.GeoProjection));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback);
                }
                // GeoProjectionGet may return any GeoProjection the test builds, or null. The
                // value is returned unchanged.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.GeoProjection> func = this.GeoProjectionGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.GeoProjection;
                }
                // The fallback is keyed get_GeoProjection, so a behavior can tell this read apart
                // from the set_GeoProjection write below.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.GeoProjection>(this, "get_GeoProjection");
            }
            set
            {
                // Writes pass through the same attach step as reads before anything else happens.
                this.AttachBackingFieldToGeoProjection();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.GeoProjection> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.GeoProjection>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.GeoProjection>), this, typeof(global::AxMapWinGIS.AxMap), "GeoProjection", false, typeof(global::MapWinGIS.GeoProjection));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, value);
                }
                // The setter delegate receives the projection the caller assigned, and the method
                // returns right after it runs.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.GeoProjection> action = this.GeoProjectionSetGeoProjection;
                if ((action != null))
                {
                    action(value);
                    return;
                }
                if (this.___callBase)
                {
                    // The projection reaches the real AxMap only through this call-base branch.
                    base.GeoProjection = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_GeoProjection");
            }
        }
        
        /// <summary>Sets the stub of AxMap.GeodesicArea(MapWinGIS.Shape polygon)</summary>
        public override double GeodesicArea(global::MapWinGIS.Shape polygon)
        {
            // Methods skip the attach step and start directly with the observer check.
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // For a method, the callback is a new delegate pointing at this override itself
                // rather than a BindProperty result. The single polygon argument is passed to
                // Enter alongside it.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double>(this.GeodesicArea);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, polygon);
            }
            // GeodesicAreaShape receives the same Shape, and its return value becomes the area.
            // For instance, a delegate returning 42.0 makes every call report 42.0 for any
            // polygon, null included.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double> func = this.GeodesicAreaShape;
            if ((func != null))
            {
                return func(polygon);
            }
            if (this.___callBase)
            {
                // Call-base hands the polygon to AxMap's own area computation.
                return base.GeodesicArea(polygon);
            }
            // Methods are keyed by their plain name, here GeodesicArea, whereas property fallbacks
            // use get_ and set_ accessor names.
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, double>(this, "GeodesicArea");
        }
        
        /// <summary>Sets the stub of AxMap.GeodesicDistance(Double, Double, Double, Double)</summary>
        public override double GeodesicDistance(double projX1, double projY1, double projX2, double projY2)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // The callback is the four-argument Func bound to this override.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, double, double> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, double, double>(this.GeodesicDistance);
                // The four coordinates are boxed into one object array in parameter order X1, Y1,
                // X2, Y2, so the observer sees them as a single argument list.
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, new object[] {
                            projX1,
                            projY1,
                            projX2,
                            projY2});
            }
            // The delegate receives the arguments in the same order. A delegate computing the
            // square root of dx squared plus dy squared would return 5 for (0, 0, 3, 4).
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, double, double> func = this.GeodesicDistanceDoubleDoubleDoubleDouble;
            if ((func != null))
            {
                return func(projX1, projY1, projX2, projY2);
            }
            if (this.___callBase)
            {
                // Call-base passes all four coordinates unchanged to AxMap.
                return base.GeodesicDistance(projX1, projY1, projX2, projY2);
            }
            // The double fallback is keyed GeodesicDistance, with no parameter types in the key.
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, double>(this, "GeodesicDistance");
        }
        
        /// <summary>Sets the stub of AxMap.GeodesicLength(MapWinGIS.Shape polyline)</summary>
        public override double GeodesicLength(global::MapWinGIS.Shape polyline)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // This method follows the same shape as GeodesicArea: the callback targets this
                // override and the polyline is the single argument reported.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double>(this.GeodesicLength);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, polyline);
            }
            // GeodesicLengthShape is consulted before call-base, so setting it hides AxMap's
            // length computation completely.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double> func = this.GeodesicLengthShape;
            if ((func != null))
            {
                return func(polyline);
            }
            if (this.___callBase)
            {
                return base.GeodesicLength(polyline);
            }
            // The behavior supplies the length only when neither the delegate nor call-base
            // handled the call.
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, double>(this, "GeodesicLength");
        }
        
        /// <summary>Sets the stub of AxMap.get_GeographicExtents()</summary>
        public override global::MapWinGIS.Extents GeographicExtents
        {
            // This property is read-only. It has no setter and, unlike the writable properties,
            // makes no AttachBackingField call before the observer step.
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    // Passing true to BindProperty selects the getter of GeographicExtents on
                    // AxMap.
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents>), this, typeof(global::AxMapWinGIS.AxMap), "GeographicExtents", true, typeof(global::MapWinGIS.Extents));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback);
                }
                // GeographicExtentsGet lets a test hand back a fixed Extents instead of whatever
                // the map reports.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents> func = this.GeographicExtentsGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.GeographicExtents;
                }
                // The fallback is keyed get_GeographicExtents, the accessor name of this getter.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Extents>(this, "get_GeographicExtents");
            }
        }
        
        /// <summary>Sets the stub of AxMap.GetColorScheme(Int32 layerHandle)</summary>
        public override object GetColorScheme(int layerHandle)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // The callback wraps this override, and the layer handle is reported to the
                // observer as the only argument.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object>(this.GetColorScheme);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, layerHandle);
            }
            // The method returns object, so the delegate may supply any value for a given handle.
            // For example, GetColorSchemeInt32 = h => h == 0 ? scheme : null yields scheme only
            // for layer 0.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object> func = this.GetColorSchemeInt32;
            if ((func != null))
            {
                return func(layerHandle);
            }
            if (this.___callBase)
            {
                // Call-base looks up the colour scheme on the real map for the same handle.
                return base.GetColorScheme(layerHandle);
            }
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, object>(this, "GetColorScheme");
        }
        
        /// <summary>Sets the stub of AxMap.GetDrawingLabelExtents(Object ByRef values)</summary>
        public override global::MapWinGIS.Extents GetDrawingLabelExtents(ref object values)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // RefFunc keeps the by-reference parameter in the callback's signature. Enter
                // receives the content of values as it stands on entry.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefFunc<object, global::MapWinGIS.Extents> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefFunc<object, global::MapWinGIS.Extents>(this.GetDrawingLabelExtents);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, values);
            }
            // The delegate receives values by reference, so anything it assigns to values is what
            // the caller sees after the method returns.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefFunc<object, global::MapWinGIS.Extents> func = this.GetDrawingLabelExtentsObjectRef;
            if ((func != null))
            {
                return func(ref values);
            }
            if (this.___callBase)
            {
                // The base call also takes values by reference, so AxMap can write back through
                // it.
                return base.GetDrawingLabelExtents(ref values);
            }
            // The behavior path has two steps that must stay in this order. ValueAtEnterAndReturn
            // gets values by reference under the key GetDrawingLabelExtents.values, so it can
            // replace values before Result supplies the Extents returned to the caller.
            global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior behavior = ((IStub)this).InstanceBehavior;
            behavior.ValueAtEnterAndReturn<StubAxMap, object>(this, "GetDrawingLabelExtents.values", ref values);
            return behavior.Result<StubAxMap, global::MapWinGIS.Extents>(this, "GetDrawingLabelExtents");
        }
        
        /// <summary>Sets the stub of AxMap.GetKnownExtents(MapWinGIS.tkKnownExtents extents)</summary>
        public override global::MapWinGIS.Extents GetKnownExtents(global::MapWinGIS.tkKnownExtents extents)
        {
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // The callback targets this override, and the requested tkKnownExtents value is
                // passed to Enter.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkKnownExtents, global::MapWinGIS.Extents> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkKnownExtents, global::MapWinGIS.Extents>(this.GetKnownExtents);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, extents);
            }
            // The delegate receives the same enum value, so a test can return different Extents
            // for each known extent it cares about.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkKnownExtents, global::MapWinGIS.Extents> func = this.GetKnownExtentstkKnownExtents;
            if ((func != null))
            {
                return func(extents);
            }
            if (this.___callBase)
            {
                return base.GetKnownExtents(extents);
            }
            // When neither the delegate nor call-base answers, the Extents comes from the behavior
            // keyed GetKnownExtents.
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Extents>(this, "GetKnownExtents");
        }
        
        /// <summary>Sets the stub of Component.GetService(Type service)</summary>
        protected override object GetService(global::System.Type service)
        {
            // This override replaces a protected Component member, so only code within the class
            // hierarchy reaches it. The observer reports it under Component.
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // The callback here is base.GetService rather than this override, so the delegate
                // the observer records targets Component's implementation instead of this stub's
                // dispatch.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Type, object> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Type, object>(base.GetService);
                observer.Enter(typeof(global::System.ComponentModel.Component), callback, service);
            }
            // GetServiceType receives the requested service type and returns whatever object it
            // chooses for that type.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Type, object> func = this.GetServiceType;
            if ((func != null))
            {
                return func(service);
            }
            if (this.___callBase)
            {
                // Call-base resolves the service through the inherited Component lookup.
                return base.GetService(service);
            }
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, object>(this, "GetService");
        }
        
        /// <summary>Sets the stub of AxMap.GlobalCallback</summary>
        public override object GlobalCallback
        {
            // The global callback is an object-typed property on AxMap and resolves in the same
            // order as the other writable properties.
            get
            {
                // The attach step precedes the observer, as in every writable property here.
                this.AttachBackingFieldToGlobalCallback();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object>), this, typeof(global::AxMapWinGIS.AxMap), "GlobalCallback", true, typeof(object));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback);
                }
                // GlobalCallbackGet may return any object, so a test can supply its own callback
                // object to code that reads this property.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object> func = this.GlobalCallbackGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.GlobalCallback;
                }
                // The fallback is keyed get_GlobalCallback.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, object>(this, "get_GlobalCallback");
            }
            set
            {
                // Setting the callback goes through the attach step before anything else.
                this.AttachBackingFieldToGlobalCallback();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object>), this, typeof(global::AxMapWinGIS.AxMap), "GlobalCallback", false, typeof(object));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, value);
                }
                // A setter delegate captures the assigned object. Because the method returns right
                // after it, the real map never receives that callback.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object> action = this.GlobalCallbackSetObject;
                if ((action != null))
                {
                    action(value);
                    return;
                }
                if (this.___callBase)
                {
                    // Only this branch passes the new callback through to AxMap.
                    base.GlobalCallback = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_GlobalCallback");
            }
        }
        
        /// <summary>Sets the stub of AxMap.GrabProjectionFromData</summary>
        public override bool GrabProjectionFromData
        {
            // This boolean flag resolves in the same order as the other writable properties, and
            // its fallback is a bool.
            get
            {
                // The attach step again comes before the observer check.
                this.AttachBackingFieldToGrabProjectionFromData();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool>), this, typeof(global::AxMapWinGIS.AxMap), "GrabProjectionFromData", true, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback);
                }
                // For example, GrabProjectionFromDataGet = () => true makes every read return
                // true, regardless of the base setting.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> func = this.GrabProjectionFromDataGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.GrabProjectionFromData;
                }
                // With no delegate and no call-base, the behavior supplies the bool for
                // get_GrabProjectionFromData.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, bool>(this, "get_GrabProjectionFromData");
            }
            set
            {
                // The setter applies the same attach step before notifying the observer.
                this.AttachBackingFieldToGrabProjectionFromData();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool>), this, typeof(global::AxMapWinGIS.AxMap), "GrabProjectionFromData", false, typeof(bool));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback, value);
                }
                // The delegate receives the new flag value, and the early return keeps the base
                // map's flag unchanged.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> action = this.GrabProjectionFromDataSetBoolean;
                if ((action != null))
                {
                    action(value);
                    return;
                }
                if (this.___callBase)
                {
                    // Call-base writes the flag to the real AxMap.
                    base.GrabProjectionFromData = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_GrabProjectionFromData");
            }
        }
        
        /// <summary>Sets the stub of AxMap.HWnd()</summary>
        public override int HWnd()
        {
            // This method takes no parameters.
            IStubObserver observer = ((IStubObservable)this).InstanceObserver;
            if ((observer != null))
            {
                // With no arguments, Enter receives only the callback bound to this override.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> callback = new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int>(this.HWnd);
                observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback);
            }
            // HWnd01 is the delegate slot for this parameterless method. When it is null and
            // ___callBase is false, the int comes from the behavior keyed HWnd.
            global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> func = this.HWnd01;
            if ((func != null))
            {
                return func();
            }
            if (this.___callBase)
            {
                // Call-base asks the real control for its value.
                return base.HWnd();
            }
            return ((IStub)this).InstanceBehavior.Result<StubAxMap, int>(this, "HWnd");
        }
        
        /// <summary>Sets the stub of AxMap.get_IdentifiedShapes()</summary>
        public override global::MapWinGIS.SelectionList IdentifiedShapes
        {
            // IdentifiedShapes is read-only, so it has a getter only, with no attach step before
            // the observer check.
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.SelectionList> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.SelectionList>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.SelectionList>), this, typeof(global::AxMapWinGIS.AxMap), "IdentifiedShapes", true, typeof(global::MapWinGIS.SelectionList));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback);
                }
                // IdentifiedShapesGet can supply a prepared SelectionList, for example one holding
                // just the shapes a test expects to see identified.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.SelectionList> func = this.IdentifiedShapesGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.IdentifiedShapes;
                }
                // The fallback is keyed get_IdentifiedShapes.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.SelectionList>(this, "get_IdentifiedShapes");
            }
        }
        
        /// <summary>Sets the stub of AxMap.get_Identifier()</summary>
        public override global::MapWinGIS.Identifier Identifier
        {
            // Identifier is another read-only AxMap property that starts directly with the
            // observer check.
            get
            {
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Identifier> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Identifier>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Identifier>), this, typeof(global::AxMapWinGIS.AxMap), "Identifier", true, typeof(global::MapWinGIS.Identifier));
                    observer.Enter(typeof(global::AxMapWinGIS.AxMap), callback);
                }
                // IdentifierGet replaces the map's Identifier object with whatever the test
                // returns, null included.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Identifier> func = this.IdentifierGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.Identifier;
                }
                // The behavior supplies the Identifier under get_Identifier when nothing else
                // handled the read.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::MapWinGIS.Identifier>(this, "get_Identifier");
            }
        }
        
        /// <summary>Sets the stub of Control.ImeModeBase</summary>
        protected override global::System.Windows.Forms.ImeMode ImeModeBase
        {
            // ImeModeBase is a protected Control member, reported under typeof(Control) in both
            // BindProperty and Enter.
            get
            {
                // As a writable property, it calls its attach method before the observer check.
                this.AttachBackingFieldToImeModeBase();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImeMode> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImeMode>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImeMode>), this, typeof(global::System.Windows.Forms.Control), "ImeModeBase", true, typeof(global::System.Windows.Forms.ImeMode));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), callback);
                }
                // ImeModeBaseGet lets a test fix the IME mode a derived control sees, for example
                // ImeMode.Off.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Windows.Forms.ImeMode> func = this.ImeModeBaseGet;
                if ((func != null))
                {
                    return func();
                }
                if (this.___callBase)
                {
                    return base.ImeModeBase;
                }
                // Result is typed to the ImeMode enum, so the behavior fallback yields an enum
                // value.
                return ((IStub)this).InstanceBehavior.Result<StubAxMap, global::System.Windows.Forms.ImeMode>(this, "get_ImeModeBase");
            }
            // The setter follows the same order: attach, observer, delegate, call-base, then
            // behavior.
            set
            {
                // The attach step precedes the observer, matching the getter.
                this.AttachBackingFieldToImeModeBase();
                IStubObserver observer = ((IStubObservable)this).InstanceObserver;
                if ((observer != null))
                {
                    global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImeMode> callback = (global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImeMode>)global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubRuntime.BindProperty(typeof(global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImeMode>), this, typeof(global::System.Windows.Forms.Control), "ImeModeBase", false, typeof(global::System.Windows.Forms.ImeMode));
                    observer.Enter(typeof(global::System.Windows.Forms.Control), callback, value);
                }
                // When ImeModeBaseSetImeMode is set, it alone handles the assignment and the
                // method returns immediately.
                global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.Windows.Forms.ImeMode> action = this.ImeModeBaseSetImeMode;
                if ((action != null))
                {
                    action(value);
                    return;
                }
                if (this.___callBase)
                {
                    // Call-base stores the mode through Control's own property.
                    base.ImeModeBase = value;
                    return;
                }
                ((IStub)this).InstanceBehavior.VoidResult<StubAxMap>(this, "set_ImeModeBase");
            }
        }
    }
}
