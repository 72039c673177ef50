/*
 * Registers replacement delegates with the Microsoft Fakes shim runtime so that tests can take
 * over members of the AxMap control. The instance properties each wrap a two-argument setter
 * delegate with Uncurrify and register it against base.Instance, so only the control this shim
 * wraps is affected. The nested AllInstances class registers with a null instance, which applies
 * the replacement to every AxMap: the AddLayer calls, event add and remove accessors, one property
 * getter and setter pair, and the non-public AttachInterfaces. Each registration names the member
 * by its accessor name, return type and parameter Type array, and these must agree with the
 * property's delegate type. Assign a property before the code under test calls the member; calls
 * made earlier run the real code, and replacements act only while a ShimsContext is open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Xml.Serialization;
using AxMapWinGIS;
using Microsoft.QualityTools.Testing.Fakes;

namespace AxMapWinGIS.Fakes
{
    /// <summary>Shim type for <see cref="AxMapWinGIS.AxMap" />.</summary>
    public partial class ShimAxMap : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS.AxMap>
    {
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, global::System.Boolean> set_DrawingLabelsVisibleInt32Boolean
        {
            // The name string must match the compiled accessor name exactly, "set_" plus the
            // property name. A parameterised property like this one compiles to a setter taking
            // the Int32 first and the value second.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_DrawingLabelsVisible", 20)]
            set
            {
                // Uncurrify turns a delegate that takes only (Int32, Boolean) into one that also
                // takes the AxMap, so callers supply just the arguments. Passing base.Instance
                // limits the replacement to this one control; other AxMap objects keep the real
                // behaviour.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, global::System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_DrawingLabelsVisible", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, global::MapWinGIS.Image> set_ImageInt32Image
        {
            // Same per-instance pattern as DrawingLabelsVisible. Only the value type differs, here
            // MapWinGIS.Image, and it must match in three places: the delegate type, the Uncurrify
            // type arguments and the Type array.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_Image", 20)]
            set
            {
                // typeof(void) is the setter's return type. The runtime uses the return type as
                // well as the parameter list to pick the method to replace.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, global::MapWinGIS.Image>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_Image", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::MapWinGIS.Image)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.String> set_LayerDescriptionInt32String
        {
            // Two properties in this class, LayerDescription and LayerKey, share the (Int32,
            // String) signature. Only the name string tells them apart, so a copied block must
            // have that string changed too.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerDescription", 20)]
            set
            {
                // When the code under test calls set_LayerDescription(2, "roads") on the shimmed
                // control, the runtime passes (map, 2, "roads") to the wrapped delegate. Uncurrify
                // drops map, so the test's delegate sees (2, "roads"), and the real setter body
                // does not run.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.String>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerDescription", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.String)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Boolean> set_LayerDynamicVisibilityInt32Boolean
        {
            // The attribute and the name string in the registration below both spell
            // set_LayerDynamicVisibility. A rename must change both, or the attribute would name a
            // different accessor from the one actually registered.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerDynamicVisibility", 20)]
            set
            {
                // Boolean here, as with LayerVisible and LayerSkipOnSaving, so these delegate
                // types are interchangeable. A lambda written for one compiles against the others,
                // and only the property it is assigned to decides which accessor it replaces.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerDynamicVisibility", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.String> set_LayerKeyInt32String
        {
            // LayerKey is registered per instance like its neighbours, so a second AxMap created
            // in the same test still runs the real set_LayerKey.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerKey", 20)]
            set
            {
                // Example: with this shim set on one control, a call to set_LayerKey(5, "k")
                // reaches the delegate as (5, "k"). Whether the value is stored or dropped is up
                // to the delegate, because the real accessor is bypassed.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.String>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerKey", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.String)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, global::MapWinGIS.Labels> set_LayerLabelsInt32Labels
        {
            // MapWinGIS.Labels is a reference type, so the delegate receives whatever object the
            // caller passed, null included. Nothing in this registration checks the value before
            // the delegate sees it.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerLabels", 20)]
            set
            {
                // Uncurrify's type arguments list the instance type first and then the two setter
                // parameters in declaration order. Swapping Int32 and Labels would build a
                // delegate whose shape no longer matches the Type array.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, global::MapWinGIS.Labels>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerLabels", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::MapWinGIS.Labels)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Double> set_LayerMaxVisibleScaleInt32Double
        {
            // LayerMaxVisibleScale takes a Double while LayerMaxVisibleZoom takes an Int32. Keep
            // each value type matched to its own property when editing these neighbouring blocks.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMaxVisibleScale", 20)]
            set
            {
                // Example: set_LayerMaxVisibleScale(1, 50000.0) on this control reaches the
                // delegate as (1, 50000.0). Registering this block with System.Single would no
                // longer match the Double parameter.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Double>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerMaxVisibleScale", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Double)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Int32> set_LayerMaxVisibleZoomInt32Int32
        {
            // Zoom limits are Int32 values, so this delegate is Action<Int32, Int32>. The first
            // Int32 is still the index argument and the second is the new zoom value, in that
            // order.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMaxVisibleZoom", 20)]
            set
            {
                // Both Type array entries are System.Int32, so this registration is told apart
                // from LayerMinVisibleZoom only by its name string.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Int32>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerMaxVisibleZoom", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Int32)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Double> set_LayerMinVisibleScaleInt32Double
        {
            // The minimum-scale block mirrors the maximum-scale block. Setting only one of them
            // leaves the other accessor running real code on this control.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMinVisibleScale", 20)]
            set
            {
                // Example: a test that wants both scale limits installs delegates on
                // set_LayerMinVisibleScale and set_LayerMaxVisibleScale. A call to
                // set_LayerMinVisibleScale(4, 1000.0) then reaches only this delegate, as (4,
                // 1000.0).
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Double>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerMinVisibleScale", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Double)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Int32> set_LayerMinVisibleZoomInt32Int32
        {
            // As with the scale pair, minimum and maximum zoom are separate accessors, each with
            // its own shim.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMinVisibleZoom", 20)]
            set
            {
                // Registration happens when this property is assigned. Calls to
                // set_LayerMinVisibleZoom made before that assignment have already run the real
                // accessor and are not replayed.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Int32>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerMinVisibleZoom", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Int32)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.String> set_LayerNameInt32String
        {
            // LayerName has the same (Int32, String) parameter list as LayerDescription and
            // LayerKey. A lambda meant for one of the three compiles for the others, so only the
            // property chosen decides what is replaced.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerName", 20)]
            set
            {
                // base.Instance is the AxMap this shim wraps, and passing it ties the replacement
                // to that object. Tests that create several maps must set this property on each
                // map's shim separately.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.String>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerName", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.String)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Boolean> set_LayerSkipOnSavingInt32Boolean
        {
            // SkipOnSaving is another (Int32, Boolean) setter. In this class that shape is shared
            // by eight instance setters: DrawingLabelsVisible, LayerDynamicVisibility,
            // LayerSkipOnSaving, LayerVisible, the three ShapeLayerDraw setters and
            // ShapeLayerStippleTransparent.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerSkipOnSaving", 20)]
            set
            {
                // Example: set_LayerSkipOnSaving(0, true) reaches the delegate as (0, true). A
                // delegate that records the pair lets a test assert what the code under test asked
                // for, without the control acting on it.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerSkipOnSaving", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Boolean> set_LayerVisibleInt32Boolean
        {
            // Because the real set_LayerVisible does not run, a getter that is not shimmed will
            // not reflect values passed through this replacement.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerVisible", 20)]
            set
            {
                // Example: hiding layers 0 and 2 produces two delegate calls, (0, false) then (2,
                // false), in the order the code under test makes them.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_LayerVisible", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Boolean> set_ShapeLayerDrawFillInt32Boolean
        {
            // Fill, Line and Point are separate accessors. Shimming only DrawFill leaves
            // set_ShapeLayerDrawLine and set_ShapeLayerDrawPoint calling the real control.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerDrawFill", 20)]
            set
            {
                // Example: set_ShapeLayerDrawFill(1, false) reaches the delegate as (1, false),
                // for this control only.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerDrawFill", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Boolean> set_ShapeLayerDrawLineInt32Boolean
        {
            // Same (Int32, Boolean) shape as DrawFill. The name string is the only part that
            // changes between the three draw blocks.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerDrawLine", 20)]
            set
            {
                // Example: set_ShapeLayerDrawLine(3, true) on this control reaches the delegate as
                // (3, true). Other AxMap objects keep drawing lines through the real accessor.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerDrawLine", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Boolean> set_ShapeLayerDrawPointInt32Boolean
        {
            // DrawPoint completes the draw trio. A test that wants to intercept every draw flag
            // has to assign all three properties.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerDrawPoint", 20)]
            set
            {
                // The Int32 index and the Boolean reach the delegate unchanged and in that order,
                // so a lambda (i, on) => ... receives the index first.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerDrawPoint", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.UInt32> set_ShapeLayerFillColorInt32UInt32
        {
            // The colour setters take UInt32, not Int32. Using System.Int32 in the Type array
            // would fail to match set_ShapeLayerFillColor.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerFillColor", 20)]
            set
            {
                // The delegate receives the colour as a UInt32, unchanged. A value above
                // Int32.MaxValue, such as 4000000000, arrives intact because no Int32 conversion
                // takes place on this path.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.UInt32>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerFillColor", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.UInt32)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, global::MapWinGIS.tkFillStipple> set_ShapeLayerFillStippleInt32tkFillStipple
        {
            // tkFillStipple is an enum, and the Type array names it directly. An enum and its
            // underlying integer type are different types when matching, so System.Int32 cannot
            // stand in for it.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerFillStipple", 20)]
            set
            {
                // Example: any tkFillStipple value passed by the caller, including one not named
                // by the enum, reaches the delegate as passed, next to its Int32 index.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, global::MapWinGIS.tkFillStipple>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerFillStipple", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::MapWinGIS.tkFillStipple)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Single> set_ShapeLayerFillTransparencyInt32Single
        {
            // Transparency, line width and point size take Single, not Double.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerFillTransparency", 20)]
            set
            {
                // Example: set_ShapeLayerFillTransparency(0, 0.5f) reaches the delegate as (0,
                // 0.5f). A caller holding a double must cast it, because the parameter is Single.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Single>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerFillTransparency", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Single)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.UInt32> set_ShapeLayerLineColorInt32UInt32
        {
            // Line, fill, point and stipple colours are four separate UInt32 setters with matching
            // delegate types. One recording lambda can be assigned to all four when a test needs
            // every colour change.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerLineColor", 20)]
            set
            {
                // Example: set_ShapeLayerLineColor(2, 255u) on this control reaches the delegate
                // as (2, 255u), and the control's own line colour is not changed by that call.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.UInt32>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerLineColor", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.UInt32)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, global::MapWinGIS.tkLineStipple> set_ShapeLayerLineStippleInt32tkLineStipple
        {
            // The line stipple enum is tkLineStipple, not tkFillStipple. This block and the fill
            // stipple block differ in that type in all three places, as well as in the name.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerLineStipple", 20)]
            set
            {
                // Example: set_ShapeLayerLineStipple(3, s) reaches the delegate as (3, s) on this
                // control only. Other controls run the real setter.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, global::MapWinGIS.tkLineStipple>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerLineStipple", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::MapWinGIS.tkLineStipple)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Single> set_ShapeLayerLineWidthInt32Single
        {
            // Width is Single, so a test comparing against a double literal must allow for the
            // rounding from Single. For example, (double)1.1f is not equal to 1.1.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerLineWidth", 20)]
            set
            {
                // The delegate type, the Uncurrify arguments and the Type array all use
                // System.Single here. Changing only one of them would leave the three disagreeing.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Single>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerLineWidth", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Single)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.UInt32> set_ShapeLayerPointColorInt32UInt32
        {
            // Point colour is the third UInt32 colour setter and follows the line colour block
            // exactly, apart from its name string.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerPointColor", 20)]
            set
            {
                // Example: set_ShapeLayerPointColor(0, c) reaches the delegate as (0, c), with c
                // still a UInt32.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.UInt32>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerPointColor", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.UInt32)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Single> set_ShapeLayerPointSizeInt32Single
        {
            // Point size is Single like line width and fill transparency, so the same rounding
            // rule applies when comparing with double values.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerPointSize", 20)]
            set
            {
                // Example: set_ShapeLayerPointSize(1, 6f) on this control reaches the delegate as
                // (1, 6f).
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Single>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerPointSize", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Single)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, global::MapWinGIS.tkPointType> set_ShapeLayerPointTypeInt32tkPointType
        {
            // tkPointType is its own enum type, and it must appear unchanged in the delegate type,
            // the Uncurrify arguments and the Type array.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerPointType", 20)]
            set
            {
                // Example: a point-type change for index 4 reaches the delegate as (4, value), and
                // the control keeps its earlier point type because the real setter is skipped.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, global::MapWinGIS.tkPointType>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerPointType", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::MapWinGIS.tkPointType)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.UInt32> set_ShapeLayerStippleColorInt32UInt32
        {
            // Stipple colour is the fourth UInt32 colour setter. It is separate from both stipple
            // style setters, so each needs its own shim.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerStippleColor", 20)]
            set
            {
                // Example: set_ShapeLayerStippleColor(2, c) reaches the delegate as (2, c) on this
                // control only.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.UInt32>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerStippleColor", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.UInt32)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, System.Boolean> set_ShapeLayerStippleTransparentInt32Boolean
        {
            // StippleTransparent is the last (Int32, Boolean) setter in this class. Its name
            // string is the only thing separating it from the draw flags.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerStippleTransparent", 20)]
            set
            {
                // Example: set_ShapeLayerStippleTransparent(0, false) reaches the delegate as (0,
                // false).
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, System.Boolean>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_ShapeLayerStippleTransparent", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::System.Boolean)});
            }
        }
        
        /// <summary>Sets the shim behavior definition.</summary>
        public global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<System.Int32, global::MapWinGIS.Shapefile> set_ShapefileInt32Shapefile
        {
            // Shapefile is a reference type, so the delegate receives the object the caller
            // passed, null included. The control never sees that object, because the real setter
            // is replaced.
            [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_Shapefile", 20)]
            set
            {
                // Each of these properties has only a setter, so a test can install a replacement
                // but cannot read it back from this object.
                global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(global::Microsoft.QualityTools.Testing.Fakes.FakesExtensions.Uncurrify<global::AxMapWinGIS.AxMap, System.Int32, global::MapWinGIS.Shapefile>(value), typeof(global::AxMapWinGIS.AxMap), base.Instance, "set_Shapefile", typeof(void), new [] {
                        typeof(global::System.Int32), typeof(global::MapWinGIS.Shapefile)});
            }
        }
        
        /// <summary>Sets static and instance behavior for the shim.</summary>
        public static partial class AllInstances
        {
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, System.String, System.String, System.Boolean, System.Int32> AddLayerFromDatabaseStringStringBoolean
            {
                // This is a Func, so the delegate's Int32 return value becomes the result seen by
                // the caller of AddLayerFromDatabase. A test can return a fixed value such as 7
                // and check that the code under test goes on with 7.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AddLayerFromDatabase", 20)]
                set
                {
                    // Passing null instead of an instance is what makes the replacement apply to
                    // all controls. No Uncurrify is needed, because the delegate already carries
                    // the AxMap parameter in first position.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "AddLayerFromDatabase", typeof(global::System.Int32), new [] {
                            typeof(global::System.String), typeof(global::System.String), typeof(global::System.Boolean)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, System.String, global::MapWinGIS.tkFileOpenStrategy, System.Boolean, System.Int32> AddLayerFromFilenameStringtkFileOpenStrategyBoolean
            {
                // The Func parameters run AxMap, String, tkFileOpenStrategy and Boolean, followed
                // by the Int32 result. The AxMap argument is the control the call was made on,
                // which lets one static replacement tell controls apart.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AddLayerFromFilename", 20)]
                set
                {
                    // The Type array has three entries, and they must stay in the order String,
                    // tkFileOpenStrategy, Boolean to match the method's declared parameters.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "AddLayerFromFilename", typeof(global::System.Int32), new [] {
                            typeof(global::System.String), typeof(global::MapWinGIS.tkFileOpenStrategy), typeof(global::System.Boolean)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, System.Object, System.Boolean, System.Int32> AddLayerObjectBoolean
            {
                // Example: with this set, map.AddLayer(sf, true) on any AxMap calls the delegate
                // with (map, sf, true) and returns its Int32. The real AddLayer does not run, so
                // nothing is added to the control.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AddLayer", 20)]
                set
                {
                    // The first parameter is System.Object, so the replacement is called for any
                    // object passed to AddLayer. The delegate itself has to tell the kinds of
                    // object apart if that matters.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "AddLayer", typeof(global::System.Int32), new [] {
                            typeof(global::System.Object), typeof(global::System.Boolean)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler> AfterDrawingAdd_DMapEvents_AfterDrawingEventHandler
            {
                // Event subscription compiles to separate add_ and remove_ accessors, and each is
                // shimmed on its own. Replacing only the add accessor leaves remove_AfterDrawing
                // running the real code.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_AfterDrawing", 20)]
                set
                {
                    // Handlers added while this shim is set never reach the real event, so the
                    // control will not raise AfterDrawing to them. A test that needs to fire the
                    // event must keep the handler itself and call it.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "add_AfterDrawing", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler> AfterDrawingRemove_DMapEvents_AfterDrawingEventHandler
            {
                // To keep add and remove consistent, for example when recording handlers in a
                // list, set this together with AfterDrawingAdd.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_AfterDrawing", 20)]
                set
                {
                    // The delegate receives the handler being removed, so a test that recorded
                    // handlers in add_AfterDrawing can take the same handler out of its list here.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "remove_AfterDrawing", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler> AfterLayersAdd_DMapEvents_AfterLayersEventHandler
            {
                // AfterLayers has the same add and remove split as AfterDrawing, and each accessor
                // is typed by its own _DMapEvents handler delegate.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_AfterLayers", 20)]
                set
                {
                    // Example: map.AfterLayers += h on any AxMap calls this delegate with (map, h)
                    // instead of attaching h to the control.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "add_AfterLayers", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler> AfterLayersRemove_DMapEvents_AfterLayersEventHandler
            {
                // The remove accessor for AfterLayers is registered separately. Set it alongside
                // the add shim when a test tracks which handlers are attached.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_AfterLayers", 20)]
                set
                {
                    // Example: map.AfterLayers -= h calls the delegate with (map, h). If only this
                    // shim is set, h was attached for real and is now never detached by the real
                    // code.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "remove_AfterLayers", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler> AfterShapeEditAdd_DMapEvents_AfterShapeEditEventHandler
            {
                // AfterShapeEdit's add accessor takes a _DMapEvents_AfterShapeEditEventHandler,
                // and that exact type appears in both the delegate and the Type array.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_AfterShapeEdit", 20)]
                set
                {
                    // Example: subscribing h to AfterShapeEdit on any AxMap calls this delegate
                    // with (map, h). The control itself never gets h.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "add_AfterShapeEdit", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler> AfterShapeEditRemove_DMapEvents_AfterShapeEditEventHandler
            {
                // The remove accessor for AfterShapeEdit needs its own shim, as with the other
                // events in this class.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_AfterShapeEdit", 20)]
                set
                {
                    // Example: unsubscribing h calls the delegate with (map, h). With no matching
                    // add shim, the real add has already attached h.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "remove_AfterShapeEdit", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkCustomState> AnimationOnZoomingGet
            {
                // A getter takes no arguments, so the Func receives only the AxMap and returns the
                // tkCustomState that every read of AnimationOnZooming, on any control, will see.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_AnimationOnZooming", 20)]
                set
                {
                    // The empty Type array matches a getter that takes no parameters. The only
                    // distinguishing parts are the name and the tkCustomState return type.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_AnimationOnZooming", typeof(global::MapWinGIS.tkCustomState), new global::System.Type[] {
                            });
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::MapWinGIS.tkCustomState> AnimationOnZoomingSettkCustomState
            {
                // The getter and setter of AnimationOnZooming are separate shims. Replacing only
                // one of them leaves the other calling the real control.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_AnimationOnZooming", 20)]
                set
                {
                    // Example: a test can keep a field, return it from AnimationOnZoomingGet and
                    // assign it in this delegate. A value written through the property is then
                    // read back even though the control is bypassed.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_AnimationOnZooming", typeof(void), new [] {
                            typeof(global::MapWinGIS.tkCustomState)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap> AttachInterfaces
            {
                // AttachInterfaces is not public, so this registration goes through
                // SetShimNonPublicInstance. The attribute value differs from the public members as
                // well.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("AttachInterfaces", 36)]
                set
                {
                    // The replacement runs in place of the real AttachInterfaces for every AxMap.
                    // Whatever the real method would have set up is therefore not done unless the
                    // delegate does it.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimNonPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "AttachInterfaces", typeof(void), new global::System.Type[] {
                            });
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler> BackgroundLoadingFinishedAdd_DMapEvents_BackgroundLoadingFinishedEventHandler
            {
                // The Finished and Started events have separate handler types, and each type must
                // match its own event in both the delegate and the Type array.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BackgroundLoadingFinished", 20)]
                set
                {
                    // BackgroundLoadingFinished and BackgroundLoadingStarted each have their own
                    // add and remove pair. A test that tracks both events needs all four shims.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "add_BackgroundLoadingFinished", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler> BackgroundLoadingFinishedRemove_DMapEvents_BackgroundLoadingFinishedEventHandler
            {
                // remove_BackgroundLoadingFinished is registered on its own, so it keeps running
                // real code until this property is assigned.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BackgroundLoadingFinished", 20)]
                set
                {
                    // Example: map.BackgroundLoadingFinished -= h on any AxMap calls the delegate
                    // with (map, h) instead of the real remove accessor.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "remove_BackgroundLoadingFinished", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler> BackgroundLoadingStartedAdd_DMapEvents_BackgroundLoadingStartedEventHandler
            {
                // BackgroundLoadingStarted uses _DMapEvents_BackgroundLoadingStartedEventHandler,
                // which is a different type from the Finished handler.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BackgroundLoadingStarted", 20)]
                set
                {
                    // Example: map.BackgroundLoadingStarted += h calls the delegate with (map, h),
                    // and h is not attached to the control's event.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "add_BackgroundLoadingStarted", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler> BackgroundLoadingStartedRemove_DMapEvents_BackgroundLoadingStartedEventHandler
            {
                // The remove accessor for BackgroundLoadingStarted completes the four event shims
                // for background loading.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("remove_BackgroundLoadingStarted", 20)]
                set
                {
                    // The delegate receives the same handler instance the caller removes, so a
                    // test can match it by reference against handlers recorded in the add shim.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "remove_BackgroundLoadingStarted", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEventHandler)});
                }
            }
            
            /// <summary>Sets the shim behavior definition.</summary>
            public static global::Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler> BeforeDeleteShapeAdd_DMapEvents_BeforeDeleteShapeEventHandler
            {
                // The handler type _DMapEvents_BeforeDeleteShapeEventHandler must be the same in
                // the delegate type and the Type array, or the registration will not match
                // add_BeforeDeleteShape.
                [global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("add_BeforeDeleteShape", 20)]
                set
                {
                    // Only the add accessor of BeforeDeleteShape is shimmed in this class, so
                    // removing a handler from this event still runs the real code.
                    global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "add_BeforeDeleteShape", typeof(void), new [] {
                            typeof(global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEventHandler)});
                }
            }
        }
    }
}
