/*
 * Waits for the user to start a freehand drag, then hands control to
 * SelectionFreehandDraggingRegionState along with the points carried by the event args. Until then
 * the only other action is cancelling, which ends selection through OnSelectionCanceled.
 */
using System.Windows;
using WPFCommonControls.VirtualScreen;
using WPFCommonViewModel.Command;

namespace Selection.State
{
    public class SelectionFreehandRegionState : SelectionState
    {
        private readonly UI.SelectionFreehandRegionViewModel _viewModel;

        public UI.SelectionFreehandRegionViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public SelectionFreehandRegionState(RegionSelectionProvider context)
            : base(context)
        {
            _viewModel = new UI.SelectionFreehandRegionViewModel
            {
                Common = context.CommonViewModel,
                EnterDraggingRegionSelectionCommand = new RelayCommand<UI.DragThresholdEventArgs>(EnterDraggingRegionSelection),
                CancelSelectionCommand = new RelayCommand(CancelSelection),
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

        private void EnterDraggingRegionSelection(UI.DragThresholdEventArgs args)
        {
            // The args' DragPoints become the starting path of the dragging state, so its path
            // begins with whatever points these args carry.
            Context.ChangeState(new SelectionFreehandDraggingRegionState(Context, args.DragPoints));
        }

        private void CancelSelection()
        {
            Context.OnSelectionCanceled();
        }
    }
}
