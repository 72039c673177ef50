/*
 * Serves the embedded 3D engine's web files to a CefSharp browser from disk, under a base
 * directory that Init sets once. ProcessRequest takes the last URL segment, lowercased, and looks
 * it up in three tables in turn: the fixed engine script names, then exact file names, then file
 * extensions mapped to subfolders. The first hit loads the whole file into memory and records its
 * MIME type. GetResponseHeaders and ReadResponse then report and stream that buffered content, so
 * ProcessRequest must run first on the same instance. Open returns false with handleRequest false,
 * which tells CEF to fall back to ProcessRequest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CefSharp;
using CefSharp.Callback;

namespace Zentafen.IntrasisApp.Engine3D
{
    public class MyElementsResourceHandler : IResourceHandler
    {
        /// <summary>
        /// Script names served from the engine\scripts folder under the base directory; they are
        /// matched against the lowercased file name, so every entry must be lowercase.
        /// </summary>
        private static readonly List<string> EngineScripts;
        /// <summary>
        /// Maps an exact file name to a path relative to the base directory; it is checked before
        /// the extension table, which is how index.html is served even though ".html" maps to an
        /// empty folder.
        /// </summary>
        private static readonly IDictionary<string, string> ResourceDictionary;
        /// <summary>
        /// Maps an extension to a subfolder; an empty value counts as no match, so any other .html
        /// name falls through to the not-found case.
        /// </summary>
        private static readonly IDictionary<string, string> FileExtDictionary;

        /// <summary>
        /// Static and shared by every handler instance; Init must run before ProcessRequest, or
        /// Path.Combine receives null and throws.
        /// </summary>
        private static string _baseDirectory;

        static MyElementsResourceHandler()
        {
            EngineScripts = new List<string>();
            EngineScripts.Add("engine-main.js");
            EngineScripts.Add("engine-load.js");
            EngineScripts.Add("engine-inputs.js");
            EngineScripts.Add("engine-gui.js");
            EngineScripts.Add("engine-draw.js");
            EngineScripts.Add("engine-animate.js");
            EngineScripts.Add("engine-shader.js");
            EngineScripts.Add("engine-utils.js");
            EngineScripts.Add("lib-glmatrix-1.2.4.js");

            ResourceDictionary = new Dictionary<string, string>
            {
                {"index.html", "index.html"}
            };

            FileExtDictionary = new Dictionary<string, string>
            {
                {".html", ""},
                {".obj", "application\\geometry\\"},
                {".json", "application\\geometry\\"},
                {".js", "application\\scripts\\"},
                {".css", "application\\scripts\\"},
                {".png", "application\\textures\\"},
                {".jpg", "application\\textures\\"}
            };
        }

        public static void Init(string baseDirectory)
        {
            _baseDirectory = baseDirectory;
        }

        public bool Open(IRequest request, out bool handleRequest, ICallback callback)
        {
            handleRequest = false;
            return false;
        }

        void IResourceHandler.Cancel()
        {

        }


        public bool Skip(long bytesToSkip, out long bytesSkipped, IResourceSkipCallback callback)
        {
            bytesSkipped = 0;
            return false;
        }

        public bool Read(Stream dataOut, out int bytesRead, IResourceReadCallback callback)
        {
            bytesRead = 0;
            return false;
        }

        /// <summary>
        /// Per-request state that ProcessRequest fills and GetResponseHeaders and ReadResponse
        /// read; null means nothing was found, which gives a response length of zero.
        /// </summary>
        private MemoryStream _stream;
        private string _mimeType;

        void IResourceHandler.GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl)
        {
            responseLength = _stream?.Length ?? 0;
            redirectUrl = null;
            response.StatusCode = (int)System.Net.HttpStatusCode.OK;
            response.StatusText = "OK";
            response.MimeType = _mimeType;
        }


        bool IResourceHandler.ProcessRequest(IRequest request, ICallback callback)
        {
            // Example: ".../Scripts/ENGINE-MAIN.JS/" loses its trailing slash, is split on '/',
            // and yields "engine-main.js", served from base\engine\scripts; "logo.PNG" reaches the
            // extension table and loads base\application\textures\logo.png.
            var fileEx = request.Url.EndsWith("/") ? request.Url.Substring(0, request.Url.Length - 1) : request.Url;
            var parts = fileEx.Split('/');
            var filename = parts[parts.Length - 1].ToLower();

            if (EngineScripts.Contains(filename))
            {
                var fullFileName = Path.Combine(_baseDirectory, "engine\\scripts", filename);
                _stream = new MemoryStream(File.ReadAllBytes(fullFileName));
                _mimeType = "application/x-javascript";
                callback.Continue();
                return true;
            }

            if (ResourceDictionary.TryGetValue(filename, out var fileNameMap) && !string.IsNullOrEmpty(fileNameMap))
            {
                _stream = new MemoryStream(File.ReadAllBytes(Path.Combine(_baseDirectory, fileNameMap)));
                var extension = Path.GetExtension(filename);
                _mimeType = ResourceHandler.GetMimeType(extension);
                callback.Continue();
                return true;
            }

            var ext = Path.GetExtension(filename);
            if (FileExtDictionary.TryGetValue(ext, out var fileExMap) && !string.IsNullOrEmpty(fileExMap))
            {
                _stream = new MemoryStream(File.ReadAllBytes(Path.Combine(_baseDirectory, fileExMap, filename)));
                var extension = Path.GetExtension(filename);
                _mimeType = ResourceHandler.GetMimeType(extension);
                callback.Continue();
                return true;
            }

            _stream = null;
            _mimeType = "text/html";
            callback.Dispose();
            return false;
        }

        bool IResourceHandler.ReadResponse(Stream dataOut, out int bytesRead, ICallback callback)
        {
            callback.Dispose();
            if (_stream == null)
            {
                bytesRead = 0;
                return false;
            }

            // Each call reads at most as many bytes as dataOut holds: a 10000-byte file with a
            // 4096-byte dataOut reads 4096, 4096 and 1808 bytes, then 0, which returns false and
            // ends the response.
            var buffer = new byte[dataOut.Length];
            bytesRead = _stream.Read(buffer, 0, buffer.Length);
            dataOut.Write(buffer, 0, buffer.Length);
            return bytesRead > 0;
        }

        public void Dispose()
        {
        }
    }
}
