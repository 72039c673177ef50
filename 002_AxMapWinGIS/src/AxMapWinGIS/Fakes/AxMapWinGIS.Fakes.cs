/*
 * Lets tests replace the behaviour of public AxMap members for every AxMap object at once, without
 * changing the control itself. Each static property has only a setter. Assigning a delegate to it
 * calls ShimRuntime.SetShimPublicInstance, which binds that delegate to one AxMap member, picked
 * out by its runtime name, its return type and its ordered parameter types. Calls to that member
 * on any AxMap then run the delegate, which gets the called instance as its first argument,
 * followed by the member's own arguments. Microsoft Fakes only honours these assignments while a
 * ShimsContext is open, so tests set them inside that scope.
 */
using System;
using System.Reflection;
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Delegates;
using Microsoft.QualityTools.Testing.Fakes.Shims;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="T:AxMap" /></summary>
    public partial class ShimAxMap : ShimBase<AxMap>
    {
        /// <summary>Fakes that apply to all instances.</summary>
        public static partial class AllInstances
        {
            /// <summary>
            /// Targets the six-parameter DrawPolygonEx. Its second and third parameters are passed
            /// by ref, so their entries use MakeByRefType. A plain typeof(object) is a different
            /// Type from object&amp;, so it would not describe this overload's signature.
            /// </summary>
            public static AxMapWinGISDelegates.Ref2Ref3Action7<AxMap, int, object, object, int, uint, bool> DrawPolygonExInt32ObjectRefObjectRefInt32UInt32Boolean
            { [ShimMethod("DrawPolygonEx", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawPolygonEx", typeof(void), new Type[6]
              {
                typeof (int),
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool)
              }); } }

            /// <summary>
            /// Has the same member name as the property above, plus a trailing byte parameter. The
            /// overload is told apart only by the Type array: seven entries pick this one, and the
            /// six entries above pick the one without the byte.
            /// </summary>
            public static AxMapWinGISDelegates.Ref2Ref3Action8<AxMap, int, object, object, int, uint, bool, byte> DrawPolygonExInt32ObjectRefObjectRefInt32UInt32BooleanByte
            { [ShimMethod("DrawPolygonEx", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawPolygonEx", typeof(void), new Type[7]
              {
                typeof (int),
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool),
                typeof (byte)
              }); } }

            /// <summary>
            /// DrawPolygon has no leading int, so the two by-ref object entries come first in the
            /// array. The delegate's type arguments follow the same order after the AxMap instance.
            /// </summary>
            public static AxMapWinGISDelegates.Ref1Ref2Action6<AxMap, object, object, int, uint, bool> DrawPolygonObjectRefObjectRefInt32UInt32Boolean
            { [ShimMethod("DrawPolygon", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawPolygon", typeof(void), new Type[5]
              {
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool)
              }); } }

            /// <summary>
            /// Is the DrawPolygon overload that ends with a byte. Its array has six entries against
            /// five for the variant above, and that count alone tells the two apart.
            /// </summary>
            public static AxMapWinGISDelegates.Ref1Ref2Action7<AxMap, object, object, int, uint, bool, byte> DrawPolygonObjectRefObjectRefInt32UInt32BooleanByte
            { [ShimMethod("DrawPolygon", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawPolygon", typeof(void), new Type[6]
              {
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool),
                typeof (byte)
              }); } }

            /// <summary>
            /// Every DrawWideCircle parameter is passed by value, so the general
            /// FakesDelegates.Action fits here. No ref-aware delegate type is needed, and the Type
            /// array has no MakeByRefType entries.
            /// </summary>
            public static FakesDelegates.Action<AxMap, double, double, double, uint, bool, short> DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16
            { [ShimMethod("DrawWideCircle", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWideCircle", typeof(void), new Type[6]
              {
                typeof (double),
                typeof (double),
                typeof (double),
                typeof (uint),
                typeof (bool),
                typeof (short)
              }); } }

            /// <summary>
            /// Is the byte-terminated DrawWideCircle. The delegate has eight type arguments (AxMap
            /// plus seven) against seven Type entries, because the instance is not part of the
            /// method's own signature.
            /// </summary>
            public static FakesDelegates.Action<AxMap, double, double, double, uint, bool, short, byte> DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16Byte
            { [ShimMethod("DrawWideCircle", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWideCircle", typeof(void), new Type[7]
              {
                typeof (double),
                typeof (double),
                typeof (double),
                typeof (uint),
                typeof (bool),
                typeof (short),
                typeof (byte)
              }); } }

            /// <summary>
            /// DrawWideCircleEx puts an int before the three doubles. The array must keep the
            /// declared order, because moving the int would describe a signature that does not
            /// exist.
            /// </summary>
            public static FakesDelegates.Action<AxMap, int, double, double, double, uint, bool, short> DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16
            { [ShimMethod("DrawWideCircleEx", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWideCircleEx", typeof(void), new Type[7]
              {
                typeof (int),
                typeof (double),
                typeof (double),
                typeof (double),
                typeof (uint),
                typeof (bool),
                typeof (short)
              }); } }

            /// <summary>
            /// Is the eight-parameter DrawWideCircleEx overload with a trailing byte. It sits next
            /// to the seven-parameter registration above under the same member name.
            /// </summary>
            public static FakesDelegates.Action<AxMap, int, double, double, double, uint, bool, short, byte> DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16Byte
            { [ShimMethod("DrawWideCircleEx", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWideCircleEx", typeof(void), new Type[8]
              {
                typeof (int),
                typeof (double),
                typeof (double),
                typeof (double),
                typeof (uint),
                typeof (bool),
                typeof (short),
                typeof (byte)
              }); } }

            /// <summary>
            /// DrawWidePolygonEx ends with a short rather than a byte. Its by-ref object pair sits
            /// at the second and third array entries, the same as DrawPolygonEx.
            /// </summary>
            public static AxMapWinGISDelegates.Ref2Ref3Action8<AxMap, int, object, object, int, uint, bool, short> DrawWidePolygonExInt32ObjectRefObjectRefInt32UInt32BooleanInt16
            { [ShimMethod("DrawWidePolygonEx", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWidePolygonEx", typeof(void), new Type[7]
              {
                typeof (int),
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool),
                typeof (short)
              }); } }

            /// <summary>
            /// Has the longest parameter list in this class: eight Type entries, two of them by
            /// ref. A test that shims only this overload leaves the short-terminated
            /// DrawWidePolygonEx untouched.
            /// </summary>
            public static AxMapWinGISDelegates.Ref2Ref3Action9<AxMap, int, object, object, int, uint, bool, short, byte> DrawWidePolygonExInt32ObjectRefObjectRefInt32UInt32BooleanInt16Byte
            { [ShimMethod("DrawWidePolygonEx", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWidePolygonEx", typeof(void), new Type[8]
              {
                typeof (int),
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool),
                typeof (short),
                typeof (byte)
              }); } }

            /// <summary>
            /// DrawWidePolygon takes its by-ref objects first, then int, uint, bool and short. The
            /// matching delegate carries the AxMap instance ahead of those six.
            /// </summary>
            public static AxMapWinGISDelegates.Ref1Ref2Action7<AxMap, object, object, int, uint, bool, short> DrawWidePolygonObjectRefObjectRefInt32UInt32BooleanInt16
            { [ShimMethod("DrawWidePolygon", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWidePolygon", typeof(void), new Type[6]
              {
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool),
                typeof (short)
              }); } }

            /// <summary>
            /// Is the byte-terminated DrawWidePolygon. Its seventh Type entry is what keeps this
            /// registration apart from the six-parameter one above.
            /// </summary>
            public static AxMapWinGISDelegates.Ref1Ref2Action8<AxMap, object, object, int, uint, bool, short, byte> DrawWidePolygonObjectRefObjectRefInt32UInt32BooleanInt16Byte
            { [ShimMethod("DrawWidePolygon", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "DrawWidePolygon", typeof(void), new Type[7]
              {
                typeof (object).MakeByRefType(),
                typeof (object).MakeByRefType(),
                typeof (int),
                typeof (uint),
                typeof (bool),
                typeof (short),
                typeof (byte)
              }); } }

            /// <summary>
            /// A property getter is registered under its runtime name get_ExtentHistory, with an
            /// empty Type array because getters take no arguments. The declared int return type
            /// must match too.
            /// </summary>
            public static FakesDelegates.Func<AxMap, int> ExtentHistoryGet
            { [ShimMethod("get_ExtentHistory", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_ExtentHistory", typeof(int), new Type[0]); } }

            /// <summary>
            /// Returning a fixed count from the delegate makes this getter give the same value no
            /// matter what state the real control is in.
            /// </summary>
            public static FakesDelegates.Func<AxMap, int> ExtentHistoryRedoCountGet
            { [ShimMethod("get_ExtentHistoryRedoCount", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_ExtentHistoryRedoCount", typeof(int), new Type[0]); } }

            /// <summary>
            /// Setters are registered as set_ExtentHistory, with a void return and one int
            /// parameter. The getter and setter shims are separate delegates, so a test that wants
            /// a write to show in later reads must have both share one variable.
            /// </summary>
            public static FakesDelegates.Action<AxMap, int> ExtentHistorySetInt32
            { [ShimMethod("set_ExtentHistory", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_ExtentHistory", typeof(void), new Type[1]
              {
                typeof (int)
              }); } }

            /// <summary>
            /// Shims the undo-count getter. It pairs with the redo-count getter above when a test
            /// needs both counts fixed.
            /// </summary>
            public static FakesDelegates.Func<AxMap, int> ExtentHistoryUndoCountGet
            { [ShimMethod("get_ExtentHistoryUndoCount", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_ExtentHistoryUndoCount", typeof(int), new Type[0]); } }

            /// <summary>
            /// Registers the getter with a double return. Any value the delegate returns is handed
            /// straight back to the caller in place of the control's own pad.
            /// </summary>
            public static FakesDelegates.Func<AxMap, double> ExtentPadGet
            { [ShimMethod("get_ExtentPad", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_ExtentPad", typeof(double), new Type[0]); } }

            /// <summary>
            /// Replaces assignments to ExtentPad. Values written through it reach only the
            /// delegate, unless the test stores them for the ExtentPad getter shim above.
            /// </summary>
            public static FakesDelegates.Action<AxMap, double> ExtentPadSetDouble
            { [ShimMethod("set_ExtentPad", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_ExtentPad", typeof(void), new Type[1]
              {
                typeof (double)
              }); } }

            /// <summary>
            /// Event subscriptions compile to calls on add_ExtentsChanged, so this shim runs
            /// whenever code uses += on ExtentsChanged. It receives the EventHandler being
            /// attached.
            /// </summary>
            public static FakesDelegates.Action<AxMap, EventHandler> ExtentsChangedAddEventHandler
            { [ShimMethod("add_ExtentsChanged", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_ExtentsChanged", typeof(void), new Type[1]
              {
                typeof (EventHandler)
              }); } }

            /// <summary>
            /// Intercepts -= on ExtentsChanged. When a test records subscribers through the add
            /// shim, it should shim this accessor as well, so that removals update the same record.
            /// </summary>
            public static FakesDelegates.Action<AxMap, EventHandler> ExtentsChangedRemoveEventHandler
            { [ShimMethod("remove_ExtentsChanged", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_ExtentsChanged", typeof(void), new Type[1]
              {
                typeof (EventHandler)
              }); } }

            /// <summary>
            /// Returns a MapWinGIS.Extents for get_Extents. The return type is written with its
            /// namespace in the Type argument, the same way as in the delegate's type arguments.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.Extents> ExtentsGet
            { [ShimMethod("get_Extents", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_Extents", typeof(MapWinGIS.Extents), new Type[0]); } }

            /// <summary>
            /// Takes the MapWinGIS.Extents being assigned. As with the other setters here, the
            /// registration needs both the void return and the single parameter type to match.
            /// </summary>
            public static FakesDelegates.Action<AxMap, MapWinGIS.Extents> ExtentsSetExtents
            { [ShimMethod("set_Extents", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_Extents", typeof(void), new Type[1]
              {
                typeof (MapWinGIS.Extents)
              }); } }

            /// <summary>
            /// Catches subscriptions to FileDropped, where the handler is of type
            /// _DMapEvents_FileDroppedEventHandler rather than EventHandler. That is why the Type
            /// array names that type.
            /// </summary>
            public static FakesDelegates.Action<AxMap, _DMapEvents_FileDroppedEventHandler> FileDroppedAdd_DMapEvents_FileDroppedEventHandler
            { [ShimMethod("add_FileDropped", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_FileDropped", typeof(void), new Type[1]
              {
                typeof (_DMapEvents_FileDroppedEventHandler)
              }); } }

            /// <summary>
            /// Is the removal accessor for FileDropped. It must be shimmed separately from the add
            /// accessor above, since each accessor is its own method.
            /// </summary>
            public static FakesDelegates.Action<AxMap, _DMapEvents_FileDroppedEventHandler> FileDroppedRemove_DMapEvents_FileDroppedEventHandler
            { [ShimMethod("remove_FileDropped", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_FileDropped", typeof(void), new Type[1]
              {
                typeof (_DMapEvents_FileDroppedEventHandler)
              }); } }

            /// <summary>
            /// Only the get_FileManager accessor is registered in this class, so a test can supply
            /// a FileManager of its choosing to code that reads this property.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.FileManager> FileManagerGet
            { [ShimMethod("get_FileManager", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_FileManager", typeof(MapWinGIS.FileManager), new Type[0]); } }

            /// <summary>
            /// FindSnapPoint returns bool, and its last two doubles are passed by ref, hence the
            /// two MakeByRefType entries and the RefRefFunc delegate. Whatever the delegate writes
            /// to those two ref arguments is what the caller sees after the call.
            /// </summary>
            public static FakesDelegates.RefRefFunc<AxMap, double, double, double, double, double, bool> FindSnapPointDoubleDoubleDoubleDoubleRefDoubleRef
            { [ShimMethod("FindSnapPoint", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "FindSnapPoint", typeof(bool), new Type[5]
              {
                typeof (double),
                typeof (double),
                typeof (double),
                typeof (double).MakeByRefType(),
                typeof (double).MakeByRefType()
              }); } }

            /// <summary>
            /// Shims the getter that hands out a MapWinGIS.DrawingRectangle, with an empty
            /// parameter list like every get_ registration in this class.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.DrawingRectangle> FocusRectangleGet
            { [ShimMethod("get_FocusRectangle", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_FocusRectangle", typeof(MapWinGIS.DrawingRectangle), new Type[0]); } }

            /// <summary>
            /// Replaces reads of GeoProjection. A test can return a projection object of its own in
            /// place of the control's.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.GeoProjection> GeoProjectionGet
            { [ShimMethod("get_GeoProjection", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_GeoProjection", typeof(MapWinGIS.GeoProjection), new Type[0]); } }

            /// <summary>
            /// Replaces writes of GeoProjection. It is independent of the getter shim above unless
            /// the test links the two.
            /// </summary>
            public static FakesDelegates.Action<AxMap, MapWinGIS.GeoProjection> GeoProjectionSetGeoProjection
            { [ShimMethod("set_GeoProjection", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_GeoProjection", typeof(void), new Type[1]
              {
                typeof (MapWinGIS.GeoProjection)
              }); } }

            /// <summary>
            /// GeodesicArea takes a MapWinGIS.Shape and returns a double. A delegate here can
            /// return a fixed area for any shape the code under test passes in.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.Shape, double> GeodesicAreaShape
            { [ShimMethod("GeodesicArea", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "GeodesicArea", typeof(double), new Type[1]
              {
                typeof (MapWinGIS.Shape)
              }); } }

            /// <summary>
            /// All four parameters are double, so the Type array fixes only their count and type,
            /// not what each one means. The delegate receives them in the same order as the caller
            /// passed them.
            /// </summary>
            public static FakesDelegates.Func<AxMap, double, double, double, double, double> GeodesicDistanceDoubleDoubleDoubleDouble
            { [ShimMethod("GeodesicDistance", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "GeodesicDistance", typeof(double), new Type[4]
              {
                typeof (double),
                typeof (double),
                typeof (double),
                typeof (double)
              }); } }

            /// <summary>
            /// Has the same shape as GeodesicArea: one MapWinGIS.Shape in and a double out,
            /// registered under the GeodesicLength name.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.Shape, double> GeodesicLengthShape
            { [ShimMethod("GeodesicLength", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "GeodesicLength", typeof(double), new Type[1]
              {
                typeof (MapWinGIS.Shape)
              }); } }

            /// <summary>
            /// Shims the get_GeographicExtents accessor. It is kept apart from get_Extents above by
            /// its name alone, since both return MapWinGIS.Extents with no parameters.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.Extents> GeographicExtentsGet
            { [ShimMethod("get_GeographicExtents", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_GeographicExtents", typeof(MapWinGIS.Extents), new Type[0]); } }

            /// <summary>
            /// GetColorScheme takes an int and returns object. The delegate may return any object,
            /// because the declared return type is object.
            /// </summary>
            public static FakesDelegates.Func<AxMap, int, object> GetColorSchemeInt32
            { [ShimMethod("GetColorScheme", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "GetColorScheme", typeof(object), new Type[1]
              {
                typeof (int)
              }); } }

            /// <summary>
            /// Has a single by-ref object parameter, so it uses RefFunc and a MakeByRefType entry.
            /// The delegate can replace the caller's object reference as well as return an Extents.
            /// </summary>
            public static FakesDelegates.RefFunc<AxMap, object, MapWinGIS.Extents> GetDrawingLabelExtentsObjectRef
            { [ShimMethod("GetDrawingLabelExtents", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "GetDrawingLabelExtents", typeof(MapWinGIS.Extents), new Type[1]
              {
                typeof (object).MakeByRefType()
              }); } }

            /// <summary>
            /// The parameter is the MapWinGIS.tkKnownExtents enum type. The delegate receives
            /// whichever member the caller passed and chooses the Extents to return.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.tkKnownExtents, MapWinGIS.Extents> GetKnownExtentstkKnownExtents
            { [ShimMethod("GetKnownExtents", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "GetKnownExtents", typeof(MapWinGIS.Extents), new Type[1]
              {
                typeof (MapWinGIS.tkKnownExtents)
              }); } }

            /// <summary>
            /// GlobalCallback is typed as object in both the getter and the setter. Any object a
            /// test returns here is handed back unchanged.
            /// </summary>
            public static FakesDelegates.Func<AxMap, object> GlobalCallbackGet
            { [ShimMethod("get_GlobalCallback", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_GlobalCallback", typeof(object), new Type[0]); } }

            /// <summary>
            /// Replaces assignments to GlobalCallback. The assigned object reaches only the
            /// delegate.
            /// </summary>
            public static FakesDelegates.Action<AxMap, object> GlobalCallbackSetObject
            { [ShimMethod("set_GlobalCallback", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_GlobalCallback", typeof(void), new Type[1]
              {
                typeof (object)
              }); } }

            /// <summary>
            /// Shims the bool getter for GrabProjectionFromData.
            /// </summary>
            public static FakesDelegates.Func<AxMap, bool> GrabProjectionFromDataGet
            { [ShimMethod("get_GrabProjectionFromData", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_GrabProjectionFromData", typeof(bool), new Type[0]); } }

            /// <summary>
            /// Is the matching bool setter. To make a write show in later reads, a test links it
            /// with the getter shim above.
            /// </summary>
            public static FakesDelegates.Action<AxMap, bool> GrabProjectionFromDataSetBoolean
            { [ShimMethod("set_GrabProjectionFromData", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_GrabProjectionFromData", typeof(void), new Type[1]
              {
                typeof (bool)
              }); } }

            /// <summary>
            /// Catches += on GridOpened, whose handler type is _DMapEvents_GridOpenedEventHandler.
            /// </summary>
            public static FakesDelegates.Action<AxMap, _DMapEvents_GridOpenedEventHandler> GridOpenedAdd_DMapEvents_GridOpenedEventHandler
            { [ShimMethod("add_GridOpened", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_GridOpened", typeof(void), new Type[1]
              {
                typeof (_DMapEvents_GridOpenedEventHandler)
              }); } }

            /// <summary>
            /// Catches -= on GridOpened. It needs its own assignment, apart from the add shim
            /// above.
            /// </summary>
            public static FakesDelegates.Action<AxMap, _DMapEvents_GridOpenedEventHandler> GridOpenedRemove_DMapEvents_GridOpenedEventHandler
            { [ShimMethod("remove_GridOpened", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_GridOpened", typeof(void), new Type[1]
              {
                typeof (_DMapEvents_GridOpenedEventHandler)
              }); } }
            /// <summary>
            /// Unlike the getters above, this targets a member named HWnd itself, not a get_
            /// accessor: zero parameters and an int return. The name given to ShimMethod and the
            /// one passed to ShimRuntime agree on that.
            /// </summary>
            public static FakesDelegates.Func<AxMap, int> HWnd
            { [ShimMethod("HWnd", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "HWnd", typeof(int), new Type[0]); } }

            /// <summary>
            /// Supplies the MapWinGIS.SelectionList returned by get_IdentifiedShapes.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.SelectionList> IdentifiedShapesGet
            { [ShimMethod("get_IdentifiedShapes", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_IdentifiedShapes", typeof(MapWinGIS.SelectionList), new Type[0]); } }

            /// <summary>
            /// Supplies the MapWinGIS.Identifier returned by get_Identifier.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.Identifier> IdentifierGet
            { [ShimMethod("get_Identifier", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_Identifier", typeof(MapWinGIS.Identifier), new Type[0]); } }

            /// <summary>
            /// Reads of InertiaOnPanning return a MapWinGIS.tkCustomState value chosen by the
            /// delegate.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.tkCustomState> InertiaOnPanningGet
            { [ShimMethod("get_InertiaOnPanning", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_InertiaOnPanning", typeof(MapWinGIS.tkCustomState), new Type[0]); } }

            /// <summary>
            /// Writes of InertiaOnPanning pass their MapWinGIS.tkCustomState argument to the
            /// delegate.
            /// </summary>
            public static FakesDelegates.Action<AxMap, MapWinGIS.tkCustomState> InertiaOnPanningSettkCustomState
            { [ShimMethod("set_InertiaOnPanning", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_InertiaOnPanning", typeof(void), new Type[1]
              {
                typeof (MapWinGIS.tkCustomState)
              }); } }

            /// <summary>
            /// The IsLocked getter returns MapWinGIS.tkLockMode rather than bool. The delegate must
            /// therefore return that enum type.
            /// </summary>
            public static FakesDelegates.Func<AxMap, MapWinGIS.tkLockMode> IsLockedGet
            { [ShimMethod("get_IsLocked", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_IsLocked", typeof(MapWinGIS.tkLockMode), new Type[0]); } }

            /// <summary>
            /// Replaces assignments of a MapWinGIS.tkLockMode value to IsLocked.
            /// </summary>
            public static FakesDelegates.Action<AxMap, MapWinGIS.tkLockMode> IsLockedSettkLockMode
            { [ShimMethod("set_IsLocked", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_IsLocked", typeof(void), new Type[1]
              {
                typeof (MapWinGIS.tkLockMode)
              }); } }

            /// <summary>
            /// Shims get_Key with a string return.
            /// </summary>
            public static FakesDelegates.Func<AxMap, string> KeyGet
            { [ShimMethod("get_Key", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_Key", typeof(string), new Type[0]); } }

            /// <summary>
            /// Shims set_Key with one string parameter. Together with the getter shim above, it is
            /// the last pair registered in AllInstances.
            /// </summary>
            public static FakesDelegates.Action<AxMap, string> KeySetString
            { [ShimMethod("set_Key", BindingFlags.Instance | BindingFlags.Public)] set { ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_Key", typeof(void), new Type[1]
              {
                typeof (string)
              }); } }
        }
    }
}
