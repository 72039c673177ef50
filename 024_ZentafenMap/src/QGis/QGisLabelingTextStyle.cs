/*
 * Holds a label's text style as string XML attributes, with nested text-buffer and background
 * elements, in a form that XmlSerializer reads and writes under the type name
 * qgisLabelingTextStyle. SetStyle fills these strings from an ILabelProperties and creates new
 * buffer and background objects. SetLabelProperties goes the other way and rebuilds a Font,
 * colour, expression and halo from the stored strings. GetFontStyle builds a FontStyle from the
 * forced and decoration flags.
 */
using Zentafen.LibSymbol.Symbol;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;

namespace Zentafen.Map.QGis
{
    [Serializable]
    [DebuggerDisplay("Font: {fontFamily}, FontWeight: {fontWeight}, FontSize: {fontSize}, FieldName: {fieldName}")]
    [DesignerCategory("code")]
    [XmlType(TypeName = "qgisLabelingTextStyle")]
    public class QGisLabelingTextStyle
    {
        /// <summary>
        /// Every attribute is a string, so values pass through XML as text and are only parsed when
        /// read back.
        /// </summary>
        [XmlAttribute]
        public string capitalization { get; set; }
        [XmlAttribute]
        public string fontSize { get; set; }
        [XmlAttribute]
        public string fontLetterSpacing { get; set; }
        [XmlAttribute]
        public string legendString { get; set; }
        [XmlAttribute]
        public string fontSizeMapUnitScale { get; set; }
        [XmlAttribute]
        public string fontWeight { get; set; }
        [XmlAttribute]
        public string textColor { get; set; }
        [XmlAttribute]
        public string fontUnderline { get; set; }
        [XmlAttribute]
        public string textOpacity { get; set; }
        [XmlAttribute]
        public string forcedItalic { get; set; }
        [XmlAttribute]
        public string textOrientation { get; set; }
        [XmlAttribute]
        public string multilineHeight { get; set; }
        [XmlAttribute]
        public string useSubstitions { get; set; }
        [XmlAttribute]
        public string fontKerning { get; set; }
        [XmlAttribute]
        public string blendMode { get; set; }
        [XmlAttribute]
        public string fontSizeUnit { get; set; }
        [XmlAttribute]
        public string fontWordSpacing { get; set; }
        [XmlAttribute]
        public string namedStyle { get; set; }
        [XmlAttribute]
        public string isExpression { get; set; }
        [XmlAttribute]
        public string allowHtml { get; set; }
        [XmlAttribute]
        public string fontItalic { get; set; }
        [XmlAttribute]
        public string fieldName { get; set; }
        [XmlAttribute]
        public string fontFamily { get; set; }
        [XmlAttribute]
        public string multilineHeightUnit { get; set; }
        [XmlAttribute]
        public string forcedBold { get; set; }
        [XmlAttribute]
        public string previewBkgrdColor { get; set; }
        /// <summary>
        /// The XML attribute name is given explicitly because the property name starts with a
        /// capital letter.
        /// </summary>
        [XmlAttribute("fontStrikeOut")]
        public string FontStrikeOut { get; set; }

        [XmlElement(ElementName = "text-buffer")]
        public QGisMapLayerLabelingTextBuffer TextBuffer { get; set; }

        [XmlElement(ElementName = "background")]
        public QGisMapLayerLabelingBackground Background { get; set; }

        /// <summary>
        /// Sets only some of the attributes and leaves the rest unchanged. Each call replaces
        /// TextBuffer and Background with new objects.
        /// </summary>
        public void SetStyle(ILabelProperties labelProperties, string layerType)
        {
            // Invariant culture keeps "." as the decimal separator whatever the locale, so 10.5 is
            // written as "10.5".
            fontSize = labelProperties.LabelFont.Size.ToString(CultureInfo.InvariantCulture);
            textColor = QGisUtils.UIntColorToQGisString(labelProperties.LabelColor);
            fontUnderline = labelProperties.LabelFont.Underline.ToString();
            // Scales a 0–255 transparency to the 0–1 range: 255 gives "1" and 128 gives about
            // 0.502.
            textOpacity = (labelProperties.LabelTransparency / 255f).ToString(CultureInfo.InvariantCulture);
            fontSizeUnit = labelProperties.LabelFont.Unit.ToString();
            // Stores the FontStyle enum name, such as "Bold, Italic" for combined flags, which
            // Enum.Parse reads back in SetLabelProperties.
            namedStyle = labelProperties.LabelFont.Style.ToString();
            fontItalic = labelProperties.LabelFont.Italic.ToString();
            fieldName = labelProperties.FieldName;
            fontFamily = labelProperties.LabelFont.FontFamily.Name;
            FontStrikeOut = labelProperties.LabelFont.Strikeout.ToString();
            TextBuffer = new QGisMapLayerLabelingTextBuffer();
            TextBuffer.SetTextBuffer(labelProperties);
            Background = new QGisMapLayerLabelingBackground();
            Background.SetBackground(labelProperties, layerType);
        }

        /// <summary>
        /// TextBuffer must be non-null before this is called, because the halo step at the end
        /// dereferences it.
        /// </summary>
        public void SetLabelProperties(ILabelProperties labelProperties)
        {
            try
            {
                // A failure in any parse or in the Font constructor in this block sends control to
                // the catch branch.
                float size = float.Parse(fontSize, CultureInfo.InvariantCulture);
                FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), namedStyle);
                // Italic and strikeout are ORed onto the named style. A flag that is already
                // present has no extra effect, because OR is idempotent.
                FontStyle italic = bool.TryParse(fontItalic, out bool isItalic) && isItalic ? FontStyle.Italic : FontStyle.Regular;
                FontStyle strikeOut = bool.TryParse(FontStrikeOut, out bool isStrikeOut) && isStrikeOut ? FontStyle.Strikeout : FontStyle.Regular;
                GraphicsUnit fontGraphicsUnit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), fontSizeUnit);
                Font font = new(new FontFamily(fontFamily), size, style | italic | strikeOut, fontGraphicsUnit);
                labelProperties.LabelFont = font;
            }
            catch
            {
                // Falls back to an 8-point font of the same family. An exception from FontFamily
                // here is not caught.
                labelProperties.LabelFont = new Font(new FontFamily(fontFamily), 8f);
            }
            // Colour, expression and halo are set whether or not the font parse succeeded.
            labelProperties.LabelColor = QGisUtils.QGisColorToUint(textColor);
            labelProperties.Expression = fieldName;
            TextBuffer.SetZentafenHalo(labelProperties);
        }

        /// <summary>
        /// Only the exact string "1" counts as set. For example, forcedBold "1" with fontUnderline
        /// "1" gives Bold | Underline, and all other values give 0, which is Regular.
        /// </summary>
        public FontStyle GetFontStyle()
        {
            try
            {
                FontStyle style = 0;
                if (forcedBold == "1")
                {
                    style = style | FontStyle.Bold;
                }
                if (forcedItalic == "1")
                {
                    style = style | FontStyle.Italic;
                }
                if (fontUnderline == "1")
                {
                    style = style | FontStyle.Underline;
                }
                if (FontStrikeOut == "1")
                {
                    style = style | FontStyle.Strikeout;
                }

                return style;
            }
            catch
            {
                return FontStyle.Regular;
            }
        }
    }
}
