/*
 * Opens a .iom zip archive for one scene model, reads its Iom.Info and sets the model's 3D extent,
 * either through the ValueSpace3D transform or from the stored bounding box. GetUrlList turns
 * arraybuffer_ entries into per-layer URLs and marks them and .jpg entries as pending, and
 * GetFileStream serves entries by name and clears them from pending. For an arraybuffer_ entry it
 * may rebuild the header and colour block to suit the model style, then pairs it with the matching
 * vertex position entry, converting double positions into scene space when IomInfo says they are
 * not floats.
 */
using System.IO;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;

namespace Zentafen.IntrasisApp.Engine3D
{
    internal class LoadedObjectModel : LoadedIntrasisModel
    {
        private readonly List<string>
            _pendingFiles; // files that are listed but not yet requested

        /// <summary>
        /// Maps stored model coordinates into scene space, both for the extent built in the
        /// constructor and for double vertex positions in GetFileStream.
        /// </summary>
        private readonly ValueSpace3D _valSpace;

        internal LoadedObjectModel(SceneModel sceneModel, ValueSpace3D valSpace)
        {
            SceneModel = sceneModel;
            _valSpace = valSpace;
            _pendingFiles = new List<string>();
            // The extension is lowercased, so .IOM is accepted; any other extension, or none,
            // throws before the archive is opened.
            var ext = Path.GetExtension(sceneModel.ModelFileName)
                ?.ToLower();
            if (ext != ".iom")
            {
                throw new NotSupportedException($"SceneModel from file type: {ext} not supported by LoadedObjectModel");
            }

            LayerId = sceneModel.LayerId;
            FileName = sceneModel.ModelFileName;
            ZipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(sceneModel.ModelFileName);
            // Has to be set before the first GetFileStream call, which reads it when an exact
            // lookup fails.
            ZipFileDirSeparatorChar = @"\"; //default ZipFileDirSeparatorChar
            var iomInfoStream = GetFileStream("Iom.Info", out var _);
            IomInfo = IomInfo.Load(iomInfoStream);

            // For a transforming model, ValueSpace values 0–2 and 3–5 are each mapped through
            // To3DSpace, and their x, y and z become the extent's ranges; otherwise the stored
            // ModelBBox is used as it is.
            if (IomInfo.IsTransforming)
            {
                var vs = valSpace.To3DSpace(IomInfo.ValueSpace[0], IomInfo.ValueSpace[1], IomInfo.ValueSpace[2]);
                var vs1 = valSpace.To3DSpace(IomInfo.ValueSpace[3], IomInfo.ValueSpace[4], IomInfo.ValueSpace[5]);
                sceneModel.Extent3D = new Extent3D(vs.X, vs1.X, vs.Y, vs1.Y, vs.Z, vs1.Z);
            }
            else
            {
                sceneModel.Extent3D = new Extent3D(IomInfo.ModelBBox);
                return;
            }
        }

        internal IomInfo IomInfo { get; set; }
        internal SceneModel SceneModel { get; set; }

        /// <summary>
        /// True while any entry marked by GetUrlList has not yet been served by GetFileStream.
        /// </summary>
        internal bool HavePendingFile => _pendingFiles.Any();

