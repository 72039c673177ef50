// Stand-in for SvgNet's element tree (SvgNet, SvgNet.Elements, SvgNet.Interfaces): each element
// keeps its attributes and children and writes itself as SVG XML; WriteSVGString writes a tree.
using System.Collections.Specialized;
using System.Xml;
using SvgNet.Types;

namespace SvgNet
{
    /// <summary>Named only so the library's version can be shown.</summary>
    public static class SvgFactory { }
}

namespace SvgNet.Interfaces
{
    public interface IElementWithText
    {
        string Text { get; set; }
    }
}

namespace SvgNet.Elements
{
    public abstract class SvgElement
    {
        protected readonly OrderedDictionary _atts = new();

        public abstract string Name { get; }
        public OrderedDictionary Attributes => _atts;
        public List<SvgElement> Children { get; } = new();
        public SvgElement FirstChild => Children.FirstOrDefault();

        public string Id
        {
            get { return (string)_atts["id"]; }
            set { _atts["id"] = value; }
        }

        /// <summary>Prefixes and URIs of namespaces declared on the written root; "prefix:name" attributes use them.</summary>
        public static Dictionary<string, string> ExtraNamespaces { get; private set; } = new();
        public static void AddNamespace(string prefix, string uri) => ExtraNamespaces[prefix] = uri;
        public static void ResetExtraNamespaces() => ExtraNamespaces = new Dictionary<string, string>();

        public void AddChild(SvgElement child) => Children.Add(child);
        public void AddChildren(params SvgElement[] children) => Children.AddRange(children);

        /// <summary>Writes this element (attributes with a value, then children) under parent, or as the document element.</summary>
        public virtual void WriteXmlElements(XmlDocument doc, XmlElement parent)
        {
            var me = doc.CreateElement("", Name, doc.NamespaceURI);
            foreach (string att in _atts.Keys)
            {
                var value = _atts[att]?.ToString();
                if (string.IsNullOrEmpty(value)) continue;
                var splits = att.Split(':');
                if (splits.Length == 2 && (splits[0] == "xlink" || ExtraNamespaces.ContainsKey(splits[0])))
                {
                    var uri = splits[0] == "xlink" ? "http://www.w3.org/1999/xlink" : ExtraNamespaces[splits[0]];
                    var attrib = doc.CreateAttribute(splits[0], splits[1], uri);
                    attrib.Value = value;
                    me.SetAttributeNode(attrib);
                }
                else
                {
                    me.SetAttribute(att, value);
                }
            }
            foreach (var child in Children) child.WriteXmlElements(doc, me);
            if (parent != null) parent.AppendChild(me);
            else doc.AppendChild(me);
        }

        /// <summary>This element as the root of an SVG document, with the SVG, xlink and extra namespaces declared.</summary>
        public string WriteSVGString(bool compressAttributes)
        {
            var doc = new XmlDocument();
            WriteXmlElements(doc, null);
            var root = doc.DocumentElement;
            root.SetAttribute("xmlns:xlink", "http://www.w3.org/1999/xlink");
            foreach (var ns in ExtraNamespaces) root.SetAttribute("xmlns:" + ns.Key, ns.Value);
            // Elements are made without a namespace; the SVG one is declared on the root as written.
            var xml = root.OuterXml;
            var at = xml.IndexOfAny(new[] { ' ', '>', '/' });
            return "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\n" +
                   xml[..at] + " xmlns=\"http://www.w3.org/2000/svg\"" + xml[at..];
        }
    }

    public class TextNode : SvgElement
    {
        public TextNode(string text) { Text = text; }
        public string Text { get; set; }
        public override string Name => "#TEXT";

        public override void WriteXmlElements(XmlDocument doc, XmlElement parent) => parent.AppendChild(doc.CreateTextNode(Text));
    }

    public abstract class SvgStyledTransformedElement : SvgElement
    {
        protected SvgStyledTransformedElement() { }
        protected SvgStyledTransformedElement(string id) { Id = id; }

        public SvgStyle Style
        {
            get { return (SvgStyle)_atts["style"]; }
            set { _atts["style"] = value; }
        }

        public SvgTransformList Transform
        {
            get { return (SvgTransformList)(_atts["transform"] ??= new SvgTransformList()); }
            set { _atts["transform"] = value; }
        }
    }

    public class SvgGroupElement : SvgStyledTransformedElement
    {
        public SvgGroupElement() { }
        public SvgGroupElement(string id) : base(id) { }
        public override string Name => "g";
    }

    public class SvgSvgElement : SvgGroupElement
    {
        public SvgSvgElement(SvgLength width, SvgLength height)
        {
            Width = width;
            Height = height;
        }

        public override string Name => "svg";
        public SvgLength Width { get { return (SvgLength)_atts["width"]; } set { _atts["width"] = value; } }
        public SvgLength Height { get { return (SvgLength)_atts["height"]; } set { _atts["height"] = value; } }
        public SvgNumList ViewBox { get { return (SvgNumList)_atts["viewBox"]; } set { _atts["viewBox"] = value; } }
    }

    public class SvgRectElement : SvgStyledTransformedElement
    {
        public SvgRectElement(SvgLength x, SvgLength y, SvgLength width, SvgLength height)
        {
            _atts["x"] = x;
            _atts["y"] = y;
            _atts["width"] = width;
            _atts["height"] = height;
        }

