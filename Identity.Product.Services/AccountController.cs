using System;
using System.Collections.Generic;
using WebUtil.Interfaces;

using Identity.Product.Services.Impl;
using Identity.Product.Services.Interfaces;
using Identity.Product.Services.Model;
using Identity.Product.UI.Controls;
using Identity.Product.UI.Interfaces;

namespace Identity.Product.Services
{
    /// <summary>
    /// Public facade for sign-in, tokens, windows, key polling and the profile cache. Every
    /// instance call goes to the single implementation built in the constructor.
    /// </summary>
    public sealed class AccountController
    {
        #region Types

        public enum ServerEnum
        {
            Development,
            Stage,
            Live,
            Local,
        }

        public enum TokenEnum
        {
            Unspecified,

            Access,
            SignIn,
        }

        public enum WindowEnum
        {
            None,

            Account,
            Registration,
            SoftwareKey,
            TrialReminder,
            TrialWelcome,
        }

        #endregion Types

        #region Construction

        public AccountController(ProductData product, UserProfile profile, IProductAction action, IAccountListener listener,
                                 IContentProvider provider, SignInControl signInControl, IWindowFactory wndFactory, IntPtr parentHwnd,
                                 IServerAccess serverAccess, ServerEnum server, IKeyConveyer keyConveyer, IAuthorization authorization,
                                 ISocketFactory socketFactory, IBrowser browser)
        {
            // The implementation is created once here and never replaced, so this facade and
            // AuthorizationCallback always share the same state.
            _impl = new AccountControllerImpl(product, profile, action, listener, provider, signInControl, wndFactory, parentHwnd,
                                              serverAccess, server, keyConveyer, authorization, socketFactory, browser);
        }

        #endregion Construction

        #region API

        public void SignInAsync()
        {
            // A sign-in started through this facade always shows its window.
            _impl.SignInAsync(welcome: true);
        }

        public void RefreshSignInAsync()
        {
            _impl.RefreshSignInAsync();
        }

        public bool SignOut()
        {
            return _impl.SignOut();
        }

        public bool SignInNeedsRefresh()
        {
            return _impl.SignInNeedsRefresh();
        }

        public bool IsSignedIn()
        {
            return _impl.IsSignedIn();
        }

        /// <summary>
        /// If the page is called in offline mode, it means user is not signed in and there is no internet.
        /// </summary>
        public bool IsOffline()
        {
            return _impl.IsOffline();
        }

        public string GetToken(TokenEnum token)
        {
            return _impl.GetToken(token);
        }

        public Token GetFullAccessTokenFromSignInToken(string signInToken)
        {
            return _impl.GetFullAccessTokenFromSignInToken(signInToken);
        }

        public Token GetFullAccessToken()
        {
            return _impl.GetFullAccessToken();
        }

        /// <summary>
        /// Static and independent of any instance, so tokens can be encrypted or decrypted before a
        /// controller exists.
        /// </summary>
        public static string EncryptToken(string tokenToEncrypt)
        {
            return Crypto.Encrypt(tokenToEncrypt);
        }

        public static string DecryptToken(string encryptedToken)
        {
            return Crypto.Decrypt(encryptedToken);
        }

        public void ShowWindow(WindowEnum wnd)
        {
            _impl.ShowWindow(wnd);
        }

        public void HideWindow(WindowEnum wnd)
        {
            _impl.HideWindow(wnd);
        }

        public string SelectFromItems(IList<string> items, string label)
        {
            return _impl.SelectFromItems(items, label);
        }

        public void KeyPollingAsync()
        {
            // Polling is started with no extra argument from this entry point.
            _impl.KeyPollingAsync(null);
        }

        public void CacheUserProfile()
        {
            _impl.CacheUserProfile();
        }

        public void RestoreUserProfileFromCache()
        {
            _impl.RestoreUserProfileFromCache();
        }

        public UserProfile ProfileData => _impl.ProfileData;

        public void ClearKey()
        {
            _impl.ClearKey();
        }

        public void ShowKeyNotFound()
        {
            // The result decides whether the software key window follows the not-found message.
            bool showKeySoftwareAsWell = _impl.ShowKeyNotFoundMessage(null);
            if (showKeySoftwareAsWell)
            {
                _impl.ShowWindow(WindowEnum.SoftwareKey);
            }
        }

        /// <summary>
        /// The callback is the implementation object itself, not a separate adapter.
        /// </summary>
        public IAuthorizationCallback AuthorizationCallback => _impl;

        #endregion API

        #region Member Variables

        private readonly AccountControllerImpl _impl = null;

        #endregion Member Variables
    }
}
