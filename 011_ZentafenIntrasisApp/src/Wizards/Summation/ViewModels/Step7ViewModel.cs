/*
 * Lets the user choose how summation results are drawn on the map and shows a preview image for
 * the choice. The default and the allowed choices follow the summation type already stored on
 * SummationData.
 */
using System.Windows.Media.Imaging;
using Zentafen.Imaging;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Components;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels
{
    // --- Step 7 -------------------------------------------------------------------------

    public class Step7ViewModel : WizardStepBaseViewModel
    {
        private GeographicSummationType _geographicSummationType;

        public static string ImageSourceProperty => "ImageSource";

        public Step7ViewModel(SummationData summationData) : base(Strings.SelectGeographicalRepresentation, Strings.SelectHowToDisplayTheResultGeographically)
        {
            // CoordinateArea starts at PointCentroid, Query at Geoobject, and every other
            // summation type at Polygon.
            if (summationData.SummationType == SummationType.CoordinateArea)
                GeographicSummationType = GeographicSummationType.PointCentroid;
            else if (summationData.SummationType == SummationType.Query)
                GeographicSummationType = GeographicSummationType.Geoobject;
            else
                GeographicSummationType = GeographicSummationType.Polygon;

            // Only CoordinateArea restricts the choice to point centroids; the flag is fixed at
            // construction.
            OnlyPointCentroidAllowed = summationData.SummationType == SummationType.CoordinateArea;

            CanResize = false;
            OverridingWindowHeight = 512;
            IsComplete = true;
        }

        public BitmapImage ImageSource
        {
            get
            {
                // For coordinate-square summations, the per-coordinate image is shown whatever
                // GeographicSummationType holds. Otherwise each type maps to its own cached image,
                // and unknown values give null.
                if (OnlyPointCentroidAllowed)
                    return ImageCacheMgr.GetImage("SummationSelectGeographReprPerCoordinate");

                switch (GeographicSummationType)
                {
                    case GeographicSummationType.PointCentroid:
                        return ImageCacheMgr.GetImage("SummationSelectGeographReprPointCentroid");

                    case GeographicSummationType.Polygon:
                        return ImageCacheMgr.GetImage("SummationSelectGeographReprPolygon");

                    case GeographicSummationType.Geoobject:
                        return ImageCacheMgr.GetImage("SummationSelectGeographReprGeoobject");

                    default:
                        return null;
                }
            }
        }

        public GeographicSummationType GeographicSummationType
        {
            get => _geographicSummationType;
            set
            {
                _geographicSummationType = value;
                // Raises ImageSource rather than its own name, so the preview follows the
                // selection.
                OnPropertyChanged(ImageSourceProperty);
            }
        }

        public bool OnlyPointCentroidAllowed { get; }
    }
}
