/*
 * Serves every resource that the embedded browser requests for the 3D engine page, picking a
 * stream for each URL by its last path segment. Static Add and Load methods register one-shot
 * streams, file paths and loaded layer models in shared concurrent dictionaries and return the URL
 * names that the page then requests. ProcessRequestAsync checks those sources in a fixed order and
 * removes most one-shot entries once served. Init must run before the first request so that the
 * two base directories are set. LoadedTiledModel reads tile files from a zip archive or a temp
 * folder and rewrites the layer id inside tiles.json.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using CefSharp;
using Zentafen.Db.Common.Data;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents.Dialogs;
using Newtonsoft.Json.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace Zentafen.IntrasisApp.Engine3D
{
    public class ElementsResourceHandler : ResourceHandler
    {
        /// <summary>
        /// Engine script names that are read fresh from _engineBaseDirectory on every request, not
        /// from the application folder.
        /// </summary>
        private static readonly List<string> EngineScripts = new List<string>()
        {
            "engine-main.js", "engine-preset.js", "engine-load.js",
            "engine-input.js", "engine-gui.js", "engine-draw.js",
            "engine-animate.js", "engine-shader.js", "engine-utils.js",
            "lib-glmatrix-1.2.4.js"
        };

        /// <summary>
        /// Exact lowercase file names mapped to a path relative to _baseDirectory, checked before
        /// any per-extension lookup.
        /// </summary>
        private static readonly IDictionary<string, string> ResourceDictionary = new Dictionary<string, string>
        {
            {"index.html", "Application\\index.html"}
        };

        /// <summary>
        /// Fallback mapping from extension to a subfolder of _baseDirectory. For example, a request
        /// ending in "stone.png" reads "&lt;base&gt;\Application\textures\stone.png".
        /// </summary>
        private static readonly IDictionary<string, string> FileExtDictionary = new Dictionary<string, string>
        {
            {".html", "Application"},
            {".obj", @"Application\geometry\"},
            {".json", @"Application\geometry\"},
            {".js", @"Application\scripts\"},
            {".css", @"Application\scripts\"},
            {".png", @"Application\textures\"},
            {".jpg", @"Application\textures\"}
        };

        private static string _baseDirectory;
        private static string _engineBaseDirectory;
        /// <summary>
        /// Streams registered by AddJsonData, keyed by their generated name. Each is removed when
        /// first served, so a second request for the same name misses.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Stream> JsonStreams = new ConcurrentDictionary<string, Stream>();
        private static readonly ConcurrentDictionary<string, Stream> ArrayBufferStreams = new ConcurrentDictionary<string, Stream>();

        /// <summary>
        /// Bin, obj and texture maps go from a lowercased bare file name to a full path on disk.
        /// They are filled by AddBinaryPath, AddObjPaths and ParseAndAddObjModel and consumed by
        /// ProcessRequestAsync.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> BinFiles = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, string> ObjFiles = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, string> ObjTextureFiles = new ConcurrentDictionary<string, string>();
        
        /// <summary>
        /// Loaded models keyed by scene layer id; the id is parsed from URL segments such as
        /// "tiled_layer_7".
        /// </summary>
        private static readonly ConcurrentDictionary<int, LoadedTiledModel> LoadedTiledModels = new ConcurrentDictionary<int, LoadedTiledModel>();
        private static readonly ConcurrentDictionary<int, LoadedObjectModel> LoadedObjectModels = new ConcurrentDictionary<int, LoadedObjectModel>();

        /// <summary>
        /// Sets both base directories from the entry assembly's folder. Every other path lookup
        /// depends on this having run.
        /// </summary>
        public static void Init()
        {
            var basePath = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location);
            if (basePath == null) { throw new ApplicationException("Failed to find executable directory!"); }
            _baseDirectory = Path.Combine(basePath, "Engine3D", "Elements");
            // "IntrasisApp" is 11 characters, so the substring keeps the path up to and including
            // that name. For example, "…\ZentafenIntrasisApp\bin" becomes "…\ZentafenIntrasisApp",
            // and the engine scripts folder is appended to it.
            int uniDevIdx = basePath.IndexOf("IntrasisApp", StringComparison.Ordinal);
            _engineBaseDirectory = Path.Combine(basePath.Substring(0, uniDevIdx+11),
                "Engine3D\\Elements\\engine\\scripts");
        }

        /// <summary>
        /// Passes "text/html" as the default mime type and no initial stream. Each request replaces
        /// both in ProcessRequestAsync.
        /// </summary>
        public ElementsResourceHandler() : base("text/html", null, true)
        {
        }

        /// <summary>
        /// Process a Request async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public override CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback)
        {
            // Drops a single trailing slash so the last split segment is the file name. For
            // example, ".../index.html/" yields "index.html".
            var url = request.Url.EndsWith("/") ?
                request.Url[..(request.Url.Length - 1)] : request.Url;

            // The lookup runs on a worker task, and the method returns ContinueAsync at once. CEF
            // waits until the task calls callback.Continue or callback.Cancel.
            Task.Run(() =>
            {
                // The callback is disposed when the task ends, whichever outcome was signalled.
                using (callback)
                {
                    try
                    {
                        Stream? dataStream = null;
                        string? mimeType = null;

                        var urlParts = url.Split('/');
                        // Lowercased so it matches the lowercase keys used by every registry and
                        // dictionary below.
                        var file = urlParts[^1].ToLower();

                        // The bundled script comes from the embedded resource string, encoded as
                        // UTF-8, and never touches the disk.
                        if (file == "all.js")
                        {
                            dataStream = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.all_js));
                            mimeType = "application/x-javascript";
                        }
                        else if (EngineScripts.Contains(file))
                        {
                            dataStream = new MemoryStream(File.ReadAllBytes(Path.Combine(_engineBaseDirectory, file)));
                            mimeType = "application/x-javascript";
                        }
                        else if (ResourceDictionary.TryGetValue(file, out var resource) && !string.IsNullOrEmpty(resource))
                        {
                            dataStream = new MemoryStream(File.ReadAllBytes(Path.Combine(_baseDirectory, resource)));
                            var ext = Path.GetExtension(file);
                            mimeType = GetMimeType(ext);
                        }
                        else
                        {
                            // Everything below first looks for a layer segment anywhere in the
                            // URL. The first segment that starts with "tiled_layer_" or
                            // "iom_layer_" marks the layer.
                            var ext = Path.GetExtension(file);
                            var layerIdx = -1;
                            for (int i = 0; i < urlParts.Length; i++)
                            {
                                if (urlParts[i].ToLower().StartsWith("tiled_layer_") ||
                                    urlParts[i].ToLower().StartsWith("iom_layer_"))
                                {
                                    layerIdx = i;
                                    break;
                                }
                            }

                            var layer = layerIdx != -1 ? urlParts[layerIdx] : null;
                            // Only .bin and .jpg requests inside a layer reach the model archives.
                            // A .bin without a layer segment, such as "binFile/x.bin", falls
                            // through to the BinFiles lookup further down.
                            if ((ext == ".bin" || ext == ".jpg") && layer != null)
                            {
                                if (layer.StartsWith("tiled_layer_"))
                                {
                                    // "tiled_layer_" is 12 characters, so "tiled_layer_7" gives
                                    // the id "7".
                                    var layerIdStr = layer[12..];
                                    var layerId = int.Parse(layerIdStr);
                                    if (LoadedTiledModels.TryGetValue(layerId, out var loadedTiledModel))
                                    {
                                        // If at least one segment lies between the layer and the
                                        // file, that segment becomes the archive folder. For
                                        // example, "tiled_layer_7/3/a.bin" looks up "3\a.bin",
                                        // using the model's current separator.
                                        if (layerIdx + 2 < urlParts.Length) 
                                        { 
                                            file = urlParts[layerIdx + 1] + loadedTiledModel.ZipFileDirSeparatorChar + file; 
                                        }

                                        dataStream = loadedTiledModel.GetFileStream(file);
                                    }
                                }
                                else if (layer.StartsWith("iom_layer_"))
                                {
                                    // "iom_layer_" is 10 characters, so "iom_layer_12" gives the
                                    // id 12.
                                    var layerIdStr = layer[10..];
                                    var layerId = int.Parse(layerIdStr);
                                    if (LoadedObjectModels.TryGetValue(layerId, out var loadedObjectModel))
                                    {
                                        if (layerIdx + 2 < urlParts.Length) 
                                        { 
                                            file = urlParts[layerIdx + 1] + loadedObjectModel.ZipFileDirSeparatorChar + file; 
                                        }

                                        dataStream = loadedObjectModel.GetFileStream(file, out long uncompressedSize, true);
                                        // Once the object model reports no pending file, it is
                                        // dropped from the registry. Later requests for that layer
                                        // then find nothing and are cancelled.
                                        if (!loadedObjectModel.HavePendingFile) { LoadedObjectModels.Remove(layerId, out _); }

                                        // A zip inflater stream is copied into a MemoryStream. The
                                        // response then has a seekable stream whose Length is
                                        // known.
                                        if (dataStream is ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream)
                                        {
                                            var inStream = dataStream;
                                            dataStream = new MemoryStream();
                                            inStream.CopyTo(dataStream);
                                            dataStream.Position = 0;
                                        }
                                    }
                                }
                            }
                            else if (ext == ".json")
                            {
                                // A registered JSON stream is served and removed first. Only if
                                // none is registered is the tiled archive tried, here always with
                                // a backslash separator. Every .json request ends in this branch,
                                // so no .json name reaches the later lookups.
                                if (!JsonStreams.Remove(file, out dataStream) && layer != null)
                                {
                                    if (layer.StartsWith("tiled_layer_"))
                                    {
                                        var layerIdStr = layer.Substring(12);
                                        var layerId = int.Parse(layerIdStr);
                                        if (LoadedTiledModels.TryGetValue(layerId, out var loadedTiledModel))
                                        {
                                            if (layerIdx + 2 < urlParts.Length) { file = urlParts[layerIdx + 1] + '\\' + file; }
                                            dataStream = loadedTiledModel.GetFileStream(file);
                                        }
                                    }

                                }

                                // Adds "; charset=utf-8" for JSON. It is set even when no stream
                                // was found, in which case the request is cancelled below.
                                mimeType = GetMimeTypeEx(ext);
                            }
                            else if (BinFiles.TryRemove(file.ToLower(), out var binFileName))
                            {
                                dataStream = File.OpenRead(binFileName);
                                mimeType = GetMimeType(ext);
                            }
                            else if (ArrayBufferStreams.Remove(file.ToLower(), out dataStream))
                            {
                                mimeType = GetMimeTypeEx(".bin");
                            }
                            else if (ObjFiles.Remove(file.ToLower(), out var objFileName))
                            {
                                dataStream = File.OpenRead(objFileName);
                                mimeType = GetMimeType(ext);
                            }
                            else if (ObjTextureFiles.Remove(file.ToLower(), out var textureFileName))
                            {
                                dataStream = File.OpenRead(textureFileName);
                                mimeType = GetMimeType(ext);
                            }
                            else if (FileExtDictionary.TryGetValue(ext, out resource) && !string.IsNullOrEmpty(resource))
                            {
                                var filePath = Path.Combine(_baseDirectory, resource, file);
                                if (!File.Exists(filePath))
                                {
                                    Kernel32.DebugLog("File {0} does not exist!", filePath);
                                }
                                dataStream = new MemoryStream(File.ReadAllBytes(filePath));
                                ext = Path.GetExtension(file);
                                mimeType = GetMimeType(ext);
                            }
                        }

                        // Nothing matched, so the browser gets a cancelled request instead of a
                        // response.
                        if (dataStream == null)
                        {
                            callback.Cancel();
                        }
                        else
                        {
                            // Registered streams may already have been read, so they are rewound
                            // when possible before serving.
                            if (dataStream.CanSeek) { dataStream.Position = 0; }
                            // Non-seekable streams throw on Length. ResponseLength is then left
                            // unchanged and the stream is still served.
                            try { ResponseLength = dataStream.Length; }
                            catch (NotSupportedException) { }
                            MimeType = mimeType!;
                            StatusCode = 200;
                            Stream = dataStream;
                            callback.Continue();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a bad layer id in int.Parse or a missing file, is
                        // logged and cancels only this request.
                        Kernel32.DebugLog(ex.ToString());
                        callback.Cancel();
                    }
                }
            });

            return CefReturnValue.ContinueAsync;
        }
        /// <summary>
        /// Same as GetMimeType except that ".json" gets an explicit UTF-8 charset suffix.
        /// </summary>
        public static string GetMimeTypeEx(string extension)
        {
            var mimeType = GetMimeType(extension);
            return extension == ".json" ? mimeType + "; charset=utf-8" : mimeType;
        }

        /// <summary>
        /// Shared counter for both name kinds, so JSON and array-buffer names never reuse a number.
        /// For example, calls in turn give "json_data_1.json" and then "arraybuffer_data_2.bin".
        /// </summary>
        private static int _nextJsonDataIndex = 1;
        /// <summary>
        /// Normaly Json is served up with static urls, but the model is dynamically generated.
        /// We need to return a url for the Json data.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static string AddJsonData(Stream stream)
        {
            // The stream's runtime type chooses both the name pattern and the registry. The page
            // requests the returned name, and ProcessRequestAsync removes it on first use.
            if (stream is JsonMeshDataStream)
            {
                var idx = _nextJsonDataIndex++;
                var name = $"json_data_{idx}.json";
                JsonStreams.TryAdd(name, stream);
                return name;
            }

            var idx2 = _nextJsonDataIndex++;
            var name2 = $"arraybuffer_data_{idx2}.bin";
            ArrayBufferStreams.TryAdd(name2, stream);
            return name2;
        }

        /// <summary>
        /// Parses the Obj model supplied and puts it in the models of the scene.
        /// The model json and images are returned for use in javascript.
        /// </summary>
        /// <param name="objFileName"></param>
        /// <param name="textureFileName"></param>
        /// <param name="valSpace"></param>
        /// <param name="sceneModel"></param>
        /// <param name="viewModel"></param>
        /// <param name="progressCallback"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static IEnumerable<string> ParseAndAddObjModel(string objFileName, string? textureFileName,
            ValueSpace3D valSpace, ref SceneModel sceneModel, BaseViewModel viewModel,
            Util3D.ProgressCallback? progressCallback, out string errorMessage)
        {
            // Missing obj or texture files return an empty list with a translated error message,
            // before any progress dialog is shown.
            if (!File.Exists(objFileName))
            {
                errorMessage = string.Format(Strings.ModelObjFile_0_DoesNotExist, objFileName);
                return new List<string>();
            }

            if (textureFileName != null && !File.Exists(textureFileName))
            {
                errorMessage = string.Format(Strings.ModelTextureFile_0_DoesNotExist, textureFileName);
                return new List<string>();
            }

            // The progress dialog is opened or updated on the UI thread. An already open dialog is
            // reused and only gets a new message.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!ProgressDialogManager.IsOpen)
                {
                    ProgressDialogManager.ShowProgress(viewModel, "Parsing model \"" + objFileName + "\"", "Starting .obj Model parsing", ProgressType.Percentage);
                }
                else
                {
                    ProgressDialogManager.SetProgressMessage("Starting .obj Model parsing");
                }
            });
            // This stays null when no texture was given, and in that case the texture registration
            // below is skipped.
            var textureFileNameNoPath = Path.GetFileName(textureFileName);
            // Parsing also updates sceneModel through ref. A null result means failure, and
            // errorMessage then comes from the parser.
            var fileStreams = Util3D.ParseObjToStream(objFileName, textureFileName, valSpace, ref sceneModel, out errorMessage, progressCallback);
            if (fileStreams == null) { return new List<string>(); }

            if (fileStreams[0] is JsonMeshDataStream meshDataStream)
            {
                var retVal = new List<string>();
                Application.Current.Dispatcher.Invoke(ProgressDialogManager.CloseProgress);
                // A mesh with several sub-streams registers each one, indexed from 1 to
                // StreamCount. Otherwise the mesh stream itself is registered. Each stream goes
                // through AddJsonData, which names it by its type.
                if (meshDataStream.StreamCount > 1)
                {
                    for (int i = 1; i <= meshDataStream.StreamCount; i++)
                    {
                        var urlName = AddJsonData(meshDataStream.GetDataStream(i));
                        retVal.Add(urlName);
                    }
                }
                else
                {
                    var urlName = AddJsonData(meshDataStream);
                    retVal.Add(urlName);
                }
                if (textureFileNameNoPath != null)
                {
                    // Any existing entry for the same texture name is replaced, so the newest path
                    // wins. AddObjPaths instead keeps the first entry.
                    if (ObjTextureFiles.ContainsKey(textureFileNameNoPath.ToLower()))
                    {
                        ObjTextureFiles.Remove(textureFileNameNoPath.ToLower(), out _);
                    }
                    ObjTextureFiles.TryAdd(textureFileNameNoPath.ToLower(), textureFileName!);
                }
                return retVal;
            }
            else
            {
                // Non-mesh results register every returned stream in order, so the URL list
                // matches the stream order.
                var retVal = new List<string>();
                Application.Current.Dispatcher.Invoke(ProgressDialogManager.CloseProgress);
                foreach (var fileStream in fileStreams)
                {
                    var urlName = AddJsonData(fileStream);
                    retVal.Add(urlName);
                }
                if (textureFileNameNoPath != null)
                {
                    if (ObjTextureFiles.ContainsKey(textureFileNameNoPath.ToLower()))
                    {
                        ObjTextureFiles.Remove(textureFileNameNoPath.ToLower(), out _);
                    }
                    ObjTextureFiles.TryAdd(textureFileNameNoPath.ToLower(), textureFileName!);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Opens the layer's tiles, registers the model under its layer id and returns the URL for
        /// tiles.json. A missing tiles file returns null with an error message.
        /// </summary>
        public static string? LoadTiledModel(ref SceneModel sceneModel, int srid, out string errorMessage)
        {
            errorMessage = "";
            var loadedModel = new LoadedTiledModel(sceneModel);
            var tilesFile = loadedModel.GetFileStream("tiles.json");
            if (tilesFile == null)
            {
                errorMessage = "Failed to find Tiles";
                return null;
            }

            
            // The extent is filled from the JSON "bbox" array only when the scene has none. An
            // existing extent is never overwritten.
            if (sceneModel.Extent3D == null || sceneModel.Extent3D.IsEmpty)
            {
                // The reader is created with leaveOpen set, so disposing it keeps tilesFile
                // usable. The position is reset afterwards so the served stream starts at the
                // beginning.
                StreamReader streamReader = new StreamReader(tilesFile, Encoding.UTF8, false, 1024, true);
                var jObject = JObject.Parse(streamReader.ReadToEnd());

                if (jObject["bbox"] is JArray bboxArray)
                {
                    var bboxValues = bboxArray.Select(v => (float)v).ToArray();
                    sceneModel.Extent3D = new Extent3D(bboxValues);
                }
                streamReader.Dispose();
                tilesFile.Position = 0;
            }

            // TryAdd keeps any model already registered for this layer id. Callers wanting a
            // reload must call RemoveModelLayer first.
            LoadedTiledModels.TryAdd(sceneModel.LayerId, loadedModel);
            Kernel32.DebugLog("Tiledmodel added from TempFolder: {0}", loadedModel.TempFolder);
            // tilesFile is a MemoryStream or a FileStream, not a JsonMeshDataStream. AddJsonData
            // therefore registers it under an "arraybuffer_data_N.bin" name.
            return AddJsonData(tilesFile);
        }

        public static List<string>? LoadIntrasisObjectModel(ref SceneModel sceneModel, ValueSpace3D valSpace, out string errorMessage)
        {
            errorMessage = "";
            var loadedModel = new LoadedObjectModel(sceneModel, valSpace);
            // Models whose transforming flag differs from the scene's value space are rejected and
            // not registered.
            if (loadedModel.IomInfo.IsTransforming != valSpace.IsTransforming)
            {
                errorMessage = "This Intrasis Object Model is not compatible with this 3D Scene!";
                return null;
            }

            LoadedObjectModels.TryAdd(sceneModel.LayerId, loadedModel);

            return loadedModel.GetUrlList();
        }

        /// <summary>
        /// Returns null when no tiled model is loaded for the layer.
        /// </summary>
        internal static LoadedTiledModel? GetLoadedTiledModel(int layerId)
        {
            return LoadedTiledModels.GetValueOrDefault(layerId);
        }

        /// <summary>
        /// Registers an obj file and its texture by lowercased bare name. It returns the obj name,
        /// "objfiles/", the texture name and "textures/", in that order. It returns null if either
        /// path has no file name.
        /// </summary>
        public static string[]? AddObjPaths(string objFileName, string textureFileName)
        {
            var objFileNameNoPath = Path.GetFileName(objFileName);
            var textureFileNameNoPath = Path.GetFileName(textureFileName);
            if (string.IsNullOrWhiteSpace(objFileNameNoPath) || string.IsNullOrWhiteSpace(textureFileNameNoPath))
            {
                return null;
            }

            ObjFiles.TryAdd(objFileNameNoPath.ToLower(), objFileName);
            ObjTextureFiles.TryAdd(textureFileNameNoPath.ToLower(), textureFileName);

            var retVal = new List<string>() { objFileNameNoPath, "objfiles/", textureFileNameNoPath, "textures/" };
            return retVal.ToArray();
        }

        /// <summary>
        /// The returned "binFile/name" URL has the original casing. ProcessRequestAsync lowercases
        /// the last segment, so it matches the lowercased key.
        /// </summary>
        public static string AddBinaryPath(string binaryFile)
        {
            var binFileName = Path.GetFileName(binaryFile);
            BinFiles.TryAdd(binFileName.ToLower(), binaryFile);
            return "binFile/"+binFileName;
        }

        /// <summary>
        /// Drops the tiled and object models for the layer. Later requests with that layer id are
        /// then cancelled.
        /// </summary>
        public static void RemoveModelLayer(int layerId)
        {
            if (LoadedTiledModels.ContainsKey(layerId))
            {
                LoadedTiledModels.Remove(layerId, out _);
            } 
            if (LoadedObjectModels.ContainsKey(layerId))
            {
                LoadedObjectModels.Remove(layerId, out _);
            }
        }
    }

    /// <summary>
    /// Gives access to a tiled model's files, either inside an ".itm" zip archive or as loose files
    /// in a per-scene temp folder.
    /// </summary>
    internal class LoadedTiledModel : LoadedIntrasisModel
    {
        internal LoadedTiledModel(SceneModel sceneModel)
        {
            LayerId = sceneModel.LayerId;
            FileName = sceneModel.ModelFileName;
            // The temp folder is named after the scene id, and non-".itm" models read their files
            // from it.
            TempFolder = Path.Combine(Path.GetTempPath(), sceneModel.Id.ToString());

            var ext = Path.GetExtension(sceneModel.ModelFileName);
            if (ext != null)
            {
                ext = ext.ToLower();
                // Only ".itm" opens a zip file. Any other extension, or none, means loose files in
                // TempFolder.
                Type = ext == ".itm" ? TiledType.IntrasisTiledModel : TiledType.TiledArchiveDir;
                if (Type == TiledType.IntrasisTiledModel)
                {
                    ZipFile = new ZipFile(sceneModel.ModelFileName);
                }
            }
            else
            {
                Type = TiledType.TiledArchiveDir;
            }

            // Backslash is the starting guess for folder separators inside the archive.
            // GetFileStream changes it when the other form is the one that matches.
            ZipFileDirSeparatorChar = "\\";
        }

        internal string TempFolder { get; set; }
        internal TiledType Type { get; set; }

        public Stream? GetFileStream(string fileName)
        {
            switch (Type)
            {
                case TiledType.IntrasisTiledModel:
                {
                    // FindEntry ignores case here. If a nested name is not found, the lookup
                    // retries with the separator switched. A hit then stores that separator for
                    // the URL-built names in ProcessRequestAsync.
                    var idx = ZipFile.FindEntry(fileName, true);
                    if (idx == -1)
                    {
                        if (fileName.Contains(ZipFileDirSeparatorChar))
                        {
                            idx = ZipFile.FindEntry(SwitchDirSeparatorChar(fileName), true);
                            if (idx != -1)
                            {
                                ZipFileDirSeparatorChar = GetDirSeparatorChar(fileName);
                            }
                        }
                        if (idx == -1)
                        {
                            return null;
                        }
                    }
                    var stream = ZipFile.GetInputStream(idx);
                    
                    // The whole entry is read into memory using its uncompressed Size, so the
                    // returned stream is seekable and has a known Length.
                    var byteArray = new byte[ZipFile[idx].Size];
                    stream.ReadExactly(byteArray, 0, byteArray.Length);
                    stream.Close();

                    var memoryStream = new MemoryStream(byteArray);
                
                    // Only tiles.json is rewritten; every other entry is returned as read.
                    if (fileName != "tiles.json")
                    {
                        return memoryStream;
                    }

                    var jsonString = new StreamReader(memoryStream).ReadToEnd();
                    //search for "tiled_layer_x"
                    var startPos = jsonString.IndexOf("tiled_layer_", StringComparison.Ordinal);
                    var endPos = jsonString.IndexOf("/", startPos+1, StringComparison.Ordinal);
                    var oldString = jsonString.Substring(startPos, endPos-startPos);
                    var layerIdStr = oldString.Substring(12);
                    var oldLayerId = int.Parse(layerIdStr);
                    jsonString = jsonString.Replace(oldString, $"tiled_layer_{LayerId}");
                    jsonString = jsonString.Replace($"\"layerId\":{oldLayerId}", $"\"layerId\":{LayerId}");

                    byteArray = Encoding.UTF8.GetBytes(jsonString);
                    return new MemoryStream(byteArray);
                }
                case TiledType.TiledArchiveDir:
                {
                    // Loose tile files are resolved under TempFolder. A missing file returns null,
                    // and ProcessRequestAsync then cancels the request.
                    var filePath = Path.Combine(TempFolder, fileName);
                    if (!File.Exists(filePath))
                    {
                        return null;
                    }
                    return File.OpenRead(filePath);
                }
                default:
                    return null;
            }
        }
    }
}
