/*
 * Lets a test replace, on one particular AxMap instance, the behavior of its extents, projection,
 * geodesic measurement, identification, locking and layer-event members with delegates the test
 * supplies. Each write-only property takes a delegate shaped like the target member minus its
 * receiver, adapts it with Uncurrify so the AxMap instance becomes the first argument, and
 * registers it against base.Instance through ShimRuntime.SetShimPublicInstance. The registration
 * finds the target by member name, return type and an ordered array of parameter types, so that
 * array and the delegate's type arguments have to agree with the real signature. Every accessor,
 * event accessor and method is detoured on its own, so shimming a getter leaves the matching
 * setter running the real code. As with any Microsoft Fakes shim, these detours act only while a
 * ShimsContext is open.
 */
using System;
using Microsoft.QualityTools.Testing.Fakes;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;


namespace AxMapWinGIS.Fakes
{
    public partial class ShimAxMap : Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS.AxMap>
    {
        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.add_ExtentsChanged(System.EventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.EventHandler> ExtentsChangedAddEventHandler
        {
            // The attribute ties this setter to the public instance accessor add_ExtentsChanged,
            // the code that runs when a caller writes map.ExtentsChanged += handler.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_ExtentsChanged", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // After this runs, subscribing to ExtentsChanged on this one instance hands the
                // handler to the test's Action instead of the real accessor. The handler is then
                // attached only if that Action attaches it, and other AxMap instances keep the
                // real accessor. The property has no getter, so the installed delegate cannot be
                // read back.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::System.EventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_ExtentsChanged", typeof(void), new Type[] { typeof(global::System.EventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.remove_ExtentsChanged(System.EventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::System.EventHandler> ExtentsChangedRemoveEventHandler
        {
            // This is the counterpart of ExtentsChangedAddEventHandler. Detouring only one of
            // add_ExtentsChanged and remove_ExtentsChanged leaves the other running against the
            // real event.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_ExtentsChanged", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The single EventHandler entry in the Type array matches the one parameter of
                // remove_ExtentsChanged, and typeof(void) matches its return. The Action receives
                // the handler being removed.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::System.EventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_ExtentsChanged", typeof(void), new Type[] { typeof(global::System.EventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.Extents.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents> ExtentsGet
        {
            // This targets the Extents getter. The empty Type array below reflects that a property
            // getter takes no parameters.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_Extents", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Example: with ExtentsGet = () => fakeExtents, every read of map.Extents on this
                // instance returns fakeExtents. A write to map.Extents still runs the real setter
                // unless ExtentsSetExtents is also set.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.Extents>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_Extents", typeof(global::MapWinGIS.Extents), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.Extents.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.Extents> ExtentsSetExtents
        {
            // set_Extents is detoured separately from get_Extents. If a test wants the property to
            // behave like storage, this Action can capture the assigned value and the ExtentsGet
            // delegate can return it.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_Extents", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The Action receives the Extents being assigned. typeof(void) is the setter's
                // return type, and the single Extents entry is its value parameter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.Extents>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_Extents", typeof(void), new Type[] { typeof(global::MapWinGIS.Extents) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.add_FileDropped(AxMapWinGIS._DMapEvents_FileDroppedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_FileDroppedEventHandler> FileDroppedAdd_DMapEvents_FileDroppedEventHandler
        {
            // add_FileDropped takes the library's own _DMapEvents_FileDroppedEventHandler delegate
            // type rather than EventHandler, so the Action's type argument and the Type array
            // entry both name that delegate type.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_FileDropped", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Uncurrify gets AxMap as its first type argument and the handler type as its
                // second. It turns the test's one-argument Action into a delegate that also
                // receives the AxMap being called, which is the form the runtime registers.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_FileDroppedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_FileDropped", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_FileDroppedEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.remove_FileDropped(AxMapWinGIS._DMapEvents_FileDroppedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_FileDroppedEventHandler> FileDroppedRemove_DMapEvents_FileDroppedEventHandler
        {
            // Once this is set, removing FileDropped handlers from this instance is routed to the
            // supplied Action instead of the real remove accessor.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_FileDropped", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The signature shape is the same as the add accessor above, a void return with
                // one handler parameter. Only the member name string differs.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_FileDroppedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_FileDropped", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_FileDroppedEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.FileManager.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.FileManager> FileManagerGet
        {
            // This detours reads of FileManager on this instance. The Func takes no arguments, and
            // its return value becomes the property's value.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_FileManager", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // typeof(MapWinGIS.FileManager) is passed as the return type so that the
                // registration matches the getter's declared result.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.FileManager>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_FileManager", typeof(global::MapWinGIS.FileManager), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.FindSnapPoint(System.Double,System.Double,System.Double,System.Double&,System.Double&)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefFunc<double, double, double, double, double, bool> FindSnapPointDoubleDoubleDoubleDoubleRefDoubleRef
        {
            // FindSnapPoint is an ordinary public method rather than an accessor, so the attribute
            // names it directly with no get_ or set_ prefix.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("FindSnapPoint", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The fourth and fifth parameters are by reference, hence MakeByRefType on the
                // last two Type entries and a RefRefFunc whose final two double arguments are ref.
                // The delegate can write values into them and returns the bool result. Example: a
                // delegate that sets both refs to 10.0 and returns true makes FindSnapPoint(1, 2,
                // 5, ref x, ref y) return true with x = 10 and y = 10.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, double, double, double, double, double, bool>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "FindSnapPoint", typeof(bool), new Type[] { typeof(double), typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType() });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.FocusRectangle.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.DrawingRectangle> FocusRectangleGet
        {
            // get_FocusRectangle returns a MapWinGIS.DrawingRectangle, which is the Func's single
            // type argument.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_FocusRectangle", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The getter takes no parameters, so the Type array is empty. On this instance the
                // property yields whatever the Func returns.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.DrawingRectangle>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_FocusRectangle", typeof(global::MapWinGIS.DrawingRectangle), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GeoProjection.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.GeoProjection> GeoProjectionGet
        {
            // Reads of GeoProjection on this instance are sent to the supplied Func instead of the
            // real getter.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_GeoProjection", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The return type given is MapWinGIS.GeoProjection, matching the Func's result
                // type, and the parameter list is empty.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.GeoProjection>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_GeoProjection", typeof(global::MapWinGIS.GeoProjection), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GeoProjection.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.GeoProjection> GeoProjectionSetGeoProjection
        {
            // Assignments to GeoProjection are detoured independently of reads. Because the real
            // setter no longer runs on this instance, a later read through the real getter does
            // not see the assigned value unless this Action arranges it.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_GeoProjection", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // One GeoProjection parameter and a void return identify set_GeoProjection among
                // the AxMap members.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.GeoProjection>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_GeoProjection", typeof(void), new Type[] { typeof(global::MapWinGIS.GeoProjection) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GeodesicArea(MapWinGIS.Shape)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double> GeodesicAreaShape
        {
            // GeodesicArea is a method taking a Shape and returning a double. The Func lists the
            // parameter type first and the result type last.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("GeodesicArea", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Uncurrify receives three type arguments here, in order: the AxMap receiver, the
                // Shape parameter and the double result.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.Shape, double>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "GeodesicArea", typeof(double), new Type[] { typeof(global::MapWinGIS.Shape) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GeodesicDistance(System.Double,System.Double,System.Double,System.Double)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<double, double, double, double, double> GeodesicDistanceDoubleDoubleDoubleDouble
        {
            // GeodesicDistance takes four doubles. The delegate receives them in declaration
            // order, and its return value becomes the method's result.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("GeodesicDistance", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Four typeof(double) entries match the four value parameters. None is by
                // reference, unlike the last two of FindSnapPoint.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, double, double, double, double, double>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "GeodesicDistance", typeof(double), new Type[] { typeof(double), typeof(double), typeof(double), typeof(double) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GeodesicLength(MapWinGIS.Shape)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Shape, double> GeodesicLengthShape
        {
            // GeodesicLength has the same shape as GeodesicArea, a Shape in and a double out, and
            // is told apart from it only by the member name.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("GeodesicLength", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Example: GeodesicLengthShape = s => 42.0 makes map.GeodesicLength(anyShape)
                // return 42.0 on this instance, whatever shape is passed.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.Shape, double>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "GeodesicLength", typeof(double), new Type[] { typeof(global::MapWinGIS.Shape) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GeographicExtents.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Extents> GeographicExtentsGet
        {
            // This detours get_GeographicExtents, which is a separate member from get_Extents.
            // Shimming one leaves the other running the real code.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_GeographicExtents", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses an Extents return type and an empty parameter list, the
                // same shape as the Extents getter under a different name.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.Extents>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_GeographicExtents", typeof(global::MapWinGIS.Extents), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GetColorScheme(System.Int32)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, object> GetColorSchemeInt32
        {
            // GetColorScheme takes an int and returns object, so the delegate is Func<int,
            // object>.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("GetColorScheme", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The delegate receives the int argument, and whatever object it returns is handed
                // back to the caller of GetColorScheme on this instance.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, int, object>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "GetColorScheme", typeof(object), new Type[] { typeof(int) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GetDrawingLabelExtents(System.Object&)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefFunc<object, global::MapWinGIS.Extents> GetDrawingLabelExtentsObjectRef
        {
            // GetDrawingLabelExtents has one object parameter passed by reference, hence a RefFunc
            // delegate and MakeByRefType on typeof(object).
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("GetDrawingLabelExtents", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Because the argument is by reference, the delegate can replace the caller's
                // object variable as well as return an Extents.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, object, global::MapWinGIS.Extents>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "GetDrawingLabelExtents", typeof(global::MapWinGIS.Extents), new Type[] { typeof(object).MakeByRefType() });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GetKnownExtents(MapWinGIS.tkKnownExtents)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkKnownExtents, global::MapWinGIS.Extents> GetKnownExtentstkKnownExtents
        {
            // GetKnownExtents maps a tkKnownExtents enum value to an Extents. The Func lists the
            // enum first and the Extents result second.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("GetKnownExtents", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Example: a delegate that switches on its tkKnownExtents argument can return a
                // different Extents for each value. The Type array holds the enum type as the
                // single parameter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkKnownExtents, global::MapWinGIS.Extents>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "GetKnownExtents", typeof(global::MapWinGIS.Extents), new Type[] { typeof(global::MapWinGIS.tkKnownExtents) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GlobalCallback.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<object> GlobalCallbackGet
        {
            // GlobalCallback is typed object on both accessors, so this getter's Func returns
            // object.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_GlobalCallback", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The getter takes no parameters and its return type is object, so the Type array
                // is empty and typeof(object) is the return.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, object>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_GlobalCallback", typeof(object), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GlobalCallback.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<object> GlobalCallbackSetObject
        {
            // This setter receives the object being assigned. Detouring it leaves the real
            // get_GlobalCallback in place unless GlobalCallbackGet is also set.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_GlobalCallback", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // typeof(object) is the one parameter and void is the return.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, object>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_GlobalCallback", typeof(void), new Type[] { typeof(object) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GrabProjectionFromData.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<bool> GrabProjectionFromDataGet
        {
            // GrabProjectionFromData is a bool property, and reads of it on this instance go
            // through this Func<bool>.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_GrabProjectionFromData", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a bool return type with no parameters.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, bool>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_GrabProjectionFromData", typeof(bool), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.GrabProjectionFromData.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool> GrabProjectionFromDataSetBoolean
        {
            // Once this is set, assigning true or false to GrabProjectionFromData on this instance
            // reaches the Action instead of the real setter.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_GrabProjectionFromData", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // A single bool parameter and a void return identify set_GrabProjectionFromData.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, bool>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_GrabProjectionFromData", typeof(void), new Type[] { typeof(bool) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.add_GridOpened(AxMapWinGIS._DMapEvents_GridOpenedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler> GridOpenedAdd_DMapEvents_GridOpenedEventHandler
        {
            // add_GridOpened uses the library's _DMapEvents_GridOpenedEventHandler delegate type,
            // which therefore appears both in the Action and in the Type array.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_GridOpened", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Subscribing to GridOpened on this instance calls the Action with the handler.
                // The event's real handler list changes only if the Action itself does something
                // with it.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_GridOpened", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.remove_GridOpened(AxMapWinGIS._DMapEvents_GridOpenedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler> GridOpenedRemove_DMapEvents_GridOpenedEventHandler
        {
            // This is the remove accessor for GridOpened, and it is detoured independently of
            // add_GridOpened.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_GridOpened", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a void return and one _DMapEvents_GridOpenedEventHandler
                // parameter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_GridOpened", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.HWnd()
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> HWnd
        {
            // HWnd is shimmed as a method, not a property: the attribute names HWnd without a get_
            // prefix.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("HWnd", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The method takes no parameters and returns int, so the delegate is Func<int> and
                // the Type array is empty.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, int>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "HWnd", typeof(int), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.IdentifiedShapes.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.SelectionList> IdentifiedShapesGet
        {
            // get_IdentifiedShapes returns a MapWinGIS.SelectionList. The Func supplies that list
            // to any caller reading IdentifiedShapes on this instance.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_IdentifiedShapes", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The return type SelectionList and the empty parameter list identify the getter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.SelectionList>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_IdentifiedShapes", typeof(global::MapWinGIS.SelectionList), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.Identifier.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.Identifier> IdentifierGet
        {
            // get_Identifier returns a MapWinGIS.Identifier object, which the Func supplies in
            // place of the real one.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_Identifier", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses an Identifier return type with no parameters.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.Identifier>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_Identifier", typeof(global::MapWinGIS.Identifier), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.InertiaOnPanning.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkCustomState> InertiaOnPanningGet
        {
            // InertiaOnPanning uses the tkCustomState enum as its value type on both accessors, so
            // this getter's Func returns tkCustomState.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_InertiaOnPanning", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The getter is identified by a tkCustomState return type and an empty parameter
                // list.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkCustomState>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_InertiaOnPanning", typeof(global::MapWinGIS.tkCustomState), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.InertiaOnPanning.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkCustomState> InertiaOnPanningSettkCustomState
        {
            // Writes to InertiaOnPanning on this instance are sent to the Action, which receives
            // the tkCustomState being assigned.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_InertiaOnPanning", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // A single tkCustomState parameter and a void return identify
                // set_InertiaOnPanning.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkCustomState>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_InertiaOnPanning", typeof(void), new Type[] { typeof(global::MapWinGIS.tkCustomState) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.IsLocked.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkLockMode> IsLockedGet
        {
            // IsLocked is typed as the tkLockMode enum rather than bool, so the Func returns
            // tkLockMode.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_IsLocked", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a tkLockMode return type and no parameters.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkLockMode>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_IsLocked", typeof(global::MapWinGIS.tkLockMode), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.IsLocked.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkLockMode> IsLockedSettkLockMode
        {
            // Assignments to IsLocked on this instance reach the Action with the tkLockMode value,
            // independently of the getter shim above.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_IsLocked", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // One tkLockMode parameter and a void return identify set_IsLocked.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkLockMode>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_IsLocked", typeof(void), new Type[] { typeof(global::MapWinGIS.tkLockMode) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.Key.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string> KeyGet
        {
            // Key is a string property, and its getter is detoured to a Func<string> on this
            // instance.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_Key", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a string return type with an empty parameter list.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, string>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_Key", typeof(string), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.Key.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string> KeySetString
        {
            // The Action receives the string assigned to Key. The real setter does not run on this
            // instance while the shim is in place.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_Key", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // A single string parameter and a void return identify set_Key.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, string>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_Key", typeof(void), new Type[] { typeof(string) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.KnownExtents.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::MapWinGIS.tkKnownExtents> KnownExtentsGet
        {
            // KnownExtents is read as a tkKnownExtents value, the same enum type that
            // GetKnownExtents takes as its parameter.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_KnownExtents", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a tkKnownExtents return type and no parameters.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkKnownExtents>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_KnownExtents", typeof(global::MapWinGIS.tkKnownExtents), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.KnownExtents.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::MapWinGIS.tkKnownExtents> KnownExtentsSettkKnownExtents
        {
            // Writes to KnownExtents on this instance are sent to the Action with the enum value.
            // Reads still use the real getter unless KnownExtentsGet is also set.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_KnownExtents", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // One tkKnownExtents parameter and a void return identify set_KnownExtents.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkKnownExtents>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_KnownExtents", typeof(void), new Type[] { typeof(global::MapWinGIS.tkKnownExtents) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.LastErrorCode.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int> LastErrorCodeGet
        {
            // LastErrorCode is read as an int. A test can make this Func return a chosen code to
            // drive the error paths of the code under test.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_LastErrorCode", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses an int return type with an empty parameter list.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, int>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_LastErrorCode", typeof(int), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.Latitude.get
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<float> LatitudeGet
        {
            // Latitude is typed float (Single), not double, so the Func must return float and the
            // registered return type is typeof(float).
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("get_Latitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The getter takes no parameters. Example: LatitudeGet = () => 51.5f makes
                // map.Latitude read 51.5 on this instance.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, float>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "get_Latitude", typeof(float), new Type[] { });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.Latitude.set
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<float> LatitudeSetSingle
        {
            // The Action receives the float assigned to Latitude and runs instead of the real
            // setter.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("set_Latitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // A single float parameter and a void return identify set_Latitude. A double entry
                // here would name a different signature.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, float>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_Latitude", typeof(void), new Type[] { typeof(float) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.add_LayerAdded(AxMapWinGIS._DMapEvents_LayerAddedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler> LayerAddedAdd_DMapEvents_LayerAddedEventHandler
        {
            // add_LayerAdded takes the library's _DMapEvents_LayerAddedEventHandler type, so the
            // Action and the Type array both use it.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_LayerAdded", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Subscribing to LayerAdded on this instance passes the handler to the Action
                // instead of the real accessor.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_LayerAdded", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.remove_LayerAdded(AxMapWinGIS._DMapEvents_LayerAddedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler> LayerAddedRemove_DMapEvents_LayerAddedEventHandler
        {
            // This is the remove accessor for LayerAdded, and it is detoured separately from the
            // add accessor above.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_LayerAdded", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a void return and one _DMapEvents_LayerAddedEventHandler
                // parameter.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_LayerAdded", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.add_LayerProjectionIsEmpty(AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler> LayerProjectionIsEmptyAdd_DMapEvents_LayerProjectionIsEmptyEventHandler
        {
            // add_LayerProjectionIsEmpty takes its own
            // _DMapEvents_LayerProjectionIsEmptyEventHandler delegate type.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_LayerProjectionIsEmpty", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Once set, += on LayerProjectionIsEmpty for this instance invokes the Action with
                // the handler being subscribed.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_LayerProjectionIsEmpty", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.remove_LayerProjectionIsEmpty(AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler> LayerProjectionIsEmptyRemove_DMapEvents_LayerProjectionIsEmptyEventHandler
        {
            // This is the remove accessor for LayerProjectionIsEmpty, registered independently of
            // its add accessor.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_LayerProjectionIsEmpty", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a void return and one handler parameter of the event's
                // delegate type.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_LayerProjectionIsEmpty", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.add_LayerRemoved(AxMapWinGIS._DMapEvents_LayerRemovedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler> LayerRemovedAdd_DMapEvents_LayerRemovedEventHandler
        {
            // add_LayerRemoved takes the _DMapEvents_LayerRemovedEventHandler delegate type, which
            // appears in both the Action and the Type array.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("add_LayerRemoved", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // Subscribing to LayerRemoved on this instance passes the handler to the Action
                // rather than attaching it through the real accessor.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "add_LayerRemoved", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler) });
            }
        }

        /// <summary>
        /// Sets the shim behavior of AxMapWinGIS.AxMap.remove_LayerRemoved(AxMapWinGIS._DMapEvents_LayerRemovedEventHandler)
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler> LayerRemovedRemove_DMapEvents_LayerRemovedEventHandler
        {
            // This is the remove accessor for LayerRemoved. Like each accessor in this class, it
            // has its own registration keyed by member name.
            [Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethod("remove_LayerRemoved", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public)]
            set
            {
                // The registration uses a void return and one _DMapEvents_LayerRemovedEventHandler
                // parameter. Uncurrify again puts the AxMap receiver first.
                Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "remove_LayerRemoved", typeof(void), new Type[] { typeof(global::AxMapWinGIS._DMapEvents_LayerRemovedEventHandler) });
            }
        }
    }
}
