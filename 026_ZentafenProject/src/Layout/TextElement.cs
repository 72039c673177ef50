/*
 * Settings for a text box on a layout: the text, font family, size, colour, weight and style, a
 * decoration flag, two horizontal alignments, vertical alignment, wrapping, a rotation angle and
 * an optional size. Weight and style are strings. Alignment and wrapping use the WPF enums
 * directly, so they are written by member name.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "TextElement",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class TextElement : LayoutControlSettings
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
        public HorizontalAlignment HorizontalAlignmentPropertiesDialog { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalAlignment { get; set; }

        [DataMember]
        public TextWrapping TextWrapping { get; set; }

        [DataMember]
        public double Angle { get; set; }

        /// <summary>
        /// Nullable, so a text element can be saved without any fixed size.
        /// </summary>
        [DataMember]
        public Size? Size { get; set; }
        #endregion Properties
    }
}
