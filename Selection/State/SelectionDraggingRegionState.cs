using System;
using System.Windows;
using Selection.UI;
using WPFCommonControls.VirtualScreen;
using WPFCommonViewModel.Command;

namespace Selection.State
{
    /// <summary>
    /// Rubber-band drag from a fixed anchor, with optional aspect-ratio locking and snapping to
    /// guideline resolutions.
    /// </summary>
    public class SelectionDraggingRegionState : SelectionState
    {
        private UI.SelectionDraggingRegionViewModel _viewModel;

        // Defines number of pixels to "lock" onto a guideline resolution
        private const int lockingThreshold = 4;

        // Defines number of pixels to "unlock" off a guideline resolution (should be more than locking threshold)
        private const int unlockingThreshold = 20;

        // Defines distance as a percent of width or height of selection area
        // used to match guideline resolution if snapping when locked aspect
        // ratio is already ON.  This is a ratio so as rect gets larger
        // the mouse can be further from a resolution and still snap.
        private const double thresholdPercent = 0.20;

        /// <summary>
        /// 1x1 screen pixel, converted to window units per update, so the selection never collapses
        /// to zero size.
        /// </summary>
        private static readonly Size MinimumSize = new Size(1, 1);

        public UI.SelectionDraggingRegionViewModel ViewModel
        {
            get { return _viewModel; }
        }

        private UI.Guidelines _guidelines = new UI.Guidelines();

