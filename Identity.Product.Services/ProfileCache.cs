using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text.RegularExpressions;

using ObsaDex.Logging;

using Identity.Product.Services.Interfaces;
using Identity.Product.Services.Migration;
using Identity.Product.Services.Migration.Snapshots;
using Identity.Product.Services.Model;

namespace Identity.Product.Services
{
    /// <summary>
    /// Reads and writes the per-user profile cache. The file name is the current Windows account
    /// name with '\' replaced by '.', then the assembly version, so each user and each build has
    /// its own file.
    /// </summary>
    public static class ProfileCache
    {
        /// <summary>
        /// Persist profile data to a profile cache file
        /// </summary>
        /// <param name="data">The profile to persist</param>
        /// <param name="product">The product the cache is for</param>
        public static void Write(UserProfile data, ProductData product)
        {
            Impl.HelpersImpl.CacheUserProfile(data, Path.Combine(product.ProfileCacheFolder, GetCacheFilename()));
        }

        public static void WriteAs(UserProfile data, string filename)
        {
            Impl.HelpersImpl.CacheUserProfile(data, filename);
        }

        public static void Restore(UserProfile data, ProductData product)
        {
            RestoreFrom(data, Path.Combine(product.ProfileCacheFolder, GetCacheFilename()),
                        product.Name, product.AllowCacheMigration);
        }

        /// <summary>
        /// An existing file is always restored, even if migration is allowed. Migration runs only
        /// when the file is missing and allowMigration is true. When neither applies, data is left
        /// unchanged.
        /// </summary>
        public static void RestoreFrom(UserProfile data, string filename, string productName, bool allowMigration)
        {
            if (File.Exists(filename))
            {
                Impl.HelpersImpl.RestoreUserProfileFromCache(data, filename);
            }
            else if (allowMigration)
            {
                Log.Info(string.Format("Cache file not found at {0}", filename));
                // The migration tool receives the folder of the cache file. It throws for folders
                // it does not recognise.
                var migrationTool = new MigrationTool(productName, Path.GetDirectoryName(filename));
                migrationTool.Execute(data);
            }
        }

        public static bool ParseVersion(string path, out Version version)
        {
            version = null;

            string filename = Path.GetFileName(path);

            if (string.IsNullOrEmpty(filename))
                return false;

            // The prefix is escaped so each of its characters, dots included, matches only itself.
            // The version must have exactly four numeric parts, e.g. "DOMAIN.user.12.0.1.5" gives 12.0.1.5.
            var regex = new Regex("^"
                                + Regex.Escape(GetCacheFilenamePrefix())
                                + @"(?<ver>\d+(\.\d+){3})$");
            var matches = regex.Matches(filename);

            if (matches.Count == 1)
            {
                version = new Version(matches[0].Groups["ver"].Value);
                return true;
            }

            return false;
        }

        public static string GetCacheFilenamePrefix()
        {
            // The name comes from the process identity, so a program running as another account
            // reads and writes a different file.
            return WindowsIdentity.GetCurrent().Name.Replace('\\', '.')
                + ".";
        }

        private static string GetCacheFilename()
        {
            return string.Format("{0}{1}",
                ProfileCache.GetCacheFilenamePrefix(),
                Assembly.GetExecutingAssembly().GetName().Version);
        }
    }
}
