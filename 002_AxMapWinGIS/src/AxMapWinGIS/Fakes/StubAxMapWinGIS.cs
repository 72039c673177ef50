/*
 * Stands in for the AxMap control in tests by overriding its shape-layer setters (line stipple,
 * line width, point colour, size and type, stipple colour and transparency, and the layer's
 * shapefile) so that a test can record or replace each call. Every override follows the same
 * dispatch order. First, an attached observer is told about the call. Next, a delegate assigned by
 * the test handles it. Otherwise the real base setter runs when call-base is switched on. Failing
 * all of those, the instance behavior decides the outcome. None of these setters returns a value,
 * so a handled call simply returns.
 */
namespace AxMapWinGIS.Fakes
{
    using global::AxMapWinGIS;
    using global::System;
    using global::System.Diagnostics;
    using global::Microsoft.QualityTools.Testing.Fakes;
    using global::Microsoft.QualityTools.Testing.Fakes.Stubs;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using global::System.ComponentModel;
    using global::MapWinGIS;
    
    
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : global::AxMapWinGIS.AxMap, IStub<global::AxMapWinGIS.AxMap>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>Sets the stub of Map.set_ShapeLayerLineStipple(Int32 layerHandle, MapWinGIS.tkLineStipple newValue)</summary>
        public override void set_ShapeLayerLineStipple(int layerHandle, global::MapWinGIS.tkLineStipple param0)
        {
            // The observer is read through the IStubObservable interface; when none is attached
            // this step is skipped and the call costs only the null check.
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                // The delegate is bound to this override itself, so the observer receives the
                // stubbed method, not the test's replacement delegate, as the identity of the
                // call.
                FakesDelegates.Action<int, global::MapWinGIS.tkLineStipple> ___observerDelegate = new FakesDelegates.Action<int, global::MapWinGIS.tkLineStipple>(this.set_ShapeLayerLineStipple);
                // The call is reported against the AxMap type rather than StubAxMap, with both
                // arguments in declaration order, and this happens before any handling, so the
                // call is recorded even if the delegate below throws.
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // The delegate field is copied to a local once, so the null check and the invocation
            // use the same reference even if the field is reassigned in between.
            var d = this.ShapeLayerLineStippleSetInt32tkLineStipple;
            if (d != null)
            {
                d(@layerHandle, @param0);
                // Returning here means an assigned delegate always takes priority: the base setter
                // and the instance behavior are not reached.
                return;
            }
            // The call-base flag is consulted only when no delegate is assigned.
            if (this.___callBase)
            {
                // This forwards both arguments unchanged to AxMap's own setter.
                base.set_ShapeLayerLineStipple(@layerHandle, @param0);
                return;
            }
            // With no delegate and call-base off, the method name is handed to the instance
            // behavior, which decides whether the call is ignored or fails.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerLineStipple");
        }

        /// <summary>Sets the stub of Map.set_ShapeLayerLineWidth(Int32 layerHandle, Single newValue)</summary>
        public override void set_ShapeLayerLineWidth(int layerHandle, float param0)
        {
            // Line width follows the same observer, delegate, base and behavior order as the
            // stipple setter above.
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                FakesDelegates.Action<int, float> ___observerDelegate = new FakesDelegates.Action<int, float>(this.set_ShapeLayerLineWidth);
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // The float width reaches the delegate as given; the stub applies no range check, so
            // zero or negative widths pass through.
            var d = this.ShapeLayerLineWidthSetInt32Single;
            if (d != null)
            {
                d(@layerHandle, @param0);
                return;
            }
            if (this.___callBase)
            {
                base.set_ShapeLayerLineWidth(@layerHandle, @param0);
                return;
            }
            // The name string identifies this setter to the behavior and must match the method for
            // its messages to be meaningful.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerLineWidth");
        }

        /// <summary>Sets the stub of Map.set_ShapeLayerPointColor(Int32 layerHandle, UInt32 newValue)</summary>
        public override void set_ShapeLayerPointColor(int layerHandle, uint param0)
        {
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                FakesDelegates.Action<int, uint> ___observerDelegate = new FakesDelegates.Action<int, uint>(this.set_ShapeLayerPointColor);
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // The uint colour value is passed through untouched; the stub does not interpret its
            // components.
            var d = this.ShapeLayerPointColorSetInt32UInt32;
            if (d != null)
            {
                d(@layerHandle, @param0);
                return;
            }
            if (this.___callBase)
            {
                base.set_ShapeLayerPointColor(@layerHandle, @param0);
                return;
            }
            // This is the fallback when neither a delegate nor call-base handles the point colour.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerPointColor");
        }