        public SelectionDraggingRegionState(RegionSelectionProvider context, Point selectionAnchorPoint)
            : base(context)
        {
            _viewModel = new UI.SelectionDraggingRegionViewModel
            {
                Common = context.CommonViewModel,
                SelectionAnchorPoint = selectionAnchorPoint,
                SelectionArea = new WPFCommonControls.ViewModels.RectangleViewModel(new Rect(selectionAnchorPoint, selectionAnchorPoint)),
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

        /// <summary>
        /// Order matters: the aspect ratio is applied first, then guideline snapping may replace
        /// the rect entirely, and the minimum size is enforced last.
        /// </summary>
        private void UpdateSelectionArea(Point pt)
        {
            var selectionRect = new Rect(_viewModel.SelectionAnchorPoint, pt);

            AdjustSelectionAreaForAspectRatioLocking(ref selectionRect, _viewModel.SelectionAnchorPoint, pt);

            UpdateGuidelines(ref selectionRect, _viewModel.SelectionAnchorPoint, pt);

            var minSizeInWindow = Context.SelectionWindow.ScreenToWindow(MinimumSize);
            selectionRect.Width = Math.Max(minSizeInWindow.Width, selectionRect.Width);
            selectionRect.Height = Math.Max(minSizeInWindow.Height, selectionRect.Height);

            var resultingSelectionRect = Context.SelectionWindow.WindowToScreen(selectionRect);
            _viewModel.SelectionArea = new WPFCommonControls.ViewModels.RectangleViewModel(selectionRect);
            _viewModel.SelectionAreaInPixels = new WPFCommonControls.ViewModels.RectangleViewModel(resultingSelectionRect);
        }

        /// <summary>
        /// The longer side sets the other one. For example, width 400 at 4:3 gives height 300. When
        /// the drag moves up or left, the origin is moved so the anchor corner stays fixed.
        /// </summary>
        private void AdjustSelectionAreaForAspectRatioLocking(ref Rect rect, Point anchorPoint, Point pt)
        {
            // If AspectRatio locking is turned on, update the rect to match width to height via aspectRatio
            if (_viewModel.RegionLockingAspectRatio != UI.AspectRatio.Off)
            {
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

        private void UpdateGuidelines(ref Rect selectionRect, Point anchorPoint, Point pt)
        {
            // Guidelines stay active while an aspect ratio is locked, even if the guidelines
            // toggle is off, but never when the settings disallow them.
            if ((!Context.CommonViewModel.IsGuidelinesEnabled && _viewModel.RegionLockingAspectRatio == UI.AspectRatio.Off) || !Context.SelectionWindowSettings.IsGuidelinesAllowed)
            {
                _viewModel.Guidelines.ClosestResolution = null;
                return;
            }

            UI.GuidelineResolution res = null;
            // Resolutions are matched in screen pixels, not window units.
            var selectionSizeInScreen = Context.SelectionWindow.WindowToScreen(selectionRect.Size);

            if (_viewModel.RegionLockingAspectRatio == UI.AspectRatio.Off)
            {
                // This path is with aspect ratio locking off so we want to match the "closest" resolution
                // within threshold percent for either aspect ratio

                res = _guidelines.FindClosestResolutionByDistance(selectionSizeInScreen, thresholdPercent);
            }
            else
            {
                // With the aspect ratio NOT off, we want to lock onto a resolution if it is within range.
                // The unlockingThreshold is larger than the lockingThreshold.  We want the UI to "stick"
                // on once locked so that it doesn't thrash in and out between the two. Hence, when unlocking
                // we pass along the larger unlockingThreshold (instead of the locking threshold).  When not locked, we
                // pass 0 to specify to find the closest resolution no matter how far.

                res = _guidelines.FindClosestResolutionForLockedAspectRatio(selectionSizeInScreen, _viewModel.RegionLockingAspectRatio, _viewModel.Guidelines.IsLocked ? unlockingThreshold : 0);
            }

            // Maintain anchor point throughout modifications
            // Careful to define the start and end on the correct side such that
            // the anchor point does not move.

            if (res != null)
            {
                var closestResSize = res.Size;  // Base the resolution in screen coords
                var closestResSizeInWindow = Context.SelectionWindow.ScreenToWindow(closestResSize);

                // The snapped rect grows away from the anchor in the direction of the drag, so the
                // anchor corner never moves.
                var isLeftMoved = pt.X < anchorPoint.X;
                var isTopMoved = pt.Y < anchorPoint.Y;
                var closestResSelectionRect = new Rect(isLeftMoved ? anchorPoint.X - closestResSizeInWindow.Width : anchorPoint.X,
                                                       isTopMoved ? anchorPoint.Y - closestResSizeInWindow.Height : anchorPoint.Y,
                                                       closestResSizeInWindow.Width,
                                                       closestResSizeInWindow.Height);

                // Make sure resolution region does not clip screen bounds.  If it does, then don't allow it until we have a resolution that will fit on this monitor
                if (closestResSelectionRect.X < 0 ||
                    closestResSelectionRect.Top < 0 ||
                    closestResSelectionRect.Right > Context.ScreenFinder.VirtualScreenWidth ||
                    closestResSelectionRect.Bottom > Context.ScreenFinder.VirtualScreenHeight)
                {
                    res = null;
                }
                else
                {
                    var distanceFromResolution = res.DistanceFrom(selectionSizeInScreen);

                    // For the locked and unlocking cases, we adjust the selectionRect to snap to the resolution and pass
                    // closestResSelectionRect back to the ViewModel for rendering.  When unlocked, we only render the guideline
                    // so that users can see what's happening, but we don't affect the selectionRect.

                    if (_viewModel.Guidelines.IsLocked)
                    {
                        // Unlock once we get far enough that you clearly want to turn this off
                        if (distanceFromResolution > unlockingThreshold)
                        {
                            _viewModel.Guidelines.IsLocked = false;
                        }
                        else
                        {
                            selectionRect = closestResSelectionRect;
                        }
                    }
                    else
                    {
                        // Lock onto a resolution as soon as we're within the adjustment threshold.
                        if (distanceFromResolution < lockingThreshold)
                        {
                            _viewModel.Guidelines.IsLocked = true;
                            selectionRect = closestResSelectionRect;
                        }
                    }

                    //Update the Rect for the Guideline to Visualize
                    _viewModel.Guidelines.ClosestResolutionRect = new WPFCommonControls.ViewModels.RectangleViewModel(closestResSelectionRect);
                }
            }

            _viewModel.Guidelines.ClosestResolution = res;
        }

        private void FinishRegionSelection()
        {
            Context.OnSelectionCompleted(
                new SelectionEventArgs(Context.SelectionWindow.WindowToScreen(_viewModel.SelectionArea.Rect)));
        }

        private void CancelRegionSelection()
        {
            Context.ChangeState(new SelectionAutodetectRegionState(Context));
        }

        /// <summary>
        /// Re-runs the update at the current cursor so the new ratio shows without mouse movement.
        /// </summary>
        private void UpdateRegionLockingAspectRatio(UI.AspectRatio aspectRatio)
        {
            _viewModel.RegionLockingAspectRatio = aspectRatio;
            UpdateSelectionArea(_viewModel.Common.SelectionPoint);
        }
    }
}
