/*
 * A CSS style element that writes only its children into the XML. WriteXmlElements below does not
 * emit the attributes stored in Attributes, including the type set here.
 */
using System.Xml;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    public class SvgStyleElement : SvgElement
    {
        public SvgStyleElement()
        {
            Attributes.Add("type", "text/css");
        }

        public override string Name
        {
            get { return "style"; }
        }

        public override void WriteXmlElements(XmlDocument doc, XmlElement parent)
        {
            var me = doc.CreateElement("", Name, doc.NamespaceURI);

            foreach (SvgElement child in Children)
            {
                child.WriteXmlElements(doc, me);
            }

            if (parent != null)
            {
                parent.AppendChild(me);
            }
            else
            {
                doc.AppendChild(me);
            }
        }
    }
}
