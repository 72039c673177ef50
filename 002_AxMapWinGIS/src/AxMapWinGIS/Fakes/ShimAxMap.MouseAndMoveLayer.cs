/*
 * Lets a test replace, on one wrapped AxMap object, the members of that control covered here:
 * event add and remove accessors, several property getters and setters, and methods for layer
 * options, map state, tiles, window locking, layer order, drawings and pixel-to-degree conversion.
 * Every property here is write-only, and assigning a delegate is the whole action. The assigned
 * delegate is widened by Uncurrify to a signature that also names the AxMap receiver. It is then
 * handed to ShimRuntime.SetShimPublicInstance together with the member's name, its return type and
 * its exact parameter types. Passing base.Instance, which comes from ShimBase, limits each detour
 * to the wrapped object, so other AxMap objects keep running their own code. This class stores
 * nothing itself, so a detour has effect only for calls made after the assignment.
 */
using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;
using MapWinGIS;
using System;
using System.Linq;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Fake class for AxMap</summary>
    /// <remarks>Shim class for AxMap</remarks>
    public partial class ShimAxMap: ShimBase<AxMap>
    {
        /// <summary>Sets the shim delegate for add_LayerReprojected</summary>
        public FakesDelegates.Action<_DMapEvents_LayerReprojectedEventHandler> LayerReprojectedAdd_DMapEvents_LayerReprojectedEventHandler
        {
            // Detouring add_LayerReprojected means a handler subscribed by the code under test is
            // passed to the test's delegate and the control's own add accessor does not run. A
            // test can keep that handler and invoke it directly to simulate the event.
            [ShimMethod("add_LayerReprojected", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_LayerReprojectedEventHandler>(), typeof(AxMap), base.Instance, "add_LayerReprojected", typeof(void), new Type[] { typeof(_DMapEvents_LayerReprojectedEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for add_LayerReprojectedIncomplete</summary>
        public FakesDelegates.Action<_DMapEvents_LayerReprojectedIncompleteEventHandler> LayerReprojectedIncompleteAdd_DMapEvents_LayerReprojectedIncompleteEventHandler
        {
            // The Type array holding only the handler type selects the one-parameter add accessor.
            // typeof(void) is the return type matched for every Action-shaped shim in this class.
            [ShimMethod("add_LayerReprojectedIncomplete", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_LayerReprojectedIncompleteEventHandler>(), typeof(AxMap), base.Instance, "add_LayerReprojectedIncomplete", typeof(void), new Type[] { typeof(_DMapEvents_LayerReprojectedIncompleteEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_LayerReprojectedIncomplete</summary>
        public FakesDelegates.Action<_DMapEvents_LayerReprojectedIncompleteEventHandler> LayerReprojectedIncompleteRemove_DMapEvents_LayerReprojectedIncompleteEventHandler
        {
            // Removal is a separate method from add_LayerReprojectedIncomplete, so a test that
            // records subscriptions needs this shim as well to see when the handler is dropped.
            [ShimMethod("remove_LayerReprojectedIncomplete", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_LayerReprojectedIncompleteEventHandler>(), typeof(AxMap), base.Instance, "remove_LayerReprojectedIncomplete", typeof(void), new Type[] { typeof(_DMapEvents_LayerReprojectedIncompleteEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_LayerReprojected</summary>
        public FakesDelegates.Action<_DMapEvents_LayerReprojectedEventHandler> LayerReprojectedRemove_DMapEvents_LayerReprojectedEventHandler
        {
            // The name string must match the accessor name exactly, because the member is looked
            // up by that name together with the listed parameter types; a mismatch leaves nothing
            // to detour.
            [ShimMethod("remove_LayerReprojected", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_LayerReprojectedEventHandler>(), typeof(AxMap), base.Instance, "remove_LayerReprojected", typeof(void), new Type[] { typeof(_DMapEvents_LayerReprojectedEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for LoadLayerOptions(System.Int32,System.String,System.String)</summary>
        public FakesDelegates.RefFunc<int, string, string, bool> LoadLayerOptionsInt32StringStringRef
        {
            // The third parameter of LoadLayerOptions is passed by reference, so the Type array
            // uses typeof(string).MakeByRefType() and the delegate is a RefFunc whose last
            // argument is a ref string. For example, a replacement that assigns "desc" to that
            // argument and returns true lets the caller read "desc" back after the call.
            [ShimMethod("LoadLayerOptions", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, string, string, bool>(), typeof(AxMap), base.Instance, "LoadLayerOptions", typeof(bool), new Type[] { typeof(int), typeof(string), typeof(string).MakeByRefType() }); }
        }
        /// <summary>Sets the shim delegate for LoadMapState(System.String,System.Object)</summary>
        public FakesDelegates.Func<string, object, bool> LoadMapStateStringObject
        {
            // The last type argument of the Func, bool, is the return value and must agree with
            // the typeof(bool) passed beside the name. The string and object parameters reach the
            // delegate in call order.
            [ShimMethod("LoadMapState", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, string, object, bool>(), typeof(AxMap), base.Instance, "LoadMapState", typeof(bool), new Type[] { typeof(string), typeof(object) }); }
        }
        /// <summary>Sets the shim delegate for LoadTilesForSnapshot(MapWinGIS.Extents,System.Int32,System.String)</summary>
        public FakesDelegates.Func<Extents, int, string, bool> LoadTilesForSnapshotExtentsInt32String
        {
            // The order Extents, int, string in the Type array must follow the method's parameter
            // order, since the overload is matched by position as well as by type.
            [ShimMethod("LoadTilesForSnapshot", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, Extents, int, string, bool>(), typeof(AxMap), base.Instance, "LoadTilesForSnapshot", typeof(bool), new Type[] { typeof(Extents), typeof(int), typeof(string) }); }
        }
        /// <summary>Sets the shim delegate for LockWindow(MapWinGIS.tkLockMode)</summary>
        public FakesDelegates.Action<tkLockMode> LockWindowtkLockMode
        {
            // LockWindow returns nothing, so an Action<tkLockMode> stands in. A replacement that
            // ignores its argument means the control's own LockWindow code never runs for this
            // object.
            [ShimMethod("LockWindow", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkLockMode>(), typeof(AxMap), base.Instance, "LockWindow", typeof(void), new Type[] { typeof(tkLockMode) }); }
        }
        /// <summary>Sets the shim delegate for get_Longitude</summary>
        public FakesDelegates.Func<float> LongitudeGet
        {
            // A property getter is shimmed through its accessor method get_Longitude with an empty
            // Type array, because a getter takes no arguments. The Func<float> supplies the value
            // every read returns.
            [ShimMethod("get_Longitude", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, float>(), typeof(AxMap), base.Instance, "get_Longitude", typeof(float), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for set_Longitude(System.Single)</summary>
        public FakesDelegates.Action<float> LongitudeSetSingle
        {
            // The setter is the separate method set_Longitude(float). Shimming only one of the
            // pair leaves the other running the control's own code, so reads and writes can
            // disagree.
            [ShimMethod("set_Longitude", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, float>(), typeof(AxMap), base.Instance, "set_Longitude", typeof(void), new Type[] { typeof(float) }); }
        }
        /// <summary>Sets the shim delegate for get_MapCursor</summary>
        public FakesDelegates.Func<tkCursor> MapCursorGet
        {
            // tkCursor is both the getter's return type and the setter's parameter type. The
            // getter shim alone decides what reads of MapCursor return on this object.
            [ShimMethod("get_MapCursor", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkCursor>(), typeof(AxMap), base.Instance, "get_MapCursor", typeof(tkCursor), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for set_MapCursor(MapWinGIS.tkCursor)</summary>
        public FakesDelegates.Action<tkCursor> MapCursorSettkCursor
        {
            // This replacement receives the tkCursor value being assigned. Storing it and
            // returning it from the MapCursorGet shim keeps the two accessors consistent.
            [ShimMethod("set_MapCursor", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkCursor>(), typeof(AxMap), base.Instance, "set_MapCursor", typeof(void), new Type[] { typeof(tkCursor) }); }
        }
        /// <summary>Sets the shim delegate for get_MapResizeBehavior</summary>
        public FakesDelegates.Func<tkResizeBehavior> MapResizeBehaviorGet
        {
            // This is the same getter pattern as Longitude, with tkResizeBehavior as the return
            // type matched in the call.
            [ShimMethod("get_MapResizeBehavior", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkResizeBehavior>(), typeof(AxMap), base.Instance, "get_MapResizeBehavior", typeof(tkResizeBehavior), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for set_MapResizeBehavior(MapWinGIS.tkResizeBehavior)</summary>
        public FakesDelegates.Action<tkResizeBehavior> MapResizeBehaviorSettkResizeBehavior
        {
            // The setter takes one tkResizeBehavior argument and returns void, so an Action
            // delegate fits it.
            [ShimMethod("set_MapResizeBehavior", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkResizeBehavior>(), typeof(AxMap), base.Instance, "set_MapResizeBehavior", typeof(void), new Type[] { typeof(tkResizeBehavior) }); }
        }
        /// <summary>Sets the shim delegate for add_MapState</summary>
        public FakesDelegates.Action<_DMapEvents_MapStateEventHandler> MapStateAdd_DMapEvents_MapStateEventHandler
        {
            // A handler for the MapState event added by the code under test goes to this delegate
            // instead of to the control.
            [ShimMethod("add_MapState", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MapStateEventHandler>(), typeof(AxMap), base.Instance, "add_MapState", typeof(void), new Type[] { typeof(_DMapEvents_MapStateEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_MapState</summary>
        public FakesDelegates.Action<_DMapEvents_MapStateEventHandler> MapStateRemove_DMapEvents_MapStateEventHandler
        {
            // Without this shim, removing a MapState handler runs the control's own remove
            // accessor even when add_MapState is detoured.
            [ShimMethod("remove_MapState", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MapStateEventHandler>(), typeof(AxMap), base.Instance, "remove_MapState", typeof(void), new Type[] { typeof(_DMapEvents_MapStateEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for get_MapUnits</summary>
        public FakesDelegates.Func<tkUnitsOfMeasure> MapUnitsGet
        {
            // Returns the tkUnitsOfMeasure reported to callers reading MapUnits on this object.
            [ShimMethod("get_MapUnits", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkUnitsOfMeasure>(), typeof(AxMap), base.Instance, "get_MapUnits", typeof(tkUnitsOfMeasure), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for set_MapUnits(MapWinGIS.tkUnitsOfMeasure)</summary>
        public FakesDelegates.Action<tkUnitsOfMeasure> MapUnitsSettkUnitsOfMeasure
        {
            // This replacement receives the units being assigned; the getter shim is unaffected
            // unless the test links the two.
            [ShimMethod("set_MapUnits", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkUnitsOfMeasure>(), typeof(AxMap), base.Instance, "set_MapUnits", typeof(void), new Type[] { typeof(tkUnitsOfMeasure) }); }
        }
        /// <summary>Sets the shim delegate for get_MaxExtents</summary>
        public FakesDelegates.Func<Extents> MaxExtentsGet
        {
            // MaxExtents is shimmed here only through its getter, so the delegate decides which
            // Extents object reads of MaxExtents return.
            [ShimMethod("get_MaxExtents", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, Extents>(), typeof(AxMap), base.Instance, "get_MaxExtents", typeof(Extents), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for add_MeasuringChanged</summary>
        public FakesDelegates.Action<_DMapEvents_MeasuringChangedEventHandler> MeasuringChangedAdd_DMapEvents_MeasuringChangedEventHandler
        {
            // MeasuringChanged subscriptions follow the same add/remove pairing as the other
            // events in this class.
            [ShimMethod("add_MeasuringChanged", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MeasuringChangedEventHandler>(), typeof(AxMap), base.Instance, "add_MeasuringChanged", typeof(void), new Type[] { typeof(_DMapEvents_MeasuringChangedEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_MeasuringChanged</summary>
        public FakesDelegates.Action<_DMapEvents_MeasuringChangedEventHandler> MeasuringChangedRemove_DMapEvents_MeasuringChangedEventHandler
        {
            // The Type array again holds only the handler type, matching the one-argument remove
            // accessor.
            [ShimMethod("remove_MeasuringChanged", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MeasuringChangedEventHandler>(), typeof(AxMap), base.Instance, "remove_MeasuringChanged", typeof(void), new Type[] { typeof(_DMapEvents_MeasuringChangedEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for get_Measuring</summary>
        public FakesDelegates.Func<Measuring> MeasuringGet
        {
            // A replacement can return any Measuring object, so code reading the Measuring
            // property can be driven without the control's own measuring state.
            [ShimMethod("get_Measuring", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, Measuring>(), typeof(AxMap), base.Instance, "get_Measuring", typeof(Measuring), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for add_MouseDownEvent</summary>
        public FakesDelegates.Action<_DMapEvents_MouseDownEventHandler> MouseDownEventAdd_DMapEvents_MouseDownEventHandler
        {
            // Capturing the MouseDownEvent handler here lets a test raise mouse-down calls itself
            // instead of through real input.
            [ShimMethod("add_MouseDownEvent", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MouseDownEventHandler>(), typeof(AxMap), base.Instance, "add_MouseDownEvent", typeof(void), new Type[] { typeof(_DMapEvents_MouseDownEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_MouseDownEvent</summary>
        public FakesDelegates.Action<_DMapEvents_MouseDownEventHandler> MouseDownEventRemove_DMapEvents_MouseDownEventHandler
        {
            // This pairs with MouseDownEventAdd; each accessor is detoured on its own.
            [ShimMethod("remove_MouseDownEvent", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MouseDownEventHandler>(), typeof(AxMap), base.Instance, "remove_MouseDownEvent", typeof(void), new Type[] { typeof(_DMapEvents_MouseDownEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for add_MouseMoveEvent</summary>
        public FakesDelegates.Action<_DMapEvents_MouseMoveEventHandler> MouseMoveEventAdd_DMapEvents_MouseMoveEventHandler
        {
            // The MouseMoveEvent handler type is distinct from the down and up handler types, so
            // each event needs its own shim.
            [ShimMethod("add_MouseMoveEvent", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MouseMoveEventHandler>(), typeof(AxMap), base.Instance, "add_MouseMoveEvent", typeof(void), new Type[] { typeof(_DMapEvents_MouseMoveEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_MouseMoveEvent</summary>
        public FakesDelegates.Action<_DMapEvents_MouseMoveEventHandler> MouseMoveEventRemove_DMapEvents_MouseMoveEventHandler
        {
            // This detours removal of MouseMoveEvent handlers for this instance only.
            [ShimMethod("remove_MouseMoveEvent", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MouseMoveEventHandler>(), typeof(AxMap), base.Instance, "remove_MouseMoveEvent", typeof(void), new Type[] { typeof(_DMapEvents_MouseMoveEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for add_MouseUpEvent</summary>
        public FakesDelegates.Action<_DMapEvents_MouseUpEventHandler> MouseUpEventAdd_DMapEvents_MouseUpEventHandler
        {
            // The MouseUpEvent add accessor follows the same pattern as mouse-down and mouse-move.
            [ShimMethod("add_MouseUpEvent", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MouseUpEventHandler>(), typeof(AxMap), base.Instance, "add_MouseUpEvent", typeof(void), new Type[] { typeof(_DMapEvents_MouseUpEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_MouseUpEvent</summary>
        public FakesDelegates.Action<_DMapEvents_MouseUpEventHandler> MouseUpEventRemove_DMapEvents_MouseUpEventHandler
        {
            // This detours removal of MouseUpEvent handlers; the add shim does not cover it.
            [ShimMethod("remove_MouseUpEvent", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_MouseUpEventHandler>(), typeof(AxMap), base.Instance, "remove_MouseUpEvent", typeof(void), new Type[] { typeof(_DMapEvents_MouseUpEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for get_MouseWheelSpeed</summary>
        public FakesDelegates.Func<double> MouseWheelSpeedGet
        {
            // The getter returns double, matching typeof(double) in the call.
            [ShimMethod("get_MouseWheelSpeed", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double>(), typeof(AxMap), base.Instance, "get_MouseWheelSpeed", typeof(double), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for set_MouseWheelSpeed(System.Double)</summary>
        public FakesDelegates.Action<double> MouseWheelSpeedSetDouble
        {
            // This replacement receives the double being assigned to MouseWheelSpeed.
            [ShimMethod("set_MouseWheelSpeed", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double>(), typeof(AxMap), base.Instance, "set_MouseWheelSpeed", typeof(void), new Type[] { typeof(double) }); }
        }
        /// <summary>Sets the shim delegate for MoveLayerBottom(System.Int32)</summary>
        public FakesDelegates.Func<int, bool> MoveLayerBottomInt32
        {
            // Each single-index layer move has the shape int in, bool out; the delegate's bool
            // becomes the method's result, so a test can report success or failure freely.
            [ShimMethod("MoveLayerBottom", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, bool>(), typeof(AxMap), base.Instance, "MoveLayerBottom", typeof(bool), new Type[] { typeof(int) }); }
        }
        /// <summary>Sets the shim delegate for MoveLayerDown(System.Int32)</summary>
        public FakesDelegates.Func<int, bool> MoveLayerDownInt32
        {
            // MoveLayerDown shares its signature with MoveLayerBottom, MoveLayerTop and
            // MoveLayerUp. Only the name string tells these shims apart.
            [ShimMethod("MoveLayerDown", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, bool>(), typeof(AxMap), base.Instance, "MoveLayerDown", typeof(bool), new Type[] { typeof(int) }); }
        }
        /// <summary>Sets the shim delegate for MoveLayer(System.Int32,System.Int32)</summary>
        public FakesDelegates.Func<int, int, bool> MoveLayerInt32Int32
        {
            // MoveLayer takes two ints, which reach the delegate in the caller's order. The Type
            // array lists both so that the two-parameter method is matched.
            [ShimMethod("MoveLayer", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, int, bool>(), typeof(AxMap), base.Instance, "MoveLayer", typeof(bool), new Type[] { typeof(int), typeof(int) }); }
        }
        /// <summary>Sets the shim delegate for MoveLayerTop(System.Int32)</summary>
        public FakesDelegates.Func<int, bool> MoveLayerTopInt32
        {
            // This detours MoveLayerTop on this object only; the other move methods keep their own
            // behaviour unless they are shimmed too.
            [ShimMethod("MoveLayerTop", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, bool>(), typeof(AxMap), base.Instance, "MoveLayerTop", typeof(bool), new Type[] { typeof(int) }); }
        }
        /// <summary>Sets the shim delegate for MoveLayerUp(System.Int32)</summary>
        public FakesDelegates.Func<int, bool> MoveLayerUpInt32
        {
            // MoveLayerUp is matched by the same single int parameter; the delegate's return
            // becomes the call's bool result.
            [ShimMethod("MoveLayerUp", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, bool>(), typeof(AxMap), base.Instance, "MoveLayerUp", typeof(bool), new Type[] { typeof(int) }); }
        }
        /// <summary>Sets the shim delegate for NewDrawing(MapWinGIS.tkDrawReferenceList)</summary>
        public FakesDelegates.Func<tkDrawReferenceList, int> NewDrawingtkDrawReferenceList
        {
            // NewDrawing takes a tkDrawReferenceList and returns an int, which the delegate
            // supplies directly.
            [ShimMethod("NewDrawing", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkDrawReferenceList, int>(), typeof(AxMap), base.Instance, "NewDrawing", typeof(int), new Type[] { typeof(tkDrawReferenceList) }); }
        }
        /// <summary>Sets the shim delegate for get_NumLayers</summary>
        public FakesDelegates.Func<int> NumLayersGet
        {
            // A replacement can report any layer count without adding layers to the control, which
            // is useful for code that loops over NumLayers.
            [ShimMethod("get_NumLayers", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(AxMap), base.Instance, "get_NumLayers", typeof(int), new Type[] {  }); }
        }
        /// <summary>Sets the shim delegate for add_OnDrawBackBuffer2</summary>
        public FakesDelegates.Action<_DMapEvents_OnDrawBackBuffer2EventHandler> OnDrawBackBuffer2Add_DMapEvents_OnDrawBackBuffer2EventHandler
        {
            // OnDrawBackBuffer2 and OnDrawBackBuffer have distinct handler types, so shimming one
            // leaves the other's accessors untouched.
            [ShimMethod("add_OnDrawBackBuffer2", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_OnDrawBackBuffer2EventHandler>(), typeof(AxMap), base.Instance, "add_OnDrawBackBuffer2", typeof(void), new Type[] { typeof(_DMapEvents_OnDrawBackBuffer2EventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_OnDrawBackBuffer2</summary>
        public FakesDelegates.Action<_DMapEvents_OnDrawBackBuffer2EventHandler> OnDrawBackBuffer2Remove_DMapEvents_OnDrawBackBuffer2EventHandler
        {
            // This detours removal of OnDrawBackBuffer2 handlers; the add shim does not cover it.
            [ShimMethod("remove_OnDrawBackBuffer2", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_OnDrawBackBuffer2EventHandler>(), typeof(AxMap), base.Instance, "remove_OnDrawBackBuffer2", typeof(void), new Type[] { typeof(_DMapEvents_OnDrawBackBuffer2EventHandler) }); }
        }
        /// <summary>Sets the shim delegate for add_OnDrawBackBuffer</summary>
        public FakesDelegates.Action<_DMapEvents_OnDrawBackBufferEventHandler> OnDrawBackBufferAdd_DMapEvents_OnDrawBackBufferEventHandler
        {
            // The OnDrawBackBuffer add accessor is detoured here on its own handler type.
            [ShimMethod("add_OnDrawBackBuffer", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_OnDrawBackBufferEventHandler>(), typeof(AxMap), base.Instance, "add_OnDrawBackBuffer", typeof(void), new Type[] { typeof(_DMapEvents_OnDrawBackBufferEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for remove_OnDrawBackBuffer</summary>
        public FakesDelegates.Action<_DMapEvents_OnDrawBackBufferEventHandler> OnDrawBackBufferRemove_DMapEvents_OnDrawBackBufferEventHandler
        {
            // This pairs with OnDrawBackBufferAdd and is matched by the same handler type.
            [ShimMethod("remove_OnDrawBackBuffer", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, _DMapEvents_OnDrawBackBufferEventHandler>(), typeof(AxMap), base.Instance, "remove_OnDrawBackBuffer", typeof(void), new Type[] { typeof(_DMapEvents_OnDrawBackBufferEventHandler) }); }
        }
        /// <summary>Sets the shim delegate for PixelToDegrees(System.Double,System.Double,System.Double@,System.Double@)</summary>
        public FakesDelegates.RefRefFunc<double, double, double, double, bool> PixelToDegreesDoubleDoubleDoubleRefDoubleRef
        {
            // PixelToDegrees takes two doubles by value and two by reference, hence the two
            // MakeByRefType entries and a RefRefFunc delegate. For example, a replacement called
            // with (100, 200, ref x, ref y) that sets x to 10.5 and y to 20.25 and returns true
            // leaves the caller holding those two values and a true result.
            [ShimMethod("PixelToDegrees", 20)]
            set { ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, double, bool>(), typeof(AxMap), base.Instance, "PixelToDegrees", typeof(bool), new Type[] { typeof(double), typeof(double), typeof(double).MakeByRefType(), typeof(double).MakeByRefType() }); }
        }
    }
}
