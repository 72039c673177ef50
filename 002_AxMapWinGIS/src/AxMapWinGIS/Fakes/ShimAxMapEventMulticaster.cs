/*
 * Lets unit tests replace the behaviour of AxMapEventMulticaster's event-forwarding methods with
 * test delegates, either for one wrapped object or for every object of that type. Each instance
 * property setter adapts the supplied delegate with Uncurrify, so that it accepts the target
 * object as a leading argument that it ignores. It then registers the delegate with ShimRuntime
 * under a method name, a void return type and an exact parameter-type list, with by-reference
 * parameters marked through MakeByRefType. The nested AllInstances class registers delegates that
 * already take the object as their first argument, passing a null instance so they apply
 * type-wide. Behavior, BehaveAsCurrent and BehaveAsNotImplemented decide what members without a
 * delegate do for the whole type. Bind routes the _DMapEvents interface members of a target object
 * to this shim. Every registration is write-only, and Microsoft Fakes applies shims only while a
 * ShimsContext is open.
 */
using System;
namespace AxMapWinGIS.Fakes {
    
    
    /// <summary>Shim type of AxMapWinGIS.AxMapEventMulticaster</summary>
    [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimClassAttribute(typeof(AxMapWinGIS.AxMapEventMulticaster))]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    [global::System.Diagnostics.DebuggerDisplay("Shim of AxMapEventMulticaster")]
    public class ShimAxMapEventMulticaster : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<AxMapWinGIS.AxMapEventMulticaster> {
        /// <summary>Default constructor</summary>
        public ShimAxMapEventMulticaster() {
        }

        /// <summary>Constructor where the instance can be provided</summary>
        public ShimAxMapEventMulticaster(AxMapWinGIS.AxMapEventMulticaster instance) : 
                base(instance) {
        }

