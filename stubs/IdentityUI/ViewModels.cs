// Stand-in for the vendor's Identity UI library: its view models, content provider, helpers and
// strings.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media;
using Identity.Product.UI.Interfaces;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;

namespace Identity.Product.UI.ViewModel
{
    public class ProductViewModel : ViewModelBase
    {
        private string _productName;
        private ImageSource _icon;

        public ProductViewModel(IContentProvider provider = null)
        {
        }

        /// <summary>Applies the product's language to the UI culture.</summary>
        public string Language
        {
            set { WPFCommonControls.Utilities.LangHelper.SetUiCulture(value); }
        }

        public string ProductName
        {
            get { return _productName; }
            set { SetProperty(ref _productName, value); }
        }

        public ImageSource Icon
        {
            get { return _icon; }
            set { SetProperty(ref _icon, value); }
        }
    }

    /// <summary>The person's account as the account window and the sign-in control show it.</summary>
    public class ProfileViewModel : ViewModelBase
    {
        private string _productName;
        private bool _signInMandatory;
        private bool _loading;
        private bool _showLostKey;
        private bool _registered;
        private bool _signedIn;
        private string _displayName;
        private string _emailAddress;
        private string _profilePictureUrl;

        public ProfileViewModel(IAccountController controller, IContentProvider provider)
        {
            SignInCommand = new RelayCommand(controller.SignInToAccountAsync);
            SignOutCommand = new RelayCommand(() =>
            {
                if (controller.SignOutOfAccount())
                    SignedIn = false;
            });
            MyAccountCommand = new RelayCommand(controller.ShowMyAccount);
        }

        public ICommand SignInCommand { get; }
        public ICommand SignOutCommand { get; }
        public ICommand MyAccountCommand { get; }

        public string ProductName { get { return _productName; } set { SetProperty(ref _productName, value); } }
        public bool SignInMandatory { get { return _signInMandatory; } set { SetProperty(ref _signInMandatory, value); } }
        public bool Loading { get { return _loading; } set { SetProperty(ref _loading, value); } }
        public bool ShowLostKey { get { return _showLostKey; } set { SetProperty(ref _showLostKey, value); } }
        public bool Registered { get { return _registered; } set { SetProperty(ref _registered, value); } }
        public bool SignedIn { get { return _signedIn; } set { SetProperty(ref _signedIn, value); } }
        public string DisplayName { get { return _displayName; } set { SetProperty(ref _displayName, value); } }
        public string EmailAddress { get { return _emailAddress; } set { SetProperty(ref _emailAddress, value); } }
        public string ProfilePictureUrl { get { return _profilePictureUrl; } set { SetProperty(ref _profilePictureUrl, value); } }

        public void Update(bool signedIn, string displayName, string emailAddress, string profilePictureUrl)
        {
            SignedIn = signedIn;
            DisplayName = displayName;
            EmailAddress = emailAddress;
            ProfilePictureUrl = profilePictureUrl;
            Loading = false;
        }
    }

    /// <summary>The trial and purchase state of the identity window.</summary>
    public class PurchaseViewModel : ViewModelBase
    {
        private bool _canRegister;
        private int _trialDaysLeft;
        private bool _trialIsExtended;

        public PurchaseViewModel(IProductAction productAction)
        {
            PurchaseCommand = new RelayCommand(productAction.Purchase);
        }

        public ICommand PurchaseCommand { get; }

        public bool CanRegister { get { return _canRegister; } set { SetProperty(ref _canRegister, value); } }
        public int TrialDaysLeft { get { return _trialDaysLeft; } set { SetProperty(ref _trialDaysLeft, value); } }
        public bool TrialIsExtended { get { return _trialIsExtended; } set { SetProperty(ref _trialIsExtended, value); } }
    }

    /// <summary>
    /// The identity window's state: which view it shows (sign in, unlock with a key, register the
    /// key, extended trial) and what the person can do there.
    /// </summary>
    public class IdentityViewModel : ViewModelBase
    {
        public enum ViewState
        {
            SignIn,
            UnlockProduct,
            RegisterSoftwareKey,
            TrialExtended,
        }

