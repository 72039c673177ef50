/*
 * Intercepts each AxMap drawing overload shown here so that a test can watch, replace or pass
 * through the call. Every override follows the same chain. First, if an instance observer is set,
 * it reports the call and its arguments to it. Then it runs the delegate field named after that
 * overload's parameter types. Only when that delegate is null does it either call the real AxMap
 * method (when ___callBase is true) or let the stub's instance behavior decide the outcome.
 * Overloads with ref point arrays also let the behavior assign those ref arguments before
 * finishing.
 */
namespace AxMapWinGIS.Fakes
{
    /// <summary>
    /// Stub type of AxMapWinGIS.AxMap
    /// </summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS.AxMap>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
    {
        /// <summary>
        /// Worked case: with DrawCircleExInt32DoubleDoubleDoubleUInt32Boolean set, DrawCircleEx(3,
        /// 10.0, 20.0, 5.0, color, true) reports all six arguments to the observer, runs the
        /// delegate with the same six values and returns, so neither the base control nor the
        /// behavior is touched.
        /// </summary>
        public override void DrawCircleEx(int layerHandle, double x, double y, double pixelRadius, uint color, bool fill)
        {
            // The observer is read once into a local, so the null check and the Enter call use the
            // same instance even if the property is reassigned between them.
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // Enter receives the overload as a typed delegate along with the boxed arguments, so
            // an observer can tell this six-argument overload apart from the seven-argument one by
            // its delegate signature.
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, uint, bool>(this.DrawCircleEx),
                    layerHandle, x, y, pixelRadius, color, fill);

            // A set delegate takes precedence over ___callBase: when both are set, the base method
            // never runs. The return right after the call keeps the base or behavior path from
            // also running.
            var fallback = DrawCircleExInt32DoubleDoubleDoubleUInt32Boolean;
            if (fallback != null)
            { fallback(layerHandle, x, y, pixelRadius, color, fill); return; }

            // With no delegate, ___callBase chooses between the real drawing call and the instance
            // behavior, which handles a void result; the observer has already been notified on
            // every path.
            if (this.___callBase)
            {
                base.DrawCircleEx(layerHandle, x, y, pixelRadius, color, fill);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawCircleEx");
            }
        }

        /// <summary>
        /// This alpha overload has its own delegate field, so setting the six-argument field does
        /// not intercept calls that pass alpha, and the reverse also holds.
        /// </summary>
        public override void DrawCircleEx(int layerHandle, double x, double y, double pixelRadius, uint color, bool fill, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, uint, bool, byte>(this.DrawCircleEx),
                    layerHandle, x, y, pixelRadius, color, fill, alpha);

            var fallback = DrawCircleExInt32DoubleDoubleDoubleUInt32BooleanByte;
            if (fallback != null)
            { fallback(layerHandle, x, y, pixelRadius, color, fill, alpha); return; }

