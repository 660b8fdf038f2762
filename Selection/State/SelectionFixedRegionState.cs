/*
 * Keeps a rectangle of constant size following the pointer and reports it when the user finishes.
 * The constructor places it with its top-left corner at the common selection point. Each later
 * UpdateSelectionArea call instead centres it on the new point and pushes it back inside the
 * virtual screen extents. Finishing converts the window-coordinate rect to screen coordinates for
 * OnSelectionCompleted, while cancelling ends selection instead of moving to another state.
 */
using System.Windows;
using WPFCommonControls.VirtualScreen;
using WPFCommonViewModel.Command;

namespace Selection.State
{
    public class SelectionFixedRegionState : SelectionState
    {
        private UI.SelectionFixedRegionViewModel _viewModel;
        /// <summary>
        /// Set once by the constructor, so every rect this state produces has exactly this size.
        /// </summary>
        private Size _fixedRegionSize;

        public UI.SelectionFixedRegionViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public SelectionFixedRegionState(RegionSelectionProvider context, Size fixedRegionSize)
            : base(context)
        {
            _fixedRegionSize = fixedRegionSize;
            _viewModel = new UI.SelectionFixedRegionViewModel
            {
                Common = context.CommonViewModel,
                SelectionArea = new WPFCommonControls.ViewModels.RectangleViewModel(new Rect(Context.CommonViewModel.SelectionPoint, _fixedRegionSize)),
                UpdateSelectionAreaCommand = new RelayCommand<Point>(UpdateSelectionArea),
                FinishRegionSelectionCommand = new RelayCommand(FinishRegionSelection),
                CancelRegionSelectionCommand = new RelayCommand(CancelRegionSelection),
            };
        }

        public override void EnterState()
        {
            Context.SelectionWindow.DataContext = _viewModel;
            Context.SelectionWindow.Show();
        }

        public override void LeaveState()
        {
        }

        private void UpdateSelectionArea(Point pt)
        {
            // Halving the size centres the rect on pt: with a 200x100 region and pt (50,300),
            // topLeft is (-50,250), which KeepFixedRegionOnScreen then moves to (0,250).
            var topLeft = new Point(pt.X - _fixedRegionSize.Width / 2, pt.Y - _fixedRegionSize.Height / 2);
            var selectionRect = new Rect(topLeft, _fixedRegionSize);
            KeepFixedRegionOnScreen(ref selectionRect);
            _viewModel.SelectionArea = new WPFCommonControls.ViewModels.RectangleViewModel(selectionRect);
        }

        /// <summary>
        /// Only moves the rect and never resizes it. Right and bottom are checked before left and
        /// top, so a region larger than the virtual screen ends up at 0 on that axis and extends
        /// past the far edge.
        /// </summary>
        private void KeepFixedRegionOnScreen(ref Rect rectInWindowCoords)
        {
            if (rectInWindowCoords.Right > Context.ScreenFinder.VirtualScreenWidth)
            {
                rectInWindowCoords.Location = new Point(Context.ScreenFinder.VirtualScreenWidth - rectInWindowCoords.Width, rectInWindowCoords.Y);
            }

            if (rectInWindowCoords.Bottom > Context.ScreenFinder.VirtualScreenHeight)
            {
                rectInWindowCoords.Location = new Point(rectInWindowCoords.X, Context.ScreenFinder.VirtualScreenHeight - rectInWindowCoords.Height);
            }

            if (rectInWindowCoords.Left < 0)
            {
                rectInWindowCoords.Location = new Point(0, rectInWindowCoords.Y);
            }

            if (rectInWindowCoords.Top < 0)
            {
                rectInWindowCoords.Location = new Point(rectInWindowCoords.X, 0);
            }
        }

        private void FinishRegionSelection()
        {
            Context.OnSelectionCompleted(
                new SelectionEventArgs(Context.SelectionWindow.WindowToScreen(_viewModel.SelectionArea.Rect)));
        }

        private void CancelRegionSelection()
        {
            Context.OnSelectionCanceled();
        }
    }
}
