using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WPFCommonControls.ViewModels;
using WPFCommonViewModel.ViewModel;

namespace Selection.UI
{
    /// <summary>
    /// What every state's view model shares: the common view model, which the window updates as
    /// the mouse moves.
    /// </summary>
    public class SelectionViewModelBase : ViewModelBase
    {
        private SelectionCommonViewModel _common;

        public SelectionCommonViewModel Common
        {
            get { return _common; }
            set { SetProperty(ref _common, value); }
        }
    }

    /// <summary>
    /// One instance outlives state changes: the provider hands the same object to every state's
    /// view model.
    /// </summary>
    public class SelectionCommonViewModel : ViewModelBase
    {
        private Point _selectionPoint;
        /// <summary>
        /// Starts as an empty rect, not null, so bindings have a value before the first move.
        /// </summary>
        private RectangleViewModel _selectionScreenRect = new RectangleViewModel(Rect.Empty);
        private bool _isRegionSelectionAllowed;
        private bool _isGuidelinesEnabled;

        /// <summary>The cursor, in window coordinates.</summary>
        public Point SelectionPoint
        {
            get { return _selectionPoint; }
            set { SetProperty(ref _selectionPoint, value); }
        }

        /// <summary>The screen under the cursor, in window coordinates: the full-screen choice.</summary>
        public RectangleViewModel SelectionScreenRect
        {
            get { return _selectionScreenRect; }
            set { SetProperty(ref _selectionScreenRect, value); }
        }

        /// <summary>
        /// Copied from the settings when the provider is built.
        /// </summary>
        public bool IsRegionSelectionAllowed
        {
            get { return _isRegionSelectionAllowed; }
            set { SetProperty(ref _isRegionSelectionAllowed, value); }
        }

        /// <summary>The person's video-size-guides toggle.</summary>
        public bool IsGuidelinesEnabled
        {
            get { return _isGuidelinesEnabled; }
            set { SetProperty(ref _isGuidelinesEnabled, value); }
        }
    }

    public class ScrollingViewModel : ViewModelBase
    {
        private bool _isAllowed;
        private ScrollDirections _scrollable;
        private ScrollDirections _highlightingScrollDirections;

        public ICommand ScrollCommand { get; set; }
        public ICommand UpdateHighlightingScrollDirectionCommand { get; set; }

        public bool IsAllowed
        {
            get { return _isAllowed; }
            set { SetProperty(ref _isAllowed, value); }
        }

        /// <summary>What the scroll detector found for the window under the cursor.</summary>
        public ScrollDirections Scrollable
        {
            get { return _scrollable; }
            set
            {
                // SetProperty returns true only on a change, and only then is the derived
                // direction announced.
                if (SetProperty(ref _scrollable, value))
                    OnPropertyChanged(nameof(BestAvailableScrollDirection));
            }
        }

        public ScrollDirections BestAvailableScrollDirection
        {
            // Vertical wins when both are set; otherwise only the horizontal bit is kept. Example:
            // Vertical|Horizontal gives Vertical.
            get { return Scrollable.HasFlag(ScrollDirections.Vertical) ? ScrollDirections.Vertical : Scrollable & ScrollDirections.Horizontal; }
        }

        /// <summary>The arrow under the mouse.</summary>
        public ScrollDirections HighlightingScrollDirections
        {
            get { return _highlightingScrollDirections; }
            set { SetProperty(ref _highlightingScrollDirections, value); }
        }
    }

    public class SelectionAutodetectRegionViewModel : SelectionViewModelBase
    {
        private IntPtr _selectionWindowHandle;
        /// <summary>
        /// Starts empty, not null. The pixel rect below starts null until it is first set.
        /// </summary>
        private RectangleViewModel _selectionArea = new RectangleViewModel(Rect.Empty);
        private RectangleViewModel _selectionAreaInPixels;

        public ICommand UpdateSelectionAreaForWindowAtPointCommand { get; set; }
        public ICommand UpdateSelectionAreaForScreenCommand { get; set; }
        public ICommand EnterDraggingRegionSelectionCommand { get; set; }
        public ICommand FinishSelectWindowCommand { get; set; }
        public ICommand CancelSelectionCommand { get; set; }

        /// <summary>
        /// Created once and never replaced, so bindings to it stay attached.
        /// </summary>
        public ScrollingViewModel Scrolling { get; } = new ScrollingViewModel();

        public IntPtr SelectionWindowHandle
        {
            get { return _selectionWindowHandle; }
            set { SetProperty(ref _selectionWindowHandle, value); }
        }

        public RectangleViewModel SelectionArea
        {
            get { return _selectionArea; }
            set { SetProperty(ref _selectionArea, value); }
        }

