/*
 * Runs one share of a document through an output module and manages the shared progress state
 * around it. OutputAsync first lets the controller prepare screencast and relay, then builds file
 * metadata and starts progress: a new cancellation source, the taskbar state and an optional
 * dialog. It calls the module in the way its threading mode asks. Afterwards it deletes the local
 * file if asked and acts on the result, and once the share has started it always frees the
 * thumbnail and ends progress. Outputs call back through ReportOutputProgress and
 * ForceCleanupAfterOutput, and CancelOutput cancels the current token.
 */
using SnagitCommonDotNet.Utilities;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNetRes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using ObsaDex.ExtensibilityFramework.Outputs;
using Microsoft.WindowsAPICodePack.Taskbar;
using ObsaDex.Win32;
using SnagitCommonDotNet.Outputs.Dialogs;
using static ObsaDex.DependencyInjection.Dependency;

namespace SnagitCommonDotNet.Outputs
{
	public sealed class Outputter : IOutputter, IOutputterInterop, IOutputListener, IDisposable
	{
		private readonly IOutputController _controller;
		private readonly ObsaDex.ExtensibilityFramework.Composition.IFeatureProvider _featureProvider;
		private readonly IToaster _toaster;

		private readonly SharingStateViewModel _sharingState;
		private readonly ShareHistory.IShareHistory _shareHistory;

		private readonly object _forceFileCleanupLock = new object();
		private bool _forceFileCleanup = false;
		private OutputProgressDialog _progressDialog;

		public Outputter(
			IOutputController controller,
			SharingStateViewModel sharingState,
			ShareHistory.IShareHistory shareHistory,
			IToaster toaster,
			ObsaDex.ExtensibilityFramework.Composition.IFeatureProvider featureProvider
			)
		{
			_controller = controller;
			_featureProvider = featureProvider;

			_sharingState = sharingState;
			_shareHistory = shareHistory;
			_toaster = toaster;
		}

		CancellationTokenSource _cancelTokenForOutput;

		/// <summary>
		/// The host starts a share by the output's id; an id no installed output has does nothing.
		/// </summary>
		async void IOutputterInterop.OutputAsync(string id, DocumentInfo docInfo)
		{
			// Matching here is case-sensitive.
			var output = _featureProvider.GetModules<ObsaDexOutput>().FirstOrDefault(x => x.Id == id);
			if (output != null)
			{
				await OutputAsync(output, docInfo);
			}
		}

