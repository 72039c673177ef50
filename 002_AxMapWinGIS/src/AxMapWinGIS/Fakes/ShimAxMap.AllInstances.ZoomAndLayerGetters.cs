/*
 * Lets a Microsoft Fakes test replace zoom members, three event accessors and a run of
 * int-argument getters on every AxMap instance at once, not on one object. Each static property is
 * write-only. Assigning a delegate runs its setter, which passes the delegate to
 * ShimRuntime.SetShimPublicInstance along with AxMap's type, the target member's name, its return
 * type and its parameter types; those name and type values pick out which member later calls are
 * rerouted from. The delegate's first argument is the AxMap the call was made on, and the rest
 * follow the member's parameters in order; for a Func, the last type argument is the value
 * returned to the caller. The setters here store nothing themselves, and Fakes only applies the
 * detours inside a ShimsContext, so a test assigns these after opening that context.
 */
namespace AxMapWinGIS.Fakes
{
    public partial class ShimAxMap : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS.AxMap>
    {
        public static partial class AllInstances
        {
            /// <summary>
            /// Reroutes the remove accessor of ValidateShape. With it set, `map.ValidateShape -= h`
            /// on any AxMap calls this delegate with that map and h, and does not reach the real
            /// accessor.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler> ValidateShapeRemove_DMapEvents_ValidateShapeEventHandler
            {
                // The string in the attribute and the string passed to SetShimPublicInstance below
                // name the same member. If one is changed, the other must change with it, or the
                // two will disagree about which accessor this property covers.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_ValidateShape", 20)]
                set
                {
                    // The one-entry Type array matches the accessor's single handler parameter.
                    // The return type is typeof(void) because event accessors return nothing,
                    // which is also why the delegate is an Action.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "remove_ValidateShape", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_ValidateShapeEventHandler)});
                }
            }

            /// <summary>
            /// Replaces the VersionNumber getter. For example, a test that assigns `m =&gt; "1.0"`
            /// makes every read of map.VersionNumber yield "1.0" without running the real getter.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, string> VersionNumberGet
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_VersionNumber", 20)]
                set
                {
                    // The Type array is empty because a plain property getter takes no arguments,
                    // so the delegate receives only the AxMap instance.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_VersionNumber", typeof(string), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Reroutes add_VertexAdded. A test can keep the handler it receives and call it later
            /// itself, which raises the event by hand on behalf of the code under test.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler> VertexAddedAdd_DMapEvents_VertexAddedEventHandler
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_VertexAdded", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "add_VertexAdded", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler)});
                }
            }

