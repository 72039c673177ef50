/*
 * Lets tests replace single members of the AxMap control with their own delegates through the
 * Microsoft Fakes shim runtime. A ShimAxMap is created either around one AxMap passed to its
 * constructor or with no instance, and each set-only property hands its delegate to ShimRuntime.
 * With it go the target member's name, return type and exact parameter types, so only that one
 * overload is detoured on base.Instance. The static Behavior property and its two helpers decide
 * what AxMap members with no delegate do, and the Bind overloads send one of AxMap's interface
 * implementations to another object. Detours only act while a ShimsContext is open, and no
 * property has a getter, so a registered delegate cannot be read back.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using System;
    using System.Drawing;
    using System.Security;
    
    
    /// <summary>Shim type for <see cref="AxMapWinGIS.AxMap" /></summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated: class cannot be modified")]
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(global::AxMapWinGIS.AxMap))]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.DebuggerDisplayAttribute("Shim of AxMap")]
    public partial class ShimAxMap : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS.AxMap>
    {
        /// <summary>Initializes a new instance of the <see cref="ShimAxMap" /> class.</summary>
        public ShimAxMap()
        {
        }
        
        /// <summary>Initializes a new instance of the <see cref="ShimAxMap" /> class.</summary>
        public ShimAxMap(global::AxMapWinGIS.AxMap instance) : 
                base(instance)
        {
        }
        
        /// <summary>Gets or sets the behavior of the shim type, see <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior" />.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior
        {
            // There is only a setter, and the value is attached to the AxMap type rather than to
            // this shim object, so it governs AxMap members that have no delegate of their own.
            set
            {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(global::AxMapWinGIS.AxMap), value);
            }
        }
        
        /// <summary>Sets the current behavior as an execution of underlying method.</summary>
        public static void BehaveAsCurrent()
        {
            // CurrentProxy lets members without a detour run their real AxMap code. A test can
            // then shim one or two calls and leave the rest of the control working normally.
            ShimAxMap.Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }
        
        /// <summary>Sets the current behavior as <see cref="global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented" />.</summary>
        public static void BehaveAsNotImplemented()
        {
            // NotImplemented makes a call to an AxMap member with no delegate raise an exception.
            // A test then fails at once when the code under test reaches a member the test did not
            // plan for.
            ShimAxMap.Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.ComponentModel.IComponent target)
        {
            // The null check runs before ShimRuntime is called, so a null target raises
            // ArgumentNullException naming "target" and the shim stays unbound.
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Sends the IComponent members of the shimmed AxMap to target. The type arguments are
            // the shimmed type, the shim type and the interface to reroute; other interfaces keep
            // their current behavior.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.ComponentModel.IComponent>(this, target);
            // Returning this lets a test chain several Bind calls on one shim, for example
            // Bind(disposable).Bind(window), each rerouting a different interface.
            return this;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.ComponentModel.ISupportInitialize target)
        {
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Only ISupportInitialize calls, BeginInit and EndInit, made on the shimmed AxMap go
            // to target. Binding the same shim to another interface later does not undo this one.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.ComponentModel.ISupportInitialize>(this, target);
            // Same chaining contract as the other overloads: the shim itself comes back, not
            // target.
            return this;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.ComponentModel.ISynchronizeInvoke target)
        {
            // Same guard as the other overloads; the exception is raised before any rerouting is
            // recorded.
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Routes ISynchronizeInvoke members such as Invoke, BeginInvoke and InvokeRequired to
            // target. A test can then run cross-thread marshalling synchronously through its own
            // implementation.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.ComponentModel.ISynchronizeInvoke>(this, target);
            return this;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.ComponentModel.ICustomTypeDescriptor target)
        {
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Routes ICustomTypeDescriptor members such as GetProperties to target, so code that
            // inspects the control through a type descriptor sees what target reports.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.ComponentModel.ICustomTypeDescriptor>(this, target);
            return this;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.IDisposable target)
        {
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Routes Dispose to target. Disposing the shimmed AxMap through IDisposable then runs
            // target's Dispose instead of the control's own.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.IDisposable>(this, target);
            return this;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.Windows.Forms.IBindableComponent target)
        {
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Routes IBindableComponent members, DataBindings and BindingContext, to target, which
            // separates data-binding code from the real control.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.Windows.Forms.IBindableComponent>(this, target);
            return this;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.Windows.Forms.IDropTarget target)
        {
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Routes the IDropTarget drag-and-drop callbacks to target. A test can feed drag
            // events to its own object without a real window.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.Windows.Forms.IDropTarget>(this, target);
            return this;
        }
        
        /// <summary>Sets the constructor to bind the shim to anInstance.</summary>
        /// <param name="target">An instance to bind the shim.</param>
        /// <returns>Shim instance.</returns>
        public ShimAxMap Bind(global::System.Windows.Forms.IWin32Window target)
        {
            if (target == null) { throw new global::System.ArgumentNullException("target"); }
            // Routes IWin32Window.Handle to target, so code asking the control for its window
            // handle gets whatever target returns.
            Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<global::AxMapWinGIS.AxMap, ShimAxMap, global::System.Windows.Forms.IWin32Window>(this, target);
            return this;
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string, string, bool, int> AddLayerFromDatabaseStringStringBoolean
        {
            // The attribute ties this setter to the AxMap method AddLayerFromDatabase. The
            // property name joins the method name to its parameter type names, which tells
            // overloads apart.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AddLayerFromDatabase", 20)]
            set
            {
                // The delegate takes the two strings and the bool and returns the int the caller
                // sees. Uncurrify widens it to also accept the AxMap receiver first, and the Type
                // array (string, string, bool) with return typeof(int) selects exactly this
                // overload. For example, map.AddLayerFromDatabase(a, b, true) on base.Instance
                // returns the delegate's int instead of opening a database layer.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, string, string, bool, int>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "AddLayerFromDatabase", typeof(int), new global::System.Type[] {
                            typeof(string),
                            typeof(string),
                            typeof(bool)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string, global::MapWinGIS.tkFileOpenStrategy, bool, int> AddLayerFromFilenameStringtkFileOpenStrategyBoolean
        {
            // Same naming scheme: AddLayerFromFilename with a string, a MapWinGIS
            // tkFileOpenStrategy and a bool.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AddLayerFromFilename", 20)]
            set
            {
                // The parameter list carries the tkFileOpenStrategy enum type itself, so the
                // overload is matched on that enum. The delegate receives the strategy value the
                // caller passed and can assert on it or branch by it.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, string, global::MapWinGIS.tkFileOpenStrategy, bool, int>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "AddLayerFromFilename", typeof(int), new global::System.Type[] {
                            typeof(string),
                            typeof(global::MapWinGIS.tkFileOpenStrategy),
                            typeof(bool)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object, bool, int> AddLayerObjectBoolean
        {
            // Detours AddLayer taking an object and a bool; the name AddLayerObjectBoolean spells
            // out that signature.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AddLayer", 20)]
            set
            {
                // Only the two-parameter overload with object and bool is matched. The delegate
                // receives the layer object exactly as passed, typed as object, and its int result
                // is what AddLayer returns to the caller.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, object, bool, int>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "AddLayer", typeof(int), new global::System.Type[] {
                            typeof(object),
                            typeof(bool)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler> AfterDrawingAdd_DMapEvents_AfterDrawingEventHandler
        {
            // add_AfterDrawing is the accessor that runs when code writes map.AfterDrawing +=
            // handler.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_AfterDrawing", 20)]
            set
            {
                // With this detour the delegate receives the handler instead of the control
                // storing it. A test can keep that handler in a variable and invoke it later to
                // raise AfterDrawing by hand.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_AfterDrawing", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler> AfterDrawingRemove_DMapEvents_AfterDrawingEventHandler
        {
            // remove_AfterDrawing runs for map.AfterDrawing -= handler and is detoured
            // independently of the add accessor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_AfterDrawing", 20)]
            set
            {
                // Shimming only add_AfterDrawing leaves -= running the real remove code. Tests
                // that track subscriptions usually need both delegates so counts stay consistent.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_AfterDrawing", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler> AfterLayersAdd_DMapEvents_AfterLayersEventHandler
        {
            // Detours subscription to AfterLayers; the parameter type is the event's own handler
            // delegate type.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_AfterLayers", 20)]
            set
            {
                // The single-entry Type array holds _DMapEvents_AfterLayersEventHandler, so the
                // match depends on that exact delegate type and a void return.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_AfterLayers", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler> AfterLayersRemove_DMapEvents_AfterLayersEventHandler
        {
            // Unsubscription from AfterLayers, detoured separately from the add accessor above.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_AfterLayers", 20)]
            set
            {
                // The delegate receives the handler being removed, so a test can check that code
                // under test unsubscribes what it subscribed.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_AfterLayers", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler> AfterShapeEditAdd_DMapEvents_AfterShapeEditEventHandler
        {
            // Detours += on AfterShapeEdit.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_AfterShapeEdit", 20)]
            set
            {
                // Capturing the handler here lets a test simulate a finished shape edit without
                // driving the real control's editor.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_AfterShapeEdit", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler> AfterShapeEditRemove_DMapEvents_AfterShapeEditEventHandler
        {
            // Detours -= on AfterShapeEdit; it is independent of the add accessor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_AfterShapeEdit", 20)]
            set
            {
                // The real remove accessor stays in place until this setter is assigned.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_AfterShapeEdit", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCustomState> AnimationOnZoomingGet
        {
            // Getter of the AnimationOnZooming property, detoured through its get_ accessor name.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_AnimationOnZooming", 20)]
            set
            {
                // An empty Type array means no parameters, and typeof(tkCustomState) is the return
                // type. The parameterless Func supplies the value each read of AnimationOnZooming
                // returns on this instance.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkCustomState>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_AnimationOnZooming", typeof(global::MapWinGIS.tkCustomState), new global::System.Type[0]);
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCustomState> AnimationOnZoomingSettkCustomState
        {
            // Setter of AnimationOnZooming, detoured separately from the getter.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_AnimationOnZooming", 20)]
            set
            {
                // The delegate receives the assigned tkCustomState and returns nothing. If only
                // this setter is shimmed, later reads still reach the real getter, so a captured
                // write does not show up when the property is read.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkCustomState>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_AnimationOnZooming", typeof(void), new global::System.Type[] {
                            typeof(global::MapWinGIS.tkCustomState)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action AttachInterfaces
        {
            // AttachInterfaces is reached through the non-public registration call below, unlike
            // the public members above.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AttachInterfaces", 36)]
            set
            {
                // SetShimNonPublicInstance is used because this member is not public on AxMap. The
                // lookup still needs the exact name, a void return and no parameters.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "AttachInterfaces", typeof(void), new global::System.Type[0]);
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler> BackgroundLoadingFinishedAdd_DMapEvents_BackgroundLoadingFinishedEventHandler
        {
            // Detours += on BackgroundLoadingFinished.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BackgroundLoadingFinished", 20)]
            set
            {
                // A captured handler can be invoked by the test to signal that background loading
                // ended, with no real loading taking place.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_BackgroundLoadingFinished", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler> BackgroundLoadingFinishedRemove_DMapEvents_BackgroundLoadingFinishedEventHandler
        {
            // Detours -= on BackgroundLoadingFinished.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BackgroundLoadingFinished", 20)]
            set
            {
                // Independent of the add accessor; assign both if subscriptions must be fully
                // tracked.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_BackgroundLoadingFinished", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler> BackgroundLoadingStartedAdd_DMapEvents_BackgroundLoadingStartedEventHandler
        {
            // Detours += on BackgroundLoadingStarted, the partner of the finished event above.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BackgroundLoadingStarted", 20)]
            set
            {
                // Together with the finished-event detour, a test can raise start and finish in
                // the order it chooses.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_BackgroundLoadingStarted", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler> BackgroundLoadingStartedRemove_DMapEvents_BackgroundLoadingStartedEventHandler
        {
            // Detours -= on BackgroundLoadingStarted.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BackgroundLoadingStarted", 20)]
            set
            {
                // Receives the handler being removed; the real accessor keeps running for it until
                // this setter is assigned.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_BackgroundLoadingStarted", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler> BeforeDeleteShapeAdd_DMapEvents_BeforeDeleteShapeEventHandler
        {
            // Detours += on BeforeDeleteShape.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BeforeDeleteShape", 20)]
            set
            {
                // Capturing this handler lets a test call it directly, checking how subscribing
                // code reacts before a shape is deleted.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_BeforeDeleteShape", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler> BeforeDeleteShapeRemove_DMapEvents_BeforeDeleteShapeEventHandler
        {
            // Detours -= on BeforeDeleteShape.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BeforeDeleteShape", 20)]
            set
            {
                // Matched on the void return and the single BeforeDeleteShape handler type.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_BeforeDeleteShape", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler> BeforeDrawingAdd_DMapEvents_BeforeDrawingEventHandler
        {
            // Detours += on BeforeDrawing, the counterpart of AfterDrawing.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BeforeDrawing", 20)]
            set
            {
                // Handlers captured here and by the AfterDrawing detour can be called in either
                // order, which exercises drawing code without rendering.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_BeforeDrawing", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler> BeforeDrawingRemove_DMapEvents_BeforeDrawingEventHandler
        {
            // Detours -= on BeforeDrawing.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BeforeDrawing", 20)]
            set
            {
                // Independent of the add accessor; shim both if subscriptions must balance.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_BeforeDrawing", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler> BeforeLayersAdd_DMapEvents_BeforeLayersEventHandler
        {
            // Detours += on BeforeLayers.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BeforeLayers", 20)]
            set
            {
                // Matched by the exact handler delegate type, so the shim attaches to this event's
                // accessor only.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_BeforeLayers", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler> BeforeLayersRemove_DMapEvents_BeforeLayersEventHandler
        {
            // Detours -= on BeforeLayers.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BeforeLayers", 20)]
            set
            {
                // The delegate receives the handler being removed.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_BeforeLayers", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler> BeforeShapeEditAdd_DMapEvents_BeforeShapeEditEventHandler
        {
            // Detours += on BeforeShapeEdit.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BeforeShapeEdit", 20)]
            set
            {
                // A captured handler lets a test simulate the moment before an edit begins.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_BeforeShapeEdit", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler> BeforeShapeEditRemove_DMapEvents_BeforeShapeEditEventHandler
        {
            // Detours -= on BeforeShapeEdit.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BeforeShapeEdit", 20)]
            set
            {
                // Assign alongside the add detour when a test counts subscriptions.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_BeforeShapeEdit", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler> BeforeVertexDigitizedAdd_DMapEvents_BeforeVertexDigitizedEventHandler
        {
            // Detours += on BeforeVertexDigitized.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BeforeVertexDigitized", 20)]
            set
            {
                // Capturing the handler lets a test call it with vertex events of its own instead
                // of digitizing on the real map.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_BeforeVertexDigitized", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler> BeforeVertexDigitizedRemove_DMapEvents_BeforeVertexDigitizedEventHandler
        {
            // Detours -= on BeforeVertexDigitized.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BeforeVertexDigitized", 20)]
            set
            {
                // Matched on the void return and this event's handler type.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_BeforeVertexDigitized", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ChooseLayerEventHandler> ChooseLayerAdd_DMapEvents_ChooseLayerEventHandler
        {
            // Detours += on ChooseLayer.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_ChooseLayer", 20)]
            set
            {
                // The delegate receives the ChooseLayer handler, which the test can store and call
                // itself.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_ChooseLayerEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_ChooseLayer", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_ChooseLayerEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ChooseLayerEventHandler> ChooseLayerRemove_DMapEvents_ChooseLayerEventHandler
        {
            // Detours -= on ChooseLayer.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_ChooseLayer", 20)]
            set
            {
                // Independent of the add accessor above.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_ChooseLayerEventHandler>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_ChooseLayer", typeof(void), new global::System.Type[] {
                            typeof(global::AxMapWinGIS._DMapEvents_ChooseLayerEventHandler)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action Clear
        {
            // Clear takes no parameters and returns void, so a plain Action suffices.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Clear", 20)]
            set
            {
                // The empty Type array matches the parameterless overload. A delegate that does
                // nothing keeps Clear from reaching the real control.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "Clear", typeof(void), new global::System.Type[0]);
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> ClearDrawingInt32
        {
            // ClearDrawing takes one int and is a separate method from the parameterless
            // ClearDrawings below.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ClearDrawing", 20)]
            set
            {
                // The delegate receives the int the caller passed, so a test can record which
                // value was cleared. The Type array holding typeof(int) excludes any other
                // overload.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, int>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "ClearDrawing", typeof(void), new global::System.Type[] {
                            typeof(int)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> ClearDrawingLabelsInt32
        {
            // ClearDrawingLabels also takes one int, detoured independently of ClearDrawing.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ClearDrawingLabels", 20)]
            set
            {
                // Shimming ClearDrawing does not affect this method; each needs its own delegate.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, int>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "ClearDrawingLabels", typeof(void), new global::System.Type[] {
                            typeof(int)});
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ClearDrawings
        {
            // ClearDrawings has no parameters, unlike ClearDrawing with its int.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ClearDrawings", 20)]
            set
            {
                // Matched as a parameterless void method.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "ClearDrawings", typeof(void), new global::System.Type[0]);
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ClearExtentHistory
        {
            // ClearExtentHistory, parameterless and void.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ClearExtentHistory", 20)]
            set
            {
                // A no-op delegate here leaves the real control untouched when code under test
                // calls this method.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "ClearExtentHistory", typeof(void), new global::System.Type[0]);
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap> Constructor
        {
            // This property is static, unlike the instance setters around it.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set
            {
                // The instance argument is null and the delegate is passed without Uncurrify,
                // because Action<AxMap> already receives the object being built. The detour
                // therefore replaces the parameterless constructor for each AxMap created while
                // the context is active, and the delegate can set up that object.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, ".ctor", typeof(void), new global::System.Type[0]);
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action CreateSink
        {
            // CreateSink is non-public, like AttachInterfaces.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("CreateSink", 36)]
            set
            {
                // Registered with the non-public call and matched as a parameterless void method.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "CreateSink", typeof(void), new global::System.Type[0]);
            }
        }
        
        /// <summary>Sets the shim behavior.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::System.Drawing.Color> CtlbackColorGet
        {
            // Getter of CtlbackColor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_CtlbackColor", 20)]
            set
            {
                // The parameterless Func supplies the System.Drawing.Color that each read of
                // CtlbackColor returns on this instance; the return type given here is that Color
                // struct.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<global::AxMapWinGIS.AxMap, global::System.Drawing.Color>(), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_CtlbackColor", typeof(global::System.Drawing.Color), new global::System.Type[0]);
            }
        }
    }
}
