/*
 * Serialisable settings for a circle drawn on a print layout. It adds stroke and fill colours,
 * stroke width, fill and transparency flags and a diameter to the paper position and size
 * inherited from LayoutControlSettings.
 */
using System;
using System.Runtime.Serialization;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract( Name = "CircleElement", Namespace = "http://www.zalmerex.se/Intrasis" )]
    public class CircleElement : LayoutControlSettings
    {
        #region Properties

        [DataMember]
        public string Stroke { get; set; }

        [DataMember]
        public string Fill { get; set; }

        [DataMember]
        public double StrokeWidth { get; set; }

        [DataMember]
        public bool ShowFill { get; set; }

        [DataMember]
        public bool IsTransparent { get; set; }

        /// <summary>
        /// Kept alongside the inherited width and height, and nothing here keeps the two in step.
        /// </summary>
        [DataMember]
        public double Diameter { get; set; }

        #endregion Properties
    }
}
