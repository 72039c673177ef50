using System.Xml;

namespace Zentafen.Map.Utils;

public static class XmlDocumentExtensions
{
    /// <summary>Appends &lt;name&gt;value&lt;/name&gt; to parent (an empty element for a null value).</summary>
    public static void AppendChildElement(this XmlDocument doc, XmlElement parent, string name, string value)
    {
        var element = doc.CreateElement(name);
        element.InnerText = value ?? string.Empty;
        parent.AppendChild(element);
    }
}
