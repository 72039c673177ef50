using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using Zentafen.Db.Common.Data;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using ICSharpCode.SharpZipLib.Zip;

namespace Zentafen.IntrasisApp.Engine3D
{
    /// <summary>
    /// Models of the 3D scene: reads .obj, .itm, .iom and tiled archives into scene models, turns
    /// an .obj into the renderer's mesh streams and packs models into Intrasis model files.
    /// </summary>
    public static class Util3D
    {
        /// <summary>
        /// Progress of a long model job: a message, or (message null) a total to record or, with a
        /// total of 0 or less, one more step done.
        /// </summary>
        public delegate void ProgressCallback(string message, int totalCount);

        /// <summary>The renderer takes 16-bit indices, so a mesh part holds at most this many vertices.</summary>
        private const int MaxPartVertices = 65535 / 3 * 3;

        public static SceneModel MakeSceneModelFromObj(string objFileName)
        {
            var materials = ReadObjMaterials(objFileName);
            var texture = materials.FirstOrDefault(m => m.UseTexture)?.MapKd;
            var sceneModel = new SceneModel(objFileName, texture, ModelSourceType.ObjFile,
                texture != null ? ModelStyle.TexturedMesh : ModelStyle.ColorMesh)
            {
                Materials = materials
            };
            return sceneModel;
        }

        public static SceneModel MakeSceneModelFromItm(string itmFileName)
        {
            var sceneModel = new SceneModel(itmFileName, null, ModelSourceType.TiledModel, ModelStyle.TexturedMesh);
            using var zipFile = new ZipFile(itmFileName);
            var idx = zipFile.FindEntry("Itm.Info", true);
            if (idx != -1)
            {
                sceneModel.ItmInfo = ItmInfo.Load(zipFile.GetInputStream(idx));
            }
            return sceneModel;
        }

        public static SceneModel MakeSceneModelFromIom(string iomFileName)
        {
            var sceneModel = new SceneModel(iomFileName, null, ModelSourceType.IntrasisObjModel, ModelStyle.TexturedMesh);
            using var zipFile = new ZipFile(iomFileName);
            var idx = zipFile.FindEntry("Iom.Info", true);
            if (idx != -1)
            {
                sceneModel.IomInfo = IomInfo.Load(zipFile.GetInputStream(idx));
            }
            return sceneModel;
        }

        /// <summary>
        /// Unpacks a tiled archive into the model's temp folder, from where the scene serves its
        /// tiles. The archive must hold the tile index (tiles.json); null when it does not.
        /// </summary>
        public static SceneModel ProcessTiledArchive(int srid, BaseViewModel viewModel, ValueSpace3D valueSpace3D, string archiveFileName)
        {
            var sceneModel = new SceneModel(archiveFileName, null, ModelSourceType.TiledModel, ModelStyle.TexturedMesh);
            var tempFolder = Path.Combine(Path.GetTempPath(), sceneModel.Id.ToString());
            new FastZip().ExtractZip(archiveFileName, tempFolder, null);
            if (!File.Exists(Path.Combine(tempFolder, "tiles.json")))
            {
                Kernel32.DebugLog("Tiled archive {0} holds no tiles.json", archiveFileName);
                Directory.Delete(tempFolder, true);
                return null;
            }
            sceneModel.ModelFileName = tempFolder;
            return sceneModel;
        }

