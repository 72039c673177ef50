/*
 * An SVG text element whose child node holds the text; it is written out under the name "text",
 * and textLength and transform are kept in the attribute table.
 */
using SvgNet.Interfaces;
using SvgNet.Types;

namespace SvgNet.Elements
{
    public sealed class SvgTextSymbolElement : SvgBaseTextElement, IElementWithText
    {
        public SvgTextSymbolElement()
        {
        }

        public SvgTextSymbolElement(string symbol)
        {
            AddChild(new TextNode(symbol));
        }

        public SvgTextSymbolElement(string s, SvgLength x, SvgLength y, bool useTSpan = true)
        {
            AddChild(new TextSymbolNode(s, useTSpan));
            X = x;
            Y = y;
        }

        public override string Name
        {
            get { return "text"; }
        }

        public string Text
        {
            // Reads and writes the first child as a TextNode, so it needs a child added by one of
            // the constructors that take arguments.
            get { return ((TextNode)FirstChild).Text; }
            set { ((TextNode)FirstChild).Text = value; }
        }

        public SvgLength TextLength
        {
            get { return (SvgLength)_atts["textLength"]; }
            set { _atts["textLength"] = value; }
        }

        public string Transform
        {
            get { return (string)_atts["transform"]; }
            set { _atts["transform"] = value; }
        }
    }
}
