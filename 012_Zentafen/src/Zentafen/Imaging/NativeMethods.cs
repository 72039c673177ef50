/*
 * Declares the Win32 calls for device contexts and window long values. A DC fetched with GetDC is
 * read with GetDeviceCaps and must be handed back through ReleaseDC with the same window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Zentafen.Imaging
{
    public static class Gdi32
    {
        /// <summary>A device capability, e.g. 88 = LOGPIXELSX (dots per inch).</summary>
        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int index);
    }

    public static class User32
    {
        /// <summary>
        /// Passing IntPtr.Zero gives the DC of the whole screen.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        public static extern uint GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll")]
        public static extern uint SetWindowLong(IntPtr hWnd, int index, uint newLong);
    }
}
