/*
 * Keeps the list of available outputs as view models and answers queries about them by id.
 * Built-in outputs arrive through LoadBuiltInOutput. LoadInstalledOutputs finds installed modules
 * by asking the resolver to scan each install subfolder, and the resolver's OutputsResolved event
 * then adds view models with options, uninstall and update commands. Both paths skip ids already
 * listed and then notify the view model. The remaining methods look up entries in
 * ViewModel.Outputs or among the feature provider's modules, and move the email and clipboard
 * option flags between the view models and the registry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using WPFCommonViewModel.Command;

using SnagitCommonDotNet.Outputs.Resolver;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNet.Utilities;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.Outputs.Updater;

using ObsaDex.ExtensibilityFramework.Outputs;
using ObsaDex.ExtensibilityFramework.Composition;

namespace SnagitCommonDotNet.Outputs
{
	public class OutputManager : IOutputManager, IOutputManagerInterop
	{
		private readonly IOutputController _controller;
		private readonly Resolver.IFeatureResolver _resolver;
		private readonly ISnagitPaths _snagitPaths;
		private readonly IFeatureProvider _featureProvider;
		private readonly IOutputInstaller _outputInstaller;
		private readonly Updater.IOutputUpdater _outputUpdater;
		private readonly Registry.IRegistryConfig _registry;

		public OutputsViewModel ViewModel { get; }

		public OutputManager(
			IOutputController controller,
			Resolver.IFeatureResolver resolver,
			ISnagitPaths snagitPaths,
			IFeatureProvider featureProvider,
			IOutputInstaller outputInstaller,
			Updater.IOutputUpdater outputUpdater,
			Registry.IRegistryConfig registry,
			IDirectory directory)
		{
			_controller = controller;
			_resolver = resolver;
			_snagitPaths = snagitPaths;
			_featureProvider = featureProvider;
			_outputInstaller = outputInstaller;
			_outputUpdater = outputUpdater;
			_registry = registry;

			string outputInstallDir = _snagitPaths.OutputInstallDirectory;
			// The install folder is created before its writability is checked, so the check and
			// the later scans see an existing folder.
			directory.CreateDirectoryIfItDoesntExists(outputInstallDir);

			// Editing is allowed only when the folder is writable, the updater can update and the
			// registry allows the output manager; the update-check command is enabled by that same
			// flag, and its task is not awaited.
			ViewModel = new OutputsViewModel
			{
				CanEditOutputs =
					directory.CanWriteToDirectory(outputInstallDir)
					&& _outputUpdater.CanUpdateOutputs()
					&& _registry.GetValue(BoolItem.AllowOutputManager),

				CheckForOutputUpdates = new RelayCommand(
					() => { _ = _outputUpdater.CheckForOutputUpdatesAsync(ViewModel.Outputs); },
					() => { return ViewModel.CanEditOutputs; })
			};

			// Subscribed only after ViewModel is set, because the handler adds to
			// ViewModel.Outputs.
			_resolver.OutputsResolved += OnOutputsResolved;
		}

		/// <summary>
		/// Sort keys for LoadInstalledOutputs: an id's position in this list is its rank, so FileId
		/// gets key 0 and sorts first.
		/// </summary>
		private static readonly List<string> DefaultOutputOrder = new List<string>
		{
			// Built-in Outputs
			OutputIds.FileId,
			OutputIds.EmailId,
			OutputIds.FtpId,
			OutputIds.ProgramId,
			OutputIds.ClipboardId,
			OutputIds.PrintId,
			//SendTo handled seperately

			// First party outputs (C++ + .Net)
			OutputIds.WordId,
			OutputIds.PowerpointId,
			OutputIds.ExcelId,
			OutputIds.Onenote2013Id,
			OutputIds.ScreencastId,
			OutputIds.CamtasiaId,
			OutputIds.RelayId,
			OutputIds.YoutubeId,
			OutputIds.GoogleDriveId,
			OutputIds.DropboxId,
		};

		public void LoadBuiltInOutput(string id, string title, string description, IntPtr iconHandle, DocumentShareType shareTypes)
		{
			UtilityMethods.CallOnUIThread(() =>
			{
				// An id already listed is not added again, but the icon handle is still destroyed
				// below, so callers must not use it after this call.
				if (ViewModel.Outputs.All(y => y.Id != id))
				{
					var outputVm = new OutputViewModel(id, title, description, iconHandle, shareTypes);
					ViewModel.Outputs.Add(outputVm);
					ViewModel.NotifyOutputsUpdated();
				}

				NativeMethods.DestroyIcon(iconHandle);
			}, false);
		}

		/// <summary>
		///     Loads the output modules installed in the
		///     <see cref="ISnagitPaths.OutputInstallDirectory"/> into this view model.
		/// </summary>
		public void LoadInstalledOutputs()
		{
			try
			{
				var outputInstallDir = new DirectoryInfo(_snagitPaths.OutputInstallDirectory);
				// Every subfolder except the pending-install one is handed to the resolver, whose
				// OutputsResolved event adds the outputs it finds.
				var features = outputInstallDir
					.GetDirectories()
					.Where(dir => dir.Name != OutputInstaller.PendingInstallDirectoryName);

				foreach (var dir in features)
				{
					_resolver.ResolveFeaturesInDirectory(dir.FullName);
				}

				// Ids missing from DefaultOutputOrder get key 16, the list's length, so they
				// follow all 16 listed ids; EmailId, for example, gets key 1 and sorts after
				// FileId.
				ViewModel.Outputs.Sort(item =>
				{
					var index = DefaultOutputOrder.IndexOf(item.Id);
					return index == -1 ? DefaultOutputOrder.Count : index;
				});

				ViewModel.NotifyOutputsUpdated();
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		/// <summary>
		/// Runs on the UI thread; each new id gets a view model whose commands capture that same
		/// view model, and ids already listed are skipped.
		/// </summary>
		private void OnOutputsResolved(object sender, OutputsResolvedEventArgs args)
		{
			UtilityMethods.CallOnUIThread(() =>
			{
				foreach (ObsaDexOutput output in args.Outputs)
				{
					if (ViewModel.Outputs.All(y => y.Id != output.Id))
					{
						var outputVm = new OutputViewModel(output);
						outputVm.ShowOptionsCommand = new RelayCommand(
							() => { ShowOutputOptions(outputVm.Id); },
							() => { return outputVm.HasOptions; });

						// IsPendingUninstall takes the installer's return value, so the entry
						// shows as pending only when the uninstall call reports it.
						outputVm.UninstallOutputCommand = new RelayCommand(
							() => { outputVm.IsPendingUninstall = _outputInstaller.UninstallOutput(outputVm.Id, true); });

						// The update task is started and not awaited; the updater works directly
						// on the view model passed in.
						outputVm.UpdateOutputCommand = new RelayCommand(
#pragma warning disable CA2012 // Don't return the Task.
							() => { _ = _outputUpdater.UpdateOutputAsync(outputVm); });
#pragma warning restore CA2012

						ViewModel.Outputs.Add(outputVm);
					}
				}

				ViewModel.NotifyOutputsUpdated();
			}, true);
		}

		public string GetNameById(string id)
		{
			OutputViewModel outputVm = GetOutputVmById(id);
			return outputVm?.Title;
		}

		/// <summary>
		/// Id "0" maps to the shared None entry; other ids match ignoring case, and an unknown id
		/// yields null.
		/// </summary>
		public OutputViewModel GetOutputVmById(string id)
		{
			if (id == OutputViewModel.None.Id)
			{
				return OutputViewModel.None;
			}
			return ViewModel.Outputs.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.OrdinalIgnoreCase));
		}

		private void ShowOutputOptions(string id)
		{
			//Prepare metadata and button configuration
			if (id == OutputIds.ScreencastId && !_controller.PrepareScreencast())
			{
				return;
			}
			else if (id == OutputIds.RelayId && !_controller.PrepareRelay())
			{
				return;
			}

			// Options come from the loaded module with the exact id, and only after the screencast
			// and relay preparation above succeeds; any exception from showing them is swallowed.
			var output = _featureProvider.GetModules<ObsaDexOutput>()?.FirstOrDefault(x => x.Id == id);
			//FirstParty outputs may not be instantiated
			try
			{
				output.ShowOptions();
			}
			catch
			{
				//Just silence the Exceptions for now.
			}
		}

		public bool IdSupportsDocType(string id, DocumentShareType docType)
		{
			// The None id supports every document type; any other id must be listed with a
			// ShareTypes value that contains all bits of docType.
			return id == OutputViewModel.None.Id ||
				ViewModel.Outputs.Any(output => output.Id == id && output.ShareTypes.HasFlag(docType));
		}

		public void RefreshRegistryOutputOptions()
		{
			// Copies the two email flags and the clipboard flag from the registry into the
			// built-in option view models; CommitRegistryOutputOptions writes the same three
			// values back.
			OutputViewModel emailOutputVm = GetOutputVmById(OutputIds.EmailId);
			(emailOutputVm.Options as EmailOptionsViewModel).PasteAsHTML =
				_registry.GetValue(BoolItem.EmailOutputOptionsUseHtml);
			(emailOutputVm.Options as EmailOptionsViewModel).EmbedImagesInEmail =
				_registry.GetValue(BoolItem.EmailOutputOptionEmbedImages);

			OutputViewModel clipboardVm = GetOutputVmById(OutputIds.ClipboardId);
			(clipboardVm.Options as ClipboardOptionsViewModel).PreventClipboardTransparency =
				_registry.GetValue(BoolItem.ClipboardOutputOptionPreventTransparency);
		}

		public void CommitRegistryOutputOptions()
		{
			OutputViewModel emailOutputVm = GetOutputVmById(OutputIds.EmailId);
			_registry.SetValue(BoolItem.EmailOutputOptionsUseHtml,
				(emailOutputVm.Options as EmailOptionsViewModel).PasteAsHTML);
			_registry.SetValue(BoolItem.EmailOutputOptionEmbedImages,
				(emailOutputVm.Options as EmailOptionsViewModel).EmbedImagesInEmail);

			OutputViewModel clipboardVm = GetOutputVmById(OutputIds.ClipboardId);
			_registry.SetValue(BoolItem.ClipboardOutputOptionPreventTransparency,
				(clipboardVm.Options as ClipboardOptionsViewModel).PreventClipboardTransparency);
		}

		public StringListContainer GetSupportedImageExtensions(string outputId)
		{
			// The module is matched ignoring case; a missing module, no format list or no image
			// support gives an empty container.
			var output = _featureProvider.GetModules<ObsaDexOutput>()?.FirstOrDefault(x => string.Equals(x.Id, outputId, StringComparison.OrdinalIgnoreCase));

			if (output?.SupportedFileFormats == null || !output.SupportsImages)
			{
				return new StringListContainer();
			}

			var imageFormats = output.SupportedFileFormats.Where(x => x.IsOfType(FileFormatType.Image));

			// Extensions of every image format are flattened into one list, in format order.
			return new StringListContainer() { Values = imageFormats.SelectMany(x => x.GetExtensions()).ToList()};
		}

		public bool IsValidOutputId(string outputId)
		{
			return ViewModel.Outputs.Any(x => string.Equals(x.Id, outputId, StringComparison.OrdinalIgnoreCase));
		}

		public bool CanEditOutputs()
		{
			return ViewModel.CanEditOutputs;
		}

		public string GetOutputTitleById(string id)
		{
			// Unlike GetOutputVmById, this match is case-sensitive and has no special case for the
			// None id.
			var output = ViewModel.Outputs.FirstOrDefault(x => x.Id == id);
			return output?.Title;
		}

		public string GetOutputIconLocationById(string id)
		{
			return ObsaDexOutputUtils.GetIconLocationForOutput(id);
		}
	}
}
