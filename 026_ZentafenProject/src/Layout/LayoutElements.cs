/*
 * Collects the whole contents of one layout for saving. It holds the page settings, the single map
 * frame and one list for each element kind, from scales and north arrows to drawn shapes. Every
 * element type derives from LayoutControlSettings, so all of them share paper position, size and
 * an index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zentafen.Project.Layout
{
    [DataContract(Name = "LayoutElements",Namespace = "http://www.zalmerex.se/Intrasis")]
    [Serializable]
    public class LayoutElements
    {
        /// <summary>
        /// Neither Layout nor LayoutMapControl has an initializer, so both are null until assigned.
        /// </summary>
        [DataMember]
        public Layout Layout { get; set; }

        [DataMember]
        public LayoutMapControl LayoutMapControl { get; set; }

        /// <summary>
        /// A serializer that skips constructors, as DataContractSerializer does, also skips these
        /// initializers. A list that is missing from saved data therefore comes back null rather
        /// than empty.
        /// </summary>
        [DataMember]
        public List<LayoutScale> LayoutScales { get; set; } = new List<LayoutScale>( );

        [DataMember]
        public List<NorthArrow> NorthArrows { get; set; } = new List<NorthArrow>( );

        [DataMember]
        public List<LayoutLegend> LayoutLegends { get; set; } = new List<LayoutLegend>( );

        [DataMember]
        public List<Scalebar> Scalebars { get; set; } = new List<Scalebar>( );

        [DataMember]
        public List<TextElement> TextElements { get; set; } = new List<TextElement>( );

        [DataMember]
        public List<MarkerElement> MarkerElements { get; set; } = new List<MarkerElement>( );

        [DataMember]
        public List<CircleElement> CircleElements { get; set; } = new List<CircleElement>( );

        [DataMember]
        public List<EllipseElement> EllipseElements { get; set; } = new List<EllipseElement>( );

        [DataMember]
        public List<RectangleElement> RectangleElements { get; set; } = new List<RectangleElement>( );

        [DataMember]
        public List<PolygonElement> PolygonElements { get; set; } = new List<PolygonElement>( );

        [DataMember]
        public List<PolylineElement> PolylineElements { get; set; } = new List<PolylineElement>( );

        [DataMember]
        public List<FreehandLineElement> FreehandLineElements { get; set; } = new List<FreehandLineElement>( );
    }
}
