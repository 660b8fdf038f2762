using Identity.Product.Services.Model;

namespace Identity.Product.Services.Migration.Snapshots
{
    /// <summary>
    /// Loads a cache file of one layout into a profile; a missing or unreadable file leaves the
    /// profile as it is.
    /// </summary>
    internal interface ISnapshot
    {
        void Execute(string cacheFilename, UserProfile profile);
    }
}
