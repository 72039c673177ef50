/*
 * Yields a layer's selected shapes in index order through one reused Feature, resuming each scan
 * where the last stopped.
 */
using Zentafen.Map.Interfaces;
using MapWinGIS;

namespace Zentafen.Map.Entities
{
	public class FeatureSelectionCursor : IFeatureCursor
	{
		public FeatureSelectionCursor(IFeatureLayer featureLayer)
		{
			FeatureLayer = featureLayer;
			Shapefile = featureLayer.Shapefile;
			_nextShpIdx = 0;
		}
        private IFeatureLayer FeatureLayer { get; }
		private IShapefile Shapefile { get; }
		private Feature? _feature = null;
		private int _nextShpIdx; // nextIdx
		public int FindField(string name)
		{
			return Shapefile.Table.FindField(name);
        }
		public IFeature? NextFeature()
		{
			for (int i = _nextShpIdx; i < Shapefile.NumShapes; i++)
			{
				if (Shapefile.get_ShapeSelected(i))
				{
					// Later calls re-point this same instance, changing earlier results.
					if (_feature == null)
					{
						_feature = new Feature(FeatureLayer, Shapefile, this, i);
					}
					else
					{
						_feature.SetShapeIndex(i);
					}
					// Starting after i avoids returning this shape again.
					_nextShpIdx = i + 1;
					return _feature;
				}
			}
			// Index unchanged, so later calls rescan the tail.
			return null;
		}
	}
}
