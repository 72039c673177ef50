/*
 * Rotates each selected shape in the Polyline and Polygon draw layers by a given angle in degrees,
 * each around its own centroid. The public method runs the static helper once per layer and
 * redraws the map once after both. The helper skips a missing layer or one with no selection,
 * converts each selected shape to a geometry, rotates it and writes it back at the same index.
 */
using Zentafen.Geometry;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using Geom = NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class RotateGraphicsElements : DrawToolBase
    {
        private readonly IMapViewModel _mapViewModel;

        public RotateGraphicsElements(IMapViewModel mapViewModel, Zentafen.Map.Map.WpfMapControl map) : base(map)
        {
            _mapViewModel = mapViewModel;
        }

        public void RotateElements(float angle)
        {
            IFeatureLayer? featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Polyline);

            RotateElements(angle, featureLayer);

            featureLayer = _mapViewModel.GetDrawLayer(DrawLayerType.Polygon);

            RotateElements(angle, featureLayer);

            Map.Redraw();
        }

        private static void RotateElements(float angle, IFeatureLayer? featureLayer)
        {
            AffineTransformation? affineTransformation = new AffineTransformation();
            // The angle is in degrees; 90 becomes π/2 radians.
            double ar = Zentafen.SystemUtils.Functions.DegreesToRadians(angle);

            IShapefile? shpFile = featureLayer?.Shapefile;
            if (shpFile == null || shpFile.NumSelected <= 0)
            {
                return;
            }

            for (int i = 0; i<shpFile.NumShapes; i++)
            {
                if (!shpFile.get_ShapeSelected(i))
                {
                    continue;
                }

                Shape shape = shpFile.get_Shape(i);
                Geom.Geometry geometry = shape.ToGeometry();
                Geom.Point point = geometry.Centroid;
                // SetToRotation replaces the previous transform rather than composing with it, so
                // reusing one transformation gives each shape only its own rotation about its own
                // centroid.
                affineTransformation.SetToRotation(ar, point.X, point.Y);

                Geom.Geometry transformedGeometry = affineTransformation.Transform(geometry);
                // The shape is overwritten in place and then stored again at index i.
                shape.ImportFromGeometry(transformedGeometry);
                shpFile.EditUpdateShape(i, shape);
            }
        }
    }
}
