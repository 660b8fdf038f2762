// Stand-ins for the native host's scroll detector and object finder, compiled into Selection (they
// implement its interfaces). In place of the window tree of other programs they answer from this
// process's WinForms windows: the scroll bars their scrollable controls show, and the items of their
// tool strips, menu strips and status strips.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Selection.UI;

namespace Selection
{
    /// <summary>
    /// The directions in which the window, or a control inside it, can scroll now.
    /// </summary>
    public class ScrollDetector : IScrollDetector
    {
        public Task<ScrollDirections> GetWindowScrollDirections(IntPtr hWnd)
        {
            var window = Control.FromHandle(hWnd);
            return Task.FromResult(window == null ? ScrollDirections.None : DirectionsOf(window));
        }

        private static ScrollDirections DirectionsOf(Control control)
        {
            var directions = ScrollDirections.None;
            if (control is ScrollableControl scrollable)
            {
                if (scrollable.VerticalScroll.Visible)
                    directions |= ScrollDirections.Vertical;
                if (scrollable.HorizontalScroll.Visible)
                    directions |= ScrollDirections.Horizontal;
            }
            return control.Controls.Cast<Control>().Where(child => child.Visible).Aggregate(directions, (all, child) => all | DirectionsOf(child));
        }
    }

    /// <summary>
    /// The objects inside a window that have no window of their own: the items of its strips, by
    /// their screen bounds, cached for the last window asked about.
    /// </summary>
    public class ObjectFinder : IObjectFinder
    {
        private IntPtr _cachedWindow;
        private List<Rect> _cachedObjects = new List<Rect>();

        public Task<bool> UpdateCacheForWindow(IntPtr hWnd)
        {
            var window = Control.FromHandle(hWnd);
            var objects = window == null ? new List<Rect>() : ObjectsIn(window).ToList();
            var changed = hWnd != _cachedWindow || !objects.SequenceEqual(_cachedObjects);
            _cachedWindow = hWnd;
            _cachedObjects = objects;
            return Task.FromResult(changed);
        }

        public Rect GetObjectRectAtPoint(Point ptScreen, IntPtr hWnd)
        {
            return hWnd == _cachedWindow ? _cachedObjects.Where(rect => rect.Contains(ptScreen)).DefaultIfEmpty(Rect.Empty).First() : Rect.Empty;
        }

        private static IEnumerable<Rect> ObjectsIn(Control control)
        {
            var items = control is ToolStrip strip
                ? strip.Items.Cast<ToolStripItem>().Where(item => item.Visible).Select(item => strip.RectangleToScreen(item.Bounds))
                : Enumerable.Empty<System.Drawing.Rectangle>();
            return items.Select(bounds => new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height))
                .Concat(control.Controls.Cast<Control>().Where(child => child.Visible).SelectMany(ObjectsIn));
        }
    }
}
