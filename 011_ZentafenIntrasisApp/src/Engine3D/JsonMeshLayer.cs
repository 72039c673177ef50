/*
 * Accumulates mesh data for one layer in flat lists and serializes the object to JSON with
 * Newtonsoft.Json. Positions and normals are stored as x, y, z triples per vertex, texture
 * coordinates as pairs and colours as RGBA floats in 0..1, alongside vertex indices and ObjIndex
 * ranges that tie vertex spans to object ids. The AddTriangle overloads keep positions, normals,
 * indices and colours in step for each triangle, while the lower-level Add methods append raw
 * values and leave that alignment to the caller. ToStreams writes the public properties, including
 * fresh array copies of the lists, into a memory stream rewound to its start.
 */
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Media.Media3D;
using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common.Data;
using Zentafen.Map.Utils;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Newtonsoft.Json;
using Color = System.Windows.Media.Color;

namespace Zentafen.IntrasisApp.Engine3D;

public class JsonMeshLayer : ILayerDataAccess
{
    #region members

    /// <summary>
    /// Flat x, y, z list in which vertex n occupies entries 3n to 3n + 2, which is why
    /// AddTriangle(Point3D…) divides counts by 3.
    /// </summary>
    private readonly List<float> _vertexPositions;
    private readonly List<float> _vertexNormals;
    private readonly List<float> _vertexTextureCoords;
    private readonly List<int> _vertexIndex;
    private readonly List<ObjIndex> _objectIndex;
    /// <summary>
    /// Not readonly because SetPointColors replaces it with a new list, discarding earlier colours.
    /// </summary>
    private List<float> _vertexColors;
    /// <summary>
    /// Number of colour copies SetPointColors appends per input colour; the parameterless
    /// constructor sets -1, so that loop then adds nothing.
    /// </summary>
    private readonly int _geomTriangleCount;

    #endregion

    #region Constructors

    /// <summary>
    /// The two constructors differ only in _geomTriangleCount; eventType and stackType start as
    /// sendToStack and meshColor, and ToStreams overwrites both.
    /// </summary>
    public JsonMeshLayer()
    {
        _geomTriangleCount = -1;
        _vertexPositions = new List<float>();
        _vertexNormals = new List<float>();
        _vertexTextureCoords = new List<float>();
        _vertexIndex = new List<int>();
        _objectIndex = new List<ObjIndex>();
        _vertexColors = new List<float>();
        eventType = "sendToStack";
        stackType = "meshColor";
        visible = true;
    }

    public JsonMeshLayer(int geomTriangleCount)
    {
        _geomTriangleCount = geomTriangleCount;
        _vertexPositions = new List<float>();
        _vertexNormals = new List<float>();
        _vertexTextureCoords = new List<float>();
        _vertexIndex = new List<int>();
        _objectIndex = new List<ObjIndex>();
        _vertexColors = new List<float>();
        eventType = "sendToStack";
        stackType = "meshColor";
        visible = true;
    }

    #endregion

    #region properties

    public int layerId { get; set; }
    public bool visible { get; set; }

    public string culling { get; set; }

    public string font { get; set; }
    public float fontSize { get; set; }
    public byte[] fontColor { get; set; }
    public bool fontBold { get; set; }
    public bool fontUnderline { get; set; }
    public bool fontItalic { get; set; }
    public string eventType { get; set; }
    public string stackType { get; set; }

    /// <summary>
    /// Each get copies the list with ToArray, so the serializer and any other reader get a
    /// snapshot: changing the returned array does not change the layer, and repeated reads allocate
    /// every time. The attribute keeps these large arrays out of the debugger view.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float[] vertexPositions => _vertexPositions.ToArray();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float[] vertexNormals => _vertexNormals.ToArray();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float[] vertexTextureCoords => _vertexTextureCoords.ToArray();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]

