// Stand-in for CefSharp's request and resource handling (IRequest, IResponse, callbacks,
// ISchemeHandlerFactory, IResourceHandler, ResourceHandler, CefSharp.Handler.RequestHandler) and
// for the browser interfaces: no Chromium runs here, so nothing ever sends a request; a handler
// only does its work when called directly.
using System;
using System.IO;
using CefSharp.Callback;

namespace CefSharp
{
    public enum CefReturnValue
    {
        Cancel = 0,
        Continue,
        ContinueAsync
    }

    public interface IRequest
    {
        string Url { get; set; }
    }

    public interface IResponse
    {
        int StatusCode { get; set; }
        string StatusText { get; set; }
        string MimeType { get; set; }
    }

    public interface ICallback : IDisposable
    {
        void Continue();
        void Cancel();
    }

    public interface IFrame
    {
    }

    public interface IBrowser
    {
    }

    public interface IWebBrowser
    {
    }

    public interface IResourceRequestHandler
    {
    }

    public interface IRequestHandler
    {
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public interface IResourceHandler : IDisposable
    {
        bool Open(IRequest request, out bool handleRequest, ICallback callback);
        void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl);
        bool Skip(long bytesToSkip, out long bytesSkipped, IResourceSkipCallback callback);
        bool Read(Stream dataOut, out int bytesRead, IResourceReadCallback callback);
        void Cancel();
        bool ProcessRequest(IRequest request, ICallback callback);
        bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback);
    }

    /// <summary>A resource handler that serves one stream, as CefSharp's.</summary>
    public class ResourceHandler : IResourceHandler
    {
        /// <summary>
        /// autoDisposeStream is ignored in this stub: Dispose always disposes Stream, unlike
        /// CefSharp, which disposes it only when autoDisposeStream is true.
        /// </summary>
        public ResourceHandler(string mimeType = "text/html", Stream stream = null, bool autoDisposeStream = false)
        {
            MimeType = mimeType;
            Stream = stream;
            StatusCode = 200;
        }

        public string MimeType { get; set; }
        public Stream Stream { get; set; }
        public int StatusCode { get; set; }
        public long? ResponseLength { get; set; }

        public virtual CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback)
        {
            callback.Continue();
            return CefReturnValue.Continue;
        }

        /// <summary>
        /// This stub knows only these few extensions, so any other, such as ".svg" or ".woff",
        /// gives "application/octet-stream", unlike CefSharp, which maps a much longer list of
        /// extensions.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            switch (extension?.ToLowerInvariant())
            {
                case ".html": case ".htm": return "text/html";
                case ".js": return "application/javascript";
                case ".css": return "text/css";
                case ".json": return "application/json";
                case ".xml": return "text/xml";
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                default: return "application/octet-stream";
            }
        }

        public static ResourceHandler FromFilePath(string fileName, string mimeType = null)
        {
            return new ResourceHandler(mimeType ?? GetMimeType(Path.GetExtension(fileName)), File.OpenRead(fileName));
        }

        public bool Open(IRequest request, out bool handleRequest, ICallback callback)
        {
            handleRequest = ProcessRequestAsync(request, callback) != CefReturnValue.Cancel;
            return handleRequest;
        }

        public void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl)
        {
            redirectUrl = null;
            responseLength = ResponseLength ?? -1;
            response.StatusCode = StatusCode;
            response.MimeType = MimeType;
        }

        public bool Skip(long bytesToSkip, out long bytesSkipped, IResourceSkipCallback callback)
        {
            bytesSkipped = Stream == null ? 0 : Stream.Seek(bytesToSkip, SeekOrigin.Current);
            return Stream != null;
        }

        public bool Read(Stream dataOut, out int bytesRead, IResourceReadCallback callback)
        {
            bytesRead = 0;
            if (Stream == null) return false;
            var buffer = new byte[dataOut.Length];
            bytesRead = Stream.Read(buffer, 0, buffer.Length);
            dataOut.Write(buffer, 0, bytesRead);
            return bytesRead > 0;
        }

        public void Cancel()
        {
        }

        public bool ProcessRequest(IRequest request, ICallback callback) => ProcessRequestAsync(request, callback) != CefReturnValue.Cancel;

        public bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback) => Read(dataOut, out bytesRead, null);

        public void Dispose()
        {
            Stream?.Dispose();
        }
    }
}

namespace CefSharp.Callback
{
    public interface IResourceSkipCallback
    {
    }

    public interface IResourceReadCallback
    {
    }
}

namespace CefSharp.Handler
{
    public class RequestHandler : IRequestHandler
    {
        protected virtual IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return null;
        }
    }
}
