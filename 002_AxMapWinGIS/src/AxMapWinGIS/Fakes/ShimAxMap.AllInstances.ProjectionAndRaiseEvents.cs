namespace AxMapWinGIS.Fakes
{
    using AxMapWinGIS;
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using MapWinGIS;
    using Microsoft.QualityTools.Testing.Fakes;
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    /// <summary>Shim type for <see cref="AxMapWinGIS.AxMap" /></summary>
    [DebuggerDisplay("Shim of AxMap")]
    public partial class ShimAxMap : ShimBase<global::AxMapWinGIS.AxMap>
    {
        
        /// <summary>Shim helper type for <see cref="AxMapWinGIS.AxMap" /></summary>
        public static partial class AllInstances
        {
            /// <summary>Sets a shimmed implementation for <see cref="remove_OnDrawBackBuffer"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_OnDrawBackBufferEventHandler> OnDrawBackBufferRemove_DMapEvents_OnDrawBackBufferEventHandler { [ShimMethodAttribute("remove_OnDrawBackBuffer", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "remove_OnDrawBackBuffer", typeof(void), new System.Type[] {typeof(AxMapWinGIS._DMapEvents_OnDrawBackBufferEventHandler)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="set_Projection"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, MapWinGIS.tkMapProjection> ProjectionSettkMapProjection { [ShimMethodAttribute("set_Projection", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "set_Projection", typeof(void), new System.Type[] {typeof(MapWinGIS.tkMapProjection)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnAfterDrawing"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_AfterDrawingEvent> RaiseOnAfterDrawingObject_DMapEvents_AfterDrawingEvent { [ShimMethodAttribute("RaiseOnAfterDrawing", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnAfterDrawing", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_AfterDrawingEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnAfterLayers"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_AfterLayersEvent> RaiseOnAfterLayersObject_DMapEvents_AfterLayersEvent { [ShimMethodAttribute("RaiseOnAfterLayers", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnAfterLayers", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_AfterLayersEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnAfterShapeEdit"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_AfterShapeEditEvent> RaiseOnAfterShapeEditObject_DMapEvents_AfterShapeEditEvent { [ShimMethodAttribute("RaiseOnAfterShapeEdit", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnAfterShapeEdit", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_AfterShapeEditEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnBackgroundLoadingFinished"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent> RaiseOnBackgroundLoadingFinishedObject_DMapEvents_BackgroundLoadingFinishedEvent { [ShimMethodAttribute("RaiseOnBackgroundLoadingFinished", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnBackgroundLoadingFinished", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnBackgroundLoadingStarted"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent> RaiseOnBackgroundLoadingStartedObject_DMapEvents_BackgroundLoadingStartedEvent { [ShimMethodAttribute("RaiseOnBackgroundLoadingStarted", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnBackgroundLoadingStarted", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnBeforeDeleteShape"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent> RaiseOnBeforeDeleteShapeObject_DMapEvents_BeforeDeleteShapeEvent { [ShimMethodAttribute("RaiseOnBeforeDeleteShape", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnBeforeDeleteShape", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnBeforeDrawing"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_BeforeDrawingEvent> RaiseOnBeforeDrawingObject_DMapEvents_BeforeDrawingEvent { [ShimMethodAttribute("RaiseOnBeforeDrawing", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnBeforeDrawing", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeDrawingEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnBeforeLayers"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_BeforeLayersEvent> RaiseOnBeforeLayersObject_DMapEvents_BeforeLayersEvent { [ShimMethodAttribute("RaiseOnBeforeLayers", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnBeforeLayers", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeLayersEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnBeforeShapeEdit"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_BeforeShapeEditEvent> RaiseOnBeforeShapeEditObject_DMapEvents_BeforeShapeEditEvent { [ShimMethodAttribute("RaiseOnBeforeShapeEdit", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnBeforeShapeEdit", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeShapeEditEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnBeforeVertexDigitized"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent> RaiseOnBeforeVertexDigitizedObject_DMapEvents_BeforeVertexDigitizedEvent { [ShimMethodAttribute("RaiseOnBeforeVertexDigitized", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnBeforeVertexDigitized", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnChooseLayer"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_ChooseLayerEvent> RaiseOnChooseLayerObject_DMapEvents_ChooseLayerEvent { [ShimMethodAttribute("RaiseOnChooseLayer", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnChooseLayer", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_ChooseLayerEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnDblClick"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, System.EventArgs> RaiseOnDblClickObjectEventArgs { [ShimMethodAttribute("RaiseOnDblClick", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnDblClick", typeof(void), new System.Type[] {typeof(object), typeof(System.EventArgs)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnExtentsChanged"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, System.EventArgs> RaiseOnExtentsChangedObjectEventArgs { [ShimMethodAttribute("RaiseOnExtentsChanged", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnExtentsChanged", typeof(void), new System.Type[] {typeof(object), typeof(System.EventArgs)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnFileDropped"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_FileDroppedEvent> RaiseOnFileDroppedObject_DMapEvents_FileDroppedEvent { [ShimMethodAttribute("RaiseOnFileDropped", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnFileDropped", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_FileDroppedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnGridOpened"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_GridOpenedEvent> RaiseOnGridOpenedObject_DMapEvents_GridOpenedEvent { [ShimMethodAttribute("RaiseOnGridOpened", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnGridOpened", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_GridOpenedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnLayerAdded"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_LayerAddedEvent> RaiseOnLayerAddedObject_DMapEvents_LayerAddedEvent { [ShimMethodAttribute("RaiseOnLayerAdded", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnLayerAdded", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_LayerAddedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnLayerProjectionIsEmpty"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent> RaiseOnLayerProjectionIsEmptyObject_DMapEvents_LayerProjectionIsEmptyEvent { [ShimMethodAttribute("RaiseOnLayerProjectionIsEmpty", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnLayerProjectionIsEmpty", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnLayerRemoved"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_LayerRemovedEvent> RaiseOnLayerRemovedObject_DMapEvents_LayerRemovedEvent { [ShimMethodAttribute("RaiseOnLayerRemoved", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnLayerRemoved", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_LayerRemovedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnLayerReprojected"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_LayerReprojectedEvent> RaiseOnLayerReprojectedObject_DMapEvents_LayerReprojectedEvent { [ShimMethodAttribute("RaiseOnLayerReprojected", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnLayerReprojected", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_LayerReprojectedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnLayerReprojectedIncomplete"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent> RaiseOnLayerReprojectedIncompleteObject_DMapEvents_LayerReprojectedIncompleteEvent { [ShimMethodAttribute("RaiseOnLayerReprojectedIncomplete", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnLayerReprojectedIncomplete", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnMapState"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_MapStateEvent> RaiseOnMapStateObject_DMapEvents_MapStateEvent { [ShimMethodAttribute("RaiseOnMapState", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnMapState", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_MapStateEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnMeasuringChanged"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_MeasuringChangedEvent> RaiseOnMeasuringChangedObject_DMapEvents_MeasuringChangedEvent { [ShimMethodAttribute("RaiseOnMeasuringChanged", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnMeasuringChanged", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_MeasuringChangedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnMouseDownEvent"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_MouseDownEvent> RaiseOnMouseDownEventObject_DMapEvents_MouseDownEvent { [ShimMethodAttribute("RaiseOnMouseDownEvent", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnMouseDownEvent", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_MouseDownEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnMouseMoveEvent"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_MouseMoveEvent> RaiseOnMouseMoveEventObject_DMapEvents_MouseMoveEvent { [ShimMethodAttribute("RaiseOnMouseMoveEvent", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnMouseMoveEvent", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_MouseMoveEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnMouseUpEvent"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_MouseUpEvent> RaiseOnMouseUpEventObject_DMapEvents_MouseUpEvent { [ShimMethodAttribute("RaiseOnMouseUpEvent", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnMouseUpEvent", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_MouseUpEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnOnDrawBackBuffer"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent> RaiseOnOnDrawBackBufferObject_DMapEvents_OnDrawBackBufferEvent { [ShimMethodAttribute("RaiseOnOnDrawBackBuffer", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnOnDrawBackBuffer", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnOnDrawBackBuffer2"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event> RaiseOnOnDrawBackBuffer2Object_DMapEvents_OnDrawBackBuffer2Event { [ShimMethodAttribute("RaiseOnOnDrawBackBuffer2", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnOnDrawBackBuffer2", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_OnDrawBackBuffer2Event)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="add_ProjectionChanged"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, System.EventHandler> ProjectionChangedAddEventHandler { [ShimMethodAttribute("add_ProjectionChanged", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "add_ProjectionChanged", typeof(void), new System.Type[] {typeof(System.EventHandler)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="remove_ProjectionChanged"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, System.EventHandler> ProjectionChangedRemoveEventHandler { [ShimMethodAttribute("remove_ProjectionChanged", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "remove_ProjectionChanged", typeof(void), new System.Type[] {typeof(System.EventHandler)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnProjectionChanged"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, System.EventArgs> RaiseOnProjectionChangedObjectEventArgs { [ShimMethodAttribute("RaiseOnProjectionChanged", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnProjectionChanged", typeof(void), new System.Type[] {typeof(object), typeof(System.EventArgs)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnProjectionMismatch"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_ProjectionMismatchEvent> RaiseOnProjectionMismatchObject_DMapEvents_ProjectionMismatchEvent { [ShimMethodAttribute("RaiseOnProjectionMismatch", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnProjectionMismatch", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_ProjectionMismatchEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnSelectBoxDrag"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_SelectBoxDragEvent> RaiseOnSelectBoxDragObject_DMapEvents_SelectBoxDragEvent { [ShimMethodAttribute("RaiseOnSelectBoxDrag", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnSelectBoxDrag", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_SelectBoxDragEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnSelectBoxFinal"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent> RaiseOnSelectBoxFinalObject_DMapEvents_SelectBoxFinalEvent { [ShimMethodAttribute("RaiseOnSelectBoxFinal", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnSelectBoxFinal", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="RaiseOnSelectionChanged"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, object, AxMapWinGIS._DMapEvents_SelectionChangedEvent> RaiseOnSelectionChangedObject_DMapEvents_SelectionChangedEvent { [ShimMethodAttribute("RaiseOnSelectionChanged", BindingFlags.Instance | BindingFlags.NonPublic)] set { ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "RaiseOnSelectionChanged", typeof(void), new System.Type[] {typeof(object), typeof(AxMapWinGIS._DMapEvents_SelectionChangedEvent)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="get_PixelsPerDegree"/> method</summary>
            public static FakesDelegates.Func<AxMapWinGIS.AxMap, double> PixelsPerDegreeGet { [ShimMethodAttribute("get_PixelsPerDegree", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "get_PixelsPerDegree", typeof(double), new System.Type[] {}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="get_Projection"/> method</summary>
            public static FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.tkMapProjection> ProjectionGet { [ShimMethodAttribute("get_Projection", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "get_Projection", typeof(MapWinGIS.tkMapProjection), new System.Type[] {}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="add_ProjectionMismatch"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler> ProjectionMismatchAdd_DMapEvents_ProjectionMismatchEventHandler { [ShimMethodAttribute("add_ProjectionMismatch", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "add_ProjectionMismatch", typeof(void), new System.Type[] {typeof(AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="remove_ProjectionMismatch"/> method</summary>
            public static FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler> ProjectionMismatchRemove_DMapEvents_ProjectionMismatchEventHandler { [ShimMethodAttribute("remove_ProjectionMismatch", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "remove_ProjectionMismatch", typeof(void), new System.Type[] {typeof(AxMapWinGIS._DMapEvents_ProjectionMismatchEventHandler)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="PixelToDegrees"/> method</summary>
            public static FakesDelegates.RefRefFunc<AxMapWinGIS.AxMap, double, double, double, double, bool> PixelToDegreesDoubleDoubleDoubleRefDoubleRef { [ShimMethodAttribute("PixelToDegrees", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "PixelToDegrees", typeof(bool), new System.Type[] {typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType()}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="PixelToProj"/> method</summary>
            public static FakesDelegates.RefRefAction<AxMapWinGIS.AxMap, double, double, double, double> PixelToProjDoubleDoubleDoubleRefDoubleRef { [ShimMethodAttribute("PixelToProj", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "PixelToProj", typeof(void), new System.Type[] {typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType()}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="PlaceAllMapLabels"/> method</summary>
            public static FakesDelegates.Func<AxMapWinGIS.AxMap, int, MapWinGIS.PlacedLabels> PlaceAllMapLabelsInt32 { [ShimMethodAttribute("PlaceAllMapLabels", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "PlaceAllMapLabels", typeof(MapWinGIS.PlacedLabels), new System.Type[] {typeof(int)}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="ProjToDegrees"/> method</summary>
            public static FakesDelegates.RefRefFunc<AxMapWinGIS.AxMap, double, double, double, double, bool> ProjToDegreesDoubleDoubleDoubleRefDoubleRef { [ShimMethodAttribute("ProjToDegrees", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "ProjToDegrees", typeof(bool), new System.Type[] {typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType()}); } }
            
            /// <summary>Sets a shimmed implementation for <see cref="ProjToPixel"/> method</summary>
            public static FakesDelegates.RefRefAction<AxMapWinGIS.AxMap, double, double, double, double> ProjToPixelDoubleDoubleDoubleRefDoubleRef { [ShimMethodAttribute("ProjToPixel", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMap), null, "ProjToPixel", typeof(void), new System.Type[] {typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType()}); } }
        }
    }
}
