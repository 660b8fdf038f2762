using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Selection
{
    /// <summary>
    /// The result of a selection, in screen coordinates. The handle is the selected window's, or
    /// zero for a region.
    /// </summary>
    public class SelectionEventArgs : EventArgs
    {
        public SelectionEventArgs(Rect selectionRect, IntPtr windowHandle = default(IntPtr))
        {
            SelectionRect = selectionRect;
            WindowHandle = windowHandle;
        }

        public Rect SelectionRect { get; }
        public IntPtr WindowHandle { get; }

        protected static Rect BoundsOf(IEnumerable<Rect> rects)
        {
            return rects.DefaultIfEmpty(Rect.Empty).Aggregate(Rect.Union);
        }
    }

    /// <summary>
    /// Start a scrolling capture of the window in the direction given.
    /// </summary>
    public class SelectionScrollingEventArgs : SelectionEventArgs
    {
        public SelectionScrollingEventArgs(Rect selectionRect, IntPtr windowHandle, UI.ScrollDirections direction)
            : base(selectionRect, windowHandle)
        {
            ScrollDirection = direction;
        }

        public UI.ScrollDirections ScrollDirection { get; }
    }

    /// <summary>
    /// A freehand polygon in screen coordinates; the rect is its bounding box.
    /// </summary>
    public class SelectionFreehandEventArgs : SelectionEventArgs
    {
        public SelectionFreehandEventArgs(System.Windows.Media.PointCollection screenPoints)
            : this(screenPoints.ToList())
        {
        }

        private SelectionFreehandEventArgs(List<Point> screenPoints)
            : base(BoundsOf(screenPoints.Select(point => new Rect(point, point))))
        {
            ScreenPoints = screenPoints;
        }

        public IReadOnlyList<Point> ScreenPoints { get; }
    }

    /// <summary>
    /// All the areas of a multi-region selection in screen coordinates; the rect is their union.
    /// </summary>
    public class SelectionMultiRegionEventArgs : SelectionEventArgs
    {
        public SelectionMultiRegionEventArgs(List<Rect> selectionAreas)
            : base(BoundsOf(selectionAreas))
        {
            SelectionAreas = selectionAreas;
        }

        public IReadOnlyList<Rect> SelectionAreas { get; }
    }
}
