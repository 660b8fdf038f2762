// Stand-in for the vendor's ObsaDex.Win32 P/Invoke library. In place of the Windows window manager
// it answers from this process's WinForms windows: top-level forms, their child controls, their
// visibility, state, bounds and regions (GDI regions are System.Drawing regions behind handles).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObsaDex.Win32
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public enum RegionType
    {
        Error = 0,
        NullRegion = 1,
        SimpleRegion = 2,
        ComplexRegion = 3,
    }

    public static class User32
    {
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>Top-level windows, topmost (last activated) first.</summary>
        public static bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam)
        {
            var forms = Application.OpenForms.Cast<Form>().Where(f => f.TopLevel).Reverse().ToList();
            var active = Form.ActiveForm;
            if (active != null && forms.Remove(active))
                forms.Insert(0, active);
            return Enumerate(forms, lpEnumFunc, lParam);
        }

        public static bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam)
        {
            var parent = Control.FromHandle(hWndParent);
            return parent != null && Enumerate(parent.Controls.Cast<Control>().ToList(), lpEnumFunc, lParam);
        }

        private static bool Enumerate(IEnumerable<Control> windows, EnumWindowsProc lpEnumFunc, IntPtr lParam)
        {
            foreach (var window in windows)
            {
                if (!lpEnumFunc(window.Handle, lParam))
                    return false;
            }
            return true;
        }

        public static bool IsWindowVisible(IntPtr hWnd) => Control.FromHandle(hWnd)?.Visible ?? false;

        public static bool IsIconic(IntPtr hWnd) => (Control.FromHandle(hWnd) as Form)?.WindowState == FormWindowState.Minimized;

        public static bool IsZoomed(IntPtr hWnd) => (Control.FromHandle(hWnd) as Form)?.WindowState == FormWindowState.Maximized;

        public static bool GetWindowRect(IntPtr hWnd, out RECT lpRect)
        {
            lpRect = new RECT();
            var window = Control.FromHandle(hWnd);
            if (window == null)
                return false;
            var bounds = window.Parent == null ? window.Bounds : window.Parent.RectangleToScreen(window.Bounds);
            lpRect = new RECT { Left = bounds.Left, Top = bounds.Top, Right = bounds.Right, Bottom = bounds.Bottom };
            return true;
        }

        /// <summary>Copies the window's region, relative to the window, into hRgn.</summary>
        public static RegionType GetWindowRgn(IntPtr hWnd, IntPtr hRgn)
        {
            var region = Control.FromHandle(hWnd)?.Region;
            if (region == null || !GDI32.Regions.ContainsKey(hRgn))
                return RegionType.Error;
            GDI32.Regions[hRgn].Dispose();
            GDI32.Regions[hRgn] = region.Clone();
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                if (region.IsEmpty(graphics))
                    return RegionType.NullRegion;
            }
            return region.GetRegionScans(new System.Drawing.Drawing2D.Matrix()).Length == 1 ? RegionType.SimpleRegion : RegionType.ComplexRegion;
        }

        /// <summary>
        /// This stub ignores uMapType and returns uCode unchanged, where Windows translates between
        /// key codes and scan codes.
        /// </summary>
        public static uint MapVirtualKeyW(uint uCode, uint uMapType)
        {
            return uCode;
        }

        /// <summary>The name of the key whose code is in the high word of lParam.</summary>
        public static int GetKeyNameTextW(uint lParam, System.Text.StringBuilder lpString, int cchSize)
        {
            // This takes the high word as a Keys value, where Windows reads a scan code from bits
            // 16 to 23.
            var name = ((Keys)(lParam >> 16)).ToString();
            if (name.Length >= cchSize)
                name = name.Substring(0, cchSize - 1);
            lpString.Clear().Append(name);
            return name.Length;
        }
    }

    public static class GDI32
    {
        internal static readonly Dictionary<IntPtr, Region> Regions = new Dictionary<IntPtr, Region>();
        private static int _lastHandle;

        public static IntPtr CreateRectRgn(int left, int top, int right, int bottom)
        {
            var handle = new IntPtr(++_lastHandle);
            Regions[handle] = new Region(Rectangle.FromLTRB(left, top, right, bottom));
            return handle;
        }

        public static bool PtInRegion(IntPtr hrgn, int x, int y)
        {
            return Regions.TryGetValue(hrgn, out var region) && region.IsVisible(x, y);
        }

        public static int OffsetRgn(IntPtr hrgn, int dx, int dy)
        {
            if (!Regions.TryGetValue(hrgn, out var region))
                return (int)RegionType.Error;
            region.Translate(dx, dy);
            // This always reports SimpleRegion, where Windows returns the moved region's type.
            return (int)RegionType.SimpleRegion;
        }

        /// <summary>Deletes a region made here; any other handle is left as it is and false returned.</summary>
        public static bool DeleteObject(IntPtr hObject)
        {
            if (Regions.TryGetValue(hObject, out var region))
            {
                region.Dispose();
                return Regions.Remove(hObject);
            }
            return false;
        }
    }
}
