using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zentafen.SystemUtils;

namespace Zentafen.Project
{

    /// <summary>
    /// Information about the transformation of vertices in an IOM file.
    /// </summary>
    /// <remarks>
    /// For implementation detail see the document Transformation av vertex points.
    /// </remarks>

    [Serializable]
    [XmlRoot("IomInfo", Namespace = "http://www.agency.example/Intrasis", IsNullable = false)]
    public class IomInfo : ISerializable, IXmlSerializable
    {
        /// <summary>
        /// Parameterless constructor required by XmlSerializer; the instance is then filled through
        /// ReadXml.
        /// </summary>
        public IomInfo() { }

        /// <summary>
        /// Binary deserialization constructor; keys match the names written by GetObjectData.
        /// </summary>
        public IomInfo(SerializationInfo info, StreamingContext context)
        {
            ObjectFileName = info.GetString(nameof(ObjectFileName));
            IsTransforming = info.GetBoolean(nameof(IsTransforming));
            VertexPositionAsFloat = info.GetBoolean(nameof(VertexPositionAsFloat));
            string modelBBoxStr = info.GetString(nameof(ModelBBox));
            // Arrays travel as '|'-joined invariant-culture text, e.g. "0|10.5|0|20|-1|3" becomes
            // six doubles; a null string leaves the array null.
            ModelBBox = modelBBoxStr?.Split('|').Select(val => Convert.ToDouble(val, CultureInfo.InvariantCulture)).ToArray();
            string valueSpace = info.GetString(nameof(ValueSpace));
            ValueSpace = valueSpace?.Split('|').Select(val => Convert.ToDouble(val, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// IOM file (FullFilePath to the OSG file) containing the actual vertices.
        /// </summary>
        public string ObjectFileName { get; set; }

        /// <summary>
        /// 'True' if the ModelBBox and ValueSpace parameters should be used.
        /// </summary>
        public bool IsTransforming { get; set; }

        /// <summary>
        /// 'True' if the vertex points are saved as float instead of double.
        /// </summary>
        public bool VertexPositionAsFloat { get; set; }

        /// <summary>
        /// Model bounding box, 6 values, Xmin, Xmax, Ymin, Ymax, Zmin, Zmax.
        /// </summary>
        public double[] ModelBBox { get; set; }

        /// <summary>
        /// Actual value space, 6 values in this order.
        /// </summary>
        public double[] ValueSpace { get; set; }

        /// <summary>
        /// Load from fileName.
        /// </summary>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        public static IomInfo Load(Stream fileStream)
        {
            // Any read or parse failure is logged and turned into a null result, so callers must
            // check for null rather than catch.
            try
            {
                IomInfo iomInfo;
                // Disposing the StreamReader also closes the caller's stream.
                using (var sr = new StreamReader(fileStream))
                {
                    XmlReader reader = new XmlTextReader(sr);
                    var serializer = new XmlSerializer(typeof(IomInfo));
                    // Deserialize ends up in ReadXml, so the XML shape is set by that method
                    // rather than by the properties.
                    iomInfo = (IomInfo)serializer.Deserialize(reader);
                }

                return iomInfo;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog("Exception in IomInfo.Load(): {0}", exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// Copy the stream to the output stream.
        /// </summary>
        public void CopyTo(Stream stream)
        {
            // The temporary buffer is closed here; the caller's stream stays open and is left
            // positioned after the written XML.
            Stream srcStream = GetStream();
            srcStream.CopyTo(stream);
            srcStream.Close();
        }

        /// <summary>
        /// Returns a new MemoryStream rewound to position zero; the caller owns it and must dispose
        /// it.
        /// </summary>
        public Stream GetStream()
        {
            var outputStream = new MemoryStream();
            // leaveOpen is true so disposing the writer flushes the XML without closing the buffer
            // that is returned.
            using (var sw = new StreamWriter(outputStream, System.Text.Encoding.UTF8, 4096, true))
            {
                var serializer = new XmlSerializer(typeof(IomInfo));
                serializer.Serialize(sw, this);
            }

            // Rewinding is needed, otherwise a reader would start at the end and see no data.
            outputStream.Position = 0;

            return outputStream;
        }


        /// <summary>
        /// Save to a fileName file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool Save(string fileName)
        {
            // An empty or null name is rejected before any file is created.
            if (string.IsNullOrEmpty(fileName))
            {
                Kernel32.DebugLog("fileName is null");
                return false;
            }

            try
            {
                // append is false, so an existing file is overwritten.
                using (var sw = new StreamWriter(fileName, false, System.Text.Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(IomInfo));
                    serializer.Serialize(sw, this);
                }

                return true;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog("Exception in IomInfo.Save(): {0}", exception.ToString());
                return false;
            }
        }
        #region ISerializable

        /// <summary>
        /// ModelBBox and ValueSpace must be non-null here; the Join calls dereference them.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            info.AddValue(nameof(ObjectFileName), ObjectFileName);
            info.AddValue(nameof(IsTransforming), IsTransforming);
            info.AddValue(nameof(VertexPositionAsFloat), VertexPositionAsFloat);
            string modelBBoxStr = string.Join("|", ModelBBox.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            info.AddValue(nameof(ModelBBox), modelBBoxStr);
            string valueSpace = string.Join("|", ValueSpace.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            info.AddValue(nameof(ValueSpace), valueSpace);
        }

        /// <summary>
        /// Explicit interface entry that forwards to the public method, so both routes write
        /// identical keys.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            GetObjectData(info, context);
        }
        #endregion ISerializable
        #region IXmlSerializable

        /// <summary>
        /// This method is reserved and should not be used.   When
        /// implementing the IXmlSerializable interface, you should
        /// return null (Nothing in Visual Basic) from this method,
        /// and instead, if specifying a custom schema is required, apply
        /// the <see cref="XmlSchemaProviderAttribute"/> to the class.
        /// </summary>
        /// <returns>An <see cref="XmlSchema"/>that describes the XML
        /// representation of the object that is produced by the
        /// <see cref="ReadXml"/>method and consumed by the
        /// <see cref="WriteXml"/> method.
        /// </returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> stream from which
        /// the object is deserialized.</param>
        public void ReadXml(XmlReader reader)
        {
            ObjectFileName = reader[nameof(ObjectFileName)];
            // Only the exact text "True" counts as true; a missing attribute or any other casing
            // reads as false.
            IsTransforming = string.CompareOrdinal(reader[nameof(IsTransforming)], @"True") == 0;
            VertexPositionAsFloat = string.CompareOrdinal(reader[nameof(VertexPositionAsFloat)], @"True") == 0;
            string modelBBoxStr = reader[nameof(ModelBBox)];
            // NumberStyles.Any with the invariant culture accepts forms such as "1e3" or "-2.5",
            // but any empty or bad segment throws, which Load reports as null.
            ModelBBox = modelBBoxStr?.Split('|').Select(val => double.Parse(val, NumberStyles.Any, CultureInfo.InvariantCulture)).ToArray();
            string valueSpace = reader[nameof(ValueSpace)];
            ValueSpace = valueSpace?.Split('|').Select(val => double.Parse(val, NumberStyles.Any, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> stream to which
        /// the object is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
            // All values are written as attributes on the root element, which is the form ReadXml
            // expects.
            writer.WriteAttributeString(nameof(ObjectFileName), ObjectFileName);
            writer.WriteAttributeString(nameof(IsTransforming), IsTransforming ? @"True" : @"False");
            writer.WriteAttributeString(nameof(VertexPositionAsFloat), VertexPositionAsFloat ? @"True" : @"False");
            // A null ModelBBox or ValueSpace omits its attribute, which ReadXml reads back as null; the
            // invariant culture keeps '.' as the decimal separator whatever the user locale.
            string modelBBoxStr = ModelBBox == null ? null : string.Join("|", ModelBBox.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            if (modelBBoxStr != null)
                writer.WriteAttributeString(nameof(ModelBBox), modelBBoxStr);
            string valueSpace = ValueSpace == null ? null : string.Join("|", ValueSpace.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            if (valueSpace != null)
                writer.WriteAttributeString(nameof(ValueSpace), valueSpace);
        }
        #endregion IXmlSerializable
    }
}
