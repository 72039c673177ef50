/*
 * Writes an empty element marked xsi:nil="true", the XML Schema way of stating an explicitly null
 * value. The name must not be null.
 */
using System;
using System.Xml;

namespace Zentafen.Map.Gml
{
  public static class XmlWriterExtensions
  {
    public static void WriteNilElement(this XmlWriter writer, string prefix, string name)
    {
      if (name == null) throw new ArgumentNullException(nameof(name));

      writer.WriteStartElement(prefix, name, null);
      writer.WriteAttributeString("xsi", "nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
      writer.WriteEndElement();
    }
  }
}
