/*
 * Removes the title-bar system menu once the window's native handle exists. Removing WS_SYSMENU
 * also hides the caption buttons, including close.
 */
using Zentafen.Imaging;
using System;
using System.Windows;
using System.Windows.Interop;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for GISViewPropertiesDialog.xaml
    /// </summary>
    public partial class GISViewPropertiesDialog : Window
    {
        /// <summary>
        /// Index -16 makes GetWindowLong and SetWindowLong read and write the window style.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const uint WS_SYSMENU = 0x80000;

        public GISViewPropertiesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SourceInitialized is the first point at which the window handle exists.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // Masking with ~0x80000 clears only that style bit and keeps every other one.
            var windowLong = User32.GetWindowLong(hwnd, GWL_STYLE);

            // Remove the system menu from the title bar
            User32.SetWindowLong(hwnd, GWL_STYLE, windowLong & ~WS_SYSMENU);
        }
    }
}
