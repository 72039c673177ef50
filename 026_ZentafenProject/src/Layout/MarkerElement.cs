/*
 * Settings for a point marker on a layout: a marker size, a PointSymbolStyle, stroke and fill
 * colours as strings, and a stroke width. It also holds flags for showing the fill and for using
 * the outline colour.
 */
using System;
using System.Runtime.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract( Name = "MarkerElement", Namespace = "http://www.zalmerex.se/Intrasis" )]
    public class MarkerElement : LayoutControlSettings
    {
        #region Properties

        [DataMember]
        public double MarkerSize { get; set; }

        /// <summary>
        /// The property shares its type's name, so inside this class the bare name refers to the
        /// property.
        /// </summary>
        [DataMember]
        public PointSymbolStyle PointSymbolStyle { get; set; }

        [DataMember]
        public string Stroke { get; set; }

        [DataMember]
        public string Fill { get; set; }

        [DataMember]
        public double StrokeWidth { get; set; }

        [DataMember]
        public bool ShowFill { get; set; } 

        [DataMember]
        public bool UseOutlineColor { get; set; }

        #endregion Properties
    }
}
