using System;
using WPFCommonViewModel.Command;
using CodeGeneration;
using WPFCommonViewModel.ViewModel;

namespace SnagitCommonDotNet.About
{
    /// <summary>
    /// The member order fixes the numeric values shared with interop callers, so reordering changes
    /// what is exchanged.
    /// </summary>
    [GenerateInteropDataObject]
    public enum LicenseType
    {
        LicenseSingleUser,
        LicenseMultiUser,
        LicenseEval,
        LicenseAcademic
    }

    /// <summary>
    /// Implemented on the host side; it supplies strings and license state and opens pages for the
    /// About dialog.
    /// </summary>
    [GenerateInteropController]
    public interface IAboutDialogController
    {
        /// <summary>
        /// Command to take the user to the support web page.
        /// </summary>
        void OnSupport(IntPtr parentHandle);

        /// <summary>
        /// Command to take the user to the credits web page.
        /// </summary>
        void OnCredits(IntPtr parentHandle);

        /// <summary>
        /// Command to take the used to the privacy policy web page.
        /// </summary>
        void OnPrivacyPolicy();

        /// <summary>
        /// Copy the detailed build information to the clip board
        /// </summary>
        void OnDetailedBuildInfo(IntPtr parentHandle);

        /// <summary>
        /// Read once, when the view model is constructed.
        /// </summary>
        string GetVersionString();
        string GetCopyrightString();
        bool IsDranetroMode();
        bool IsBetaMode();
        string GetOrganizationString();
        LicenseType GetLicenseType();
    }
}
