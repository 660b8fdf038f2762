using Identity.Product.Services.Impl;
using Identity.Product.Services.Model;

namespace Identity.Product.Services.Migration.Snapshots
{
    /// <summary>
    /// Reads a cache written in the current UserProfile shape, used for every SDK version above
    /// 1.0.8.13.
    /// </summary>
    internal class CurrentSnapshot : ISnapshot
    {
        #region API

        /// <summary>
        /// Loads the cached <see cref="UserProfile"/> data (encrypted Xml) in filename into profile.
        /// </summary>
        /// <param name="cacheFilename">The current cache filename as <see cref="string"/></param>
        /// <param name="profile">The <see cref="UserProfile"/> that should be updated with the cached data at cacheFilename.</param>
        public void Execute(string cacheFilename, UserProfile profile)
        {
            // Leaves the profile untouched if the file is missing or cannot be decrypted or
            // parsed.
            HelpersImpl.RestoreUserProfileFromCache(profile, cacheFilename);
        }

        #endregion API
    }
}
