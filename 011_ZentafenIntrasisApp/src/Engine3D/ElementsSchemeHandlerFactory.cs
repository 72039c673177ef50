/*
 * Supplies CefSharp resource handlers: a request under the elements scheme whose URL ends in
 * CefSharp.Core.xml is served from that file with the XML MIME type, and every other request gets
 * a new ElementsResourceHandler.
 */
using CefSharp;

namespace Zentafen.IntrasisApp.Engine3D
{
    public class ElementsSchemeHandlerFactory : ISchemeHandlerFactory
    {
        public const string SchemeName = "elements";

        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            if (schemeName == SchemeName &&
                request.Url.EndsWith("CefSharp.Core.xml", StringComparison.OrdinalIgnoreCase))
            {
                var mimeType = ResourceHandler.GetMimeType(".xml");

                return ResourceHandler.FromFilePath("CefSharp.Core.xml", mimeType);
            }

            return new ElementsResourceHandler();
        }
    }
}