        public override string Name => "rect";
    }

    public class SvgLineElement : SvgStyledTransformedElement
    {
        public SvgLineElement() { }

        public SvgLineElement(SvgLength x1, SvgLength y1, SvgLength x2, SvgLength y2)
        {
            X1 = x1; Y1 = y1; X2 = x2; Y2 = y2;
        }

        public override string Name => "line";
        public SvgLength X1 { get { return (SvgLength)_atts["x1"]; } set { _atts["x1"] = value; } }
        public SvgLength Y1 { get { return (SvgLength)_atts["y1"]; } set { _atts["y1"] = value; } }
        public SvgLength X2 { get { return (SvgLength)_atts["x2"]; } set { _atts["x2"] = value; } }
        public SvgLength Y2 { get { return (SvgLength)_atts["y2"]; } set { _atts["y2"] = value; } }
    }

    public class SvgEllipseElement : SvgStyledTransformedElement
    {
        public SvgEllipseElement(SvgLength cx, SvgLength cy, SvgLength rx, SvgLength ry)
        {
            _atts["cx"] = cx;
            _atts["cy"] = cy;
            _atts["rx"] = rx;
            _atts["ry"] = ry;
        }

        public override string Name => "ellipse";
    }

    public class SvgPolygonElement : SvgStyledTransformedElement
    {
        public SvgPolygonElement(SvgPoints points) { _atts["points"] = points; }
        public override string Name => "polygon";
    }

    public class SvgPolylineElement : SvgStyledTransformedElement
    {
        public SvgPolylineElement(SvgPoints points) { _atts["points"] = points; }
        public override string Name => "polyline";
    }

    public class SvgPathElement : SvgStyledTransformedElement
    {
        public override string Name => "path";
        public SvgPath D { get { return (SvgPath)_atts["d"]; } set { _atts["d"] = value; } }
    }

    public class SvgImageElement : SvgStyledTransformedElement
    {
        public SvgImageElement(SvgLength x, SvgLength y, SvgXRef href)
        {
            _atts["x"] = x;
            _atts["y"] = y;
            _atts["xlink:href"] = href;
        }

        public override string Name => "image";
        public SvgLength Width { get { return (SvgLength)_atts["width"]; } set { _atts["width"] = value; } }
        public SvgLength Height { get { return (SvgLength)_atts["height"]; } set { _atts["height"] = value; } }
    }

    /// <summary>Text elements: x, y and text children.</summary>
    public abstract class SvgBaseTextElement : SvgStyledTransformedElement
    {
        protected SvgBaseTextElement() { }

        protected SvgBaseTextElement(string s, SvgLength x, SvgLength y)
        {
            AddChild(new TextNode(s));
            X = x;
            Y = y;
        }

        public SvgLength X { get { return (SvgLength)_atts["x"]; } set { _atts["x"] = value; } }
        public SvgLength Y { get { return (SvgLength)_atts["y"]; } set { _atts["y"] = value; } }
    }

    public class SvgTextElement : SvgBaseTextElement
    {
        public SvgTextElement() { }
        public SvgTextElement(string s) { AddChild(new TextNode(s)); }
        public SvgTextElement(string s, SvgLength x, SvgLength y) : base(s, x, y) { }
        public override string Name => "text";
    }

    public class SvgTspanElement : SvgBaseTextElement
    {
        public SvgTspanElement(string s) { AddChild(new TextNode(s)); }
        public override string Name => "tspan";
    }

    public class SvgDefsElement : SvgElement
    {
        public override string Name => "defs";
    }

    public class SvgPatternElement : SvgElement
    {
        public override string Name => "pattern";
    }

    public class SvgGenericElement : SvgElement
    {
        private readonly string _name;
        public SvgGenericElement(string name) { _name = name; }
        public override string Name => _name;
    }

    public class SvgDescElement : SvgElement
    {
        public SvgDescElement(string text) { AddChild(new TextNode(text)); }
        public override string Name => "desc";
    }

    /// <summary>Document metadata, written as Dublin Core terms in RDF.</summary>
    public class SvgMetadataElement : SvgElement
    {
        private const string Rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        private const string Dc = "http://purl.org/dc/elements/1.1/";

        public override string Name => "metadata";
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string Publisher { get; set; }
        public string Identifier { get; set; }

        public override void WriteXmlElements(XmlDocument doc, XmlElement parent)
        {
            var me = doc.CreateElement("", Name, doc.NamespaceURI);
            var desc = doc.CreateElement("rdf", "Description", Rdf);
            void Term(string name, string value)
            {
                if (value == null) return;
                var e = doc.CreateElement("dc", name, Dc);
                e.InnerText = value;
                desc.AppendChild(e);
            }
            Term("title", Title);
            Term("description", Description);
            Term("date", Date.ToString("yyyy-MM-dd"));
            Term("publisher", Publisher);
            Term("identifier", Identifier);
            me.AppendChild(doc.CreateElement("rdf", "RDF", Rdf)).AppendChild(desc);
            if (parent != null) parent.AppendChild(me);
            else doc.AppendChild(me);
        }
    }
}