    public int[] vertexIndex => _vertexIndex.ToArray();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]

    public ObjIndex[] objectIndex => _objectIndex.ToArray();
    #endregion

    internal void LogCount(bool fullLog = false) { }

    #region vertextpositions

    public void AddVertexPosition(float value)
    {
        _vertexPositions.Add(value);
    }

    public void AddVertexPosition(float x, float y, float z)
    {
        _vertexPositions.AddRange(new[] { x, y, z });
    }

    public void AddVertexPosition(Point3Df pt)
    {
        _vertexPositions.AddRange(new[] { pt.X, pt.Y, pt.Z });
    }

    public void AddVertexPositions(IEnumerable<float> newVertexPositions)
    {
        _vertexPositions.AddRange(newVertexPositions);
    }

    #endregion

    #region Vertexnormals

    public void AddVertexNormal(float value)
    {
        _vertexNormals.Add(value);
    }

    public void AddVertexNormal(List<float> newVertexNormals)
    {
        _vertexNormals.AddRange(newVertexNormals);
    }

    public void AddVertexNormal(float x, float y, float z)
    {
        _vertexNormals.AddRange(new[] { x, y, z });
    }

    public void AddVertexNormal(Vector3Df normal)
    {
        _vertexNormals.AddRange(new[] { normal.X, normal.Y, normal.Z });
    }

    public void AddRangeVertexNormal(IEnumerable<float> values)
    {
        _vertexNormals.AddRange(values);
    }

    #endregion

    #region vertextextcoords

    public void AddVertexTextureCoord(float value)
    {
        _vertexTextureCoords.Add(value);
    }

    public void AddVertexTextureCoord(float x, float y)
    {
        _vertexTextureCoords.AddRange(new[] { x, y });
    }

    public void AddVertexTextureCoord(TextureCoordinate textCoord)
    {
        _vertexTextureCoords.AddRange(new[] { textCoord.X, textCoord.Y });
    }

    #endregion

    #region Vertexindices

    public void AddVertexIndex(int value)
    {
        _vertexIndex.Add(value);
    }

    /// <summary>
    /// Shifts each index by the offset so that a block indexed from zero can be appended after
    /// existing vertices, e.g. [0, 1, 2] with offset 9 adds 9, 10, 11.
    /// </summary>
    public void AddVertexIndex(List<int> newVertexIndex, int vertextIndexOffset)
    {
        foreach (var item in newVertexIndex)
        {
            _vertexIndex.Add(item + vertextIndexOffset);
        }
    }

    #endregion

    #region ObjectIndex

    public void AddObjectIndex(ObjIndex objIndex)
    {
        _objectIndex.Add(objIndex);
    }

    /// <summary>
    /// Records the object range with start and end as given and always returns -1.
    /// </summary>
    public int AddObject(int objectId, int start, int end)
    {
        _objectIndex.Add(new ObjIndex(start, end, objectId));
        return -1;
    }

    #endregion
    #region Not used 
    public void SaveBlock(bool finalSave = false) { }
    #endregion

    public void AddLabel(Point3Df pt, string text) { }
    #region Color handling
    /// <summary>
    /// Converts 0–255 channels to 0..1 floats (128 becomes about 0.502) and appends the same RGBA
    /// quadruple once per point, 4 × geomPointCount floats in all; a zero or negative count adds
    /// nothing.
    /// </summary>
    public void SetColor(StyleColor color, int geomPointCount)
    {
        _vertexColors ??= new List<float>();

        var tempclr = new float[4];
        tempclr[0] = (float)(color.Red / 255.0);
        tempclr[1] = (float)(color.Green / 255.0);
        tempclr[2] = (float)(color.Blue / 255.0);
        tempclr[3] = (float)(color.Alpha / 255.0);
        for (var i = 0; i < geomPointCount; i++)
        {
            _vertexColors.AddRange(tempclr);
        }
    }

    public void SetColor(Color color, int geomPointCount)
    {
        _vertexColors ??= new List<float>();

        var tempclr = new float[4];
        tempclr[0] = (float)(color.R / 255.0);
        tempclr[1] = (float)(color.G / 255.0);
        tempclr[2] = (float)(color.B / 255.0);
        tempclr[3] = (float)(color.A / 255.0);
        for (var i = 0; i < geomPointCount; i++)
        {
            _vertexColors.AddRange(tempclr);
        }
    }

    /// <summary>
    /// Alpha comes from transparency instead of the colour: 0.25 gives alpha 0.75, and values
    /// outside 0..1 pass through unclamped.
    /// </summary>
    public void SetColor(Color color, float transparency, int geomPointCount)
    {
        _vertexColors ??= new List<float>();

        var tempclr = new float[4];
        tempclr[0] = (float)(color.R / 255.0);
        tempclr[1] = (float)(color.G / 255.0);
        tempclr[2] = (float)(color.B / 255.0);
        tempclr[3] = (1 - transparency);
        for (var i = 0; i < geomPointCount; i++)
        {
            _vertexColors.AddRange(tempclr);
        }
    }

    /// <summary>
    /// Replaces all existing colours. Each distinct int value is converted once and cached, then
    /// appended _geomTriangleCount times for each entry of pointColors in input order, so repeated
    /// values reuse the cached array.
    /// </summary>
    public void SetPointColors(List<int> pointColors)
    {
        SortedList<int, float[]> translateCachedColors = new SortedList<int, float[]>();

        _vertexColors = new List<float>();

        foreach (var clr in pointColors)
        {
            float[] tempclr = null;
            if (!translateCachedColors.ContainsKey(clr))
            {
                var tPref = Zentafen.LibSymbol.Utils.ColorHelper.ToColor(clr);
                tempclr = new float[4];
                tempclr[0] = (float)(tPref.R / 255.0);
                tempclr[1] = (float)(tPref.G / 255.0);
                tempclr[2] = (float)(tPref.B / 255.0);
                tempclr[3] = (float)(tPref.A / 255.0);
                translateCachedColors.Add(clr, tempclr);
            }
            tempclr = translateCachedColors[clr];

            for (var i = 0; i < _geomTriangleCount; i++)
            {
                _vertexColors.AddRange(tempclr);
            }
        }
    }
    #endregion
    #region addtriangle

    /// <summary>
    /// Appends one triangle with its own three vertices, so no vertices are shared. start is the
    /// float count before adding, so start / 3 is the new first vertex number: with 6 floats
    /// stored, the indices become 2, 3, 4 and the range is ObjIndex(2, 5, objectId).
    /// </summary>
    public void AddTriangle(Point3D p1, Point3D p2, Point3D p3, Color color, int objectId)
    {
        var start = _vertexPositions.Count;
        AddPoint(p1);
        AddPoint(p2);
        AddPoint(p3);

        // The flat normal is (p2 − p1) × (p3 − p2), repeated for all three vertices, and its
        // direction follows the winding order of p1, p2, p3.
        var v1 = p2 - p1;
        var v2 = p3 - p2;
        var normal = Vector3D.CrossProduct(v1, v2);
        normal.Normalize();
        var surfaceNormal = new float[] { (float)normal.X, (float)normal.Y, (float)normal.Z };
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);

        for (var i = start / 3; i < _vertexPositions.Count / 3; i++)
        {
            _vertexIndex.Add(i);
        }

        SetColor(color, 3);

        var start1 = start / 3;
        AddObjectIndex(new ObjIndex(start1, start1 + 3, objectId));
    }

    /// <summary>
    /// Returns the unit normal and records no ObjIndex entry.
    /// </summary>
    public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color)
    {
        AddPoint(p1);
        AddPoint(p2);
        AddPoint(p3);
        var v1 = p2 - p1;
        var v2 = p3 - p2;
        var normal = Vector3Df.Cross(v1, v2);
        normal.Normalize();
        var surfaceNormal = new[] { normal.X, normal.Y, normal.Z };
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        // The first new index is one past the largest stored index, or 0 for an empty list through
        // DefaultIfEmpty(-1); stored indices 0..5 give 6, 7, 8. Every call scans the whole index
        // list.
        var start = _vertexIndex.DefaultIfEmpty(-1).Max() + 1;

        for (var i = 0; i < 3; i++)
        {
            _vertexIndex.Add(start + i);
        }

        SetColor(color, 3);

        return normal;
    }

    /// <summary>
    /// Uses the caller's counter instead of scanning: it supplies the three new indices and is left
    /// advanced by 3, so the same variable has to be passed to every call that builds one index
    /// sequence.
    /// </summary>
    public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, ref int nextVertexIndex)
    {
        AddPoint(p1);
        AddPoint(p2);
        AddPoint(p3);
        var v1 = p2 - p1;
        var v2 = p3 - p2;
        var normal = Vector3Df.Cross(v1, v2);
        normal.Normalize();
        var surfaceNormal = new[] { normal.X, normal.Y, normal.Z };
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);

        for (var i = 0; i < 3; i++)
        {
            _vertexIndex.Add(nextVertexIndex++);
        }

        SetColor(color, 3);
        return normal;
    }

    /// <summary>
    /// sign scales v1 before the cross product, and because the cross product is linear, -1 flips
    /// the normal while positive values keep it; after normalizing only the sign of sign matters.
    /// </summary>
    public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, ref int nextVertexIndex, float sign)
    {
        AddPoint(p1);
        AddPoint(p2);
        AddPoint(p3);
        var v1 = p2 - p1;
        var v2 = p3 - p2;
        var normal = Vector3Df.Cross(sign * v1, v2);
        normal.Normalize();
        var surfaceNormal = new[] { normal.X, normal.Y, normal.Z };
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);

        for (var i = 0; i < 3; i++)
        {
            _vertexIndex.Add(nextVertexIndex++);
        }

        SetColor(color, 3);
        return normal;
    }

    /// <summary>
    /// The normal is computed before any list is touched: when it has a NaN component the triangle
    /// is skipped entirely, nothing is appended and nextVertexIndex stays unchanged, so the lists
    /// remain aligned.
    /// </summary>
    public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, float transparency, ref int nextVertexIndex)
    {
        var v1 = p2 - p1;
        var v2 = p3 - p2;
        var normal = Vector3Df.Cross(v1, v2);
        normal.Normalize();
        if (normal.HasNaN())
            return normal;

        var surfaceNormal = new[] { normal.X, normal.Y, normal.Z };
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);

        AddPoint(p1);
        AddPoint(p2);
        AddPoint(p3);
        for (var i = 0; i < 3; i++)
        {
            _vertexIndex.Add(nextVertexIndex++);
        }

        SetColor(color, transparency, 3);
        return normal;
    }

    /// <summary>
    /// Combines the transparency handling with the sign flip, and the same NaN check skips the
    /// triangle before anything is added.
    /// </summary>
    public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, float transparency, ref int nextVertexIndex, float sign)
    {
        var v1 = p2 - p1;
        var v2 = p3 - p2;
        var normal = Vector3Df.Cross(sign * v1, v2);
        normal.Normalize();
        if (normal.HasNaN())
            return normal;

        var surfaceNormal = new[] { normal.X, normal.Y, normal.Z };
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        _vertexNormals.AddRange(surfaceNormal);
        AddPoint(p1);
        AddPoint(p2);
        AddPoint(p3);

        for (var i = 0; i < 3; i++)
        {
            _vertexIndex.Add(nextVertexIndex++);
        }

        SetColor(color, transparency, 3);
        return normal;
    }

    #endregion

    #region addpoint

    /// <summary>
    /// Narrows each double coordinate to float, so large coordinates lose precision.
    /// </summary>
    internal void AddPoint(Point3D pt)
    {
        _vertexPositions.Add((float)pt.X);
        _vertexPositions.Add((float)pt.Y);
        _vertexPositions.Add((float)pt.Z);
    }

    public void AddPoint(Point3Df pt)
    {
        _vertexPositions.Add(pt.X);
        _vertexPositions.Add(pt.Y);
        _vertexPositions.Add(pt.Z);
    }

    #endregion

    /// <summary>
    /// this will scan all the vertices to build the Extent3D.
    /// </summary>
    /// <returns></returns>
    internal Extent3D GetExtent3D()
    {
        var extent3D = new Extent3D();

        // Assumes the position count is a multiple of three, since a trailing partial triple makes
        // i + 1 or i + 2 run past the end and throw; an empty layer returns the untouched new
        // Extent3D.
        for (int i = 0; i < _vertexPositions.Count; i += 3)
        {
            extent3D.ExpandX(_vertexPositions[i]);
            extent3D.ExpandY(_vertexPositions[i + 1]);
            extent3D.ExpandZ(_vertexPositions[i + 2]);
        }

        return extent3D;
    }

    public void ClearVertexTextureCoord()
    {
        _vertexTextureCoords.Clear();
    }

    /// <summary>
    /// Sets stackType and eventType first so the JSON carries the requested values; they also stay
    /// set on the object afterwards.
    /// </summary>
    public Stream[] ToStreams(Stream existingStream, string inStackType = "meshColor", string inEventType = "sendToStack")
    {
        stackType = inStackType;
        eventType = inEventType;

        var serializer = new JsonSerializer();
        serializer.Culture = CultureInfo.InvariantCulture;
        var ms = new MemoryStream();
        // The writers are flushed but not disposed, because closing them would also close ms
        // before it is returned.
        var jout = new JsonTextWriter(new StreamWriter(ms));

        serializer.Serialize(jout, this);
        jout.Flush();
        // Rewinds so readers start at the beginning of the JSON; existingStream, when given,
        // follows it unchanged in the returned array.
        ms.Position = 0;
        if (existingStream == null)
            return new[] { ms };

        return new[] { ms, existingStream };
    }
}

/// <summary>
/// Immutable vertex range for one object id; AddTriangle(Point3D…) stores end as start + 3, one
/// past the last vertex.
/// </summary>
public class ObjIndex
{
    public ObjIndex(int _start, int _end, int _id)
    {
        start = _start;
        end = _end;
        id = _id;
    }

    public int start { get; }
    public int end { get; }
    public int id { get; }
}
