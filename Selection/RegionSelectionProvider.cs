using System;
using System.Collections.Generic;
using System.Windows;
using Selection.State;
using Selection.UI;
using WPFCommonControls.VirtualScreen;

namespace Selection
{
    /// <summary>
    /// Runs a region selection: creates the selection window, enters the start state chosen from
    /// the settings and raises SelectionCompleted or SelectionCanceled once.
    /// </summary>
    public class RegionSelectionProvider
    {
        private readonly ISelectionWindowFactory _selectionWindowFactory;
        private bool _finished;

        public RegionSelectionProvider(
            ISelectionWindowFactory selectionWindowFactory,
            SelectionWindowSettings selectionWindowSettings,
            IScreenFinder screenFinder,
            IWindowFinder windowFinder,
            IObjectFinder objectFinder = null,
            IScrollDetector scrollDetector = null)
        {
            _selectionWindowFactory = selectionWindowFactory;
            SelectionWindowSettings = selectionWindowSettings;
            ScreenFinder = screenFinder;
            WindowFinder = windowFinder;
            // ObjectFinder and ScrollDetector may be null, so states must check them before use.
            ObjectFinder = objectFinder;
            ScrollDetector = scrollDetector;
            // This one instance is shared by every state for the whole selection.
            CommonViewModel = new SelectionCommonViewModel
            {
                IsRegionSelectionAllowed = selectionWindowSettings.IsRegionSelectionAllowed,
            };
        }

        public event EventHandler<SelectionEventArgs> SelectionCompleted;
        public event EventHandler SelectionCanceled;

        public SelectionState CurrentState { get; private set; }
        public SelectionCommonViewModel CommonViewModel { get; }
        public SelectionWindowSettings SelectionWindowSettings { get; }
        public ISelectionWindow SelectionWindow { get; private set; }
        public IWindowFinder WindowFinder { get; }
        public IObjectFinder ObjectFinder { get; }
        public IScrollDetector ScrollDetector { get; }
        public IScreenFinder ScreenFinder { get; }

        /// <summary>
        /// The window finder is refreshed before the overlay shows, so the overlay is not itself
        /// the first hit.
        /// </summary>
        public void Start()
        {
            WindowFinder.Refresh();
            // Created before the first state, because EnterState uses SelectionWindow.
            SelectionWindow = _selectionWindowFactory.CreateSelectionWindow();
            ChangeState(CreateStartState());
        }

        private SelectionState CreateStartState()
        {
            // The first match wins: fixed size, then freehand, then multi-region, and autodetect
            // otherwise.
            if (!SelectionWindowSettings.FixedRegionSize.IsEmpty)
                return new SelectionFixedRegionState(this, SelectionWindowSettings.FixedRegionSize);
            if (SelectionWindowSettings.IsFreehandSelection)
                return new SelectionFreehandRegionState(this);
            if (SelectionWindowSettings.IsMultiRegionSelection)
                return new SelectionMultiRegionState(this, new List<Rect>());
            return new SelectionAutodetectRegionState(this);
        }

        public void ChangeState(SelectionState newState)
        {
            // After completion or cancel, state changes are dropped, so a late command cannot show
            // the closed window again.
            if (_finished)
                return;
            // The old state leaves before the new one enters, so only one state drives the window
            // at a time.
            CurrentState?.LeaveState();
            CurrentState = newState;
            newState.EnterState();
        }

        public void OnSelectionCompleted(SelectionEventArgs e)
        {
            // Completion and cancel share one flag, so only one of the two events is ever raised,
            // and only once.
            if (Finish())
                SelectionCompleted?.Invoke(this, e);
        }

        public void OnSelectionCanceled()
        {
            if (Finish())
                SelectionCanceled?.Invoke(this, EventArgs.Empty);
        }

        private bool Finish()
        {
            if (_finished)
                return false;
            // Set before LeaveState and Close, so a completion or cancel triggered from inside
            // them returns false here.
            _finished = true;
            CurrentState?.LeaveState();
            // SelectionWindow is set only in Start, so finishing before Start throws
            // NullReferenceException.
            SelectionWindow.Close();
            return true;
        }
    }
}
