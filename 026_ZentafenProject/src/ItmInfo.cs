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
    /// Information about the transformation of vertices for an ITM file and a Tiles directory containing .dae files.
    /// </summary>
    /// <remarks>
    /// For implementation detail see the document Transformation av vertex points.
    /// </remarks>

    [Serializable]
    [XmlRoot("MapBackground", Namespace = "http://www.agency.example/Intrasis", IsNullable = false)]
    public class ItmInfo : ISerializable, IXmlSerializable
    {
        /// <summary>
        /// Parameterless constructor required by XmlSerializer; the instance is then filled through
        /// ReadXml.
        /// </summary>
        public ItmInfo() { }

        /// <summary>
        /// Binary deserialization constructor; keys match those written by GetObjectData.
        /// </summary>
        public ItmInfo(SerializationInfo info, StreamingContext context)
        {
            TiledFileName = info.GetString(nameof(TiledFileName));
            IsTransforming = info.GetBoolean(nameof(IsTransforming));
            string modelBBoxStr = info.GetString(nameof(ModelBBox));
            // '|'-separated invariant-culture text, e.g. "0|1|0|1|0|1" gives six doubles; a null
            // string leaves the array null.
            ModelBBox = modelBBoxStr?.Split('|').Select(val => Convert.ToDouble(val, CultureInfo.InvariantCulture)).ToArray();
            string valueSpace = info.GetString(nameof(ValueSpace));
            ValueSpace = valueSpace?.Split('|').Select(val => Convert.ToDouble(val, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// ITM file (FullFilePath to the OSG file) containing the actual vertices.
        /// </summary>
        public string TiledFileName { get; set; }

        /// <summary>
        /// 'True' if the ModelBBox and ValueSpace parameters should be used.
        /// </summary>
        public bool IsTransforming { get; set; }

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
        public static ItmInfo Load(Stream fileStream)
        {
            // Failures are logged and reported as null, so callers must check the result.
            try
            {
                ItmInfo itmInfo;
                // Disposing the reader also closes the caller's stream.
                using (var sr = new StreamReader(fileStream))
                {
                    XmlReader reader = new XmlTextReader(sr);
                    var serializer = new XmlSerializer(typeof(ItmInfo));
                    // The root element name comes from XmlRoot, which is MapBackground rather than
                    // the class name, so existing files depend on that name.
                    itmInfo = (ItmInfo)serializer.Deserialize(reader);
                }

                return itmInfo;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog("Exception in ItmInfo.Load(): {0}", exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// Copy the stream to the output stream.
        /// </summary>
        public void CopyTo(Stream stream)
        {
            // Only the temporary buffer is closed; the destination stream stays open.
            Stream srcStream = GetStream();
            srcStream.CopyTo(stream);
            srcStream.Close();
        }

        /// <summary>
        /// Returns a new MemoryStream rewound to zero; the caller must dispose it.
        /// </summary>
        public Stream GetStream()
        {
            var outputStream = new MemoryStream();
            // leaveOpen keeps the buffer usable after the writer is disposed and flushed.
            using (var sw = new StreamWriter(outputStream, System.Text.Encoding.UTF8, 4096, true))
            {
                var serializer = new XmlSerializer(typeof(ItmInfo));
                serializer.Serialize(sw, this);
            }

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
            // A null or empty name returns false before any file is created.
            if (string.IsNullOrEmpty(fileName))
            {
                Kernel32.DebugLog("fileName is null");
                return false;
            }

            try
            {
                // Overwrites any existing file.
                using (var sw = new StreamWriter(fileName, false, System.Text.Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(ItmInfo));
                    serializer.Serialize(sw, this);
                }

                return true;
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog("Exception in ItmInfo.Save(): {0}", exception.ToString());
                return false;
            }
        }
        #region ISerializable

        /// <summary>
        /// ModelBBox and ValueSpace must be non-null; the Join calls dereference them.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            info.AddValue(nameof(TiledFileName), TiledFileName);
            info.AddValue(nameof(IsTransforming), IsTransforming);
            string modelBBoxStr = string.Join("|", ModelBBox.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            info.AddValue(nameof(ModelBBox), modelBBoxStr);
            string valueSpace = string.Join("|", ValueSpace.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            info.AddValue(nameof(ValueSpace), valueSpace);
        }

        /// <summary>
        /// Explicit interface entry forwarding to the public method.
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
            TiledFileName = reader[nameof(TiledFileName)];
            // Only the exact "True" is true; a missing attribute gives false.
            IsTransforming = string.CompareOrdinal(reader[nameof(IsTransforming)], @"True") == 0;
            string modelBBoxStr = reader[nameof(ModelBBox)];
            // Any empty or non-numeric segment throws; Load turns that into a null result.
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
            writer.WriteAttributeString(nameof(TiledFileName), TiledFileName);
            writer.WriteAttributeString(nameof(IsTransforming), IsTransforming ? @"True" : @"False");
            // Both arrays must be set before serializing; the invariant culture keeps the text
            // readable on any locale.
            string modelBBoxStr = string.Join("|", ModelBBox.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            writer.WriteAttributeString(nameof(ModelBBox), modelBBoxStr);
            string valueSpace = string.Join("|", ValueSpace.Select(dbl =>
                dbl.ToString(CultureInfo.InvariantCulture)).ToArray());
            writer.WriteAttributeString(nameof(ValueSpace), valueSpace);
        }
        #endregion IXmlSerializable
    }
}