            /// <summary>
            /// Pairs with the add detour above. Set both when the code under test subscribes and
            /// later unsubscribes; if only the add is shimmed, the `-=` still runs the real remove
            /// accessor for a handler that accessor never saw.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler> VertexAddedRemove_DMapEvents_VertexAddedEventHandler
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_VertexAdded", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "remove_VertexAdded", typeof(void), new global::System.Type[] {
                        typeof(global::AxMapWinGIS._DMapEvents_VertexAddedEventHandler)});
                }
            }

            /// <summary>
            /// Getter half of the ZoomBarMaxZoom pair. Shimming only this half leaves the real
            /// setter in place, so values written by the code under test do not affect what this
            /// delegate returns unless both halves share a variable.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int> ZoomBarMaxZoomGet
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ZoomBarMaxZoom", 20)]
                set
                {
                    // No parameter types: the getter takes only the instance, and typeof(int)
                    // matches the Func's last type argument.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ZoomBarMaxZoom", typeof(int), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Example: with this set to `(m, v) =&gt; stored = v` and the getter above set to `m
            /// =&gt; stored`, `map.ZoomBarMaxZoom = 12` puts 12 in stored, and a later read returns
            /// 12.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, int> ZoomBarMaxZoomSetInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ZoomBarMaxZoom", 20)]
                set
                {
                    // The single int entry is the value being assigned, since that is a property
                    // setter's only parameter. The Int32 suffix in the property name records the
                    // same type.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ZoomBarMaxZoom", typeof(void), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Same shape as the max getter. Nothing here ties the two together, so a test can make
            /// min exceed max if it wants to check how the code under test copes with that.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int> ZoomBarMinZoomGet
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ZoomBarMinZoom", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ZoomBarMinZoom", typeof(int), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// The assigned int arrives unchanged as the second argument. What is kept, if
            /// anything, is left entirely to the delegate.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, int> ZoomBarMinZoomSetInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ZoomBarMinZoom", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ZoomBarMinZoom", typeof(void), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// The Func's return type is fixed to MapWinGIS.tkZoomBarVerbosity by the property
            /// type, so a lambda returning any other type fails to compile. That type also matches
            /// the typeof passed below.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkZoomBarVerbosity> ZoomBarVerbosityGet
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ZoomBarVerbosity", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ZoomBarVerbosity", typeof(global::MapWinGIS.tkZoomBarVerbosity), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// The name ends in the enum's type name, following the same pattern of appending
            /// parameter type names that gives ZoomInDouble and ZoomToShapeInt32Int32.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkZoomBarVerbosity> ZoomBarVerbositySettkZoomBarVerbosity
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ZoomBarVerbosity", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ZoomBarVerbosity", typeof(void), new global::System.Type[] {
                        typeof(global::MapWinGIS.tkZoomBarVerbosity)});
                }
            }

            /// <summary>
            /// Replaces reads of ZoomBehavior on all instances with the delegate's tkZoomBehavior
            /// result.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkZoomBehavior> ZoomBehaviorGet
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ZoomBehavior", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ZoomBehavior", typeof(global::MapWinGIS.tkZoomBehavior), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Receives the tkZoomBehavior being assigned. Pair it with the getter above when a
            /// test needs the write to be visible in later reads.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkZoomBehavior> ZoomBehaviorSettkZoomBehavior
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ZoomBehavior", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ZoomBehavior", typeof(void), new global::System.Type[] {
                        typeof(global::MapWinGIS.tkZoomBehavior)});
                }
            }

            /// <summary>
            /// Replaces reads of ZoomBoxStyle. The returned value is whatever tkZoomBoxStyle the
            /// delegate produces for the given map.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkZoomBoxStyle> ZoomBoxStyleGet
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ZoomBoxStyle", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ZoomBoxStyle", typeof(global::MapWinGIS.tkZoomBoxStyle), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Setter counterpart for ZoomBoxStyle. As with the other pairs in this class, shimming
            /// only one half leaves the other half running the real code.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkZoomBoxStyle> ZoomBoxStyleSettkZoomBoxStyle
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ZoomBoxStyle", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ZoomBoxStyle", typeof(void), new global::System.Type[] {
                        typeof(global::MapWinGIS.tkZoomBoxStyle)});
                }
            }

            /// <summary>
            /// Reroutes ZoomIn(double). For example, map.ZoomIn(0.3) calls the delegate with (map,
            /// 0.3), and the real method does not run.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, double> ZoomInDouble
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomIn", 20)]
                set
                {
                    // typeof(void) here matches the Action type of the property. The single double
                    // entry chooses the ZoomIn that takes one double.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomIn", typeof(void), new global::System.Type[] {
                        typeof(double)});
                }
            }

            /// <summary>
            /// Reroutes ZoomOut(double) the same way. A test that shims both ZoomIn and ZoomOut can
            /// record each call's argument to check the order of calls.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, double> ZoomOutDouble
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomOut", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomOut", typeof(void), new global::System.Type[] {
                        typeof(double)});
                }
            }

            /// <summary>
            /// Replaces reads of ZoomPercent with the delegate's double.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, double> ZoomPercentGet
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ZoomPercent", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ZoomPercent", typeof(double), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Receives the double assigned to ZoomPercent as the second argument.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, double> ZoomPercentSetDouble
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ZoomPercent", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ZoomPercent", typeof(void), new global::System.Type[] {
                        typeof(double)});
                }
            }

            /// <summary>
            /// Reroutes ZoomToLayer(int). The int the caller passes is handed to the delegate as
            /// is, with no range check in this code.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, int> ZoomToLayerInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToLayer", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToLayer", typeof(void), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Reroutes ZoomToMaxExtents, which takes no arguments, so the delegate is
            /// Action&lt;AxMap&gt; and the Type array below is empty.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap> ZoomToMaxExtents
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToMaxExtents", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToMaxExtents", typeof(void), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Same shape as ZoomToMaxExtents, but registered under the separate member name
            /// ZoomToMaxVisibleExtents, so each can be shimmed without the other.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap> ZoomToMaxVisibleExtents
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToMaxVisibleExtents", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToMaxVisibleExtents", typeof(void), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// ZoomToNext takes no arguments but returns an int. The int the delegate returns is
            /// exactly what the caller receives.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int> ZoomToNext
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToNext", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToNext", typeof(int), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Counterpart of ZoomToNext. A test can back both with one shared counter to script a
            /// sequence of results.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int> ZoomToPrev
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToPrev", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToPrev", typeof(int), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// Reroutes ZoomToSelected(int). The delegate's bool result is returned to the caller,
            /// so a test can choose either outcome.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> ZoomToSelectedInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToSelected", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToSelected", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Reroutes ZoomToShape(int, int). For example, map.ZoomToShape(2, 5) calls the
            /// delegate with (map, 2, 5): the first int is second in the lambda and the second int
            /// is third.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, int, int> ZoomToShapeInt32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToShape", 20)]
                set
                {
                    // The two typeof(int) entries follow the parameter order of the rerouted
                    // method, matching the two int type arguments of the Action.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToShape", typeof(void), new global::System.Type[] {
                        typeof(int),
                        typeof(int)});
                }
            }

            /// <summary>
            /// Reroutes ZoomToTileLevel(int) with a bool result. For example, `(m, l) =&gt; l &lt;=
            /// 10` makes map.ZoomToTileLevel(12) return false.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> ZoomToTileLevelInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToTileLevel", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToTileLevel", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// ZoomToWorld takes no arguments and returns bool, so the delegate decides the result
            /// from the map instance alone.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, bool> ZoomToWorld
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToWorld", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "ZoomToWorld", typeof(bool), new global::System.Type[] {
                        });
                }
            }

            /// <summary>
            /// From here on, each member is named with a get_ prefix and takes one int, which
            /// reaches the delegate as its second argument. For example, `(m, i) =&gt; i == 0 ? "a"
            /// : "b"` returns "a" for index 0 and "b" for any other value.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, string> get_DrawingKeyInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_DrawingKey", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_DrawingKey", typeof(string), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a MapWinGIS.Labels for the given int. The delegate supplies the object the
            /// caller gets back, for example one prepared by the test.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, global::MapWinGIS.Labels> get_DrawingLabelsInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_DrawingLabels", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_DrawingLabels", typeof(global::MapWinGIS.Labels), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the string from get_ErrorMsg for the int passed in. A lookup table in the
            /// test can map each int to a chosen message.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, string> get_ErrorMsgInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ErrorMsg", 20)]
                set
                {
                    // The return type is string and the single parameter is int; the return type,
                    // parameter types and name together identify the target.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ErrorMsg", typeof(string), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// The return type is object, so the compiler accepts any reference the delegate
            /// returns. The test alone must make sure the returned value has the shape the code
            /// under test expects.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, object> get_GetObjectInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_GetObject", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_GetObject", typeof(object), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a MapWinGIS.Image for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, global::MapWinGIS.Image> get_ImageInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_Image", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_Image", typeof(global::MapWinGIS.Image), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the string from get_LayerDescription for the int passed in.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, string> get_LayerDescriptionInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerDescription", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerDescription", typeof(string), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the bool from get_LayerDynamicVisibility. It is registered separately from
            /// get_LayerVisible below, so shimming one leaves the other on the real code.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> get_LayerDynamicVisibilityInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerDynamicVisibility", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerDynamicVisibility", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the string from get_LayerFilename for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, string> get_LayerFilenameInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerFilename", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerFilename", typeof(string), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Both the input and the result are int: the second type argument is the parameter and
            /// the third is the return. For example, `(m, p) =&gt; p + 100` turns 2 into 102.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, int> get_LayerHandleInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerHandle", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerHandle", typeof(int), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the string from get_LayerKey for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, string> get_LayerKeyInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerKey", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerKey", typeof(string), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a MapWinGIS.Labels like get_DrawingLabels above, but under its own member
            /// name, so each can be shimmed without the other.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, global::MapWinGIS.Labels> get_LayerLabelsInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerLabels", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerLabels", typeof(global::MapWinGIS.Labels), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a double for the int passed to get_LayerMaxVisibleScale.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, double> get_LayerMaxVisibleScaleInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMaxVisibleScale", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerMaxVisibleScale", typeof(double), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns an int for get_LayerMaxVisibleZoom. It is separate from the double-valued
            /// scale getter above, so the two can be given values that disagree.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, int> get_LayerMaxVisibleZoomInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMaxVisibleZoom", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerMaxVisibleZoom", typeof(int), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a double for get_LayerMinVisibleScale. Nothing here enforces that it stays
            /// below the max scale getter.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, double> get_LayerMinVisibleScaleInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMinVisibleScale", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerMinVisibleScale", typeof(double), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns an int for get_LayerMinVisibleZoom.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, int> get_LayerMinVisibleZoomInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMinVisibleZoom", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerMinVisibleZoom", typeof(int), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the string from get_LayerName for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, string> get_LayerNameInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerName", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerName", typeof(string), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Int to int, like get_LayerHandle. The delegate's result becomes the position the
            /// caller sees.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, int> get_LayerPositionInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerPosition", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerPosition", typeof(int), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the bool from get_LayerSkipOnSaving for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> get_LayerSkipOnSavingInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerSkipOnSaving", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerSkipOnSaving", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Its own bool getter, independent of get_LayerVisible below; a test can make the two
            /// disagree for the same int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> get_LayerVisibleAtCurrentScaleInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerVisibleAtCurrentScale", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerVisibleAtCurrentScale", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the bool from get_LayerVisible for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> get_LayerVisibleInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerVisible", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_LayerVisible", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a MapWinGIS.OgrLayer for the int passed in.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, global::MapWinGIS.OgrLayer> get_OgrLayerInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_OgrLayer", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_OgrLayer", typeof(global::MapWinGIS.OgrLayer), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the bool from get_ShapeLayerDrawFill. It and the line and point getters that
            /// follow are three separate detours.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> get_ShapeLayerDrawFillInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerDrawFill", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerDrawFill", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the bool from get_ShapeLayerDrawLine for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> get_ShapeLayerDrawLineInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerDrawLine", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerDrawLine", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the bool from get_ShapeLayerDrawPoint for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, bool> get_ShapeLayerDrawPointInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerDrawPoint", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerDrawPoint", typeof(bool), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a System.Drawing.Color, a struct, so the delegate always yields a value;
            /// Color.Empty and named colors are both allowed.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, global::System.Drawing.Color> get_ShapeLayerFillColorInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerFillColor", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerFillColor", typeof(global::System.Drawing.Color), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a MapWinGIS.tkFillStipple for the given int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, global::MapWinGIS.tkFillStipple> get_ShapeLayerFillStippleInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerFillStipple", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerFillStipple", typeof(global::MapWinGIS.tkFillStipple), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns a float. The delegate's value is passed through as is, without clamping to
            /// any range.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, float> get_ShapeLayerFillTransparencyInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerFillTransparency", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerFillTransparency", typeof(float), new global::System.Type[] {
                        typeof(int)});
                }
            }

            /// <summary>
            /// Returns the System.Drawing.Color from get_ShapeLayerLineColor. It is separate from
            /// the fill color getter, so the two can return different colors for the same int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, int, global::System.Drawing.Color> get_ShapeLayerLineColorInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerLineColor", 20)]
                set
                {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerLineColor", typeof(global::System.Drawing.Color), new global::System.Type[] {
                        typeof(int)});
                }
            }
        }
    }
}
