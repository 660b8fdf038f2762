using System;
using NeverTranslateNS;

namespace Identity.Product.Services.Migration.Snapshots
{
    /// <summary>
    /// Picks the cache reader by the SDK version that wrote the file.
    /// </summary>
    internal static class SnapshotFactory
    {
        #region API

        /// <summary>
        /// Creates an appropriate <see cref="ISnapshot"/> for the given version number.
        /// </summary>
        /// <param name="version">The <see cref="Version"/> that we will use to choose a specific <see cref="ISnapshot"/> implementation.</param>
        /// <returns>An <see cref="ISnapshot"/> implementation as described above.</returns>
        public static ISnapshot GetSnapshot(Version version)
        {
            if (version <= new Version(NeverTranslateClass.NeverTranslate("1.0.8.13")))
            {
                return new OriginalSnapshot();
            }

            return new CurrentSnapshot();
        }

        #endregion API
    }
}
