/*
 * Serialisable settings for a polyline on a layout. It has a stroke colour and width but no fill,
 * an original width and height, and the vertices as WPF points, on top of the inherited paper
 * position and size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract( Name = "PolylineElement", Namespace = "http://www.zalmerex.se/Intrasis" )]
    public class PolylineElement : LayoutControlSettings
    {
        #region Properties

        [DataMember]
        public string Stroke { get; set; }

        [DataMember]
        public double StrokeWidth { get; set; }

        [DataMember]
        public double OriginalHeight { get; set; }

        [DataMember]
        public double OriginalWidth { get; set; }

        #endregion Properties
        
        /// <summary>
        /// Has no initializer, so the list stays null until it is assigned or read back.
        /// </summary>
        [DataMember]
        public List<Point> ShapePoints { get; set; }
    }
}
