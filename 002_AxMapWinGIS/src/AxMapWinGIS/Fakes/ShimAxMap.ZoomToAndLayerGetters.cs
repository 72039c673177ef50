/*
 * Lets a Microsoft Fakes test replace the zoom commands of one AxMap object, along with its
 * per-index getters and setters for layers, shapes and drawings. Each property is write-only.
 * Assigning a delegate adapts it with FakesExtensions.Uncurrify and registers it through
 * ShimRuntime.SetShimPublicInstance against the AxMap bound to this shim's Instance. The target is
 * named by its method name, return type and parameter types. Nothing is stored on the shim itself:
 * the registration lives in the Fakes runtime, and like any Fakes shim it takes effect only inside
 * an active ShimsContext.
 */
namespace AxMapWinGIS.Fakes {
    [System.Diagnostics.DebuggerDisplayAttribute("Shim of AxMap")]
    public partial class ShimAxMap : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMapWinGIS.AxMap> {
        /// <summary>
        /// There is no get accessor, so a test installs a detour with something like
        /// shim.ZoomToNext = () =&gt; 3 and cannot read back what it installed. The delegate takes
        /// no AxMap argument because the target object comes from Instance.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> ZoomToNext {
            // The attribute sits on the setter, not on the property. It carries the member name
            // the setter detours, and this string matches the name passed in the call below.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToNext", 20)]
            set {
                // Uncurrify<AxMap, int> turns the instance-free Func<int> into a delegate whose
                // first parameter is the AxMap receiver, which is the form the runtime calls in
                // place of the real method. The remaining arguments identify the target: declaring
                // type AxMap, the object Instance, the name "ZoomToNext", then return type int. No
                // parameter types follow because the method has none.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int>(value), typeof(AxMapWinGIS.AxMap), Instance, "ZoomToNext", typeof(int));
            }
        }
        
