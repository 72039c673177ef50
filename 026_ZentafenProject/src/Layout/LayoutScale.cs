/*
 * Serialisable settings for a text item on a layout, used for the scale. It holds the text plus
 * font family, size, colour, weight, style, a decoration flag and horizontal alignment.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Zentafen.Project.Layout
{
    /// <summary>
    /// The contract name differs from the class name. Stored layouts are matched on this Name, so
    /// renaming the class leaves them readable but changing the Name does not.
    /// </summary>
    [Serializable]
    [DataContract(Name = "LayoutGISViewScale",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class LayoutScale : LayoutControlSettings
    {
        #region Properties

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string FontFamily { get; set; }

        [DataMember]
        public double FontSize { get; set; }

        [DataMember]
        public string Foreground { get; set; }

        [DataMember]
        public string FontWeight { get; set; }

        [DataMember]
        public string FontStyle { get; set; }

        [DataMember]
        public bool TextDecorations { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        #endregion Properties

    }
}