        private readonly IContentProvider _provider;
        private bool _signedIn;
        private string _key;
        private string _originalKey;
        private bool _keyRegistered;
        private bool _keyTypeIsSingleUser;
        private bool _userCanRegister;
        private bool _allowKeyPolling;
        private ViewState _currentViewState;

        public IdentityViewModel(IAccountController controller, IContentProvider provider, IProductAction productAction)
        {
            _provider = provider;
            ProductVm = new ProductViewModel(provider);
            ProfileVm = new ProfileViewModel(controller, provider);
            PurchaseVm = new PurchaseViewModel(productAction);
            SignInCommand = new RelayCommand(() =>
            {
                if (ProfileVm.SignInMandatory)
                    controller.SignInToUnlock();
                else
                    controller.SignInToAccountAsync();
            });
            EnterKeyCommand = new RelayCommand(() => controller.UnlockProductRequest(this));
            UnlockCommand = new RelayCommand(() =>
            {
                // "reset" in the key box is the trial-reset hook.
                if (Key == "reset")
                    productAction.TrialReset();
                else
                    controller.UnlockProductFromKey(Key ?? string.Empty);
            });
            RetrieveKeyCommand = new RelayCommand(controller.SignInToRetrieveKey);
            LostKeyCommand = new RelayCommand(productAction.LostKey);
            ExtendTrialCommand = new RelayCommand(() =>
            {
                if (productAction.ExtendTrial())
                    CurrentViewState = ViewState.TrialExtended;
            });
            SubscribeCommand = new RelayCommand(productAction.Subscribe);
            ContactUsCommand = new RelayCommand(productAction.ContactUs);
            GiveFeedbackCommand = new RelayCommand(productAction.GiveFeedback);
            HelpCommand = new RelayCommand(() => Process.Start(provider.GetHelpLink(
                CurrentViewState == ViewState.SignIn ? AssistanceType.SignIn : AssistanceType.SoftwareKey).ToString()));
        }

        public ProductViewModel ProductVm { get; }
        public ProfileViewModel ProfileVm { get; }
        public PurchaseViewModel PurchaseVm { get; }

        public ICommand SignInCommand { get; }
        public ICommand EnterKeyCommand { get; }
        public ICommand UnlockCommand { get; }
        public ICommand RetrieveKeyCommand { get; }
        public ICommand LostKeyCommand { get; }
        public ICommand ExtendTrialCommand { get; }
        public ICommand SubscribeCommand { get; }
        public ICommand ContactUsCommand { get; }
        public ICommand GiveFeedbackCommand { get; }
        public ICommand HelpCommand { get; }

        public bool SignedIn { get { return _signedIn; } set { SetProperty(ref _signedIn, value); } }
        public string Key { get { return _key; } set { SetProperty(ref _key, value); } }
        public string OriginalKey { get { return _originalKey; } set { SetProperty(ref _originalKey, value); } }
        public bool KeyRegistered { get { return _keyRegistered; } set { SetProperty(ref _keyRegistered, value); } }
        public bool KeyTypeIsSingleUser { get { return _keyTypeIsSingleUser; } set { SetProperty(ref _keyTypeIsSingleUser, value); } }
        public bool UserCanRegister { get { return _userCanRegister; } set { SetProperty(ref _userCanRegister, value); } }
        public bool AllowKeyPolling { get { return _allowKeyPolling; } set { SetProperty(ref _allowKeyPolling, value); } }

        public ViewState CurrentViewState
        {
            get { return _currentViewState; }
            set
            {
                if (SetProperty(ref _currentViewState, value))
                    OnPropertyChanged(nameof(Content));
            }
        }

        /// <summary>The headline and text of the current view.</summary>
        public IContent Content => _provider.GetContent((ContentType)CurrentViewState);
    }