		public async Task OutputAsync(ObsaDexOutput output, DocumentInfo docInfo)
		{
			if (output.Id == OutputIds.ScreencastId && !_controller.PrepareScreencast())
			{
				return;
			}
			else if (output.Id == OutputIds.RelayId && !_controller.PrepareRelay())
			{
				return;
			}

			// The metadata is null when the document is none of image, animated GIF or video.
			var fileInfo = GetFileMetadata(docInfo);
			var icon = ObsaDexOutputUtils.GetIconForOutput(output);
			_sharingState.ActiveOutputIcon = icon;
			// Must run before the module is called, because it creates the cancellation source
			// whose token is passed below.
			StartOutputProgress(output.Name, output.CanReportProgress, output.CanCancel);
			_controller.TrackOutput(output.Id);

			// Stays a default result when the threading mode matches no case.
			OutputResultInfo result = new OutputResultInfo();

			try
			{
				try
				{
					switch (output.ThreadingMode)
					{
						case OutputThreadingMode.SameThread:
							// SameThread blocks the caller until the module returns; only the
							// first result is kept, since one file is passed.
							result = (output.TryOutput(new List<FileMetadata> { fileInfo }, this, _cancelTokenForOutput.Token)).FirstOrDefault();
							break;

						// NewThread runs the module on a new STA thread and waits on it with Join
						// inside a pool task, so the awaiting caller's thread is not held.
						case OutputThreadingMode.NewThread:
							var thread = new Thread(() =>
							{
								result = (output.TryOutput(new List<FileMetadata> { fileInfo }, this, _cancelTokenForOutput.Token)).FirstOrDefault();
							});

							thread.SetApartmentState(ApartmentState.STA);
							thread.Start();

							await Task.Factory.StartNew(() => thread.Join());
							break;

						case OutputThreadingMode.AsyncCall:
							result = (await output.TryOutputAsync(new List<FileMetadata> { fileInfo }, this, _cancelTokenForOutput.Token))
								.FirstOrDefault();
							break;

						default:
							break;
					}
				}
				finally
				{
					// The lock matches ForceCleanupAfterOutput, which an output may call from its own
					// thread; the flag resets after every share, so it never reaches a later one.
					lock (_forceFileCleanupLock)
					{
						// Clean up local file after intial output action
						if ((docInfo.ShouldCleanupFile || _forceFileCleanup) && File.Exists(docInfo.FilePath))
						{
							FileUtils.FileDeleteIgnoreError(docInfo.FilePath);
						}
						_forceFileCleanup = false;
					}
				}

				// Handle OutputResult
				if (result.Result == OutputResult.Success)
				{
					if (result.ClipboardData != null)
					{
						// copy: true keeps the data on the clipboard after this process exits;
						// setting it is retried twice, 200 ms apart.
						System.Windows.Forms.Clipboard.SetDataObject(result.ClipboardData, copy: true, retryTimes: 2, retryDelay: 200);
					}

					if (!string.IsNullOrEmpty(result.OutputLocation))
					{
						// A share event is recorded only when the module reports where the output
						// went.
						_shareHistory.AddShareEvent(
							documentName: docInfo.DocumentName,
							destinationName: output.Name,
							destinationLink: result.OutputLocation,
							documentHBitmap: docInfo.ThumbnailHandle);
					}

					if (!string.IsNullOrEmpty(result.Message))
					{
						_toaster.ShowToaster(
							title: output.Name,
							body: result.Message,
							icon: icon,
							clipboardStr: result.OutputLocation,
							viewOutputAction: result.OpenOutputDestinationAction);
					}
				}
				else if (result.Result == OutputResult.Failure)
				{
					if (!string.IsNullOrEmpty(result.Message))
					{
						// Failures show the module's message in a message box; a failure with no
						// message is silent.
						MessageBox.Show(result.Message, Resources.IDS_ERROR_TITLE);
					}
				}
			}
			finally
			{
				// Cleanup thumbnail
				if (docInfo.ThumbnailHandle != IntPtr.Zero)
				{
					// Sits in the outer finally, so the bitmap handle is freed and progress ends
					// even when the module throws.
					GDI32.DeleteObject(docInfo.ThumbnailHandle);
				}

				FinishOutputProgress();
			}
		}

		/// <summary>
		/// An output may call this from any thread; OutputAsync reads and clears the flag under the
		/// same lock.
		/// </summary>
		public void ForceCleanupAfterOutput()
		{
			lock (_forceFileCleanupLock)
			{
				_forceFileCleanup = true;
			}
		}

		public void CancelOutput()
		{
			// Cancels only while a running output allows it; the progress dialog's cancel action
			// also calls this.
			if (_sharingState.CanCancelOutput && _sharingState.OutputInProgress)
			{
				_cancelTokenForOutput?.Cancel();
			}
		}

