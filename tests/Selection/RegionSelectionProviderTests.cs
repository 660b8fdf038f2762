using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selection;
using Selection.State;
using Selection.UI;
using Xunit;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace Tests.Selection
{
    /// <summary>
    /// Tests in one xUnit collection don't run in parallel; these create real windows and pump
    /// messages.
    /// </summary>
    [Collection("WinForms")]
    public class RegionSelectionProviderTests
    {
        /// <summary>
        /// This is a drag that starts and stays at one point.
        /// </summary>
        private static DragThresholdEventArgs Drag(double x, double y) => new DragThresholdEventArgs(new Point(x, y), new[] { new Point(x, y) });

        /// <summary>A panel at the form's top right whose content of the given size scrolls.</summary>
        private static void AddScrollingPanel(Form form, int contentWidth, int contentHeight)
        {
            // The panel is 200 by 150 at x 200 inside the form. AutoScroll adds a scrollbar for
            // each direction the content overflows.
            var panel = new Panel { Bounds = new Rectangle(200, 0, 200, 150), AutoScroll = true };
            form.Controls.Add(panel);
            panel.Controls.Add(new Panel { Bounds = new Rectangle(0, 0, contentWidth, contentHeight) });
            // This lets the new controls get laid out before detection runs.
            Application.DoEvents();
        }

        [Fact]
        public void AutodetectHighlightsTheToolStripItemOrWindowUnderTheCursorAndAClickSelectsIt()
        {
            using (var windows = new WinFormsWindows(new Rectangle(100, 100, 400, 300), new Rectangle(0, 0, 10, 10)))
            {
                var strip = new ToolStrip { Dock = DockStyle.Bottom };
                var item = new ToolStripButton("Item");
                strip.Items.Add(item);
                windows.Form.Controls.Add(strip);
                Application.DoEvents();
                var itemOnScreen = strip.RectangleToScreen(item.Bounds);
                var itemRect = new Rect(itemOnScreen.X, itemOnScreen.Y, itemOnScreen.Width, itemOnScreen.Height);
                var host = new SelectionTestHost(new SelectionWindowSettings(), objectFinder: new ObjectFinder());
                var viewModel = host.ViewModel<SelectionAutodetectRegionViewModel>();

                // This is the centre of the tool strip item, in screen coordinates.
                host.MoveTo(new Point(itemRect.X + itemRect.Width / 2, itemRect.Y + itemRect.Height / 2));
                SelectionTestHost.Pump(400);
                Assert.Equal(itemRect, viewModel.SelectionArea.Rect);
                viewModel.FinishSelectWindowCommand.Execute(null);
                Assert.Equal(itemRect, host.Completed.Single().SelectionRect);

                var elsewhere = new SelectionTestHost(new SelectionWindowSettings(), objectFinder: new ObjectFinder());
                // This point is inside the form but off the strip, so the whole window is picked
                // with its handle, and the host closes.
                elsewhere.MoveTo(new Point(450, 350));
                SelectionTestHost.Pump(400);
                elsewhere.ViewModel<SelectionAutodetectRegionViewModel>().FinishSelectWindowCommand.Execute(null);

                var selection = elsewhere.Completed.Single();
                Assert.IsNotType<SelectionScrollingEventArgs>(selection);
                Assert.Equal(new Rect(100, 100, 400, 300), selection.SelectionRect);
                Assert.Equal(windows.Form.Handle, selection.WindowHandle);
                Assert.True(elsewhere.Closed);
            }
        }

        [Fact]
        public void AScrollableWindowEndsAsAScrollingSelectionOnlyWhenRegionsAreNotAllowed()
        {
            using (var windows = new WinFormsWindows(new Rectangle(100, 100, 400, 300), new Rectangle(0, 0, 10, 10)))
            {
                AddScrollingPanel(windows.Form, 1000, 1000);
                // One host disallows regions and one allows both; only the first should finish as
                // a scrolling selection.
                var scrollingOnly = new SelectionTestHost(new SelectionWindowSettings { IsScrollingSelectionAllowed = true, IsRegionSelectionAllowed = false }, scrollDetector: new ScrollDetector());
                var both = new SelectionTestHost(new SelectionWindowSettings { IsScrollingSelectionAllowed = true }, scrollDetector: new ScrollDetector());

                foreach (var host in new[] { scrollingOnly, both })
                {
                    var viewModel = host.ViewModel<SelectionAutodetectRegionViewModel>();
                    viewModel.UpdateSelectionAreaForWindowAtPointCommand.Execute(new Point(200, 200));
                    SelectionTestHost.Pump(400);
                    Assert.Equal(ScrollDirections.Both, viewModel.Scrolling.Scrollable);
                    viewModel.FinishSelectWindowCommand.Execute(null);
                }

                var scrolling = Assert.IsType<SelectionScrollingEventArgs>(scrollingOnly.Completed.Single());
                // The window scrolls both ways, but the finished scrolling selection records
                // Vertical.
                Assert.Equal(ScrollDirections.Vertical, scrolling.ScrollDirection);
                Assert.Equal(new Rect(100, 100, 400, 300), scrolling.SelectionRect);
                Assert.IsNotType<SelectionScrollingEventArgs>(both.Completed.Single());
            }
        }

        [Fact]
        public void AScrollArrowStartsAScrollingCaptureOnlyInADirectionTheWindowScrolls()
        {
            using (var windows = new WinFormsWindows(new Rectangle(100, 100, 400, 300), new Rectangle(0, 0, 10, 10)))
            {
                // Content 1000 wide and 100 tall overflows only the width of the 200×150 panel.
                AddScrollingPanel(windows.Form, 1000, 100);
                var host = new SelectionTestHost(new SelectionWindowSettings { IsScrollingSelectionAllowed = true }, scrollDetector: new ScrollDetector());
                var viewModel = host.ViewModel<SelectionAutodetectRegionViewModel>();
                viewModel.UpdateSelectionAreaForWindowAtPointCommand.Execute(new Point(200, 200));
                SelectionTestHost.Pump(400);

                // The window doesn't scroll vertically, so this arrow completes nothing.
                viewModel.Scrolling.ScrollCommand.Execute(ScrollDirections.Vertical);
                Assert.Empty(host.Completed);
                viewModel.Scrolling.ScrollCommand.Execute(ScrollDirections.Horizontal);

                var scrolling = Assert.IsType<SelectionScrollingEventArgs>(host.Completed.Single());
                Assert.Equal(ScrollDirections.Horizontal, scrolling.ScrollDirection);
                Assert.Equal(new Rect(100, 100, 400, 300), scrolling.SelectionRect);
            }
        }

        [Fact]
        public void EscCancelsAndLaterCallsAreIgnored()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings());
            var viewModel = host.ViewModel<SelectionAutodetectRegionViewModel>();

            // After a cancel, a finish and a drag are both ignored: one cancel, no completion and
            // no change of state.
            viewModel.CancelSelectionCommand.Execute(null);
            viewModel.FinishSelectWindowCommand.Execute(null);
            viewModel.EnterDraggingRegionSelectionCommand.Execute(Drag(1, 1));

            Assert.Equal(1, host.Canceled);
            Assert.Empty(host.Completed);
            Assert.IsType<SelectionAutodetectRegionState>(host.Provider.CurrentState);
        }

        [Fact]
        public void ADraggedRegionIsFinishedAndCancelReturnsToAutodetect()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings());
            host.ViewModel<SelectionAutodetectRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(500, 500));
            var dragging = host.ViewModel<SelectionDraggingRegionViewModel>();

            dragging.UpdateSelectionAreaCommand.Execute(new Point(500, 500));
            // A drag that hasn't moved still gives 1×1, while 100,100 to 300,250 below gives
            // 200×150 with no extra pixel.
            Assert.Equal(new Rect(500, 500, 1, 1), dragging.SelectionArea.Rect);
            // Cancelling a drag goes back to autodetect rather than ending the selection.
            dragging.CancelRegionSelectionCommand.Execute(null);
            Assert.IsType<SelectionAutodetectRegionState>(host.Provider.CurrentState);

            host.ViewModel<SelectionAutodetectRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(100, 100));
            dragging = host.ViewModel<SelectionDraggingRegionViewModel>();
            dragging.UpdateSelectionAreaCommand.Execute(new Point(300, 250));
            dragging.FinishRegionSelectionCommand.Execute(null);

            var selection = host.Completed.Single();
            Assert.Equal(new Rect(100, 100, 200, 150), selection.SelectionRect);
            // A dragged region has no window handle.
            Assert.Equal(IntPtr.Zero, selection.WindowHandle);
        }

        [Fact]
        public void ALockedAspectRatioKeepsTheAnchorWhenDraggingUpOrLeft()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings());
            host.ViewModel<SelectionAutodetectRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(500, 500));
            var dragging = host.ViewModel<SelectionDraggingRegionViewModel>();
            // From the anchor at (500,500), this point is 400 left and 100 up.
            host.Provider.CommonViewModel.SelectionPoint = new Point(100, 400);

            dragging.UpdateRegionLockingAspectRatioCommand.Execute(AspectRatio.FourToThree);
            // The side giving the larger box wins. Width 400 makes 400×300, larger than the
            // 133×100 the height would give. The box extends up from the anchor, so y = 500 − 300
            // = 200.
            Assert.Equal(new Rect(100, 200, 400, 300), dragging.SelectionArea.Rect);

            dragging.UpdateRegionLockingAspectRatioCommand.Execute(AspectRatio.SixteenToNine);
            dragging.UpdateSelectionAreaCommand.Execute(new Point(450, 140));
            // Here the height of 360 wins, making it 640 wide at 16:9, so x = 500 − 640 = −140.
            // The anchor's right and bottom edges stay put.
            Assert.Equal(new Rect(500 - 360 * 16.0 / 9.0, 140, 360 * 16.0 / 9.0, 360), dragging.SelectionArea.Rect);
        }

        [Fact]
        public void GuidelinesSnapWithinFourPixelsAndLetGoPastTwenty()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings { IsGuidelinesAllowed = true });
            host.Provider.CommonViewModel.IsGuidelinesEnabled = true;
            host.ViewModel<SelectionAutodetectRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(0, 0));
            var dragging = host.ViewModel<SelectionDraggingRegionViewModel>();

            // The cursor is 10 and 5 pixels off 1280×720, so that size is offered but not snapped
            // to.
            dragging.UpdateSelectionAreaCommand.Execute(new Point(1270, 715));
            Assert.False(dragging.Guidelines.IsLocked);
            Assert.Equal(new Size(1280, 720), dragging.Guidelines.ClosestResolution.Size);
            Assert.Equal(new Rect(0, 0, 1270, 715), dragging.SelectionArea.Rect);

            // The cursor is within 2 pixels, so it snaps to 1280×720.
            dragging.UpdateSelectionAreaCommand.Execute(new Point(1278, 719));
            Assert.True(dragging.Guidelines.IsLocked);
            Assert.Equal(new Rect(0, 0, 1280, 720), dragging.SelectionArea.Rect);

            // Once locked, it holds at 15 pixels past.
            dragging.UpdateSelectionAreaCommand.Execute(new Point(1295, 719));
            Assert.True(dragging.Guidelines.IsLocked);
            Assert.Equal(new Rect(0, 0, 1280, 720), dragging.SelectionArea.Rect);

            // At 30 pixels past it lets go, and the area follows the cursor again.
            dragging.UpdateSelectionAreaCommand.Execute(new Point(1310, 719));
            Assert.False(dragging.Guidelines.IsLocked);
            Assert.Equal(new Rect(0, 0, 1310, 719), dragging.SelectionArea.Rect);

            // Far from any listed size, no resolution is offered.
            dragging.UpdateSelectionAreaCommand.Execute(new Point(300, 900));
            Assert.Null(dragging.Guidelines.ClosestResolution);
        }

        [Fact]
        public void GuidelinesStayOffWhenTheSettingsDisallowThemOrTheToggleIsOffAndNoRatioIsLocked()
        {
            // The cases are disallowed but toggled on, then allowed but toggled off. 1279×720 is
            // one pixel off 1280×720 and would otherwise snap.
            foreach (var (allowed, enabled) in new[] { (false, true), (true, false) })
            {
                var host = new SelectionTestHost(new SelectionWindowSettings { IsGuidelinesAllowed = allowed });
                host.Provider.CommonViewModel.IsGuidelinesEnabled = enabled;
                host.ViewModel<SelectionAutodetectRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(0, 0));
                var dragging = host.ViewModel<SelectionDraggingRegionViewModel>();

                dragging.UpdateSelectionAreaCommand.Execute(new Point(1279, 720));

                Assert.Null(dragging.Guidelines.ClosestResolution);
                Assert.Equal(new Rect(0, 0, 1279, 720), dragging.SelectionArea.Rect);
            }
        }

        [Fact]
        public void ALockedRatioSnapsToTheClosestSizeOfThatRatioThatFitsOnScreen()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings { IsGuidelinesAllowed = true });
            host.ViewModel<SelectionAutodetectRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(0, 100));
            var dragging = host.ViewModel<SelectionDraggingRegionViewModel>();
            // Width 802 at 4:3 would be 601.5 high. A locked ratio snaps to the closest size,
            // 800×600, even though the toggle was never set.
            host.Provider.CommonViewModel.SelectionPoint = new Point(802, 110);

            dragging.UpdateRegionLockingAspectRatioCommand.Execute(AspectRatio.FourToThree);
            Assert.True(dragging.Guidelines.IsLocked);
            Assert.Equal(new Rect(0, 100, 800, 600), dragging.SelectionArea.Rect);

            // 1438 at 4:3 gives 1078.5. With no fitting size nearby, the fractional height is
            // kept.
            dragging.UpdateSelectionAreaCommand.Execute(new Point(1438, 110));
            Assert.Null(dragging.Guidelines.ClosestResolution);
            Assert.Equal(new Rect(0, 100, 1438, 1078.5), dragging.SelectionArea.Rect);
        }

        [Fact]
        public void DragsAreIgnoredWhenRegionsAreNotAllowed()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings { IsRegionSelectionAllowed = false });
            host.ViewModel<SelectionAutodetectRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(10, 10));
            Assert.IsType<SelectionAutodetectRegionState>(host.Provider.CurrentState);
        }

        [Fact]
        public void AFixedRegionIsCentredOnTheCursorAndKeptOnTheScreen()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings { FixedRegionSize = new Size(200, 100) });
            var viewModel = host.ViewModel<SelectionFixedRegionViewModel>();

            viewModel.UpdateSelectionAreaCommand.Execute(new Point(500, 300));
            // The box is centred on the cursor: 500 − 100 = 400 and 300 − 50 = 250.
            Assert.Equal(new Rect(400, 250, 200, 100), viewModel.SelectionArea.Rect);
            // 1800,1020 would overflow, so the box is pushed back to 1720,980 and ends at
            // 1920,1080.
            viewModel.UpdateSelectionAreaCommand.Execute(new Point(1900, 1070));
            Assert.Equal(new Rect(1720, 980, 200, 100), viewModel.SelectionArea.Rect);
            // −90,−40 is clamped to 0,0.
            viewModel.UpdateSelectionAreaCommand.Execute(new Point(10, 10));
            Assert.Equal(new Rect(0, 0, 200, 100), viewModel.SelectionArea.Rect);
            viewModel.FinishRegionSelectionCommand.Execute(null);

            Assert.Equal(new Rect(0, 0, 200, 100), host.Completed.Single().SelectionRect);

            var canceled = new SelectionTestHost(new SelectionWindowSettings { FixedRegionSize = new Size(200, 100) });
            canceled.ViewModel<SelectionFixedRegionViewModel>().CancelRegionSelectionCommand.Execute(null);
            Assert.Equal(1, canceled.Canceled);
        }

        [Fact]
        public void ABoxLargerThanTheScreenIsPinnedAtTheTopLeft()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings { FixedRegionSize = new Size(2000, 1200) });
            var viewModel = host.ViewModel<SelectionFixedRegionViewModel>();
            viewModel.UpdateSelectionAreaCommand.Execute(new Point(500, 300));
            // Too big to fit, the box is pinned at 0,0 rather than centred.
            Assert.Equal(new Rect(0, 0, 2000, 1200), viewModel.SelectionArea.Rect);
        }

        [Fact]
        public void MultiRegionAddsAreasAndFinishesWithAllOfThem()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings { IsMultiRegionSelection = true });
            // The second drag runs up-left and is normalised to 150,150,50,50. The third is
            // cancelled and adds no area.
            foreach (var (from, to) in new[] { (new Point(10, 10), new Point(110, 60)), (new Point(200, 200), new Point(150, 150)), (new Point(0, 0), new Point(5, 5)) })
            {
                host.ViewModel<SelectionMultiRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(from.X, from.Y));
                var dragging = host.ViewModel<SelectionMultiDraggingRegionViewModel>();
                dragging.UpdateSelectionAreaCommand.Execute(to);
                if (from.X == 0)
                    dragging.CancelRegionSelectionCommand.Execute(null);
                else
                    dragging.FinishRegionSelectionCommand.Execute(null);
            }

            var idle = host.ViewModel<SelectionMultiRegionViewModel>();
            Assert.Equal(2, idle.SelectionAreas.Count);
            idle.FinishSelectionCommand.Execute(null);

            var selection = Assert.IsType<SelectionMultiRegionEventArgs>(host.Completed.Single());
            Assert.Equal(new[] { new Rect(10, 10, 100, 50), new Rect(150, 150, 50, 50) }, selection.SelectionAreas);
            // SelectionRect is the union of the areas: 10 to 200 each way gives 190×190.
            Assert.Equal(new Rect(10, 10, 190, 190), selection.SelectionRect);
        }

        [Fact]
        public void MultiRegionRestartEmptiesTheAreasAndCancelEndsTheSelection()
        {
            var host = new SelectionTestHost(new SelectionWindowSettings { IsMultiRegionSelection = true });
            host.ViewModel<SelectionMultiRegionViewModel>().EnterDraggingRegionSelectionCommand.Execute(Drag(10, 10));
            host.ViewModel<SelectionMultiDraggingRegionViewModel>().FinishRegionSelectionCommand.Execute(null);

            // Restart empties the areas, and a cancel after it still ends the whole selection,
            // once.
            host.ViewModel<SelectionMultiRegionViewModel>().RestartSelectionCommand.Execute(null);
            Assert.Empty(host.ViewModel<SelectionMultiRegionViewModel>().SelectionAreas);
            host.ViewModel<SelectionMultiRegionViewModel>().CancelSelectionCommand.Execute(null);

            Assert.Equal(1, host.Canceled);
            Assert.Empty(host.Completed);
        }

        [Fact]
        public void TheStartStateFollowsTheSettingsFixedSizeFirst()
        {
            // Fixed size beats freehand and multi-region, and freehand beats multi-region. With
            // regions disallowed, the selection still starts in autodetect.
            var cases = new Dictionary<Type, SelectionWindowSettings>
            {
                { typeof(SelectionFixedRegionState), new SelectionWindowSettings { FixedRegionSize = new Size(10, 10), IsFreehandSelection = true, IsMultiRegionSelection = true } },
                { typeof(SelectionFreehandRegionState), new SelectionWindowSettings { IsFreehandSelection = true, IsMultiRegionSelection = true } },
                { typeof(SelectionMultiRegionState), new SelectionWindowSettings { IsMultiRegionSelection = true } },
                { typeof(SelectionAutodetectRegionState), new SelectionWindowSettings { IsScrollingSelectionAllowed = true, IsRegionSelectionAllowed = false } },
            };
            foreach (var startCase in cases)
                Assert.IsType(startCase.Key, new SelectionTestHost(startCase.Value).Provider.CurrentState);
        }
    }
}
