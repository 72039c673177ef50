/*
 * Lets tests replace, for every AxMap instance at once, the bodies of a range of AxMap members:
 * property getters and setters, event add and remove accessors, and ordinary methods. Each member
 * is a set-only static property whose setter passes the supplied delegate to
 * ShimRuntime.SetShimPublicInstance, together with typeof(AxMap), the member's runtime name and
 * its return and parameter types. That registration with the Fakes runtime is the only state
 * involved. Every delegate takes the AxMap instance as its first argument, followed by the
 * member's own arguments. The properties do not depend on one another, so they can be assigned in
 * any order, and Microsoft Fakes applies shims only inside an active ShimsContext.
 */
namespace AxMapWinGIS.Fakes;

using System;
using Microsoft.QualityTools.Testing.Fakes.Shims;
using Microsoft.QualityTools.Testing.Fakes;
using MapWinGIS;

public partial class ShimAxMap : ShimBase<AxMapWinGIS.AxMap>
{
    
    public static partial class AllInstances
    {
        
        /// <summary>
        /// Replacement for the KnownExtents getter. The delegate receives the instance being read,
        /// and the tkKnownExtents it returns is what the caller gets in place of the control's own
        /// value. The property can only be set, so a test cannot read back the delegate it
        /// installed.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.tkKnownExtents> KnownExtentsGet {
            // The attribute names the runtime member this setter targets, get_KnownExtents, which
            // is the name C# gives a property getter. The same string is passed again in the
            // registration call, so keep the two identical if either is edited.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_KnownExtents", 20)]
            set {
                // The arguments are the delegate, the type whose method is detoured, null, the
                // method name, and then the signature: return type first, then parameter types. A
                // getter has no parameters, so only typeof(tkKnownExtents) follows the name.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_KnownExtents", typeof(tkKnownExtents));
            }
        }
        
        /// <summary>
        /// Replacement for the KnownExtents setter. The Action receives the instance and the value
        /// being assigned and returns nothing, which is why the signature passed below starts with
        /// typeof(void).
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, MapWinGIS.tkKnownExtents> KnownExtentsSettkKnownExtents {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_KnownExtents", 20)]
            set {
                // For a setter the list is typeof(void) followed by the single value parameter. In
                // the getter shim above, the same property type appears as the return type
                // instead.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_KnownExtents", typeof(void), typeof(tkKnownExtents));
            }
        }
        
