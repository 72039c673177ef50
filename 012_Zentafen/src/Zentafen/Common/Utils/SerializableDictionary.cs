/*
 * Writing and reading follow the same item, key, value nesting, and each key or value is handed to
 * Read or Write, which choose a serializer for its type. ReadXml stores entries through the
 * indexer, so a key repeated in the XML keeps its last value instead of throwing, and reading does
 * not clear entries already present. WriteXml writes no wrapper element of its own, because the
 * calling serializer writes the dictionary root around it. A new serializer is built for every key
 * and value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zentafen.Common.Utils
{
    /// <summary>
    /// A Dictionary that XML serializers can write and read, as
    /// &lt;item&gt;&lt;key&gt;..&lt;/key&gt;&lt;value&gt;..&lt;/value&gt;&lt;/item&gt; elements.
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            // This has to be read before Read moves past the start tag. A self-closing dictionary
            // element has no end tag, so it returns before ReadEndElement.
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (empty) return;
            // MoveToContent skips whitespace, and the loop stops at the dictionary's end tag.
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                var key = (TKey)Read(typeof(TKey), reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                var value = (TValue)Read(typeof(TValue), reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                this[key] = value;
            }
            // This consumes the wrapper's end tag, which leaves the reader after the dictionary
            // for the caller.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var pair in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                Write(typeof(TKey), writer, pair.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                Write(typeof(TValue), writer, pair.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        // Data contract types (which need not have a public constructor) go through the
        // DataContractSerializer, other types through the XmlSerializer.
        private static bool IsDataContract(Type type) => type.IsDefined(typeof(DataContractAttribute), false);

        /// <summary>
        /// IsDefined is called with inherit false, so an attribute on a base type alone sends the
        /// type to XmlSerializer.
        /// </summary>
        private static object Read(Type type, XmlReader reader) => IsDataContract(type)
            ? new DataContractSerializer(type).ReadObject(reader)
            : new XmlSerializer(type).Deserialize(reader);

        private static void Write(Type type, XmlWriter writer, object value)
        {
            if (IsDataContract(type)) new DataContractSerializer(type).WriteObject(writer, value);
            else new XmlSerializer(type).Serialize(writer, value);
        }
    }
}