        public RectangleViewModel SelectionAreaInPixels
        {
            get { return _selectionAreaInPixels; }
            set { SetProperty(ref _selectionAreaInPixels, value); }
        }
    }

    public class GuidelinesViewModel : ViewModelBase
    {
        private GuidelineResolution _closestResolution;
        private bool _isLocked;
        private RectangleViewModel _closestResolutionRect;

        /// <summary>
        /// Null when no guide size is near enough, as both Guidelines finders return.
        /// </summary>
        public GuidelineResolution ClosestResolution
        {
            get { return _closestResolution; }
            set { SetProperty(ref _closestResolution, value); }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set { SetProperty(ref _isLocked, value); }
        }

        public RectangleViewModel ClosestResolutionRect
        {
            get { return _closestResolutionRect; }
            set { SetProperty(ref _closestResolutionRect, value); }
        }
    }

    /// <summary>
    /// What the states that follow the mouse share: update at the cursor, finish, cancel.
    /// </summary>
    public class RegionViewModelBase : SelectionViewModelBase
    {
        public ICommand UpdateSelectionAreaCommand { get; set; }
        public ICommand FinishRegionSelectionCommand { get; set; }
        public ICommand CancelRegionSelectionCommand { get; set; }
    }

    /// <summary>
    /// What the two region drags share: the anchor, the rect dragged so far, and the aspect lock.
    /// </summary>
    public class DraggingRegionViewModelBase : RegionViewModelBase
    {
        private Point _selectionAnchorPoint;
        /// <summary>
        /// Starts null, unlike the autodetect area, until the drag state sets it.
        /// </summary>
        private RectangleViewModel _selectionArea;
        private RectangleViewModel _selectionAreaInPixels;
        /// <summary>
        /// Starts as Off, meaning no lock.
        /// </summary>
        private AspectRatio _regionLockingAspectRatio;

        public ICommand UpdateRegionLockingAspectRatioCommand { get; set; }

        public Point SelectionAnchorPoint
        {
            get { return _selectionAnchorPoint; }
            set { SetProperty(ref _selectionAnchorPoint, value); }
        }

        public RectangleViewModel SelectionArea
        {
            get { return _selectionArea; }
            set { SetProperty(ref _selectionArea, value); }
        }

        public RectangleViewModel SelectionAreaInPixels
        {
            get { return _selectionAreaInPixels; }
            set { SetProperty(ref _selectionAreaInPixels, value); }
        }

        public AspectRatio RegionLockingAspectRatio
        {
            get { return _regionLockingAspectRatio; }
            set { SetProperty(ref _regionLockingAspectRatio, value); }
        }
    }

    public class SelectionDraggingRegionViewModel : DraggingRegionViewModelBase
    {
        public GuidelinesViewModel Guidelines { get; } = new GuidelinesViewModel();
    }

    public class SelectionFixedRegionViewModel : RegionViewModelBase
    {
        private RectangleViewModel _selectionArea;


        public RectangleViewModel SelectionArea
        {
            get { return _selectionArea; }
            set { SetProperty(ref _selectionArea, value); }
        }
    }

    public class SelectionFreehandRegionViewModel : SelectionViewModelBase
    {
        public ICommand EnterDraggingRegionSelectionCommand { get; set; }
        public ICommand CancelSelectionCommand { get; set; }
    }

    public class SelectionFreehandDraggingRegionViewModel : RegionViewModelBase
    {
        private PointCollection _selectionPoints;


        public PointCollection SelectionPoints
        {
            get { return _selectionPoints; }
            set { SetProperty(ref _selectionPoints, value); }
        }
    }

    public class SelectionMultiRegionViewModel : SelectionViewModelBase
    {
        /// <summary>
        /// Adding to or removing from the list raises no change; only assigning a new list notifies
        /// bindings.
        /// </summary>
        private List<Rect> _selectionAreas;

        public ICommand EnterDraggingRegionSelectionCommand { get; set; }
        public ICommand FinishSelectionCommand { get; set; }
        public ICommand RestartSelectionCommand { get; set; }
        public ICommand CancelSelectionCommand { get; set; }

        /// <summary>The areas chosen so far, in window coordinates.</summary>
        public List<Rect> SelectionAreas
        {
            get { return _selectionAreas; }
            set { SetProperty(ref _selectionAreas, value); }
        }
    }

    public class SelectionMultiDraggingRegionViewModel : DraggingRegionViewModelBase
    {
        /// <summary>
        /// The same rule applies: only a new list notifies. This is the same list object the
        /// multi-region entry state holds.
        /// </summary>
        private List<Rect> _selectionAreas;

        /// <summary>The areas chosen before this drag, in window coordinates.</summary>
        public List<Rect> SelectionAreas
        {
            get { return _selectionAreas; }
            set { SetProperty(ref _selectionAreas, value); }
        }
    }
}