        /// <summary>
        /// Same shape as ZoomToNext, differing only in the target name. It is a parameterless
        /// method returning int, so the property name carries no type suffix.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> ZoomToPrev {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToPrev", 20)]
            set {
                // The member is found by the string "ZoomToPrev" together with typeof(int), so a
                // rename or signature change on AxMap is not caught by the compiler here. The two
                // have to be kept in step by hand.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int>(value), typeof(AxMapWinGIS.AxMap), Instance, "ZoomToPrev", typeof(int));
            }
        }
        
        /// <summary>
        /// The Int32 suffix spells out the parameter list of ZoomToSelected, so an overload with
        /// different parameters would need a differently named property. Here the single parameter
        /// is an int and the result is a bool.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> ZoomToSelectedInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToSelected", 20)]
            set {
                // The order differs between the two halves of this call. The Func lists its
                // parameter first and its result last (int, bool), whereas SetShimPublicInstance
                // takes the return type first and then each parameter type, giving typeof(bool),
                // typeof(int).
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "ZoomToSelected", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// This is an Action rather than a Func because ZoomToShape returns nothing. The two Int32
        /// parts of the name record its two int parameters in order.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> ZoomToShapeInt32Int32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToShape", 20)]
            set {
                // Traced: Action<int, int> becomes, via Uncurrify<AxMap, int, int>, an Action
                // taking (AxMap, int, int), and the signature passed is typeof(void), then
                // typeof(int), typeof(int). The same generic arguments appear for get_LayerHandle,
                // where the Func overload of Uncurrify is chosen instead, because overload
                // resolution follows the delegate type of value.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, int>(value), typeof(AxMapWinGIS.AxMap), Instance, "ZoomToShape", typeof(void), typeof(int), typeof(int));
            }
        }
        
        /// <summary>
        /// ZoomToTileLevel has the same int-to-bool shape as ZoomToSelected, so a lambda written
        /// for one also compiles for the other. Only the name string decides which method is
        /// detoured.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> ZoomToTileLevelInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToTileLevel", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "ZoomToTileLevel", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// No parameters and a bool result: Func&lt;bool&gt; pairs with Uncurrify&lt;AxMap,
        /// bool&gt; and a signature list holding just typeof(bool).
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> ZoomToWorld {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ZoomToWorld", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "ZoomToWorld", typeof(bool));
            }
        }
        
        /// <summary>
        /// From here on the targets are accessor methods named in their CLR form, get_ or set_ plus
        /// the property name, each taking an int argument. That is why the strings carry the
        /// prefix, and why the C# property names keep it too with Int32 appended for the argument.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> get_DrawingKeyInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_DrawingKey", 20)]
            set {
                // Returns a string for an int, so the call passes typeof(string) then typeof(int).
                // A test lambda such as i => "k" + i gives each argument a distinct result, which
                // shows which index the code under test asked for.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_DrawingKey", typeof(string), typeof(int));
            }
        }
        
        /// <summary>
        /// Returns a MapWinGIS.Labels object, so the test supplies whatever Labels instance it
        /// wants the code under test to receive; the shim itself creates nothing.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.Labels> get_DrawingLabelsInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_DrawingLabels", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.Labels>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_DrawingLabels", typeof(MapWinGIS.Labels), typeof(int));
            }
        }
        
        /// <summary>
        /// Same int-to-string signature as get_DrawingKey; only the name string tells the two
        /// registrations apart.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> get_ErrorMsgInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ErrorMsg", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ErrorMsg", typeof(string), typeof(int));
            }
        }
        
        /// <summary>
        /// The declared return type is object, so typeof(object) is passed even though the delegate
        /// may hand back any reference or boxed value. The signature list describes the declared
        /// member, not the value a test returns.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object> get_GetObjectInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_GetObject", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, object>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_GetObject", typeof(object), typeof(int));
            }
        }
        
        /// <summary>
        /// The Image handed to the caller is whatever the test delegate returns for the given int.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.Image> get_ImageInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_Image", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.Image>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_Image", typeof(MapWinGIS.Image), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> get_LayerDescriptionInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerDescription", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerDescription", typeof(string), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_LayerDynamicVisibilityInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerDynamicVisibility", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerDynamicVisibility", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// get_LayerFilename, get_LayerDescription, get_LayerName and get_LayerKey are all
        /// int-to-string, so one lambda can be assigned to several of them, with each assignment
        /// registering separately.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> get_LayerFilenameInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerFilename", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerFilename", typeof(string), typeof(int));
            }
        }
        
        /// <summary>
        /// Both the argument and the result are int here. In Func&lt;int, int&gt; the first int is
        /// the parameter and the second the return value, matching typeof(int), typeof(int) in the
        /// call with the return type first.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> get_LayerHandleInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerHandle", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, int>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerHandle", typeof(int), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> get_LayerKeyInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerKey", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerKey", typeof(string), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.Labels> get_LayerLabelsInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerLabels", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.Labels>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerLabels", typeof(MapWinGIS.Labels), typeof(int));
            }
        }
        
        /// <summary>
        /// The scale getters return double while the zoom getters that follow return int. The
        /// typeof list follows each declared type, so it is typeof(double) here and typeof(int) for
        /// the zoom ones.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double> get_LayerMaxVisibleScaleInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMaxVisibleScale", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, double>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerMaxVisibleScale", typeof(double), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> get_LayerMaxVisibleZoomInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMaxVisibleZoom", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, int>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerMaxVisibleZoom", typeof(int), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, double> get_LayerMinVisibleScaleInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMinVisibleScale", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, double>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerMinVisibleScale", typeof(double), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> get_LayerMinVisibleZoomInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerMinVisibleZoom", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, int>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerMinVisibleZoom", typeof(int), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string> get_LayerNameInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerName", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerName", typeof(string), typeof(int));
            }
        }
        
        /// <summary>
        /// A test can map arguments to positions with a conditional in the lambda. For example, h
        /// =&gt; h == 5 ? 0 : 1 yields 0 for argument 5 and 1 for any other.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, int> get_LayerPositionInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerPosition", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, int>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerPosition", typeof(int), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_LayerSkipOnSavingInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerSkipOnSaving", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerSkipOnSaving", typeof(bool), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_LayerVisibleAtCurrentScaleInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerVisibleAtCurrentScale", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerVisibleAtCurrentScale", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// The members from get_LayerDynamicVisibility to get_LayerVisible share the int-to-bool
        /// shape. Each needs its own assignment, because setting one registers a detour for that
        /// single name only.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_LayerVisibleInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LayerVisible", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_LayerVisible", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// The OgrLayer, WmsLayer, Shapefile and Extents getters each return a MapWinGIS object
        /// type. That type is named both as Uncurrify's last generic argument and as the return
        /// typeof, so the two stay identical.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.OgrLayer> get_OgrLayerInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_OgrLayer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.OgrLayer>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_OgrLayer", typeof(MapWinGIS.OgrLayer), typeof(int));
            }
        }
        
        /// <summary>
        /// The ShapeLayer getters that follow take an int and return a drawing option: a bool flag,
        /// a System.Drawing.Color, a float size or width, or one of the MapWinGIS tk types.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_ShapeLayerDrawFillInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerDrawFill", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerDrawFill", typeof(bool), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_ShapeLayerDrawLineInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerDrawLine", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerDrawLine", typeof(bool), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_ShapeLayerDrawPointInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerDrawPoint", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerDrawPoint", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// System.Drawing.Color is a struct, so the delegate returns a value such as Color.Red
        /// rather than a reference, and the call names typeof(System.Drawing.Color) as the return
        /// type.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, System.Drawing.Color> get_ShapeLayerFillColorInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerFillColor", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, System.Drawing.Color>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerFillColor", typeof(System.Drawing.Color), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.tkFillStipple> get_ShapeLayerFillStippleInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerFillStipple", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.tkFillStipple>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerFillStipple", typeof(MapWinGIS.tkFillStipple), typeof(int));
            }
        }
        
        /// <summary>
        /// Transparency and line width are float, not double. A lambda returning a double literal
        /// such as 0.5 will not convert to Func&lt;int, float&gt;; 0.5f is needed.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> get_ShapeLayerFillTransparencyInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerFillTransparency", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, float>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerFillTransparency", typeof(float), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, System.Drawing.Color> get_ShapeLayerLineColorInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerLineColor", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, System.Drawing.Color>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerLineColor", typeof(System.Drawing.Color), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.tkLineStipple> get_ShapeLayerLineStippleInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerLineStipple", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.tkLineStipple>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerLineStipple", typeof(MapWinGIS.tkLineStipple), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> get_ShapeLayerLineWidthInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerLineWidth", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, float>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerLineWidth", typeof(float), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, System.Drawing.Color> get_ShapeLayerPointColorInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerPointColor", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, System.Drawing.Color>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerPointColor", typeof(System.Drawing.Color), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, float> get_ShapeLayerPointSizeInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerPointSize", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, float>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerPointSize", typeof(float), typeof(int));
            }
        }
        
        /// <summary>
        /// tkPointType appears as the Func's result, as Uncurrify's last type argument and as the
        /// return typeof. All three name the same type so the registered delegate and the described
        /// signature agree.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.tkPointType> get_ShapeLayerPointTypeInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerPointType", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.tkPointType>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerPointType", typeof(MapWinGIS.tkPointType), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, System.Drawing.Color> get_ShapeLayerStippleColorInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerStippleColor", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, System.Drawing.Color>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerStippleColor", typeof(System.Drawing.Color), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, bool> get_ShapeLayerStippleTransparentInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerStippleTransparent", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, bool>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_ShapeLayerStippleTransparent", typeof(bool), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.Shapefile> get_ShapefileInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_Shapefile", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.Shapefile>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_Shapefile", typeof(MapWinGIS.Shapefile), typeof(int));
            }
        }
        
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.WmsLayer> get_WmsLayerInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_WmsLayer", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.WmsLayer>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_WmsLayer", typeof(MapWinGIS.WmsLayer), typeof(int));
            }
        }
        
        /// <summary>
        /// The target name is get_layerExtents with a lowercase l, unlike the other layer getters.
        /// Because the target is identified by this string, the casing is part of what is matched.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, MapWinGIS.Extents> get_layerExtentsInt32 {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_layerExtents", 20)]
            set {
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.Extents>(value), typeof(AxMapWinGIS.AxMap), Instance, "get_layerExtents", typeof(MapWinGIS.Extents), typeof(int));
            }
        }
        
        /// <summary>
        /// Setters take the index and the new value and return nothing. So Action&lt;int,
        /// string&gt; is used, and the property name adds String after Int32 for the second
        /// parameter.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string> set_DrawingKeyInt32String {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_DrawingKey", 20)]
            set {
                // Traced: the signature list is typeof(void), typeof(int), typeof(string).
                // Uncurrify<AxMap, int, string> shares its type arguments with get_DrawingKey's
                // Func<int, string>, but here it yields an Action of (AxMap, int, string) because
                // value is an Action.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, string>(value), typeof(AxMapWinGIS.AxMap), Instance, "set_DrawingKey", typeof(void), typeof(int), typeof(string));
            }
        }
        
        /// <summary>
        /// A test that wants to observe what the code under test assigns can capture the arguments,
        /// for example (i, l) =&gt; captured[i] = l, since the detour stands in for the real setter
        /// on this instance.
        /// </summary>
        public Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, MapWinGIS.Labels> set_DrawingLabelsInt32Labels {
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_DrawingLabels", 20)]
            set {
                // The signature names typeof(void), then typeof(int), typeof(MapWinGIS.Labels), in
                // the same order as the Action's type arguments, because there is no result type
                // to move to the front.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<AxMapWinGIS.AxMap, int, MapWinGIS.Labels>(value), typeof(AxMapWinGIS.AxMap), Instance, "set_DrawingLabels", typeof(void), typeof(int), typeof(MapWinGIS.Labels));
            }
        }
    }
}
