/*
 * An SVG element whose tag name is chosen at construction and which serializes itself into an
 * XmlDocument. WriteXmlElements creates the element in the document's namespace, with an empty
 * prefix, and writes each non-null entry of _atts. Style and transform values are written as
 * strings. Names with a prefix found in ExtraNamespaces become namespaced attributes,
 * xlink-prefixed names become xlink:href, and all other names are plain attributes. Children are
 * then written recursively inside it, and the finished element is appended to the parent, or to
 * the document when there is none.
 */
using System;
using System.Linq;
using System.Xml;
using SvgNet.Elements;
using SvgNet.Types;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
	public class SvgGenericStyledTransformedElement : SvgStyledTransformedElement
	{
		/// <summary>
		/// Set once by the constructors and returned by Name as the XML tag.
		/// </summary>
		private readonly string _name;

		public SvgGenericStyledTransformedElement(string name)
		{
			_name = name;
		}

		public SvgGenericStyledTransformedElement(string name, string id) : base(id)
		{
			_name = name;
		}

		public override string Name
		{
			get { return _name; }
		}

        public override void WriteXmlElements(XmlDocument doc, XmlElement parent)
        {
            var me = doc.CreateElement("", Name, doc.NamespaceURI);

            foreach (string att in _atts.Keys)
            {
                // An attribute whose value is null is skipped, not written empty.
                if (_atts[att] != null)
                {
                    if (att == "style")
                    {
                        WriteStyle(doc, me, _atts[att]);
                    }
                    else if (att == "transform")
                    {
                        WriteTransform(doc, me, _atts[att]);
                    }
                    else
                    {
                        //special case for "attributes from extra namespaces"
                        string[] splits = att.Split(':');
                        // Needs exactly one colon, and a prefix registered as a key in
                        // ExtraNamespaces; the namespace URI is that key's value.
                        if (ExtraNamespaces != null && splits.Length == 2 && ExtraNamespaces.ContainsKey(splits[0]))
                        {
                            var attrib = doc.CreateAttribute(splits[0], splits[1], ExtraNamespaces[splits[0]]);
                            attrib.Value = _atts[att].ToString();
                            me.SetAttributeNode(attrib);
                        }
                        else if (att.IsPrefixedBy("xlink:") is (true, _))
                        {
                            // Any attribute that matched the xlink prefix is written as xlink:href
                            // in the XLink namespace, whatever its local name.
                            var attrib = doc.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
                            attrib.Value = _atts[att].ToString();
                            me.SetAttributeNode(attrib);
                        }
                        else
                        {
                            me.SetAttribute(att, _atts[att].ToString());
                        }
                    }
                }
            }
            // Children are written after the attributes, in child order, so the XML nesting
            // follows the element tree.
            foreach (SvgElement el in Children)
            {
                el.WriteXmlElements(doc, me);
            }

            // With no parent, the element becomes the document element; an XmlDocument accepts
            // only one.
            if (parent != null)
            {
                parent.AppendChild(me);
            }
            else
            {
                doc.AppendChild(me);
            }
        }

	    private static void WriteStyle(XmlDocument doc, XmlElement me, object o)
	    {
	        // Values that are not exactly SvgStyle are written through their own ToString.
	        if (o.GetType() != typeof(SvgStyle))
	        {
	            me.SetAttribute("style", doc.NamespaceURI, o.ToString());
	            return;
	        }
            var style = (SvgStyle)o;
	        me.SetAttribute("style", doc.NamespaceURI, style.ToString());
            doc.CreateEntityReference("pingu");
	   }

	    private static void WriteTransform(XmlDocument doc, XmlElement me, object o)
	    {
            me.SetAttribute("transform", doc.NamespaceURI, o.ToString());
	    }
    }
}
