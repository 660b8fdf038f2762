using System;

using Identity.Product.Services.Migration.Snapshots;
using Identity.Product.Services.Model;

using ObsaDex.Logging;

namespace Identity.Product.Services.Migration
{
    /// <summary>
    /// Moves a profile from the newest legacy cache file into the given profile.
    /// </summary>
    internal class MigrationTool
    {
        private readonly string _productName;
        private readonly string _productCacheFolder;

        public MigrationTool(string productName, string productCacheFolder)
        {
            _productName        = productName;
            _productCacheFolder = productCacheFolder;
        }

        public void Execute(UserProfile profile)
        {
            var locator = new LegacyCacheLocator(_productName);

            // An unrecognised cache folder is logged and thrown. Restore does not catch it, so it
            // reaches whoever called Restore.
            if (!locator.KnownCacheFolder(_productCacheFolder))
            {
                var ex = new NotImplementedException(string.Format(
                    "Unrecognized product cache folder. MigrationTool should be updated to recognize this new location: {0}",
                    _productCacheFolder));
                Log.Exception(ex);
                throw ex;
            }

            string oldFile;
            Version oldFileVersion;
            if (locator.FindMostRecentCacheFile(out oldFile, out oldFileVersion))
            {
                Log.Info(string.Format("MostRecentCacheFile: {0}", oldFile));
                // If no snapshot handler exists for the found version, the profile is left
                // unchanged.
                SnapshotFactory.GetSnapshot(oldFileVersion)
                               ?.Execute(oldFile, profile);
            }
        }
    }
}
