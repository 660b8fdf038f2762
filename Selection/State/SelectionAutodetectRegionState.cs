using System;
using System.Windows;
using System.Windows.Forms;
using WPFCommonViewModel.Command;
using WPFCommonControls.VirtualScreen;
using System.Runtime.CompilerServices;

namespace Selection.State
{
    /// <summary>
    /// Initial state: highlights the window or object under the cursor. It can switch to dragging,
    /// finish with a window selection, or start a scrolling capture.
    /// </summary>
    public class SelectionAutodetectRegionState : SelectionState
    {
        private readonly UI.SelectionAutodetectRegionViewModel _viewModel;
        private System.Windows.Threading.DispatcherTimer _deferredWindowChangedTimer;

        public UI.SelectionAutodetectRegionViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public SelectionAutodetectRegionState(RegionSelectionProvider context)
            : base(context)
        {
            _viewModel = new UI.SelectionAutodetectRegionViewModel
            {
                Common = context.CommonViewModel,
                UpdateSelectionAreaForWindowAtPointCommand = new RelayCommand<Point>(UpdateSelectionAreaForWindowAtPoint),
                UpdateSelectionAreaForScreenCommand = new RelayCommand(UpdateSelectionAreaForScreen),
                EnterDraggingRegionSelectionCommand = new RelayCommand<UI.DragThresholdEventArgs>(EnterDraggingRegionSelection),
                FinishSelectWindowCommand = new RelayCommand(FinishSelectWindow),
                CancelSelectionCommand = new RelayCommand(CancelSelection),
            };
            _viewModel.Scrolling.ScrollCommand = new RelayCommand<UI.ScrollDirections>(Scroll);
            _viewModel.Scrolling.UpdateHighlightingScrollDirectionCommand = new RelayCommand<UI.ScrollDirections>(UpdateHighlightingScrollDirection);
            _viewModel.Scrolling.IsAllowed = context.SelectionWindowSettings.IsScrollingSelectionAllowed;
            
        }

        public override void EnterState()
        {
            Context.SelectionWindow.DataContext = _viewModel;
            Context.SelectionWindow.Show();

            // The timer exists only when scroll detection or object finding is available. Every
            // later use is null-conditional.
            if (Context.ScrollDetector != null || Context.ObjectFinder != null)
            {
                // WindowChanged events can come in fast as we sweep the mouse across the screen,
                // and unlike UpdateSelectionAreaForCursorPosition, we want to do an entire window
                // tree enumeration for scrolling behavior, which can be expensive.  Defer updating 
                // so we don't do this until the motion has settled on one window for a while.

                _deferredWindowChangedTimer = new System.Windows.Threading.DispatcherTimer();
                _deferredWindowChangedTimer.Interval = TimeSpan.FromMilliseconds(250);
                _deferredWindowChangedTimer.Tick += _deferredWindowChangedTimer_Tick;
            }

        }

