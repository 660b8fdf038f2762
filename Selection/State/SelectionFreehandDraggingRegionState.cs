/*
 * Grows a freehand path by one point per update while the user drags. The starting points come
 * from the state that created this one, and each UpdateSelectionArea appends the pointer position.
 * Finishing converts the whole path to screen coordinates for OnSelectionCompleted, while
 * cancelling goes back to SelectionFreehandRegionState.
 */
using System.Windows;
using System.Windows.Media;
using WPFCommonViewModel.Command;

namespace Selection.State
{
    public class SelectionFreehandDraggingRegionState : SelectionState
    {
        private UI.SelectionFreehandDraggingRegionViewModel _viewModel;

        public UI.SelectionFreehandDraggingRegionViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public SelectionFreehandDraggingRegionState(RegionSelectionProvider context, PointCollection dragPoints)
            : base(context)
        {
            _viewModel = new UI.SelectionFreehandDraggingRegionViewModel
            {
                Common = context.CommonViewModel,
                SelectionPoints = dragPoints,
                UpdateSelectionAreaCommand = new RelayCommand<Point>(UpdateSelectionArea),
                FinishRegionSelectionCommand = new RelayCommand(FinishRegionSelection),
                CancelRegionSelectionCommand = new RelayCommand(CancelRegionSelection),
            };
        }

        /// <summary>
        /// Only rebinds the DataContext; unlike SelectionFreehandRegionState it does not call Show.
        /// </summary>
        public override void EnterState()
        {
            Context.SelectionWindow.DataContext = _viewModel;
        }

        public override void LeaveState()
        {
        }

        private void UpdateSelectionArea(Point pt)
        {
            // A fresh collection is built on every update, so the property receives a new instance
            // and the collection passed to the constructor is never modified.
            var newSelectionPoints = new PointCollection(_viewModel.SelectionPoints);
            newSelectionPoints.Add(pt);
            _viewModel.SelectionPoints = newSelectionPoints;
        }

        /// <summary>
        /// Converts the points one by one and keeps their order; an empty input yields an empty
        /// result.
        /// </summary>
        private PointCollection WindowPointsToScreenPoints(PointCollection windowPoints)
        {
            var screenPoints = new PointCollection();

            for (var i = 0; i < windowPoints.Count; i++)
            {
                var screenPoint = Context.SelectionWindow.WindowToScreen(windowPoints[i]);
                screenPoints.Add(screenPoint);
            }

            return screenPoints;
        }

        private void FinishRegionSelection()
        {
            var screenPoints = WindowPointsToScreenPoints(_viewModel.SelectionPoints);
            Context.OnSelectionCompleted(new SelectionFreehandEventArgs(screenPoints));
        }

        private void CancelRegionSelection()
        {
            Context.ChangeState(new SelectionFreehandRegionState(Context));
        }
    }
}
