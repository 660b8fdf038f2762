using System;
using System.Runtime.InteropServices;
using ObsaDex.Win32;

namespace Selection
{
    /// <summary>
    /// These are the Windows DWMWINDOWATTRIBUTE numbers, so renumbering breaks every call that
    /// passes them.
    /// </summary>
    internal enum DwmWindowAttribute : uint
    {
        ExtendedFrameBounds = 9,
        Cloaked = 14,
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// The out bool uses default marshaling, which is the four-byte Win32 BOOL.
        /// </summary>
        [DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled(out bool enabled);

        [DllImport("dwmapi.dll")]
        public static extern IntPtr DwmGetWindowAttribute(IntPtr hwnd, uint dwAttribute, out RECT pvAttribute, uint cbAttribute);

        /// <summary>
        /// A second import of the same entry point, with an int out value for attributes such as
        /// Cloaked.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "DwmGetWindowAttribute")]
        private static extern int DwmGetWindowAttributeInt(IntPtr hwnd, uint dwAttribute, out int pvAttribute, uint cbAttribute);

        /// <summary>
        /// False where DWM is absent, as GetWindowBounds treats it.
        /// </summary>
        public static bool IsWindowCloaked(IntPtr hWnd)
        {
            try
            {
                // Cloaked only when the call returns 0, which is S_OK, and the value is nonzero.
                // Any failure reads as not cloaked.
                return DwmGetWindowAttributeInt(hWnd, (uint)DwmWindowAttribute.Cloaked, out var cloaked, sizeof(int)) == 0 && cloaked != 0;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Converts physical pixels to WPF device-independent units.
    /// </summary>
    internal static class ScaleUI
    {
        public static double ConvertPixelToPointX(double px)
        {
            // Example: 150 pixels at 144 DPI is 100 units. The DPI is read from a new Graphics on
            // every call.
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                return px * 96.0 / graphics.DpiX;
        }

        public static double ConvertPixelToPointY(double px)
        {
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                return px * 96.0 / graphics.DpiY;
        }
    }
}
