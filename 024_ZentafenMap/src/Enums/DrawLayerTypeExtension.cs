/*
 * Converts between each base draw-layer kind (Label, Point, Polyline, Polygon) and its paired
 * selection kind (LabelExtent, PointSelection, PolylineSelection, PolygonSelection), tests which
 * side of a pair a kind is on, and resolves a feature layer to a kind from its exact name. Any
 * value outside these eight kinds maps to NotSet or false.
 */
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Enums
{
    public static class DrawLayerTypeExtension
    {
        /// <summary>
        /// Accepts either member of a pair and returns the base kind, so applying it to its own
        /// result changes nothing; for example, PointSelection and Point both give Point.
        /// </summary>
        public static DrawLayerType FromSelectionType(this DrawLayerType drawLayerType)
        {
			switch (drawLayerType)
			{
				case DrawLayerType.Label:
				case DrawLayerType.LabelExtent:
					return DrawLayerType.Label;
				case DrawLayerType.Point:
				case DrawLayerType.PointSelection:
					return DrawLayerType.Point;
				case DrawLayerType.Polyline:
				case DrawLayerType.PolylineSelection:
					return DrawLayerType.Polyline;
				case DrawLayerType.Polygon:
				case DrawLayerType.PolygonSelection:
					return DrawLayerType.Polygon;
				default:
					return DrawLayerType.NotSet;
			}
		}
		/// <summary>
		/// Only base kinds convert; passing a selection kind such as PolygonSelection returns
		/// NotSet rather than that kind itself.
		/// </summary>
		public static DrawLayerType ToSelectionType(this DrawLayerType drawLayerType)
        {
			switch (drawLayerType)
			{
				case DrawLayerType.Label:
					return DrawLayerType.LabelExtent;
				case DrawLayerType.Point:
					return DrawLayerType.PointSelection;
				case DrawLayerType.Polyline:
					return DrawLayerType.PolylineSelection;
				case DrawLayerType.Polygon:
					return DrawLayerType.PolygonSelection;
				default:
					return DrawLayerType.NotSet;
			}
		}
		public static bool IsSelectionType(this DrawLayerType drawLayerType)
        {
			switch (drawLayerType)
			{
				case DrawLayerType.PointSelection:
				case DrawLayerType.PolylineSelection:
				case DrawLayerType.PolygonSelection:
				case DrawLayerType.LabelExtent:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Not the negation of IsSelectionType: NotSet and any other unlisted value return false
		/// from both methods.
		/// </summary>
		public static bool IsNoneSelectionType(this DrawLayerType drawLayerType)
		{
			switch (drawLayerType)
			{
				case DrawLayerType.Point:
				case DrawLayerType.Polyline:
				case DrawLayerType.Polygon:
				case DrawLayerType.Label:
					return true;
				default:
					return false;
			}
		}

		public static DrawLayerType ToDrawLayerType(IFeatureLayer featureLayer)
        {
			// A layer that is not a draw layer gives NotSet whatever its name is.
			if(!featureLayer.IsDrawLayer)
			{
				return DrawLayerType.NotSet;
			}
			// Matching is exact and case-sensitive, so a layer named "point" or "Points" yields
			// NotSet.
			switch (featureLayer.Name)
			{
				case "Label":
					return DrawLayerType.Label;
				case "LabelExtent":
					return DrawLayerType.LabelExtent;
				case "Point":
					return DrawLayerType.Point;
				case "PointSelection":
					return DrawLayerType.PointSelection;
				case "Polyline":
					return DrawLayerType.Polyline;
				case "PolylineSelection":
					return DrawLayerType.PolylineSelection;
				case "Polygon":
					return DrawLayerType.Polygon;
				case "PolygonSelection":
					return DrawLayerType.PolygonSelection;
				default:
					return DrawLayerType.NotSet;
			}
		}
    }
}
