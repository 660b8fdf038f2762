// Stand-ins for the identity services' servers, compiled into Identity.Product.Services (they name
// its types). The sign-in service is not rebuilt: ObsaDexServer works in this process, exchanging
// the codes of its sign-in page (SignInPage.cs) and the tokens it issued, in this run or an earlier
// one, and answering with the local user's account. The licence-key service always refuses: it has
// no keys and registers nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Identity.Product.Services.Interfaces;
using Identity.Product.Services.Model;

namespace Identity.Product.Services.Impl.ServerAccess
{
    /// <summary>
    /// Which server the services talk to; set before any server access is made.
    /// </summary>
    public static class Settings
    {
        public static AccountController.ServerEnum Server { get; set; }
    }

    internal class ObsaDexServer : IServerAccess
    {
        private const int ExpiresIn = 3600;
        private static readonly ConcurrentDictionary<string, Token> SignInTokens = new ConcurrentDictionary<string, Token>();
        private readonly OAuth2Credentials _credentials;

        public ObsaDexServer(OAuth2Credentials credentials)
        {
            _credentials = credentials;
        }

        public bool Available() => true;

        private static Token Issue()
        {
            return new Token
            {
                AccessToken = NewToken("access"),
                RefreshToken = NewToken("refresh"),
                CreationTime = DateTime.Now,
                ExpiresIn = ExpiresIn,
                TokenType = "bearer",
                Scope = Settings.Server.ToString(),
                ObsaDexId = Environment.UserName,
                IsActivated = true,
            };
        }

        /// <summary>
        /// A token carries its own proof: its kind and a new id, encrypted for this user, so one
        /// issued in an earlier run is known again and no other is.
        /// </summary>
        private static string NewToken(string kind) => Crypto.Encrypt(kind + ":" + Guid.NewGuid().ToString("N"));

        private static bool Issued(string token, string kind)
        {
            try
            {
                return Crypto.Decrypt(token).StartsWith(kind + ":", StringComparison.Ordinal);
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return false;
            }
        }

        private static Token Refresh(Token token)
        {
            if (!Issued(token?.RefreshToken, "refresh"))
                throw new UnauthorizedAccessException("The refresh token was not issued here.");
            return Issue();
        }

        public void GetAccessToken(UserProfile profile)
        {
            if (profile.RefreshableToken)
                profile.Token.MemberwiseCopy(Refresh(profile.Token));
        }

        public string GetSignInToken(UserProfile profile)
        {
            GetAccessToken(profile);
            var signInToken = Guid.NewGuid().ToString("N");
            SignInTokens[signInToken] = Issue();
            return signInToken;
        }

        public Token GetFullAccessTokenFromSignInToken(string signInToken)
        {
            if (signInToken == null || !SignInTokens.TryRemove(signInToken, out var token))
                throw new UnauthorizedAccessException("The sign-in token was not issued here.");
            return token;
        }

        public Task<Token> GetTokenAsync(UserProfile profile)
        {
            return Task.Run(() => Refresh(profile.Token));
        }

        public Task<Token> GetTokenAsync(string authorizationCode, Uri redirectUri)
        {
            return Task.Run(() =>
            {
                if (string.IsNullOrEmpty(authorizationCode) || string.IsNullOrEmpty(_credentials?.ClientIdentifier)
                    || !SignInPage.Codes.TryRemove(authorizationCode, out var issuedFor) || issuedFor != redirectUri)
                    throw new UnauthorizedAccessException("A client and a code the sign-in page issued for this redirect URI are needed.");
                return Issue();
            });
        }

        /// <summary>
        /// The account of the person signed in to this computer, for an access token issued here.
        /// </summary>
        public Task<User> GetUserAsync(UserProfile profile)
        {
            return Task.Run(() =>
            {
                if (!Issued(profile.Token.AccessToken, "access"))
                    throw new UnauthorizedAccessException("The access token was not issued here.");
                return new User
                {
                    ProfileName = Environment.UserName,
                    DisplayName = Environment.UserName,
                    EmailAddress = Environment.UserName + "@" + Environment.MachineName,
                    ProfilePictureUrl = string.Empty,
                };
            });
        }
    }

    internal class KeyConveyer : IKeyConveyer
    {
        public static class Factory
        {
            public static IKeyConveyer GetKeyConveyer(ProductData product, UserProfile profile)
            {
                return new KeyConveyer();
            }
        }

        /// <summary>
        /// No keys: the licence-key service is not here.
        /// </summary>
        public Task<List<License>> RetrieveKeysAsync()
        {
            return Task.FromResult(new List<License>());
        }

        public void SendKey()
        {
        }

        public void DeleteKey()
        {
        }
    }
}
