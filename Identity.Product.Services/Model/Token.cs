using System;

namespace Identity.Product.Services.Model
{
    /// <summary>
    /// An OAuth2 token with its creation time and lifetime in seconds.
    /// </summary>
    public sealed class Token
    {
        #region Operations

        public bool IsExpired
        {
            get
            {
                // The token counts as expired 60 seconds early. For example, with ExpiresIn = 3600
                // it expires 3540 seconds after CreationTime. Both sides use local time.
                return DateTime.Now >= CreationTime.AddSeconds(ExpiresIn - PreemptiveExpirationMargin);
            }
        }

        /// <summary>
        /// CreationTime, Scope and TokenType are kept. With ExpiresIn = 0, IsExpired is true about
        /// a minute before CreationTime.
        /// </summary>
        public void Revoke()
        {
            AccessToken = string.Empty;
            RefreshToken = string.Empty;
            ExpiresIn = 0;
            ObsaDexId = string.Empty;
            IsActivated = false;
        }

        public void MemberwiseCopy(Token copy)
        {
            if (copy == null)
            {
                Revoke();
                return;
            }

            // A creation time in the future revokes this token instead of copying the source.
            if (copy.CreationTime > DateTime.Now)
            {
                Revoke();
                return;
            }

            AccessToken  = copy.AccessToken;
            RefreshToken = copy.RefreshToken;
            CreationTime = copy.CreationTime;
            ExpiresIn    = copy.ExpiresIn;
            Scope        = copy.Scope;
            TokenType = copy.TokenType;
            ObsaDexId = copy.ObsaDexId;
            IsActivated = copy.IsActivated;
        }

        #endregion Operations

        #region Member Variables

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime CreationTime { get; set; }
        public int ExpiresIn { get; set; }

        public string Scope { get; set; }
        public string TokenType { get; set; }

        public string ObsaDexId { get; set; }

        public bool IsActivated { get; set; }
        private const int PreemptiveExpirationMargin = 60;

        #endregion Member Variables
    }
}
