/*
 * For each kind of layout element, returns one of two converter classes that build view models
 * from stored element data: a Template variant or a Project variant. The constructor flag fixes
 * the choice once, and every Get method checks it in the same way, so one factory instance only
 * ever yields converters from one family. Each call creates a new converter instance, which
 * callers use through the shared interface without knowing which family it came from.
 */
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Factories
{
    /// <summary>
    /// Holds no state besides the flag, so one instance can serve any number of elements.
    /// </summary>
    public class LayoutFactory
    {
        /// <summary>
        /// Set only in the constructor. True selects the Project classes and false selects the
        /// Template classes.
        /// </summary>
        private readonly bool _fromProject;

        /// <summary>
        /// Passing true routes all thirteen Get methods to the classes in the LayoutProject
        /// namespace; passing false routes them to the classes in the LayoutTemplate namespace.
        /// </summary>
        public LayoutFactory(bool fromProject)
        {
            _fromProject = fromProject;
        }

        /// <summary>
        /// Every method below follows the same pattern. A false flag gives the Template converter
        /// and a true flag gives the Project one, each returned as its element's ToViewModel
        /// interface.
        /// </summary>
        public ICircleElementToViewModel GetCircle()
        {
            if (!_fromProject)
            {
                return new CircleElementTemplate();
            }

            return new CircleElementProject();
        }

        public IEllipseElementToViewModel GetEllipse()
        {
            if (!_fromProject)
            {
                return new EllipseElementTemplate();
            }

            return new EllipseElementProject();
        }

        public IFreehandLineElementToViewModel GetFreehandLine()
        {
            if (!_fromProject)
            {
                return new FreehandLineElementTemplate();
            }

            return new FreehandLineElementProject();
        }

        public ILayoutLegendToViewModel GetLayoutLegend()
        {
            if (!_fromProject)
            {
                return new LayoutLegendTemplate();
            }

            return new LayoutLegendProject();
        }

        public ILayoutMapControlToViewModel GetLayoutMapControl()
        {
            if (!_fromProject)
            {
                return new LayoutMapControlTemplate();
            }

            return new LayoutMapControlProject();
        }

        public ILayoutScaleToViewModel GetLayoutScale()
        {
            if (!_fromProject)
            {
                return new LayoutScaleTemplate();
            }

            return new LayoutScaleProject();
        }

        public IMarkerElementToViewModel GetMarker()
        {
            if (!_fromProject)
            {
                return new MarkerElementTemplate();
            }

            return new MarkerElementProject();
        }

        public INorthArrowToViewModel GetNorthArrow()
        {
            if (!_fromProject)
            {
                return new NorthArrowTemplate();
            }

            return new NorthArrowProject();
        }

        public IPolygonElementToViewModel GetPolygon()
        {
            if (!_fromProject)
            {
                return new PolygonElementTemplate();
            }

            return new PolygonElementProject();
        }

        public IPolylineElementToViewModel GetPolyline()
        {
            if (!_fromProject)
            {
                return new PolylineElementTemplate();
            }

            return new PolylineElementProject();
        }

        public IRectangleElementToViewModel GetRectangle()
        {
            if (!_fromProject)
            {
                return new RectangleElementTemplate();
            }

            return new RectangleElementProject();
        }

        public IScalebarToViewModel GetScalebar()
        {
            if (!_fromProject)
            {
                return new ScalebarTemplate();
            }

            return new ScalebarProject();
        }

        public ITextElementToViewModel GetText()
        {
            if (!_fromProject)
            {
                return new TextElementTemplate();
            }

            return new TextElementProject();
        }
    }
}