        /// <summary>
        /// Returns null when no entry matches; size stays -1 until an entry is found and then holds
        /// that entry's uncompressed size.
        /// </summary>
        public Stream GetFileStream(string fileName, out long size, bool bufferInMemory = true)
        {
            size = -1;
            // The lookup ignores case. If it fails and the name contains the current separator,
            // the other separator is tried, and a hit updates ZipFileDirSeparatorChar from the
            // requested name.
            var zipobjindex = ZipFile.FindEntry(fileName, true);
            if (zipobjindex == -1)
            {
                if (fileName.Contains(ZipFileDirSeparatorChar))
                {
                    var switchedDirchar = SwitchDirSeparatorChar(fileName);
                    zipobjindex = ZipFile.FindEntry(switchedDirchar, true);
                    if (zipobjindex != -1)
                    {
                        ZipFileDirSeparatorChar = GetDirSeparatorChar(fileName);
                        var logentry = ZipFile.GetEntry(switchedDirchar);
                        size = logentry.Size;
                    }
                }
                if (zipobjindex == -1)
                    return null;
            }
            else
            {
                var logentry = ZipFile.GetEntry(fileName);
                size = logentry.Size;
            }

            // Serving an entry removes one occurrence of its name from the list GetUrlList filled.
            if (_pendingFiles.Contains(fileName))
            {
                _pendingFiles.Remove(fileName);
            }

            var ext = Path.GetExtension(fileName)
                ?.ToLower();

            var fileStream = ZipFile.GetInputStream(zipobjindex);
            // Images and names not starting with arraybuffer_ (compared case-sensitively) come
            // back as the raw archive stream, which also covers the arrayVertPosBuffer_ lookup
            // made further down.
            if (ext == ".jpg" || !fileName.StartsWith("arraybuffer_"))
            {
                return fileStream;
            }

            // Textured style keeps the archived buffer as it is. Every other style rebuilds the header
            // so the renderer receives the style's stack type and a colour array.
            if (SceneModel.ModelStyle != ModelStyle.TexturedMesh)
            {
                var reader = new ArrayBufferMeshDataAccess.ArrayBufferReader(fileStream);
                // The header fields are read in stored order and only va2 and va3 are replaced
                // below; styles other than the three handled keep them and leave the colour array
                // null.
                var header = reader.ReadInt32();
                var va1 = reader.ReadString();
                var va2 = reader.ReadString();
                var va3 = reader.ReadString();
                var va4 = reader.ReadString();
                var positionOffset = reader.ReadFloatArray();
                var indices = reader.ReadUShortArray();
                float[] colorArray = null;
                switch (SceneModel.ModelStyle)
                {
                    case ModelStyle.ColorMesh:

                        // ColorMesh requires ModelColor to be set, and Mesh without a
                        // ModelColor requires at least one material. PointCloud with no
                        // single-point style leaves colorArray null.
                        colorArray = SceneModel.ModelColor.ToArray(false);
                        va2 = "sendToStack";
                        va3 = "meshColor";
                        break;

                    case ModelStyle.Mesh:
                        if (SceneModel.ModelColor != null)
                            colorArray = SceneModel.ModelColor.ToArray(false);
                        else
                        {
                            // Ka components are scaled by 255 and truncated, so 0.5 becomes 127,
                            // and the result is stored as ModelColor with alpha 255 so that later
                            // requests take the ModelColor branch.
                            var mat = SceneModel.Materials.First();
                            colorArray = mat.Ka.ToArray();
                            SceneModel.ModelColor = new(255, (byte)(mat.Ka.X * 255), (byte)(mat.Ka.Y * 255),
                                (byte)(mat.Ka.Z * 255));
                        }
                        va2 = "sendToStack";
                        va3 = "wireframe";
                        break;

                    case ModelStyle.PointCloud:
                        if (SceneModel.LayerStyle is ISinglePointStyle pointStyle)
                            colorArray = pointStyle.Color.ToArray(false);
                        va2 = "sendToStack";
                        va3 = "point";
                        break;
                }

                var newStream = new MemoryStream();
                using (var writer = new ArrayBufferMeshDataAccess.ArrayBufferWriter(newStream, System.Text.Encoding.UTF8, true))
                {
                    writer.Write(40);
                    writer.WriteString(va1);
                    writer.WriteString(va2);
                    writer.WriteString(va3);
                    writer.WriteString(va4);
                    // PointCloud writes two zero counts in place of positions and indices, so the
                    // renderer gets no triangle geometry for it.
                    if (SceneModel.ModelStyle != ModelStyle.PointCloud)
                    {
                        writer.WriteArray(positionOffset);
                        writer.WriteArray(indices);
                    }
                    else
                    {
                        writer.Write(0);
                        writer.Write(0);
                    }
                    writer.WritePadding();
                    // One colour copy per group of three indices, by integer division: 300 indices
                    // give vcpn 100, a written count of 300 and 100 copies of colorArray. For
                    // PointCloud the indices still count here even though they were not written.
                    var vcpn = indices.Length / 3;

                    switch (SceneModel.ModelStyle)
                    {
                        case ModelStyle.ColorMesh:
                            writer.Write(vcpn * 3);
                            for (var i = 0; i < vcpn; i++)
                            {
                                writer.WriteArrayValues(colorArray);
                            }
                            writer.Write(0);
                            break;
                        case ModelStyle.Mesh:
                        case ModelStyle.PointCloud:
                            writer.Write(vcpn * 3);
                            for (var i = 0; i < vcpn; i++)
                            {
                                writer.WriteArrayValues(colorArray);
                            }
                            writer.Write(0);
                            break;
                        default:
                            break;
                    }

                    writer.Flush();
                    writer.Close();
                }

                // Rewound so the rebuilt buffer is read from its start when it replaces the
                // archive stream.
                newStream.Position = 0;
                fileStream = newStream;
            }


            //ok Now we need to get the vertexBuffer Stream, and do any Conversions.
            var vpfilename = fileName.Replace("arraybuffer_", "arrayVertPosBuffer_");
            var vpfilestream = GetFileStream(vpfilename, out var vpsize);
            if (!IomInfo.VertexPositionAsFloat)
            {
                //read in the gl.double
                var posbufreader = new BinaryReader(vpfilestream);
                var cntValues = posbufreader.ReadInt32();
                // Rejects a negative count, or one needing more doubles than the entry holds after
                // its int prefix: a 28-byte entry allows (28 − 4) / 8 = 3 values. When the size is
                // unknown (-1), only the sign is checked.
                if (cntValues < 0 || (vpsize >= 0 && cntValues > (vpsize - sizeof(int)) / sizeof(double)))
                {
                    vpfilestream.Close();
                    throw new InvalidDataException($"Invalid vertex position count {cntValues} in {vpfilename}");
                }
                var doublevalues = new double[cntValues];
                for (int i = 0; i < cntValues; i++)
                {
                    doublevalues[i] = posbufreader.ReadDouble();
                }
                vpfilestream.Close();

                // The rebuilt buffer starts with the original value count and then holds each of
                // the cntValues / 3 whole x, y, z triples converted through To3DSpace.
                var mem = new MemoryStream(4 * cntValues);
                var writer = new BinaryWriter(mem, System.Text.Encoding.UTF8, true);
                writer.Write(cntValues);
                for (var i = 0; i < cntValues / 3; i++)
                {
                    _valSpace.To3DSpace(doublevalues[i * 3], doublevalues[i * 3 + 1], doublevalues[i * 3 + 2],
                       out var v0, out var v1, out var v2);
                    writer.Write(v0);
                    writer.Write(v1);
                    writer.Write(v2);
                }

                writer.Close();
                mem.Position = 0;
                // The mesh buffer comes first and the converted positions second in the combined
                // stream.
                return new MultiStream(fileStream, mem);
            }
            // Positions already stored as float pass through from the archive without conversion.
            return new MultiStream(fileStream, vpfilestream);
        }

        /// <summary>
        /// Lists one URL per arraybuffer entry as iom_layer_&lt;LayerId&gt;/&lt;lowercased
        /// name&gt;, so layer 7 and Arraybuffer_0 give iom_layer_7/arraybuffer_0, while .jpg
        /// entries get no URL but are still marked pending. The arraybuffer test ignores case and
        /// the .jpg test does not, and calling this twice lists each entry twice in the pending
        /// list.
        /// </summary>
        internal List<string> GetUrlList()
        {
            var eturl = new List<string>();
            var urlroot = $"iom_layer_{LayerId}";
            foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry entry in ZipFile)
            {
                if (entry.Name.ToLower()
                        .Contains("arraybuffer_") ||
                    entry.Name.EndsWith(".jpg"))
                {
                    if (!entry.Name.EndsWith(".jpg"))
                    {
                        var eachurl = urlroot + "/" + entry.Name.ToLower();
                        eturl.Add(eachurl);
                    }
                    _pendingFiles.Add(entry.Name.ToLower());
                }
            }

            return eturl;
        }
    }
}