    public class ItemSelectionViewModel : ViewModelBase
    {
        private string _title;

        public ObservableCollection<Item> Items { get; set; }
        public ProductViewModel ProductVm { get; } = new ProductViewModel();
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
    }

    public class Item
    {
        public string Name { get; set; }
        public ImageSource Logo { get; set; }
    }

    public class BrandedMessageViewModel : ViewModelBase
    {
        private string _title;
        private string _message;

        public ProductViewModel ProductVm { get; } = new ProductViewModel();
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }
        public string Message { get { return _message; } set { SetProperty(ref _message, value); } }
    }

    public class ContentViewModel : ViewModelBase, IContent
    {
        public string Headline { get; set; }
        public string BodyText { get; set; }
        public ImageSource Image { get; set; }
        public bool ImageAboveHeadline { get; set; }
        public bool SingleUserKey { get; set; }
    }
}

namespace Identity.Product.UI
{
    public static class Helpers
    {
        /// <summary>Copies what the source sets: texts and image when present, and the layout.</summary>
        public static void CopyFrom(ViewModel.ContentViewModel target, IContent source)
        {
            if (source == null)
                return;
            target.Headline = string.IsNullOrEmpty(source.Headline) ? target.Headline : source.Headline;
            target.BodyText = string.IsNullOrEmpty(source.BodyText) ? target.BodyText : source.BodyText;
            target.Image = source.Image ?? target.Image;
            target.ImageAboveHeadline = source.ImageAboveHeadline;
        }
    }
}

namespace Identity.Product.UI.Providers
{
    /// <summary>The texts of the identity windows when the product gives none.</summary>
    public class DefaultContentProvider : IContentProvider
    {
        public IContent GetContent(ContentType contentType)
        {
            switch (contentType)
            {
                case ContentType.UnlockProduct:
                    return new ViewModel.ContentViewModel { Headline = "Unlock", BodyText = "Enter your software key, or sign in to find the keys in your account." };
                case ContentType.RegisterSoftwareKey:
                    return new ViewModel.ContentViewModel { Headline = "Register your key", BodyText = "Your software key is added to your account." };
                case ContentType.TrialExtended:
                    return new ViewModel.ContentViewModel { Headline = "Your trial was extended", BodyText = "Keep trying every feature a little longer." };
                default:
                    return new ViewModel.ContentViewModel { Headline = "Sign in", BodyText = "Sign in to your account to use your license on this computer." };
            }
        }

        public Uri GetHelpLink(AssistanceType linkType) => new Uri("http://www.vendor.example/help");
        public Uri GetSignInLink(bool welcome) => new Uri("http://signin.vendor.example");
        public Uri GetUpgradeCenterLink() => new Uri("http://www.vendor.example/upgrade");
        public Uri GetPreviousVersionDownloadLink() => new Uri("http://www.vendor.example/download");
    }
}

namespace Identity.Product.UI.Resources
{
    /// <summary>The texts the identity services format.</summary>
    public class Resources
    {
        public static string SignInResponseHtml => "<html><body><h1>You are signed in to {0}.</h1><p>You can close this page.</p></body></html>";
        public static string GeneralErrorResponseHtml => "<html><body><h1>{0} could not sign you in.</h1><p>Close this page and try again.</p></body></html>";
        public static string NoPermissionResponseHtml => "<html><body><h1>{0} was not given permission to your account.</h1><p>You can close this page.</p></body></html>";
        public static string KeysFoundLabel => "Keys for {0} were found in your account. Choose one:";
        public static string CouldNotFindKeyMessage => "No software key was found in your account.";
        public static string CouldNotFindKeyTitle => "Software Key Not Found";
        public static string FoundPrevVersionKey => "Your account has a key for {0} {1}, an earlier version. Upgrade at {2}, or download the earlier version at {3}.";
        public static string KeyEnteredForPrevVersion => "This key is for {0} {1}, an earlier version. Upgrade at {2}, or download the earlier version at {3}.";
    }
}
