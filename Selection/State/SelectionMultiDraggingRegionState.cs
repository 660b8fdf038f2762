/*
 * Tracks one rubber-band rectangle that is being added to a list of earlier rectangles. Each
 * pointer update rebuilds the rect from the fixed anchor to the pointer, reshapes it if an aspect
 * ratio is locked, and stores it in both window and screen coordinates. Finishing and cancelling
 * both return to SelectionMultiRegionState with the list, but only finishing appends the new rect.
 * Unlike SelectionDraggingRegionState, this state applies no guidelines and no minimum size.
 */
using System.Collections.Generic;
using System.Windows;
using Selection.UI;
using WPFCommonControls.VirtualScreen;
using WPFCommonViewModel.Command;

namespace Selection.State
{
    public class SelectionMultiDraggingRegionState : SelectionState
    {
        private UI.SelectionMultiDraggingRegionViewModel _viewModel;

        public UI.SelectionMultiDraggingRegionViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public SelectionMultiDraggingRegionState(RegionSelectionProvider context, Point selectionAnchorPoint, List<Rect> selectionAreas)
            : base(context)
        {
            // The current rect starts with zero size at the anchor. SelectionAreas holds the list
            // passed in, and this state replaces that list instead of editing it.
            _viewModel = new UI.SelectionMultiDraggingRegionViewModel
            {
                Common = context.CommonViewModel,
                SelectionAnchorPoint = selectionAnchorPoint,
                SelectionArea = new WPFCommonControls.ViewModels.RectangleViewModel(new Rect(selectionAnchorPoint, selectionAnchorPoint)),
                SelectionAreas = selectionAreas,
                UpdateSelectionAreaCommand = new RelayCommand<Point>(UpdateSelectionArea),
                FinishRegionSelectionCommand = new RelayCommand(FinishRegionSelection),
                CancelRegionSelectionCommand = new RelayCommand(CancelRegionSelection),
                UpdateRegionLockingAspectRatioCommand = new RelayCommand<UI.AspectRatio>(UpdateRegionLockingAspectRatio),
            };
        }

        public override void EnterState()
        {
            Context.SelectionWindow.DataContext = _viewModel;
        }

        public override void LeaveState()
        {
        }

        private void UpdateSelectionArea(Point pt)
        {
            // Rect(Point, Point) orders the corners, so dragging up-left from anchor (100,100) to
            // (40,90) gives a rect at (40,90) with size 60x10.
            var selectionRect = new Rect(_viewModel.SelectionAnchorPoint, pt);

            AdjustSelectionAreaForAspectRatioLocking(ref selectionRect, _viewModel.SelectionAnchorPoint, pt);

            var resultingSelectionRect = Context.SelectionWindow.WindowToScreen(selectionRect);
            _viewModel.SelectionArea = new WPFCommonControls.ViewModels.RectangleViewModel(selectionRect);
            _viewModel.SelectionAreaInPixels = new WPFCommonControls.ViewModels.RectangleViewModel(resultingSelectionRect);
        }

        private void AdjustSelectionAreaForAspectRatioLocking(ref Rect rect, Point anchorPoint, Point pt)
        {
            // If AspectRatio locking is turned on, update the rect to match width to height via aspectRatio
            if (_viewModel.RegionLockingAspectRatio != UI.AspectRatio.Off)
            {
                // The longer side is kept and the other side is recomputed from Ratio(); a square
                // rect takes the width branch. When the pointer is above or left of the anchor,
                // the origin moves so that the edge at the anchor stays put. In the example above,
                // height becomes 60 / Ratio() and Y becomes 100 minus that height.
                if (rect.Width > rect.Height)
                {
                    // Adjust Height
                    rect.Height = rect.Width / _viewModel.RegionLockingAspectRatio.Ratio();
                    if (pt.Y < anchorPoint.Y)
                    {
                        rect.Y = anchorPoint.Y - rect.Height;
                    }
                }
                else
                {
                    // Adjust Width
                    rect.Width = rect.Height * _viewModel.RegionLockingAspectRatio.Ratio();
                    if (pt.X < anchorPoint.X)
                    {
                        rect.X = anchorPoint.X - rect.Width;
                    }
                }
            }
        }

        private void FinishRegionSelection()
        {
            // Copying leaves the list given to the constructor unchanged, and the new rect is
            // appended in window coordinates.
            var newSelectionAreas = new List<Rect>(_viewModel.SelectionAreas);
            newSelectionAreas.Add(_viewModel.SelectionArea.Rect);
            _viewModel.SelectionAreas = newSelectionAreas;
            Context.ChangeState(new SelectionMultiRegionState(Context, _viewModel.SelectionAreas));
        }

        private void CancelRegionSelection()
        {
            // Discards the rect being dragged and keeps only the earlier areas.
            Context.ChangeState(new SelectionMultiRegionState(Context, _viewModel.SelectionAreas));
        }

        private void UpdateRegionLockingAspectRatio(UI.AspectRatio aspectRatio)
        {
            _viewModel.RegionLockingAspectRatio = aspectRatio;
            UpdateSelectionArea(_viewModel.Common.SelectionPoint);
        }
    }
}