        /// <summary>Sets the stub of Map.set_ShapeLayerPointSize(Int32 layerHandle, Single newValue)</summary>
        public override void set_ShapeLayerPointSize(int layerHandle, float param0)
        {
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                FakesDelegates.Action<int, float> ___observerDelegate = new FakesDelegates.Action<int, float>(this.set_ShapeLayerPointSize);
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // The point size delegate shares the (int, float) shape of the line width delegate but
            // is a separate field, so each setter is stubbed independently.
            var d = this.ShapeLayerPointSizeSetInt32Single;
            if (d != null)
            {
                d(@layerHandle, @param0);
                return;
            }
            if (this.___callBase)
            {
                base.set_ShapeLayerPointSize(@layerHandle, @param0);
                return;
            }
            // The behavior is reached only after both earlier branches decline.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerPointSize");
        }

        /// <summary>Sets the stub of Map.set_ShapeLayerPointType(Int32 layerHandle, MapWinGIS.tkPointType newValue)</summary>
        public override void set_ShapeLayerPointType(int layerHandle, global::MapWinGIS.tkPointType param0)
        {
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                FakesDelegates.Action<int, global::MapWinGIS.tkPointType> ___observerDelegate = new FakesDelegates.Action<int, global::MapWinGIS.tkPointType>(this.set_ShapeLayerPointType);
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // Enumeration values of tkPointType, including undefined ones, are forwarded without
            // validation.
            var d = this.ShapeLayerPointTypeSetInt32tkPointType;
            if (d != null)
            {
                d(@layerHandle, @param0);
                return;
            }
            if (this.___callBase)
            {
                base.set_ShapeLayerPointType(@layerHandle, @param0);
                return;
            }
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerPointType");
        }

        /// <summary>Sets the stub of Map.set_ShapeLayerStippleColor(Int32 layerHandle, UInt32 newValue)</summary>
        public override void set_ShapeLayerStippleColor(int layerHandle, uint param0)
        {
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                FakesDelegates.Action<int, uint> ___observerDelegate = new FakesDelegates.Action<int, uint>(this.set_ShapeLayerStippleColor);
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // The stipple colour gets its own delegate, separate from the point colour one, even
            // though both take an int and a uint.
            var d = this.ShapeLayerStippleColorSetInt32UInt32;
            if (d != null)
            {
                d(@layerHandle, @param0);
                return;
            }
            if (this.___callBase)
            {
                base.set_ShapeLayerStippleColor(@layerHandle, @param0);
                return;
            }
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerStippleColor");
        }

        /// <summary>Sets the stub of Map.set_ShapeLayerStippleTransparent(Int32 layerHandle, Boolean newValue)</summary>
        public override void set_ShapeLayerStippleTransparent(int layerHandle, bool param0)
        {
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                FakesDelegates.Action<int, bool> ___observerDelegate = new FakesDelegates.Action<int, bool>(this.set_ShapeLayerStippleTransparent);
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // The bool transparency flag is forwarded as is to whichever handler applies.
            var d = this.ShapeLayerStippleTransparentSetInt32Boolean;
            if (d != null)
            {
                d(@layerHandle, @param0);
                return;
            }
            if (this.___callBase)
            {
                base.set_ShapeLayerStippleTransparent(@layerHandle, @param0);
                return;
            }
            // The fallback for the transparency setter.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_ShapeLayerStippleTransparent");
        }

        /// <summary>Sets the stub of Map.set_Shapefile(Int32 layerHandle, MapWinGIS.Shapefile newValue)</summary>
        public override void set_Shapefile(int layerHandle, global::MapWinGIS.Shapefile param0)
        {
            var ___observer = ((IStubObservable)this).InstanceObserver;
            if (___observer != null)
            {
                FakesDelegates.Action<int, global::MapWinGIS.Shapefile> ___observerDelegate = new FakesDelegates.Action<int, global::MapWinGIS.Shapefile>(this.set_Shapefile);
                ___observer.Enter(typeof(global::AxMapWinGIS.AxMap), ___observerDelegate, @layerHandle, @param0);
            }
            // A null Shapefile is forwarded unchanged to the delegate or base setter, since the
            // stub adds no checks of its own.
            var d = this.ShapefileSetInt32Shapefile;
            if (d != null)
            {
                d(@layerHandle, @param0);
                return;
            }
            if (this.___callBase)
            {
                base.set_Shapefile(@layerHandle, @param0);
                return;
            }
            // This is the last handler for the shapefile setter, reached when no earlier branch
            // returned.
            this.InstanceBehavior.VoidResult<StubAxMap>(this, "set_Shapefile");
        }
    }
}
