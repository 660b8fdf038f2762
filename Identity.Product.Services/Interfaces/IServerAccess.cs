using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Identity.Product.Services.Model;

namespace Identity.Product.Services.Interfaces
{
    /// <summary>
    /// The sign-in service. A null task means no request was made.
    /// </summary>
    public interface IServerAccess
    {
        /// <summary>
        /// False when the service can't be reached.
        /// </summary>
        bool Available();

        /// <summary>
        /// Leaves a current access token in the profile, refreshing it when it expired.
        /// </summary>
        void GetAccessToken(UserProfile profile);

        string GetSignInToken(UserProfile profile);

        Token GetFullAccessTokenFromSignInToken(string signInToken);

        /// <summary>
        /// Refreshes the profile's token.
        /// </summary>
        Task<Token> GetTokenAsync(UserProfile profile);

        /// <summary>
        /// Exchanges an authorization code; the redirect URI must be the one the sign-in was sent with.
        /// </summary>
        Task<Token> GetTokenAsync(string authorizationCode, Uri redirectUri);

        Task<User> GetUserAsync(UserProfile profile);
    }

    /// <summary>
    /// The licence-key service: the keys in the person's account, and registering the local key.
    /// </summary>
    public interface IKeyConveyer
    {
        Task<List<License>> RetrieveKeysAsync();
        void SendKey();
        void DeleteKey();
    }

    /// <summary>
    /// What a product hears of its sign-in.
    /// </summary>
    public interface IAccountListener
    {
        void OnSignInAuthenticated();
        void OnSignInRefused();
        void OnSignedIn();
        void OnSignInCanceled();
        void OnSignInError(string message);
        void OnSignedOut();
    }
}
