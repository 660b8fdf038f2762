using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SnagitCommonDotNet.Utilities;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;

namespace SnagitCommonDotNet.About
{
    public class AboutDialogViewModel : ViewModelBase, IAboutDialog
    {
        #region Member Variables
        /// <summary>
        /// Supplies all text, mode flags and click handling. The constructor and
        /// UpdateLicenseInformation call it without a null check, so it must be non-null.
        /// </summary>
        private readonly IAboutDialogController _controller = null;

        private bool _isRegistered = false;
        private string _licenseInfo = null;
        private string _versionDisplay = null;
        private string _copyrightDisplay = null;
        private string _organizationDisplay = null;
        private ImageSource _largeIconSource;
        private ImageSource _logoSource;
        private ImageSource _abbyyCreditSource;

        /// <summary>
        /// Each command is created on the first read of its property and cached here, so bindings
        /// always receive the same object.
        /// </summary>
        private RelayCommand<Window> _onCreditsCommand = null;
        private RelayCommand<Window> _onSupportCommand = null;
        private RelayCommand _onPrivacyPolicyCommand = null;
        private RelayCommand<IntPtr> _showAboutDialogCommand = null;
        private RelayCommand<Window> _onDetailedBuildInfoCommand = null;
        #endregion


        #region Constructor
        public AboutDialogViewModel(IAboutDialogController controller)
        {
            _controller = controller;

            VersionDisplay = controller.GetVersionString();
            CopyrightDisplay = controller.GetCopyrightString();
        }
        #endregion


        #region IAboutDialog members

        /// <summary>
        /// Overload taking a native parent handle; it is the one IAboutDialog exposes and
        /// ShowAboutDialogCommand invokes, and it otherwise matches the Window overload.
        /// </summary>
        public void ShowAboutDialog(IntPtr parentHandle)
        {
            // Must run before the window is created so that the first binding pass already sees
            // the current license text and images.
            UpdateLicenseInformation();

            // Show the dialog
            new AboutDialog { DataContext = this }.ShowDialog(parentHandle);
        }

