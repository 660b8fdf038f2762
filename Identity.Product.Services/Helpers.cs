using System;
using System.Linq;
using System.Text;
using ObsaDex.Logging;

namespace Identity.Product.Services
{
    public static class Helpers
    {
        /// <summary>
        /// Compares if the MajorVersion is greater than or equal to
        /// </summary>
        /// <param name="a">a version</param>
        /// <param name="b">b version</param>
        /// <returns>true if a is >= b</returns>
        public static bool MajorVersionGtEq(string a, string b)
        {
            var aVersion = new Version(NormalizeVersion(a));
            var bVersion = new Version(NormalizeVersion(b));
            return aVersion.Major >= bVersion.Major;
        }

        /// <summary>
        /// The comparer gets both versions padded to four parts, so a missing build or revision
        /// compares as 0 rather than -1.
        /// </summary>
        public static bool VersionCompare(string v1, string v2, Func<Version, Version, bool> comparer)
        {
            var version1 = new Version(NormalizeVersion(v1));
            var version2 = new Version(NormalizeVersion(v2));

            return comparer.Invoke(version1, version2);
        }

        private static string NormalizeVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                version = "0";
            }
            var pieces = version.Split('.').ToList();
            // Parts beyond the fourth are dropped, because System.Version accepts at most four.
            var count = (pieces.Count <= 4) ? pieces.Count : 4;
            var normalizedVersion = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                normalizedVersion.Append((i == 0) ? pieces[i] : "." + pieces[i]);
            }

            for (int i = 0; i < 4 - pieces.Count; i++)
            {
                normalizedVersion.Append(".0");
            }

            return normalizedVersion.ToString();
        }

    }
}
