/*
 * Packs 3D geometry into binary buffers and hands the buffers over as streams, or writes them to a
 * file. The nested writer and reader share one layout: little-endian values, arrays with a count
 * prefix, and strings padded to 4-byte boundaries. Callers add vertices, normals, indices, colours
 * and texture coordinates for one object into the per-object lists. AddObject then moves them into
 * the accumulated block lists and records the object's index range. SaveBlock and Flush serialize
 * the block into temp streams whose first int identifies the layout, and ToStreams returns those
 * streams once. The tile layout is written to a file by Save.
 */
using Zentafen.Db.Common.Entities;
using Zentafen.SystemUtils;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// Keeps two tiers of geometry lists (current object and accumulated block) plus a queue of
    /// finished streams; the ArrayBufferFormat chosen in the constructor decides which serializer
    /// SaveBlock and Flush use.
    /// </summary>
    public class ArrayBufferMeshDataAccess : ILayerDataAccess
    {
        /// <summary>
        /// BinaryWriter that adds count-prefixed arrays and UTF-8 strings padded to 4 bytes, so
        /// every section of the buffer starts on a 4-byte boundary.
        /// </summary>
        public class ArrayBufferWriter : BinaryWriter
        {
            public ArrayBufferWriter(Stream outputStream) : base(outputStream)
            {
            }

            public ArrayBufferWriter(Stream outputStream, Encoding encoding) : base(outputStream, encoding)
            {
            }

            public ArrayBufferWriter(Stream outputStream, Encoding encoding, bool leaveOpen) : base(outputStream, encoding, leaveOpen)
            {
            }

            /// <summary>
            /// Writes an int32 byte count, then the UTF-8 bytes; a null string writes only a count
            /// of 0, the same bytes as an empty string. For example "abc" writes 4 + 3 = 7 bytes,
            /// and the padding brings the total to 8 when the stream started empty.
            /// </summary>
            public void WriteString(string text, bool addPadding = true)
            {
                if (text != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    Write(bytes.Length);
                    Write(bytes);
                }
                else
                {
                    Write(0);
                }

                // Label text lists pass false so their strings sit back to back, with a single
                // padding written after the whole list.
                if(addPadding)
                    WritePadding();
            }

            /// <summary>
            /// Layout is an int32 element count followed by the elements; a null array throws on
            /// values.Length before anything is written.
            /// </summary>
            public void WriteArray(float[] values)
            {
                Write(values.Length);
                foreach (float v in values)
                {
                    Write(v);
                }
            }

            public void WriteArray(int[] values)
            {
                Write(values.Length);
                foreach (int v in values)
                {
                    Write(v);
                }
            }

            /// <summary>
            /// Each ushort takes 2 bytes and no padding is added here, so an odd count leaves the
            /// stream 2 bytes off 4-byte alignment until WritePadding is called.
            /// </summary>
            public void WriteArray(ushort[] values)
            {
                Write(values.Length);
                foreach (ushort v in values)
                {
                    Write(v);
                }
            }

            /// <summary>
            /// Unlike WriteArray, no count is written, so the reader must learn the length from
            /// elsewhere in the layout.
            /// </summary>
            public void WriteArrayValues(float[] values)
            {
                foreach (float v in values)
                {
                    Write(v);
                }
            }

            /// <summary>
            /// Same count-then-values layout as WriteArray; the double overload writes 8 bytes per
            /// element, so readers must know which element width was used.
            /// </summary>
            public void WriteList(List<float> values)
            {
                Write(values.Count);
                foreach (var value in values)
                {
                    Write(value);
                }
            }

            public void WriteList(List<double> values)
            {
                Write(values.Count);
                foreach (var value in values)
                {
                    Write(value);
                }
            }

            /// <summary>
            /// Booleans take a full 4-byte int (1 or 0) rather than a 1-byte bool, which keeps the
            /// stream aligned.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteBool(bool value) => Write(value ? 1 : 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WritePadding()
            {
                // Alignment is measured from BaseStream.Length, i.e. from the start of the whole
                // stream. Example: a length of 10 gives 4 - 2 = 2 zero bytes; a length of 12 gives
                // 4, which is treated as already aligned.
                var padding = 4 - (BaseStream.Length % 4);
                if (padding >= 4) return;
                for (int i = 0; i < padding; i++)
                {
                    Write((byte)0);
                }
            }
        }

        /// <summary>
        /// BinaryReader that keeps its own byte count, so padding can be skipped on streams that
        /// cannot seek or report position.
        /// </summary>
        public class ArrayBufferReader : BinaryReader
        {
            /// <summary>
            /// Advanced only by the hidden ReadInt32, ReadUInt16, ReadSingle and ReadBytes below
            /// and by the seek branches; reads through other base methods (for example ReadDouble)
            /// do not move it, and SkipPadding would then misalign.
            /// </summary>
            private long _position;

            public ArrayBufferReader(Stream stream) : base(stream)
            {
                _position = 0L;
            }

            /// <summary>
            /// Mirror of WriteString: an int32 length, then that many UTF-8 bytes. A length of 0
            /// yields an empty string, so a string written as null comes back as "". Pass false for
            /// strings written without padding.
            /// </summary>
            public string ReadString(bool havePadding = true)
            {
                int length = this.ReadInt32(); // Prefix length
                byte[] bytes = this.ReadBytes(length);
                string result = Encoding.UTF8.GetString(bytes);

                if (havePadding)
                {
                    SkipPadding();
                }
                return result;
            }

            /// <summary>
            /// Padding is derived from _position, not from BaseStream.Position. Example: after 10
            /// bytes read, 2 bytes are skipped; at 12 bytes nothing is skipped.
            /// </summary>
            public void SkipPadding()
            {
                var padding = 4 - (_position % 4);
                if (padding > 0 && padding < 4)
                {
                    // Seek does not go through the hidden ReadBytes, so _position is advanced by
                    // hand here.
                    if (BaseStream.CanSeek)
                    {
                        BaseStream.Seek(padding, SeekOrigin.Current);
                        _position += padding;
                    }
                    else
                    {
                        // The hidden ReadBytes advances _position itself, so no extra update is
                        // needed in this branch.
                        this.ReadBytes((int)padding);
                    }
                }
            }

            /// <summary>
            /// Skips an int32 count and then count * 4 bytes. Example: a count of 6 consumes 4 + 24
            /// bytes.
            /// </summary>
            public void SkipFloatArray()
            {
                var length = this.ReadInt32() * 4;
                if (BaseStream.CanSeek)
                {
                    BaseStream.Seek(length, SeekOrigin.Current);
                    _position += length;
                }
                else
                {
                    this.ReadBytes(length);
                }
            }

            /// <summary>
            /// Reads the count and then each float one at a time; a negative count makes the array
            /// allocation throw.
            /// </summary>
            public float[] ReadFloatArray()
            {
                var length = this.ReadInt32();
                float[] values = new float[length];
                for (int i = 0; i < length; i++)
                {
                    values[i] = this.ReadSingle();
                }
                return values;
            }

            public int[] ReadIntArray()
            {
                var length = this.ReadInt32();
                int[] values = new int[length];
                for (int i = 0; i < length; i++)
                {
                    values[i] = this.ReadInt32();
                }
                return values;
            }

            /// <summary>
            /// Ushort arrays are followed by padding in the writer's layouts, so call SkipPadding
            /// after this when the count is odd.
            /// </summary>
            public ushort[] ReadUShortArray()
            {
                var length = this.ReadInt32();
                ushort[] values = new ushort[length];
                for (int i = 0; i < length; i++)
                {
                    values[i] = this.ReadUInt16();
                }
                return values;
            }

            /// <summary>
            /// Returns the raw little-endian bytes without decoding them. The byte length is count
            /// * 4 here and in ReadIntArrayBytes, and count * 2 in ReadUShortArrayBytes.
            /// </summary>
            public byte[] ReadFloatArrayBytes()
            {
                var length = this.ReadInt32();
                return this.ReadBytes(length * 4);
            }

            public byte[] ReadIntArrayBytes()
            {
                var length = this.ReadInt32();
                return this.ReadBytes(length * 4);
            }

            public byte[] ReadUShortArrayBytes()
            {
                var length = this.ReadInt32();
                return this.ReadBytes(length * 2);
            }

            /// <summary>
            /// Logs both offsets so a drift between the stream position and the tracked _position
            /// can be seen.
            /// </summary>
            public void LogPos()
            {
                Kernel32.DebugLog("BaseStream.Position: {0}", BaseStream.Position);
                Kernel32.DebugLog("Position: {0}", _position);                
            }

            /// <summary>
            /// These 'new' members hide the base methods, so _position is updated only when the
            /// call is made through an ArrayBufferReader reference, not through a BinaryReader
            /// reference.
            /// </summary>
            public new int ReadInt32()
            {
                _position += 4;
                return base.ReadInt32();
            }

            public new ushort ReadUInt16()
            {
                _position += 2;
                return base.ReadUInt16();
            }

            public new float ReadSingle()
            {
                _position += 4;
                return base.ReadSingle();
            }

            /// <summary>
            /// _position grows by the requested count even when the base returns fewer bytes at end
            /// of stream.
            /// </summary>
            public new byte[] ReadBytes(int count)
            {
                _position += count;
                return base.ReadBytes(count);
            }
        }

        /// <summary>
        /// Texture source for the tile layout: it holds either the image bytes themselves
        /// (EntryName null) or an entry name to resolve later (Bytes null). WriteTileArrayFile
        /// writes indicator 1 or 2 according to which one is set.
        /// </summary>
        internal class Material
        {
            internal Material(string fileName, byte[] bytes)
            {
                FileName = fileName;
                EntryName = null;
                Bytes = bytes;
            }
            internal Material(string fileName, string entryName)
            {
                FileName = fileName;
                EntryName = entryName;
                Bytes = null;
            }
            public string FileName { get; set; }
            public string EntryName { get; set; }
            public byte[] Bytes { get; set; }
        }

        /// <summary>
        /// Geometry type string written by WriteArrayStream; only the third constructor sets it, so
        /// the other constructors leave it null, which is written as an empty string.
        /// </summary>
        private readonly string _geomType;

        /// <summary>
        /// Accumulated block lists: they hold every object moved in by SaveObject (and labels from
        /// AddLabel) until SaveBlock, Flush or an index overflow serializes and clears them.
        /// </summary>
        private List<float> _vertexPositions;
        private List<double> _dblVertexPositions;
        private List<float> _vertexNormals;
        private List<float> _vertexTextureCoords;
        private List<int> _vertexIndex;
        private List<float> _vertexColors;
        private List<int> _objectValues;
        private SortedList<string, Material> _materials;
        private SortedList<string, int[]> _materialIndices;
        private List<float> _translate;
        private List<string> _labels;

        /// <summary>
        /// Per-object lists filled by the Add* methods; SaveObject moves them into the block lists,
        /// while the IomBlocks and mesh branches of SaveBlock and Save serialize them directly.
        /// </summary>
        private List<float> _currObjVertexPositions;
        private List<double> _currObjDblVertexPositions;
        private List<float> _currObjVertexNormals;
        private List<float> _currObjVertexTextureCoords;
        private List<int> _currObjVertexIndex;
        private List<float> _currObjVertexColors;

        private List<string> _savedFiles;
        /// <summary>
        /// Finished buffers waiting for ToStreams; an entry can be null when a serializer caught an
        /// exception.
        /// </summary>
        private List<Stream> _streams;
        /// <summary>
        /// Only ModelTile is accepted here; any other format throws before a field is set.
        /// </summary>
        public ArrayBufferMeshDataAccess(ArrayBufferFormat bufferFormat)
        {
            if (bufferFormat != ArrayBufferFormat.ModelTile)
                throw new ArgumentOutOfRangeException(nameof(bufferFormat), string.Format("ArrayBufferFormat: {0} not valid for this constructor!", bufferFormat));

            ArrayBufferFormat = bufferFormat;
            stackType = "tiled";
            eventType = "sendTreeToTileStack";
            Init();
        }

        /// <summary>
        /// Maps the model style to a stack type and default event type; inEventType overrides the
        /// default when it is not null.
        /// </summary>
        public ArrayBufferMeshDataAccess(ArrayBufferFormat bufferFormat, string modelStyle, string inEventType = null)
        {
            ArrayBufferFormat = bufferFormat;
            switch (modelStyle)
            {
                case "PointCloud":
                    stackType = "point";
                    eventType = inEventType ?? "sendToStack";
                    break;
                case "ColorMesh":
                    stackType = "meshColor";
                    eventType = inEventType ?? "sendToStack";
                    break;
                case "TexturedMesh":
                    stackType = "mesh";
                    eventType = inEventType ?? "sendToTextureStack";
                    break;
                case "Mesh":
                    stackType = "wireframe";
                    eventType = inEventType ?? "sendToStack";
                    break;
                default:
                    // An unknown style leaves stackType and eventType null, and they are then
                    // written as empty strings.
                    break;
            }
            Init();
        }

        /// <summary>
        /// General constructor; the defaults produce a MeshColor buffer with stack "meshColor" and
        /// event "sendToStack".
        /// </summary>
        public ArrayBufferMeshDataAccess(string geomType, string inStackType = "meshColor", string inEventType = "sendToStack", ArrayBufferFormat arrayBufferFormat = ArrayBufferFormat.MeshColor)
        {
            ArrayBufferFormat = arrayBufferFormat;
            _geomType = geomType;
            eventType = inEventType;
            stackType = inStackType;
            Init();
        }

        public int layerId { get; set; }
        public bool visible { get; set; }
        public string culling { get; set; }

        //label properties
        public string font { get; set; }
        public float fontSize { get; set; }
        public byte[] fontColor { get; set; }
        public bool fontBold { get; set; }
        public bool fontUnderline { get; set; }
        public bool fontItalic { get; set; }
        public string TextureFileName { get; set; }
        public string stackType { get; set; }
        public string eventType { get; set; }
        /// <summary>
        /// Counts blocks written by SaveBlock (unless finalSave is set) and by the index-overflow
        /// path in SaveObject; Flush does not add to it.
        /// </summary>
        public int StreamCount { get; private set; }
        public int VertexIndexOffset { get; private set; }
        public ArrayBufferFormat ArrayBufferFormat { get; private set; }

        /// <summary>
        /// Float positions go to the single-precision list; the double-based overloads below write
        /// to a separate list instead.
        /// </summary>
        public void AddVertexPosition(float value)
        {
            _currObjVertexPositions.Add(value);
        }
        public void AddVertexPosition(float x, float y, float z)
        {
            _currObjVertexPositions.AddRange([x, y, z]);
        }

        public void AddVertexPosition(Point3Df pt)
        {
            _currObjVertexPositions.AddRange([pt.X, pt.Y, pt.Z]);
        }

        /// <summary>
        /// NaN coordinates are only logged; they are still stored.
        /// </summary>
        public void AddVertexPosition(System.Windows.Media.Media3D.Point3D pt)
        {
            if (double.IsNaN(pt.X) || double.IsNaN(pt.Y) || double.IsNaN(pt.Z))
            {
                Kernel32.DebugLog("vertexPosition values contains NaN!");
            }
            // Double positions are serialized only by the IomBlocks branch of SaveBlock, and only
            // when this list is not empty.
            _currObjDblVertexPositions.AddRange([pt.X, pt.Y, pt.Z]);
        }
        public void AddVertexPosition(double x, double y, double z)
        {
            _currObjDblVertexPositions.AddRange([x, y, z]);
        }

        /// <summary>
        /// Values are appended flat, so callers must supply complete x, y, z triples to keep three
        /// floats per vertex.
        /// </summary>
        public void AddVertexPositions(IEnumerable<float> newVertexPositions)
        {
            _currObjVertexPositions.AddRange(newVertexPositions);
        }
        /// <summary>
        /// Equivalent to AddVertexPosition(Point3Df); used by the AddTriangle overloads.
        /// </summary>
        public void AddPoint(Point3Df pt)
        {
            _currObjVertexPositions.Add(pt.X);
            _currObjVertexPositions.Add(pt.Y);
            _currObjVertexPositions.Add(pt.Z);
        }

        /// <summary>
        /// Normals are stored flat as x, y, z, in the same vertex order as the positions.
        /// </summary>
        public void AddVertexNormal(float value)
        {
            _currObjVertexNormals.Add(value);
        }

        public void AddVertexNormal(List<float> newVertexNormals)
        {
            _currObjVertexNormals.AddRange(newVertexNormals);
        }

        public void AddVertexNormal(float x, float y, float z)
        {
            _currObjVertexNormals.Add(x);
            _currObjVertexNormals.Add(y);
            _currObjVertexNormals.Add(z);
        }

        public void AddVertexNormal(Vector3Df normal)
        {
            _currObjVertexNormals.AddRange(normal.ToArray());
        }

        public void AddRangeVertexNormal(IEnumerable<float> values)
        {
            _currObjVertexNormals.AddRange(values);
        }

        /// <summary>
        /// Texture coordinates are stored flat as u, v pairs per vertex.
        /// </summary>
        public void AddVertexTextureCoord(float value)
        {
            _currObjVertexTextureCoords.Add(value);
        }

        public void AddVertexTextureCoord(float x, float y)
        {
            _currObjVertexTextureCoords.AddRange([x, y]);
        }
        public void AddVertexTextureCoord(TextureCoordinate textCoord)
        {
            _currObjVertexTextureCoords.AddRange([textCoord.X, textCoord.Y]);
        }
        public void AddVertexIndex(int value)
        {
            _currObjVertexIndex.Add(value);
        }
        /// <summary>
        /// Shifts each index by the offset so a list local to one object can point into a shared
        /// vertex array. Example: [0,1,2] with offset 30 adds 30, 31, 32.
        /// </summary>
        public void AddVertexIndex(List<int> newVertexIndex, int vertextIndexOffset)
        {
            foreach (int index in newVertexIndex)
            {
                _currObjVertexIndex.Add(index + vertextIndexOffset);
            }
        }
        /// <summary>
        /// Expects four floats (RGBA) per vertex, matching what SetColor produces.
        /// </summary>
        public void AddVertexColors(float[] clrValues)
        {
            _currObjVertexColors.AddRange(clrValues);
        }

        /// <summary>
        /// Normalized RGBA color
        /// </summary>
        /// <param name="color"></param>
        /// <param name="geomPointCount"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColor(Color color, int geomPointCount)
        {
            // Guards against a null list, although Init already creates it.
            if (_currObjVertexColors == null) _currObjVertexColors = [];

            // Byte channels become floats from 0 to 1. Example: R = 128 gives 128 / 255 ≈ 0.502; A
            // = 255 gives 1.0.
            float[] clrs =
            [
                (float)(color.R / 255.0),
                (float)(color.G / 255.0),
                (float)(color.B / 255.0),
                (float)(color.A / 255.0)
            ];

            // The same RGBA quadruple is appended once per point, so a triangle (count 3) adds 12
            // floats.
            for (int i = 0; i < geomPointCount; i++)
            {
                _currObjVertexColors.AddRange(clrs);
            }
        }

        /// <summary>
        /// Same as the overload above except that alpha is 1 - transparency (0.25 gives 0.75) and
        /// color.A is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColor(Color color, float transparency, int geomPointCount)
        {
            if (_currObjVertexColors == null) _currObjVertexColors = [];

            float[] clrs =
            [
                (float)(color.R / 255.0),
                (float)(color.G / 255.0),
                (float)(color.B / 255.0),
                1.0f - transparency
            ];

            for (int i = 0; i < geomPointCount; i++)
            {
                _currObjVertexColors.AddRange(clrs);
            }
        }

        /// <summary>
        /// Clears only the texture coordinates of the current object; the other per-object lists
        /// are kept.
        /// </summary>
        public void ClearVertexTextureCoord()
        {
            _currObjVertexTextureCoords.Clear();
        }

        /// <summary>
        /// A negative start is only logged, and the values still reach SaveObject. The return value
        /// is SaveObject's: -1 normally, or the next free index after a rebase.
        /// </summary>
        public int AddObject(int objectId, int start, int end)
        {
            if (start < 0)
            {
                Kernel32.DebugLog("AddObject() Error start: {0} and end: {1}", start, end);
            }
            return SaveObject(objectId, start, end);
        }

        /// <summary>
        /// Writes one block into _streams and resets the accumulated lists. Labels take priority
        /// over the format; MeshColor uses the accumulated lists, while IomBlocks and every other
        /// format use the current object's lists directly.
        /// </summary>
        public void SaveBlock(bool finalSave = false)
        {
            Stream stream = null;
            Stream streamB = null;
            // Labels and their positions live in the block lists, so this branch writes only the
            // label buffer and ignores any mesh data in the block.
            if (_labels.Any())
            {
                stream = WriteArrayLabelStream(
                    layerId,
                    visible,
                    eventType,
                    font,
                    fontSize,
                    fontBold,
                    fontItalic,
                    fontUnderline,
                    _labels,
                    fontColor,
                    _vertexPositions);
            }
            else if (ArrayBufferFormat == ArrayBufferFormat.MeshColor)
            {
                //Flushes everything and clears the _vertex* properties!!!!
                stream = WriteArrayStream(
                    layerId,
                    visible,
                    _geomType,
                    eventType,
                    stackType,
                    _objectValues,
                    _vertexPositions,
                    _vertexNormals,
                    _vertexIndex,
                    _vertexColors,
                    _vertexTextureCoords);
            }
            else if (ArrayBufferFormat == ArrayBufferFormat.IomBlocks)
            {
                // IomBlocks writes two streams: attributes first, then positions. When any double
                // position exists, the position stream holds only the doubles and the float list
                // is not written.
                bool doubles = _currObjDblVertexPositions.Any();
                stream = WriteMainIomBlocksStream(
                    TextureFileName,
                    culling,
                    eventType,
                    stackType,
                    _currObjVertexNormals,
                    _currObjVertexIndex,
                    _currObjVertexColors,
                    _currObjVertexTextureCoords);

                streamB = WriteIomVertexPositionsBlockStream(
                    doubles, 
                    _currObjVertexPositions, 
                    _currObjDblVertexPositions);

                // Unlike the MeshColor branch, the current-object lists are serialized here, so
                // they must be cleared here as well.
                _currObjVertexPositions.Clear();
                _currObjDblVertexPositions.Clear();
                _currObjVertexNormals.Clear();
                _currObjVertexIndex.Clear();
                _currObjVertexColors.Clear();
                _currObjVertexTextureCoords.Clear();
            }
            else
            {
                stream = WriteMeshArrayStream(
                    layerId,
                    visible,
                    culling,
                    eventType,
                    stackType,
                    "textures/",
                    TextureFileName,
                    _currObjVertexPositions,
                    _currObjVertexNormals,
                    _currObjVertexIndex,
                    _currObjVertexColors,
                    _currObjVertexTextureCoords);

                _currObjVertexPositions.Clear();
                _currObjVertexNormals.Clear();
                _currObjVertexIndex.Clear();
                _currObjVertexColors.Clear();
                _currObjVertexTextureCoords.Clear();
            }

            // A null stream, from a serializer that failed, is still queued.
            _streams.Add(stream);
            if(streamB != null) _streams.Add(streamB);
            // finalSave writes the block but leaves StreamCount unchanged; in the IomBlocks case
            // both streams count.
            if (!finalSave)
            {
                StreamCount++;
                if(streamB != null) StreamCount++;
            }

            // The block lists are cleared in every branch, so anything not serialized by the
            // chosen branch is dropped.
            _objectValues.Clear();
            _vertexPositions.Clear();
            _vertexNormals.Clear();
            _vertexIndex.Clear();
            _vertexTextureCoords.Clear();
            _vertexColors.Clear();
            _labels.Clear();
        }

        /// <summary>
        /// Adds straight to the block lists, bypassing SaveObject, so labels and their positions
        /// stay paired one position triple per label.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddLabel(Point3Df pt, string text)
        {
            _vertexPositions.AddRange([pt.X, pt.Y, pt.Z]);
            _labels.Add(text);
        }

        /// <summary>
        /// Adds one flat-shaded triangle: three positions, the same unit normal three times, three
        /// new indices and one colour per vertex. Returns the normal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color)
        {
            AddPoint(p1);
            AddPoint(p2);
            AddPoint(p3);

            // The normal is cross(p2 - p1, p3 - p2), so counter-clockwise points seen from the
            // viewer give a normal facing the viewer.
            Vector3Df d1 = p2 - p1;
            Vector3Df d2 = p3 - p2;
            var cross = Vector3Df.Cross(d1, d2);
            cross.Normalize();
            var norm = cross.ToArray();

            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);

            // The next index is derived by scanning the whole list on every call. Example: for an
            // empty list, DefaultIfEmpty(-1) gives -1 + 1 = 0, so the indices are 0, 1, 2; the
            // next call adds 3, 4, 5.
            var max = _currObjVertexIndex.DefaultIfEmpty(-1).Max() + 1;
            _currObjVertexIndex.Add(max++);
            _currObjVertexIndex.Add(max++);
            _currObjVertexIndex.Add(max);

            SetColor(color, 3);
            return cross;
        }

        /// <summary>
        /// Same as the overload above, but the indices come from the caller's counter, which is
        /// advanced by 3; this avoids the scan and lets indices continue across objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, 
            ref int nextVertexIndex)
        {
            Vector3Df d1 = p2 - p1;
            Vector3Df d2 = p3 - p2;
            var cross = Vector3Df.Cross(d1, d2);
            cross.Normalize();
            var norm = cross.ToArray();

            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);

            AddPoint(p1);
            AddPoint(p2);
            AddPoint(p3);

            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);            

            SetColor(color, 3);

            return cross;
        }

        /// <summary>
        /// sign scales the first edge, and the cross product is linear in it, so -1 reverses the
        /// normal without changing the vertex order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, 
            ref int nextVertexIndex, float sign)
        {
            Vector3Df d1 = p2 - p1;
            Vector3Df d2 = p3 - p2;
            var cross = Vector3Df.Cross(sign * d1, d2);
            cross.Normalize();
            var norm = cross.ToArray();

            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);

            AddPoint(p1);
            AddPoint(p2);
            AddPoint(p3);

            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);

            SetColor(color, 3);

            return cross;
        }

        /// <summary>
        /// Uses the transparency-based alpha (1 - transparency) instead of the colour's own alpha.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color,
            float transparency,
            ref int nextVertexIndex)
        {
            Vector3Df d1 = p2 - p1;
            Vector3Df d2 = p3 - p2;
            var cross = Vector3Df.Cross(d1, d2);
            cross.Normalize();
            var norm = cross.ToArray();

            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);

            AddPoint(p1);
            AddPoint(p2);
            AddPoint(p3);

            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);           

            SetColor(color, transparency, 3);

            return cross;
        }

        /// <summary>
        /// Combines the reversible normal (sign) with the transparency alpha; otherwise it matches
        /// the overloads above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color,
            float transparency,
            ref int nextVertexIndex, float sign)
        {
            Vector3Df d1 = p2 - p1;
            Vector3Df d2 = p3 - p2;
            var cross = Vector3Df.Cross(sign * d1, d2);
            cross.Normalize();
            var norm = cross.ToArray();

            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);
            _currObjVertexNormals.AddRange(norm);

            AddPoint(p1);
            AddPoint(p2);
            AddPoint(p3);

            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);
            _currObjVertexIndex.Add(nextVertexIndex++);

            SetColor(color, transparency, 3);

            return cross;
        }

        /// <summary>
        /// SortedList.Add throws on a duplicate or null material name, so each name can be
        /// registered only once per Save.
        /// </summary>
        public void AddTextureMaterial(string matName, string fileName, byte[] bytes)
        {
            _materials.Add(matName, new Material(fileName, bytes));
        }

        public void AddTextureMaterial(string matName, string fileName, string entryName)
        {
            _materials.Add(matName, new Material(fileName, entryName));
        }

        /// <summary>
        /// Same uniqueness rule as for materials; the indices are written later as full 32-bit
        /// ints, not ushorts.
        /// </summary>
        public void AddMaterialIndices(string matName, int[] indices)
        {
            _materialIndices.Add(matName, indices);
        }

        /// <summary>
        /// Translate values are written at the end of the tile file, in the order they were added.
        /// </summary>
        public void AddTranslate(float value)
        {
            _translate.Add(value);
        }

        /// <summary>
        /// Called by every constructor, so no list is null afterwards.
        /// </summary>
        void Init()
        {
            _vertexPositions = [];
            _dblVertexPositions = [];
            _vertexNormals = [];
            _vertexTextureCoords = [];
            _vertexColors = [];
            _vertexIndex = [];
            _objectValues = [];
            _labels = [];

            _currObjVertexPositions = [];
            _currObjDblVertexPositions = [];
            _currObjVertexNormals = [];
            _currObjVertexTextureCoords = [];
            _currObjVertexColors = [];
            _currObjVertexIndex = [];

            _objectValues = [];
            _materials = [];
            _materialIndices = [];
            _translate = [];

            _savedFiles = [];

            _streams = [];
        }

        /// <summary>
        /// Moves the current object into the block and records its triple (start, end, objectId) in
        /// _objectValues. Returns -1 unless the indices had to be rebased, in which case it returns
        /// one past the highest rebased index.
        /// </summary>
        int SaveObject(int objectId, int start, int end)
        {
            int retVal = -1;
            try
            {
                // Empty positions are only logged; the object's other lists are still moved.
                if (!_currObjVertexPositions.Any())
                {
                    Kernel32.DebugLog("vertexPositions is empty!");
                }
                // The writers store indices as ushorts, so a max above 65535 starts a new block.
                // Rebasing by subtracting the min makes the indices fit only when max - min is at
                // most 65535.
                if (_currObjVertexIndex.Any() && _currObjVertexIndex.Max() > 65535)
                {
                    // Example: indices 70000 to 70005 become 0 to 5, so start = 0, end = 5 and the
                    // return value is 6.
                    var minIndex = _currObjVertexIndex.Min();
                    for (int i = 0; i < _currObjVertexIndex.Count; i++)
                    {
                        _currObjVertexIndex[i] -= minIndex;
                    }

                    //Flushes everything and clears the _vertex* properties!!!!
                    var stream = WriteArrayStream(
                        layerId,
                        visible,
                        _geomType,
                        eventType,
                        stackType,
                        _objectValues,
                        _vertexPositions,
                        _vertexNormals,
                        _vertexIndex,
                        _vertexColors,
                        _vertexTextureCoords);

                    // Serializes the block built so far, before this object joins it, so the
                    // rebased object starts a fresh block whose indices begin at 0.
                    _streams.Add(stream);

                    _objectValues.Clear();
                    _vertexPositions.Clear();
                    _vertexNormals.Clear();
                    _vertexIndex.Clear();
                    _vertexTextureCoords.Clear();
                    _vertexColors.Clear();
                    StreamCount++;
                    
                    // The caller's start and end are replaced because they referred to the indices
                    // before rebasing.
                    retVal = _currObjVertexIndex.Max();
                    start = 0;
                    end = retVal;
                    retVal++;
                }
                // Three ints per object; WriteArrayStream writes this list with a count prefix
                // only, so readers depend on this grouping of three.
                _objectValues.Add(start);
                _objectValues.Add(end);
                _objectValues.Add(objectId);

                // Empty position lists are skipped when merging, so an object given only double
                // positions leaves the float block unchanged.
                if (_currObjVertexPositions.Any())
                {
                    _vertexPositions.AddRange(_currObjVertexPositions);
                }
                if (_currObjDblVertexPositions.Any())
                {
                    _dblVertexPositions.AddRange(_currObjDblVertexPositions);
                }
                _vertexNormals.AddRange(_currObjVertexNormals);
                _vertexIndex.AddRange(_currObjVertexIndex);
                _vertexColors.AddRange(_currObjVertexColors);
                _vertexTextureCoords.AddRange(_currObjVertexTextureCoords);

                // The current double positions are not cleared here, so they stay until
                // SaveBlock's IomBlocks branch clears them.
                _currObjVertexPositions.Clear();
                _currObjVertexNormals.Clear();
                _currObjVertexIndex.Clear();
                _currObjVertexColors.Clear();
                _currObjVertexTextureCoords.Clear();
            }
            catch (Exception ex)
            {
                // On failure the lists may be partly moved; the -1 result is the same as in the
                // no-rebase case.
                Kernel32.DebugLog(ex.ToString());
                retVal = -1;
            }

            return retVal;
        }

        /// <summary>
        /// Writes whatever is left in the block lists before ToStreams. Nothing is written when
        /// there are no accumulated positions, so a block holding only current-object data produces
        /// no stream here.
        /// </summary>
        void Flush()
        {
            if (!_vertexPositions.Any()) return;

            Stream lastStream = null;
            
            if (_labels.Any())
            {
                lastStream = WriteArrayLabelStream(
                    layerId,
                    visible,
                    eventType,
                    font,
                    fontSize,
                    fontBold,
                    fontItalic,
                    fontUnderline,
                    _labels,
                    fontColor,
                    _vertexPositions);

            }

            // When labels exist, only the label stream is added, as in SaveBlock.
            if (!_labels.Any()) switch (ArrayBufferFormat)
            {
                // Same layout as SaveBlock's MeshColor branch.
                case ArrayBufferFormat.MeshColor:
                    lastStream = WriteArrayStream(
                        layerId,
                        visible,
                        _geomType,
                        eventType,
                        stackType,
                        _objectValues,
                        _vertexPositions,
                        _vertexNormals,
                        _vertexIndex,
                        _vertexColors,
                        _vertexTextureCoords);
                    break;
                // Unlike SaveBlock's mesh branch, this writes the accumulated lists, which Flush
                // itself fills only through SaveObject.
                case ArrayBufferFormat.ModelMesh:
                    lastStream = WriteMeshArrayStream(
                        layerId,
                        visible,
                        culling,
                        eventType,
                        stackType,
                        "textures/",
                        TextureFileName,
                        _vertexPositions,
                        _vertexNormals,
                        _vertexIndex,
                        _vertexColors,
                        _vertexTextureCoords);
                    break;
                // Tile data goes through Save and WriteTileArrayFile, not through streams, so no
                // stream is produced here.
                case ArrayBufferFormat.ModelTile:
                    break;
                default:
                    break;
            }

            // Unlike SaveBlock, a failed serializer (null) is not queued here.
            if (lastStream != null)
            {
                _streams.Add(lastStream);
            }

            // Cleared even when no branch wrote a stream, so data for the ModelTile format and
            // other unhandled formats is discarded.
            _objectValues.Clear();
            _vertexPositions.Clear();
            _vertexNormals.Clear();
            _vertexIndex.Clear();
            _vertexTextureCoords.Clear();
            _vertexColors.Clear();
            _labels.Clear();
        }

        /// <summary>
        /// Layout tag 1. Writes the header, the object triples and the mesh arrays into a temp
        /// stream and returns it rewound to position 0; the caller then owns the stream. Returns
        /// null after logging any exception.
        /// </summary>
        static Stream WriteArrayStream(
            int layerId,
            bool visible,
            string geomType,
            string eventType,
            string stackType,
            List<int> objectValues,
            List<float> vertexPositions,
            List<float> vertexNormals,
            List<int> vertexIndex,
            List<float> vertexColors,
            List<float> vertexTextureCoords
            )
        {
            try
            {
                var stream = new TempFileStream();
                // leaveOpen is true so that disposing the writer does not close the stream being
                // returned.
                using (ArrayBufferWriter writer = new(stream, Encoding.UTF8, true))
                {
                    // The leading int identifies the layout: 1 here, 10 for labels, 20 for meshes,
                    // 30 for the tile file and 40 for the IomBlocks attribute stream.
                    writer.Write(1);
                    writer.Write(layerId);
                    // Written as a 4-byte int, so every following field stays 4-byte aligned.
                    writer.WriteBool(visible);
                    writer.WriteString(geomType);
                    writer.WriteString(eventType);
                    writer.WriteString(stackType);

                    // The count is the number of ints, i.e. three per object recorded by
                    // SaveObject.
                    writer.Write(objectValues.Count); //Write count of items to array
                    foreach (int value in objectValues)
                    {
                        writer.Write(value);
                    }
                    
                    writer.WriteList(vertexPositions);
                    writer.WriteList(vertexNormals);
                    // Each index is cast to ushort, so a value above 65535 keeps only its low 16
                    // bits. SaveObject's rebasing is what keeps normal input within range.
                    writer.Write(vertexIndex.Count);
                    foreach (int value in vertexIndex)
                    {
                        //Assume will only fit in 16 bits!
                        writer.Write((ushort)value);
                    }

                    // Needed after the 2-byte indices. Example: 3 indices take 6 bytes, so 2 zero
                    // bytes follow and the colour count starts aligned.
                    writer.WritePadding();

                    writer.Write(vertexColors.Count);
                    foreach (float value in vertexColors)
                    {
                        writer.Write(value);
                    }

                    writer.Write(vertexTextureCoords.Count);
                    foreach (float value in vertexTextureCoords)
                    {
                        writer.Write(value);
                    }
                    writer.Flush();
                }

                // Rewinding lets the consumer read from the start without seeking.
                stream.Flush();
                stream.Position = 0;

                return stream;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and mapped to null; SaveBlock then queues the null entry.
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Layout tag 10. Header, font settings, label strings, colour bytes and one position
        /// triple per label; returned rewound, or null on failure.
        /// </summary>
        static Stream WriteArrayLabelStream(
            int layerId,
            bool visible,
            string eventType,
            string font,
            float fontSize,
            bool fontBold,
            bool fontItalic,
            bool fontUnderline,
            List<string> labels,
            byte[] fontColor,
            List<float> vertexPositions
            )
        {
            try
            {
                var stream = new TempFileStream();
                using (ArrayBufferWriter writer = new(stream, Encoding.UTF8, true))
                {
                    writer.Write(10);
                    writer.Write(layerId);
                    writer.WriteBool(visible);
                    writer.WriteString(eventType);
                    // The stack type is fixed to "label" rather than taken from the stackType
                    // property.
                    writer.WriteString("label");

                    writer.WriteBool(fontBold);
                    writer.WriteBool(fontItalic);
                    writer.WriteBool(fontUnderline);
                    writer.Write(fontSize);
                    writer.WriteString(font);
                    writer.Flush();

                    // Strings are unpadded inside the list, so readers call ReadString(false) for
                    // each and then SkipPadding once.
                    writer.Write(labels.Count);
                    foreach (var text in labels)
                    {
                        writer.WriteString(text, false);
                    }
                    
                    writer.WritePadding();

                    // fontColor is written as a count plus single bytes; a null fontColor throws
                    // here, and the method logs and returns null.
                    writer.Write(fontColor.Length);
                    foreach (byte value in fontColor)
                    {
                        writer.Write(value);
                    }

                    // Realigns after the single-byte colour values. Example: 4 colour bytes add 8
                    // bytes with the count, so nothing is added; 3 bytes would need 1 zero byte.
                    writer.WritePadding();

                    // Positions are written last with their own count, three floats per label in
                    // AddLabel order.
                    writer.Write(vertexPositions.Count);
                    foreach (float value in vertexPositions)
                    {
                        writer.Write(value);
                    }

                    writer.Flush();
                }

                stream.Flush();
                stream.Position = 0;

                return stream;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Layout tag 20. Like tag 1, but with culling, a texture folder and a texture file name in
        /// place of the geometry type and object triples.
        /// </summary>
        static Stream WriteMeshArrayStream(
            int layerId,
            bool visible,
            string culling,
            string eventType,
            string stackType,
            string texturePath,
            string textureFile,
            List<float> vertexPositions,
            List<float> vertexNormals,
            List<int> vertexIndex,
            List<float> vertexColors,
            List<float> vertexTextureCoords
            )
        {
            try
            {
                var stream = new TempFileStream();
                using (ArrayBufferWriter writer = new(stream, Encoding.UTF8, true))
                {
                    writer.Write(20);
                    writer.Write(layerId);
                    writer.WriteBool(visible);
                    writer.WriteString(culling);
                    writer.WriteString(eventType);
                    writer.WriteString(stackType);
                    writer.WriteString(texturePath);
                    // Only the file name is kept, so the reader must join it with the folder
                    // string written just before; a null texture file becomes a zero-length
                    // string.
                    writer.WriteString(Path.GetFileName(textureFile));

                    writer.Write(vertexPositions.Count);
                    foreach (float value in vertexPositions)
                    {
                        writer.Write(value);
                    }

                    writer.Write(vertexNormals.Count);
                    foreach (float value in vertexNormals)
                    {
                        writer.Write(value);
                    }

                    writer.Write(vertexIndex.Count);
                    foreach (int value in vertexIndex)
                    {
                        //Assume will only fit in 16 bits!
                        writer.Write((ushort)value);
                    }

                    writer.WritePadding();

                    writer.Write(vertexColors.Count);
                    foreach (float value in vertexColors)
                    {
                        writer.Write(value);
                    }

                    writer.Write(vertexTextureCoords.Count);
                    foreach (float value in vertexTextureCoords)
                    {
                        writer.Write(value);
                    }
                    writer.Flush();
                }

                stream.Flush();
                stream.Position = 0;

                return stream;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Layout tag 30, written to a file rather than a stream. The file holds positions, texture
        /// coordinates, per-material index arrays, materials and translate values. Returns the file
        /// path, or null after logging a failure.
        /// </summary>
        static string WriteTileArrayFile(
            int layerId,
            bool visible,
            List<float> vertexPositions,
            List<float> vertexTextureCoords,
            SortedList<string, int[]> materialIndices,
            SortedList<string, Material> materials,
            List<float> translate,
            string fileName = null)
        {
            try
            {
                // With no name given, a new temporary file is created and its path is returned to
                // the caller.
                fileName ??= Path.GetTempFileName();
                using var stream = File.OpenWrite(fileName);
                // Entry-name materials are written under this per-layer folder prefix. Example:
                // layer 7 and entry "a.png" give "tiled_layer_7/a.png".
                var entryFolder = $"tiled_layer_{layerId}";
                using (ArrayBufferWriter writer = new ArrayBufferWriter(stream))
                {
                    // Here the writer owns the file stream (no leaveOpen), so positions and counts
                    // are final once it is disposed.
                    writer.Write(30);
                    writer.Write(layerId);
                    writer.WriteBool(visible);

                    writer.Write(vertexPositions.Count);
                    foreach (float value in vertexPositions)
                    {
                        writer.Write(value);
                    }

                    writer.Write(vertexTextureCoords.Count);
                    foreach (float value in vertexTextureCoords)
                    {
                        writer.Write(value);
                    }

                    // SortedList keys come out in ordinal-comparer sort order, so the output order
                    // does not depend on the order the materials were added.
                    writer.Write(materialIndices.Count);
                    foreach (string key in materialIndices.Keys)
                    {
                        writer.WriteString(key);
                        var values = materialIndices[key];
                        writer.Write(values.Length);
                        foreach (int value in values)
                        {
                            writer.Write(value);
                        }
                    }

                    writer.Write(materials.Count);
                    foreach (string key in materials.Keys)
                    {
                        writer.WriteString(key);
                        var mat = materials[key];
                        writer.WriteString(mat.FileName);
                        // The indicator tells readers which form follows: 1 means a length and raw
                        // bytes (with no padding after them), 2 means a padded path string.
                        if (mat.Bytes != null)
                        {
                            writer.Write(1); //indicator bytes  
                            writer.Write(mat.Bytes.Length);
                            writer.Write(mat.Bytes);
                        }
                        else
                        {
                            writer.Write(2); //indicator entry name
                            writer.WriteString($"{entryFolder}/{mat.EntryName}");
                        }
                    }

                    writer.Write(translate.Count);
                    foreach (float value in translate)
                    {
                        writer.Write(value);
                    }
                    writer.Flush();
                }

                // Returned only after the writer has been disposed and its data written to the
                // file.
                return fileName;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Layout tag 40. Holds the mesh attributes without layer id, visibility or positions; the
        /// positions follow in the separate stream from WriteIomVertexPositionsBlockStream.
        /// </summary>
        static Stream WriteMainIomBlocksStream(
            string textureFile,
            string culling,
            string eventType,
            string stackType,
            List<float> vertexNormals,
            List<int> vertexIndex,
            List<float> vertexColors,
            List<float> vertexTextureCoords
        )
        {
            try
            {
                var stream = new TempFileStream();
                using (ArrayBufferWriter writer = new(stream, Encoding.UTF8, true))
                {
                    writer.Write(40);
                    // A null culling value writes a zero-length string, the same bytes WriteString
                    // would write for null.
                    writer.WriteString(culling ?? "");
                    writer.WriteString(eventType);
                    writer.WriteString(stackType);
                    writer.WriteString(Path.GetFileName(textureFile));

                    writer.WriteList(vertexNormals);
                    writer.Write(vertexIndex.Count);
                    foreach (int value in vertexIndex)
                    {
                        //Assume will only fit in 16 bits!
                        writer.Write((ushort)value);
                    }

                    // Aligns after the 2-byte indices, as in the other mesh layouts.
                    writer.WritePadding();

                    writer.Write(vertexColors.Count);
                    foreach (float value in vertexColors)
                    {
                        writer.Write(value);
                    }

                    writer.Write(vertexTextureCoords.Count);
                    foreach (float value in vertexTextureCoords)
                    {
                        writer.Write(value);
                    }
                    writer.Flush();
                }

                stream.Flush();
                stream.Position = 0;

                return stream;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Has no layout tag: just a count followed by 8-byte doubles or 4-byte floats. Readers
        /// have to know from context which width SaveBlock chose.
        /// </summary>
        static Stream WriteIomVertexPositionsBlockStream(
            bool writeDoubles,
            List<float> vertexPositions,
            List<double> dblVertexPositions
        )
        {
            try
            {
                var stream = new TempFileStream();
                using (ArrayBufferWriter writer = new(stream, Encoding.UTF8, true))
                {
                    // The count is the number of values (three per vertex), not the number of
                    // bytes.
                    if (writeDoubles)
                    {
                        writer.Write(dblVertexPositions.Count);
                        foreach (double value in dblVertexPositions)
                        {
                            writer.Write(value);
                        }
                    }
                    else
                    {
                        writer.Write(vertexPositions.Count);
                        foreach (float value in vertexPositions)
                        {
                            writer.Write(value);
                        }
                    }
                }

                // No explicit writer Flush is needed, because disposing the writer at the end of
                // the using block flushes it.
                stream.Flush();
                stream.Position = 0;

                return stream;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Writes any remaining block data, optionally appends a caller-supplied stream, and
        /// returns every queued stream in write order. The queue is emptied on every path, so each
        /// stream is returned at most once and the caller takes ownership.
        /// </summary>
        public Stream[] ToStreams(Stream existingStream = null, string stackType = "meshColor", string eventType = "sendToStack")
        {
            try
            {
                // Flush runs first so the last partial block comes before existingStream in the
                // result.
                Flush();
                if (existingStream != null)
                {
                    _streams.Add(existingStream);
                }
                return _streams.ToArray();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
            finally
            {
                // Runs even when an exception made the method return null, so queued streams are
                // dropped in that case too.
                _streams.Clear();
            }
        }

        /// <summary>
        /// Writes the tile layout from the current object's positions and texture coordinates, not
        /// from the block lists. The returned path is discarded, so a failure shows up only in the
        /// debug log.
        /// </summary>
        public void Save(string fileName)
        {
            WriteTileArrayFile(
                layerId,
                visible,
                _currObjVertexPositions,
                _currObjVertexTextureCoords,
                _materialIndices,
                _materials,
                _translate,
                fileName);

            // Materials and their indices are cleared so the same names can be added again;
            // _translate is not cleared here, so its values carry into the next Save.
            _currObjVertexPositions.Clear();
            _currObjVertexTextureCoords.Clear();
            _materialIndices.Clear();
            _materials.Clear();
        }
    }
}
