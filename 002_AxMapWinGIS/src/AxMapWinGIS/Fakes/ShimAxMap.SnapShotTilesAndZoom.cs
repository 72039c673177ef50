using Microsoft.QualityTools.Testing.Fakes;
using Microsoft.QualityTools.Testing.Fakes.Shims;
using System;
using System.Linq;
using System.Reflection;

namespace AxMapWinGIS.Fakes {
    public partial class ShimAxMap : ShimBase<AxMap> {
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.SnapShot3(System.Double,System.Double,System.Double,System.Double,System.Int32)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Func<double, double, double, double, int, MapWinGIS.Image> SnapShot3DoubleDoubleDoubleDoubleInt32 {
            // The name, return type and parameter type array together pick one overload, so all
            // five types must match the control's SnapShot3 signature exactly or the detour is
            // bound to nothing. Passing Instance limits the replacement to this shimmed control;
            // other AxMap objects keep running the real method.
            [ShimMethod("SnapShot3", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, double, double, double, double, int, MapWinGIS.Image>(value), typeof(AxMap),
                                                   Instance, "SnapShot3", typeof(MapWinGIS.Image), new[] { typeof(double), typeof(double), typeof(double), typeof(double), typeof(int) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.SnapShot(MapWinGIS.Extents)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Func<MapWinGIS.Extents, MapWinGIS.Image> SnapShotExtents {
            // SnapShot has overloads, so the single Extents entry in the type array is what
            // selects this one. Adding or reordering types here would shim a different overload,
            // or none.
            [ShimMethod("SnapShot", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.Extents, MapWinGIS.Image>(value), typeof(AxMap),
                                                   Instance, "SnapShot", typeof(MapWinGIS.Image), new[] { typeof(MapWinGIS.Extents) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.SnapShotToDC2(System.IntPtr,MapWinGIS.Extents,System.Int32,System.Single,System.Single,System.Single,System.Single,System.Single,System.Single)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Func<nint, MapWinGIS.Extents, int, float, float, float, float, float, float, bool> SnapShotToDC2IntPtrExtentsInt32SingleSingleSingleSingleSingleSingle {
            // nint stands for IntPtr, so this array matches the IntPtr parameter in the signature.
            // The nine entries must keep the order Extents, Int32, then six Single values, because
            // the lookup is positional.
            [ShimMethod("SnapShotToDC2", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, nint, MapWinGIS.Extents, int, float, float, float, float, float, float, bool>(value), typeof(AxMap),
                                                   Instance, "SnapShotToDC2", typeof(bool), new[] { typeof(nint), typeof(MapWinGIS.Extents), typeof(int), typeof(float), typeof(float), typeof(float), typeof(float), typeof(float), typeof(float) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.SnapShotToDC(System.IntPtr,MapWinGIS.Extents,System.Int32)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Func<nint, MapWinGIS.Extents, int, bool> SnapShotToDCIntPtrExtentsInt32 {
            // This overload differs from SnapShotToDC2 only by name and arity. Keep the
            // three-entry type array and the bool return type in step with each other so the two
            // detours stay separate.
            [ShimMethod("SnapShotToDC", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, nint, MapWinGIS.Extents, int, bool>(value), typeof(AxMap),
                                                   Instance, "SnapShotToDC", typeof(bool), new[] { typeof(nint), typeof(MapWinGIS.Extents), typeof(int) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.StartNewBoundShape(System.Double,System.Double)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Func<double, double, bool> StartNewBoundShapeDoubleDouble {
            // Uncurrify adapts the test's delegate to the instance-first form the runtime expects.
            // Its generic list must end with the return type bool, after the two double
            // parameters, to match the Func shape of this property.
            [ShimMethod("StartNewBoundShape", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, double, double, bool>(value), typeof(AxMap),
                                                   Instance, "StartNewBoundShape", typeof(bool), new[] { typeof(double), typeof(double) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.StartNewBoundShapeEx(System.Int32)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Func<int, bool> StartNewBoundShapeExInt32 {
            // This sits beside StartNewBoundShape but is a separate method name. Shimming one
            // leaves the other running the real control code, so a test needs to set both if both
            // can be reached.
            [ShimMethod("StartNewBoundShapeEx", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int, bool>(value), typeof(AxMap),
                                                   Instance, "StartNewBoundShapeEx", typeof(bool), new[] { typeof(int) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.TileProvider" /> property.</summary>
        public FakesDelegates.Func<MapWinGIS.tkTileProvider> TileProviderGet {
            // A property getter is shimmed through its accessor name, get_TileProvider. The empty
            // type array matches the parameterless getter. Replacing only the getter leaves the
            // setter real, so values a test writes may not be what it reads back.
            [ShimMethod("get_TileProvider", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkTileProvider>(value), typeof(AxMap),
                                                   Instance, "get_TileProvider", typeof(MapWinGIS.tkTileProvider), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.TileProvider" /> property.</summary>
        public FakesDelegates.Action<MapWinGIS.tkTileProvider> TileProviderSettkTileProvider {
            // The setter takes the enum value and returns void, so the delegate is an Action. This
            // does not affect the getter; set TileProviderGet too if reads must agree with writes.
            [ShimMethod("set_TileProvider", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkTileProvider>(value), typeof(AxMap),
                                                   Instance, "set_TileProvider", typeof(void), new[] { typeof(MapWinGIS.tkTileProvider) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.Tiles" /> property.</summary>
        public FakesDelegates.Func<MapWinGIS.Tiles> TilesGet {
            // Tiles has only a getter shim here. Whatever the delegate returns is handed straight
            // to the caller in place of the control's own object.
            [ShimMethod("get_Tiles", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.Tiles>(value), typeof(AxMap),
                                                   Instance, "get_Tiles", typeof(MapWinGIS.Tiles), new Type[0]);
        }
        /// <summary>Shims the add accessor of the <see cref="E:AxMapWinGIS.AxMap.TilesLoaded" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<_DMapEvents_TilesLoadedEventHandler> TilesLoadedAdd_DMapEvents_TilesLoadedEventHandler {
            // Replacing add_TilesLoaded means handlers that code tries to attach go to the
            // delegate instead of the control. The real event then never gets them and never calls
            // them, unless the delegate forwards them.
            [ShimMethod("add_TilesLoaded", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, _DMapEvents_TilesLoadedEventHandler>(value), typeof(AxMap),
                                                   Instance, "add_TilesLoaded", typeof(void), new[] { typeof(_DMapEvents_TilesLoadedEventHandler) });
        }
        /// <summary>Shims the remove accessor of the <see cref="E:AxMapWinGIS.AxMap.TilesLoaded" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<_DMapEvents_TilesLoadedEventHandler> TilesLoadedRemove_DMapEvents_TilesLoadedEventHandler {
            // Shimming remove without add, or add without remove, leaves the two accessors out of
            // step. Set both when a test needs to track subscriptions consistently.
            [ShimMethod("remove_TilesLoaded", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, _DMapEvents_TilesLoadedEventHandler>(value), typeof(AxMap),
                                                   Instance, "remove_TilesLoaded", typeof(void), new[] { typeof(_DMapEvents_TilesLoadedEventHandler) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.TrapRMouseDown" /> property.</summary>
        public FakesDelegates.Func<bool> TrapRMouseDownGet {
            // The getter returns bool and takes nothing, hence the empty Type array and Func of
            // bool.
            [ShimMethod("get_TrapRMouseDown", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, bool>(value), typeof(AxMap),
                                                   Instance, "get_TrapRMouseDown", typeof(bool), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.TrapRMouseDown" /> property.</summary>
        public FakesDelegates.Action<bool> TrapRMouseDownSetBoolean {
            // The setter is a separate accessor from the getter; shimming it alone leaves reads
            // going to the real control.
            [ShimMethod("set_TrapRMouseDown", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, bool>(value), typeof(AxMap),
                                                   Instance, "set_TrapRMouseDown", typeof(void), new[] { typeof(bool) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.UDCursorHandle" /> property.</summary>
        public FakesDelegates.Func<int> UDCursorHandleGet {
            // UDCursorHandle is typed as int here, not IntPtr, so the return type passed must stay
            // typeof(int) for the match.
            [ShimMethod("get_UDCursorHandle", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int>(value), typeof(AxMap),
                                                   Instance, "get_UDCursorHandle", typeof(int), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.UDCursorHandle" /> property.</summary>
        public FakesDelegates.Action<int> UDCursorHandleSetInt32 {
            // The parameter type array holds int to match the setter signature; a mismatch would
            // shim nothing.
            [ShimMethod("set_UDCursorHandle", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int>(value), typeof(AxMap),
                                                   Instance, "set_UDCursorHandle", typeof(void), new[] { typeof(int) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.Undo" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action Undo {
            // Undo takes no arguments and returns nothing, so the plain Action is uncurried with
            // only the AxMap type and an empty Type array.
            [ShimMethod("Undo", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap>(value), typeof(AxMap),
                                                   Instance, "Undo", typeof(void), new Type[0]);
        }
        /// <summary>Shims the add accessor of the <see cref="E:AxMapWinGIS.AxMap.UndoListChanged" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<System.EventHandler> UndoListChangedAddEventHandler {
            // This event uses the standard EventHandler type, unlike the control's other events
            // here, and the type array must name it exactly.
            [ShimMethod("add_UndoListChanged", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, System.EventHandler>(value), typeof(AxMap),
                                                   Instance, "add_UndoListChanged", typeof(void), new[] { typeof(System.EventHandler) });
        }
        /// <summary>Shims the remove accessor of the <see cref="E:AxMapWinGIS.AxMap.UndoListChanged" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<System.EventHandler> UndoListChangedRemoveEventHandler {
            // Pair this with UndoListChangedAddEventHandler so removal sees the same subscriptions
            // the add shim recorded.
            [ShimMethod("remove_UndoListChanged", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, System.EventHandler>(value), typeof(AxMap),
                                                   Instance, "remove_UndoListChanged", typeof(void), new[] { typeof(System.EventHandler) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.UndoList" /> property.</summary>
        public FakesDelegates.Func<MapWinGIS.UndoList> UndoListGet {
            // The returned UndoList replaces the control's own for every read while the shim is
            // active.
            [ShimMethod("get_UndoList", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.UndoList>(value), typeof(AxMap),
                                                   Instance, "get_UndoList", typeof(MapWinGIS.UndoList), new Type[0]);
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.UseAlternatePanCursor" /> property.</summary>
        public FakesDelegates.Func<bool> UseAlternatePanCursorGet {
            // The getter and setter of UseAlternatePanCursor are independent shims; set both for a
            // consistent round trip.
            [ShimMethod("get_UseAlternatePanCursor", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, bool>(value), typeof(AxMap),
                                                   Instance, "get_UseAlternatePanCursor", typeof(bool), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.UseAlternatePanCursor" /> property.</summary>
        public FakesDelegates.Action<bool> UseAlternatePanCursorSetBoolean {
            // The bool argument goes to the delegate in place of the control's own setter.
            [ShimMethod("set_UseAlternatePanCursor", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, bool>(value), typeof(AxMap),
                                                   Instance, "set_UseAlternatePanCursor", typeof(void), new[] { typeof(bool) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.UseSeamlessPan" /> property.</summary>
        public FakesDelegates.Func<bool> UseSeamlessPanGet {
            // The return type bool and the empty array select the parameterless getter accessor.
            [ShimMethod("get_UseSeamlessPan", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, bool>(value), typeof(AxMap),
                                                   Instance, "get_UseSeamlessPan", typeof(bool), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.UseSeamlessPan" /> property.</summary>
        public FakesDelegates.Action<bool> UseSeamlessPanSetBoolean {
            // Only writes are replaced here; reads still reach the control unless
            // UseSeamlessPanGet is also set.
            [ShimMethod("set_UseSeamlessPan", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, bool>(value), typeof(AxMap),
                                                   Instance, "set_UseSeamlessPan", typeof(void), new[] { typeof(bool) });
        }
        /// <summary>Shims the add accessor of the <see cref="E:AxMapWinGIS.AxMap.ValidateShape" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<_DMapEvents_ValidateShapeEventHandler> ValidateShapeAdd_DMapEvents_ValidateShapeEventHandler {
            // Shimming add_ValidateShape stops real subscription, so code that relies on the
            // control calling its validation handler will not see calls.
            [ShimMethod("add_ValidateShape", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, _DMapEvents_ValidateShapeEventHandler>(value), typeof(AxMap),
                                                   Instance, "add_ValidateShape", typeof(void), new[] { typeof(_DMapEvents_ValidateShapeEventHandler) });
        }
        /// <summary>Shims the remove accessor of the <see cref="E:AxMapWinGIS.AxMap.ValidateShape" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<_DMapEvents_ValidateShapeEventHandler> ValidateShapeRemove_DMapEvents_ValidateShapeEventHandler {
            // The handler type in the array must be the control's own ValidateShape delegate type,
            // not a general EventHandler.
            [ShimMethod("remove_ValidateShape", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, _DMapEvents_ValidateShapeEventHandler>(value), typeof(AxMap),
                                                   Instance, "remove_ValidateShape", typeof(void), new[] { typeof(_DMapEvents_ValidateShapeEventHandler) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.VersionNumber" /> property.</summary>
        public FakesDelegates.Func<string> VersionNumberGet {
            // VersionNumber has only a getter shim; the string the delegate returns is what
            // callers see.
            [ShimMethod("get_VersionNumber", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, string>(value), typeof(AxMap),
                                                   Instance, "get_VersionNumber", typeof(string), new Type[0]);
        }
        /// <summary>Shims the add accessor of the <see cref="E:AxMapWinGIS.AxMap.VertexAdded" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<_DMapEvents_VertexAddedEventHandler> VertexAddedAdd_DMapEvents_VertexAddedEventHandler {
            // As with the other event hooks, handlers passed to add are handed to the delegate and
            // not attached to the control.
            [ShimMethod("add_VertexAdded", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, _DMapEvents_VertexAddedEventHandler>(value), typeof(AxMap),
                                                   Instance, "add_VertexAdded", typeof(void), new[] { typeof(_DMapEvents_VertexAddedEventHandler) });
        }
        /// <summary>Shims the remove accessor of the <see cref="E:AxMapWinGIS.AxMap.VertexAdded" /> event run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<_DMapEvents_VertexAddedEventHandler> VertexAddedRemove_DMapEvents_VertexAddedEventHandler {
            // Set together with the add shim so that attaching and detaching stay consistent
            // within a test.
            [ShimMethod("remove_VertexAdded", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, _DMapEvents_VertexAddedEventHandler>(value), typeof(AxMap),
                                                   Instance, "remove_VertexAdded", typeof(void), new[] { typeof(_DMapEvents_VertexAddedEventHandler) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBarMaxZoom" /> property.</summary>
        public FakesDelegates.Func<int> ZoomBarMaxZoomGet {
            // The getter returns int; the delegate may return any value, since no range is
            // enforced on this path.
            [ShimMethod("get_ZoomBarMaxZoom", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int>(value), typeof(AxMap),
                                                   Instance, "get_ZoomBarMaxZoom", typeof(int), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBarMaxZoom" /> property.</summary>
        public FakesDelegates.Action<int> ZoomBarMaxZoomSetInt32 {
            // Writes to ZoomBarMaxZoom reach only the delegate; nothing here checks the value
            // against ZoomBarMinZoom.
            [ShimMethod("set_ZoomBarMaxZoom", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int>(value), typeof(AxMap),
                                                   Instance, "set_ZoomBarMaxZoom", typeof(void), new[] { typeof(int) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBarMinZoom" /> property.</summary>
        public FakesDelegates.Func<int> ZoomBarMinZoomGet {
            // Independent of the max-zoom shims; a test that wants min at or below max must
            // arrange that itself.
            [ShimMethod("get_ZoomBarMinZoom", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int>(value), typeof(AxMap),
                                                   Instance, "get_ZoomBarMinZoom", typeof(int), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBarMinZoom" /> property.</summary>
        public FakesDelegates.Action<int> ZoomBarMinZoomSetInt32 {
            // The int parameter is passed through unchanged to the delegate.
            [ShimMethod("set_ZoomBarMinZoom", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int>(value), typeof(AxMap),
                                                   Instance, "set_ZoomBarMinZoom", typeof(void), new[] { typeof(int) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBarVerbosity" /> property.</summary>
        public FakesDelegates.Func<MapWinGIS.tkZoomBarVerbosity> ZoomBarVerbosityGet {
            // Enum-typed getter; the return type in the call must be the enum type itself.
            [ShimMethod("get_ZoomBarVerbosity", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkZoomBarVerbosity>(value), typeof(AxMap),
                                                   Instance, "get_ZoomBarVerbosity", typeof(MapWinGIS.tkZoomBarVerbosity), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBarVerbosity" /> property.</summary>
        public FakesDelegates.Action<MapWinGIS.tkZoomBarVerbosity> ZoomBarVerbositySettkZoomBarVerbosity {
            // The setter takes the enum value, so the type array holds that enum type.
            [ShimMethod("set_ZoomBarVerbosity", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkZoomBarVerbosity>(value), typeof(AxMap),
                                                   Instance, "set_ZoomBarVerbosity", typeof(void), new[] { typeof(MapWinGIS.tkZoomBarVerbosity) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBehavior" /> property.</summary>
        public FakesDelegates.Func<MapWinGIS.tkZoomBehavior> ZoomBehaviorGet {
            // Replacing this getter changes only what callers read, not how the control behaves
            // internally.
            [ShimMethod("get_ZoomBehavior", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkZoomBehavior>(value), typeof(AxMap),
                                                   Instance, "get_ZoomBehavior", typeof(MapWinGIS.tkZoomBehavior), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBehavior" /> property.</summary>
        public FakesDelegates.Action<MapWinGIS.tkZoomBehavior> ZoomBehaviorSettkZoomBehavior {
            // Writes go only to the delegate; the control's zoom behavior stays as it was.
            [ShimMethod("set_ZoomBehavior", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkZoomBehavior>(value), typeof(AxMap),
                                                   Instance, "set_ZoomBehavior", typeof(void), new[] { typeof(MapWinGIS.tkZoomBehavior) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBoxStyle" /> property.</summary>
        public FakesDelegates.Func<MapWinGIS.tkZoomBoxStyle> ZoomBoxStyleGet {
            // The return type given must be the ZoomBoxStyle enum to match the getter accessor.
            [ShimMethod("get_ZoomBoxStyle", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkZoomBoxStyle>(value), typeof(AxMap),
                                                   Instance, "get_ZoomBoxStyle", typeof(MapWinGIS.tkZoomBoxStyle), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.ZoomBoxStyle" /> property.</summary>
        public FakesDelegates.Action<MapWinGIS.tkZoomBoxStyle> ZoomBoxStyleSettkZoomBoxStyle {
            // The enum argument goes to the delegate in place of the real setter.
            [ShimMethod("set_ZoomBoxStyle", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, MapWinGIS.tkZoomBoxStyle>(value), typeof(AxMap),
                                                   Instance, "set_ZoomBoxStyle", typeof(void), new[] { typeof(MapWinGIS.tkZoomBoxStyle) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.ZoomIn(System.Double)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<double> ZoomInDouble {
            // The double argument is passed as given; no sign or range check happens on this path.
            [ShimMethod("ZoomIn", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, double>(value), typeof(AxMap),
                                                   Instance, "ZoomIn", typeof(void), new[] { typeof(double) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.ZoomOut(System.Double)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<double> ZoomOutDouble {
            // Separate method from ZoomIn; shimming one leaves the other real.
            [ShimMethod("ZoomOut", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, double>(value), typeof(AxMap),
                                                   Instance, "ZoomOut", typeof(void), new[] { typeof(double) });
        }
        /// <summary>Shims the getter of the <see cref="P:AxMapWinGIS.AxMap.ZoomPercent" /> property.</summary>
        public FakesDelegates.Func<double> ZoomPercentGet {
            // Reads of ZoomPercent return whatever the delegate returns, with no range enforced
            // here.
            [ShimMethod("get_ZoomPercent", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, double>(value), typeof(AxMap),
                                                   Instance, "get_ZoomPercent", typeof(double), new Type[0]);
        }
        /// <summary>Shims the setter of the <see cref="P:AxMapWinGIS.AxMap.ZoomPercent" /> property.</summary>
        public FakesDelegates.Action<double> ZoomPercentSetDouble {
            // The setter takes a double and returns void, hence an Action of double.
            [ShimMethod("set_ZoomPercent", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, double>(value), typeof(AxMap),
                                                   Instance, "set_ZoomPercent", typeof(void), new[] { typeof(double) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.ZoomToLayer(System.Int32)" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action<int> ZoomToLayerInt32 {
            // The int layer argument reaches the delegate unchecked.
            [ShimMethod("ZoomToLayer", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap, int>(value), typeof(AxMap),
                                                   Instance, "ZoomToLayer", typeof(void), new[] { typeof(int) });
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.ZoomToMaxExtents" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action ZoomToMaxExtents {
            // No arguments, so only AxMap is given to Uncurrify and the type array is empty.
            [ShimMethod("ZoomToMaxExtents", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap>(value), typeof(AxMap),
                                                   Instance, "ZoomToMaxExtents", typeof(void), new Type[0]);
        }
        /// <summary>Shims the <see cref="M:AxMapWinGIS.AxMap.ZoomToMaxVisibleExtents" /> method run by the instance of the shimmed <see cref="T:AxMapWinGIS.AxMap" /></summary>
        public FakesDelegates.Action ZoomToMaxVisibleExtents {
            // Distinct from ZoomToMaxExtents by name; each must be shimmed on its own.
            [ShimMethod("ZoomToMaxVisibleExtents", BindingFlags.Instance | BindingFlags.Public)]
            set => ShimRuntime.SetShimPublicInstance(FakesExtensions.Uncurrify<AxMap>(value), typeof(AxMap),
                                                   Instance, "ZoomToMaxVisibleExtents", typeof(void), new Type[0]);
        }
    }
}
