/*
 * Bindable state shared by the UI and Outputter: the current share's icon, its progress, whether
 * it is running and whether it can be cancelled, plus document-level values such as the current
 * share type. Each setter raises change notifications through SetProperty.
 */
using System.Windows.Input;
using System.Windows.Media.Imaging;

using WPFCommonViewModel.ViewModel;

namespace SnagitCommonDotNet.Outputs
{
	public class SharingStateViewModel : ViewModelBase, ISharingStateInterop
	{
		DocumentShareType _currentDocumentShareType;

		string _videoDocumentBeingOutput;
		bool _finishPresetVisible;
		BitmapSource _activeOutputIcon;
		bool _progressIsIndeterminate;
		bool _outputInProgress;
		double _outputProgress;
		bool _canCancelOutput;

		public DocumentShareType CurrentDocumentShareType
		{
			get { return _currentDocumentShareType; }
			set
			{
				// Command availability is re-queried only when the value actually changes, since
				// SetProperty reports whether it did.
				if (SetProperty(ref _currentDocumentShareType, value, nameof(CurrentDocumentShareType)))
				{
					CommandManager.InvalidateRequerySuggested();
				}
			}
		}

		public string VideoDocumentBeingOutput
		{
			get { return _videoDocumentBeingOutput; }
			set { SetProperty(ref _videoDocumentBeingOutput, value, nameof(VideoDocumentBeingOutput)); }
		}

		public bool FinishPresetVisible
		{
			get { return _finishPresetVisible; }
			set { SetProperty(ref _finishPresetVisible, value, nameof(FinishPresetVisible)); }
		}

		public BitmapSource ActiveOutputIcon
		{
			get { return _activeOutputIcon; }
			set { SetProperty(ref _activeOutputIcon, value, nameof(ActiveOutputIcon)); }
		}

		public bool ProgressIsIndeterminate
		{
			get { return _progressIsIndeterminate; }
			set { SetProperty(ref _progressIsIndeterminate, value, nameof(ProgressIsIndeterminate)); }
		}

		public bool OutputInProgress
		{
			get { return _outputInProgress; }
			set { SetProperty(ref _outputInProgress, value, nameof(OutputInProgress)); }
		}

		/// <summary>
		/// Set to 0 when a share starts, then to each value passed to ReportOutputProgress.
		/// </summary>
		public double OutputProgress
		{
			get { return _outputProgress; }
			set { SetProperty(ref _outputProgress, value, nameof(OutputProgress)); }
		}

		/// <summary>
		/// Read together with OutputInProgress by CancelOutput to decide whether cancelling is
		/// allowed.
		/// </summary>
		public bool CanCancelOutput
		{
			get { return _canCancelOutput; }
			set { SetProperty(ref _canCancelOutput, value, nameof(CanCancelOutput)); }
		}
	}
}
