/*
 * Supplies a browser request handler whose resource-request hook passes every argument unchanged
 * to the base RequestHandler, so for now it behaves exactly like the base class.
 */
using CefSharp;
using CefSharp.Handler;

namespace Zentafen.IntrasisApp.Engine3D
{
    public class RequestHandlerExt : RequestHandler
    {
        protected override IResourceRequestHandler GetResourceRequestHandler(
            IWebBrowser chromiumWebBrowser, 
            IBrowser browser, 
            IFrame frame, 
            IRequest request, 
            bool isNavigation, 
            bool isDownload, 
            string requestInitiator, 
            ref bool disableDefaultHandling)
        {
            return base.GetResourceRequestHandler(chromiumWebBrowser, browser, frame, request, isNavigation, isDownload, requestInitiator, ref disableDefaultHandling);
        }      
    }
}
