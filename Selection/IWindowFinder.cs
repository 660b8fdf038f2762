using System;
using System.Windows;

namespace Selection
{
    public interface IWindowFinder
    {
        void Refresh(int maxWindowDepthToSearch = 2);
        WindowInfo GetWindowAtPoint(Point point);
    }

    /// <summary>
    /// A window's bounds in physical screen pixels and its handle.
    /// </summary>
    public class WindowInfo
    {
        public WindowInfo(Rect rect, IntPtr hWnd)
        {
            Rect = rect;
            HWnd = hWnd;
        }

        public Rect Rect { get; }
        public IntPtr HWnd { get; }
    }
}
