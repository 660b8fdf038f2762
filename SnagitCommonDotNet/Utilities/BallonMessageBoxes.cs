/*
 * Builds modal balloon-style message boxes in WPF from one shared window and view model.
 * CustomMessageBox creates a CustomMessageBoxVm as its DataContext and fills in the title, the
 * message and an optional icon image. It exposes the model's button collection and check-box flags
 * through pass-through properties. Subclasses add fixed buttons in their constructors, and each
 * button's command sets DialogResult where needed and then closes the window. The tech-support
 * link goes through NavigateToUrlCommand, which hands the stored redirect to an IRedirect resolved
 * from the dependency container.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;
using static ObsaDex.DependencyInjection.Dependency;
using System.Collections.ObjectModel;

namespace SnagitCommonDotNet.Utilities
{
    /// <summary>
    /// Bindable state for the window; every setter goes through SetProperty from ViewModelBase.
    /// </summary>
    public class CustomMessageBoxVm : ViewModelBase
    {
        private string _title;
        private string _techSupportRedirect;
        private string _message;
        private ImageSource _image;
        private bool _enableDontShowAgain;
        private bool _dontShowAgainChecked;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string TechSupportRedirect
        {
            get { return _techSupportRedirect; }
            set { SetProperty(ref _techSupportRedirect, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public ImageSource Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        /// <summary>
        ///     Controls whether or not the Don't Show Again check box appears in the ballon message box.
        /// </summary>
        public bool EnableDontShowAgainCheck
        {
            get { return _enableDontShowAgain; }
            set { SetProperty(ref _enableDontShowAgain, value); }
        }

        /// <summary>
        ///     If <see cref="EnableDontShowAgainCheck" /> is true, that indicates whether or not to check the box by default.
        /// </summary>
        public bool DontShowAgainChecked
        {
            get { return _dontShowAgainChecked; }
            set { SetProperty(ref _dontShowAgainChecked, value); }
        }

        /// <summary>
        /// Buttons is created here and has a private setter, so the collection exists from
        /// construction and is never replaced; callers only add to it.
        /// </summary>
        public CustomMessageBoxVm()
        {
            Buttons = new ObservableCollection<ButtonVm>();
        }

        private ICommand _navigateToUrlCommand;

        public ICommand NavigateToUrlCommand
        {
            // The RelayCommand is built on first read and cached in the field, so every reader
            // gets the same instance.
            get { return _navigateToUrlCommand ?? (_navigateToUrlCommand = new RelayCommand(NavigateToUrl)); }
        }

        public ObservableCollection<ButtonVm> Buttons { get; private set; }

        public void NavigateToUrl()
        {            
            // A null or empty redirect does nothing. Otherwise the container is asked for an
            // IRedirect, and the null-conditional call skips the launch when that yields null.
            if(!string.IsNullOrEmpty(TechSupportRedirect))
            {
                DependencyContainer.Resolve<IRedirect>()?.LaunchRedirect(this.TechSupportRedirect);
            }
        } 
    }


    /// <summary>
    ///     Custom balloon message box
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Passes a null icon, so the three-argument constructor leaves Image unset.
        /// </summary>
        public CustomMessageBox(string message, string title) : this(message, title, null)
        {}

        public CustomMessageBox(string message, string title, Icon icon, string techSupportRedirect)
            : this(message, title, icon)
        {
            // Runs after the chained constructor, which has already created the view model this
            // writes into.
            ViewModel.TechSupportRedirect = techSupportRedirect;
        }

        public CustomMessageBox(string message, string title, Icon icon)
        {
            InitializeComponent();

            // This assignment must come before any ViewModel access, because ViewModel is a cast
            // of DataContext and is null until then, or if DataContext is later replaced with
            // another type.
            DataContext = new CustomMessageBoxVm();

            ViewModel.Title = title;
            ViewModel.Message = message;

            if (null != icon)
            {
                using (var bitmap = icon.ToBitmap())
                {
                    // GetHbitmap allocates a GDI bitmap that the caller has to free. The
                    // BitmapSource is built from it first, then DeleteObject releases the handle,
                    // while the using block disposes the managed Bitmap.
                    var hBitmap = bitmap.GetHbitmap();
                    ViewModel.Image = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero,
                        Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    NativeMethods.DeleteObject(hBitmap);
                }
            }
        }

        public void AddButton(ButtonVm button)
        {
            // Appends to the view model's collection, so buttons added here follow any that a
            // subclass constructor already added, in call order.
            ViewModel.Buttons.Add(button);
        }

        public bool EnableDontShowAgainCheck
        {
            get { return ViewModel.EnableDontShowAgainCheck; }
            set { ViewModel.EnableDontShowAgainCheck = value; }
        }

        public bool DontShowAgainChecked
        {
            get { return ViewModel.DontShowAgainChecked; }
            set { ViewModel.DontShowAgainChecked = value; }
        }

        public ImageSource IconImageSource
        {
            get { return ViewModel.Image; }
            set { ViewModel.Image = value; }
        }

        protected CustomMessageBoxVm ViewModel
        {
            get { return DataContext as CustomMessageBoxVm; }
        }
    }

    public class YesNoMessageBox : CustomMessageBox
    {
        public YesNoMessageBox(string message, string title)
            : base(message, title)
        {
            // Yes is marked default and No is marked cancel, and the choice comes back through
            // DialogResult. WPF throws InvalidOperationException when DialogResult is set on a
            // window not opened with ShowDialog, so this box has to be shown modally.
            ViewModel.Buttons.Add(new ButtonVm
            {
                Text = SnagitCommonDotNetRes.Resources.ButtonYes,
                IsCancel = false,
                IsDefault = true,
                ClickedCommand = new RelayCommand(() =>
                {
                    DialogResult = true;
                    Close();
                })
            });

            ViewModel.Buttons.Add(new ButtonVm
            {
                Text = SnagitCommonDotNetRes.Resources.ButtonNo,
                IsCancel = true,
                IsDefault = false,
                ClickedCommand = new RelayCommand(() =>
                {
                    DialogResult = false;
                    Close();
                })
            });
        }
    }

    public class OkMessageBox : CustomMessageBox
    {
        public OkMessageBox(string message, string title)
            : base(message, title)
        {
            // The single button only closes the window without setting DialogResult, so ShowDialog
            // returns false both for OK and for the window's close button.
            ViewModel.Buttons.Add(new ButtonVm
            {
                Text = SnagitCommonDotNetRes.Resources.ButtonOk,
                IsCancel = false,
                IsDefault = true,
                ClickedCommand = new RelayCommand(() =>
                {
                    Close();
                })
            });
        }
    }

    /// <summary>
    /// Enter and Escape both select the No button, because it is the default and the cancel
    /// button; a caller can only tell Yes from No by the DialogResult.
    /// </summary>
    public class DeleteConfirmationMessageBox : CustomMessageBox
    {
        public DeleteConfirmationMessageBox(string message, string title)
            : base(message, title)
        {
            // Yes is neither default nor cancel, so only a direct click on it sets DialogResult to
            // true.
            ViewModel.Buttons.Add(new ButtonVm
            {
                Text = SnagitCommonDotNetRes.Resources.DeleteFileDialogYes,
                IsCancel = false,
                IsDefault = false,
                ClickedCommand = new RelayCommand(() =>
                {
                    DialogResult = true;
                    Close();
                })
            });

            ViewModel.Buttons.Add(new ButtonVm
            {
                Text = SnagitCommonDotNetRes.Resources.DeleteFileDialogNo,
                IsCancel = true,
                IsDefault = true,
                ClickedCommand = new RelayCommand(() =>
                {
                    DialogResult = false;
                    Close();
                })
            });
        }
    }
}