		/// <summary>
		/// Later checks overwrite earlier ones, so a document flagged as both image and animated
		/// GIF becomes AnimatedGifMetadata, and a video flag wins over both.
		/// </summary>
		private static FileMetadata GetFileMetadata(DocumentInfo docInfo)
		{
			FileMetadata fileInfo = null;
			if (docInfo.IsImage)
			{
				fileInfo = new ImageMetadata(
					fileLocation: docInfo.FilePath,
					fileSize: docInfo.FileSize,
					dimensions: docInfo.Dimensions,
					fileFormat: FileFormatUtils.GetFileFormatFromExtension(Path.GetExtension(docInfo.FilePath)));
			}

			// Note that IsAnimatedGif is parsed before IsVideo to prevent video conversations between the 2 formats
			if (docInfo.IsAnimatedGif)
			{
				fileInfo = new AnimatedGifMetadata(
					fileLocation: docInfo.FilePath,
					fileSize: docInfo.FileSize,
					dimensions: docInfo.Dimensions);
			}

			if (docInfo.IsVideo)
			{
				// Video is always described as MP4, whatever the file's extension.
				fileInfo = new VideoMetadata(
					fileLocation: docInfo.FilePath,
					duration: TimeSpan.FromSeconds(docInfo.DurationInSeconds),
					fileSize: docInfo.FileSize,
					dimensions: docInfo.Dimensions,
					fileFormat: FileFormat.Mp4);
			}

			return fileInfo;
		}

		/// <summary>
		/// set up the progress indicator, if used
		/// </summary>
		/// <param name="outputName">the output's name, shown in the progress dialog</param>
		/// <param name="bIsContinuous">true when the progress percentage will be incremented</param>
		/// <param name="bCanCancel"></param>
		private void StartOutputProgress(string outputName, bool bIsContinuous, bool bCanCancel)
		{
			// Each share gets a new cancellation source, which CancelOutput and Dispose then use.
			_cancelTokenForOutput = new CancellationTokenSource();
			// A module that cannot report progress gets an indeterminate bar.
			_sharingState.ProgressIsIndeterminate = !bIsContinuous;
			_sharingState.CanCancelOutput = bCanCancel;

			_sharingState.OutputProgress = 0;
			_sharingState.OutputInProgress = true;

			if (TaskbarManager.IsPlatformSupported)
			{
				TaskbarManager.Instance.SetProgressState(
					bIsContinuous ? TaskbarProgressBarState.Normal : TaskbarProgressBarState.Indeterminate);
			}

			// The dialog shows only what an output can report or cancel, on the UI thread, owned by
			// the host's window.
			if (bIsContinuous || bCanCancel)
			{
				UtilityMethods.CallOnUIThread(() =>
				{
					_progressDialog = new OutputProgressDialog(outputName, bIsContinuous, bCanCancel, _sharingState, CancelOutput);
					_progressDialog.Show(DependencyContainer.Resolve<ParentHandleProvider>().Handle);
				}, true);
			}

			CommandManager.InvalidateRequerySuggested();
		}

		// Report the progress so the TaskBar item can reflect progress and the ViewModel is updated for the UI.
		public void ReportOutputProgress(int progress, int fileIdx)
		{
			// Reports that arrive after FinishOutputProgress are dropped.
			if (!_sharingState.OutputInProgress)
			{
				return;
			}

			_sharingState.OutputProgress = progress;

			if (TaskbarManager.IsPlatformSupported)
			{
				// The value is treated as a percentage, so 40 shows the taskbar bar at 40 of 100.
				TaskbarManager.Instance.SetProgressValue(progress, 100);
			}
		}

		// Set the progress to be completed and cleanup.
		private void FinishOutputProgress()
		{
			// Clearing this first turns late progress reports and cancel requests into no-ops.
			_sharingState.OutputInProgress = false;

			if (TaskbarManager.IsPlatformSupported)
			{
				TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
			}

			// The person may have closed the dialog already.
			UtilityMethods.CallOnUIThread(() =>
			{
				if (_progressDialog?.IsVisible == true)
				{
					_progressDialog.Close();
				}
			}, true);

			// Asks WPF to re-query command availability now that no output is running.
			CommandManager.InvalidateRequerySuggested();
		}

		public void Dispose()
		{
			// Only the most recent cancellation source is disposed.
			_cancelTokenForOutput?.Dispose();
		}
	}
}
