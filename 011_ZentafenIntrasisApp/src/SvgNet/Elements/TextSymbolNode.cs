using System.Xml;

namespace SvgNet.Elements
{
    /// <summary>
    /// The text of an SvgTextSymbolElement: the symbol character, inside a tspan or as plain text.
    /// </summary>
    public sealed class TextSymbolNode : TextNode
    {
        private readonly bool _useTSpan;

        public TextSymbolNode(string text, bool useTSpan) : base(text)
        {
            _useTSpan = useTSpan;
        }

        public override void WriteXmlElements(XmlDocument doc, XmlElement parent)
        {
            if (!_useTSpan)
            {
                base.WriteXmlElements(doc, parent);
                return;
            }
            var tspan = doc.CreateElement("", "tspan", doc.NamespaceURI);
            tspan.AppendChild(doc.CreateTextNode(Text));
            parent.AppendChild(tspan);
        }
    }
}
