using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFCommonViewModel.Command;

namespace Selection.State
{
    /// <summary>
    /// Entry state of multi-region mode, and where each drag of one more area returns. The areas
    /// chosen so far are in window coordinates.
    /// </summary>
    public class SelectionMultiRegionState : SelectionState
    {
        private readonly UI.SelectionMultiRegionViewModel _viewModel;

        public UI.SelectionMultiRegionViewModel ViewModel
        {
            get { return _viewModel; }
        }

        /// <summary>
        /// selectionAreas is kept as given, not copied.
        /// </summary>
        public SelectionMultiRegionState(RegionSelectionProvider context, List<Rect> selectionAreas)
            : base(context)
        {
            _viewModel = new UI.SelectionMultiRegionViewModel
            {
                Common = context.CommonViewModel,
                SelectionAreas = selectionAreas,
                EnterDraggingRegionSelectionCommand = new RelayCommand<UI.DragThresholdEventArgs>(EnterDraggingRegionSelection),
                FinishSelectionCommand = new RelayCommand(FinishSelection),
                RestartSelectionCommand = new RelayCommand(RestartSelection),
                CancelSelectionCommand = new RelayCommand(CancelSelection),
            };
        }

        public override void EnterState()
        {
            // Each entry makes this view model the window's data context again.
            Context.SelectionWindow.DataContext = _viewModel;
            Context.SelectionWindow.Show();
        }

        /// <summary>
        /// There is nothing to undo, because the window stays open for the next state.
        /// </summary>
        public override void LeaveState()
        {
        }

        private void EnterDraggingRegionSelection(UI.DragThresholdEventArgs args)
        {
            // Passes the same list, not a copy, together with the point where the drag started.
            Context.ChangeState(new SelectionMultiDraggingRegionState(Context, args.DragStartPos, _viewModel.SelectionAreas));
        }

        private void FinishSelection()
        {
            // Areas are converted to screen coordinates only here. An empty list still completes,
            // with no areas.
            Context.OnSelectionCompleted(new SelectionMultiRegionEventArgs(
                _viewModel.SelectionAreas.Select(area => Context.SelectionWindow.WindowToScreen(area)).ToList()));
        }

        private void RestartSelection()
        {
            // A new empty list replaces the old one. The old list is not cleared, so a state still
            // holding it keeps its areas.
            Context.ChangeState(new SelectionMultiRegionState(Context, new List<Rect>()));
        }

        private void CancelSelection()
        {
            Context.OnSelectionCanceled();
        }
    }
}
