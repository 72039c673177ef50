/*
 * Settings for a scale bar on a layout: image width and height, the number of segments, the
 * distance per segment, a resize flag and a unit code kept as an int.
 */
using System;
using System.Runtime.Serialization;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "Scalebar",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class Scalebar : LayoutControlSettings
    {
        #region Properties

        [DataMember]
        public double ImageWidth { get; set; }

        [DataMember]
        public double ImageHeight { get; set; }

        [DataMember]
        public int NumberOfSegments { get; set; }

        [DataMember]
        public double SegmentDistance { get; set; }

        [DataMember]
        public bool UseResize { get; set; }

        [DataMember]
        public int ScalebarUnit { get; set; }
        #endregion Properties

    }
}
