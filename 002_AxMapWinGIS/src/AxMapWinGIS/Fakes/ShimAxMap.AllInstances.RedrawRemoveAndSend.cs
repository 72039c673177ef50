/*
 * Lets tests replace selected AxMap members with their own delegates, for every AxMap instance at
 * once: event raisers, layer removal and saving, the redraw methods, property accessors for mouse
 * and selection-box flags, event subscription, serialization and extents. Each static property has
 * only a setter, and assigning a delegate passes it to the Fakes shim runtime together with the
 * target member's name, return type and parameter types, which together identify the member to
 * detour. Each delegate takes the AxMap instance being called first, then that member's own
 * arguments; for a Func, the last type argument is the return type given to the runtime. Shims
 * take effect only inside an active ShimsContext, so these assignments belong within one.
 */
using System;

namespace AxMapWinGIS.Fakes
{
    [global::System.Diagnostics.DebuggerDisplay("Shim of AxMap")]
    public partial class ShimAxMap : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMap>
    {
        public static partial class AllInstances
        {
            /// <summary>
            /// Detours the non-public RaiseOnShapeHighlighted on all instances. The delegate
            /// receives the instance, the sender object and the event-args object, and is an Action
            /// because the runtime is told the target returns void.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_ShapeHighlightedEvent> RaiseOnShapeHighlightedObject_DMapEvents_ShapeHighlightedEvent {
                // The value 36 sits on every non-public registration in this class and 20 on every
                // public one, so when editing keep the attribute value matched to whichever
                // runtime call the setter makes.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnShapeHighlighted", 36)]
                set {
                    // Non-public targets go through SetShimNonPublicInstance rather than the
                    // public variant. The lookup uses name, return type and this exact parameter
                    // list in this order, so the array has to match the delegate's parameters
                    // after the instance.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnShapeHighlighted", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEvent) });
                }
            }
            /// <summary>
            /// Same pattern as the highlight raiser, for RaiseOnShapeIdentified; the delegate's
            /// third type argument is the identified-event args, matching the second entry of the
            /// type array.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent> RaiseOnShapeIdentifiedObject_DMapEvents_ShapeIdentifiedEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnShapeIdentified", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnShapeIdentified", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent) });
                }
            }
            /// <summary>
            /// Replaces RaiseOnShapeValidationFailed on every AxMap; the delegate gets the instance
            /// first, then the sender and the validation-failed args in declaration order.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent> RaiseOnShapeValidationFailedObject_DMapEvents_ShapeValidationFailedEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnShapeValidationFailed", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnShapeValidationFailed", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEvent) });
                }
            }
            /// <summary>
            /// Replaces the non-public RaiseOnSnapPointFound; the delegate signature must stay
            /// Action&lt;AxMap, object, _DMapEvents_SnapPointFoundEvent&gt; to agree with the
            /// registered parameter types.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_SnapPointFoundEvent> RaiseOnSnapPointFoundObject_DMapEvents_SnapPointFoundEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnSnapPointFound", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnSnapPointFound", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEvent) });
                }
            }
            /// <summary>
            /// Covers RaiseOnSnapPointRequested. A test that wants to watch the event args passed
            /// to this raiser can capture the third delegate argument.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_SnapPointRequestedEvent> RaiseOnSnapPointRequestedObject_DMapEvents_SnapPointRequestedEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnSnapPointRequested", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnSnapPointRequested", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEvent) });
                }
            }
            /// <summary>
            /// Shims RaiseOnTilesLoaded, one of the nine non-public raisers registered at the top
            /// of this class, each with sender object plus a specific args type.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_TilesLoadedEvent> RaiseOnTilesLoadedObject_DMapEvents_TilesLoadedEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnTilesLoaded", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnTilesLoaded", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_TilesLoadedEvent) });
                }
            }
            /// <summary>
            /// Unlike the other raisers, RaiseOnUndoListChanged takes a plain System.EventArgs, so
            /// both the delegate and the type array name EventArgs rather than a _DMapEvents type.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, System.EventArgs> RaiseOnUndoListChangedObjectEventArgs {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnUndoListChanged", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnUndoListChanged", typeof(void), new System.Type[] { typeof(System.Object), typeof(System.EventArgs) });
                }
            }
            /// <summary>
            /// Detours RaiseOnValidateShape; the delegate sees the same args object the caller
            /// passed, so a test can read what was handed to the raiser.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_ValidateShapeEvent> RaiseOnValidateShapeObject_DMapEvents_ValidateShapeEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnValidateShape", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnValidateShape", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_ValidateShapeEvent) });
                }
            }
            /// <summary>
            /// Last of the non-public raisers here; below this point every registration uses
            /// SetShimPublicInstance and the attribute value 20.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Object, AxMapWinGIS._DMapEvents_VertexAddedEvent> RaiseOnVertexAddedObject_DMapEvents_VertexAddedEvent {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RaiseOnVertexAdded", 36)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(AxMap), null, "RaiseOnVertexAdded", typeof(void), new System.Type[] { typeof(System.Object), typeof(AxMapWinGIS._DMapEvents_VertexAddedEvent) });
                }
            }
            /// <summary>
            /// Detours the public ReSourceLayer(int, string); the delegate receives the instance,
            /// then the int and the string in that order, and returns nothing.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Int32, System.String> ReSourceLayerInt32String {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("ReSourceLayer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "ReSourceLayer", typeof(void), new System.Type[] { typeof(System.Int32), typeof(System.String) });
                }
            }
            /// <summary>
            /// C# names a property's getter get_X, so this shims only reads of RecenterMapOnZoom.
            /// Writes still run the real setter unless RecenterMapOnZoomSetBoolean is also
            /// assigned.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> RecenterMapOnZoomGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_RecenterMapOnZoom", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_RecenterMapOnZoom", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Shims writes to RecenterMapOnZoom; the delegate receives the assigned bool. Paired
            /// with the getter shim above, a test can hold the value in a local, for example set
            /// stores true and get returns it.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> RecenterMapOnZoomSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_RecenterMapOnZoom", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_RecenterMapOnZoom", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Redraw takes no arguments, so the delegate receives only the instance and the
            /// runtime gets an empty parameter-type array.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap> Redraw {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Redraw", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "Redraw", typeof(void), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Redraw2 is a separately named method, not an overload of Redraw, so shimming Redraw
            /// leaves Redraw2 running its own code; it needs this separate delegate taking the
            /// tkRedrawType argument.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, MapWinGIS.tkRedrawType> Redraw2tkRedrawType {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Redraw2", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "Redraw2", typeof(void), new System.Type[] { typeof(MapWinGIS.tkRedrawType) });
                }
            }
            /// <summary>
            /// Redraw3 adds a bool after the tkRedrawType; the delegate's parameter order must
            /// follow the registered type array exactly.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, MapWinGIS.tkRedrawType, System.Boolean> Redraw3tkRedrawTypeBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Redraw3", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "Redraw3", typeof(void), new System.Type[] { typeof(MapWinGIS.tkRedrawType), typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Func because ReloadOgrLayerFromSource returns bool. For example, assigning (map, i)
            /// =&gt; i &gt; 0 makes a call with 3 return true and a call with 0 return false on any
            /// AxMap.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Int32, System.Boolean> ReloadOgrLayerFromSourceInt32 {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("ReloadOgrLayerFromSource", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "ReloadOgrLayerFromSource", typeof(System.Boolean), new System.Type[] { typeof(System.Int32) });
                }
            }
            /// <summary>
            /// Parameterless like Redraw; assigning a delegate that does nothing makes
            /// RemoveAllLayers do nothing on every instance while the context is active.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap> RemoveAllLayers {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RemoveAllLayers", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "RemoveAllLayers", typeof(void), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Shims RemoveLayer(int). RemoveLayerWithoutClosing and RemoveLayerOptions have
            /// different names, so each is detoured only through its own property.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Int32> RemoveLayerInt32 {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RemoveLayer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "RemoveLayer", typeof(void), new System.Type[] { typeof(System.Int32) });
                }
            }
            /// <summary>
            /// RemoveLayerOptions returns bool, so the delegate is a Func whose last type argument
            /// is Boolean, matching the return type passed to the runtime.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Int32, System.String, System.Boolean> RemoveLayerOptionsInt32String {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RemoveLayerOptions", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "RemoveLayerOptions", typeof(System.Boolean), new System.Type[] { typeof(System.Int32), typeof(System.String) });
                }
            }
            /// <summary>
            /// Separate from RemoveLayer because the method names differ; a test that must
            /// intercept every removal path has to assign both properties.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Int32> RemoveLayerWithoutClosingInt32 {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RemoveLayerWithoutClosing", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "RemoveLayerWithoutClosing", typeof(void), new System.Type[] { typeof(System.Int32) });
                }
            }
            /// <summary>
            /// Resize takes two ints; the delegate receives them in declared order after the
            /// instance, for example (map, a, b) with a and b as passed by the caller.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Int32, System.Int32> ResizeInt32Int32 {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("Resize", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "Resize", typeof(void), new System.Type[] { typeof(System.Int32), typeof(System.Int32) });
                }
            }
            /// <summary>
            /// Shims RestartBackgroundLoading(int); the delegate returns nothing, matching
            /// typeof(void) in the registration.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Int32> RestartBackgroundLoadingInt32 {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("RestartBackgroundLoading", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "RestartBackgroundLoading", typeof(void), new System.Type[] { typeof(System.Int32) });
                }
            }
            /// <summary>
            /// Getter-only shim for ReuseTileBuffer; with no parameters, the Func takes just the
            /// instance and returns the bool that callers will read.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> ReuseTileBufferGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_ReuseTileBuffer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_ReuseTileBuffer", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Setter counterpart for ReuseTileBuffer; the getter above is unaffected, so reads
            /// after a shimmed write still hit the real getter unless both are assigned.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> ReuseTileBufferSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_ReuseTileBuffer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_ReuseTileBuffer", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// SaveLayerOptions has four parameters (int, string, bool, string) and returns bool,
            /// giving a five-input Func including the instance plus the Boolean result.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Int32, System.String, System.Boolean, System.String, System.Boolean> SaveLayerOptionsInt32StringBooleanString {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("SaveLayerOptions", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "SaveLayerOptions", typeof(System.Boolean), new System.Type[] { typeof(System.Int32), typeof(System.String), typeof(System.Boolean), typeof(System.String) });
                }
            }
            /// <summary>
            /// SaveMapState takes a string and two bools and returns bool; the runtime lookup fails
            /// to match if the type array order changes, so keep it identical to the delegate.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.String, System.Boolean, System.Boolean, System.Boolean> SaveMapStateStringBooleanBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("SaveMapState", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "SaveMapState", typeof(System.Boolean), new System.Type[] { typeof(System.String), typeof(System.Boolean), typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Reads of ScalebarUnits return the delegate's tkScalebarUnits value; the registered
            /// return type is that enum rather than void or bool.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.tkScalebarUnits> ScalebarUnitsGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_ScalebarUnits", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_ScalebarUnits", typeof(MapWinGIS.tkScalebarUnits), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Intercepts assignments to ScalebarUnits; the delegate receives the enum value being
            /// set.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, MapWinGIS.tkScalebarUnits> ScalebarUnitsSettkScalebarUnits {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_ScalebarUnits", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_ScalebarUnits", typeof(void), new System.Type[] { typeof(MapWinGIS.tkScalebarUnits) });
                }
            }
            /// <summary>
            /// Shims reads of ScalebarVisible; returning a fixed bool here makes every AxMap report
            /// that value.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> ScalebarVisibleGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_ScalebarVisible", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_ScalebarVisible", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Shims writes to ScalebarVisible. Assigning this alone leaves reads on the real
            /// getter, so the value a test writes is not reflected back unless both are shimmed.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> ScalebarVisibleSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_ScalebarVisible", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_ScalebarVisible", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// add_SelectBoxDrag is the event's add accessor, so this intercepts `map.SelectBoxDrag
            /// += handler`; the delegate receives the handler being subscribed.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler> SelectBoxDragAdd_DMapEvents_SelectBoxDragEventHandler {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_SelectBoxDrag", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_SelectBoxDrag", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler) });
                }
            }
            /// <summary>
            /// Intercepts `-=` on SelectBoxDrag. If only the add accessor is shimmed, removal still
            /// runs the real accessor on a handler the real code may never have stored.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler> SelectBoxDragRemove_DMapEvents_SelectBoxDragEventHandler {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_SelectBoxDrag", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_SelectBoxDrag", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SelectBoxDragEventHandler) });
                }
            }
            /// <summary>
            /// Add accessor for SelectBoxFinal; a test can collect the handlers passed here and
            /// invoke them itself to simulate the event.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler> SelectBoxFinalAdd_DMapEvents_SelectBoxFinalEventHandler {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_SelectBoxFinal", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_SelectBoxFinal", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler) });
                }
            }
            /// <summary>
            /// Remove accessor for SelectBoxFinal, the counterpart to the add shim above.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler> SelectBoxFinalRemove_DMapEvents_SelectBoxFinalEventHandler {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_SelectBoxFinal", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_SelectBoxFinal", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler) });
                }
            }
            /// <summary>
            /// Catches handlers subscribed to SelectionChanged on any AxMap, typed as
            /// _DMapEvents_SelectionChangedEventHandler.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SelectionChangedEventHandler> SelectionChangedAdd_DMapEvents_SelectionChangedEventHandler {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_SelectionChanged", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_SelectionChanged", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler) });
                }
            }
            /// <summary>
            /// Catches unsubscription from SelectionChanged; the delegate gets the same handler
            /// type as the add shim.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SelectionChangedEventHandler> SelectionChangedRemove_DMapEvents_SelectionChangedEventHandler {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_SelectionChanged", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_SelectionChanged", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SelectionChangedEventHandler) });
                }
            }
            /// <summary>
            /// Shims reads of SendMouseDown. This and the following Send* accessors are bool
            /// properties, each with separate getter and setter registrations.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> SendMouseDownGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_SendMouseDown", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_SendMouseDown", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Shims writes to SendMouseDown; the delegate receives the assigned bool.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> SendMouseDownSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_SendMouseDown", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_SendMouseDown", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Getter shim for SendMouseMove, returning the bool the delegate chooses.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> SendMouseMoveGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_SendMouseMove", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_SendMouseMove", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Setter shim for SendMouseMove; independent of the getter shim, as with the other
            /// accessor pairs.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> SendMouseMoveSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_SendMouseMove", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_SendMouseMove", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Getter shim for SendMouseUp.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> SendMouseUpGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_SendMouseUp", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_SendMouseUp", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Setter shim for SendMouseUp, receiving the assigned bool.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> SendMouseUpSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_SendMouseUp", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_SendMouseUp", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Getter shim for SendOnDrawBackBuffer; the Func takes only the instance since getters
            /// have no parameters.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> SendOnDrawBackBufferGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_SendOnDrawBackBuffer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_SendOnDrawBackBuffer", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Setter shim for SendOnDrawBackBuffer; registered with return type void and a single
            /// Boolean parameter.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> SendOnDrawBackBufferSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_SendOnDrawBackBuffer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_SendOnDrawBackBuffer", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Getter shim for SendSelectBoxDrag, a different member from the SelectBoxDrag event
            /// accessors above.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> SendSelectBoxDragGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_SendSelectBoxDrag", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_SendSelectBoxDrag", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Setter shim for SendSelectBoxDrag; shimming it does not affect subscription through
            /// add_SelectBoxDrag.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> SendSelectBoxDragSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_SendSelectBoxDrag", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_SendSelectBoxDrag", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// Getter shim for SendSelectBoxFinal.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean> SendSelectBoxFinalGet {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_SendSelectBoxFinal", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_SendSelectBoxFinal", typeof(System.Boolean), new System.Type[] {  });
                }
            }
            /// <summary>
            /// Setter shim for SendSelectBoxFinal, the last of the Send* accessor pairs.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Boolean> SendSelectBoxFinalSetBoolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_SendSelectBoxFinal", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_SendSelectBoxFinal", typeof(void), new System.Type[] { typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// SerializeLayer takes an int and returns a string, so the Func's last type argument
            /// is String, matching typeof(System.String) in the registration.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Int32, System.String> SerializeLayerInt32 {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("SerializeLayer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "SerializeLayer", typeof(System.String), new System.Type[] { typeof(System.Int32) });
                }
            }
            /// <summary>
            /// SerializeMapState takes a bool then a string and returns a string; with the
            /// instance, the delegate has three inputs and one result.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Boolean, System.String, System.String> SerializeMapStateBooleanString {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("SerializeMapState", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "SerializeMapState", typeof(System.String), new System.Type[] { typeof(System.Boolean), typeof(System.String) });
                }
            }
            /// <summary>
            /// Shims SetDrawingLayerVisible(int, bool); the delegate receives both arguments after
            /// the instance and returns nothing.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.Int32, System.Boolean> SetDrawingLayerVisibleInt32Boolean {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("SetDrawingLayerVisible", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "SetDrawingLayerVisible", typeof(void), new System.Type[] { typeof(System.Int32), typeof(System.Boolean) });
                }
            }
            /// <summary>
            /// SetGeographicExtents2 takes three doubles and returns bool. For example, (map, a, b,
            /// c) =&gt; c &gt; 0 makes a call with 1.0 as the third argument return true and one
            /// with 0.0 return false.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.Double, System.Double, System.Double, System.Boolean> SetGeographicExtents2DoubleDoubleDouble {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("SetGeographicExtents2", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "SetGeographicExtents2", typeof(System.Boolean), new System.Type[] { typeof(System.Double), typeof(System.Double), typeof(System.Double) });
                }
            }
        }
    }
}
