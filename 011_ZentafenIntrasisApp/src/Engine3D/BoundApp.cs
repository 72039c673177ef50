using System.Windows;
using CefSharp.Wpf;
using Newtonsoft.Json;
using Zentafen.Project;

namespace Zentafen.IntrasisApp.Engine3D
{
    /// <summary>
    /// The application side of a 3D scene: the browser that runs the scene's web application
    /// (served by the "elements" scheme), the scene's coordinate system and value space, and the
    /// messages sent to the scene as JSON.
    /// </summary>
    public class BoundApp
    {
        public const string StartPage = ElementsSchemeHandlerFactory.SchemeName + "://app/index.html";

        public FrameworkElement Owner { get; private set; }
        public ChromiumWebBrowser Browser { get; private set; }
        public int Srid { get; set; }
        public ValueSpace3D ValueSpace3D { get; set; } = new ValueSpace3D(null);

        /// <summary>Ties this app to its control and browser and loads the scene's page.</summary>
        public void Init(FrameworkElement owner, ChromiumWebBrowser browser, GisViewContent gisViewContent = null)
        {
            Owner = owner;
            Browser = browser;
            Srid = gisViewContent?.CoordinateSystemSrid ?? Srid;
            browser.RequestHandler = new RequestHandlerExt();
            browser.Address = StartPage;
        }

        /// <summary>Sends one message (an object with an eventType) to the scene.</summary>
        public void Send(object message)
        {
            Browser?.ExecuteScriptAsync("receiveFromApp", JsonConvert.SerializeObject(message));
        }
    }
}
