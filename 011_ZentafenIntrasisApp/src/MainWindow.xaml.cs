/*
 * Code-behind for the main window: it sets up exception handling for the whole dispatcher, asks
 * the view model before the window closes, and passes AvalonDock floating-window events and raw
 * key messages on to MainWindowViewModel. The constructor hooks the exception handlers and the
 * thread message hook. Window_Loaded then applies the dock theme, processes the input arguments
 * and subscribes to the floating-window events. Most handlers cast DataContext to
 * MainWindowViewModel, so they expect that view model to be bound.
 */
using System.Windows;
using System.Windows.Threading;
using Zentafen.IntrasisApp.ViewModels;
using AvalonDock;
using AvalonDock.Themes;
using Zentafen.SystemUtils;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Interop;
using AvalonDock.Layout;
using AvalonDock.Controls;
using Zentafen.IntrasisApp.Docking;
using System.ComponentModel;

namespace Zentafen.IntrasisApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Hooked before InitializeComponent, so exceptions raised while the XAML loads already
            // pass through the filter and the logging handler.
            Application.Current.Dispatcher.UnhandledExceptionFilter += Dispatcher_UnhandledExceptionFilter;
            Application.Current.Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            InitializeComponent();

            Kernel32.DebugLog("Intrasis version: {0}", VersionInfo.GetFullVersion());

            ComponentDispatcher.ThreadPreprocessMessage += ComponentDispatcher_ThreadPreprocessMessage;
        }

        private static void Dispatcher_UnhandledExceptionFilter(object sender, DispatcherUnhandledExceptionFilterEventArgs e)
        {
            // Setting RequestCatch to false makes the dispatcher leave a TaskCanceledException
            // uncaught, so the UnhandledException handler below is not raised for it.
            if (e.Exception is TaskCanceledException)
            {
                e.RequestCatch = false;
            }
        }

        private static void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Every other dispatcher exception is logged and marked handled, so the application
            // keeps running instead of terminating.
            Kernel32.DebugLog("Dispatcher_UnhandledException(): {0}", e.Exception.ToString());
            e.Handled = true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // With no DataContext the window closes without asking; otherwise a false from
            // ConfirmExitApplication cancels the close.
            if ((DataContext != null) && !((MainWindowViewModel)DataContext).ConfirmExitApplication())
            {
                // User requested to cancel so we cancel the exit
                e.Cancel = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DockManager.Theme = new VS2010Theme();
            ((MainWindowViewModel)DataContext)?.ProcessInputArguments();
            // The floating-window handlers are attached only after the window has loaded, so
            // floating windows are tracked from this point on.
            DockManager.LayoutFloatingWindowControlCreated += DockManager_LayoutFloatingWindowControlCreated;
            DockManager.LayoutFloatingWindowControlClosed += DockManager_LayoutFloatingWindowControlClosed;
        }

        private void DockManager_LayoutFloatingWindowControlCreated(object sender, LayoutFloatingWindowControlCreatedEventArgs e)
        {
            if (e.LayoutFloatingWindowControl is LayoutDocumentFloatingWindowControl dockControl &&
                dockControl.Model is LayoutDocumentFloatingWindow floatingWindow &&
                floatingWindow.Root is LayoutRoot root)
            {
                // This reads the floating window that was just created.
                var document = floatingWindow;
                if (document == null)
                {
                    return;
                }
            
                // Only the first child in the floating window's single pane is marked as floating.
                var documentViewModel = document.SinglePane.Children.FirstOrDefault()?.Content as DocumentViewModel;
                if (documentViewModel != null)
                {
                    documentViewModel.WindowIsFloating = true;
                }

                // The layout's last focused document, which need not be the one just floated,
                // becomes the view model's active content.
                if (root.LastFocusedDocument?.Content is DocumentViewModel logicalDocument)
                {
                    ((MainWindowViewModel)DataContext).ActiveContentViewModel = logicalDocument;
                }
            }
        }

        private void DockManager_LayoutFloatingWindowControlClosed(object sender, LayoutFloatingWindowControlClosedEventArgs e)
        {
            if (e.LayoutFloatingWindowControl is LayoutDocumentFloatingWindowControl dockControl &&
                dockControl.Model is LayoutDocumentFloatingWindow floatingWindow &&
                floatingWindow.Root is LayoutRoot root)
            {
                // The floating flag is cleared on the layout's last focused document, not on the
                // content of the window that closed.
                if (root.LastFocusedDocument.Content is not DocumentViewModel logicalDocument)
                {
                    return;
                }

                logicalDocument.WindowIsFloating = false;
            }
        }

        private void ComponentDispatcher_ThreadPreprocessMessage(ref MSG msg, ref bool handled)
        {
            // This runs for every message on the UI thread; key-down and key-up messages are
            // forwarded with wParam as the virtual-key code, and handled is left unchanged so WPF
            // still processes the key.
            if ((msg.message == Kernel32.WM_KEYDOWN) || (msg.message == Kernel32.WM_KEYUP))
            {
                ((MainWindowViewModel)DataContext).ProcessGlobalKeyEvent(msg.message == Kernel32.WM_KEYDOWN, (int)msg.wParam);
            }
        }
    }
}