        /// <summary>
        /// Detours AfterDrawing on the wrapped object only. The delegate receives five int
        /// arguments by value and a tkMwBoolean by reference, in the same order as the six-entry
        /// type list below. Whatever the delegate writes into that ref argument is what the caller
        /// of AfterDrawing holds once the call returns, because the method itself returns void and
        /// has no other way to report back.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, MapWinGIS.tkMwBoolean> AfterDrawingInt32Int32Int32Int32Int32tkMwBooleanRef
        {
            // The attribute names the same method, AfterDrawing, that the setter registers by
            // string below, so the attribute and the lookup both point at one member; renaming one
            // without the other splits them apart.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AfterDrawing", 20)]
            set {
                // Uncurrify wraps the instance-free delegate into one with a leading
                // AxMapEventMulticaster parameter, which is the calling shape the runtime uses.
                // Passing Instance rather than null confines the detour to this object. The Type
                // array is matched against the real signature position by position, so the five
                // ints must come first and the tkMwBoolean must be marked with MakeByRefType, or
                // the lookup no longer finds the AfterDrawing overload.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "AfterDrawing", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// Same delegate shape and type list as AfterDrawing, registered under the name
        /// AfterLayers. The two setters differ only in the method string and the attribute text, so
        /// a copy of one used for the other needs both changed together.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, MapWinGIS.tkMwBoolean> AfterLayersInt32Int32Int32Int32Int32tkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AfterLayers", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "AfterLayers", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// Plain Action with no reference parameters: a tkUndoOperation followed by two ints, all
        /// passed by value. Nothing the delegate assigns to its arguments reaches the caller. The
        /// enum comes first in both the delegate's type arguments and the Type array below, and the
        /// two orders have to stay aligned.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkUndoOperation, int, int> AfterShapeEdittkUndoOperationInt32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AfterShapeEdit", 20)]
            set {
                // The generic arguments given to Uncurrify repeat the delegate's own parameter
                // types after the AxMapEventMulticaster, so a change to the property's delegate
                // type has to be mirrored here as well as in the Type array.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, global::MapWinGIS.tkUndoOperation, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "AfterShapeEdit", typeof(void), new Type[] {
                        typeof(global::MapWinGIS.tkUndoOperation),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// Detours BackgroundLoadingFinished for this object with a delegate taking four ints by
        /// value; the four typeof(int) entries below select the overload with exactly that arity.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int> BackgroundLoadingFinishedInt32Int32Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BackgroundLoadingFinished", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "BackgroundLoadingFinished", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// Detours BackgroundLoadingStarted with a two-int delegate. Because arity is part of the
        /// match, this registration and the four-int BackgroundLoadingFinished one cannot be
        /// confused even though both use only int arguments.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> BackgroundLoadingStartedInt32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BackgroundLoadingStarted", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "BackgroundLoadingStarted", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// BeforeDeleteShape takes a tkDeleteTarget by value and a tkMwBoolean by reference.
        /// RefAction marks only its last type argument as ref, which is why only the second Type
        /// entry carries MakeByRefType; a value the delegate stores there is returned to the
        /// caller.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<MapWinGIS.tkDeleteTarget, MapWinGIS.tkMwBoolean> BeforeDeleteShapetkDeleteTargettkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeDeleteShape", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, global::MapWinGIS.tkDeleteTarget, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "BeforeDeleteShape", typeof(void), new Type[] {
                        typeof(global::MapWinGIS.tkDeleteTarget),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// Same shape as AfterDrawing (five ints, then a ref tkMwBoolean), bound to BeforeDrawing.
        /// A test can use the ref argument to observe or set the flag the caller reads after the
        /// call.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, MapWinGIS.tkMwBoolean> BeforeDrawingInt32Int32Int32Int32Int32tkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeDrawing", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "BeforeDrawing", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// BeforeLayers mirrors BeforeDrawing exactly in delegate type and Type list; only the
        /// method name differs.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, int, int, int, MapWinGIS.tkMwBoolean> BeforeLayersInt32Int32Int32Int32Int32tkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeLayers", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "BeforeLayers", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// With three type arguments, RefAction makes just the third one, the tkMwBoolean, a ref
        /// parameter; the two ints stay by value. So (1, 2, ref flag) passes 1 and 2 in, and only
        /// flag can carry a result out.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, int, MapWinGIS.tkMwBoolean> BeforeShapeEditInt32Int32tkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeShapeEdit", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "BeforeShapeEdit", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>Makes shimmed members of AxMapEventMulticaster call the original implementation</summary>
        public static void BehaveAsCurrent() {
            // CurrentProxy makes any member of AxMapEventMulticaster with no delegate registered
            // run its real code. The setting attaches to the type, so it affects every instance,
            // not only objects wrapped by a particular shim.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.CurrentProxy;
        }

        /// <summary>Makes shimmed members of AxMapEventMulticaster throw when not shimmed</summary>
        public static void BehaveAsNotImplemented() {
            // Routes every member that has no delegate to the NotImplemented behaviour.
            // BehaveAsCurrent and BehaveAsNotImplemented both go through the single Behavior
            // setter, so whichever of them is called last decides the outcome.
            Behavior = global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.NotImplemented;
        }

        /// <summary>Sets the shim behavior of AxMapEventMulticaster</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.Shims.IShimBehavior Behavior {
            // The property has only a setter, so the behaviour currently in force cannot be read
            // back through this class.
            set {
                // AttachToType keys the behaviour on typeof(AxMapEventMulticaster), so there is
                // one setting per type, shared by all shim objects created for it.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBehaviors.AttachToType(typeof(AxMapWinGIS.AxMapEventMulticaster), value);
            }
        }

        /// <summary>
        /// Redirects the members of the _DMapEvents interface, as implemented by target, to the
        /// delegates set on this shim. Returning this lets a test chain the call straight after
        /// construction, for example new ShimAxMapEventMulticaster(obj).Bind(obj).
        /// </summary>
        public ShimAxMapEventMulticaster Bind(global::MapWinGIS._DMapEvents target) {
            // Casting to object forces a plain reference comparison, so no user-defined equality
            // operator on the interface's implementing type is involved. A null target is rejected
            // before the runtime is called, so no partial binding is left behind.
            if ((object)target == null) {
                throw new global::System.ArgumentNullException("target");
            }
            // The three type arguments are the shimmed class, this shim class and the interface
            // whose members are bound; target supplies the object whose interface methods get
            // routed to this shim's delegates.
            global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.Bind<AxMapWinGIS.AxMapEventMulticaster, AxMapWinGIS.Fakes.ShimAxMapEventMulticaster, MapWinGIS._DMapEvents>(this, target);
            return this;
        }

        /// <summary>
        /// ChooseLayer takes two doubles by value and an int by reference, as RefAction puts the
        /// ref on its last type argument. The delegate can assign that int, and the caller receives
        /// the assigned value; for example, a delegate that sets it to 3 leaves 3 in the caller's
        /// variable.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<double, double, int> ChooseLayerDoubleDoubleInt32Ref
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ChooseLayer", 20)]
            set {
                // Only the int entry is made by-ref here. Marking the doubles as well would
                // describe a different signature, and the lookup would no longer match
                // ChooseLayer.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, double, double, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ChooseLayer", typeof(void), new Type[] {
                        typeof(double),
                        typeof(double),
                        typeof(int).MakeByRefType()});
            }
        }

