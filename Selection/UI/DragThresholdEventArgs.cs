using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Selection.UI
{
    /// <summary>
    /// Raised by the window once a mouse drag passes the drag threshold: where it started and the
    /// points it went through, in window coordinates.
    /// </summary>
    public class DragThresholdEventArgs : EventArgs
    {
        private readonly List<Point> _dragPoints;

        public DragThresholdEventArgs(Point dragStartPos, IEnumerable<Point> dragPoints)
        {
            DragStartPos = dragStartPos;
            _dragPoints = new List<Point>(dragPoints);
        }

        public Point DragStartPos { get; }

        public PointCollection DragPoints
        {
            get { return new PointCollection(_dragPoints); }
        }
    }
}
