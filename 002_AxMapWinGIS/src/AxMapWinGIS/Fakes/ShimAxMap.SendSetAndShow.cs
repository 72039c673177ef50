/*
 * Lets a test replace the behaviour of chosen AxMap members on a single map object: the mouse and
 * select-box send flags, layer and map-state serialization, geographic extents, coordinate and
 * zoom-bar display toggles, tooltips, snapshots and several event subscriptions. Each property is
 * write-only. Assigning a delegate hands it to the Fakes shim runtime, which then runs that
 * delegate instead of the named member whenever the member is called on the wrapped instance.
 * Every setter follows the same steps: Uncurrify adds the AxMap receiver as a leading parameter,
 * and the target is picked out by its accessor name, return type and parameter type array.
 * Property getters, property setters and event add and remove accessors each have their own
 * property, so shimming one leaves its partner running the real code.
 */
namespace AxMapWinGIS.Fakes {
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    
    
    public partial class ShimAxMap : ShimBase<AxMapWinGIS.AxMap> {
        
        /// <summary>
        /// Assigning a delegate here detours the SendMouseDown setter only on the map this shim
        /// wraps; other AxMap objects keep the real setter. The bool passed to the delegate is the
        /// value the caller assigned to the property.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> SendMouseDownSetBoolean {
            [ShimMethodAttribute("set_SendMouseDown", 20)]
            set {
                // The one-element bool array and the void return pick out the setter rather than
                // any other member with that name. Uncurrify turns the Action<bool> into an action
                // taking (AxMap, bool), the shape the runtime registers for instance members, and
                // the cast of Instance scopes the detour to that one object.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_SendMouseDown", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Detours reads of SendMouseMove, and the delegate's return value becomes what the
        /// property yields. The match uses an empty parameter array and a bool return, which is how
        /// the getter differs from the setter below.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> SendMouseMoveGet {
            [ShimMethodAttribute("get_SendMouseMove", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_SendMouseMove", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Intercepts writes to SendMouseMove. The getter is registered separately, so shimming
        /// only this setter leaves later reads going to the real control. A test that expects a
        /// written value to read back must shim both or keep the value itself.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> SendMouseMoveSetBoolean {
            [ShimMethodAttribute("set_SendMouseMove", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_SendMouseMove", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Replaces reads of SendMouseUp. For example, assigning () =&gt; true makes
        /// map.SendMouseUp return true on this instance whatever was assigned before.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> SendMouseUpGet {
            [ShimMethodAttribute("get_SendMouseUp", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_SendMouseUp", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Replaces the SendMouseUp setter. The delegate receives each assigned bool as it is
        /// written, which lets a test record what the code under test sets.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> SendMouseUpSetBoolean {
            [ShimMethodAttribute("set_SendMouseUp", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_SendMouseUp", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Detours the SendOnDrawBackBuffer getter with a parameterless function returning bool.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> SendOnDrawBackBufferGet {
            [ShimMethodAttribute("get_SendOnDrawBackBuffer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_SendOnDrawBackBuffer", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Detours the SendOnDrawBackBuffer setter, matched on "set_SendOnDrawBackBuffer" with a
        /// void return and a single bool parameter.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> SendOnDrawBackBufferSetBoolean {
            [ShimMethodAttribute("set_SendOnDrawBackBuffer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_SendOnDrawBackBuffer", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// The name string is the accessor's own name, get_ followed by the property name. Together
        /// with the bool return and the empty parameter list, it selects the SendSelectBoxDrag
        /// getter.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> SendSelectBoxDragGet {
            [ShimMethodAttribute("get_SendSelectBoxDrag", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_SendSelectBoxDrag", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Write side of SendSelectBoxDrag. This is independent of the getter shim above, so each
        /// can be set or left alone on its own.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> SendSelectBoxDragSetBoolean {
            [ShimMethodAttribute("set_SendSelectBoxDrag", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_SendSelectBoxDrag", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Read side of SendSelectBoxFinal, registered with typeof(bool) as the return type and no
        /// parameters.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> SendSelectBoxFinalGet {
            [ShimMethodAttribute("get_SendSelectBoxFinal", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_SendSelectBoxFinal", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Write side of SendSelectBoxFinal. The delegate sees the assigned bool, and the
        /// assignment does not reach the real control while the shim is in place.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> SendSelectBoxFinalSetBoolean {
            [ShimMethodAttribute("set_SendSelectBoxFinal", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_SendSelectBoxFinal", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// SerializeLayer takes an int and returns a string. The delegate receives that int, and
        /// its returned string is what the caller gets back in place of the serialized text.
        /// Uncurrify&lt;AxMap, int, string&gt; yields a function from (AxMap, int) to string.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> SerializeLayerInt32 {
            [ShimMethodAttribute("SerializeLayer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SerializeLayer", typeof(string), new System.Type[] { typeof(int) });
            }
        }

        /// <summary>
        /// The delegate's last type argument is the return type, so Func&lt;bool, string,
        /// string&gt; maps to a string return with parameters {bool, string}. For example,
        /// assigning (b, s) =&gt; "state" makes map.SerializeMapState(true, "p") on this instance
        /// return "state".
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool, string, string> SerializeMapStateBooleanString {
            [ShimMethodAttribute("SerializeMapState", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool, string, string>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SerializeMapState", typeof(string), new System.Type[] { typeof(bool), typeof(string) });
            }
        }

        /// <summary>
        /// SetDrawingLayerVisible returns nothing, so an Action is used. The Type array lists int
        /// then bool, the same order as the delegate's type arguments; the two must agree for the
        /// signature to match.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> SetDrawingLayerVisibleInt32Boolean {
            [ShimMethodAttribute("SetDrawingLayerVisible", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SetDrawingLayerVisible", typeof(void), new System.Type[] { typeof(int), typeof(bool) });
            }
        }

        /// <summary>
        /// Three doubles in and a bool out, matched under the name "SetGeographicExtents2". Because
        /// that name differs from "SetGeographicExtents", this shim and the next one are registered
        /// independently.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, bool> SetGeographicExtents2DoubleDoubleDouble {
            [ShimMethodAttribute("SetGeographicExtents2", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, double, double, double, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SetGeographicExtents2", typeof(bool), new System.Type[] { typeof(double), typeof(double), typeof(double) });
            }
        }

        /// <summary>
        /// Takes a MapWinGIS.Extents argument and returns bool. The delegate receives whatever
        /// Extents the caller passes, and its result replaces the control's return value.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.Extents, bool> SetGeographicExtentsExtents {
            [ShimMethodAttribute("SetGeographicExtents", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, MapWinGIS.Extents, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SetGeographicExtents", typeof(bool), new System.Type[] { typeof(MapWinGIS.Extents) });
            }
        }

        /// <summary>
        /// The second parameter is declared as object, so the Type array uses typeof(object). The
        /// delegate receives whatever the caller passed in that slot and must do any type checks
        /// itself.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object, bool> SetImageLayerColorSchemeInt32Object {
            [ShimMethodAttribute("SetImageLayerColorScheme", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, object, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SetImageLayerColorScheme", typeof(bool), new System.Type[] { typeof(int), typeof(object) });
            }
        }

        /// <summary>
        /// Detours SetLatitudeLongitude, a void member taking two doubles in the order listed in
        /// the Type array.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double> SetLatitudeLongitudeDoubleDouble {
            [ShimMethodAttribute("SetLatitudeLongitude", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, double, double>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SetLatitudeLongitude", typeof(void), new System.Type[] { typeof(double), typeof(double) });
            }
        }

        /// <summary>
        /// The ShapeEditor getter returns a MapWinGIS.ShapeEditor. The delegate can return any
        /// object of that type, so code reading map.ShapeEditor on this instance receives it
        /// instead of the control's own editor.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.ShapeEditor> ShapeEditorGet {
            [ShimMethodAttribute("get_ShapeEditor", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, MapWinGIS.ShapeEditor>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_ShapeEditor", typeof(MapWinGIS.ShapeEditor), new System.Type[0]);
            }
        }

        /// <summary>
        /// Replaces the add accessor of the ShapeHighlighted event. Handlers attached with += on
        /// this instance are passed to the delegate instead of reaching the control, so a test can
        /// keep them and invoke them itself.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler> ShapeHighlightedAdd_DMapEvents_ShapeHighlightedEventHandler {
            [ShimMethodAttribute("add_ShapeHighlighted", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "add_ShapeHighlighted", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler) });
            }
        }
        
        /// <summary>
        /// Replaces the remove accessor, used by -=. It is separate from the add shim, so shimming
        /// only add means -= still runs the real remove for a handler the control never received.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler> ShapeHighlightedRemove_DMapEvents_ShapeHighlightedEventHandler {
            [ShimMethodAttribute("remove_ShapeHighlighted", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "remove_ShapeHighlighted", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler) });
            }
        }

        /// <summary>
        /// Captures subscriptions to ShapeIdentified on this instance. The delegate's single
        /// argument is the handler being attached.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler> ShapeIdentifiedAdd_DMapEvents_ShapeIdentifiedEventHandler {
            [ShimMethodAttribute("add_ShapeIdentified", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "add_ShapeIdentified", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler) });
            }
        }
        
        /// <summary>
        /// Captures unsubscriptions from ShapeIdentified, with the handler being detached as the
        /// argument.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler> ShapeIdentifiedRemove_DMapEvents_ShapeIdentifiedEventHandler {
            [ShimMethodAttribute("remove_ShapeIdentified", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "remove_ShapeIdentified", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler) });
            }
        }

        /// <summary>
        /// Intercepts += on ShapeValidationFailed for this instance, using the same add-accessor
        /// pattern as the events above.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler> ShapeValidationFailedAdd_DMapEvents_ShapeValidationFailedEventHandler {
            [ShimMethodAttribute("add_ShapeValidationFailed", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "add_ShapeValidationFailed", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler) });
            }
        }
        
        /// <summary>
        /// Intercepts -= on ShapeValidationFailed. Pair it with the add shim when a test tracks
        /// which handlers are currently attached.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler> ShapeValidationFailedRemove_DMapEvents_ShapeValidationFailedEventHandler {
            [ShimMethodAttribute("remove_ShapeValidationFailed", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "remove_ShapeValidationFailed", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler) });
            }
        }

        /// <summary>
        /// Read side of ShowCoordinatesBackground.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ShowCoordinatesBackgroundGet {
            [ShimMethodAttribute("get_ShowCoordinatesBackground", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_ShowCoordinatesBackground", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Write side of ShowCoordinatesBackground, receiving the assigned bool.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ShowCoordinatesBackgroundSetBoolean {
            [ShimMethodAttribute("set_ShowCoordinatesBackground", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_ShowCoordinatesBackground", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// This getter returns the tkAngleFormat enum, and that return type is part of the match.
        /// The delegate must return a tkAngleFormat value.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkAngleFormat> ShowCoordinatesFormatGet {
            [ShimMethodAttribute("get_ShowCoordinatesFormat", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, MapWinGIS.tkAngleFormat>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_ShowCoordinatesFormat", typeof(MapWinGIS.tkAngleFormat), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Setter counterpart, whose one-element parameter array holds typeof(tkAngleFormat).
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkAngleFormat> ShowCoordinatesFormatSettkAngleFormat {
            [ShimMethodAttribute("set_ShowCoordinatesFormat", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, MapWinGIS.tkAngleFormat>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_ShowCoordinatesFormat", typeof(void), new System.Type[] { typeof(MapWinGIS.tkAngleFormat) });
            }
        }

        /// <summary>
        /// ShowCoordinates is matched by its exact accessor name, so this shim does not affect
        /// ShowCoordinatesBackground or ShowCoordinatesFormat even though the names share a prefix.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<MapWinGIS.tkCoordinatesDisplay> ShowCoordinatesGet {
            [ShimMethodAttribute("get_ShowCoordinates", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, MapWinGIS.tkCoordinatesDisplay>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_ShowCoordinates", typeof(MapWinGIS.tkCoordinatesDisplay), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Setter for ShowCoordinates, taking a tkCoordinatesDisplay value.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkCoordinatesDisplay> ShowCoordinatesSettkCoordinatesDisplay {
            [ShimMethodAttribute("set_ShowCoordinates", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, MapWinGIS.tkCoordinatesDisplay>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_ShowCoordinates", typeof(void), new System.Type[] { typeof(MapWinGIS.tkCoordinatesDisplay) });
            }
        }

        /// <summary>
        /// Read side of ShowRedrawTime.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ShowRedrawTimeGet {
            [ShimMethodAttribute("get_ShowRedrawTime", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_ShowRedrawTime", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Write side of ShowRedrawTime.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ShowRedrawTimeSetBoolean {
            [ShimMethodAttribute("set_ShowRedrawTime", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_ShowRedrawTime", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Detours ShowToolTip, a void member taking a string and an int, with the parameter order
        /// fixed by the Type array.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string, int> ShowToolTipStringInt32 {
            [ShimMethodAttribute("ShowToolTip", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, string, int>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "ShowToolTip", typeof(void), new System.Type[] { typeof(string), typeof(int) });
            }
        }

        /// <summary>
        /// Read side of ShowVersionNumber.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ShowVersionNumberGet {
            [ShimMethodAttribute("get_ShowVersionNumber", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_ShowVersionNumber", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Write side of ShowVersionNumber.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ShowVersionNumberSetBoolean {
            [ShimMethodAttribute("set_ShowVersionNumber", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_ShowVersionNumber", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Read side of ShowZoomBar. For example, () =&gt; false makes the property report false on
        /// this instance only.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ShowZoomBarGet {
            [ShimMethodAttribute("get_ShowZoomBar", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "get_ShowZoomBar", typeof(bool), new System.Type[0]);
            }
        }
        
        /// <summary>
        /// Write side of ShowZoomBar. The real setter is bypassed while the shim is active.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> ShowZoomBarSetBoolean {
            [ShimMethodAttribute("set_ShowZoomBar", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "set_ShowZoomBar", typeof(void), new System.Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Intercepts subscriptions to SnapPointFound on this instance. The delegate receives the
        /// handler instead of the control.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler> SnapPointFoundAdd_DMapEvents_SnapPointFoundEventHandler {
            [ShimMethodAttribute("add_SnapPointFound", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "add_SnapPointFound", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler) });
            }
        }
        
        /// <summary>
        /// Intercepts unsubscriptions from SnapPointFound.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler> SnapPointFoundRemove_DMapEvents_SnapPointFoundEventHandler {
            [ShimMethodAttribute("remove_SnapPointFound", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "remove_SnapPointFound", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler) });
            }
        }

        /// <summary>
        /// Intercepts subscriptions to SnapPointRequested. This lets a test hold the handler and
        /// raise the callback with arguments it chooses.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler> SnapPointRequestedAdd_DMapEvents_SnapPointRequestedEventHandler {
            [ShimMethodAttribute("add_SnapPointRequested", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "add_SnapPointRequested", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler) });
            }
        }
        
        /// <summary>
        /// Intercepts unsubscriptions from SnapPointRequested.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler> SnapPointRequestedRemove_DMapEvents_SnapPointRequestedEventHandler {
            [ShimMethodAttribute("remove_SnapPointRequested", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "remove_SnapPointRequested", typeof(void), new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler) });
            }
        }

        /// <summary>
        /// SnapShot2 takes an int, a double and an int, and returns a MapWinGIS.Image. The
        /// delegate's return value is handed to the caller in place of the control's image, so a
        /// test can supply its own Image object.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double, int, MapWinGIS.Image> SnapShot2Int32DoubleInt32 {
            [ShimMethodAttribute("SnapShot2", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, double, int, MapWinGIS.Image>(value), typeof(AxMapWinGIS.AxMap), ((AxMapWinGIS.AxMap)(this.Instance)), "SnapShot2", typeof(MapWinGIS.Image), new System.Type[] { typeof(int), typeof(double), typeof(int) });
            }
        }
    }
}
