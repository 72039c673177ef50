/*
 * Declares a contract for building one layer's geometry data. Vertex positions, normals, texture
 * coordinates, indices, colors, labels and object ranges are added through Add and Set methods,
 * and display settings such as visibility, culling and font are held as properties. SaveBlock
 * takes a flag marking the final save, and ToStreams returns the collected data as an array of
 * streams. The enums that follow name access modes, stream sections and export formats.
 */
using System.IO;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common.Interfaces;

namespace Zentafen.Db.Common.Data
{
    public interface ILayerDataAccess
    {
        int layerId { get; set; }
        bool visible { get; set; }
        string culling { get; set; }

        string font { get; set; }
        float fontSize { get; set; }
        byte[] fontColor { get; set; }

        bool fontBold { get; set; }
        bool fontUnderline { get; set; }
        bool fontItalic { get; set; }

        void AddVertexPosition(float value);
        /// <summary>
        /// Positions can be added as one component, as three components, as a point or as a
        /// sequence of floats.
        /// </summary>
        void AddVertexPosition(float x, float y, float z);
        void AddVertexPosition(Point3Df pt);
        void AddVertexPositions(IEnumerable<float> newVertexPositions);
        void AddPoint(Point3Df pt);

        void AddVertexNormal(float value);
        void AddVertexNormal(List<float> newVertexNormals);
        void AddVertexNormal(float x, float y, float z);
        void AddVertexNormal(Vector3Df normal);
        void AddRangeVertexNormal(IEnumerable<float> values);

        void AddVertexTextureCoord(float value);
        void AddVertexTextureCoord(float nX, float nY);
        void AddVertexTextureCoord(TextureCoordinate textureCoordinate);

        void AddVertexIndex(int value);
        void AddVertexIndex(List<int> newVertexIndex, int vertextIndexOffset);

        void AddLabel(Point3Df pt, string text);
        /// <summary>
        /// The color is passed with a count of geometry points. The second overload also takes a
        /// transparency value.
        /// </summary>
        void SetColor(Color color, int geomPointCount);
        void SetColor(Color color, float transparency, int geomPointCount);

        void ClearVertexTextureCoord();

        /// <summary>
        /// Add to object index
        /// </summary>
        /// <returns>Offset locaton</returns>
        int AddObject(int objectId, int start, int end);

        void SaveBlock(bool finalSave = false);

        /// <summary>
        /// Add triangle
        /// </summary>
        /// <returns> Face normal</returns>
        Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color);
        /// <summary>
        /// The ref parameter lets the implementation write the caller's next vertex index back to
        /// it, so one counter can run across several triangle calls. Later overloads add a float
        /// sign, a transparency value, or both.
        /// </summary>
        Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, ref int nextVertexIndex);
        Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, ref int nextVertexIndex, float sign);
        Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, float transparency, ref int nextVertexIndex);
        Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, float transparency, ref int nextVertexIndex, float sign);

        /// <summary>
        /// Every parameter has a default: a null existing stream, "meshColor" as the stack type and
        /// "sendToStack" as the event type.
        /// </summary>
        Stream[] ToStreams(Stream existingStream = null,
            string stackType = "meshColor", string eventType = "sendToStack");
    }



    /// <summary>
    /// NotSet is value 0, so a field of this enum that has never been assigned reads as NotSet.
    /// </summary>
    public enum JsonDataAccessMode
    {
        NotSet,
        Object,
        Label,
        Block,
    }

    /// <summary>
    /// The sections are listed from Start to Done, and Start is value 0.
    /// </summary>
    public enum JsonStreamState
    {
        Start,
        VertexPositions,
        Labels,
        VertexColors,
        VertexNormals,
        VertexTextureCoords,
        VertexIndex,
        ObjectIndex,
        End,
        Done
    }

    /// <summary>
    /// Plain, Custom and Directory take 0, 1 and 2, and Tar is set explicitly to 4, so no member
    /// has the value 3.
    /// </summary>
    public enum MetadataTemplateExportFormat
    {
        Plain,
        Custom,
        Directory,
        Tar = 4
    }
}
