/*
 * Holds a fixed, in-memory table of product releases and the SDK version each one shipped with,
 * and answers whether a given product name and SDK version appear together in it. The table is
 * built whenever a ProductHistory instance is constructed, and each ProductRecord constructor
 * parses its version and date strings. A malformed entry therefore makes construction throw.
 * IsReleasedVersion scans the list and reads only ProductName and SdkVersion; the other record
 * fields are assigned but not read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using NeverTranslateNS;

namespace Identity.Product.Services.Migration
{
    /// <summary>
    /// Has no static state; each instance builds its own copy of the table.
    /// </summary>
    internal class ProductHistory
    {
        #region API

        /// <summary>
        /// Determines if the given product name/version pair has an associated SDK version that we released in a customer (windows) app.
        /// </summary>
        /// <param name="productName">The product name as <see cref="string"/> (e.g. Snagit)</param>
        /// <param name="v">The product version as <see cref="Version"/> (e.g. 12.3.2)</param>
        /// <returns>True if the app was a released version, false otherwise.</returns>
        public bool IsReleasedVersion(string productName, Version v)
        {
            return _productVersionHistory.Any(rec => productName.Contains(rec.ProductName) && rec.SdkVersion == v);
        }

        #endregion API

        #region Private

        /// <summary>
        /// Internal structure to track the <see cref="Version"/> of the SDK that shipped within a given customer (windows) app.
        /// Old apps didn't report a user agent and therefore were not able to correctly migrate UserProfile.xml to keys.xml
        /// </summary>
        private struct ProductRecord // NOT readonly
        {
            /// <summary>
            /// All six arguments are required strings. The version strings must parse as
            /// System.Version and the date strings must match the format used below, or the
            /// constructor throws.
            /// </summary>
            public ProductRecord(
                string productName,
                string productVersion,
                string releaseDate,
                string sdkVersion,
                string sdkCommit,
                string commitDate)
            {
                // Stored as given, so IsReleasedVersion looks for exactly this spelling and casing
                // inside the caller's product name.
                ProductName = productName;
                // new Version throws on a string it cannot parse, such as one with fewer than two
                // components.
                ProductVersion = new Version(productVersion);
                // The "d" standard format under the invariant culture is the short date pattern
                // MM/dd/yyyy, so every date in the table is written month first.
                ProductReleaseDate = DateTime.ParseExact(releaseDate, NeverTranslateClass.NeverTranslate("d"), CultureInfo.InvariantCulture);
                // Each SDK string in the table has four parts, so a caller's Version must also
                // carry four parts to compare equal.
                SdkVersion = new Version(sdkVersion);
                SdkCommit = sdkCommit;
                // Parsed the same way as the release date, so a malformed commit date also makes
                // the table's construction fail.
                SdkCommitDate = DateTime.ParseExact(commitDate, NeverTranslateClass.NeverTranslate("d"), CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// The substring that IsReleasedVersion requires the caller's product name to contain.
            /// </summary>
            public string ProductName { get; }

            /// <summary>
            /// The attribute only silences the uncalled-private-code analysis warning; the setter
            /// runs in the constructor alone.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private Version ProductVersion { get; set; } // not read but use it as a guide for release history
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private DateTime ProductReleaseDate { get; set; } // not read but use it as a guide for release history

            /// <summary>
            /// Compared with the caller's version by Version equality in IsReleasedVersion.
            /// </summary>
            public Version SdkVersion { get; }

            /// <summary>
            /// Assigned once by the constructor like the other unread members, and so carries the
            /// same suppression.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private string SdkCommit { get; set; } // not read but use it as a guide for release history
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private DateTime SdkCommitDate { get; set; } // not read but use it as a guide for release history
        }

        /// <summary>
        /// Grouped by product, with product versions ascending within each group. ProductRecord is
        /// a struct, so each entry is stored by value and the lambda in IsReleasedVersion receives
        /// a copy. One product version may appear twice with different SDK versions, and several
        /// product versions may share one SDK version. Both cases are kept as separate rows, and
        /// neither affects IsReleasedVersion, which needs only one match. A new release is added by
        /// appending another ProductRecord with the same six-string layout.
        /// </summary>
        private readonly List<ProductRecord> _productVersionHistory = new List<ProductRecord>
        {
            // === SNAGIT ===
            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("12.3.0"), NeverTranslateClass.NeverTranslate("02/24/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.2 "), NeverTranslateClass.NeverTranslate("38033c4"), NeverTranslateClass.NeverTranslate("01/26/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("12.3.1"), NeverTranslateClass.NeverTranslate("03/17/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.2 "), NeverTranslateClass.NeverTranslate("38033c4"), NeverTranslateClass.NeverTranslate("01/26/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("12.3.2"), NeverTranslateClass.NeverTranslate("04/14/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.7 "), NeverTranslateClass.NeverTranslate("191c84b"), NeverTranslateClass.NeverTranslate("04/13/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("12.4.0"), NeverTranslateClass.NeverTranslate("06/23/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.13"), NeverTranslateClass.NeverTranslate("136c567"), NeverTranslateClass.NeverTranslate("06/04/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("12.4.1"), NeverTranslateClass.NeverTranslate("08/25/2015"),
                NeverTranslateClass.NeverTranslate("2.12.0.0"), NeverTranslateClass.NeverTranslate("4b545cb"), NeverTranslateClass.NeverTranslate("08/05/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.0.0"), NeverTranslateClass.NeverTranslate("06/07/2016"),
                NeverTranslateClass.NeverTranslate("5.0.9.0 "), NeverTranslateClass.NeverTranslate("a6a5402"), NeverTranslateClass.NeverTranslate("04/04/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.0.0"), NeverTranslateClass.NeverTranslate("06/07/2016"),
                NeverTranslateClass.NeverTranslate("5.1.0.3 "), NeverTranslateClass.NeverTranslate("a9efa0e"), NeverTranslateClass.NeverTranslate("06/13/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.0.1"), NeverTranslateClass.NeverTranslate("06/28/2016"),
                NeverTranslateClass.NeverTranslate("5.2.0.0 "), NeverTranslateClass.NeverTranslate("1d7e472"), NeverTranslateClass.NeverTranslate("06/13/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.0.2"), NeverTranslateClass.NeverTranslate("08/23/2016"),
                NeverTranslateClass.NeverTranslate("5.2.0.0 "), NeverTranslateClass.NeverTranslate("1d7e472"), NeverTranslateClass.NeverTranslate("06/13/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.0.3"), NeverTranslateClass.NeverTranslate("10/25/2016"),
                NeverTranslateClass.NeverTranslate("7.1.0.0 "), NeverTranslateClass.NeverTranslate("7bd41fd"), NeverTranslateClass.NeverTranslate("08/02/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.1.0"), NeverTranslateClass.NeverTranslate("01/24/2017"),
                NeverTranslateClass.NeverTranslate("7.5.0.5 "), NeverTranslateClass.NeverTranslate("d11cffd"), NeverTranslateClass.NeverTranslate("01/05/2017")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.1.1"), NeverTranslateClass.NeverTranslate("02/28/2017"),
                NeverTranslateClass.NeverTranslate("9.0.1.0 "), NeverTranslateClass.NeverTranslate("16b5c05"), NeverTranslateClass.NeverTranslate("02/07/2017")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.1.2"), NeverTranslateClass.NeverTranslate("04/18/2017"),
                NeverTranslateClass.NeverTranslate("14.0.6.1 "), NeverTranslateClass.NeverTranslate("1884d2b"), NeverTranslateClass.NeverTranslate("04/11/2017")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Snagit"),
                NeverTranslateClass.NeverTranslate("13.1.3"), NeverTranslateClass.NeverTranslate("05/01/2017"),
                NeverTranslateClass.NeverTranslate("14.2.0.0 "), NeverTranslateClass.NeverTranslate("0fdd9f6"), NeverTranslateClass.NeverTranslate("08/01/2017")),

            // == CAMTASIA ==
            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 8.5.0"), NeverTranslateClass.NeverTranslate("02/24/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.2 "), NeverTranslateClass.NeverTranslate("38033c4"), NeverTranslateClass.NeverTranslate("01/26/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 8.5.1"), NeverTranslateClass.NeverTranslate("03/17/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.2 "), NeverTranslateClass.NeverTranslate("38033c4"), NeverTranslateClass.NeverTranslate("01/26/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 8.5.2"), NeverTranslateClass.NeverTranslate("05/12/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.2 "), NeverTranslateClass.NeverTranslate("38033c4"), NeverTranslateClass.NeverTranslate("01/26/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 8.6.0"), NeverTranslateClass.NeverTranslate("08/25/2015"),
                NeverTranslateClass.NeverTranslate("1.0.8.2 "), NeverTranslateClass.NeverTranslate("38033c4"), NeverTranslateClass.NeverTranslate("01/26/2015")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 9.0.0"), NeverTranslateClass.NeverTranslate("10/11/2016"),
                NeverTranslateClass.NeverTranslate("7.2.0.0 "), NeverTranslateClass.NeverTranslate("1399a50"), NeverTranslateClass.NeverTranslate("08/05/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 9.0.1"), NeverTranslateClass.NeverTranslate("11/15/2016"),
                NeverTranslateClass.NeverTranslate("7.2.0.0 "), NeverTranslateClass.NeverTranslate("1399a50"), NeverTranslateClass.NeverTranslate("08/05/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 9.0.2"), NeverTranslateClass.NeverTranslate("11/15/2016"),
                NeverTranslateClass.NeverTranslate("7.2.0.0 "), NeverTranslateClass.NeverTranslate("1399a50"), NeverTranslateClass.NeverTranslate("08/05/2016")),

            new ProductRecord(
                NeverTranslateClass.NeverTranslate("Camtasia"),
                NeverTranslateClass.NeverTranslate(" 9.0.3"), NeverTranslateClass.NeverTranslate("01/31/2017"),
                NeverTranslateClass.NeverTranslate("7.2.0.0 "), NeverTranslateClass.NeverTranslate("1399a50"), NeverTranslateClass.NeverTranslate("08/05/2016")),
        };

        #endregion Private
    }
}