        /// <summary>Packs the unpacked tiles and the model info into an .itm file.</summary>
        public static string BuildIntrasisTiledModel(BaseViewModel viewModel, ItmInfo itmInfo, string itmFileName, string tempFolder)
        {
            try
            {
                new FastZip().CreateZip(itmFileName, tempFolder, true, null);
                using var zipFile = new ZipFile(itmFileName);
                zipFile.BeginUpdate();
                zipFile.Add(new StreamDataSource(itmInfo.GetStream()), "Itm.Info");
                zipFile.CommitUpdate();
                return itmFileName;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Packs an .obj model into an .iom file: the mesh parts as array buffers (positions in
        /// the model's own coordinates, as doubles), its texture and the model info.
        /// </summary>
        public static string BuildIntrasisObjectModel(BaseViewModel viewModel, string objFileName, string iomFileName, IomInfo iomInfo, SceneModel sceneModel)
        {
            try
            {
                var access = new ArrayBufferMeshDataAccess(ArrayBufferFormat.IomBlocks, sceneModel.ModelStyle.ToString())
                {
                    TextureFileName = Path.GetFileName(sceneModel.GetTextureFileName()),
                    layerId = sceneModel.LayerId,
                    culling = sceneModel.LayerFaceCulling.ToText()
                };
                var count = 0;
                ReadObjTriangles(objFileName, (p, t) =>
                {
                    if (count == MaxPartVertices)
                    {
                        access.SaveBlock();
                        count = 0;
                    }
                    access.AddVertexPosition(p[0], p[1], p[2]);
                    if (t != null) access.AddVertexTextureCoord((float)t[0], (float)t[1]);
                    access.AddVertexIndex(count++);
                });
                access.SaveBlock(true);
                var streams = access.ToStreams();
                iomInfo.VertexPositionAsFloat = false;

                using var zip = new ZipOutputStream(File.Create(iomFileName));
                void Add(string name, Stream stream)
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    stream.Position = 0;
                    stream.CopyTo(zip);
                    zip.CloseEntry();
                }
                Add("Iom.Info", iomInfo.GetStream());
                // The blocks come in pairs: the mesh buffer, then its vertex positions.
                for (var i = 0; i + 1 < streams.Length; i += 2)
                {
                    Add($"arraybuffer_{i / 2}.bin", streams[i]);
                    Add($"arrayVertPosBuffer_{i / 2}.bin", streams[i + 1]);
                }
                var texture = sceneModel.GetTextureFileName();
                if (texture != null && File.Exists(texture))
                {
                    using var fs = File.OpenRead(texture);
                    Add(Path.GetFileName(texture), fs);
                }
                return iomFileName;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Reads an .obj model into the renderer's mesh JSON, in the scene's value space and in
        /// the model's style. A model larger than one part is given as a JsonMeshDataStream of
        /// its parts. Null with errorMessage set when the file cannot be read.
        /// </summary>
        public static Stream[] ParseObjToStream(string objFileName, string textureFileName, ValueSpace3D valSpace,
            ref SceneModel sceneModel, out string errorMessage, ProgressCallback progressCallback)
        {
            errorMessage = null;
            var model = sceneModel;
            if (model.Materials == null || !model.Materials.Any())
            {
                model.Materials = ReadObjMaterials(objFileName);
            }
            var material = model.Materials.FirstOrDefault();
            var color = model.ModelColor?.Color ?? (material?.Ka != null
                ? Color.FromRgb((byte)(material.Ka.X * 255), (byte)(material.Ka.Y * 255), (byte)(material.Ka.Z * 255))
                : Colors.Gray);
            var textured = model.ModelStyle == ModelStyle.TexturedMesh && textureFileName != null;

            var parts = new List<JsonMeshLayer>();
            JsonMeshLayer part = null;
            var extent = new Extent3D();
            var vertices = 0;
            var partVertices = 0;
            try
            {
                ReadObjTriangles(objFileName, (p, t) =>
                {
                    if (part == null || partVertices == MaxPartVertices)
                    {
                        partVertices = 0;
                        part = new JsonMeshLayer { layerId = model.LayerId, culling = model.LayerFaceCulling.ToText() };
                        parts.Add(part);
                        progressCallback?.Invoke(null, 0);
                    }
                    var pt = valSpace.To3DSpace(p[0], p[1], p[2]);
                    part.AddPoint(pt);
                    extent.Expand(pt);
                    part.AddVertexIndex(partVertices++);
                    if (textured && t != null) part.AddVertexTextureCoord((float)t[0], (float)t[1]);
                    else part.SetColor(color, 1);
                    vertices++;
                });
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException)
            {
                errorMessage = ex.Message;
                return null;
            }

            model.Extent3D = extent;
            model.Faces = vertices / 3;
            model.Vertices = vertices;
            if (!parts.Any())
            {
                errorMessage = "The model holds no faces";
                return null;
            }

            var (stackType, eventType) = model.ModelStyle switch
            {
                ModelStyle.PointCloud => ("point", "sendToStack"),
                ModelStyle.Mesh => ("wireframe", "sendToStack"),
                ModelStyle.TexturedMesh when textured => ("mesh", "sendToTextureStack"),
                _ => ("meshColor", "sendToStack")
            };
            if (parts.Count == 1)
            {
                return parts[0].ToStreams(null, stackType, eventType);
            }
            var bytes = parts.Select(p => ((MemoryStream)p.ToStreams(null, stackType, eventType)[0]).ToArray()).ToList();
            return new Stream[] { new JsonMeshDataStream(bytes) };
        }

        /// <summary>The materials of the .mtl libraries an .obj file names.</summary>
        private static List<Material> ReadObjMaterials(string objFileName)
        {
            var directory = Path.GetDirectoryName(objFileName) ?? "";
            return File.ReadLines(objFileName)
                .Where(l => l.StartsWith(ObjFileDef.MaterialLibrary + " "))
                .SelectMany(l => Material.ReadMtlFile(Path.Combine(directory, l.Substring(ObjFileDef.MaterialLibrary.Length + 1).Trim())))
                .ToList();
        }

        /// <summary>
        /// Hands every corner of every face of an .obj file (polygons as fans) to addVertex:
        /// position xyz and texture uv (null without one).
        /// </summary>
        private static void ReadObjTriangles(string objFileName, Action<double[], double[]> addVertex)
        {
            var positions = new List<double[]>();
            var texCoords = new List<double[]>();
            foreach (var line in File.ReadLines(objFileName))
            {
                var items = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length == 0) continue;
                switch (items[0])
                {
                    case "v":
                        positions.Add(items.Skip(1).Take(3).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray());
                        break;
                    case "vt":
                        texCoords.Add(items.Skip(1).Take(2).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray());
                        break;
                    case "f":
                        var corners = items.Skip(1).Select(c => c.Split('/')).ToList();
                        for (var i = 1; i + 1 < corners.Count; i++)
                        {
                            foreach (var corner in new[] { corners[0], corners[i], corners[i + 1] })
                            {
                                addVertex(positions[ObjIndex(corner[0], positions.Count)],
                                    corner.Length > 1 && corner[1].Length > 0 ? texCoords[ObjIndex(corner[1], texCoords.Count)] : null);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>An .obj index counts from 1, a negative one from the end.</summary>
        private static int ObjIndex(string text, int count)
        {
            var index = int.Parse(text, CultureInfo.InvariantCulture);
            return index < 0 ? count + index : index - 1;
        }

        private class StreamDataSource : IStaticDataSource
        {
            private readonly Stream _stream;
            public StreamDataSource(Stream stream) => _stream = stream;
            public Stream GetSource() => _stream;
        }
    }
}