        /// <summary>
        /// Fires once, 250 ms after the hovered window changes. It is stopped straight away so it
        /// does not repeat while the cursor rests.
        /// </summary>
        private async void _deferredWindowChangedTimer_Tick(object sender, EventArgs e)
        {
            _deferredWindowChangedTimer?.Stop();
            

            // The handle is captured before the awaits so results can be dropped if the hovered
            // window changes meanwhile.
            var detectHandle = _viewModel.SelectionWindowHandle;

            UI.ScrollDirections scrollable = UI.ScrollDirections.None;
            try
            {
                // Note, these methods are the big performance hit 
                // because they have to sweep the entire window
                // tree underneith the cursor looking for scrollable
                // children.   Otherwise, the state machine pauses
                // under the cursor on a particular window while mouse 
                // scrolling events are commanded to this window.

                

                if ( Context.ScrollDetector != null)
                {
                    scrollable = await Context.ScrollDetector.GetWindowScrollDirections(detectHandle);
                    

                    // The user might have moved to another window while the async method was working.
                    // If that's the case, we just toss the result and assume that there will be a second 
                    // callback to handle the new window.
                    if (_viewModel.SelectionWindowHandle == detectHandle)
                    {
                        _viewModel.Scrolling.Scrollable = scrollable;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Failure is OK for scrolling detection
                // stay in autodetect state below.
            }

            // This also checks that the cursor is still on the same window, because the
            // scroll-detection await may have taken a while.
            if (Context.ObjectFinder != null && _viewModel.SelectionWindowHandle == detectHandle)
            {
                // Note: UpdateCacheForWindow fails silently to be robust to lots 
                // of application specific failures.  If it succeeds,
                // force a update of the cache
                if (await Context.ObjectFinder.UpdateCacheForWindow(detectHandle))
                {
                    UpdateSelectionAreaForWindowAtPoint(Context.CommonViewModel.SelectionPoint);
                }
            }
        }

        public override void LeaveState()
        {
            if (_deferredWindowChangedTimer != null)
            {
                _deferredWindowChangedTimer.Stop();
                _deferredWindowChangedTimer.Tick -= _deferredWindowChangedTimer_Tick;
            }
        }

        private void UpdateSelectionAreaForScreen()
        {
            _viewModel.SelectionArea = _viewModel.Common.SelectionScreenRect;
        }

        /// <summary>
        /// The point arrives in selection-window coordinates. It is converted to screen space for
        /// the finders, and the result is converted back for display.
        /// </summary>
        private void UpdateSelectionAreaForWindowAtPoint(Point pt)
        {

            var ptInScreenSpace = Context.SelectionWindow.WindowToScreen(pt);

            var window = Context.WindowFinder.GetWindowAtPoint(ptInScreenSpace);

            var rect = Rect.Empty;
            if (Context.ObjectFinder != null)
                rect = Context.ObjectFinder.GetObjectRectAtPoint(ptInScreenSpace, window.HWnd);

            // If no object in the window is under the mouse, just default to the window bounds
            if (rect.IsEmpty)
                rect = window.Rect;

            var rectInWindowCoords = Context.SelectionWindow.ScreenToWindow(rect);

            // Hack Alert:  Make sure that we never set the screen to more than VirtualScreenWidth
            // and VirtualScreenHeight or else the canvas can get too big and cause rendering
            // delays when trying to re-layout the inset rect.
            if (rectInWindowCoords.Width == Context.ScreenFinder.VirtualScreenWidth &&
                rectInWindowCoords.Height == Context.ScreenFinder.VirtualScreenHeight)
            {
                rect = Context.ScreenFinder.GetScreenRectFromPoint(ptInScreenSpace);
                rectInWindowCoords = Context.SelectionWindow.ScreenToWindow(rect);
            }

            _viewModel.SelectionAreaInPixels = new WPFCommonControls.ViewModels.RectangleViewModel(rect);
            _viewModel.SelectionArea = new WPFCommonControls.ViewModels.RectangleViewModel(rectInWindowCoords);


            // A new handle resets the scroll flags and restarts the debounce timer. Staying on the
            // same window leaves the pending timer as it is.
            if (_viewModel.SelectionWindowHandle != window.HWnd)
            {
                _deferredWindowChangedTimer?.Stop();

                _viewModel.SelectionWindowHandle = window.HWnd;
                _viewModel.Scrolling.Scrollable = UI.ScrollDirections.None;

                _deferredWindowChangedTimer?.Start();

            }
        }

        /// <summary>
        /// Dragging only begins when region selection is allowed. Otherwise the drag is ignored and
        /// the state stays the same.
        /// </summary>
        private void EnterDraggingRegionSelection(UI.DragThresholdEventArgs args)
        {
            if (Context.CommonViewModel.IsRegionSelectionAllowed)
            {
                var dragAnchor = args.DragStartPos;
                Context.ChangeState(new SelectionDraggingRegionState(Context, dragAnchor));
            }
        }

        /// <summary>
        /// Crop a selectionRect to the screen extents if the selection rect exceeds the screen
        /// </summary>
        /// <example>
        /// For guidelines within our desired aspect ratios (~1:1, 4:3, 16:9), it is usually fine to adjust everything.
        /// For aspect ratios outside of scope (ie 4:1, 12:9), there may be a conflict since the top corners
        /// could be valid but the bottom corners may be off-screen.
        /// </example>
        /// <param name="rectInWindowCoords">selection area rect</param>
        private void CropSelectionAreaToScreen(ref Rect rectInWindowCoords)
        {
            var allScreenRect = new Rect
            {
                X = 0,
                Y = 0,
                Width = Context.ScreenFinder.VirtualScreenWidth,
                Height = Context.ScreenFinder.VirtualScreenHeight
            };
            rectInWindowCoords.Intersect(allScreenRect);
        }

        /// <summary>
        /// A scrolling capture ends only when scrolling is allowed, region selection is not, and
        /// the window was detected as scrollable. Every other case ends as a plain window
        /// selection.
        /// </summary>
        private void FinishSelectWindow() 
        {
            var rectInWindowCoords = _viewModel.SelectionArea.Rect;
            CropSelectionAreaToScreen(ref rectInWindowCoords);
            if (Context.SelectionWindowSettings.IsScrollingSelectionAllowed &&
                !Context.SelectionWindowSettings.IsRegionSelectionAllowed &&
                _viewModel.Scrolling.Scrollable != UI.ScrollDirections.None)
            {
                Context.OnSelectionCompleted(
                    new SelectionScrollingEventArgs(
                        Context.SelectionWindow.WindowToScreen(rectInWindowCoords),
                        _viewModel.SelectionWindowHandle,
                        _viewModel.Scrolling.BestAvailableScrollDirection));
            }
            else
            {
                Context.OnSelectionCompleted(
                new SelectionEventArgs(
                    Context.SelectionWindow.WindowToScreen(rectInWindowCoords),
                    _viewModel.SelectionWindowHandle));
            }
        }

        private void CancelSelection()
        {
            Context.OnSelectionCanceled();
        }

        private void UpdateHighlightingScrollDirection(UI.ScrollDirections scroll)
        {
            _viewModel.Scrolling.HighlightingScrollDirections = scroll;
        }

        private bool CanScroll(UI.ScrollDirections scroll)
        {
            return _viewModel.Scrolling.Scrollable.HasFlag(scroll);
        }

        /// <summary>
        /// Directions the window can't scroll in are ignored.
        /// </summary>
        private void Scroll(UI.ScrollDirections scroll)
        {
            if (CanScroll(scroll))
            {
                Context.OnSelectionCompleted(
                    new SelectionScrollingEventArgs(
                        Context.SelectionWindow.WindowToScreen(_viewModel.SelectionArea.Rect),
                        _viewModel.SelectionWindowHandle,
                        scroll));
            }
        }
    }
}
