/*
 * Holds the font, color, visibility and source field used to draw text labels, and Clone produces
 * a copy of them.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Project.Serialization;

namespace Zentafen.Project.Scene.Style
{
    [Serializable]
    [DataContract(Name = "LabelStyle", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    public class LabelStyle
    {
        /// <summary>
        /// A new label starts visible, while FieldName and Color stay null until set. FontSize is
        /// stored as a float, but this constructor accepts whole sizes only.
        /// </summary>
        public LabelStyle(string fontFamily, int fontSize, bool bold, bool italic, bool underline)
        {
            FontFamily = fontFamily;
            FontSize = fontSize;
            Bold = bold;
            Italic = italic;
            Underline = underline;
            Visible = true;
        }

        [DataMember]
        public string FieldName { get; set; }
        [DataMember]
        public string FontFamily { get; set; }
        [DataMember]
        public float FontSize { get; set; }
        [DataMember]
        public bool Bold { get; set; }
        [DataMember]
        public bool Italic { get; set; }
        [DataMember]
        public bool Underline { get; set; }
        [DataMember]
        public StyleColor Color { get; set; }
        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Color is cloned through StyleColor.Clone rather than shared, and Visible and FieldName
        /// are carried over as they are.
        /// </summary>
        public LabelStyle Clone()
        {
            // The int cast in the constructor would truncate the size, so FontSize is assigned
            // again to keep fractional sizes. A style without a Color gets none in the copy.
            return new LabelStyle(FontFamily, (int)FontSize, Bold, Italic, Underline) {
                FieldName = FieldName,
                FontSize = FontSize,
                Color = Color?.Clone(),
                Visible = Visible
            };
        }
    }
}
