/*
 * Removes the minimize and maximize buttons from a WPF window by clearing their bits in the Win32
 * window style. The window needs a native handle, so callers use this from SourceInitialized or
 * later.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace LaunchNotebook
{
    static class WindowExtensions
    {
        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x00010000; //maximize button
        private const int WS_MINIMIZEBOX = 0x00020000; //minimize button

        internal static void HideExtraWindowDecorations(this Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            var value = GetWindowLong(hwnd, GWL_STYLE);
            // Only the two bits are cleared; every other style bit is written back unchanged.
            SetWindowLong(hwnd, GWL_STYLE, (value & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        }
    }
}
