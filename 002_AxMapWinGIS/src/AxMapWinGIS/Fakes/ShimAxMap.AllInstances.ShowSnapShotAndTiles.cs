namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Shims;
    using MapWinGIS;
    
    
    /// <summary>
    /// ShimClassAttribute for <see cref="AxMap"/>
    /// </summary>
    public partial class ShimAxMap : ShimBase<AxMap>
    {
        #region StaticMethods
        
        /// <summary>
        /// ShimInstanceBehaviors for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
        /// </summary>
        public static partial class AllInstances
        {
            #region Methods
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SetGeographicExtents(MapWinGIS.Extents)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.Extents, bool> SetGeographicExtentsExtents
            {
                // The number 20 is the BindingFlags value Instance (4) plus Public (16), so the
                // shim targets only the public instance method named SetGeographicExtents. A
                // static or non-public member with the same name is never matched.
                [ShimMethod("SetGeographicExtents", 20)]
                set
                {
                    // The null instance argument makes this detour apply to every AxMap, not one
                    // object. The return type bool and the single Extents parameter must match the
                    // real signature exactly. If they differ, the runtime cannot resolve the
                    // method to replace.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SetGeographicExtents", 
                        typeof(bool), 
                        new System.Type[] { typeof(MapWinGIS.Extents) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SetImageLayerColorScheme(System.Int32,System.Object)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, int, object, bool> SetImageLayerColorSchemeInt32Object
            {
                // The name alone does not pick an overload. The parameter array below, int then
                // object, is what selects the SetImageLayerColorScheme variant that gets detoured.
                [ShimMethod("SetImageLayerColorScheme", 20)]
                set
                {
                    // Parameter order matters here. An array of object then int would describe a
                    // different signature and would not bind to this method.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SetImageLayerColorScheme", 
                        typeof(bool), 
                        new System.Type[] { typeof(int), typeof(object) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SetLatitudeLongitude(System.Double,System.Double)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, double, double> SetLatitudeLongitudeDoubleDouble
            {
                // This member returns void, so the delegate is an Action and the return type
                // passed below is typeof(void). Using Func here would not compile against the
                // property type.
                [ShimMethod("SetLatitudeLongitude", 20)]
                set
                {
                    // Two doubles in this order, matching the delegate's parameters after the
                    // AxMap receiver. The delegate's first argument is always the instance the
                    // call was made on. The real method body does not run while the shim is in
                    // place.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SetLatitudeLongitude", 
                        typeof(void), 
                        new System.Type[] { typeof(double), typeof(double) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShapeEditor"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.ShapeEditor> ShapeEditorGet
            {
                // A property getter is shimmed through its compiler-generated accessor name,
                // get_ShapeEditor. The setter is not touched by this entry, and there is no
                // matching set entry in this class.
                [ShimMethod("get_ShapeEditor", 20)]
                set
                {
                    // An empty type array means the accessor takes no parameters. Passing a
                    // non-empty array would fail to match the getter.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_ShapeEditor", 
                        typeof(MapWinGIS.ShapeEditor), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.ShapeHighlighted"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler> ShapeHighlightedAdd_DMapEvents_ShapeHighlightedEventHandler
            {
                // Event add and remove accessors are shimmed separately. If only add is replaced,
                // handlers given to ShapeHighlighted reach the test delegate instead of the
                // control. Any remove calls still go to the real accessor.
                [ShimMethod("add_ShapeHighlighted", 20)]
                set
                {
                    // The parameter type is the event's own handler delegate,
                    // _DMapEvents_ShapeHighlightedEventHandler. A plain EventHandler here would
                    // not match this accessor.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_ShapeHighlighted", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.ShapeHighlighted"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler> ShapeHighlightedRemove_DMapEvents_ShapeHighlightedEventHandler
            {
                // This replaces unsubscription for ShapeHighlighted on all instances. Setting it
                // together with the add shim lets a test track both sides of a subscription.
                [ShimMethod("remove_ShapeHighlighted", 20)]
                set
                {
                    // The type array mirrors the add accessor above. Both accessors take one
                    // argument of the same handler type.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "remove_ShapeHighlighted", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeHighlightedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.ShapeIdentified"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler> ShapeIdentifiedAdd_DMapEvents_ShapeIdentifiedEventHandler
            {
                // Shimming add_ShapeIdentified captures the handler the code under test
                // subscribes. A test can then invoke that handler directly to simulate the event.
                [ShimMethod("add_ShapeIdentified", 20)]
                set
                {
                    // The same pattern applies to every event accessor in this class: void return,
                    // one handler-typed parameter, null instance for all objects.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_ShapeIdentified", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.ShapeIdentified"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler> ShapeIdentifiedRemove_DMapEvents_ShapeIdentifiedEventHandler
            {
                // This is the remove counterpart for ShapeIdentified. It has no effect on the add
                // accessor, which keeps its real or separately shimmed behaviour.
                [ShimMethod("remove_ShapeIdentified", 20)]
                set
                {
                    // The handler type must be _DMapEvents_ShapeIdentifiedEventHandler, the same
                    // one the add accessor uses.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "remove_ShapeIdentified", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeIdentifiedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.ShapeValidationFailed"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler> ShapeValidationFailedAdd_DMapEvents_ShapeValidationFailedEventHandler
            {
                // This shims subscription to ShapeValidationFailed on every AxMap. Tests use it to
                // observe or redirect validation-failure handlers.
                [ShimMethod("add_ShapeValidationFailed", 20)]
                set
                {
                    // The single parameter is the event's handler type and the return type is
                    // void, as for the other add accessors.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_ShapeValidationFailed", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.ShapeValidationFailed"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler> ShapeValidationFailedRemove_DMapEvents_ShapeValidationFailedEventHandler
            {
                // This is the remove accessor for ShapeValidationFailed. It is set independently
                // of the add shim above.
                [ShimMethod("remove_ShapeValidationFailed", 20)]
                set
                {
                    // The signature matches add_ShapeValidationFailed: one handler argument, no
                    // return value.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "remove_ShapeValidationFailed", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ShapeValidationFailedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowCoordinatesBackground"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, bool> ShowCoordinatesBackgroundGet
            {
                // This shims the getter of ShowCoordinatesBackground only. Writes to the property
                // still reach the real setter unless ShowCoordinatesBackgroundSetBoolean is also
                // assigned.
                [ShimMethod("get_ShowCoordinatesBackground", 20)]
                set
                {
                    // The getter takes no arguments and returns bool, hence the empty type array
                    // and typeof(bool).
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_ShowCoordinatesBackground", 
                        typeof(bool), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowCoordinatesBackground"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, bool> ShowCoordinatesBackgroundSetBoolean
            {
                // The setter is a separate accessor, set_ShowCoordinatesBackground. Shimming it
                // alone leaves reads returning the control's real value.
                [ShimMethod("set_ShowCoordinatesBackground", 20)]
                set
                {
                    // A property setter is modelled as an Action taking the receiver and the new
                    // value, with return type void.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_ShowCoordinatesBackground", 
                        typeof(void), 
                        new System.Type[] { typeof(bool) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowCoordinatesFormat"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.tkAngleFormat> ShowCoordinatesFormatGet
            {
                // The getter returns the MapWinGIS enum tkAngleFormat. The delegate's return type
                // and the type passed below must both be that enum.
                [ShimMethod("get_ShowCoordinatesFormat", 20)]
                set
                {
                    // If the enum type here differs from the accessor's actual return type, the
                    // shim cannot bind.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_ShowCoordinatesFormat", 
                        typeof(MapWinGIS.tkAngleFormat), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowCoordinatesFormat"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, MapWinGIS.tkAngleFormat> ShowCoordinatesFormatSettkAngleFormat
            {
                // The setter's single parameter is the tkAngleFormat value being assigned.
                [ShimMethod("set_ShowCoordinatesFormat", 20)]
                set
                {
                    // The parameter array holds the enum type, and the return type is void as for
                    // every setter in this class.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_ShowCoordinatesFormat", 
                        typeof(void), 
                        new System.Type[] { typeof(MapWinGIS.tkAngleFormat) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowCoordinates"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.tkCoordinatesDisplay> ShowCoordinatesGet
            {
                // ShowCoordinates is a different property from ShowCoordinatesFormat and
                // ShowCoordinatesBackground. Its getter returns tkCoordinatesDisplay.
                [ShimMethod("get_ShowCoordinates", 20)]
                set
                {
                    // The getter takes no parameters, so the type array is empty.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_ShowCoordinates", 
                        typeof(MapWinGIS.tkCoordinatesDisplay), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowCoordinates"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, MapWinGIS.tkCoordinatesDisplay> ShowCoordinatesSettkCoordinatesDisplay
            {
                // This setter takes a tkCoordinatesDisplay value, matching the getter's return
                // type above.
                [ShimMethod("set_ShowCoordinates", 20)]
                set
                {
                    // This shim replaces assignment to ShowCoordinates on every instance for as
                    // long as it stays in effect.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_ShowCoordinates", 
                        typeof(void), 
                        new System.Type[] { typeof(MapWinGIS.tkCoordinatesDisplay) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowRedrawTime"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, bool> ShowRedrawTimeGet
            {
                // This is the getter for ShowRedrawTime, returning bool.
                [ShimMethod("get_ShowRedrawTime", 20)]
                set
                {
                    // An empty parameter list and a bool return, like the other boolean getters
                    // here.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_ShowRedrawTime", 
                        typeof(bool), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowRedrawTime"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, bool> ShowRedrawTimeSetBoolean
            {
                // This is the setter for ShowRedrawTime. It is independent of the getter shim, so
                // a test wanting a consistent fake property must assign both.
                [ShimMethod("set_ShowRedrawTime", 20)]
                set
                {
                    // One bool parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_ShowRedrawTime", 
                        typeof(void), 
                        new System.Type[] { typeof(bool) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.ShowToolTip(System.String,System.Int32)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, string, int> ShowToolTipStringInt32
            {
                // ShowToolTip is a method, not an accessor, so the shim name is the plain method
                // name.
                [ShimMethod("ShowToolTip", 20)]
                set
                {
                    // The parameters are string then int in that order. A null string is passed to
                    // the test delegate unchanged, because the replaced body does not run.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "ShowToolTip", 
                        typeof(void), 
                        new System.Type[] { typeof(string), typeof(int) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowVersionNumber"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, bool> ShowVersionNumberGet
            {
                // This is the getter for ShowVersionNumber.
                [ShimMethod("get_ShowVersionNumber", 20)]
                set
                {
                    // No parameters, bool return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_ShowVersionNumber", 
                        typeof(bool), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowVersionNumber"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, bool> ShowVersionNumberSetBoolean
            {
                // This is the setter for ShowVersionNumber. It is detoured separately from the
                // getter.
                [ShimMethod("set_ShowVersionNumber", 20)]
                set
                {
                    // One bool parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_ShowVersionNumber", 
                        typeof(void), 
                        new System.Type[] { typeof(bool) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowZoomBar"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, bool> ShowZoomBarGet
            {
                // This is the getter for ShowZoomBar.
                [ShimMethod("get_ShowZoomBar", 20)]
                set
                {
                    // No parameters, bool return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_ShowZoomBar", 
                        typeof(bool), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.ShowZoomBar"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, bool> ShowZoomBarSetBoolean
            {
                // This is the setter for ShowZoomBar.
                [ShimMethod("set_ShowZoomBar", 20)]
                set
                {
                    // One bool parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_ShowZoomBar", 
                        typeof(void), 
                        new System.Type[] { typeof(bool) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.SnapPointFound"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler> SnapPointFoundAdd_DMapEvents_SnapPointFoundEventHandler
            {
                // This is the add accessor for SnapPointFound. Replacing it stops subscriptions
                // from reaching the real control for all instances.
                [ShimMethod("add_SnapPointFound", 20)]
                set
                {
                    // The handler type is _DMapEvents_SnapPointFoundEventHandler.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_SnapPointFound", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.SnapPointFound"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler> SnapPointFoundRemove_DMapEvents_SnapPointFoundEventHandler
            {
                // This is the remove accessor for SnapPointFound.
                [ShimMethod("remove_SnapPointFound", 20)]
                set
                {
                    // The signature matches the add accessor for the same event.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "remove_SnapPointFound", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointFoundEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.SnapPointRequested"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler> SnapPointRequestedAdd_DMapEvents_SnapPointRequestedEventHandler
            {
                // SnapPointRequested is a separate event from SnapPointFound, with its own handler
                // type and its own add and remove shims.
                [ShimMethod("add_SnapPointRequested", 20)]
                set
                {
                    // The handler type must be _DMapEvents_SnapPointRequestedEventHandler.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_SnapPointRequested", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.SnapPointRequested"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler> SnapPointRequestedRemove_DMapEvents_SnapPointRequestedEventHandler
            {
                // This is the remove accessor for SnapPointRequested.
                [ShimMethod("remove_SnapPointRequested", 20)]
                set
                {
                    // One handler argument, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "remove_SnapPointRequested", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_SnapPointRequestedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SnapShot2(System.Int32,System.Double,System.Int32)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, int, double, int, MapWinGIS.Image> SnapShot2Int32DoubleInt32
            {
                // SnapShot2, SnapShot3 and SnapShot are distinct methods, each with its own shim
                // entry. Replacing one does not affect the others.
                [ShimMethod("SnapShot2", 20)]
                set
                {
                    // The parameters are int, double, int in that order, and the method returns
                    // MapWinGIS.Image. Whatever the delegate returns, including null, becomes the
                    // call's result.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SnapShot2", 
                        typeof(MapWinGIS.Image), 
                        new System.Type[] { typeof(int), typeof(double), typeof(int) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SnapShot3(System.Double,System.Double,System.Double,System.Double,System.Int32)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, double, double, double, double, int, MapWinGIS.Image> SnapShot3DoubleDoubleDoubleDoubleInt32
            {
                // SnapShot3 takes four doubles followed by an int. All five must appear in this
                // exact order.
                [ShimMethod("SnapShot3", 20)]
                set
                {
                    // The return type is MapWinGIS.Image, as for the other snapshot methods.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SnapShot3", 
                        typeof(MapWinGIS.Image), 
                        new System.Type[] { typeof(double), typeof(double), typeof(double), typeof(double), typeof(int) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SnapShot(MapWinGIS.Extents)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.Extents, MapWinGIS.Image> SnapShotExtents
            {
                // This is the SnapShot overload taking a single Extents argument.
                [ShimMethod("SnapShot", 20)]
                set
                {
                    // The type array pins the overload with one Extents parameter.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SnapShot", 
                        typeof(MapWinGIS.Image), 
                        new System.Type[] { typeof(MapWinGIS.Extents) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SnapShotToDC2(System.IntPtr,MapWinGIS.Extents,System.Int32,System.Single,System.Single,System.Single,System.Single,System.Single,System.Single)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.IntPtr, MapWinGIS.Extents, int, float, float, float, float, float, float, bool> SnapShotToDC2IntPtrExtentsInt32SingleSingleSingleSingleSingleSingle
            {
                // SnapShotToDC2 takes an IntPtr, an Extents, an int and six floats, nine
                // parameters in all. The delegate carries ten type arguments before bool because
                // the AxMap receiver comes first.
                [ShimMethod("SnapShotToDC2", 20)]
                set
                {
                    // Each float must be listed separately. Dropping or reordering one would
                    // describe a different signature and leave the real method in place.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SnapShotToDC2", 
                        typeof(bool), 
                        new System.Type[] { typeof(System.IntPtr), typeof(MapWinGIS.Extents), typeof(int), typeof(float), typeof(float), typeof(float), typeof(float), typeof(float), typeof(float) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.SnapShotToDC(System.IntPtr,MapWinGIS.Extents,System.Int32)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, System.IntPtr, MapWinGIS.Extents, int, bool> SnapShotToDCIntPtrExtentsInt32
            {
                // SnapShotToDC is the three-parameter form, with IntPtr, Extents and int,
                // returning bool.
                [ShimMethod("SnapShotToDC", 20)]
                set
                {
                    // The type array distinguishes this method from SnapShotToDC2 above.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "SnapShotToDC", 
                        typeof(bool), 
                        new System.Type[] { typeof(System.IntPtr), typeof(MapWinGIS.Extents), typeof(int) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.StartNewBoundShape(System.Double,System.Double)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, double, double, bool> StartNewBoundShapeDoubleDouble
            {
                // StartNewBoundShape takes two doubles and returns bool.
                [ShimMethod("StartNewBoundShape", 20)]
                set
                {
                    // Two double parameters. The bool result comes from the test delegate while
                    // the shim is set.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "StartNewBoundShape", 
                        typeof(bool), 
                        new System.Type[] { typeof(double), typeof(double) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.StartNewBoundShapeEx(System.Int32)"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, int, bool> StartNewBoundShapeExInt32
            {
                // StartNewBoundShapeEx is a separate method taking one int.
                [ShimMethod("StartNewBoundShapeEx", 20)]
                set
                {
                    // A single int parameter and a bool return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "StartNewBoundShapeEx", 
                        typeof(bool), 
                        new System.Type[] { typeof(int) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.TileProvider"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.tkTileProvider> TileProviderGet
            {
                // This is the getter for TileProvider, returning the tkTileProvider enum.
                [ShimMethod("get_TileProvider", 20)]
                set
                {
                    // No parameters, and the return type is the enum.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_TileProvider", 
                        typeof(MapWinGIS.tkTileProvider), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.TileProvider"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, MapWinGIS.tkTileProvider> TileProviderSettkTileProvider
            {
                // This is the setter for TileProvider, taking a tkTileProvider value.
                [ShimMethod("set_TileProvider", 20)]
                set
                {
                    // One enum parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_TileProvider", 
                        typeof(void), 
                        new System.Type[] { typeof(MapWinGIS.tkTileProvider) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.Tiles"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.Tiles> TilesGet
            {
                // Only a getter for Tiles is shimmed here, returning MapWinGIS.Tiles.
                [ShimMethod("get_Tiles", 20)]
                set
                {
                    // No parameters. The object the delegate returns is what callers receive.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_Tiles", 
                        typeof(MapWinGIS.Tiles), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.TilesLoaded"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_TilesLoadedEventHandler> TilesLoadedAdd_DMapEvents_TilesLoadedEventHandler
            {
                // This is the add accessor for TilesLoaded.
                [ShimMethod("add_TilesLoaded", 20)]
                set
                {
                    // The handler type is _DMapEvents_TilesLoadedEventHandler.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_TilesLoaded", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_TilesLoadedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.TilesLoaded"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_TilesLoadedEventHandler> TilesLoadedRemove_DMapEvents_TilesLoadedEventHandler
            {
                // This is the remove accessor for TilesLoaded.
                [ShimMethod("remove_TilesLoaded", 20)]
                set
                {
                    // The signature matches the add accessor.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "remove_TilesLoaded", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_TilesLoadedEventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.TrapRMouseDown"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, bool> TrapRMouseDownGet
            {
                // This is the getter for TrapRMouseDown.
                [ShimMethod("get_TrapRMouseDown", 20)]
                set
                {
                    // No parameters, bool return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_TrapRMouseDown", 
                        typeof(bool), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.TrapRMouseDown"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, bool> TrapRMouseDownSetBoolean
            {
                // This is the setter for TrapRMouseDown.
                [ShimMethod("set_TrapRMouseDown", 20)]
                set
                {
                    // One bool parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_TrapRMouseDown", 
                        typeof(void), 
                        new System.Type[] { typeof(bool) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.UDCursorHandle"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, int> UDCursorHandleGet
            {
                // The UDCursorHandle getter returns an int, not a handle type. The delegate must
                // therefore be Func<AxMap, int>.
                [ShimMethod("get_UDCursorHandle", 20)]
                set
                {
                    // No parameters, int return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_UDCursorHandle", 
                        typeof(int), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.UDCursorHandle"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, int> UDCursorHandleSetInt32
            {
                // This setter takes an int, matching the getter's return type.
                [ShimMethod("set_UDCursorHandle", 20)]
                set
                {
                    // One int parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_UDCursorHandle", 
                        typeof(void), 
                        new System.Type[] { typeof(int) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="M:AxMapWinGIS.AxMap.Undo"/> method for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap> Undo
            {
                // Undo takes no arguments besides the receiver, so the delegate is a
                // single-argument Action.
                [ShimMethod("Undo", 20)]
                set
                {
                    // An empty type array and a void return describe the parameterless Undo
                    // method.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "Undo", 
                        typeof(void), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.UndoListChanged"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.EventHandler> UndoListChangedAddEventHandler
            {
                // UndoListChanged uses the standard System.EventHandler rather than a generated
                // _DMapEvents handler type. The accessor signature here reflects that.
                [ShimMethod("add_UndoListChanged", 20)]
                set
                {
                    // The parameter type is System.EventHandler. A _DMapEvents type would not
                    // match.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_UndoListChanged", 
                        typeof(void), 
                        new System.Type[] { typeof(System.EventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.UndoListChanged"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, System.EventHandler> UndoListChangedRemoveEventHandler
            {
                // This is the remove accessor for UndoListChanged, also typed with
                // System.EventHandler.
                [ShimMethod("remove_UndoListChanged", 20)]
                set
                {
                    // The signature matches add_UndoListChanged.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "remove_UndoListChanged", 
                        typeof(void), 
                        new System.Type[] { typeof(System.EventHandler) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.UndoList"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, MapWinGIS.UndoList> UndoListGet
            {
                // This is the getter for UndoList, returning MapWinGIS.UndoList.
                [ShimMethod("get_UndoList", 20)]
                set
                {
                    // No parameters. The returned object comes from the test delegate.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_UndoList", 
                        typeof(MapWinGIS.UndoList), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.UseAlternatePanCursor"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, bool> UseAlternatePanCursorGet
            {
                // This is the getter for UseAlternatePanCursor.
                [ShimMethod("get_UseAlternatePanCursor", 20)]
                set
                {
                    // No parameters, bool return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_UseAlternatePanCursor", 
                        typeof(bool), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.UseAlternatePanCursor"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, bool> UseAlternatePanCursorSetBoolean
            {
                // This is the setter for UseAlternatePanCursor.
                [ShimMethod("set_UseAlternatePanCursor", 20)]
                set
                {
                    // One bool parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_UseAlternatePanCursor", 
                        typeof(void), 
                        new System.Type[] { typeof(bool) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.UseSeamlessPan"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMap, bool> UseSeamlessPanGet
            {
                // This is the getter for UseSeamlessPan.
                [ShimMethod("get_UseSeamlessPan", 20)]
                set
                {
                    // No parameters, bool return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "get_UseSeamlessPan", 
                        typeof(bool), 
                        new System.Type[0]
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="P:AxMapWinGIS.AxMap.UseSeamlessPan"/> property for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, bool> UseSeamlessPanSetBoolean
            {
                // This is the setter for UseSeamlessPan.
                [ShimMethod("set_UseSeamlessPan", 20)]
                set
                {
                    // One bool parameter, void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "set_UseSeamlessPan", 
                        typeof(void), 
                        new System.Type[] { typeof(bool) }
                        );
                }
            }
            
            /// <summary>
            /// Sets the shim behavior for the <see cref="E:AxMapWinGIS.AxMap.ValidateShape"/> event for all instances of <see cref="T:AxMapWinGIS.Fakes.ShimAxMap"/>
            /// </summary>
            public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMap, AxMapWinGIS._DMapEvents_ValidateShapeEventHandler> ValidateShapeAdd_DMapEvents_ValidateShapeEventHandler
            {
                // Only the add accessor of ValidateShape is shimmed in this class. Unsubscribing
                // still runs the real remove accessor.
                [ShimMethod("add_ValidateShape", 20)]
                set
                {
                    // The handler type is _DMapEvents_ValidateShapeEventHandler, with void return.
                    ShimRuntime.SetShimPublicInstance(
                        value, 
                        typeof(AxMap), 
                        null, 
                        "add_ValidateShape", 
                        typeof(void), 
                        new System.Type[] { typeof(AxMapWinGIS._DMapEvents_ValidateShapeEventHandler) }
                        );
                }
            }
            #endregion
        }
        #endregion
    }
}
