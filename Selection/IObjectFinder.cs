using System;
using System.Threading.Tasks;
using System.Windows;

namespace Selection
{
    /// <summary>
    /// Finds objects (buttons, panes, ...) inside a window.
    /// </summary>
    public interface IObjectFinder
    {
        /// <summary>
        /// Fails silently; true when the cache of the window's objects changed.
        /// </summary>
        Task<bool> UpdateCacheForWindow(IntPtr hWnd);

        /// <summary>
        /// The screen rect of the object under the point, or Rect.Empty.
        /// </summary>
        Rect GetObjectRectAtPoint(Point ptScreen, IntPtr hWnd);
    }

    /// <summary>
    /// Finds the directions in which a window can scroll. May throw OperationCanceledException.
    /// </summary>
    public interface IScrollDetector
    {
        Task<UI.ScrollDirections> GetWindowScrollDirections(IntPtr hWnd);
    }
}
