/*
 * Prepares the WPF application at startup, then opens the main window only if the license check
 * passes. It registers the code-page encodings, sets the UI language to the current culture, hands
 * the application resources to ImageCacheMgr and makes the thread principal a Windows principal.
 * The command-line arguments decide which MainWindowViewModel constructor is used.
 */
using System;
using System.Globalization;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.Imaging;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.License;

namespace Zentafen.DatabaseAdmin
{
	/// <summary>
	/// Interaction logic for App.
	/// </summary>
	public partial class App : Application
	{
		// ---------------------------------------------------------------------
		// Overrides
		// ---------------------------------------------------------------------

		/// <summary>
		/// Handles application startup.
		/// </summary>
		/// <param name="e">Startup event arguments.</param>
		protected override void OnStartup(StartupEventArgs e)
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
			ImageCacheMgr.SetResources(Current.Resources);

			AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

			base.OnStartup(e);
			// Explicit shutdown keeps the application alive if a window closes during the license
			// check, before any main window exists.
			ShutdownMode = ShutdownMode.OnExplicitShutdown;
			if (!Zentafen.UIComponents.Dialogs.License.LicenseDialogUtil.CheckLicense(this))
			{
				Shutdown();
			}
			else
			{
				// From here, closing the last window, normally the main window, ends the
				// application.
				ShutdownMode = ShutdownMode.OnLastWindowClose;
				MainWindow window = new MainWindow();
				if (e.Args.Length > 0)
				{
					switch (e.Args[0])
					{
						case "-l":
							// With three or more values after "-l", the first three are passed on.
							// With one or two, only the first is used, so "-l a b" uses only "a".
							if (e.Args.Length > 3)
							{
								window.DataContext = new MainWindowViewModel(e.Args[1], e.Args[2], e.Args[3]);
							}
							else if (e.Args.Length > 1)
							{
								window.DataContext = new MainWindowViewModel(e.Args[1]);
							}
							else
							{
								window.DataContext = new MainWindowViewModel();
							}
							break;
						case "-gl":
							if (e.Args.Length > 1)
							{
								window.DataContext = new MainWindowViewModel(e.Args[1]);
							}
							else
							{
								window.DataContext = new MainWindowViewModel();
							}
							break;
						default:
							window.DataContext = new MainWindowViewModel();
							break;
					}
				}
				else
				{
					window.DataContext = new MainWindowViewModel();
				}
				// The window is registered with the dialog service before it is shown.
				DialogService.Instance.Register(window);
				window.Show();
			}
		}
	}
}