            // Both DrawCircleEx overloads pass the same name to the behavior, so the behavior
            // cannot tell them apart by that string alone; only the observer's delegate carries
            // the full signature.
            if (this.___callBase)
            {
                base.DrawCircleEx(layerHandle, x, y, pixelRadius, color, fill, alpha);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawCircleEx");
            }
        }

        /// <summary>
        /// Returns an int from whichever path runs: the delegate's return value, the base method's
        /// result, or the value the instance behavior produces.
        /// </summary>
        public override int DrawLabel(string text, double x, double y, double rotation)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<string, double, double, double, int>(this.DrawLabel),
                    text, x, y, rotation);

            // When the delegate is set, its return value goes straight back to the caller and the
            // base DrawLabel is not called.
            var fallback = DrawLabelStringDoubleDoubleDouble;
            if (fallback != null)
			{ return fallback(text, x, y, rotation); }

            if (this.___callBase)
            {
                // Call-through hands back the real control's result unchanged.
                return base.DrawLabel(text, x, y, rotation);
            }
            else
            {
                // Without a delegate or call-through, the behavior supplies the int, keyed by the
                // stub type and the name DrawLabel; the value depends on which behavior the stub
                // has.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<
                    global::AxMapWinGIS.Fakes.StubAxMap, int>(this, "DrawLabel");
            }
        }

        /// <summary>
        /// Same chain as DrawLabel with a leading drawHandle; the handle is only forwarded and
        /// never checked, so any int, including zero or a negative one, reaches the delegate or
        /// base unchanged.
        /// </summary>
        public override int DrawLabelEx(int drawHandle, string text, double x, double y, double rotation)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<int, string, double, double, double, int>(this.DrawLabelEx),
                    drawHandle, text, x, y, rotation);

            // The delegate receives drawHandle first, in the same argument order as this override.
            var fallback = DrawLabelExInt32StringDoubleDoubleDouble;
            if (fallback != null)
			{ return fallback(drawHandle, text, x, y, rotation); }

            if (this.___callBase)
            {
                // Call-through passes drawHandle and text as given, so a null text goes to the
                // base method untouched.
                return base.DrawLabelEx(drawHandle, text, x, y, rotation);
            }
            else
            {
                // The behavior's result is keyed by the name DrawLabelEx, separately from
                // DrawLabel.
                return ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.Result<
                    global::AxMapWinGIS.Fakes.StubAxMap, int>(this, "DrawLabelEx");
            }
        }

        /// <summary>
        /// Draws a line between two points with no layer handle; like every override here, it does
        /// nothing with the coordinates beyond passing them along.
        /// </summary>
        public override void DrawLine(double x1, double y1, double x2, double y2, int pixelWidth, uint color)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double, double, double, int, uint>(this.DrawLine),
                    x1, y1, x2, y2, pixelWidth, color);

            // A delegate set for this six-argument signature has no effect on the alpha overload
            // below.
            var fallback = DrawLineDoubleDoubleDoubleDoubleInt32UInt32;
            if (fallback != null)
            { fallback(x1, y1, x2, y2, pixelWidth, color); return; }

            if (this.___callBase)
            {
                // Call-through forwards the arguments in the same order they arrived.
                base.DrawLine(x1, y1, x2, y2, pixelWidth, color);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawLine");
            }
        }

        /// <summary>
        /// Alpha variant of DrawLine; its observer delegate type has seven parameters, ending in
        /// byte.
        /// </summary>
        public override void DrawLine(double x1, double y1, double x2, double y2, int pixelWidth, uint color, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double, double, double, int, uint, byte>(this.DrawLine),
                    x1, y1, x2, y2, pixelWidth, color, alpha);

            // Set this field, not the six-argument one, to intercept calls that include alpha.
            var fallback = DrawLineDoubleDoubleDoubleDoubleInt32UInt32Byte;
            if (fallback != null)
            { fallback(x1, y1, x2, y2, pixelWidth, color, alpha); return; }

            if (this.___callBase)
            {
                // The alpha byte reaches the base method as given, whatever its value.
                base.DrawLine(x1, y1, x2, y2, pixelWidth, color, alpha);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawLine");
            }
        }

        /// <summary>
        /// Layer-scoped line drawing; layerHandle comes first in the delegate, the observer
        /// arguments and the base call.
        /// </summary>
        public override void DrawLineEx(int layerHandle, double x1, double y1, double x2, double y2, int pixelWidth, uint color)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, double, int, uint>(this.DrawLineEx),
                    layerHandle, x1, y1, x2, y2, pixelWidth, color);

            // The delegate receives layerHandle before the coordinates, matching the override's
            // parameter order.
            var fallback = DrawLineExInt32DoubleDoubleDoubleDoubleInt32UInt32;
            if (fallback != null)
            { fallback(layerHandle, x1, y1, x2, y2, pixelWidth, color); return; }

            if (this.___callBase)
            {
                base.DrawLineEx(layerHandle, x1, y1, x2, y2, pixelWidth, color);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawLineEx");
            }
        }

        /// <summary>
        /// Alpha variant of DrawLineEx with eight parameters, following the same precedence:
        /// delegate, then call-through, then behavior.
        /// </summary>
        public override void DrawLineEx(int layerHandle, double x1, double y1, double x2, double y2, int pixelWidth, uint color, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, double, int, uint, byte>(this.DrawLineEx),
                    layerHandle, x1, y1, x2, y2, pixelWidth, color, alpha);

            // This field is separate from the seven-argument DrawLineEx field.
            var fallback = DrawLineExInt32DoubleDoubleDoubleDoubleInt32UInt32Byte;
            if (fallback != null)
            { fallback(layerHandle, x1, y1, x2, y2, pixelWidth, color, alpha); return; }

            if (this.___callBase)
            {
                base.DrawLineEx(layerHandle, x1, y1, x2, y2, pixelWidth, color, alpha);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawLineEx");
            }
        }

        /// <summary>
        /// Point drawing without a layer handle; pixelSize and color are forwarded without any
        /// range check.
        /// </summary>
        public override void DrawPoint(double x, double y, int pixelSize, uint color)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double, int, uint>(this.DrawPoint),
                    x, y, pixelSize, color);

            // If the delegate is set, it alone handles the call.
            var fallback = DrawPointDoubleDoubleInt32UInt32;
            if (fallback != null)
            { fallback(x, y, pixelSize, color); return; }

            if (this.___callBase)
            {
                base.DrawPoint(x, y, pixelSize, color);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPoint");
            }
        }

        /// <summary>
        /// Alpha variant of DrawPoint with its own five-argument delegate field.
        /// </summary>
        public override void DrawPoint(double x, double y, int pixelSize, uint color, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double, int, uint, byte>(this.DrawPoint),
                    x, y, pixelSize, color, alpha);

            // Setting this field intercepts only calls that pass alpha.
            var fallback = DrawPointDoubleDoubleInt32UInt32Byte;
            if (fallback != null)
            { fallback(x, y, pixelSize, color, alpha); return; }

            if (this.___callBase)
            {
                base.DrawPoint(x, y, pixelSize, color, alpha);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPoint");
            }
        }

        /// <summary>
        /// Layer-scoped point drawing; layerHandle comes first in every forwarding call.
        /// </summary>
        public override void DrawPointEx(int layerHandle, double x, double y, int pixelSize, uint color)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, int, uint>(this.DrawPointEx),
                    layerHandle, x, y, pixelSize, color);

            // The delegate receives layerHandle, x, y, pixelSize and color in that order.
            var fallback = DrawPointExInt32DoubleDoubleInt32UInt32;
            if (fallback != null)
            { fallback(layerHandle, x, y, pixelSize, color); return; }

            if (this.___callBase)
            {
                base.DrawPointEx(layerHandle, x, y, pixelSize, color);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPointEx");
            }
        }

        /// <summary>
        /// Alpha variant of DrawPointEx, completing the point overloads with the same three-way
        /// precedence.
        /// </summary>
        public override void DrawPointEx(int layerHandle, double x, double y, int pixelSize, uint color, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, int, uint, byte>(this.DrawPointEx),
                    layerHandle, x, y, pixelSize, color, alpha);

            // Separate from the five-argument DrawPointEx field.
            var fallback = DrawPointExInt32DoubleDoubleInt32UInt32Byte;
            if (fallback != null)
            { fallback(layerHandle, x, y, pixelSize, color, alpha); return; }

            if (this.___callBase)
            {
                base.DrawPointEx(layerHandle, x, y, pixelSize, color, alpha);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPointEx");
            }
        }

        /// <summary>
        /// Unlike the overloads above, xPoints and yPoints are ref, so the delegate, the base
        /// method or the behavior may each replace the caller's arrays before the call returns.
        /// </summary>
        public override void DrawPolygon(ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The observer gets xPoints and yPoints by value at entry, so it records the arrays as
            // they were passed in, not any values assigned later on this path.
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action5<object, object, int, uint, bool>(this.DrawPolygon),
                    xPoints, yPoints, numPoints, color, fill);

            // The delegate is called with the ref slots, so an array it assigns becomes the
            // caller's xPoints or yPoints.
            var fallback = DrawPolygonObjectRefObjectRefInt32UInt32Boolean;
            if (fallback != null)
            { fallback(ref xPoints, ref yPoints, numPoints, color, fill); return; }

            if (this.___callBase)
            {
                // Call-through also passes both arrays by ref, so any values the real control
                // writes back reach the caller.
                base.DrawPolygon(ref xPoints, ref yPoints, numPoints, color, fill);
            }
            else
            {
                // The behavior is read once and used for both ref arguments and the final void
                // result.
                var behavior = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior;
                // The key joins the method name and the parameter name, so the behavior can give
                // xPoints and yPoints different values.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygon.xPoints", ref xPoints);
                // yPoints is handled after xPoints; the two are set independently of each other.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygon.yPoints", ref yPoints);
                // VoidResult runs only after both ref arguments are settled, so anything already
                // assigned to them stays in the caller's variables even if this call throws.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPolygon");
            }
        }

        /// <summary>
        /// Alpha variant of DrawPolygon, with the same ref handling and its own delegate field.
        /// </summary>
        public override void DrawPolygon(ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The observer again sees both arrays as they were on entry, plus the alpha value.
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref0Ref1Action6<object, object, int, uint, bool, byte>(this.DrawPolygon),
                    xPoints, yPoints, numPoints, color, fill, alpha);

            // Only this field intercepts DrawPolygon calls that pass alpha.
            var fallback = DrawPolygonObjectRefObjectRefInt32UInt32BooleanByte;
            if (fallback != null)
            { fallback(ref xPoints, ref yPoints, numPoints, color, fill, alpha); return; }

            if (this.___callBase)
            {
                base.DrawPolygon(ref xPoints, ref yPoints, numPoints, color, fill, alpha);
            }
            else
            {
                // The behavior path uses the same keys as the overload without alpha, so a value
                // set for DrawPolygon.xPoints applies to both overloads.
                var behavior = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior;
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygon.xPoints", ref xPoints);
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygon.yPoints", ref yPoints);
                // The void result comes last, after both ref arguments are settled.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPolygon");
            }
        }

        /// <summary>
        /// Layer-scoped polygon drawing: layerHandle comes first and is passed by value, while the
        /// two point arrays that follow are ref.
        /// </summary>
        public override void DrawPolygonEx(int layerHandle, ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            // The observer delegate type matches this signature, with layerHandle first and the
            // arrays as its ref parameters.
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action6<int, object, object, int, uint, bool>(this.DrawPolygonEx),
                    layerHandle, xPoints, yPoints, numPoints, color, fill);

            // The delegate gets layerHandle by value and both arrays by ref.
            var fallback = DrawPolygonExInt32ObjectRefObjectRefInt32UInt32Boolean;
            if (fallback != null)
            { fallback(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill); return; }

            if (this.___callBase)
            {
                // Call-through passes both arrays by ref, so values written back by the real
                // control reach the caller.
                base.DrawPolygonEx(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill);
            }
            else
            {
                // The behavior keys for this overload use the prefix DrawPolygonEx, separately
                // from DrawPolygon.
                var behavior = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior;
                // Sets xPoints from the behavior before yPoints, using the same per-parameter
                // keys.
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygonEx.xPoints", ref xPoints);
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygonEx.yPoints", ref yPoints);
                // The void result is resolved only after both ref arguments.
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPolygonEx");
            }
        }

        /// <summary>
        /// Alpha variant of DrawPolygonEx; its delegate type has seven parameters, ending in byte.
        /// </summary>
        public override void DrawPolygonEx(int layerHandle, ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates.Ref1Ref2Action7<int, object, object, int, uint, bool, byte>(this.DrawPolygonEx),
                    layerHandle, xPoints, yPoints, numPoints, color, fill, alpha);

            // This field intercepts only the alpha overload of DrawPolygonEx.
            var fallback = DrawPolygonExInt32ObjectRefObjectRefInt32UInt32BooleanByte;
            if (fallback != null)
            { fallback(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill, alpha); return; }

            if (this.___callBase)
            {
                base.DrawPolygonEx(layerHandle, ref xPoints, ref yPoints, numPoints, color, fill, alpha);
            }
            else
            {
                // Shares the DrawPolygonEx.xPoints and DrawPolygonEx.yPoints keys with the
                // overload without alpha.
                var behavior = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior;
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygonEx.xPoints", ref xPoints);
                behavior.ValueAtEnterAndReturn<global::AxMapWinGIS.Fakes.StubAxMap, object>(this, "DrawPolygonEx.yPoints", ref yPoints);
                behavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawPolygonEx");
            }
        }

        /// <summary>
        /// Circle drawing with an outline width of type short; the width is forwarded whatever its
        /// value, including zero or a negative one.
        /// </summary>
        public override void DrawWideCircle(double x, double y, double pixelRadius, uint color, bool fill, short width)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double, double, uint, bool, short>(this.DrawWideCircle),
                    x, y, pixelRadius, color, fill, width);

            // The delegate field name ends in Int16 for the short width parameter.
            var fallback = DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16;
            if (fallback != null)
            { fallback(x, y, pixelRadius, color, fill, width); return; }

            if (this.___callBase)
            {
                // Call-through forwards the width unchanged to the real control.
                base.DrawWideCircle(x, y, pixelRadius, color, fill, width);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawWideCircle");
            }
        }

        /// <summary>
        /// Alpha variant of DrawWideCircle, with seven parameters and its own delegate field.
        /// </summary>
        public override void DrawWideCircle(double x, double y, double pixelRadius, uint color, bool fill, short width, byte alpha)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<double, double, double, uint, bool, short, byte>(this.DrawWideCircle),
                    x, y, pixelRadius, color, fill, width, alpha);

            // Setting this field leaves the six-argument DrawWideCircle calls unaffected.
            var fallback = DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16Byte;
            if (fallback != null)
            { fallback(x, y, pixelRadius, color, fill, width, alpha); return; }

            if (this.___callBase)
            {
                base.DrawWideCircle(x, y, pixelRadius, color, fill, width, alpha);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawWideCircle");
            }
        }

        /// <summary>
        /// Layer-scoped wide circle: layerHandle comes first, and the last parameter is named
        /// outlineWidth rather than width.
        /// </summary>
        public override void DrawWideCircleEx(int layerHandle, double x, double y, double radius, uint color, bool fill, short outlineWidth)
        {
            var call = ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable)this).InstanceObserver;
            if (call != null)
                call.Enter(typeof(global::AxMapWinGIS.AxMap), new global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<int, double, double, double, uint, bool, short>(this.DrawWideCircleEx),
                    layerHandle, x, y, radius, color, fill, outlineWidth);

            // The delegate receives all seven arguments in the override's order, from layerHandle
            // to outlineWidth.
            var fallback = DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16;
            if (fallback != null)
            { fallback(layerHandle, x, y, radius, color, fill, outlineWidth); return; }

            if (this.___callBase)
            {
                // Call-through passes the radius and outlineWidth to the base method unchanged;
                // without call-through, the behavior ends the call, as in the other void
                // overloads.
                base.DrawWideCircleEx(layerHandle, x, y, radius, color, fill, outlineWidth);
            }
            else
            {
                ((global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub)this).InstanceBehavior.VoidResult<global::AxMapWinGIS.Fakes.StubAxMap>(
                    this, "DrawWideCircleEx");
            }
        }
    }
}
