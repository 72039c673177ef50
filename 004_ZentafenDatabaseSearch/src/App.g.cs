#pragma warning disable CS1591

using System.Windows;
using System.Windows.Markup;

namespace Zentafen.DatabaseSearch {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        /// <summary>
        /// Sets the application language, checks the license and shows the main window.
        /// </summary>
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            // Propagate current culture to all WPF controls
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Give the image cache access to the application resources.
            Imaging.ImageCacheMgr.SetResources(Application.Current.Resources);
            
            base.OnStartup(e);
            
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            if (!UIComponents.Dialogs.License.LicenseDialogUtil.CheckLicense(this))
            {
                Shutdown();
                return;
            }

            ShutdownMode = ShutdownMode.OnLastWindowClose;
            var view = new MainWindow();
            view.DataContext = new ViewModels.MainWindowViewModel();
            UIBase.Dialogs.Service.DialogService.Instance.Register(view);
            view.Show();
        }
    }
}

#pragma warning restore CS1591
