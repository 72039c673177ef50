/*
 * Lets a test replace individual members of one AxMap object with its own delegates. Each set-only
 * property takes a delegate and adapts it with Uncurrify to the receiver-first shape that an
 * instance detour needs. It then registers it with ShimRuntime under the member's name, return
 * type and exact parameter-type list. The registration is tied to Instance, the object this shim
 * wraps, so other AxMap objects keep their real behaviour. Non-public RaiseOn... methods go
 * through SetShimNonPublicInstance, while public methods, property accessors and event add/remove
 * accessors go through SetShimPublicInstance. As with any Fakes shim, the detours only take effect
 * while a ShimsContext is active.
 */
namespace AxMapWinGIS.Fakes {
    using System;
    using Microsoft.QualityTools.Testing.Fakes;
    
    
    /// <summary>Shim type for <see cref="T:AxMapWinGIS.AxMap" /></summary>
    [global::System.Diagnostics.DebuggerDisplay("Shim of AxMap")]
    public partial class ShimAxMap : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMap> {
        
        /// <summary>
        /// Replaces the body of the non-public RaiseOnProjectionChanged(object, EventArgs) on
        /// Instance, so the real raising code does not run and the test's delegate receives the
        /// sender and arguments instead. The property has no getter, so a detour cannot be read
        /// back once it is set.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::System.EventArgs> RaiseOnProjectionChangedObjectEventArgs {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnProjectionChanged", 36)]
            set {
                // The target is found by name, return type and parameter types together. The Type
                // array must list object then EventArgs in the same order as the delegate's type
                // arguments.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::System.EventArgs>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnProjectionChanged", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::System.EventArgs)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnProjectionMismatch on Instance. While it is set, handlers of the matching
        /// event are reached through this path only if the supplied delegate calls them itself.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_ProjectionMismatchEvent> RaiseOnProjectionMismatchObject_DMapEvents_ProjectionMismatchEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnProjectionMismatch", 36)]
            set {
                // The non-public variant of the registration call is needed because the raiser is
                // not public. The public variant matches only public members.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_ProjectionMismatchEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnProjectionMismatch", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_ProjectionMismatchEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnSelectBoxDrag on Instance. The delegate receives the same object and
        /// _DMapEvents_SelectBoxDragEvent pair the real raiser would get.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_SelectBoxDragEvent> RaiseOnSelectBoxDragObject_DMapEvents_SelectBoxDragEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnSelectBoxDrag", 36)]
            set {
                // The Type array has two entries because Action<object,
                // _DMapEvents_SelectBoxDragEvent> has two parameters and no result. The return
                // type is given as void to match.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_SelectBoxDragEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnSelectBoxDrag", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_SelectBoxDragEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnSelectBoxFinal on Instance. It is registered separately from the drag
        /// raiser, so a test can intercept one and leave the other real.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_SelectBoxFinalEvent> RaiseOnSelectBoxFinalObject_DMapEvents_SelectBoxFinalEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnSelectBoxFinal", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_SelectBoxFinalEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnSelectBoxFinal", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_SelectBoxFinalEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnSelectionChanged on Instance. It is independent of the add/remove shims
        /// for SelectionChanged further down, which only affect subscription.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_SelectionChangedEvent> RaiseOnSelectionChangedObject_DMapEvents_SelectionChangedEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnSelectionChanged", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_SelectionChangedEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnSelectionChanged", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_SelectionChangedEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnShapeHighlighted on Instance, taking a sender object and a
        /// _DMapEvents_ShapeHighlightedEvent.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_ShapeHighlightedEvent> RaiseOnShapeHighlightedObject_DMapEvents_ShapeHighlightedEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnShapeHighlighted", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_ShapeHighlightedEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnShapeHighlighted", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_ShapeHighlightedEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnShapeIdentified on Instance. The signature passed to ShimRuntime is
        /// (object, _DMapEvents_ShapeIdentifiedEvent) returning void.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent> RaiseOnShapeIdentifiedObject_DMapEvents_ShapeIdentifiedEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnShapeIdentified", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnShapeIdentified", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnShapeValidationFailed on Instance. A test can use it to observe the
        /// arguments without any subscriber being invoked by the real raiser.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent> RaiseOnShapeValidationFailedObject_DMapEvents_ShapeValidationFailedEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnShapeValidationFailed", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnShapeValidationFailed", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnSnapPointFound on Instance, with parameters object and
        /// _DMapEvents_SnapPointFoundEvent.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_SnapPointFoundEvent> RaiseOnSnapPointFoundObject_DMapEvents_SnapPointFoundEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnSnapPointFound", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_SnapPointFoundEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnSnapPointFound", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_SnapPointFoundEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnSnapPointRequested on Instance. The argument object is passed to the
        /// delegate as is, so the delegate can inspect or change its fields.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent> RaiseOnSnapPointRequestedObject_DMapEvents_SnapPointRequestedEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnSnapPointRequested", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnSnapPointRequested", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_SnapPointRequestedEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnTilesLoaded on Instance, with parameters object and
        /// _DMapEvents_TilesLoadedEvent.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent> RaiseOnTilesLoadedObject_DMapEvents_TilesLoadedEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnTilesLoaded", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_TilesLoadedEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnTilesLoaded", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_TilesLoadedEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnUndoListChanged on Instance. Like the projection-changed raiser, it takes
        /// a plain EventArgs rather than an event-specific argument type.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::System.EventArgs> RaiseOnUndoListChangedObjectEventArgs {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnUndoListChanged", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::System.EventArgs>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnUndoListChanged", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::System.EventArgs)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnValidateShape on Instance. The argument object is handed to the delegate,
        /// so any value the delegate sets on it is what the caller sees afterwards.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent> RaiseOnValidateShapeObject_DMapEvents_ValidateShapeEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnValidateShape", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_ValidateShapeEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnValidateShape", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEvent)});
            }
        }
        
        /// <summary>
        /// Detours RaiseOnVertexAdded on Instance, the last of the non-public raisers in this part.
        /// Everything after it targets public members.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent> RaiseOnVertexAddedObject_DMapEvents_VertexAddedEvent {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RaiseOnVertexAdded", 36)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap, object, global::AxMapWinGIS._DMapEvents_VertexAddedEvent>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RaiseOnVertexAdded", typeof(void), new global::System.Type[] {
                        typeof(object),
                        typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEvent)});
            }
        }
        
        /// <summary>
        /// Replaces the public ReSourceLayer(int, string) on Instance. The delegate gets the two
        /// arguments in that order, and no result is expected because the target returns void.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> ReSourceLayerInt32String {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ReSourceLayer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, string>(), typeof(global::AxMapWinGIS.AxMap), Instance, "ReSourceLayer", typeof(void), new global::System.Type[] {
                        typeof(int),
                        typeof(string)});
            }
        }
        
        /// <summary>
        /// Replaces the getter of RecenterMapOnZoom. The Type array is empty because a getter takes
        /// no arguments, and the delegate's bool result becomes the property value callers read.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> RecenterMapOnZoomGet {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_RecenterMapOnZoom", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "get_RecenterMapOnZoom", typeof(bool), new global::System.Type[] {
                        });
            }
        }
        
        /// <summary>
        /// Replaces only the setter of RecenterMapOnZoom. If the getter is not shimmed as well, a
        /// value written here is not what the real getter later returns, since the real setter
        /// never runs.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> RecenterMapOnZoomSetBoolean {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_RecenterMapOnZoom", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "set_RecenterMapOnZoom", typeof(void), new global::System.Type[] {
                        typeof(bool)});
            }
        }
        
        /// <summary>
        /// Replaces the parameterless Redraw on Instance. The empty Type array is what selects the
        /// no-argument signature.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action Redraw {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Redraw", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap>(), typeof(global::AxMapWinGIS.AxMap), Instance, "Redraw", typeof(void), new global::System.Type[] {
                        });
            }
        }
        
        /// <summary>
        /// Replaces Redraw2, which takes a single tkRedrawType value. It is a separate member from
        /// Redraw and Redraw3, so each needs its own detour.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkRedrawType> Redraw2tkRedrawType {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Redraw2", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, MapWinGIS.tkRedrawType>(), typeof(global::AxMapWinGIS.AxMap), Instance, "Redraw2", typeof(void), new global::System.Type[] {
                        typeof(MapWinGIS.tkRedrawType)});
            }
        }
        
        /// <summary>
        /// Replaces Redraw3(tkRedrawType, bool). Uncurrify is given AxMap plus both parameter types
        /// so the adapted delegate has the receiver first, then the two arguments.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkRedrawType, bool> Redraw3tkRedrawTypeBoolean {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Redraw3", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, MapWinGIS.tkRedrawType, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "Redraw3", typeof(void), new global::System.Type[] {
                        typeof(MapWinGIS.tkRedrawType),
                        typeof(bool)});
            }
        }
        
        /// <summary>
        /// Replaces ReloadOgrLayerFromSource(int), which returns bool. The last type argument of
        /// the Func is the result, so the Type array holds one entry, int, and the return type is
        /// given as bool.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> ReloadOgrLayerFromSourceInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ReloadOgrLayerFromSource", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "ReloadOgrLayerFromSource", typeof(bool), new global::System.Type[] {
                        typeof(int)});
            }
        }
        
        /// <summary>
        /// Replaces RemoveAllLayers on Instance. Because the real body is skipped, the control's
        /// layers stay as they were unless the delegate changes them.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action RemoveAllLayers {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RemoveAllLayers", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RemoveAllLayers", typeof(void), new global::System.Type[] {
                        });
            }
        }
        
        /// <summary>
        /// Replaces RemoveLayer(int). It is registered apart from RemoveLayerWithoutClosing, so
        /// shimming one leaves the other calling the real code.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> RemoveLayerInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RemoveLayer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RemoveLayer", typeof(void), new global::System.Type[] {
                        typeof(int)});
            }
        }
        
        /// <summary>
        /// Replaces RemoveLayerOptions(int, string). The delegate's bool result is returned to the
        /// caller in place of the real one.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string, bool> RemoveLayerOptionsInt32String {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RemoveLayerOptions", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, string, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RemoveLayerOptions", typeof(bool), new global::System.Type[] {
                        typeof(int),
                        typeof(string)});
            }
        }
        
        /// <summary>
        /// Replaces RemoveLayerWithoutClosing(int), which takes one int and returns nothing.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> RemoveLayerWithoutClosingInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RemoveLayerWithoutClosing", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RemoveLayerWithoutClosing", typeof(void), new global::System.Type[] {
                        typeof(int)});
            }
        }
        
        /// <summary>
        /// Replaces Resize(int, int). Both arguments reach the delegate in declaration order, so
        /// the first int is the first argument at the call site.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> ResizeInt32Int32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("Resize", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, int>(), typeof(global::AxMapWinGIS.AxMap), Instance, "Resize", typeof(void), new global::System.Type[] {
                        typeof(int),
                        typeof(int)});
            }
        }
        
        /// <summary>
        /// Replaces RestartBackgroundLoading(int) on Instance.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> RestartBackgroundLoadingInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("RestartBackgroundLoading", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(global::AxMapWinGIS.AxMap), Instance, "RestartBackgroundLoading", typeof(void), new global::System.Type[] {
                        typeof(int)});
            }
        }
        
        /// <summary>
        /// Replaces the ReuseTileBuffer getter. The delegate's return value is what every read of
        /// the property on Instance yields while the shim is active.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ReuseTileBufferGet {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ReuseTileBuffer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "get_ReuseTileBuffer", typeof(bool), new global::System.Type[] {
                        });
            }
        }
        
        /// <summary>
        /// Replaces the ReuseTileBuffer setter. It is paired with the getter shim above only if the
        /// test sets both.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ReuseTileBufferSetBoolean {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ReuseTileBuffer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "set_ReuseTileBuffer", typeof(void), new global::System.Type[] {
                        typeof(bool)});
            }
        }
        
        /// <summary>
        /// Replaces SaveLayerOptions. Func&lt;int, string, bool, string, bool&gt; has five type
        /// arguments, but the last is the result, so the Type array lists four parameters (int,
        /// string, bool, string) and the return type is bool.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string, bool, string, bool> SaveLayerOptionsInt32StringBooleanString {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SaveLayerOptions", 20)]
            set {
                // Uncurrify takes the receiver type plus all five of the Func's type arguments, so
                // the adapted delegate has six type positions.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, string, bool, string, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "SaveLayerOptions", typeof(bool), new global::System.Type[] {
                        typeof(int),
                        typeof(string),
                        typeof(bool),
                        typeof(string)});
            }
        }
        
        /// <summary>
        /// Replaces SaveMapState(string, bool, bool). For example, a delegate that returns false
        /// makes every SaveMapState call on Instance report false, whatever the arguments.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string, bool, bool, bool> SaveMapStateStringBooleanBoolean {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SaveMapState", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, string, bool, bool, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "SaveMapState", typeof(bool), new global::System.Type[] {
                        typeof(string),
                        typeof(bool),
                        typeof(bool)});
            }
        }
        
        /// <summary>
        /// Replaces the ScalebarUnits getter. The return type passed here is tkScalebarUnits rather
        /// than bool, because that is the property's type.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkScalebarUnits> ScalebarUnitsGet {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ScalebarUnits", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, MapWinGIS.tkScalebarUnits>(), typeof(global::AxMapWinGIS.AxMap), Instance, "get_ScalebarUnits", typeof(MapWinGIS.tkScalebarUnits), new global::System.Type[] {
                        });
            }
        }
        
        /// <summary>
        /// Replaces the ScalebarUnits setter, which takes one tkScalebarUnits and returns void.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkScalebarUnits> ScalebarUnitsSettkScalebarUnits {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ScalebarUnits", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, MapWinGIS.tkScalebarUnits>(), typeof(global::AxMapWinGIS.AxMap), Instance, "set_ScalebarUnits", typeof(void), new global::System.Type[] {
                        typeof(MapWinGIS.tkScalebarUnits)});
            }
        }
        
        /// <summary>
        /// Replaces the ScalebarVisible getter.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ScalebarVisibleGet {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ScalebarVisible", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "get_ScalebarVisible", typeof(bool), new global::System.Type[] {
                        });
            }
        }
        
        /// <summary>
        /// Replaces the ScalebarVisible setter. When only this half is shimmed, reads still go to
        /// the real getter.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ScalebarVisibleSetBoolean {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ScalebarVisible", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "set_ScalebarVisible", typeof(void), new global::System.Type[] {
                        typeof(bool)});
            }
        }
        
        /// <summary>
        /// Replaces add_SelectBoxDrag, the accessor behind += on the SelectBoxDrag event. Handlers
        /// attached to Instance go to the delegate instead of the control's own subscription list.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler> SelectBoxDragAdd_DMapEvents_SelectBoxDragEventHandler {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_SelectBoxDrag", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, global::AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler>(), typeof(global::AxMapWinGIS.AxMap), Instance, "add_SelectBoxDrag", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler)});
            }
        }
        
        /// <summary>
        /// Replaces remove_SelectBoxDrag, the accessor behind -=. If only the add side is shimmed,
        /// removal still runs the real accessor against a list that never received the handler.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler> SelectBoxDragRemove_DMapEvents_SelectBoxDragEventHandler {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_SelectBoxDrag", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, global::AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler>(), typeof(global::AxMapWinGIS.AxMap), Instance, "remove_SelectBoxDrag", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler)});
            }
        }
        
        /// <summary>
        /// Replaces add_SelectBoxFinal, so += on Instance passes the handler to the delegate
        /// instead of subscribing it.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler> SelectBoxFinalAdd_DMapEvents_SelectBoxFinalEventHandler {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_SelectBoxFinal", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, global::AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler>(), typeof(global::AxMapWinGIS.AxMap), Instance, "add_SelectBoxFinal", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler)});
            }
        }
        
        /// <summary>
        /// Replaces remove_SelectBoxFinal. It is usually set together with the add shim so that
        /// subscribe and unsubscribe stay consistent.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler> SelectBoxFinalRemove_DMapEvents_SelectBoxFinalEventHandler {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_SelectBoxFinal", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, global::AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler>(), typeof(global::AxMapWinGIS.AxMap), Instance, "remove_SelectBoxFinal", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler)});
            }
        }
        
        /// <summary>
        /// Replaces add_SelectionChanged on Instance. This changes subscription only, while the
        /// RaiseOnSelectionChanged detour above controls raising.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SelectionChangedEventHandler> SelectionChangedAdd_DMapEvents_SelectionChangedEventHandler {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_SelectionChanged", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, global::AxMapWinGIS._DMapEvents_SelectionChangedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), Instance, "add_SelectionChanged", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_SelectionChangedEventHandler)});
            }
        }
        
        /// <summary>
        /// Replaces remove_SelectionChanged, so -= on Instance calls the delegate with the handler
        /// being removed.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_SelectionChangedEventHandler> SelectionChangedRemove_DMapEvents_SelectionChangedEventHandler {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_SelectionChanged", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, global::AxMapWinGIS._DMapEvents_SelectionChangedEventHandler>(), typeof(global::AxMapWinGIS.AxMap), Instance, "remove_SelectionChanged", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_SelectionChangedEventHandler)});
            }
        }
        
        /// <summary>
        /// Replaces the SendMouseDown getter. The empty Type array matches its parameterless
        /// signature, and the delegate's bool result is returned to every reader on Instance.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> SendMouseDownGet {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_SendMouseDown", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(global::AxMapWinGIS.AxMap), Instance, "get_SendMouseDown", typeof(bool), new global::System.Type[] {
                        });
            }
        }
    }
}
