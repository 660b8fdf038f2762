// Stand-in for the vendor's Identity UI library (with ViewModels.cs, the windows and the sign-in
// control beside it): the contracts between a product's identity services and their windows.
using System;
using System.Windows.Media;
using Identity.Product.UI.ViewModel;

namespace Identity.Product.UI.Interfaces
{
    public enum WindowType
    {
        Account,
        Identity,
        Message,
        Selection,
    }

    /// <summary>How a window ended; a new window's is Completed.</summary>
    public enum Outcome
    {
        Completed,
        Ok,
        Cancel,
        NetworkError,
    }

    /// <summary>Which text the identity window shows.</summary>
    public enum ContentType
    {
        SignIn,
        UnlockProduct,
        RegisterSoftwareKey,
        TrialExtended,
    }

    /// <summary>Which help page a help link opens.</summary>
    public enum AssistanceType
    {
        SignIn,
        SoftwareKey,
    }

    public interface IContent
    {
        string Headline { get; set; }
        string BodyText { get; set; }
        ImageSource Image { get; set; }
        bool ImageAboveHeadline { get; set; }
    }

    public interface IContentProvider
    {
        IContent GetContent(ContentType contentType);
        Uri GetHelpLink(AssistanceType linkType);
        Uri GetSignInLink(bool welcome);
        Uri GetUpgradeCenterLink();
        Uri GetPreviousVersionDownloadLink();
    }

    /// <summary>What the product does when the person acts in its identity windows.</summary>
    public interface IProductAction
    {
        bool Unlock(string key);
        bool TrialReset();
        bool ExtendTrial();
        void Purchase();
        void ShowMyAccount();
        void Subscribe();
        void ContactUs();
        void LostKey();
        void GiveFeedback();
    }

    public interface IIdentityController
    {
        void SignInToUnlock();
    }

    /// <summary>What the windows ask of the identity services.</summary>
    public interface IAccountController : IIdentityController, IProductAction
    {
        void SignInToAccountAsync();
        void SignInToRetrieveKey();
        bool UnlockProductFromKey(string key);
        void UnlockProductRequest(IdentityViewModel pvm);
        bool SignOutOfAccount();
    }

    /// <summary>
    /// A window of the identity workflow. Shutdown closes it without raising Closed, which is
    /// raised once, when the person closes it.
    /// </summary>
    public interface IWindow
    {
        IntPtr ParentHwnd { set; }
        event EventHandler Closed;
        object ViewModel { get; set; }
        Outcome ModalResult { get; set; }
        void Shutdown();
        bool ShowModal();
        void ShowModeless();
    }

    public interface IWindowFactory
    {
        IWindow GetWindow(WindowType windowType);
    }
}

namespace Identity.Product.UI.Interfaces.Window
{
    public interface IAccount : IWindow
    {
    }

    public interface IIdentity : IWindow
    {
        void InvokeOnMainThread(Action action);
        void Update(bool signedIn, bool trialExpired, string displayName, string emailAddress, string profilePictureUrl);
        void UpdateTrial(int trialLength, int trialDaysLeft, bool trialIsExtended, bool trialExpired);
    }

    /// <summary>ShowModal is true when the person chooses to enter a key.</summary>
    public interface IMessage : IWindow
    {
    }

    /// <summary>SelectedItem is the chosen item's name, readable after the window closed.</summary>
    public interface ISelection : IWindow
    {
        string SelectedItem { get; }
    }
}
