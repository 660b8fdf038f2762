using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Identity.Product.Services.Impl;
using Identity.Product.Services.Model;

namespace Identity.Product.Services.Migration.Snapshots
{
    internal class OriginalSnapshot : ISnapshot
    {
        #region API

        /// <summary>
        /// Loads the cache data (encrypted Xml) in filename into the profile.
        /// </summary>
        /// <param name="cacheFilename">The current cache filename as <see cref="string"/></param>
        /// <param name="profile">The <see cref="UserProfile"/> that should be updated with the cached data at cacheFilename.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "limbo")]
        public void Execute(string cacheFilename, UserProfile profile)
        {
            // Null means no file or a failed decrypt or parse; in both cases the profile keeps its
            // current values.
            OriginalUserProfile cachedData = HelpersImpl.DeserializeCacheFile<OriginalUserProfile>(cacheFilename);
            if (cachedData == null)
            {
                return;
            }

            // Have to update the key pending state
            profile.License.SendKeyPending = false;

            // Have to update the cached properties
            profile.User.DisplayName = cachedData.DisplayName;
            profile.User.EmailAddress = cachedData.EmailAddress;
            profile.User.FirstName = cachedData.FirstName;
            profile.User.LastName = cachedData.LastName;
            profile.User.ProfileName = cachedData.ProfileName;
            profile.User.ProfilePictureUrl = cachedData.ProfilePictureUrl;

            // A cache file with no Token element deserializes Token as null; the profile's token
            // is then left as it is.
            if (cachedData.Token != null)
            {
                profile.Token.AccessToken = cachedData.Token.AccessToken;
                profile.Token.RefreshToken = cachedData.Token.RefreshToken;
                profile.Token.CreationTime = cachedData.Token.CreationTime;
                profile.Token.ExpiresIn = cachedData.Token.ExpiresIn;
                profile.Token.Scope = cachedData.Token.Scope;
                profile.Token.TokenType = cachedData.Token.TokenType;
            }

            // The old layout kept TechSmithId and IsActivated at the root; the current model keeps
            // them on Token.
            profile.Token.ObsaDexId = cachedData.TechSmithId;
            profile.Token.IsActivated = cachedData.IsActivated;
            profile.HasAccount = cachedData.HasAccount;

            // Not Cached
            profile.TrialExtensionExpirationNotifications = cachedData.TrialExtensionExpirationNotifications;
            // Polling starts enabled after migration whatever the old app had stored.
            profile.KeyPollingDisabled = false;
            // CanPurchase is read but has no place in the current model, so it is dropped.
            var limbo = cachedData.CanPurchase;
        }

        #endregion API
    }

    /// <summary>
    /// The root name must match the element the old app wrote, or deserialization fails.
    /// </summary>
    [XmlRoot("UserProfile")]
    public sealed class OriginalUserProfile
    {
        public bool CanPurchase { get; set; }
        public string TechSmithId { get; set; }
        public string ProfileName { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public bool IsActivated { get; set; }
        public string ProfilePictureUrl { get; set; }
        public bool HasAccount { get; set; }
        public OriginalToken Token { get; set; }
        public int TrialExtensionExpirationNotifications { get; set; }
    }

    [XmlRoot("Token")]
    public sealed class OriginalToken
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public System.DateTime CreationTime { get; set; }

        public int ExpiresIn { get; set; }

        public string Scope { get; set; }

        public string TokenType { get; set; }
    }
}
