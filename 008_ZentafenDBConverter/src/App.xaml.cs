using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using Zentafen.DBConverter.ViewModels;
using Zentafen.Imaging;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.DBConverter
{
    /// <summary>
    /// Checks the licence, then shows the conversion wizard.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Old .isf and .ism files are read as Windows-1252.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            ImageCacheMgr.SetResources(Current.Resources);

            base.OnStartup(e);
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            if (!Zentafen.UIComponents.Dialogs.License.LicenseDialogUtil.CheckLicense(this))
            {
                Shutdown();
                return;
            }

            ShutdownMode = ShutdownMode.OnLastWindowClose;
            // The dialog service closes the wizard when Cancel or the final Convert sets its
            // DialogResult; the window asks before a cancel.
            DialogService.Instance.Show<MainWindow>(null, new MainWindowViewModel());
        }
    }
}