        /// <summary>
        /// Only a getter is shimmed for LastErrorCode, so a test can dictate the int returned to
        /// every caller that reads it on any AxMap instance.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, int> LastErrorCodeGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_LastErrorCode", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_LastErrorCode", typeof(int));
            }
        }
        
        /// <summary>
        /// Latitude is typed float (System.Single) in both directions. That is why the matching
        /// setter shim carries the Single suffix and registers typeof(float) as its parameter.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, float> LatitudeGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_Latitude", 20)]
            set {
                // Here typeof(float) is the return type. A typeof(double) would describe a getter
                // with a different signature from this property's.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_Latitude", typeof(float));
            }
        }
        
        /// <summary>
        /// The delegate receives the float being assigned. Any storing or validation the test needs
        /// has to happen inside the delegate, because it runs in place of the control's setter.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, float> LatitudeSetSingle {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_Latitude", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_Latitude", typeof(void), typeof(float));
            }
        }
        
        /// <summary>
        /// Replaces the add accessor of the LayerAdded event. The delegate receives the instance
        /// and the handler that code attaches with +=, and it runs instead of the control's own
        /// subscription logic, so the handler reaches the control only if the delegate forwards it.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerAddedEventHandler> LayerAddedAdd_DMapEvents_LayerAddedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_LayerAdded", 20)]
            set {
                // Event accessors are registered as add_ or remove_ plus the event name, with a
                // void return and the handler type as the only parameter. The handler type has to
                // be the event's declared delegate type for the signature to pick out this
                // accessor.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_LayerAdded", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerAddedEventHandler));
            }
        }
        
        /// <summary>
        /// Pairs with the add shim above. Shimming only one of add and remove leaves the other
        /// running on the real control, so a test that captures handlers on add and later detaches
        /// them should replace both.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerAddedEventHandler> LayerAddedRemove_DMapEvents_LayerAddedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_LayerAdded", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_LayerAdded", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerAddedEventHandler));
            }
        }
        
        /// <summary>
        /// The LayerProjectionIsEmpty add accessor, with its own handler type. The shape matches
        /// the other event shims: instance plus handler in, nothing out.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler> LayerProjectionIsEmptyAdd_DMapEvents_LayerProjectionIsEmptyEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_LayerProjectionIsEmpty", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_LayerProjectionIsEmpty", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler));
            }
        }
        
        /// <summary>
        /// Remove counterpart for LayerProjectionIsEmpty; it registers the same handler type as the
        /// add shim above, under the remove_ name.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler> LayerProjectionIsEmptyRemove_DMapEvents_LayerProjectionIsEmptyEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_LayerProjectionIsEmpty", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_LayerProjectionIsEmpty", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEventHandler));
            }
        }
        
        /// <summary>
        /// LayerRemoved add accessor. Its handler type differs from LayerAdded's, so the two events
        /// cannot share one registration even though the delegate shapes look alike.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerRemovedEventHandler> LayerRemovedAdd_DMapEvents_LayerRemovedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_LayerRemoved", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_LayerRemoved", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerRemovedEventHandler));
            }
        }
        
        /// <summary>
        /// LayerRemoved remove accessor; set it together with the add shim when a test tracks
        /// subscriptions.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerRemovedEventHandler> LayerRemovedRemove_DMapEvents_LayerRemovedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_LayerRemoved", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_LayerRemoved", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerRemovedEventHandler));
            }
        }
        
        /// <summary>
        /// LayerReprojected add accessor. Its remove counterpart appears after the two
        /// LayerReprojectedIncomplete members; the order of declaration has no effect because each
        /// setter registers independently.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler> LayerReprojectedAdd_DMapEvents_LayerReprojectedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_LayerReprojected", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_LayerReprojected", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler));
            }
        }
        
        /// <summary>
        /// LayerReprojectedIncomplete uses its own handler type, distinct from LayerReprojected's,
        /// so each event needs its own shims even though the names share a prefix.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler> LayerReprojectedIncompleteAdd_DMapEvents_LayerReprojectedIncompleteEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_LayerReprojectedIncomplete", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_LayerReprojectedIncomplete", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler));
            }
        }
        
        /// <summary>
        /// Remove accessor for LayerReprojectedIncomplete, registered with the same handler type as
        /// its add shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler> LayerReprojectedIncompleteRemove_DMapEvents_LayerReprojectedIncompleteEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_LayerReprojectedIncomplete", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_LayerReprojectedIncomplete", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerReprojectedIncompleteEventHandler));
            }
        }
        
        /// <summary>
        /// Completes the LayerReprojected pair. Registering the wrong handler type here, for
        /// example the Incomplete one, would describe a signature that does not match
        /// remove_LayerReprojected.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler> LayerReprojectedRemove_DMapEvents_LayerReprojectedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_LayerReprojected", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_LayerReprojected", typeof(void), typeof(AxMapWinGIS._DMapEvents_LayerReprojectedEventHandler));
            }
        }
        
        /// <summary>
        /// LoadLayerOptions takes an int, a string and a string passed by reference, and returns
        /// bool. A RefFunc is used instead of Func so the delegate can receive and assign that
        /// by-reference argument.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefFunc<AxMapWinGIS.AxMap, int, string, string, bool> LoadLayerOptionsInt32StringStringRef {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LoadLayerOptions", 20)]
            set {
                // MakeByRefType turns typeof(string) into string&, which marks the third parameter
                // as by-reference. A plain typeof(string) in that position would describe a
                // different signature from the real method.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "LoadLayerOptions", typeof(bool), typeof(int), typeof(string), typeof(string).MakeByRefType());
            }
        }
        
        /// <summary>
        /// LoadMapState gets a string and an object argument and returns bool. The list
        /// typeof(bool), typeof(string), typeof(object) puts the return type first and then the
        /// parameters in declaration order, while the Func puts bool last.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, string, object, bool> LoadMapStateStringObject {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LoadMapState", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "LoadMapState", typeof(bool), typeof(string), typeof(object));
            }
        }
        
        /// <summary>
        /// Worked example of the ordering: the Func is AxMap, Extents, int, string, bool, with the
        /// instance first and the return last. The registration becomes typeof(bool) followed by
        /// Extents, int and string, so the return moves to the front and the instance is left out,
        /// since typeof(AxMap) is passed separately.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.Extents, int, string, bool> LoadTilesForSnapshotExtentsInt32String {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LoadTilesForSnapshot", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "LoadTilesForSnapshot", typeof(bool), typeof(MapWinGIS.Extents), typeof(int), typeof(string));
            }
        }
        
        /// <summary>
        /// LockWindow returns nothing and takes one tkLockMode. The delegate sees each lock mode
        /// the code under test passes, which lets a test record the sequence of calls.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, MapWinGIS.tkLockMode> LockWindowtkLockMode {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LockWindow", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "LockWindow", typeof(void), typeof(tkLockMode));
            }
        }
        
        /// <summary>
        /// The Longitude getter and setter follow the same float pattern as Latitude, registering
        /// get_Longitude with a float return and set_Longitude with a float parameter.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, float> LongitudeGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_Longitude", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_Longitude", typeof(float));
            }
        }
        
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, float> LongitudeSetSingle {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_Longitude", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_Longitude", typeof(void), typeof(float));
            }
        }
        
        /// <summary>
        /// The MapCursor getter returns a tkCursor. Shimming it alone does not change what the
        /// setter stores, because each accessor is detoured on its own.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.tkCursor> MapCursorGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_MapCursor", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_MapCursor", typeof(tkCursor));
            }
        }
        
        /// <summary>
        /// The MapCursor setter receives the assigned tkCursor. To make reads reflect writes under
        /// shims, a test can have this delegate and the getter delegate share a captured variable.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, MapWinGIS.tkCursor> MapCursorSettkCursor {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_MapCursor", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_MapCursor", typeof(void), typeof(tkCursor));
            }
        }
        
        /// <summary>
        /// The MapResizeBehavior getter, typed tkResizeBehavior. Its setter counterpart follows
        /// with the same enum as its only parameter.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.tkResizeBehavior> MapResizeBehaviorGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_MapResizeBehavior", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_MapResizeBehavior", typeof(tkResizeBehavior));
            }
        }
        
        /// <summary>
        /// Setter shim for MapResizeBehavior; the signature passed is typeof(void) followed by
        /// typeof(tkResizeBehavior).
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, MapWinGIS.tkResizeBehavior> MapResizeBehaviorSettkResizeBehavior {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_MapResizeBehavior", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_MapResizeBehavior", typeof(void), typeof(tkResizeBehavior));
            }
        }
        
        /// <summary>
        /// MapState event add accessor. Note that MapState is an event here, not a property, so its
        /// runtime names are add_MapState and remove_MapState and not get_ or set_.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MapStateEventHandler> MapStateAdd_DMapEvents_MapStateEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_MapState", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_MapState", typeof(void), typeof(AxMapWinGIS._DMapEvents_MapStateEventHandler));
            }
        }
        
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MapStateEventHandler> MapStateRemove_DMapEvents_MapStateEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_MapState", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_MapState", typeof(void), typeof(AxMapWinGIS._DMapEvents_MapStateEventHandler));
            }
        }
        
        /// <summary>
        /// The MapUnits getter returns tkUnitsOfMeasure. A test can fix the units reported to every
        /// caller on every instance.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.tkUnitsOfMeasure> MapUnitsGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_MapUnits", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_MapUnits", typeof(tkUnitsOfMeasure));
            }
        }
        
        /// <summary>
        /// Setter counterpart for MapUnits, registered with typeof(tkUnitsOfMeasure) as its
        /// parameter.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, MapWinGIS.tkUnitsOfMeasure> MapUnitsSettkUnitsOfMeasure {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_MapUnits", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_MapUnits", typeof(void), typeof(tkUnitsOfMeasure));
            }
        }
        
        /// <summary>
        /// Only a getter is shimmed for MaxExtents. Callers receive exactly the Extents reference
        /// the delegate returns, which may be a single object shared by all instances if the
        /// delegate always returns the same one.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.Extents> MaxExtentsGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_MaxExtents", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_MaxExtents", typeof(MapWinGIS.Extents));
            }
        }
        
        /// <summary>
        /// MeasuringChanged is an event; its add and remove accessors are shimmed here, separately
        /// from the Measuring property getter that follows.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler> MeasuringChangedAdd_DMapEvents_MeasuringChangedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_MeasuringChanged", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_MeasuringChanged", typeof(void), typeof(AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler));
            }
        }
        
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler> MeasuringChangedRemove_DMapEvents_MeasuringChangedEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_MeasuringChanged", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_MeasuringChanged", typeof(void), typeof(AxMapWinGIS._DMapEvents_MeasuringChangedEventHandler));
            }
        }
        
        /// <summary>
        /// The Measuring getter returns a MapWinGIS.Measuring object. This is a property read,
        /// registered as get_Measuring, and it is independent of the MeasuringChanged event shims
        /// above.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.Measuring> MeasuringGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_Measuring", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_Measuring", typeof(MapWinGIS.Measuring));
            }
        }
        
        /// <summary>
        /// The mouse events are named with an Event suffix, so their accessors are
        /// add_MouseDownEvent and remove_MouseDownEvent. Dropping the suffix from the string would
        /// not name this event's accessor.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MouseDownEventHandler> MouseDownEventAdd_DMapEvents_MouseDownEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_MouseDownEvent", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_MouseDownEvent", typeof(void), typeof(AxMapWinGIS._DMapEvents_MouseDownEventHandler));
            }
        }
        
        /// <summary>
        /// Remove accessor for MouseDownEvent; it pairs with the add shim above and uses the same
        /// handler type.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MouseDownEventHandler> MouseDownEventRemove_DMapEvents_MouseDownEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_MouseDownEvent", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_MouseDownEvent", typeof(void), typeof(AxMapWinGIS._DMapEvents_MouseDownEventHandler));
            }
        }
        
        /// <summary>
        /// MouseMoveEvent add accessor, with its own handler type and the same Event suffix in the
        /// runtime name.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MouseMoveEventHandler> MouseMoveEventAdd_DMapEvents_MouseMoveEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_MouseMoveEvent", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_MouseMoveEvent", typeof(void), typeof(AxMapWinGIS._DMapEvents_MouseMoveEventHandler));
            }
        }
        
        /// <summary>
        /// MouseMoveEvent remove accessor.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MouseMoveEventHandler> MouseMoveEventRemove_DMapEvents_MouseMoveEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_MouseMoveEvent", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_MouseMoveEvent", typeof(void), typeof(AxMapWinGIS._DMapEvents_MouseMoveEventHandler));
            }
        }
        
        /// <summary>
        /// MouseUpEvent add accessor. Together with MouseDownEvent and MouseMoveEvent, this lets a
        /// test intercept subscription to all three mouse events.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MouseUpEventHandler> MouseUpEventAdd_DMapEvents_MouseUpEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_MouseUpEvent", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_MouseUpEvent", typeof(void), typeof(AxMapWinGIS._DMapEvents_MouseUpEventHandler));
            }
        }
        
        /// <summary>
        /// MouseUpEvent remove accessor, completing the mouse event shims.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_MouseUpEventHandler> MouseUpEventRemove_DMapEvents_MouseUpEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_MouseUpEvent", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_MouseUpEvent", typeof(void), typeof(AxMapWinGIS._DMapEvents_MouseUpEventHandler));
            }
        }
        
        /// <summary>
        /// MouseWheelSpeed is typed double, unlike the float Latitude and Longitude, so these shims
        /// register typeof(double) and the setter name ends in Double.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, double> MouseWheelSpeedGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_MouseWheelSpeed", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_MouseWheelSpeed", typeof(double));
            }
        }
        
        /// <summary>
        /// Setter shim for MouseWheelSpeed; the delegate receives the double being assigned.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, double> MouseWheelSpeedSetDouble {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_MouseWheelSpeed", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "set_MouseWheelSpeed", typeof(void), typeof(double));
            }
        }
        
        /// <summary>
        /// MoveLayerBottom, MoveLayerDown, MoveLayerTop and MoveLayerUp share the same int-to-bool
        /// shape, so only the name string tells their registrations apart. Copying one and
        /// forgetting to change the string would detour the wrong method.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, int, bool> MoveLayerBottomInt32 {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MoveLayerBottom", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "MoveLayerBottom", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// MoveLayerDown takes one int and returns bool. Because the delegate's bool becomes the
        /// call's result, a test can force a success or a failure.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, int, bool> MoveLayerDownInt32 {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MoveLayerDown", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "MoveLayerDown", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// MoveLayer takes two ints, which arrive in the delegate in declaration order after the
        /// instance. The list bool, int, int mirrors that, with the return type first.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, int, int, bool> MoveLayerInt32Int32 {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MoveLayer", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "MoveLayer", typeof(bool), typeof(int), typeof(int));
            }
        }
        
        /// <summary>
        /// MoveLayerTop uses the same signature as MoveLayerBottom, and only the runtime name
        /// differs.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, int, bool> MoveLayerTopInt32 {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MoveLayerTop", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "MoveLayerTop", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// MoveLayerUp uses the same int-to-bool registration as the other single-index MoveLayer
        /// variants.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, int, bool> MoveLayerUpInt32 {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MoveLayerUp", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "MoveLayerUp", typeof(bool), typeof(int));
            }
        }
        
        /// <summary>
        /// NewDrawing takes a tkDrawReferenceList and returns an int. The delegate decides which
        /// int every caller receives.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, MapWinGIS.tkDrawReferenceList, int> NewDrawingtkDrawReferenceList {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("NewDrawing", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "NewDrawing", typeof(int), typeof(tkDrawReferenceList));
            }
        }
        
        /// <summary>
        /// A test can make NumLayers report any count, for example 3 for every instance, whatever
        /// layers were added. None of the other shims here read or update that number.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<AxMapWinGIS.AxMap, int> NumLayersGet {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_NumLayers", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "get_NumLayers", typeof(int));
            }
        }
        
        /// <summary>
        /// OnDrawBackBuffer2 add accessor. Its handler type is separate from OnDrawBackBuffer's, so
        /// the two events are registered independently.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler> OnDrawBackBuffer2Add_DMapEvents_OnDrawBackBuffer2EventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_OnDrawBackBuffer2", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_OnDrawBackBuffer2", typeof(void), typeof(AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler));
            }
        }
        
        /// <summary>
        /// Remove counterpart for OnDrawBackBuffer2, with the same handler type as its add shim.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler> OnDrawBackBuffer2Remove_DMapEvents_OnDrawBackBuffer2EventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_OnDrawBackBuffer2", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "remove_OnDrawBackBuffer2", typeof(void), typeof(AxMapWinGIS._DMapEvents_OnDrawBackBuffer2EventHandler));
            }
        }
        
        /// <summary>
        /// OnDrawBackBuffer add accessor, registered with the OnDrawBackBuffer handler type and not
        /// the OnDrawBackBuffer2 type used just above.
        /// </summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMap, AxMapWinGIS._DMapEvents_OnDrawBackBufferEventHandler> OnDrawBackBufferAdd_DMapEvents_OnDrawBackBufferEventHandler {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_OnDrawBackBuffer", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMap), null, "add_OnDrawBackBuffer", typeof(void), typeof(AxMapWinGIS._DMapEvents_OnDrawBackBufferEventHandler));
            }
        }
    }
}
