using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObsaDex.Logging;

namespace Identity.Product.Services.Migration
{
    /// <summary>
    /// Finds profile cache files left by earlier product versions in their known folders.
    /// </summary>
    class LegacyCacheLocator
    {
        private readonly string _productName;

        public LegacyCacheLocator(string productName)
        {
            _productName = productName;
        }

        /// <summary>
        /// Looks at every known folder and keeps the highest released version overall, not the
        /// highest per folder. Returns false when no file matches.
        /// </summary>
        public bool FindMostRecentCacheFile(out string filename, out Version version)
        {
            filename = null;
            version = null;

            foreach (var directory in PotentialLocations(_productName))
            {
                var di = new DirectoryInfo(directory);
                if (!di.Exists)
                    continue;

                // A new history object is built for each folder. Each candidate file must be a
                // released version of this product.
                var history = new ProductHistory();
                foreach (var fi in di.EnumerateFiles())
                {
                    Version v;
                    if (!ProfileCache.ParseVersion(fi.FullName, out v))
                        continue;

                    // Files at the current best version or lower are skipped, so only a strictly
                    // newer version replaces the best.
                    if (version != null && v <= version)
                        continue;

                    if (!history.IsReleasedVersion(_productName, v))
                        continue;

                    filename = fi.FullName;
                    version = v;
                }
            }

            return !string.IsNullOrEmpty(filename)
                && version != null;
        }

        public bool KnownCacheFolder(string cacheFolder)
        {
            // Compares paths as plain text, ignoring case. A trailing slash or a relative path
            // does not match.
            return PotentialLocations(_productName).Any(
                folder => string.Compare(cacheFolder, folder, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Product names are matched by substring. Any other product has no locations, so migration
        /// for it always throws.
        /// </summary>
        private static IEnumerable<string> PotentialLocations(string productName)
        {
            if (productName.Contains("Camtasia"))
            {
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "ObsaDex\\Camtasia Studio\\8.0");
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "ObsaDex\\Camtasia Studio\\9.0");
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "ObsaDex\\Camtasia Studio\\10.0");
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "ObsaDex\\Camtasia Studio\\11.0");
            }
            else if (productName.Contains("Snagit"))
            {
                // These folders mix roaming and local application data, and version 13 appears in
                // both.
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                          "ObsaDex\\Snagit 13\\Identity");
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                          "ObsaDex\\Snagit 14\\Identity");
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                          "ObsaDex\\Snagit 18\\Identity");
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "ObsaDex\\Snagit 12\\Identity");
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "ObsaDex\\Snagit 13\\Identity");
            }
        }
    }
}
