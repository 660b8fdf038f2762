namespace Identity.Product.Services.Model
{
    /// <summary>
    /// Account details of the signed-in user.
    /// </summary>
    public sealed class User
    {
        #region Operations

        /// <summary>
        /// A profile counts as incomplete when either the profile name or the display name is
        /// missing.
        /// </summary>
        public bool Incomplete()
        {
            return string.IsNullOrEmpty(ProfileName)
                || string.IsNullOrEmpty(DisplayName);
        }

        public void Clear()
        {
            DisplayName        = string.Empty;
            EmailAddress       = string.Empty;
            FirstName          = string.Empty;
            LastName           = string.Empty;
            ProfileName        = string.Empty;
            ProfilePictureUrl = string.Empty;
        }

        #endregion Operations

        #region Member Variables

        public string ProfileName       { get; set; }

        public string DisplayName       { get; set; }
        public string FirstName         { get; set; }
        public string LastName          { get; set; }
        public string EmailAddress      { get; set; }
        public string ProfilePictureUrl { get; set; }

        #endregion Member Variables
    }
}
