/*
 * Lets a test replace members of one particular AxMap object with delegates the test supplies: the
 * coordinate conversion methods, the Projection property, two pairs of event accessors and a set
 * of non-public event-raising methods. Every property here is write-only. Assigning a delegate
 * passes it to ShimRuntime along with the wrapped instance, the target member's name, its return
 * type and its exact parameter types. Calls of that member on that instance then go to the
 * delegate instead of the real body. Each delegate first passes through FakesExtensions.Uncurrify,
 * whose type arguments put AxMap in front of the delegate's own, so the registered form also takes
 * the instance as a leading argument. A shim must be assigned before the code under test makes the
 * call it is meant to catch.
 */
using System;
using Microsoft.QualityTools.Testing.Fakes.Shims;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Stubs;

namespace AxMapWinGIS.Fakes
{
    public partial class ShimAxMap : ShimBase<AxMap>
    {
        /// <summary>
        /// Replaces the conversion from screen pixels to projected map coordinates. The delegate
        /// receives the pixel x and y by value and the two results by reference, and whatever it
        /// writes into the ref slots is what the caller gets back. Example: a delegate that sets
        /// the third argument to x * 2 and the fourth to y * 2 makes a call with 10 and 5 hand back
        /// 20 and 10.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double> PixelToProjDoubleDoubleDoubleRefDoubleRef
        {
            // The attribute names the member this setter redirects, and it is the same name passed
            // as a string to ShimRuntime below.
            [ShimMethod("PixelToProj", 20)]
            set
            {
                
                   // The type list has to describe the real signature. The last two entries use
                   // MakeByRefType so that the lookup describes third and fourth parameters of
                   // type ref double; plain typeof(double) there would describe a different
                   // signature. typeof(void) is the return type being matched.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, double, double, double, double>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "PixelToProj", typeof(void), new Type[] { typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType() });
            }
        }
        /// <summary>
        /// Replaces the PixelsPerDegree getter, so reading the property on this instance returns
        /// whatever the delegate returns rather than a value computed by the control.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double> PixelsPerDegreeGet
        {
            [ShimMethod("get_PixelsPerDegree", 20)]
            set
            {
                
                   // A property getter is registered under its accessor name, get_PixelsPerDegree.
                   // The empty Type array states that the getter takes no parameters.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, double>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "get_PixelsPerDegree", typeof(double), new Type[0]);
            }
        }
        /// <summary>
        /// Redirects PlaceAllMapLabels, which takes one int and returns a MapWinGIS.PlacedLabels
        /// object. The delegate's return value is what the caller receives on this instance.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, global::MapWinGIS.PlacedLabels> PlaceAllMapLabelsInt32
        {
            [ShimMethod("PlaceAllMapLabels", 20)]
            set
            {
                
                   // Uncurrify's type arguments list AxMap first, then the int parameter, then the
                   // PlacedLabels result, matching the delegate with the instance added in front.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, global::MapWinGIS.PlacedLabels>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "PlaceAllMapLabels", typeof(global::MapWinGIS.PlacedLabels), new Type[] { typeof(int) });
            }
        }
        /// <summary>
        /// Like PixelToProj, the last two doubles are ref outputs, but this delegate also returns a
        /// bool, which becomes the method's return value on this instance. A test can return false
        /// to drive a caller down its failure branch, and can write to or leave the ref values as
        /// it chooses.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, bool> ProjToDegreesDoubleDoubleDoubleRefDoubleRef
        {
            [ShimMethod("ProjToDegrees", 20)]
            set
            {
                
                   // typeof(bool) is part of the signature the runtime is asked to match, next to
                   // the two by-value and two by-reference doubles.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, double, double, double, double, bool>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "ProjToDegrees", typeof(bool), new Type[] { typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType() });
            }
        }
        /// <summary>
        /// The reverse direction of PixelToProj: projected coordinates come in by value and pixel
        /// coordinates go out through the two ref parameters. Example: writing x / 2 and y / 2
        /// turns a call with 20 and 10 into results of 10 and 5.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double> ProjToPixelDoubleDoubleDoubleRefDoubleRef
        {
            [ShimMethod("ProjToPixel", 20)]
            set
            {
                
                   // Uses the same four-parameter shape and void return as the PixelToProj
                   // registration, differing only in the method name.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, double, double, double, double>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "ProjToPixel", typeof(void), new Type[] { typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType() });
            }
        }
        /// <summary>
        /// Replaces the add accessor of the ProjectionChanged event. Once this is set, subscribing
        /// a handler on this instance calls the delegate with that handler instead of running the
        /// real add body. The handler is then kept only if the delegate keeps it.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.EventHandler> ProjectionChangedAddEventHandler
        {
            [ShimMethod("add_ProjectionChanged", 20)]
            set
            {
                
                   // Event accessors are registered under their add_ and remove_ names, with the
                   // handler type as the only parameter and void as the return type.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, global::System.EventHandler>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "add_ProjectionChanged", typeof(void), new Type[] { typeof(global::System.EventHandler) });
            }
        }
        /// <summary>
        /// Counterpart for unsubscribing. If only the add accessor is shimmed, removal still runs
        /// the real accessor. A test that records handlers in its add delegate has to drop them
        /// here for removals to show up.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.EventHandler> ProjectionChangedRemoveEventHandler
        {
            [ShimMethod("remove_ProjectionChanged", 20)]
            set
            {
                
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, global::System.EventHandler>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "remove_ProjectionChanged", typeof(void), new Type[] { typeof(global::System.EventHandler) });
            }
        }
        /// <summary>
        /// Replaces reading the Projection property. The delegate's tkMapProjection value is what
        /// any code reading Projection on this instance receives.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkMapProjection> ProjectionGet
        {
            [ShimMethod("get_Projection", 20)]
            set
            {
                
                   // The getter takes no parameters, hence the empty Type array, and its return
                   // type is tkMapProjection.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, global::MapWinGIS.tkMapProjection>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "get_Projection", typeof(global::MapWinGIS.tkMapProjection), new Type[0]);
            }
        }
        /// <summary>
        /// Works the same way as the ProjectionChanged add shim. The handler type is the control's
        /// own _DMapEvents_ProjectionMismatchEventHandler rather than EventHandler, and that exact
        /// delegate type must appear in the parameter list.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler> ProjectionMismatchAdd_DMapEvents_ProjectionMismatchEventHandler
        {
            [ShimMethod("add_ProjectionMismatch", 20)]
            set
            {
                
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "add_ProjectionMismatch", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler) });
            }
        }
        /// <summary>
        /// Counterpart for unsubscribing from ProjectionMismatch, with the same handler type as the
        /// add shim above.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler> ProjectionMismatchRemove_DMapEvents_ProjectionMismatchEventHandler
        {
            [ShimMethod("remove_ProjectionMismatch", 20)]
            set
            {
                
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "remove_ProjectionMismatch", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler) });
            }
        }
        /// <summary>
        /// Replaces the Projection setter, and the delegate receives the value being assigned, so a
        /// test can capture it. The real setter body does not run. A later read of Projection on
        /// this instance therefore returns whatever the real getter or a ProjectionGet shim gives,
        /// not necessarily the assigned value.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkMapProjection> ProjectionSettkMapProjection
        {
            [ShimMethod("set_Projection", 20)]
            set
            {
                
                   // Setters are registered under set_Projection with the property type as the
                   // single parameter and void as the return type.
                   ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, global::MapWinGIS.tkMapProjection>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "set_Projection", typeof(void), new Type[] { typeof(global::MapWinGIS.tkMapProjection) });
            }
        }
        /// <summary>
        /// First of the Raise shims. Each targets a non-public instance method that takes a sender
        /// object and an event-argument object. Replacing one catches that call on this instance,
        /// so a test can inspect the arguments, and the real raising body does not run.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_AfterDrawingEvent> RaiseOnAfterDrawingObject_DMapEvents_AfterDrawingEvent
        {
            [ShimMethod("RaiseOnAfterDrawing", 36)]
            set
            {
                
                   // SetShimNonPublicInstance is used here instead of the public variant, so
                   // RaiseOnAfterDrawing is looked up among the non-public instance members of
                   // AxMap.
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_AfterDrawingEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnAfterDrawing", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_AfterLayersEvent> RaiseOnAfterLayersObject_DMapEvents_AfterLayersEvent
        {
            [ShimMethod("RaiseOnAfterLayers", 36)]
            set
            {
                
                   // The parameter list pairs object with _DMapEvents_AfterLayersEvent. Each Raise
                   // method has its own event-argument type, and the registration must name that
                   // exact type.
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_AfterLayersEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnAfterLayers", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent> RaiseOnAfterShapeEditObject_DMapEvents_AfterShapeEditEvent
        {
            [ShimMethod("RaiseOnAfterShapeEdit", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnAfterShapeEdit", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent) });
            }
        }
        /// <summary>
        /// Paired with the BackgroundLoadingStarted shim below. These are two separate methods, and
        /// shimming one leaves the other running its real body.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent> RaiseOnBackgroundLoadingFinishedObject_DMapEvents_BackgroundLoadingFinishedEvent
        {
            [ShimMethod("RaiseOnBackgroundLoadingFinished", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnBackgroundLoadingFinished", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent) });
            }
        }
        /// <summary>
        /// Catches the non-public method for the start of background loading, taking object and
        /// _DMapEvents_BackgroundLoadingStartedEvent.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent> RaiseOnBackgroundLoadingStartedObject_DMapEvents_BackgroundLoadingStartedEvent
        {
            [ShimMethod("RaiseOnBackgroundLoadingStarted", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnBackgroundLoadingStarted", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent) });
            }
        }
        /// <summary>
        /// Catches RaiseOnBeforeDeleteShape on this instance. The delegate receives the sender and
        /// the _DMapEvents_BeforeDeleteShapeEvent argument object as passed by the caller.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent> RaiseOnBeforeDeleteShapeObject_DMapEvents_BeforeDeleteShapeEvent
        {
            [ShimMethod("RaiseOnBeforeDeleteShape", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnBeforeDeleteShape", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent) });
            }
        }
        /// <summary>
        /// The BeforeDrawing counterpart of the AfterDrawing shim. Each shim covers only the method
        /// named in its attribute.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_BeforeDrawingEvent> RaiseOnBeforeDrawingObject_DMapEvents_BeforeDrawingEvent
        {
            [ShimMethod("RaiseOnBeforeDrawing", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_BeforeDrawingEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnBeforeDrawing", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_BeforeLayersEvent> RaiseOnBeforeLayersObject_DMapEvents_BeforeLayersEvent
        {
            [ShimMethod("RaiseOnBeforeLayers", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_BeforeLayersEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnBeforeLayers", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent> RaiseOnBeforeShapeEditObject_DMapEvents_BeforeShapeEditEvent
        {
            [ShimMethod("RaiseOnBeforeShapeEdit", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnBeforeShapeEdit", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent> RaiseOnBeforeVertexDigitizedObject_DMapEvents_BeforeVertexDigitizedEvent
        {
            [ShimMethod("RaiseOnBeforeVertexDigitized", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnBeforeVertexDigitized", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent) });
            }
        }
        /// <summary>
        /// Catches RaiseOnChooseLayer, passing the delegate the _DMapEvents_ChooseLayerEvent
        /// argument object built by the caller.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_ChooseLayerEvent> RaiseOnChooseLayerObject_DMapEvents_ChooseLayerEvent
        {
            [ShimMethod("RaiseOnChooseLayer", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_ChooseLayerEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnChooseLayer", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_ChooseLayerEvent) });
            }
        }
        /// <summary>
        /// Unlike most Raise methods here, RaiseOnDblClick takes the plain System.EventArgs type,
        /// and the parameter list below must use that type to match.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::System.EventArgs> RaiseOnDblClickObjectEventArgs
        {
            [ShimMethod("RaiseOnDblClick", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::System.EventArgs>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnDblClick", typeof(void), new Type[] { typeof(object), typeof(global::System.EventArgs) });
            }
        }
        /// <summary>
        /// RaiseOnExtentsChanged also takes System.EventArgs, so its delegate type is the same as
        /// the DblClick shim and only the method name tells them apart.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::System.EventArgs> RaiseOnExtentsChangedObjectEventArgs
        {
            [ShimMethod("RaiseOnExtentsChanged", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::System.EventArgs>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnExtentsChanged", typeof(void), new Type[] { typeof(object), typeof(global::System.EventArgs) });
            }
        }
        /// <summary>
        /// Catches RaiseOnFileDropped with its _DMapEvents_FileDroppedEvent argument.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_FileDroppedEvent> RaiseOnFileDroppedObject_DMapEvents_FileDroppedEvent
        {
            [ShimMethod("RaiseOnFileDropped", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_FileDroppedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnFileDropped", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_FileDroppedEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent> RaiseOnGridOpenedObject_DMapEvents_GridOpenedEvent
        {
            [ShimMethod("RaiseOnGridOpened", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_GridOpenedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnGridOpened", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent> RaiseOnLayerAddedObject_DMapEvents_LayerAddedEvent
        {
            [ShimMethod("RaiseOnLayerAdded", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_LayerAddedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnLayerAdded", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEvent) });
            }
        }
        /// <summary>
        /// Catches RaiseOnLayerProjectionIsEmpty with its own
        /// _DMapEvents_LayerProjectionIsEmptyEvent argument type.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent> RaiseOnLayerProjectionIsEmptyObject_DMapEvents_LayerProjectionIsEmptyEvent
        {
            [ShimMethod("RaiseOnLayerProjectionIsEmpty", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnLayerProjectionIsEmpty", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent> RaiseOnLayerRemovedObject_DMapEvents_LayerRemovedEvent
        {
            [ShimMethod("RaiseOnLayerRemoved", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_LayerRemovedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnLayerRemoved", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEvent) });
            }
        }
        /// <summary>
        /// RaiseOnLayerReprojectedIncomplete and RaiseOnLayerReprojected are distinct methods with
        /// distinct argument types. A test that must catch both has to assign both shims.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent> RaiseOnLayerReprojectedIncompleteObject_DMapEvents_LayerReprojectedIncompleteEvent
        {
            [ShimMethod("RaiseOnLayerReprojectedIncomplete", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnLayerReprojectedIncomplete", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent) });
            }
        }
        /// <summary>
        /// Catches RaiseOnLayerReprojected, the second of the two reprojection methods.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent> RaiseOnLayerReprojectedObject_DMapEvents_LayerReprojectedEvent
        {
            [ShimMethod("RaiseOnLayerReprojected", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnLayerReprojected", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_LayerReprojectedEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_MapStateEvent> RaiseOnMapStateObject_DMapEvents_MapStateEvent
        {
            [ShimMethod("RaiseOnMapState", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_MapStateEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnMapState", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_MapStateEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent> RaiseOnMeasuringChangedObject_DMapEvents_MeasuringChangedEvent
        {
            [ShimMethod("RaiseOnMeasuringChanged", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnMeasuringChanged", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_MeasuringChangedEvent) });
            }
        }
        /// <summary>
        /// The method name ends in Event, RaiseOnMouseDownEvent, and the string passed below must
        /// match it character for character. The same holds for the MouseMove and MouseUp shims
        /// that follow.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_MouseDownEvent> RaiseOnMouseDownEventObject_DMapEvents_MouseDownEvent
        {
            [ShimMethod("RaiseOnMouseDownEvent", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_MouseDownEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnMouseDownEvent", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_MouseDownEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent> RaiseOnMouseMoveEventObject_DMapEvents_MouseMoveEvent
        {
            [ShimMethod("RaiseOnMouseMoveEvent", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_MouseMoveEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnMouseMoveEvent", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_MouseMoveEvent) });
            }
        }
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_MouseUpEvent> RaiseOnMouseUpEventObject_DMapEvents_MouseUpEvent
        {
            [ShimMethod("RaiseOnMouseUpEvent", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_MouseUpEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnMouseUpEvent", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_MouseUpEvent) });
            }
        }
        /// <summary>
        /// The target name repeats On, RaiseOnOnDrawBackBuffer2, and it is a separate method from
        /// RaiseOnOnDrawBackBuffer with a separate argument type.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event> RaiseOnOnDrawBackBuffer2Object_DMapEvents_OnDrawBackBuffer2Event
        {
            [ShimMethod("RaiseOnOnDrawBackBuffer2", 36)]
            set
            {
                
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnOnDrawBackBuffer2", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event) });
            }
        }
        /// <summary>
        /// Catches RaiseOnOnDrawBackBuffer, taking object and _DMapEvents_OnDrawBackBufferEvent.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent> RaiseOnOnDrawBackBufferObject_DMapEvents_OnDrawBackBufferEvent
        {
            [ShimMethod("RaiseOnOnDrawBackBuffer", 36)]
            set
            {
                
                   // Like every registration in this class, this one is tied to this.Instance, so
                   // other AxMap objects keep running the real RaiseOnOnDrawBackBuffer.
                   ShimRuntime.SetShimNonPublicInstance(FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, object, global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent>(value), typeof(AxMapWinGIS.AxMap), (object)this.Instance, "RaiseOnOnDrawBackBuffer", typeof(void), new Type[] { typeof(object), typeof(global::AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent) });
            }
        }
    }
}
