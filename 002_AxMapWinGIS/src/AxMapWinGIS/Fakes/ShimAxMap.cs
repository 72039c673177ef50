/*
 * Lets a test replace, one AxMap object at a time, the behaviour of its property accessors, its
 * DblClick event accessors and its drawing, projection and deserialization methods with delegates
 * the test supplies. Each write-only property takes a delegate without the AxMap receiver and
 * widens it with Uncurrify into one whose first argument is the map. It then hands it to
 * ShimRuntime with the target type, this shim's Instance, the member name, the return type and the
 * exact parameter types. Name plus type array is what selects the member, so overloads that share
 * a name are told apart only by that array. Assigning a property is the whole registration step,
 * and no state is kept here beyond what ShimBase holds.
 */
using System;
using System.Drawing;
using MapWinGIS;
using Microsoft.QualityTools.Testing.Fakes.Shims;
using Microsoft.QualityTools.Testing.Fakes;

namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// Shim class for AxMapWinGIS.AxMap.
    /// </summary>
    public partial class ShimAxMap : ShimBase<AxMap>
    {
        /// <summary>
        /// Getters are matched as get_ plus the property name, with a return type equal to the
        /// property type and an empty parameter array. Once assigned, the delegate runs in place of
        /// the real getter when CursorMode is read on Instance.
        /// </summary>
        public FakesDelegates.Func<tkCursorMode> CursorModeGet
        {
            // The attribute repeats the member name with the flag value 20, which every public
            // member here uses. It must stay in step with the SetShimPublicInstance call below,
            // just as DetachSink pairs 36 with the non-public call.
            [ShimMethod("get_CursorMode", 20)]
            set
            {
                // Uncurrify<AxMap, tkCursorMode> turns the Func<tkCursorMode> into a Func<AxMap,
                // tkCursorMode>, so the runtime can pass the receiving map first while the test's
                // delegate never sees it.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkCursorMode>(), typeof(AxMap), Instance, "get_CursorMode", typeof(tkCursorMode), new Type[0]);
            }
        }

        /// <summary>
        /// Setters are matched as set_ plus the name, with return type void and a single parameter
        /// of the property type. The assigned value arrives as the delegate's only argument.
        /// </summary>
        public FakesDelegates.Action<tkCursorMode> CursorModeSettkCursorMode
        {
            [ShimMethod("set_CursorMode", 20)]
            set
            {
                // The return type must be typeof(void) for a setter, because passing the property
                // type here would describe a signature the setter does not have.
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkCursorMode>(), typeof(AxMap), Instance, "set_CursorMode",
                    typeof(void), new[] { typeof(tkCursorMode) });
            }
        }

        /// <summary>
        /// Only getter shims are offered for the undo count and the redo count below, so a test can
        /// hand back any count it needs without touching the control's history.
        /// </summary>
        public FakesDelegates.Func<int> ExtentHistoryUndoCountGet
        {
            [ShimMethod("get_ExtentHistoryUndoCount", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(AxMap), Instance, "get_ExtentHistoryUndoCount", typeof(int), new Type[0]);
            }
        }

        public FakesDelegates.Func<int> ExtentHistoryRedoCountGet
        {
            [ShimMethod("get_ExtentHistoryRedoCount", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(AxMap), Instance, "get_ExtentHistoryRedoCount", typeof(int), new Type[0]);
            }
        }

        /// <summary>
        /// CurrentScale's getter and setter are separate registrations. Shimming only this getter
        /// leaves assignments going to the real control, and the reverse holds for the setter shim
        /// further down.
        /// </summary>
        public FakesDelegates.Func<double> CurrentScaleGet
        {
            [ShimMethod("get_CurrentScale", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double>(), typeof(AxMap), Instance, "get_CurrentScale", typeof(double), new Type[0]);
            }
        }

        /// <summary>
        /// The zoom getter returns int, so typeof(int) is both the Uncurrify result type and the
        /// return type passed to the runtime.
        /// </summary>
        public FakesDelegates.Func<int> CurrentZoomGet
        {
            [ShimMethod("get_CurrentZoom", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(AxMap), Instance, "get_CurrentZoom", typeof(int), new Type[0]);
            }
        }

        /// <summary>
        /// The Int32 suffix mirrors the parameter array below. The delegate's generic argument and
        /// that array have to name the same type, or the registration describes a different setter
        /// than the one declared.
        /// </summary>
        public FakesDelegates.Action<int> CurrentZoomSetInt32
        {
            [ShimMethod("set_CurrentZoom", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(AxMap), Instance, "set_CurrentZoom",
                    typeof(void), new[] { typeof(int) });
            }
        }

        /// <summary>
        /// The setter for the scale pairs with the CurrentScale getter shim above. The assigned
        /// double is the delegate's only argument.
        /// </summary>
        public FakesDelegates.Action<double> CurrentScaleSetDouble
        {
            [ShimMethod("set_CurrentScale", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double>(), typeof(AxMap), Instance, "set_CurrentScale",
                    typeof(void), new[] { typeof(double) });
            }
        }

        /// <summary>
        /// Only the setter of CtlbackColor is shimmed, so reads still reach the real control. A
        /// test that sets the colour through this shim must record the value itself to check it
        /// later.
        /// </summary>
        public FakesDelegates.Action<Color> CtlbackColorSetColor
        {
            [ShimMethod("set_CtlbackColor", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, Color>(), typeof(AxMap), Instance, "set_CtlbackColor",
                    typeof(void), new[] { typeof(Color) });
            }
        }

        /// <summary>
        /// Detours event subscription: map.DblClick += handler calls add_DblClick, so the delegate
        /// receives the handler in place of the control storing it. A test can keep the handler and
        /// call it itself.
        /// </summary>
        public FakesDelegates.Action<EventHandler> DblClickAddEventHandler
        {
            [ShimMethod("add_DblClick", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, EventHandler>(), typeof(AxMap), Instance, "add_DblClick",
                    typeof(void), new[] { typeof(EventHandler) });
            }
        }

        /// <summary>
        /// Pairs with the add shim above. Detouring only one of the two accessors leaves the other
        /// working against the real control.
        /// </summary>
        public FakesDelegates.Action<EventHandler> DblClickRemoveEventHandler
        {
            [ShimMethod("remove_DblClick", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, EventHandler>(), typeof(AxMap), Instance, "remove_DblClick",
                    typeof(void), new[] { typeof(EventHandler) });
            }
        }

        /// <summary>
        /// A plain bool getter, matched by name, return type bool and no parameters.
        /// </summary>
        public FakesDelegates.Func<bool> DisableWaitCursorGet
        {
            [ShimMethod("get_DisableWaitCursor", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(AxMap), Instance, "get_DisableWaitCursor", typeof(bool), new Type[0]);
            }
        }

        /// <summary>
        /// The bool being assigned is handed to the delegate, and the real setter is not reached
        /// while this detour is in place.
        /// </summary>
        public FakesDelegates.Action<bool> DisableWaitCursorSetBoolean
        {
            [ShimMethod("set_DisableWaitCursor", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, bool>(), typeof(AxMap), Instance, "set_DisableWaitCursor",
                    typeof(void), new[] { typeof(bool) });
            }
        }

        /// <summary>
        /// RefRefFunc describes a bool function whose last two parameters are by reference.
        /// MakeByRefType on the last two entries of the type array is what makes this match, since
        /// plain typeof(double) there describes another signature. The delegate writes the two
        /// results through the references, so a test can, for example, set them to 10 and 20 and
        /// return true for any input.
        /// </summary>
        public FakesDelegates.RefRefFunc<double, double, double, double, bool> DegreesToProjDoubleDoubleDoubleRefDoubleRef
        {
            [ShimMethod("DegreesToProj", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, double, bool>(), typeof(AxMap), Instance, "DegreesToProj",
                    typeof(bool), new[] { typeof(double), typeof(double), typeof(double).MakeByRefType(),
                    typeof(double).MakeByRefType() });
            }
        }

        /// <summary>
        /// Same shape as the projection shim above: two input doubles, two by-reference output
        /// doubles and a bool result, each keeping its place in the array.
        /// </summary>
        public FakesDelegates.RefRefFunc<double, double, double, double, bool> DegreesToPixelDoubleDoubleDoubleRefDoubleRef
        {
            [ShimMethod("DegreesToPixel", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, double, bool>(), typeof(AxMap), Instance, "DegreesToPixel",
                    typeof(bool), new[] { typeof(double), typeof(double), typeof(double).MakeByRefType(),
                    typeof(double).MakeByRefType() });
            }
        }

        /// <summary>
        /// Three int arguments in order. The array holds three typeof(int) entries to match the
        /// three generic arguments.
        /// </summary>
        public FakesDelegates.Action<int, int, int> DrawBackBufferInt32Int32Int32
        {
            [ShimMethod("DrawBackBuffer", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, int, int>(), typeof(AxMap), Instance, "DrawBackBuffer",
                    typeof(void), new[] { typeof(int), typeof(int), typeof(int) });
            }
        }

        /// <summary>
        /// DetachSink is not public, so it is registered through SetShimNonPublicInstance with
        /// attribute flag 36 instead of 20. Uncurrify&lt;AxMap&gt; turns the parameterless Action
        /// into an Action&lt;AxMap&gt; that takes only the receiver.
        /// </summary>
        public FakesDelegates.Action DetachSink
        {
            [ShimMethod("DetachSink", 36)]
            set
            {
                ShimRuntime.SetShimNonPublicInstance(value.Uncurrify<AxMap>(), typeof(AxMap), Instance, "DetachSink",
                    typeof(void), new Type[0]);
            }
        }

        /// <summary>
        /// DrawCircle has two shimmed overloads that differ only by a trailing byte. Each needs its
        /// own property because the type array picks the overload, and shimming one leaves calls to
        /// the other untouched.
        /// </summary>
        public FakesDelegates.Action<double, double, double, uint, bool> DrawCircleDoubleDoubleDoubleUInt32Boolean
        {
            [ShimMethod("DrawCircle", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, uint, bool>(), typeof(AxMap), Instance, "DrawCircle", typeof(void),
                    new[] { typeof(double), typeof(double), typeof(double), typeof(uint), typeof(bool) });
            }
        }

        /// <summary>
        /// The extra byte sits last in the type array, the same position it takes among the
        /// delegate's generic arguments after the receiver.
        /// </summary>
        public FakesDelegates.Action<double, double, double, uint, bool, byte> DrawCircleDoubleDoubleDoubleUInt32BooleanByte
        {
            [ShimMethod("DrawCircle", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, uint, bool, byte>(), typeof(AxMap), Instance, "DrawCircle", typeof(void),
                    new[] { typeof(double), typeof(double), typeof(double), typeof(uint), typeof(bool), typeof(byte) });
            }
        }

        /// <summary>
        /// The Ex variants put an int before the coordinates, so that int leads both the delegate's
        /// type arguments and the type array.
        /// </summary>
        public FakesDelegates.Action<int, double, double, double, uint, bool> DrawCircleExInt32DoubleDoubleDoubleUInt32Boolean
        {
            [ShimMethod("DrawCircleEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, double, uint, bool>(), typeof(AxMap), Instance, "DrawCircleEx",
                    typeof(void), new[] { typeof(int), typeof(double), typeof(double), typeof(double), typeof(uint),
                    typeof(bool) });
            }
        }

        /// <summary>
        /// Byte-taking overload of DrawCircleEx. It and the overload above are registered
        /// independently under the same name.
        /// </summary>
        public FakesDelegates.Action<int, double, double, double, uint, bool, byte> DrawCircleExInt32DoubleDoubleDoubleUInt32BooleanByte
        {
            [ShimMethod("DrawCircleEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, double, uint, bool, byte>(), typeof(AxMap), Instance, "DrawCircleEx",
                    typeof(void), new[] { typeof(int), typeof(double), typeof(double), typeof(double), typeof(uint),
                    typeof(bool), typeof(byte) });
            }
        }

        /// <summary>
        /// DrawLabelEx returns int, so the delegate's result becomes the value the caller receives.
        /// typeof(int) as return type is part of the match.
        /// </summary>
        public FakesDelegates.Func<int, string, double, double, double, int> DrawLabelExInt32StringDoubleDoubleDouble
        {
            [ShimMethod("DrawLabelEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, string, double, double, double, int>(), typeof(AxMap), Instance, "DrawLabelEx",
                    typeof(int), new[] { typeof(int), typeof(string), typeof(double), typeof(double), typeof(double) });
            }
        }

        /// <summary>
        /// Matches the four-parameter DrawLabel starting with a string. The overload with the
        /// leading int is handled by the DrawLabelEx property above.
        /// </summary>
        public FakesDelegates.Func<string, double, double, double, int> DrawLabelStringDoubleDoubleDouble
        {
            [ShimMethod("DrawLabel", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, string, double, double, double, int>(), typeof(AxMap), Instance, "DrawLabel",
                    typeof(int), new[] { typeof(string), typeof(double), typeof(double), typeof(double) });
            }
        }

        /// <summary>
        /// Four doubles, then int, then uint. The order in the type array must equal the order of
        /// the generic arguments, since swapping the int and uint would describe another overload.
        /// </summary>
        public FakesDelegates.Action<double, double, double, double, int, uint>
            DrawLineDoubleDoubleDoubleDoubleInt32UInt32
        {
            [ShimMethod("DrawLine", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, double, int, uint>(), typeof(AxMap), Instance, "DrawLine", typeof(void),
                    new[] { typeof(double), typeof(double), typeof(double), typeof(double), typeof(int), typeof(uint) });
            }
        }

        /// <summary>
        /// The byte overload of DrawLine. It adds one trailing typeof(byte) and is otherwise
        /// identical to the property above.
        /// </summary>
        public FakesDelegates.Action<double, double, double, double, int, uint, byte> DrawLineDoubleDoubleDoubleDoubleInt32UInt32Byte
        {
            [ShimMethod("DrawLine", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, double, int, uint, byte>(), typeof(AxMap), Instance, "DrawLine", typeof(void),
                    new[] { typeof(double), typeof(double), typeof(double), typeof(double), typeof(int), typeof(uint),
                    typeof(byte) });
            }
        }

        /// <summary>
        /// Leading int followed by the DrawLine parameters, so the array has seven entries against
        /// the six of DrawLine.
        /// </summary>
        public FakesDelegates.Action<int, double, double, double, double, int, uint> DrawLineExInt32DoubleDoubleDoubleDoubleInt32UInt32
        {
            [ShimMethod("DrawLineEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, double, double, int, uint>(), typeof(AxMap), Instance, "DrawLineEx",
                    typeof(void), new[] { typeof(int), typeof(double), typeof(double), typeof(double), typeof(double),
                    typeof(int), typeof(uint) });
            }
        }

        /// <summary>
        /// Eight-parameter DrawLineEx overload with the trailing byte. Its generic argument list
        /// needs the receiver plus eight types.
        /// </summary>
        public FakesDelegates.Action<int, double, double, double, double, int, uint, byte>
            DrawLineExInt32DoubleDoubleDoubleDoubleInt32UInt32Byte
        {
            [ShimMethod("DrawLineEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, double, double, int, uint, byte>(), typeof(AxMap), Instance, "DrawLineEx", typeof(void),
                    new[] { typeof(int), typeof(double), typeof(double), typeof(double), typeof(double), typeof(int),
                    typeof(uint), typeof(byte) });
            }
        }

        /// <summary>
        /// Two doubles, an int and a uint. The uint parameters here and in the other draw shims use
        /// typeof(uint), so an int there would match nothing declared with uint.
        /// </summary>
        public FakesDelegates.Action<double, double, int, uint> DrawPointDoubleDoubleInt32UInt32
        {
            [ShimMethod("DrawPoint", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, int, uint>(), typeof(AxMap), Instance, "DrawPoint", typeof(void),
                    new[] { typeof(double), typeof(double), typeof(int), typeof(uint) });
            }
        }

        /// <summary>
        /// The byte overload of DrawPoint, distinguished from the property above only by the last
        /// array entry.
        /// </summary>
        public FakesDelegates.Action<double, double, int, uint, byte> DrawPointDoubleDoubleInt32UInt32Byte
        {
            [ShimMethod("DrawPoint", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, int, uint, byte>(), typeof(AxMap), Instance, "DrawPoint", typeof(void),
                    new[] { typeof(double), typeof(double), typeof(int), typeof(uint), typeof(byte) });
            }
        }

        /// <summary>
        /// DrawPointEx takes the leading int ahead of the DrawPoint parameters.
        /// </summary>
        public FakesDelegates.Action<int, double, double, int, uint> DrawPointExInt32DoubleDoubleInt32UInt32
        {
            [ShimMethod("DrawPointEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, int, uint>(), typeof(AxMap), Instance, "DrawPointEx",
                    typeof(void), new[] { typeof(int), typeof(double), typeof(double), typeof(int), typeof(uint) });
            }
        }

        /// <summary>
        /// The byte overload of DrawPointEx, with six parameters in total.
        /// </summary>
        public FakesDelegates.Action<int, double, double, int, uint, byte> DrawPointExInt32DoubleDoubleInt32UInt32Byte
        {
            [ShimMethod("DrawPointEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, int, uint, byte>(), typeof(AxMap), Instance, "DrawPointEx",
                    typeof(void), new[] { typeof(int), typeof(double), typeof(double), typeof(int), typeof(uint), typeof(byte) });
            }
        }

        /// <summary>
        /// DrawWideCircle adds a short after the bool. typeof(short) in the array and short in the
        /// delegate both mean the Int16 in the property name.
        /// </summary>
        public FakesDelegates.Action<double, double, double, uint, bool, short> DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16
        {
            [ShimMethod("DrawWideCircle", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, uint, bool, short>(), typeof(AxMap), Instance, "DrawWideCircle",
                    typeof(void), new[] { typeof(double), typeof(double), typeof(double), typeof(uint), typeof(bool),
                    typeof(short) });
            }
        }

        /// <summary>
        /// Seven-parameter overload ending in short then byte. The two trailing types must keep
        /// that order in both lists.
        /// </summary>
        public FakesDelegates.Action<double, double, double, uint, bool, short, byte>
            DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16Byte
        {
            [ShimMethod("DrawWideCircle", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double, double, double, uint, bool, short, byte>(), typeof(AxMap), Instance, "DrawWideCircle",
                    typeof(void), new[] { typeof(double), typeof(double), typeof(double), typeof(uint), typeof(bool),
                    typeof(short), typeof(byte) });
            }
        }

        /// <summary>
        /// DrawWideCircleEx leads with an int, giving seven parameters before the optional byte.
        /// </summary>
        public FakesDelegates.Action<int, double, double, double, uint, bool, short>
            DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16
        {
            [ShimMethod("DrawWideCircleEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, double, uint, bool, short>(), typeof(AxMap), Instance, "DrawWideCircleEx",
                    typeof(void), new[] { typeof(int), typeof(double), typeof(double), typeof(double), typeof(uint),
                    typeof(bool), typeof(short) });
            }
        }

        /// <summary>
        /// The longest signature in the class: eight parameters plus the receiver passed to
        /// Uncurrify.
        /// </summary>
        public FakesDelegates.Action<int, double, double, double, uint, bool, short, byte>
            DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16Byte
        {
            [ShimMethod("DrawWideCircleEx", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, double, double, double, uint, bool, short, byte>(), typeof(AxMap), Instance, "DrawWideCircleEx",
                    typeof(void), new[] { typeof(int), typeof(double), typeof(double), typeof(double), typeof(uint),
                    typeof(bool), typeof(short), typeof(byte) });
            }
        }

        /// <summary>
        /// Returns bool and takes string, bool, string. The delegate's result is what callers of
        /// DeserializeMapState receive as success or failure.
        /// </summary>
        public FakesDelegates.Func<string, bool, string, bool> DeserializeMapStateStringBooleanString
        {
            [ShimMethod("DeserializeMapState", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, string, bool, string, bool>(), typeof(AxMap), Instance, "DeserializeMapState",
                    typeof(bool), new[] { typeof(string), typeof(bool), typeof(string) });
            }
        }

        /// <summary>
        /// Takes an int and a string and returns bool. Both parameter types and the return type go
        /// into the match.
        /// </summary>
        public FakesDelegates.Func<int, string, bool> DeserializeLayerInt32String
        {
            [ShimMethod("DeserializeLayer", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int, string, bool>(), typeof(AxMap), Instance, "DeserializeLayer",
                    typeof(bool), new[] { typeof(int), typeof(string) });
            }
        }

        /// <summary>
        /// ExtentHistory's getter returns int. Its setter below is a separate detour, so each can
        /// be shimmed alone.
        /// </summary>
        public FakesDelegates.Func<int> ExtentHistoryGet
        {
            [ShimMethod("get_ExtentHistory", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(AxMap), Instance, "get_ExtentHistory", typeof(int), new Type[0]);
            }
        }

        /// <summary>
        /// The int being assigned reaches the delegate as its only argument.
        /// </summary>
        public FakesDelegates.Action<int> ExtentHistorySetInt32
        {
            [ShimMethod("set_ExtentHistory", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, int>(), typeof(AxMap), Instance, "set_ExtentHistory",
                    typeof(void), new[] { typeof(int) });
            }
        }

        /// <summary>
        /// ExtentPad is a double getter, registered with typeof(double) as the return type and no
        /// parameters.
        /// </summary>
        public FakesDelegates.Func<double> ExtentPadGet
        {
            [ShimMethod("get_ExtentPad", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double>(), typeof(AxMap), Instance, "get_ExtentPad", typeof(double), new Type[0]);
            }
        }

        /// <summary>
        /// Counterpart setter for ExtentPad, with void return and a single double parameter.
        /// </summary>
        public FakesDelegates.Action<double> ExtentPadSetDouble
        {
            [ShimMethod("set_ExtentPad", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, double>(), typeof(AxMap), Instance, "set_ExtentPad",
                    typeof(void), new[] { typeof(double) });
            }
        }

        /// <summary>
        /// tkCustomDrawingFlags comes from the MapWinGIS namespace, and the getter returns it
        /// directly, so the delegate must produce a value of that enum type.
        /// </summary>
        public FakesDelegates.Func<tkCustomDrawingFlags> CustomDrawingFlagsGet
        {
            [ShimMethod("get_CustomDrawingFlags", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkCustomDrawingFlags>(), typeof(AxMap), Instance, "get_CustomDrawingFlags", typeof(tkCustomDrawingFlags), new Type[0]);
            }
        }

        /// <summary>
        /// The setter takes the same enum type. The suffix repeats the type name, following the
        /// pattern of the other setter properties.
        /// </summary>
        public FakesDelegates.Action<tkCustomDrawingFlags> CustomDrawingFlagsSettkCustomDrawingFlags
        {
            [ShimMethod("set_CustomDrawingFlags", 20)]
            set
            {
                ShimRuntime.SetShimPublicInstance(value.Uncurrify<AxMap, tkCustomDrawingFlags>(), typeof(AxMap), Instance, "set_CustomDrawingFlags",
                    typeof(void), new[] { typeof(tkCustomDrawingFlags) });
            }
        }
    }
}