        /// <summary>Sets the shim of the AxMapEventMulticaster constructor taking an AxMap</summary>
        public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, AxMapWinGIS.AxMap> ConstructorAxMap {
            // Static, unlike the other properties in this class: it registers with a null instance
            // under ".ctor", so the delegate is used for every construction of an
            // AxMapEventMulticaster from an AxMap. The delegate already takes the object being
            // built as its first argument, so no Uncurrify step is needed. It runs in place of the
            // constructor body.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute(".ctor", 20)]
            set {
                // The single-entry Type list picks the constructor overload whose only parameter
                // is an AxMap; any other constructor keeps its normal behaviour.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(AxMapWinGIS.AxMapEventMulticaster), null, ".ctor", typeof(void), new Type[] {
                        typeof(global::AxMapWinGIS.AxMap)});
            }
        }

        /// <summary>
        /// DblClick has no parameters, so Uncurrify is given only the shimmed type and new Type[0]
        /// selects the parameterless overload.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action DblClick
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("DblClick", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "DblClick", typeof(void), new Type[0]);
            }
        }

        /// <summary>
        /// Same parameterless pattern as DblClick, registered for ExtentsChanged on this instance
        /// only.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ExtentsChanged
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ExtentsChanged", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ExtentsChanged", typeof(void), new Type[0]);
            }
        }

        /// <summary>
        /// FileDropped takes one string by value. The delegate receives exactly the string the
        /// caller passed, null included, since no check sits between them here.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string> FileDroppedString
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("FileDropped", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, string>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "FileDropped", typeof(void), new Type[] {
                        typeof(string)});
            }
        }

        /// <summary>
        /// GridOpened takes an int, a string, an int and a bool, all by value; the mixed types make
        /// the order in the Type list below significant, as swapping the string and an int would
        /// describe another signature.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, string, int, bool> GridOpenedInt32StringInt32Boolean
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("GridOpened", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, string, int, bool>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "GridOpened", typeof(void), new Type[] {
                        typeof(int),
                        typeof(string),
                        typeof(int),
                        typeof(bool)});
            }
        }

        /// <summary>
        /// Detours LayerAdded with a single int argument passed by value.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> LayerAddedInt32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerAdded", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "LayerAdded", typeof(void), new Type[] {
                        typeof(int)});
            }
        }

        /// <summary>
        /// LayerProjectionIsEmpty takes an int by value and a tkMwBoolean by reference; the
        /// delegate can set the flag, and the caller reads it after the call returns.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, MapWinGIS.tkMwBoolean> LayerProjectionIsEmptyInt32tkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerProjectionIsEmpty", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "LayerProjectionIsEmpty", typeof(void), new Type[] {
                        typeof(int),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// LayerRemoved takes an int and a bool by value. LayerReprojected has the identical
        /// signature, so only the method name string tells the two registrations apart.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> LayerRemovedInt32Boolean
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerRemoved", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, bool>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "LayerRemoved", typeof(void), new Type[] {
                        typeof(int),
                        typeof(bool)});
            }
        }

        /// <summary>
        /// LayerReprojectedIncomplete takes three ints by value; all three typeof(int) entries are
        /// needed so the arity matches.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int> LayerReprojectedIncompleteInt32Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerReprojectedIncomplete", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "LayerReprojectedIncomplete", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// Identical in shape to LayerRemoved (int, bool); copying between them requires changing
        /// both the attribute name and the registered method string.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, bool> LayerReprojectedInt32Boolean
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerReprojected", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, bool>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "LayerReprojected", typeof(void), new Type[] {
                        typeof(int),
                        typeof(bool)});
            }
        }

        /// <summary>
        /// Detours MapState, which takes one int by value.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> MapStateInt32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MapState", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "MapState", typeof(void), new Type[] {
                        typeof(int)});
            }
        }

        /// <summary>
        /// MeasuringChanged takes one tkMeasuringAction by value, so the Type list names that enum
        /// type rather than int, even though the enum is integral underneath.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<MapWinGIS.tkMeasuringAction> MeasuringChangedtkMeasuringAction
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MeasuringChanged", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, global::MapWinGIS.tkMeasuringAction>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "MeasuringChanged", typeof(void), new Type[] {
                        typeof(global::MapWinGIS.tkMeasuringAction)});
            }
        }

        /// <summary>
        /// MouseDown's first two parameters are short and the last two are int. The Type list must
        /// use typeof(short) for the first two; typeof(int) there would describe a different
        /// signature and fail to match.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<short, short, int, int> MouseDownInt16Int16Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MouseDown", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, short, short, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "MouseDown", typeof(void), new Type[] {
                        typeof(short),
                        typeof(short),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// Same short, short, int, int shape as MouseDown, bound to MouseMove.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<short, short, int, int> MouseMoveInt16Int16Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MouseMove", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, short, short, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "MouseMove", typeof(void), new Type[] {
                        typeof(short),
                        typeof(short),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// Same short, short, int, int shape as MouseDown, bound to MouseUp.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<short, short, int, int> MouseUpInt16Int16Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MouseUp", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, short, short, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "MouseUp", typeof(void), new Type[] {
                        typeof(short),
                        typeof(short),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// OnDrawBackBuffer2 is a separate member from OnDrawBackBuffer: it takes five ints, and
        /// the trailing 2 is part of the registered name string.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int, int> OnDrawBackBuffer2Int32Int32Int32Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("OnDrawBackBuffer2", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "OnDrawBackBuffer2", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// OnDrawBackBuffer takes a single int by value; its name string has no trailing 2, which
        /// keeps it apart from the five-int variant above.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> OnDrawBackBufferInt32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("OnDrawBackBuffer", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "OnDrawBackBuffer", typeof(void), new Type[] {
                        typeof(int)});
            }
        }

        /// <summary>
        /// Parameterless detour for ProjectionChanged on this object, registered with an empty Type
        /// array.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action ProjectionChanged
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ProjectionChanged", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ProjectionChanged", typeof(void), new Type[0]);
            }
        }

        /// <summary>
        /// RefRefAction makes its last two type arguments ref, so the delegate gets an int by
        /// value, then two tkMwBoolean values by reference. The Type list mirrors this with
        /// MakeByRefType on both enum entries, and values written to either ref argument reach the
        /// caller.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<int, MapWinGIS.tkMwBoolean, MapWinGIS.tkMwBoolean> ProjectionMismatchInt32tkMwBooleanReftkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ProjectionMismatch", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, global::MapWinGIS.tkMwBoolean, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ProjectionMismatch", typeof(void), new Type[] {
                        typeof(int),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType(),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// SelectBoxDrag takes four ints by value; SelectBoxFinal has the same shape, and only the
        /// name string separates them.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int> SelectBoxDragInt32Int32Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SelectBoxDrag", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "SelectBoxDrag", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// Same four-int shape as SelectBoxDrag, registered under SelectBoxFinal.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, int, int> SelectBoxFinalInt32Int32Int32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SelectBoxFinal", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "SelectBoxFinal", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// Detours SelectionChanged, which takes one int by value.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int> SelectionChangedInt32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SelectionChanged", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "SelectionChanged", typeof(void), new Type[] {
                        typeof(int)});
            }
        }

        /// <summary>
        /// ShapeHighlighted takes two ints by value.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int> ShapeHighlightedInt32Int32
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ShapeHighlighted", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ShapeHighlighted", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int)});
            }
        }

        /// <summary>
        /// ShapeIdentified takes two ints followed by two doubles, all by value; the order int,
        /// int, double, double is fixed in both the delegate and the Type list.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, int, double, double> ShapeIdentifiedInt32Int32DoubleDouble
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ShapeIdentified", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, int, double, double>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ShapeIdentified", typeof(void), new Type[] {
                        typeof(int),
                        typeof(int),
                        typeof(double),
                        typeof(double)});
            }
        }

        /// <summary>
        /// ShapeValidationFailed takes a single string by value, the same shape as FileDropped,
        /// distinguished only by name.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<string> ShapeValidationFailedString
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ShapeValidationFailed", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, string>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ShapeValidationFailed", typeof(void), new Type[] {
                        typeof(string)});
            }
        }

        /// <summary>
        /// The first two doubles arrive by value and the last two by reference, as RefRefAction
        /// makes its final two type arguments ref. If the delegate sets those two to 1.5 and 2.5,
        /// the caller's variables hold 1.5 and 2.5 after SnapPointFound returns.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<double, double, double, double> SnapPointFoundDoubleDoubleDoubleRefDoubleRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SnapPointFound", 20)]
            set {
                // MakeByRefType appears only on the third and fourth entries, matching which
                // doubles the delegate receives by reference.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, double, double, double, double>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "SnapPointFound", typeof(void), new Type[] {
                        typeof(double),
                        typeof(double),
                        typeof(double).MakeByRefType(),
                        typeof(double).MakeByRefType()});
            }
        }

        /// <summary>
        /// TilesLoaded takes a bool, a string and a bool, all by value.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<bool, string, bool> TilesLoadedBooleanStringBoolean
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("TilesLoaded", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, bool, string, bool>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "TilesLoaded", typeof(void), new Type[] {
                        typeof(bool),
                        typeof(string),
                        typeof(bool)});
            }
        }

        /// <summary>
        /// Parameterless detour for UndoListChanged on this instance.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action UndoListChanged
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("UndoListChanged", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "UndoListChanged", typeof(void), new Type[0]);
            }
        }

        /// <summary>
        /// ValidateShape takes an int by value, a Shape reference by value and a tkMwBoolean by
        /// reference. The delegate can change the state of the Shape object the caller also holds,
        /// but cannot swap in another Shape; only the tkMwBoolean assignment flows back as a
        /// variable.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<int, MapWinGIS.Shape, MapWinGIS.tkMwBoolean> ValidateShapeInt32ShapetkMwBooleanRef
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ValidateShape", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, int, global::MapWinGIS.Shape, global::MapWinGIS.tkMwBoolean>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "ValidateShape", typeof(void), new Type[] {
                        typeof(int),
                        typeof(global::MapWinGIS.Shape),
                        typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
            }
        }

        /// <summary>
        /// VertexAdded takes two doubles by value, so nothing assigned to them in the delegate is
        /// visible to the caller.
        /// </summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double> VertexAddedDoubleDouble
        {
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("VertexAdded", 20)]
            set {
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMapEventMulticaster, double, double>(value), typeof(global::AxMapWinGIS.AxMapEventMulticaster), Instance, "VertexAdded", typeof(void), new Type[] {
                        typeof(double),
                        typeof(double)});
            }
        }
        
        /// <summary>Sets the shims of AxMapEventMulticaster members for all instances</summary>
        public static class AllInstances {
            /// <summary>
            /// Every property in AllInstances takes a delegate whose first argument is the
            /// AxMapEventMulticaster being called, and registers it with a null instance, so the
            /// detour applies to all objects of the type rather than one. Here that means
            /// AfterDrawing on any instance runs the delegate with the five ints and the ref
            /// tkMwBoolean after the object.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, MapWinGIS.tkMwBoolean> AfterDrawingInt32Int32Int32Int32Int32tkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AfterDrawing", 20)]
                set {
                    // No Uncurrify here: the delegate already has the instance-first shape the
                    // runtime calls, so it is passed through as is.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "AfterDrawing", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide version of AfterLayers; the delegate receives the calling object, five
            /// ints and a ref tkMwBoolean.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, MapWinGIS.tkMwBoolean> AfterLayersInt32Int32Int32Int32Int32tkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AfterLayers", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "AfterLayers", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide AfterShapeEdit: the object, a tkUndoOperation and two ints, all by value.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, MapWinGIS.tkUndoOperation, int, int> AfterShapeEdittkUndoOperationInt32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AfterShapeEdit", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "AfterShapeEdit", typeof(void), new Type[] {
                            typeof(global::MapWinGIS.tkUndoOperation),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide BackgroundLoadingFinished with the object and four ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int> BackgroundLoadingFinishedInt32Int32Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BackgroundLoadingFinished", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "BackgroundLoadingFinished", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide BackgroundLoadingStarted with the object and two ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int> BackgroundLoadingStartedInt32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BackgroundLoadingStarted", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "BackgroundLoadingStarted", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide BeforeDeleteShape: the object, a tkDeleteTarget by value and a tkMwBoolean
            /// by reference that the delegate can set for the caller.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, MapWinGIS.tkDeleteTarget, MapWinGIS.tkMwBoolean> BeforeDeleteShapetkDeleteTargettkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeDeleteShape", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "BeforeDeleteShape", typeof(void), new Type[] {
                            typeof(global::MapWinGIS.tkDeleteTarget),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide BeforeDrawing, with the same five ints and ref tkMwBoolean after the
            /// object.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, MapWinGIS.tkMwBoolean> BeforeDrawingInt32Int32Int32Int32Int32tkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeDrawing", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "BeforeDrawing", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide BeforeLayers, with the same parameter shape as BeforeDrawing.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int, MapWinGIS.tkMwBoolean> BeforeLayersInt32Int32Int32Int32Int32tkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeLayers", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "BeforeLayers", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide BeforeShapeEdit: the object, two ints by value, then a tkMwBoolean by
            /// reference.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, int, int, MapWinGIS.tkMwBoolean> BeforeShapeEditInt32Int32tkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeShapeEdit", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "BeforeShapeEdit", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// BeforeVertexDigitized is offered in this class only through AllInstances. Its
            /// delegate type comes from AxMapWinGISDelegates rather than FakesDelegates: after the
            /// object it takes two doubles by reference and an int by value, matching the Type
            /// list, where only the first two entries carry MakeByRefType. Values the delegate
            /// writes to those doubles are what the caller sees afterwards.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action4<AxMapWinGIS.AxMapEventMulticaster, double, double, int> BeforeVertexDigitizedDoubleRefDoubleRefInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("BeforeVertexDigitized", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "BeforeVertexDigitized", typeof(void), new Type[] {
                            typeof(double).MakeByRefType(),
                            typeof(double).MakeByRefType(),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide ChooseLayer: the object, two doubles by value and an int by reference.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, double, double, int> ChooseLayerDoubleDoubleInt32Ref
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ChooseLayer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ChooseLayer", typeof(void), new Type[] {
                            typeof(double),
                            typeof(double),
                            typeof(int).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide DblClick; the delegate receives only the object, and the empty Type array
            /// selects the parameterless overload.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster> DblClick
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("DblClick", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "DblClick", typeof(void), new Type[0]);
                }
            }
            
            /// <summary>
            /// Type-wide ExtentsChanged, with the object as the only argument.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster> ExtentsChanged
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ExtentsChanged", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ExtentsChanged", typeof(void), new Type[0]);
                }
            }
            
            /// <summary>
            /// Type-wide FileDropped with the object and one string.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, string> FileDroppedString
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("FileDropped", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "FileDropped", typeof(void), new Type[] {
                            typeof(string)});
                }
            }
            
            /// <summary>
            /// Type-wide GridOpened: the object, then int, string, int, bool in that fixed order.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, string, int, bool> GridOpenedInt32StringInt32Boolean
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("GridOpened", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "GridOpened", typeof(void), new Type[] {
                            typeof(int),
                            typeof(string),
                            typeof(int),
                            typeof(bool)});
                }
            }
            
            /// <summary>
            /// Type-wide LayerAdded with the object and one int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int> LayerAddedInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerAdded", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "LayerAdded", typeof(void), new Type[] {
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide LayerProjectionIsEmpty: the object, an int, and a tkMwBoolean by
            /// reference.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, int, MapWinGIS.tkMwBoolean> LayerProjectionIsEmptyInt32tkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerProjectionIsEmpty", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "LayerProjectionIsEmpty", typeof(void), new Type[] {
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide LayerRemoved with the object, an int and a bool.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, bool> LayerRemovedInt32Boolean
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerRemoved", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "LayerRemoved", typeof(void), new Type[] {
                            typeof(int),
                            typeof(bool)});
                }
            }
            
            /// <summary>
            /// Type-wide LayerReprojectedIncomplete with the object and three ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int, int> LayerReprojectedIncompleteInt32Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerReprojectedIncomplete", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "LayerReprojectedIncomplete", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide LayerReprojected with the object, an int and a bool, the same shape as
            /// LayerRemoved.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, bool> LayerReprojectedInt32Boolean
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("LayerReprojected", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "LayerReprojected", typeof(void), new Type[] {
                            typeof(int),
                            typeof(bool)});
                }
            }
            
            /// <summary>
            /// Type-wide MapState with the object and one int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int> MapStateInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MapState", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "MapState", typeof(void), new Type[] {
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide MeasuringChanged with the object and a tkMeasuringAction.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, MapWinGIS.tkMeasuringAction> MeasuringChangedtkMeasuringAction
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MeasuringChanged", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "MeasuringChanged", typeof(void), new Type[] {
                            typeof(global::MapWinGIS.tkMeasuringAction)});
                }
            }
            
            /// <summary>
            /// Type-wide MouseDown: the object, two shorts and two ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, short, short, int, int> MouseDownInt16Int16Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MouseDown", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "MouseDown", typeof(void), new Type[] {
                            typeof(short),
                            typeof(short),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide MouseMove with the same short, short, int, int parameters.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, short, short, int, int> MouseMoveInt16Int16Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MouseMove", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "MouseMove", typeof(void), new Type[] {
                            typeof(short),
                            typeof(short),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide MouseUp with the same short, short, int, int parameters.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, short, short, int, int> MouseUpInt16Int16Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("MouseUp", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "MouseUp", typeof(void), new Type[] {
                            typeof(short),
                            typeof(short),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide OnDrawBackBuffer2 with the object and five ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int, int> OnDrawBackBuffer2Int32Int32Int32Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("OnDrawBackBuffer2", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "OnDrawBackBuffer2", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide OnDrawBackBuffer with the object and one int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int> OnDrawBackBufferInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("OnDrawBackBuffer", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "OnDrawBackBuffer", typeof(void), new Type[] {
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide ProjectionChanged, with the object as the only argument.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster> ProjectionChanged
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ProjectionChanged", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ProjectionChanged", typeof(void), new Type[0]);
                }
            }
            
            /// <summary>
            /// Type-wide ProjectionMismatch: the object, an int by value, then two tkMwBoolean
            /// values by reference.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<AxMapWinGIS.AxMapEventMulticaster, int, MapWinGIS.tkMwBoolean, MapWinGIS.tkMwBoolean> ProjectionMismatchInt32tkMwBooleanReftkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ProjectionMismatch", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ProjectionMismatch", typeof(void), new Type[] {
                            typeof(int),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType(),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide SelectBoxDrag with the object and four ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int> SelectBoxDragInt32Int32Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SelectBoxDrag", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "SelectBoxDrag", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide SelectBoxFinal with the object and four ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int, int, int> SelectBoxFinalInt32Int32Int32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SelectBoxFinal", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "SelectBoxFinal", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide SelectionChanged with the object and one int.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int> SelectionChangedInt32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SelectionChanged", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "SelectionChanged", typeof(void), new Type[] {
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide ShapeHighlighted with the object and two ints.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int> ShapeHighlightedInt32Int32
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ShapeHighlighted", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ShapeHighlighted", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int)});
                }
            }
            
            /// <summary>
            /// Type-wide ShapeIdentified: the object, two ints and two doubles.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, int, int, double, double> ShapeIdentifiedInt32Int32DoubleDouble
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ShapeIdentified", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ShapeIdentified", typeof(void), new Type[] {
                            typeof(int),
                            typeof(int),
                            typeof(double),
                            typeof(double)});
                }
            }
            
            /// <summary>
            /// Type-wide ShapeValidationFailed with the object and one string.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, string> ShapeValidationFailedString
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ShapeValidationFailed", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ShapeValidationFailed", typeof(void), new Type[] {
                            typeof(string)});
                }
            }
            
            /// <summary>
            /// Type-wide SnapPointFound: the object, two doubles by value, then two doubles by
            /// reference that the delegate can overwrite for the caller.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefRefAction<AxMapWinGIS.AxMapEventMulticaster, double, double, double, double> SnapPointFoundDoubleDoubleDoubleRefDoubleRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SnapPointFound", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "SnapPointFound", typeof(void), new Type[] {
                            typeof(double),
                            typeof(double),
                            typeof(double).MakeByRefType(),
                            typeof(double).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// SnapPointRequested is likewise offered only through AllInstances here. After the
            /// object, its delegate takes two doubles by value, then two doubles and two
            /// tkMwBoolean values by reference, matching the six-entry Type list, where the last
            /// four entries carry MakeByRefType. All four ref values the delegate assigns return to
            /// the caller.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref3Ref4Ref5Ref6Action7<AxMapWinGIS.AxMapEventMulticaster, double, double, double, double, MapWinGIS.tkMwBoolean, MapWinGIS.tkMwBoolean> SnapPointRequestedDoubleDoubleDoubleRefDoubleReftkMwBooleanReftkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("SnapPointRequested", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "SnapPointRequested", typeof(void), new Type[] {
                            typeof(double),
                            typeof(double),
                            typeof(double).MakeByRefType(),
                            typeof(double).MakeByRefType(),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType(),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide TilesLoaded: the object, a bool, a string and a bool.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, bool, string, bool> TilesLoadedBooleanStringBoolean
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("TilesLoaded", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "TilesLoaded", typeof(void), new Type[] {
                            typeof(bool),
                            typeof(string),
                            typeof(bool)});
                }
            }
            
            /// <summary>
            /// Type-wide UndoListChanged, with the object as the only argument.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster> UndoListChanged
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("UndoListChanged", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "UndoListChanged", typeof(void), new Type[0]);
                }
            }
            
            /// <summary>
            /// Type-wide ValidateShape: the object, an int, a Shape reference passed by value, and
            /// a tkMwBoolean by reference.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.RefAction<AxMapWinGIS.AxMapEventMulticaster, int, MapWinGIS.Shape, MapWinGIS.tkMwBoolean> ValidateShapeInt32ShapetkMwBooleanRef
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("ValidateShape", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "ValidateShape", typeof(void), new Type[] {
                            typeof(int),
                            typeof(global::MapWinGIS.Shape),
                            typeof(global::MapWinGIS.tkMwBoolean).MakeByRefType()});
                }
            }
            
            /// <summary>
            /// Type-wide VertexAdded with the object and two doubles by value.
            /// </summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<AxMapWinGIS.AxMapEventMulticaster, double, double> VertexAddedDoubleDouble
            {
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("VertexAdded", 20)]
                set {
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMapEventMulticaster), null, "VertexAdded", typeof(void), new Type[] {
                            typeof(double),
                            typeof(double)});
                }
            }
        }
    }
}
