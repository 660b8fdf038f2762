/*
 * View model holding the outputs listed in the UI, a flag for whether they may be edited, and the
 * command that checks for output updates.
 */
using System.Collections.ObjectModel;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;

namespace SnagitCommonDotNet.Outputs
{
    public class OutputsViewModel : ViewModelBase
    {
        /// <summary>
        /// Raises PropertyChanged for the Outputs property itself, which makes bindings re-read the
        /// whole collection rather than relying on its add and remove notifications.
        /// </summary>
        public void NotifyOutputsUpdated()
        {
            OnPropertyChanged(nameof(Outputs));
        }

        /// <summary>
        /// These are plain auto-properties that raise no change notification, so a binding sees
        /// only the value present when it first reads.
        /// </summary>
        public bool CanEditOutputs { get; set; }

        public ObservableCollection<OutputViewModel> Outputs { get; } = new ObservableCollection<OutputViewModel>();

        public RelayCommand CheckForOutputUpdates { get; set; }
    }
}
