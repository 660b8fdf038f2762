using System;
using System.Drawing;
using Selection;
using Xunit;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace Tests.Selection
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, so one test's real windows never sit under
    /// another test's points.
    /// </summary>
    [Collection("WinForms")]
    public class WindowFinderTests
    {
        private static Rect ToRect(Rectangle r) => new Rect(r.X, r.Y, r.Width, r.Height);

        [Fact]
        public void FindsTheInnermostVisibleWindowUnderAPoint()
        {
            using (var windows = new WinFormsWindows(new Rectangle(100, 100, 400, 300), new Rectangle(10, 10, 100, 50)))
            {
                var finder = new WindowFinder();
                finder.Refresh();

                var child = finder.GetWindowAtPoint(new Point(windows.ChildOnScreen.X + 5, windows.ChildOnScreen.Y + 5));
                // (450,350) is inside the form (100..500, 100..400) but outside the child, which
                // sits on screen at 110..210, 110..160.
                var parent = finder.GetWindowAtPoint(new Point(450, 350));
                // (5,5) lies outside every window shown here, so the result holds a zero handle
                // and an empty rect.
                var nothing = finder.GetWindowAtPoint(new Point(5, 5));

                Assert.Equal(windows.Child.Handle, child.HWnd);
                Assert.Equal(ToRect(windows.ChildOnScreen), child.Rect);
                Assert.Equal(windows.Form.Handle, parent.HWnd);
                Assert.Equal(ToRect(windows.Form.Bounds), parent.Rect);
                Assert.Equal(IntPtr.Zero, nothing.HWnd);
                Assert.True(nothing.Rect.IsEmpty);
            }
        }

        [Fact]
        public void ClipsChildrenToTheirParentAndSkipsHiddenOnesAndRegionsLeftOut()
        {
            // The child reaches client 600,500, past the form's 400x300. On screen it is clipped
            // from 400..700, 300..600 to 400..500, 300..400.
            using (var windows = new WinFormsWindows(new Rectangle(100, 100, 400, 300), new Rectangle(300, 200, 300, 300)))
            using (var hidden = new WinFormsWindows(new Rectangle(600, 100, 200, 200), new Rectangle(0, 0, 50, 50)))
            {
                // The panel covers the form's top-left 100x100, but its region keeps only the
                // top-left 50x50.
                var shaped = new System.Windows.Forms.Panel { Bounds = new Rectangle(0, 0, 100, 100), Region = new Region(new Rectangle(0, 0, 50, 50)) };
                windows.Form.Controls.Add(shaped);
                hidden.Form.Hide();
                var finder = new WindowFinder();
                finder.Refresh();

                var clipped = finder.GetWindowAtPoint(new Point(windows.ChildOnScreen.X + 5, windows.ChildOnScreen.Y + 5));
                // +75 is inside the panel's bounds but outside its region, so the point belongs to
                // the form.
                var outsideRegion = finder.GetWindowAtPoint(new Point(windows.Form.Left + 75, windows.Form.Top + 75));
                var insideRegion = finder.GetWindowAtPoint(new Point(windows.Form.Left + 25, windows.Form.Top + 25));

                Assert.Equal(windows.Child.Handle, clipped.HWnd);
                Assert.Equal(Rect.Intersect(ToRect(windows.ChildOnScreen), ToRect(windows.Form.Bounds)), clipped.Rect);
                Assert.Equal(windows.Form.Handle, outsideRegion.HWnd);
                Assert.Equal(shaped.Handle, insideRegion.HWnd);
                // (650,150) is inside the hidden form's bounds (600..800, 100..300), yet no window
                // is found there.
                Assert.Equal(IntPtr.Zero, finder.GetWindowAtPoint(new Point(650, 150)).HWnd);
            }
        }
    }
}
