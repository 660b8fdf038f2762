namespace Identity.Product.Services.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using RestSharp.Contrib;
    using ObsaDex.Logging;
    using Identity.Product.Services.Impl.ServerAccess;
    using Identity.Product.Services.Interfaces;
    using Identity.Product.Services.Model;
    using Identity.Product.UI;
    using Identity.Product.UI.Controls;
    using Identity.Product.UI.Interfaces;
    using Identity.Product.UI.Interfaces.Window;
    using Identity.Product.UI.Providers;
    using Identity.Product.UI.Resources;
    using Identity.Product.UI.ViewModel;
    using WebUtil;
    using WebUtil.Interfaces;
    using NeverTranslateNS;
    using Authorization = WebUtil.Authorization;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal sealed class AccountControllerImpl : IAccountController, IContentProvider, IProductAction, IAuthorizationCallback
    {
        /// <summary>
        /// Static and replaced on each blocking token retrieval, so all instances share one
        /// completion signal.
        /// </summary>
        private static AutoResetEvent _signInCompletionEvent = new AutoResetEvent(false);

        #region Member Variables

        /// <summary>
        /// Captured at construction; InvokeOnMainThread compares against this thread to decide
        /// whether marshalling is needed.
        /// </summary>
        private readonly Thread _mainThread = Thread.CurrentThread;

        private readonly IServerAccess _server;
        private readonly WindowAccess<IAccount> _accountWindow;
        private readonly WindowAccess<IIdentity> _identityWindow;
        private readonly WindowAccess<IMessage> _messageWindow;
        private readonly WindowAccess<ISelection> _selectionWindow;
        private readonly ProductData _product;
        private readonly UserProfile _profile;
        private readonly IProductAction _productAction;
        private readonly IAccountListener _accountListener;
        private readonly IContentProvider _provider;
        private readonly SignInControl _signInControl;
        private readonly IKeyConveyer _keyConveyer;
        private Uri _redirectUri;
        private IAuthorization _authorization;
        private readonly ISocketFactory _socketFactory;
        private readonly IBrowser _browser;
        private readonly KeyPollingMonitor _keyPollingMonitor;
        private Dictionary<AccountController.WindowEnum, Action> _windowExhibitor;
        private bool _signInTaskBegun;
        private static AutoResetEvent _expiredTrialResolvedEvent;
        private IContentProvider _defaultProvider;
        #endregion Member Variables

        /// <summary>
        /// Initializes a new intance of the <see cref="AccountControllerImpl"/> class for a product.
        /// </summary>
        /// <param name="authorization">
        /// Optional override algorithm for OAuth2 authorization handler. When null, we handle authorization
        /// by spinning up a browser to do the authorization, and there is no user interface for the user to
        /// cancel the authorization.  Pass non-null when your GUI handles the authorization: When returned,
        /// update the UI as they expect.  If the user selects Cancel, update UI to default (signed out) state.
        /// </param>
        public AccountControllerImpl(ProductData product, UserProfile profile, IProductAction action,
            IAccountListener listener, IContentProvider provider, SignInControl signInControl,
            IWindowFactory wndFactory, IntPtr parentHwnd, IServerAccess serverAccess, AccountController.ServerEnum server,
            IKeyConveyer keyConveyer, IAuthorization authorization, ISocketFactory socketFactory, IBrowser browser)
        {
            _product = product;
            _profile = profile;
            _productAction = action;
            _accountListener = listener;
            _provider = provider;
            // The action handler is required; many paths call it without a null check.
            if (_productAction == null) { throw new InvalidOperationException(string.Format("Client is expected to provide {0}", "_productAction").NeverTranslate()); }
            wndFactory = wndFactory ?? new WindowFactory();
            _accountWindow = new WindowAccess<IAccount>(wndFactory, WindowType.Account, parentHwnd, true);
            _identityWindow = new WindowAccess<IIdentity>(wndFactory, WindowType.Identity, parentHwnd, false);
            _messageWindow = new WindowAccess<IMessage>(wndFactory, WindowType.Message, parentHwnd, true);
            _selectionWindow = new WindowAccess<ISelection>(wndFactory, WindowType.Selection, parentHwnd, false);

            Settings.Server = server;
            // The server selection is stored in a static setting before any server access is
            // built.
            _server = serverAccess ?? new ObsaDexServer(_product.Credentials);
            // When not allowing key polling, don't start key conveyer
            _keyConveyer = _product.AllowKeyPolling ? keyConveyer ?? KeyConveyer.Factory.GetKeyConveyer(_product, _profile) : null;
            _keyPollingMonitor = new KeyPollingMonitor();
            _authorization = authorization;
            _socketFactory = socketFactory;
            _browser = browser;
            // The view model is created for its side effect of applying the product language; the
            // instance itself is not kept.
            new ProductViewModel(this) { Language = _product.LanguageCode };

            _signInControl = signInControl;
            if (_signInControl != null)
            {
                _signInControl.DataContext = new ProfileViewModel(this, this) {
                    ProductName = _product.Name,
                    SignInMandatory = false,
                    Loading = false,
                    ShowLostKey = _profile.CanFindLostKey
                };
                UpdateSignInControl();
            }
        }

        #region IAuthorizationCallback

        /// <summary>
        /// Called by Authorization when authorization successfully completes with the
        /// OAuth2 authorization code.
        /// </summary>
        /// <param name="authorizationCode">OAuth2 authorization code</param>
        public void SignInCompleted(string authorizationCode)
        {
            InvokeOnMainThread(() =>
            {
                _signInControl?.BeginUpdate(); // We're now in an unknown authentication state until the new access token is retrieved
                _accountListener?.OnSignInAuthenticated();
            });
            RetrieveAccessTokenAsync(authorizationCode, _redirectUri);

        }

        public void SignInFailed(Exception ex)
        {
            InvokeOnMainThread(() => { OnUnsuccessfulSignIn(HandleException(ex)); });
        }

        public void SignInCanceled()
        {
            OnUnsuccessfulSignIn();
        }

        public void SignInTimedOut()
        {
            OnUnsuccessfulSignIn();
        }

        #endregion IAuthorizationCallback

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SignInAsync(bool welcome = true)
        {
            // Already signed in: no new browser flow and no completion is signalled.
            if (_profile.IsSignedIn)
                return;

            if (_authorization == null)
            {
                // OAuth2 authorization is handled by temporarily creating a locahost web server
                // to listen for return of authorization code.  We assume that port 80 will not
                // be available, so find a random port and build a specific URI that is passed
                // as the redirect_url parameter.
                var port = WebUtil.Helpers.FindRandomPort(IPAddress.Loopback);
                var localEP = new IPEndPoint(IPAddress.Loopback, port);
                _redirectUri = new UriBuilder
                {
                    Host = localEP.Address.ToString(),
                    Port = localEP.Port,
                }.Uri;

                _authorization = new Authorization(this, localEP, _socketFactory, _browser)
                {
                    // Authorization invokes this as required to send one of usually three HTTP responses
                    // to the browser after receiving the authorization code from the sign-in web page.
                    GetResponseHtml = (type) =>
                    {
                        string response = null;
                        switch (type)
                        {
                            case Authorization.ResponseType.Normal:
                                response = "HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=UTF-8 \r\n\r\n" +
                                    string.Format(CultureInfo.CurrentCulture, Resources.SignInResponseHtml, _product.Name);
                                break;
                            case Authorization.ResponseType.Error:
                                response = "HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=UTF-8 \r\n\r\n" +
                                    string.Format(CultureInfo.CurrentCulture, Resources.GeneralErrorResponseHtml, _product.Name);
                                break;
                            case Authorization.ResponseType.Unauthorized:
                                response = "HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=UTF-8 \r\n\r\n" +
                                    string.Format(CultureInfo.CurrentCulture, Resources.NoPermissionResponseHtml, _product.Name);
                                break;
                        }
                        return response;
                    }
                };
            }
            else if (_redirectUri == null)
            {
                _redirectUri = new UriBuilder
                {
                    Host = IPAddress.Loopback.ToString(),
                    Port = 0,
                }.Uri;
            }

            var uriBuilder = new UriBuilder(GetSignInLink(!_profile.HasAccount && welcome));
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            // The redirect URI is encoded here and the query collection encodes again on ToString,
            // so the value is encoded twice.
            query["redirect_uri".NeverTranslate()] = HttpUtility.UrlEncode(_redirectUri.ToString());
            uriBuilder.Query = query.ToString();

            // If there is a new Uri to redirect, cancel any current signin before signing in
            _authorization.CancelSignIn();
            _authorization.SignInAsync(uriBuilder.Uri);
        }

        /// <summary>
        /// Sign the user out of their account for this product.
        /// </summary>
        public bool SignOut()
        {
            return SignOutOfAccount();
        }

        /// <summary>
        /// Determine if a token is available that can be refreshed to facilitate a authenticating a user when the
        /// offline (or another) condition is resolved.
        /// </summary>
        public bool SignInNeedsRefresh()
        {
            return _profile.RefreshableToken;
        }

        /// <summary>
        /// Determine if the user is currently signed in.
        /// </summary>
        public bool IsSignedIn()
        {
            return _profile.IsSignedIn;
        }

        public bool IsOffline()
        {
            return !_server.Available();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public string GetToken(AccountController.TokenEnum token)
        {
            try
            {
                var server = GetServerAccessForTokenRetrieval();
                if (server == null) { return string.Empty; }

                switch (token)
                {
                    case AccountController.TokenEnum.Access:
                        server.GetAccessToken(_profile);
                        return _profile.Token.AccessToken;
                    case AccountController.TokenEnum.SignIn:
                        return server.GetSignInToken(_profile);
                    default:
                        // Any other token type ends in the catch below and returns an empty
                        // string.
                        throw new NotImplementedException(string.Format("GetToken: {0}", token).NeverTranslate());
                }
            }
            catch (Exception ex)
            {
                OnUnsuccessfulSignIn(HandleException(ex));
                return string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Token GetFullAccessTokenFromSignInToken(string signInToken)
        {
            try
            {
                return _server.GetFullAccessTokenFromSignInToken(signInToken);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Token GetFullAccessToken()
        {
            try
            {
                var server = GetServerAccessForTokenRetrieval();
                server?.GetAccessToken(_profile);
                return _profile.Token;
            }
            catch (Exception ex)
            {
                OnUnsuccessfulSignIn(HandleException(ex));
                return null;
            }
        }

        #region IAccountController

        public void ShowWindow(AccountController.WindowEnum wnd)
        {
            // An unmapped window type throws KeyNotFoundException on the main thread.
            InvokeOnMainThread(() => { WindowExhibitor[wnd](); });
        }

        public void HideWindow(AccountController.WindowEnum wnd)
        {
            if ( wnd == AccountController.WindowEnum.Account )
            {
                _accountWindow.Shutdown(Outcome.Ok);
            }
        }

        /// <summary>
        /// Display list of items to chose from. Return selection if made, null if cancelled.
        /// </summary>
        public string SelectFromItems(IList<string> items, string label)
        {
            // The identity window is closed so the selection dialog is the only modal one.
            _identityWindow.Shutdown(Outcome.Ok);

            var vm = new ItemSelectionViewModel
            {
                Items = new System.Collections.ObjectModel.ObservableCollection<Item>(),
            };
            vm.ProductVm.Copy(_product);

            vm.Title = label;
            foreach (var item in items)
            {
                vm.Items.Add(new Item { Name = item, Logo = null });
            }
            _selectionWindow.Window.ViewModel = vm;

            var selected = _selectionWindow.Window.ShowModal()
                    ? _selectionWindow.Window.SelectedItem : null;
            _selectionWindow.Shutdown(Outcome.Ok);
            return selected;
        }

        public void KeyPollingAsync(Action keyDenialAction)
        {
            // No polling when signed out, already registered, disabled by an earlier choice, or
            // offline.
            if (!_profile.IsSignedIn || _profile.IsRegistered || _profile.KeyPollingDisabled || !_server.Available())
                return;

            RetrieveProductKeysAsync(keyDenialAction);
        }

        /// <summary>
        /// Restore user credentials, if available, including avatar image.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RefreshSignInAsync()
        {
            if (!_server.Available())
            {
                OnUnsuccessfulSignIn();
                return;
            }

            // Both tokens are required to refresh; missing either counts as a canceled sign-in.
            if (string.IsNullOrEmpty(_profile.Token?.AccessToken)
                || string.IsNullOrEmpty(_profile.Token.RefreshToken))
            {
                OnUnsuccessfulSignIn();
                return;
            }

            _signInControl?.BeginUpdate(); // We're now in an unknown authentication state until the new access token is retrieved
            try
            {
                RetrieveUserDataAsync();
            }
            catch (Exception ex)
            {
                OnUnsuccessfulSignIn(HandleException(ex));
            }
        }

        #endregion IAccountController

        /// <summary>
        /// Built lazily on first use, so the method group bindings are created only once.
        /// </summary>
        private Dictionary<AccountController.WindowEnum, Action> WindowExhibitor => _windowExhibitor ?? (_windowExhibitor = new Dictionary<AccountController.WindowEnum, Action>
        {
            [AccountController.WindowEnum.Account] = ShowAccountWindow,
            [AccountController.WindowEnum.Registration] = ShowRegistrationWindow,
            [AccountController.WindowEnum.SoftwareKey] = ShowEnterKeyWindow,
            [AccountController.WindowEnum.TrialReminder] = ShowTrialReminderWindow,
            [AccountController.WindowEnum.TrialWelcome] = ShowTrialWelcomeWindow,
        });

        #region Windows

        private void ShowAccountWindow()
        {
            if (_accountWindow.HasWindow) { return; }

            var vm = new ProfileViewModel(this, this)
            {
                ProductName = _product.Name,
                SignInMandatory = false,
                Loading = false,
                // When locked server unresponsive user signs in to go online. Success and user registers software key
                // on the account window, at which time we mustn't allow account window to be locked.
                Registered = _profile.IsRegistered,
                ShowLostKey = _profile.CanFindLostKey,
            };
            vm.Update(_profile.IsSignedIn, _profile.User.DisplayName, _profile.User.EmailAddress,
                _profile.User.ProfilePictureUrl);

            _accountWindow.Window.ViewModel = vm;
            _accountWindow.Window.ShowModeless();
        }

        private void ShowEnterKeyWindow()
        {
            ShowEnterKeyWindowExecute(null);
        }

        private void ShowEnterKeyWindowExecute(IdentityViewModel pvm)
        {
            // This event handles delayed response from key polling; so that if the user needs to enter a key,
            // but the server already found one, we will open the window anyway after the key polling ends in failure.
            Action execute = () =>
            {
                var vm = pvm ?? GetSignInViewModel();
                vm.CurrentViewState = IdentityViewModel.ViewState.UnlockProduct;
                ShowIdentityWindow(vm);
            };

            // Window is shown to the user, either as result of server response or bcause user asked
            if (_keyPollingMonitor.Active == false && _profile.IsSignedIn)
            {
                // If the server had something to send us, we wouldn't get here
                _profile.KeyPollingDisabled = false;
                KeyPollingAsync(execute);
                // If the poll did not start, for example when offline or already registered, the
                // window opens directly.
                if (_keyPollingMonitor.Active) { return; }
            }

            // First key polling call could have been delayed here
            if (_keyPollingMonitor.Active)
            {
                _keyPollingMonitor.RegisterDenialAction(execute);
            }
            else
            {
                execute();
            }
        }

        private void ShowRegistrationWindow()
        {
            if (_profile.CanRegister)
            {
                InvokeOnMainThread(() =>
                {
                    var vm = GetSignInViewModel();
                    vm.CurrentViewState = IdentityViewModel.ViewState.RegisterSoftwareKey;
                    vm.KeyRegistered = _profile.License.KeyRegistered;
                    vm.KeyTypeIsSingleUser = _profile.License.KeyType == License.KeyTypeEnum.SingleUser;
                    ShowIdentityWindow(vm);
                });
            }
        }

        private void ShowTrialReminderWindow()
        {
            if (_profile.IsRegistered)
                return;

            // This execute event handles delayed response from key polling.
            Action execute = () =>
            {
                var vm = GetSignInViewModel();
                ShowIdentityWindow(vm);
            };

            // First key polling call could have been delayed here
            if (_keyPollingMonitor.Active == false && _profile.IsSignedIn)
            {
                KeyPollingAsync(execute);
            }
            if (!_keyPollingMonitor.Active)
            {
                execute();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ShowTrialWelcomeWindow()
        {
            try
            {
                // Expired trial dialog requires user to sign in to unlock
                var vm = GetSignInViewModel();
                vm.ProfileVm.SignInMandatory = true;
                ShowIdentityWindow(vm);
            }
            catch (Exception ex)
            {
                OnUnsuccessfulSignIn(HandleException(ex));
                _accountListener?.OnSignInRefused();
            }
        }

        #endregion Windows

        #region SignIn/token operations

        /// <summary>
        /// Find server providing tokens for a sign in, as applicable based on server state and user profile.
        /// May cause the user to sing in if they haven't already; or refresh their token, so that they can be
        /// appropriately authenticated.
        /// </summary>
        /// <returns>Server for this sign-in, else null</returns>
        private IServerAccess GetServerAccessForTokenRetrieval()
        {
            if (_server.Available() == false)
            {
                return null;
            }

            if (_profile.IsSignedIn == false)
            {
                // SignInAsync WaitOne completes when sign is canceled
                _signInCompletionEvent = new AutoResetEvent(false);
                // SignInAsync returns early when the user is already signed in; only a retrieval
                // actually started through RetrieveAccessTokenAsync sets this flag, and only then
                // is it worth waiting.
                _signInTaskBegun = false;
                SignInAsync();
                if (_signInTaskBegun)
                {
                    _signInTaskBegun = false;
                    // WaitOne() with no timeout blocks until the sign-in task calls Set, so this
                    // caller never gets false back; the thread waits for however long the sign-in
                    // lasts. A sign-in that never completes leaves this call blocked.
                    if (_signInCompletionEvent.WaitOne() == false)
                    {
                        return null;
                    }
                }
                // Canceled, failed or timed-out sign-ins also end here with the profile still
                // signed out, so null is returned rather than a server that would reject the
                // request.
                if (_profile.IsSignedIn == false)
                {
                    return null;
                }
            }

            // OnlineRequired: Sign in or refresh is required to use server 
            if (_profile.IsSignedIn == false)
            {
                return null;
            }

            return _server;
        }

        #endregion SignIn/token operations

        #region Profile cache

        public void CacheUserProfile()
        {
            ProfileCache.Write(_profile, _product);
        }

        /// <summary>
        /// This must be preceded by creating a valid default user profile, even when cached profile
        /// is unavailable.
        /// </summary>
        public void RestoreUserProfileFromCache()
        {
            ProfileCache.Restore(_profile, _product);
            UpdateSignInControl();
        }

        public UserProfile ProfileData => _profile;

        public void ClearKey()
        {
            if (_keyConveyer == null)
                return;

            if (IsSignedIn())
            {
                _keyConveyer.DeleteKey();
                OnSuccessfulKeyEntry(_profile.License.Key);
            }
        }
        #endregion

        private IdentityViewModel GetSignInViewModel()
        {
            var vm = new IdentityViewModel(this, this, this)
            {
                SignedIn = _profile.IsSignedIn,
                Key = _profile.License.Key,
                OriginalKey = _profile.License.Key,
                KeyRegistered = _profile.License.KeyRegistered,
                KeyTypeIsSingleUser = _profile.License.KeyType == License.KeyTypeEnum.SingleUser,
                UserCanRegister = _profile.CanRegister,
                AllowKeyPolling = _product.AllowKeyPolling,
                CurrentViewState = IdentityViewModel.ViewState.SignIn,
            };
            vm.ProductVm.Copy(_product);
            vm.ProfileVm.Copy(_profile);
            vm.PurchaseVm.Copy(_profile);
            vm.ProfileVm.ProductName = _product.Name;

            // When the trial is extended, count each time the user is shown the extended trial state.
            if (_profile.TrialIsExtended)
            {
                // Counts each switch into the extended-trial view, not each time the window opens.
                vm.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "CurrentViewState".NeverTranslate())
                    {
                        if (vm.CurrentViewState == IdentityViewModel.ViewState.TrialExtended)
                        {
                            _profile.TrialExtensionExpirationNotifications++;
                        }
                    }
                };
            }
            return vm;
        }

        private void ShowIdentityWindow(IdentityViewModel vm)
        {
            // Showing a window means the retrieve request has been answered, so the pending flag
            // is cleared.
            _profile.License.RetrieveKeyPending = false;
            vm.KeyTypeIsSingleUser = _profile.License.KeyType == License.KeyTypeEnum.SingleUser;
            _identityWindow.Window.ViewModel = vm;

            UpdateIdentityWindow();
            // Blocks until the dialog closes; the result is read afterwards.
            _identityWindow.Window.ShowModal();
            var result = _identityWindow.Window.ModalResult;
            if ( result == Outcome.Cancel )
            {
                _accountListener?.OnSignInRefused();
                Log.Warning("Sign-in (or unlock on trial expiration) refused".NeverTranslate());
            }
            _identityWindow.Shutdown(Outcome.Ok);
        }

        #region Retrieve tokens

        private void RetrieveAccessTokenAsync(string authcode, Uri redirectUri)
        {
            Log.Verbose("Retrieve access token from server".NeverTranslate());

            // Set before the task starts so a caller waiting in GetServerAccessForTokenRetrieval
            // can tell a retrieval is under way.
            _signInTaskBegun = true;
            // A signed-in profile refreshes its existing token; otherwise the authorization code
            // is exchanged, and it must be paired with the same redirect URI that was sent with
            // the sign-in request.
            var task = _profile.IsSignedIn? _server.GetTokenAsync(_profile) : _server.GetTokenAsync(authcode, redirectUri);
            // A null task means no request was made; nothing continues, and the completion event
            // is not set from here.
            if (task == null) { return; }
            task.ContinueWith(antecedentTask =>
            {
                if (antecedentTask.IsFaulted)
                {
                    InvokeOnMainThread(() => { OnUnsuccessfulSignIn(HandleAggregateException(antecedentTask.Exception)); });
                }
                else
                {
                    // The token is copied into the profile's existing Token object rather than
                    // replacing it, so anything already holding _profile.Token sees the new
                    // values.
                    _profile.Token.MemberwiseCopy(antecedentTask.Result);
                    // This runs on the task's continuation thread, not the main thread; anything
                    // that touches UI must marshal through InvokeOnMainThread.
                    OnAccessTokenRetrieved();
                }
                // Set is reached on both the faulted and the successful path, so a thread blocked
                // in GetServerAccessForTokenRetrieval is always released once the token task
                // finishes.
                _signInCompletionEvent.Set();
            });
        }

        private void OnAccessTokenRetrieved()
        {
            Action keyDenialAction = null;
            if (TrialExpired())
            {
                keyDenialAction = () =>
                {
                    var vm = GetSignInViewModel();
                    vm.CurrentViewState = IdentityViewModel.ViewState.UnlockProduct;
                    ShowIdentityWindow(vm);
                };
                PostponeOnSuccessfulSignIn();
            }
            // GetUserAsync also needs a token; Use InvokeOnMainThread in the antecedent task.
            RetrieveProductKeysAsync(keyDenialAction);
            RetrieveUserDataAsync();
        }

        private void RetrieveProductKeysAsync(Action keyDenialAction)
        {
            if (_keyConveyer == null) { return; }

            if (_profile.IsRegistered
                || _product.AllowKeyPolling == false)
                return;

            // Key polling frequency counts all requests for a key (product keys, purchase key and input from user).
            // This is because the user may want to contact us about their license, but may encounter spurious
            // activity from us about licensing. KeyPollingMonitor ensures the user isn't inundated.
            _keyPollingMonitor.RegisterDenialAction(keyDenialAction);
            // Only one key request is in flight at a time; later callers return here and rely on
            // the denial action registered above.
            if (_keyPollingMonitor.Active) { return; }
            // Set before the request starts so any re-entrant call during the request sees polling
            // as active.
            _keyPollingMonitor.Active = true;

            Log.Verbose("Retrieve software key from server".NeverTranslate());
            var keyTask = _keyConveyer.RetrieveKeysAsync();
            keyTask?.ContinueWith(kt =>
            {
                if (kt.IsFaulted)
                {
                    // A faulted key request only logs; polling stays active and pending flags stay
                    // as they are, so the condition is treated as transient.
                    HandleAggregateException(kt.Exception);
                    return;
                }

                // InvokeOnMainThread invoked in OnProductKeysRetrieved
                OnProductKeysRetrieved(kt.Result);
            });
        }

        private void OnProductKeysRetrieved(List<License> keys)
        {
            // Assume we will reset product key polling, which will only be denied when the
            // server is available and has nothing for the client. Before then, assume  any
            // error below is a transient condition that will resolve and may be retried.
            var resetProductKeyPolling = true;

            // Filter out counterfeit server keys and keys that only unlock an out-of-date
            // version of the product. Valid version keys are presented to user for registration
            // and product unlock.
            var validKeys = new List<License>();
            License invalidKey = null;
            // Counterfeit keys are dropped before the version check, so they are neither offered
            // nor reported as older-version keys.
            var validVersionKeys = keys.Where(k => k.IsCounterfeitKey == false);
            foreach (var key in validVersionKeys)
            {
                if (Services.Helpers.MajorVersionGtEq(key.ProductVersion, _product.Version)) // My version is X or higher.
                {
                    validKeys.Add(key); // Key unlocks my version, user may use this key.
                }
                // Cache unsupported version key
                else if (invalidKey == null || invalidKey.KeyVersion < key.KeyVersion)
                {
                    invalidKey = key; // Key that doesn't unlock my version
                }
            }

            var validKeysFound = validKeys.Count > 0;
            var localKeyFound = !string.IsNullOrEmpty(_profile.License.Key);
            Log.Verbose(string.Format("Have server ({0}) or local ({1}) keys?",
                validKeysFound, localKeyFound).NeverTranslate());
            if (validKeysFound && localKeyFound)
            { 
                // Offer user a choice between local and server found keys?
                if (keys.Find(k => k.Key == _profile.License.Key) == null) // The discovered key isn't the key
                {
                    Log.Info(string.Format("User has keys in their account which do not match local key '{0}'",
                        _profile.License.Key.MaskedKey()).NeverTranslate());
                }
                _keyPollingMonitor.Reset();
            }
            else if (!validKeysFound && !localKeyFound)
            {
                // With neither a valid server key nor a local key, the user may be shown a message
                // and an unlock dialog, which must run on the UI thread.
                InvokeOnMainThread(() => KeyNotFound(invalidKey));
                resetProductKeyPolling = false;
            }
            else if (_profile.License.SendKeyPending) // Ignore server key if there is one, use local key
            {
                InvokeOnMainThread(RegisterKey);
            }
            else if (validKeysFound) // We have a key from server
            {
                InvokeOnMainThread(() => KeyFound(validKeys));
            }
            else // Server doesn't have any keys and user has completed a registration.
            {
                _keyPollingMonitor.Reset();
            }

            if (resetProductKeyPolling)
            {
                _profile.License.RetrieveKeyPending = false;
            }
        }

        private void KeyFound(List<License> validKeys)
        {
            // The identity window is closed first so the key selection dialog is not stacked on
            // top of it.
            _identityWindow.Shutdown(Outcome.Ok);

            var key = LetUserChooseKey(validKeys);
            // An empty result covers both cancelling the selection and an empty key list; either
            // way polling is disabled for this profile.
            _profile.KeyPollingDisabled = string.IsNullOrEmpty(key);
            if (_profile.KeyPollingDisabled)
            {
                _keyPollingMonitor.Denied();
            }
            else
            {
                Log.Info(string.Format("Chosen server key: '{0}'", key.MaskedKey()).NeverTranslate());
                if (_productAction != null && _productAction.Unlock(key))
                {
                    ShowRegistrationWindow();
                    UpdateSignInControl();
                }
                _keyPollingMonitor.Reset();
            }
            // Releases a postponed sign-in notification whether or not a key was chosen; the
            // waiting task checks the trial state itself before notifying.
            _expiredTrialResolvedEvent?.Set();
        }

        private void KeyNotFound(License invalidKey)
        {
            // The "key not found" message is shown only when the user explicitly asked to retrieve
            // a key; otherwise the empty result counts as a denial.
            if (_profile.License.RetrieveKeyPending)
            {
                _keyPollingMonitor.Reset();
                var enterKey = ShowKeyNotFoundMessage(invalidKey);
                if ( TrialExpired() || enterKey)
                {
                    if (_identityWindow.HasWindow)
                    {
                        ((IdentityViewModel)_identityWindow.Window.ViewModel).CurrentViewState = IdentityViewModel.ViewState.UnlockProduct;
                        // Returns without setting the expired-trial event or closing the window,
                        // so the unlock view stays open and any postponed sign-in keeps waiting.
                        return;
                    }
                    else
                    {
                        var vm = GetSignInViewModel();
                        vm.CurrentViewState = IdentityViewModel.ViewState.UnlockProduct;
                        ShowIdentityWindow(vm);
                        return;
                    }
                }
            }
            else
            {
                _keyPollingMonitor.Denied();
            }
            // Reached only when no unlock view is shown: the postponed sign-in is released and the
            // identity window is closed.
            _expiredTrialResolvedEvent?.Set();
            _identityWindow.Shutdown(Outcome.Ok);
        }

        private void RegisterKey()
        {
            // Since we're already signed in, don't need to pass user to product, just send key...
            AutoRegisterSoftwareKey();
            UpdateSignInControl();
            _keyPollingMonitor.Reset();
        }

        private string LetUserChooseKey(ICollection<License> licenses)
        {
            // With an empty list no window is shown, and the empty string is treated as "no
            // choice" by KeyFound.
            if (licenses.Count == 0) { return string.Empty; }
            var vm = new ItemSelectionViewModel
            {
                Items = new System.Collections.ObjectModel.ObservableCollection<Item>(),
            };
            vm.ProductVm.Copy(_product);

            vm.Title = string.Format(CultureInfo.CurrentCulture, Resources.KeysFoundLabel, vm.ProductVm.ProductName);
            foreach (var license in licenses)
            {
                vm.Items.Add(new Item { Name = license.Key, Logo = _product.Icon });
            }
            _selectionWindow.Window.ViewModel = vm;

            // ShowModal returns false on cancel, which maps to an empty key rather than null.
            var key = _selectionWindow.Window.ShowModal()
                ? _selectionWindow.Window.SelectedItem : string.Empty;
            _selectionWindow.Shutdown(Outcome.Ok);
            return key;
        }

        private void RetrieveUserDataAsync()
        {
            Log.Verbose("Retrieve user profile data".NeverTranslate());
            var userTask = _server.GetUserAsync(_profile);
            userTask?.ContinueWith(antecedentTask =>
            {
                // Result is read only when the task did not fault; an incomplete user is treated
                // as a failure, and HandleAggregateException then gets a null Exception and yields
                // an empty message.
                if (antecedentTask.IsFaulted || antecedentTask.Result.Incomplete())
                {
                    InvokeOnMainThread(() => { OnUnsuccessfulSignIn(HandleAggregateException(antecedentTask.Exception)); });
                    return;
                }

                InvokeOnMainThread(() => { OnUserDataRetrieved(antecedentTask.Result); });
            });
        }

        private void OnUserDataRetrieved(User user)
        {
            Log.Verbose("User data retrieved".NeverTranslate());

            _profile.User = user;
            OnSuccessfulSignIn();
        }

        #endregion Retrieve tokens

        #region OnSignIn* events

        private void OnSuccessfulSignIn()
        {
            Log.Verbose("Successful sign-in".NeverTranslate());

            _profile.HasAccount = true;
            UpdateSignInControl();
            // While an expired-trial postponement is pending, OnSignedIn is raised later by the
            // waiting task instead of here.
            if (PostponingOnSuccessfulSignIn() == false)
            {
                _accountListener?.OnSignedIn();
            }

            // The "unlock product" state may have changed, be there multiple may exist at any time (if ever).
            if (_identityWindow.HasWindow)
            {
                ((IdentityViewModel)_identityWindow.Window.ViewModel).SignedIn = true;
                _identityWindow.Shutdown(Outcome.Ok);
            }

            // Handled cases where user completed a regisrtation while signed out and with their account locked
            if (_profile.License.SendKeyPending)
            {
                AutoRegisterSoftwareKey();
                UpdateSignInControl();
            }
        }

        private void OnUnsuccessfulSignIn()
        {
            Log.Warning("Sign-in canceled".NeverTranslate());
            // Pending send and retrieve requests are dropped so that a later successful sign-in
            // does not act on a request from an abandoned attempt.
            _profile.License.SendKeyPending = false;
            _profile.License.RetrieveKeyPending = false;
            _accountListener?.OnSignInCanceled();
        }

        private void OnUnsuccessfulSignIn(string message)
        {
            Log.Warning(string.Format("Unsuccessful sign-in: {0}", message).NeverTranslate());
            _profile.License.SendKeyPending = false;
            _profile.License.RetrieveKeyPending = false;
            // The NetworkError outcome closes the identity window without it being read as a user
            // cancel, so OnSignInRefused is not raised for a failure.
            _identityWindow.Shutdown(Outcome.NetworkError);
            _accountListener?.OnSignInError(message);
        }

        #endregion

        private bool OnSuccessfulKeyEntry(string key)
        {
            // Hidden hook for resetting the trial
            if (key.ToLower(CultureInfo.InvariantCulture) == "reset") { return false; }

            if (_identityWindow.HasWindow)
            {
                ((IdentityViewModel)_identityWindow.Window.ViewModel).OriginalKey = _profile.License.Key;
            }
            UpdateSignInControl();

            if (_profile.CanRegister)
            {
                AutoRegisterSoftwareKey();
            }
            else
            {
                _identityWindow.Shutdown(Outcome.Ok);
            }
            return true;
        }

        /// <summary>
        /// Register the key if we're signed in. Otherwise, mark that the key should be registered,
        /// and it will be registered when the user signs in.
        /// </summary>
        private void AutoRegisterSoftwareKey()
        {
            // The key is sent only when signed in; when signed out, SendKeyPending on the license
            // is what gets it registered after sign-in.
            if (IsSignedIn())
            {
                _keyConveyer?.SendKey();
            }

            // Without a local key there is nothing to register, so no registration view is shown.
            if (string.IsNullOrEmpty(_profile.License.Key)) { return; }

            // Don't need the SignIn window if we're already signed in, don't want both open...
            if (_identityWindow.HasWindow == false)
            {
                ShowRegistrationWindow();
                return;
            }

            var vm = (IdentityViewModel)_identityWindow.Window.ViewModel;
            vm.CurrentViewState = IdentityViewModel.ViewState.RegisterSoftwareKey;
            vm.KeyRegistered = _profile.License.KeyRegistered;
            vm.KeyTypeIsSingleUser = _profile.License.KeyType == License.KeyTypeEnum.SingleUser;
        }

        /// <summary>
        /// Determine whether trial is expired
        /// </summary>
        private bool TrialExpired()
        {
            // A registered product never counts as expired; otherwise zero or negative days left
            // means expired.
            return _profile.IsRegistered ? false : (_profile.TrialDaysLeft <= 0);
        }

        /// <summary>
        /// Prevent showing product when signing in at the same time displaying 'Your trial is expired'
        /// </summary>
        private void PostponeOnSuccessfulSignIn()
        {
            // The wait runs on a pool thread so the caller is not blocked; the event is created
            // before it, so a KeyFound or KeyNotFound that runs before the wait still releases it.
            var expiredTrialResolvedEvent = _expiredTrialResolvedEvent = new AutoResetEvent(false);
            Task.Run(() =>
            {
                expiredTrialResolvedEvent.WaitOne();
                // if key was found to unlock, or user quit next dialog
                if (_profile.IsSignedIn && !TrialExpired())
                {
                    _accountListener?.OnSignedIn();
                }
                // Cleared afterwards so PostponingOnSuccessfulSignIn reports false for later
                // sign-ins.
                _expiredTrialResolvedEvent = null;
            });
        }

        private static bool PostponingOnSuccessfulSignIn()
        {
            return _expiredTrialResolvedEvent != null;
        }

        #region Loading...

        private void InvokeOnMainThread(Action action)
        {
            // Only invoke when there is a main thread requirement to do so
            if (Thread.CurrentThread.ManagedThreadId == _mainThread.ManagedThreadId)
            {
                action();
            }
            else if (_identityWindow.HasWindow)
            {
                _identityWindow.Window.InvokeOnMainThread(action);
            }
            else if(_signInControl != null)
            {
                _signInControl.Dispatcher.Invoke(action);
            }
            else if (System.Windows.Application.Current?.Dispatcher != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }
        #endregion

        #region Reminder dialogs

        /// <summary>
        ///     Show the Key Not Found message (if necessary) modally in the active window.
        /// </summary>
        public bool ShowKeyNotFoundMessage(License invalidKey)
        {
            var message = Resources.CouldNotFindKeyMessage;

            // If a key for an older version was found, show a message about that key instead
            if (invalidKey != null) { message = null; }

            var vm = new BrandedMessageViewModel
            {
                Title = Resources.CouldNotFindKeyTitle,
                Message = message,
            };
            vm.ProductVm.Copy(_product);
            if (message == null)
            {
                vm.Message = string.Format(CultureInfo.CurrentCulture, Resources.FoundPrevVersionKey,
                        _product.Name, invalidKey == null ? "{unknown version}".NeverTranslate() : invalidKey.ProductVersion,
                        GetUpgradeCenterLink(), GetPreviousVersionDownloadLink());
            }
            _messageWindow.Window.ViewModel = vm;
            return _messageWindow.Window.ShowModal();
        }

        #endregion Reminder dialogs

        #region Helpers

        private void UpdateIdentityWindow()
        {
            if (_identityWindow.HasWindow)
            {
                // Never invoke when not required simply because it can wait until we can running
                // on main thread later.
                InvokeOnMainThread(() =>
                {
                    _identityWindow.Window.Update(
                        _profile.IsSignedIn,
                        (_profile.TrialDaysLeft <= 0),
                        _profile.User.DisplayName,
                        _profile.User.EmailAddress,
                        _profile.User.ProfilePictureUrl);
                });
            }
        }

        private void UpdateSignInControl()
        {
            InvokeOnMainThread(() =>
            {
                _signInControl?.Update(_profile.IsSignedIn, _profile.User.DisplayName,
                    _profile.User.EmailAddress, _profile.User.ProfilePictureUrl);
                _signInControl?.SetRegisteredUser(_profile.IsRegistered);
            });
        }

        private static string HandleAggregateException(AggregateException aggregateEx)
        {
            if (aggregateEx == null) { return string.Empty; }
            var message = string.Empty;
            // Every inner exception is logged and marked handled so Handle does not rethrow; only
            // the last one's message is returned.
            aggregateEx.Handle(ex =>
            {
                message = HandleException(ex);
                return true;
            });
            return message;
        }

        private static string HandleException(Exception ex)
        {
            if (ex == null) { return string.Empty; }
            Log.Exception(ex);
            // Includes the inner exception's message as well, since wrapped network errors often
            // carry the useful text there.
            var message = string.Format("Exception thrown: {0}{1}", Environment.NewLine, ex.Message).NeverTranslate();
            if (ex.InnerException != null)
            {
                message += Environment.NewLine + ex.InnerException.Message;
            }
            return message;
        }

        private IContentProvider DefaultProvider => _defaultProvider ?? (_defaultProvider = new DefaultContentProvider());

        public IContent GetContent(ContentType contentType)
        {
            var content = new ContentViewModel();
            // Defaults are copied first and the client provider's content over them, so provider
            // values take precedence wherever CopyFrom applies them.
            global::Identity.Product.UI.Helpers.CopyFrom(content, DefaultProvider.GetContent(contentType));
            if (_provider != null)
            {
                global::Identity.Product.UI.Helpers.CopyFrom(content, _provider.GetContent(contentType));
            }
            content.SingleUserKey = _profile.License.KeyType == License.KeyTypeEnum.SingleUser;
            return content;
        }

        public Uri GetHelpLink(AssistanceType linkType)
        {
            if (_provider != null)
            {
                return _provider.GetHelpLink(linkType);
            }
            return new Uri("http://www.vendor.example".NeverTranslate());
        }

        public Uri GetSignInLink(bool welcome)
        {
            if (_provider != null)
            {
                return _provider.GetSignInLink(welcome);
            }
            return new Uri("http://signin.vendor.example".NeverTranslate());
        }

        public Uri GetUpgradeCenterLink()
        {
            if (_provider != null)
            {
                return _provider.GetUpgradeCenterLink();
            }
            return new Uri("http://www.vendor.example".NeverTranslate());
        }

        public Uri GetPreviousVersionDownloadLink()
        {
            if (_provider != null)
            {
                return _provider.GetPreviousVersionDownloadLink();
            }
            return new Uri("http://www.vendor.example".NeverTranslate());
        }

        #endregion Helpers

        #region IIdentityController

        public void SignInToUnlock()
        {
            // Set before signing in so OnSuccessfulSignIn registers the key once the user is
            // authenticated.
            _profile.License.SendKeyPending = true;
            SignInAsync();
        }

        #endregion IIdentityController

        #region IAccountController

        /// <summary>
        /// When not signed in, sign in so that user is prepared for registering. When
        /// signed in, this is a no-op.
        /// 
        /// Ideally, the user will see this account data: info avatar for _product, account avatar for _profile.
        /// </summary>
        public void SignInToAccountAsync()
        {
            SignInAsync();
        }

        public void SignInToRetrieveKey()
        {
            SignInAsync(welcome: false);
            // Set after SignInAsync returns; the sign-in finishes asynchronously, so the flag is
            // in place before key results arrive, and a canceled sign-in clears it again.
            _profile.License.RetrieveKeyPending = true;
        }

        public bool SignOutOfAccount()
        {
            _profile.OnSignOut();
            UpdateIdentityWindow();
            UpdateSignInControl();
            _accountListener?.OnSignedOut();
            return true;
        }

        public bool UnlockProductFromKey(string key)
        {
            Log.Info(key.MaskedKey());
            if (!_productAction.Unlock(key))
            {
                // Maybe not assume current version... but in an airtight environment, we could refine
                // this to current version only... It's sourced from XML, an older one is actually OK.
                // ProdLicense does that (Get latest key for current or older version).
                if (!string.IsNullOrEmpty(_profile.License.ProductVersion)
                    && _profile.License.ProductVersion != "0.0.0".NeverTranslate())
                {
                    var vm = new BrandedMessageViewModel
                    {
                        Title = Resources.CouldNotFindKeyTitle,
                    };
                    vm.ProductVm.Copy(_product);
                    vm.Message = string.Format(CultureInfo.CurrentCulture, Resources.KeyEnteredForPrevVersion,
                            _product.Name, _profile.License.ProductVersion,
                            GetUpgradeCenterLink(), GetPreviousVersionDownloadLink());
                    _messageWindow.Window.ViewModel = vm;
                    _messageWindow.Window.ShowModal();
                    _profile.License.Clear();
                }
                return false;
            }
            // Always show trial window for now. User needs to know, and our policy is to
            // show trial after lockout anyway...
            _identityWindow.Window?.UpdateTrial(_profile.TrialLength,
                _profile.TrialDaysLeft, _profile.TrialIsExtended, (_profile.TrialDaysLeft <= 0));
            return OnSuccessfulKeyEntry(key);
        }

        public void UnlockProductRequest(IdentityViewModel pvm)
        {
            var vm = pvm ?? GetSignInViewModel();
            // For products that don't allow key polling: don't start application with activated key dialog
            if (_profile.KeyPollingDisabled || !_product.AllowKeyPolling)
            {
                vm.CurrentViewState = IdentityViewModel.ViewState.UnlockProduct;
                return;
            }
            // The current identity window is closed before polling, because
            // ShowEnterKeyWindowExecute may open a new one.
            _identityWindow.Shutdown(Outcome.Ok);
            ShowEnterKeyWindowExecute(pvm);
        }

        public bool Unlock(string key)
        {
            return false;
        }

        public bool TrialReset()
        {
            Log.Info(string.Format("User has entered special trial reset \"{0}\"", "reset").NeverTranslate());
            if (_productAction.TrialReset())
            {
                _identityWindow.Window?.UpdateTrial(_profile.TrialLength,
                    _profile.TrialDaysLeft, _profile.TrialIsExtended, (_profile.TrialDaysLeft <= 0));
                return true;
            }
            return false;
        }

        public bool ExtendTrial()
        {
            if (_productAction == null || !_productAction.ExtendTrial())
            {
                return false;
            }
            UpdateIdentityWindow();
            _identityWindow.Shutdown(Outcome.Ok);
            return true;
        }

        public void Purchase()
        {
            if(_profile.CanRegister)
            {
                // Windows are closed only when the user is signed in or the trial is over, so the
                // purchase flow is not hidden behind them.
                if (_profile.IsSignedIn || _profile.TrialDaysLeft <= 0)
                {
                    HideWindow(AccountController.WindowEnum.Account);
                    _identityWindow.Shutdown(Outcome.NetworkError);
                }
            }
            // Allow purchasing when say, user is offline (soft keys). When they purchase, we don't want to be bugging them
            // about keys that may not be available...
            _profile.KeyPollingDisabled = false;
            _productAction?.Purchase();
        }

        public void ShowMyAccount()
        {
            _productAction?.ShowMyAccount();
        }

        public void Subscribe()
        {
            _productAction?.Subscribe();
        }

        public void ContactUs()
        {
            _productAction?.ContactUs();
        }

        public void LostKey()
        {
            _productAction?.LostKey();
        }

        public void GiveFeedback()
        {
            _productAction?.GiveFeedback();
        }
        #endregion IAccountController
    }
}
