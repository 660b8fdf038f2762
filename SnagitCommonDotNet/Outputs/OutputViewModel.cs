/*
 * Holds one output's display data, options and update state for binding. There are three
 * constructors: one for the shared None entry, one for built-in outputs given an icon handle, and
 * one for loaded modules read from an ObsaDexOutput. Only the module constructor keeps the module,
 * which Menu reads from. The uninstall and update state raise change notifications, while the
 * commands are set afterwards by their owner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Input;

using ObsaDex.ExtensibilityFramework.Outputs;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;
using SnagitCommonDotNet.Outputs.Updater;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNetRes;

namespace SnagitCommonDotNet.Outputs
{
	/// <summary>
	/// This class represents information about an output.
	/// Outputs that are built inside Snagit (Email, Clipboard, and Program) are created with this.
	/// Outputs that developers create, create an OutputViewModel to hold the information they provide and to contain the state of the output.
	/// </summary>
	public class OutputViewModel : ViewModelBase, IOutputUpdateInfo
	{
		/// <summary>
		/// Shared placeholder with id "0" that GetOutputVmById and IdSupportsDocType treat
		/// specially; it has no Options.
		/// </summary>
		public static readonly OutputViewModel None = new OutputViewModel();

		readonly ObsaDexOutput _output;

		bool _isPendingUninstall;
		Version _latestAvailableVersion;
		UpdateState _currentUpdateState;

		private OutputViewModel()
		{
			this.Id = "0";
			this.Title = Resources.OutputNoneTitle;
			this.ShareTypes = DocumentShareType.ImageAndVideoShareType;
		}

		/// <summary>
		/// This is used to create OutputViewModels for the built-in outputs
		/// </summary>
		public OutputViewModel(string id, string title, string description, IntPtr iconHandle, DocumentShareType shareTypes)
		{
			this.IsBuiltIn = true;
			this.Id = id;
			this.Title = title;
			this.Description = description;
			// The bitmap is built from the icon handle here, and LoadBuiltInOutput destroys that
			// handle after this constructor returns.
			this.IconBitmap = Imaging.CreateBitmapSourceFromHIcon(
				iconHandle,
				System.Windows.Int32Rect.Empty,
				BitmapSizeOptions.FromEmptyOptions());
			this.ShareTypes = shareTypes;
			// Clipboard, email and program get their own option types, which the registry methods
			// in OutputManager cast to; every other built-in id gets the base type.
			switch (id)
			{
				case OutputIds.ClipboardId:
					this.Options = new ClipboardOptionsViewModel();
					break;
				case OutputIds.EmailId:
					this.Options = new EmailOptionsViewModel();
					break;
				case OutputIds.ProgramId:
					this.Options = new ProgramOutputOptionsViewModel();
					break;
				default:
					this.Options = new OutputOptionsViewModel();
					break;
			}
		}

		/// <summary>
		/// This is used to create OutputViewModels for the outputs with a populated ObsaDexOutput.
		/// </summary>
		/// <param name="output"></param>
		public OutputViewModel(ObsaDexOutput output)
		{
			_output = output;

			this.Description = output.Description;
			this.Id = output.Id;
			this.Title = output.Name;
			// For modules, Options stays null and IsBuiltIn stays false; HasOptions drives the
			// can-execute of the ShowOptions command.
			this.HasOptions = output.CanShowOptions;
			this.CurrentVersion = output.Version;
			this.IconBitmap = ObsaDexOutputUtils.GetIconForOutput(output);
			this.HasMenu = output.HasMenu;
			// ShareTypes starts with no flags and gains one per supported kind, so a module
			// supporting images and videos gets both the image and video bits.
			if (output.SupportsVideos)
			{
				this.ShareTypes |= DocumentShareType.VideoShareType;
			}
			if (output.SupportsAnimatedGifs)
			{
				this.ShareTypes |= DocumentShareType.AnimatedImageShareType;
			}
			if (output.SupportsImages)
			{
				this.ShareTypes |= DocumentShareType.ImageShareType;
			}
		}

		public IEnumerable<IOutputMenuItem> Menu
		{
			get
			{
				return _output.GetMenu();
			}
		}

		public bool IsBuiltIn { get; }
		public BitmapSource IconBitmap { get; }
		public bool HasMenu { get; }
		public bool HasOptions { get; }
		public string Title { get; }
		public string Description { get; }
		public string Id { get; }
		public DocumentShareType ShareTypes { get; }
		public OutputOptionsViewModel Options { get; }

		/// <summary>
		/// Set from the installer's result by the uninstall command; the setter notifies bindings.
		/// </summary>
		public bool IsPendingUninstall
		{
			get { return _isPendingUninstall; }
			set { SetProperty(ref _isPendingUninstall, value, nameof(IsPendingUninstall)); }
		}

		public Version CurrentVersion { get; }

		/// <summary>
		/// These settable values notify bindings when changed, unlike the get-only properties fixed
		/// at construction.
		/// </summary>
		public Version LatestAvailableVersion
		{
			get { return _latestAvailableVersion; }
			set { SetProperty(ref _latestAvailableVersion, value, nameof(LatestAvailableVersion)); }
		}

		public UpdateState CurrentUpdateState
		{
			get { return _currentUpdateState; }
			set { SetProperty(ref _currentUpdateState, value, nameof(CurrentUpdateState)); }
		}

		/// <summary>
		/// OutputManager assigns these for module outputs after construction.
		/// </summary>
		public ICommand ShowOptionsCommand { get; set; }
		public ICommand UninstallOutputCommand { get; set; }
		public ICommand UpdateOutputCommand { get; set; }
	}
}