        public void ShowAboutDialog(Window parent)
        {
            UpdateLicenseInformation();

            // Show the dialog
            new AboutDialog { DataContext = this }.ShowDialog(parent);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get or set a value indicating if the application is registered. A false value
        /// indicates that the application is not registered.
        /// </summary>
        public bool IsRegistered
        {
            get { return _isRegistered; }
            set
            {
                SetProperty(ref _isRegistered, value);
            }
        }

        /// <summary>
        /// Get or set a value indicating the license information.
        /// </summary>
        public string LicenseInfo
        {
            get { return _licenseInfo; }
            set
            {
                SetProperty(ref _licenseInfo, value);
            }
        }

        /// <summary>
        /// Get or set a value indicating the version information.
        /// </summary>
        public string VersionDisplay
        {
            get { return _versionDisplay; }
            set
            {
                SetProperty(ref _versionDisplay, value);
            }
        }

        /// <summary>
        /// Get or set a value indicating the copyright information.
        /// </summary>
        public string CopyrightDisplay
        {
            get { return _copyrightDisplay; }
            set
            {
                SetProperty(ref _copyrightDisplay, value);
            }
        }

        /// <summary>
        /// Get or set a value indicating the organization for which the app is licensed.
        /// </summary>
        public string OrganizationDisplay
        {
            get { return _organizationDisplay; }
            set
            {
                SetProperty(ref _organizationDisplay, value);
            }
        }

        /// <summary>
        /// Get or set the image to display as the large icon.
        /// </summary>
        public ImageSource LargeIconSource
        {
            get { return _largeIconSource; }
            set { SetProperty(ref _largeIconSource, value); }
        }

        /// <summary>
        /// Get or set a value indicating the logo displayed in the dialog.
        /// </summary>
        public ImageSource LogoSource
        {
            get { return _logoSource; }
            set { SetProperty(ref _logoSource, value); }
        }

        /// <summary>
        /// Get or set a value indicating the ABBYY credit source displayed in the dialog.
        /// </summary>
        public ImageSource AbbyyCreditSource
        {
            get { return _abbyyCreditSource; }
            set { SetProperty(ref _abbyyCreditSource, value); }
        }
        #endregion

        #region Commands

        public RelayCommand<Window> OnCreditsCommand
        {
            get
            {
                return _onCreditsCommand ??
                       (_onCreditsCommand = new RelayCommand<Window>((window) =>
                       {
                           // WindowInteropHelper yields the native handle of the window given as
                           // the command parameter, which the controller receives as its
                           // parentHandle argument.
                           _controller?.OnCredits(new WindowInteropHelper(window).Handle);
                       }));
            }
        }

        public RelayCommand<Window> OnSupportCommand
        {
            get
            {
                return _onSupportCommand ??
                       (_onSupportCommand = new RelayCommand<Window>((window) =>
                       {
                           _controller?.OnSupport(new WindowInteropHelper(window).Handle);
                       }));
            }
        }

        public RelayCommand OnPrivacyPolicyCommand
        {
            get
            {
                return _onPrivacyPolicyCommand ??
                       (_onPrivacyPolicyCommand = new RelayCommand(() =>
                       {
                           _controller?.OnPrivacyPolicy();
                       }));
            }
        }

        public RelayCommand<IntPtr> ShowAboutDialogCommand
        {
            get
            {
                // The method group binds to the IntPtr overload of ShowAboutDialog, because the
                // command's parameter type is IntPtr.
                return _showAboutDialogCommand ??
                       (_showAboutDialogCommand = new RelayCommand<IntPtr>(ShowAboutDialog));
            }
        }

        public RelayCommand<Window> OnDetailedBuildInfoCommand
        {
            get
            {
                return _onDetailedBuildInfoCommand ??
                       (_onDetailedBuildInfoCommand = new RelayCommand<Window>((window) =>
                       {
                           // Hidden gesture: the command does nothing unless a Ctrl key and a
                           // Shift key, on either side, are both down when it executes. For
                           // example, Ctrl+Shift+click calls OnDetailedBuildInfo, while Ctrl+click
                           // alone is ignored.
                           if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                           {
                               if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                               {
                                   _controller?.OnDetailedBuildInfo(new WindowInteropHelper(window).Handle);
                               }
                           }
                       }));
            }
        }
        #endregion
        #region Helper methods
        /// <summary>
        /// Refreshes license text, organization and the three images from the controller; it is
        /// called before every show.
        /// </summary>
        private void UpdateLicenseInformation()
        {
            var lt = _controller.GetLicenseType();

            Uri logoUri;
            // Academic licenses show the licensed organization instead of a license message and
            // leave LicenseInfo as it was. The other branch likewise leaves OrganizationDisplay
            // untouched.
            if (lt == LicenseType.LicenseAcademic)
            {
                OrganizationDisplay = _controller.GetOrganizationString();
                logoUri =
                    new Uri("pack://application:,,,/SnagitCommonDotNetRes;component/Images/SnagItAboutLogo_academic.png");
            }
            else
            {
                // Maps each remaining license type to its resource string. The Academic entry is
                // never read here because that type takes the branch above, and a value outside
                // these four keys would make the indexer below throw KeyNotFoundException.
                Dictionary<LicenseType, string> licenseLookup = new Dictionary<LicenseType, string>
                {
                    { LicenseType.LicenseSingleUser, SnagitCommonDotNetRes.Resources.AboutDlgLicensedCopyMessage },
                    { LicenseType.LicenseMultiUser, SnagitCommonDotNetRes.Resources.AboutMultiUserLicense },
                    { LicenseType.LicenseEval, SnagitCommonDotNetRes.Resources.AboutUnregisterdVersion },
                    { LicenseType.LicenseAcademic, null }
                };

                // Beta mode overrides the license text for any license type; for example, a beta
                // build with an Eval license shows the beta message, not the unregistered one.
                if (_controller.IsBetaMode())
                {
                    LicenseInfo = SnagitCommonDotNetRes.Resources.AboutBetaVersion;
                }
                else
                { 
                    LicenseInfo = licenseLookup[lt];
                }

                logoUri =
                    new Uri("pack://application:,,,/SnagitCommonDotNetRes;component/Images/SnagItAboutLogo.png");
            }

            // Checked after the license branches, so when the controller reports Dranetro mode its
            // logo replaces both the academic and the standard logo.
            var isDranetro = _controller.IsDranetroMode();
            if (isDranetro)
            {
                logoUri =
                       new Uri(
                           "pack://application:,,,/SnagitCommonDotNetRes;component/Images/SnagItAboutLogo_Dranetro.png");
            }

            // BitmapImage needs UriSource set between BeginInit and EndInit, and EndInit applies
            // it. The pack URI points at an image embedded in the SnagitCommonDotNetRes assembly.
            var logoImage = new BitmapImage();
            logoImage.BeginInit();
            logoImage.UriSource = logoUri;
            logoImage.EndInit();
            LogoSource = logoImage;

            // The large icon and the credit image below use fixed paths and do not depend on
            // license type or modes.
            var largeIcon = new BitmapImage();
            largeIcon.BeginInit();
            largeIcon.UriSource = new Uri("pack://application:,,,/SnagitCommonDotNetRes;component/Images/Snagit_About.png");
            largeIcon.EndInit();
            
            LargeIconSource = largeIcon;

            var abbyyCreditImage = new BitmapImage();
            abbyyCreditImage.BeginInit();
            abbyyCreditImage.UriSource = new Uri("pack://application:,,,/SnagitCommonDotNetRes;component/Images/AbbyyCreditImage.png");
            abbyyCreditImage.EndInit();
            AbbyyCreditSource = abbyyCreditImage;
        }
        #endregion
    }
}
