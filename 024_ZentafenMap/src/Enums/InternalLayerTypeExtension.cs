/*
 * Converts the internal layer kind to the public LayerType, folding Shapefile and VectorLayer into
 * FeatureLayer and mapping Image to RasterLayer.
 */
namespace Zentafen.Map.Enums
{
	/// <summary>
	/// InternalLayerType[Enum] から LayerType[Enum] への拡張メソッド
	/// </summary>
	public static class InternalLayerTypeExtension
	{
		/// <summary>
		/// LayerTypeへの変換
		/// </summary>
		/// <param name="internalLayerType">変換対象</param>
		/// <returns>変換されたインスタンス</returns>
		public static LayerType ToLayerType(this InternalLayerType internalLayerType)
		{
			switch (internalLayerType)
			{
				case InternalLayerType.Image:
					return LayerType.RasterLayer;
				case InternalLayerType.Shapefile:
				case InternalLayerType.VectorLayer:
					return LayerType.FeatureLayer;
				case InternalLayerType.WmsLayer:
					return LayerType.WmsLayer;
				// Grid has no LayerType counterpart here and gives InvalidNotSet, the same as
				// Invalid and any unlisted value.
				case InternalLayerType.Grid:
					return LayerType.InvalidNotSet;
				case InternalLayerType.Invalid:
				default:
					return LayerType.InvalidNotSet;
			}
		}
	}
}
