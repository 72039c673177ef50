/*
 * Replaces, for every AxMap instance at once, the per-layer property accessors that take an Int32
 * layer handle, so a test can supply its own behaviour in place of the control's. Each write-only
 * static property takes a delegate and passes it to ShimRuntime.SetShimPublicInstance along with
 * the AxMap type, the accessor name, its return type and its parameter types, which together pick
 * out one method to detour. Getter replacements are Func delegates that receive the AxMap being
 * called and the layer handle, and their result goes back to the caller. Setter replacements are
 * Action delegates that receive the AxMap, the handle and the new value. The class is partial, so
 * these members join the other AllInstances members declared under the same name, and assignments
 * only apply to calls made while a ShimsContext is active.
 */
using System;
using Microsoft.QualityTools.Testing.Fakes.Stubs;

namespace AxMapWinGIS.Fakes
{
	public partial class ShimAxMap : global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimBase<global::AxMapWinGIS.AxMap>
	{
		/// <summary>Nested class to hide the overloaded members inherited by Object</summary>
		public static partial class AllInstances
		{
			/// <summary>Sets the stub of AxMap.get_ShapeLayerLineStipple(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.tkLineStipple> get_ShapeLayerLineStippleInt32
			{
				// The attribute names the same accessor as the registration call below it. Keeping
				// the two strings equal keeps the member's metadata in step with the method that
				// is actually detoured, so edit both together.
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerLineStipple", 20)]
				set
				{
					// Passing null as the instance argument registers the detour for all AxMap
					// objects, not for one object. The tkLineStipple return type and the single
					// Int32 parameter select the getter. set_ShapeLayerLineStipple is a separate
					// method with its own property further down.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerLineStipple", typeof(global::MapWinGIS.tkLineStipple), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_ShapeLayerLineWidth(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Single> get_ShapeLayerLineWidthInt32
			{
				// Worked example: assigning (map, handle) => handle == 3 ? 2.5f : 1f here makes
				// every map report a width of 2.5 for layer 3 and 1 for any other handle.
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerLineWidth", 20)]
				set
				{
					// The parameter array lists only Int32 because the AxMap receiver reaches the
					// replacement as the delegate's first argument, not through the type array.
					// Adding the receiver type there would describe a method that takes two
					// arguments.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerLineWidth", typeof(global::System.Single), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_ShapeLayerPointColor(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Drawing.Color> get_ShapeLayerPointColorInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerPointColor", 20)]
				set
				{
					// This getter returns System.Drawing.Color, while set_ShapeLayerPointColor
					// further down takes a UInt32. A test that records the value passed to the
					// setter and returns it from this getter has to map between the two types
					// itself.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerPointColor", typeof(global::System.Drawing.Color), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_ShapeLayerPointSize(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Single> get_ShapeLayerPointSizeInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerPointSize", 20)]
				set
				{
					// The Single return type must agree with the Func's last type argument.
					// Otherwise the delegate and the method described by name and types would not
					// have the same shape.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerPointSize", typeof(global::System.Single), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_ShapeLayerPointType(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.tkPointType> get_ShapeLayerPointTypeInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerPointType", 20)]
				set
				{
					// The return type is the tkPointType enum, so a replacement can return any
					// value of that type, and the caller receives exactly what the delegate
					// returns.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerPointType", typeof(global::MapWinGIS.tkPointType), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_ShapeLayerStippleColor(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Drawing.Color> get_ShapeLayerStippleColorInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerStippleColor", 20)]
				set
				{
					// This getter, like the point colour getter, returns Color rather than the
					// UInt32 that its matching setter, set_ShapeLayerStippleColor, accepts.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerStippleColor", typeof(global::System.Drawing.Color), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_ShapeLayerStippleTransparent(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> get_ShapeLayerStippleTransparentInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_ShapeLayerStippleTransparent", 20)]
				set
				{
					// The Boolean result is handed straight back to whoever reads the property on
					// any AxMap while the shim is in place. For example, returning handle % 2 == 0
					// reports handles 0 and 2 as transparent and handle 1 as not.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_ShapeLayerStippleTransparent", typeof(global::System.Boolean), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_Shapefile(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.Shapefile> get_ShapefileInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_Shapefile", 20)]
				set
				{
					// The result is a MapWinGIS.Shapefile reference, so a replacement may return
					// an object built by the test, or null, and the caller gets that reference
					// unchanged. The setter counterpart, set_ShapefileInt32Shapefile, is
					// registered separately at the end of the class.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_Shapefile", typeof(global::MapWinGIS.Shapefile), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_WmsLayer(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.WmsLayer> get_WmsLayerInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_WmsLayer", 20)]
				set
				{
					// The detour is chosen by the exact name "get_WmsLayer" together with the
					// WmsLayer return type and Int32 parameter. A spelling or case change in the
					// string would no longer match this accessor.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_WmsLayer", typeof(global::MapWinGIS.WmsLayer), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.get_layerExtents(Int32 layerHandle)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Func<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.Extents> get_layerExtentsInt32
			{
				// The name keeps its lower-case form, "get_layerExtents", as it appears in the
				// string. The property name adds "Int32" so it can be told apart from other
				// members whose names start the same way.
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("get_layerExtents", 20)]
				set
				{
					// A replacement returns a MapWinGIS.Extents object. Every call on every map
					// goes through the same delegate, so a test that needs different extents per
					// layer has to branch on the handle argument.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "get_layerExtents", typeof(global::MapWinGIS.Extents), new global::System.Type[] { typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_DrawingKey(Int32 layerHandle, String value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.String> set_DrawingKeyInt32String
			{
				// This is the first setter registration. From here on, the replacements are Action
				// delegates and the return type given to the runtime is typeof(void).
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_DrawingKey", 20)]
				set
				{
					// The parameter array keeps declaration order, handle first and value second.
					// Swapping the two entries would describe a method taking (String, Int32),
					// which is not this accessor.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_DrawingKey", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.String) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_DrawingLabels(Int32 layerHandle, Labels value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.Labels> set_DrawingLabelsInt32Labels
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_DrawingLabels", 20)]
				set
				{
					// The Labels argument reaches the replacement as the third delegate parameter.
					// A test can capture it, for example by adding it to a list keyed by handle,
					// to check what the code under test assigned.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_DrawingLabels", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::MapWinGIS.Labels) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_DrawingLabelsVisible(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_DrawingLabelsVisibleInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_DrawingLabelsVisible", 20)]
				set
				{
					// Worked example: the replacement (map, handle, visible) => calls.Add(handle +
					// ":" + visible) records "4:False" when code under test hides the drawing
					// labels of handle 4 on any map. The control's own setter body does not run
					// for that call.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_DrawingLabelsVisible", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_Image(Int32 layerHandle, Image value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.Image> set_ImageInt32Image
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_Image", 20)]
				set
				{
					// The value type here is MapWinGIS.Image, a reference type, so the replacement
					// sees the same object the caller passed, including null if the caller passed
					// null.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_Image", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::MapWinGIS.Image) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerDescription(Int32 layerHandle, String value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.String> set_LayerDescriptionInt32String
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerDescription", 20)]
				set
				{
					// The property name appends both parameter type names, Int32 and String, so
					// setters with different value types get different property names even when
					// their accessor names are similar.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerDescription", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.String) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerDynamicVisibility(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_LayerDynamicVisibilityInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerDynamicVisibility", 20)]
				set
				{
					// The Boolean value is passed through unchanged. Whatever the replacement does
					// with it, such as storing it or ignoring it, is the only effect the
					// assignment has while the shim is active.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerDynamicVisibility", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerKey(Int32 layerHandle, String value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.String> set_LayerKeyInt32String
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerKey", 20)]
				set
				{
					// Same (Int32, String) signature as set_LayerDescription and set_DrawingKey.
					// Only the name string separates them, so each needs its own property and
					// delegate.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerKey", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.String) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerLabels(Int32 layerHandle, Labels value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.Labels> set_LayerLabelsInt32Labels
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerLabels", 20)]
				set
				{
					// Registered separately from set_DrawingLabels above even though both take
					// (Int32, Labels). Shimming one leaves calls to the other going to the
					// control's own code.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerLabels", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::MapWinGIS.Labels) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerMaxVisibleScale(Int32 layerHandle, Double value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Double> set_LayerMaxVisibleScaleInt32Double
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMaxVisibleScale", 20)]
				set
				{
					// The scale value is a Double, so the type array lists typeof(Double) after
					// the handle. Registering Single here would not match this accessor.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerMaxVisibleScale", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Double) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerMaxVisibleZoom(Int32 layerHandle, Int32 value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Int32> set_LayerMaxVisibleZoomInt32Int32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMaxVisibleZoom", 20)]
				set
				{
					// Both parameters are Int32, the handle and then the zoom. For a call that
					// sets layer 2's maximum zoom to 18, the replacement receives handle 2 and
					// value 18 in that order.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerMaxVisibleZoom", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerMinVisibleScale(Int32 layerHandle, Double value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Double> set_LayerMinVisibleScaleInt32Double
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMinVisibleScale", 20)]
				set
				{
					// Pairs with set_LayerMaxVisibleScale above. Both take (Int32, Double) and are
					// told apart only by the name string.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerMinVisibleScale", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Double) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerMinVisibleZoom(Int32 layerHandle, Int32 value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Int32> set_LayerMinVisibleZoomInt32Int32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerMinVisibleZoom", 20)]
				set
				{
					// Like set_LayerMaxVisibleZoom, the array is { Int32, Int32 }. The first entry
					// is always the layer handle, and the second is the zoom level being assigned.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerMinVisibleZoom", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Int32) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerName(Int32 layerHandle, String value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.String> set_LayerNameInt32String
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerName", 20)]
				set
				{
					// The String value is passed as given, so a replacement that dereferences it
					// without a check fails when the code under test assigns a null name.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerName", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.String) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerSkipOnSaving(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_LayerSkipOnSavingInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerSkipOnSaving", 20)]
				set
				{
					// Another (Int32, Boolean) setter. Within this file the name string is the
					// only thing that distinguishes it from set_LayerVisible and the other Boolean
					// setters.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerSkipOnSaving", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_LayerVisible(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_LayerVisibleInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_LayerVisible", 20)]
				set
				{
					// A test that fakes this setter without faking a matching visibility getter
					// elsewhere will find that reads still reach the control's own code.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_LayerVisible", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerDrawFill(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_ShapeLayerDrawFillInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerDrawFill", 20)]
				set
				{
					// The three ShapeLayerDraw setters (fill, line and point) each get their own
					// detour. Shimming fill alone leaves line and point calls untouched.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerDrawFill", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerDrawLine(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_ShapeLayerDrawLineInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerDrawLine", 20)]
				set
				{
					// Registered with the same (Int32, Boolean) parameter array as
					// set_ShapeLayerDrawFill. The name "set_ShapeLayerDrawLine" selects this one.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerDrawLine", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerDrawPoint(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_ShapeLayerDrawPointInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerDrawPoint", 20)]
				set
				{
					// Completes the three ShapeLayerDraw setters. Each call on any map goes to
					// this replacement with the map, the handle and the flag.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerDrawPoint", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerFillColor(Int32 layerHandle, UInt32 color)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.UInt32> set_ShapeLayerFillColorInt32UInt32
			{
				// The colour is passed as a UInt32, and the property name ends in "UInt32" to show
				// it. This differs from the Color type that the colour getters earlier in the
				// class return.
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerFillColor", 20)]
				set
				{
					// The delegate receives the raw unsigned value exactly as the caller passed
					// it. No conversion to or from System.Drawing.Color happens in this
					// registration.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerFillColor", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.UInt32) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerFillStipple(Int32 layerHandle, tkFillStipple value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.tkFillStipple> set_ShapeLayerFillStippleInt32tkFillStipple
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerFillStipple", 20)]
				set
				{
					// The value type is the tkFillStipple enum, which is different from the
					// tkLineStipple enum used by the line stipple accessors.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerFillStipple", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::MapWinGIS.tkFillStipple) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerFillTransparency(Int32 layerHandle, Single value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Single> set_ShapeLayerFillTransparencyInt32Single
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerFillTransparency", 20)]
				set
				{
					// The transparency arrives as a Single. For example, a caller assigning 0.5f
					// to layer 1 reaches the replacement as (map, 1, 0.5f).
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerFillTransparency", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Single) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerLineColor(Int32 layerHandle, UInt32 value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.UInt32> set_ShapeLayerLineColorInt32UInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerLineColor", 20)]
				set
				{
					// Same (Int32, UInt32) shape as the fill, point and stipple colour setters.
					// Only the accessor name decides which one this delegate replaces.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerLineColor", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.UInt32) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerLineStipple(Int32 layerHandle, tkLineStipple value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.tkLineStipple> set_ShapeLayerLineStippleInt32tkLineStipple
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerLineStipple", 20)]
				set
				{
					// This is the setter partner of get_ShapeLayerLineStippleInt32 at the top of
					// the class. The two are detoured independently, so a test faking both must
					// share state between its delegates if reads should reflect writes.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerLineStipple", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::MapWinGIS.tkLineStipple) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerLineWidth(Int32 layerHandle, Single value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Single> set_ShapeLayerLineWidthInt32Single
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerLineWidth", 20)]
				set
				{
					// The Single value type matches the return type of get_ShapeLayerLineWidth, so
					// a test can store the written width and hand it back from that getter's
					// replacement without converting it.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerLineWidth", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Single) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerPointColor(Int32 layerHandle, UInt32 value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.UInt32> set_ShapeLayerPointColorInt32UInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerPointColor", 20)]
				set
				{
					// Takes UInt32 while get_ShapeLayerPointColor returns Color. Storing the value
					// written here and returning it from that getter's replacement needs an
					// explicit conversion in the test.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerPointColor", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.UInt32) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerPointSize(Int32 layerHandle, Single value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Single> set_ShapeLayerPointSizeInt32Single
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerPointSize", 20)]
				set
				{
					// Uses the same Single value type as get_ShapeLayerPointSize, so a test can
					// store the written size and return it from that getter's replacement.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerPointSize", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Single) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerPointType(Int32 layerHandle, tkPointType value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.tkPointType> set_ShapeLayerPointTypeInt32tkPointType
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerPointType", 20)]
				set
				{
					// The tkPointType value matches the getter's return type, so a stored value
					// can be returned as is from the get_ShapeLayerPointType replacement.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerPointType", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::MapWinGIS.tkPointType) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerStippleColor(Int32 layerHandle, UInt32 value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.UInt32> set_ShapeLayerStippleColorInt32UInt32
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerStippleColor", 20)]
				set
				{
					// Like the other colour setters, this takes UInt32, while
					// get_ShapeLayerStippleColor returns Color.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerStippleColor", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.UInt32) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_ShapeLayerStippleTransparent(Int32 layerHandle, Boolean value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::System.Boolean> set_ShapeLayerStippleTransparentInt32Boolean
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_ShapeLayerStippleTransparent", 20)]
				set
				{
					// This is the setter half of the ShapeLayerStippleTransparent pair. Both
					// halves use Boolean, so a test can store the written flag and return it from
					// the getter's replacement directly.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_ShapeLayerStippleTransparent", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::System.Boolean) });
				}
			}
			/// <summary>Sets the stub of AxMap.set_Shapefile(Int32 layerHandle, Shapefile value)</summary>
			public static Microsoft.QualityTools.Testing.Fakes.FakesDelegates.Action<global::AxMapWinGIS.AxMap, global::System.Int32, global::MapWinGIS.Shapefile> set_ShapefileInt32Shapefile
			{
				[global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimMethodAttribute("set_Shapefile", 20)]
				set
				{
					// This is the last registration in the class. The Shapefile reference is
					// handed to the replacement unchanged, so a test can compare it by reference
					// with the object it expects the code under test to assign.
					global::Microsoft.QualityTools.Testing.Fakes.Shims.ShimRuntime.SetShimPublicInstance(value, typeof(global::AxMapWinGIS.AxMap), null, "set_Shapefile", typeof(void), new global::System.Type[] { typeof(global::System.Int32), typeof(global::MapWinGIS.Shapefile) });
				}
			}
		}
	}
}
