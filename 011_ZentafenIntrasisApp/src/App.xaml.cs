using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.ViewModels;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.License;

namespace Zentafen.IntrasisApp
{
    /// <summary>
    /// The start: licence check, then the main window over the command-line arguments
    /// (a .ipf or .idf file, then user and password).
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // WPF formats bindings as en-US unless the element language is set to the current
            // culture.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            ImageCacheMgr.SetResources(Current.Resources);

            base.OnStartup(e);
            // Keep running during the licence check; closing its last window must not end the
            // application before the main window exists.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            if (!LicenseDialogUtil.CheckLicense(this))
            {
                Shutdown();
                return;
            }

            ShutdownMode = ShutdownMode.OnLastWindowClose;
            var window = new MainWindow();
            window.DataContext = new MainWindowViewModel(Arg(e, 0), Arg(e, 1), Arg(e, 2));
            DialogService.Instance.Register(window);
            window.Show();
        }

        private static string Arg(StartupEventArgs e, int index) => e.Args.Length > index ? e.Args[index] : null;

        /// <summary>
        /// Sets up the browser of the 3D scenes once, on the UI thread, before the first one is made;
        /// the "elements" scheme serves the scenes' pages and data.
        /// </summary>
        public static void Initialize3D(Dispatcher dispatcher)
        {
            if (!Cef.IsInitialized)
            {
                var settings = new CefSettings();
                settings.RegisterScheme(new CefCustomScheme { SchemeName = Engine3D.ElementsSchemeHandlerFactory.SchemeName, SchemeHandlerFactory = new Engine3D.ElementsSchemeHandlerFactory() });
                dispatcher.Invoke(() => Cef.Initialize(settings));
            }
        }
    }
}
