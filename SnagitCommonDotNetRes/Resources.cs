// The strings of the common library, read from Resources.resx; public, since other assemblies read them.
using System.Globalization;
using System.Resources;

namespace SnagitCommonDotNetRes
{
    /// <summary>
    /// Strongly typed access to Resources.resx. Each property reads its string in Culture at the
    /// time of the call.
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Built on first read and reused afterwards. The base name must match the embedded
        /// resource's name, or every lookup fails.
        /// </summary>
        public static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new ResourceManager("SnagitCommonDotNetRes.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// When null, lookups use the thread's current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property passes its own name as the key. Renaming the property or the resx entry
        /// alone makes it return null.
        /// </summary>
        public static string AboutBetaVersion => ResourceManager.GetString("AboutBetaVersion", Culture);
        public static string AboutDlgLicensedCopyMessage => ResourceManager.GetString("AboutDlgLicensedCopyMessage", Culture);
        public static string AboutMultiUserLicense => ResourceManager.GetString("AboutMultiUserLicense", Culture);
        /// <summary>
        /// The name must stay spelled as the resx key.
        /// </summary>
        public static string AboutUnregisterdVersion => ResourceManager.GetString("AboutUnregisterdVersion", Culture);
        public static string ButtonNo => ResourceManager.GetString("ButtonNo", Culture);
        public static string ButtonOk => ResourceManager.GetString("ButtonOk", Culture);
        public static string ButtonYes => ResourceManager.GetString("ButtonYes", Culture);
        public static string DeleteFileDialogNo => ResourceManager.GetString("DeleteFileDialogNo", Culture);
        public static string DeleteFileDialogYes => ResourceManager.GetString("DeleteFileDialogYes", Culture);
        /// <summary>
        /// A pattern for joining a modifier name and a key.
        /// </summary>
        public static string CombineModifierAndKeyChar => ResourceManager.GetString("CombineModifierAndKeyChar", Culture);
        public static string DeleteHotKeyText => ResourceManager.GetString("DeleteHotKeyText", Culture);
        public static string DivideHotKeyText => ResourceManager.GetString("DivideHotKeyText", Culture);
        public static string EndHotKeyText => ResourceManager.GetString("EndHotKeyText", Culture);
        public static string HomeHotKeyText => ResourceManager.GetString("HomeHotKeyText", Culture);
        public static string InsertHotKeyText => ResourceManager.GetString("InsertHotKeyText", Culture);
        public static string MinusHotKeyText => ResourceManager.GetString("MinusHotKeyText", Culture);
        public static string PageDownHotKeyText => ResourceManager.GetString("PageDownHotKeyText", Culture);
        public static string PageUpHotKeyText => ResourceManager.GetString("PageUpHotKeyText", Culture);
        public static string PlusHotKeyText => ResourceManager.GetString("PlusHotKeyText", Culture);
        public static string PrintScreenHotKeyText => ResourceManager.GetString("PrintScreenHotKeyText", Culture);
        public static string ModifierKeyAlt => ResourceManager.GetString("ModifierKeyAlt", Culture);
        public static string ModifierKeyControl => ResourceManager.GetString("ModifierKeyControl", Culture);
        public static string ModifierKeyShift => ResourceManager.GetString("ModifierKeyShift", Culture);
        public static string FontComboAllFonts => ResourceManager.GetString("FontComboAllFonts", Culture);
        public static string FontComboRecentFonts => ResourceManager.GetString("FontComboRecentFonts", Culture);
        /// <summary>
        /// Keeps the resx key's spelling and case, unlike its neighbours.
        /// </summary>
        public static string IDS_ERROR_TITLE => ResourceManager.GetString("IDS_ERROR_TITLE", Culture);
        public static string Ok => ResourceManager.GetString("Ok", Culture);
        public static string OutputInstalledWindowTitle => ResourceManager.GetString("OutputInstalledWindowTitle", Culture);
        public static string OutputUpdateRestartLater => ResourceManager.GetString("OutputUpdateRestartLater", Culture);
        public static string OutputUpdateRestartNow => ResourceManager.GetString("OutputUpdateRestartNow", Culture);
        public static string OutputUpdateWindowDescription => ResourceManager.GetString("OutputUpdateWindowDescription", Culture);
        public static string OutputUpdateWindowTitle => ResourceManager.GetString("OutputUpdateWindowTitle", Culture);
        public static string OptionsOutputsUninstallPrompt => ResourceManager.GetString("OptionsOutputsUninstallPrompt", Culture);
        public static string OutputProgressBarTitle => ResourceManager.GetString("OutputProgressBarTitle", Culture);
        public static string OutputProgressBarBody => ResourceManager.GetString("OutputProgressBarBody", Culture);
        public static string OutputInstallErrorFolderPermissions => ResourceManager.GetString("OutputInstallErrorFolderPermissions", Culture);
        public static string OutputInstallErrorIncompatible => ResourceManager.GetString("OutputInstallErrorIncompatible", Culture);
        public static string OutputInstallErrorInvalid => ResourceManager.GetString("OutputInstallErrorInvalid", Culture);
        public static string OutputInstallErrorNotSigned => ResourceManager.GetString("OutputInstallErrorNotSigned", Culture);
        public static string OutputInstallErrorNotSignedTitle => ResourceManager.GetString("OutputInstallErrorNotSignedTitle", Culture);
        public static string OutputInstallErrorOldPlugin => ResourceManager.GetString("OutputInstallErrorOldPlugin", Culture);
        public static string OutputInstallErrorTitle => ResourceManager.GetString("OutputInstallErrorTitle", Culture);
        public static string OutputNoneTitle => ResourceManager.GetString("OutputNoneTitle", Culture);
        public static string OutputOptionsButton => ResourceManager.GetString("OutputOptionsButton", Culture);
        public static string OutputUpdateButton => ResourceManager.GetString("OutputUpdateButton", Culture);
        public static string OutputUninstallButton => ResourceManager.GetString("OutputUninstallButton", Culture);
        public static string OutputCheckForUpdatesButton => ResourceManager.GetString("OutputCheckForUpdatesButton", Culture);
        public static string OutputUpdateError => ResourceManager.GetString("OutputUpdateError", Culture);
        public static string OutputUpdateErrorTitle => ResourceManager.GetString("OutputUpdateErrorTitle", Culture);
    }
}
