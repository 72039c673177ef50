// Stand-in for CefSharp's Cef (set-up and shut-down of the embedded Chromium), CefSettings,
// AssemblyInfo and CefSharp.Core.ObjectFactory, and CefSharp.Wpf's ChromiumWebBrowser (with the
// touch-support variant): no Chromium runs here, the browser is an empty control.
using System.Windows.Controls;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettingsBase settings)
        {
            IsInitialized = true;
            return true;
        }

        public static void RunMessageLoop()
        {
        }

        public static void DoMessageLoopWork()
        {
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }

    public abstract class CefSettingsBase
    {
        public System.Collections.Generic.List<CefCustomScheme> CefCustomSchemes { get; } = new System.Collections.Generic.List<CefCustomScheme>();

        public void RegisterScheme(CefCustomScheme scheme) => CefCustomSchemes.Add(scheme);
    }

    /// <summary>A URL scheme served by the program's own handler factory.</summary>
    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public static class AssemblyInfo
    {
    }
}

namespace CefSharp.Core
{
    public static class ObjectFactory
    {
    }
}

namespace CefSharp.Wpf
{
    public class CefSettings : CefSettingsBase
    {
    }

    public class ChromiumWebBrowser : ContentControl
    {
        /// <summary>The page the browser shows; nothing is loaded here.</summary>
        public string Address { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        /// <summary>Calls a script function of the page; no page runs here.</summary>
        public void ExecuteScriptAsync(string methodName, params object[] args)
        {
        }

        public void ShowDevTools()
        {
        }
    }
}

namespace CefSharp.Wpf.Experimental
{
    public class ChromiumWebBrowserWithTouchSupport : ChromiumWebBrowser
    {
    }
}
