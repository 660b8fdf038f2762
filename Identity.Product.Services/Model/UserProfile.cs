using System.Xml.Serialization;

namespace Identity.Product.Services.Model
{
    /// <summary>
    /// Profile data stored in the cache. Members marked XmlIgnore are not persisted, so trial and
    /// registration state must be set again after a restore.
    /// </summary>
    public sealed class UserProfile
    {
        #region Construction

        /// <summary>
        /// Token, User and License are never null after construction.
        /// </summary>
        public UserProfile()
        {
            Token = new Token();
            User = new User();
            License = new License();
        }

        #endregion Construction

        #region Operations

        public void OnSignOut()
        {
            Token.Revoke();
        }

        /// <summary>
        /// User is shared by reference, not copied. License, trial fields and IsRegistered are not
        /// taken over. A null source keeps HasAccount and the license but clears the user and
        /// revokes the token.
        /// </summary>
        public void MemberwiseCopy(UserProfile copy)
        {
            if (copy == null)
            {
                User.Clear();
                Token.Revoke();
                return;
            }

            User       = copy.User;
            HasAccount = copy.HasAccount;
            // Token is copied field by field, so the token rules apply here, including revoking
            // when the creation time is in the future.
            Token.MemberwiseCopy(copy.Token);
            TrialExtensionExpirationNotifications = copy.TrialExtensionExpirationNotifications;
            KeyPollingDisabled = copy.KeyPollingDisabled;
        }

        #endregion Operations

        #region Member Variables

        /// <summary>
        /// Used to determine if we need to update current profile.
        /// </summary>
        [XmlIgnore]
        public bool RefreshableToken
        {
            get
            {
                // True only when a refresh token exists and the access token is missing or within
                // 60 seconds of expiry.
                return !string.IsNullOrEmpty(Token.RefreshToken)
                    && (string.IsNullOrEmpty(Token.AccessToken)
                       || Token.IsExpired);
            }
        }

        /// <summary>
        /// Returns if the User is signed in, or trying to sign in.
        /// </summary>
        [XmlIgnore]
        public bool IsSignedIn
        {
            get
            {
                // If there is an existing token with remaining time, the user is signed in.
                if (!string.IsNullOrEmpty(Token.AccessToken) && !Token.IsExpired)
                    return true;
                // If there is a refreshtoken, the user is signed in.
                if(!string.IsNullOrEmpty(Token.RefreshToken))
                    return true;

                return false;
            }
        }

        [XmlIgnore]
        public bool IsRegistered { get; set; }

        [XmlIgnore]
        public bool CanRegister { get; set; }

        [XmlIgnore]
        public bool CanFindLostKey { get; set; }

        [XmlIgnore]
        public int TrialLength { get; set; }

        [XmlIgnore]
        public int TrialDaysLeft { get; set; }

        [XmlIgnore]
        public bool TrialIsExtended { get; set; }

        [XmlIgnore]
        public int TrialExtensionDays { get; set; }

        public bool HasAccount { get; set; }

        public int TrialExtensionExpirationNotifications { get; set; }

        public License License { get; set; }
        public User User { get; set; }
        public Token Token { get; set; }

        public bool KeyPollingDisabled { get; set; }

        #endregion Member Variables
    }
}
