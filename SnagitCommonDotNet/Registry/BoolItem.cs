/*
 * Names each boolean registry setting. Every member's ConfigItem attribute gives a value name,
 * DWord as the stored kind, a bool literal, a root key and the SnagitVersion key path.
 * IRegistryConfig.GetValue and SetValue take a member of this enum. Members are grouped by root:
 * the first ten sit under HKLM and the rest under HKCU.
 */
using CodeGeneration;
using Microsoft.Win32;

namespace SnagitCommonDotNet.Registry
{
    [GenerateInteropDataObject]
    public enum BoolItem
    {
        /// <summary>
        /// HKLM is the machine-wide hive that all users share, and on Windows writing to it usually
        /// needs administrator rights. The first six items carry true, and the four from
        /// DataStoreNoMove on carry false.
        /// </summary>
        [ConfigItem("AllowSystemAudio", RegistryValueKind.DWord, true, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        AllowSystemAudio,
        [ConfigItem("AllowOutputManager", RegistryValueKind.DWord, true, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        AllowOutputManager,
        [ConfigItem("AllowTUDI", RegistryValueKind.DWord, true, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        AllowTUDI,
        [ConfigItem("MobileAppServerEnabled", RegistryValueKind.DWord, true, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        MobileAppServerEnabled,
        [ConfigItem("AllowIdentity", RegistryValueKind.DWord, true, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        AllowIdentity,
        [ConfigItem("AllowOnlineHelp", RegistryValueKind.DWord, true, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        AllowOnlineHelp,
        [ConfigItem("DataStoreNoMove", RegistryValueKind.DWord, false, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        DataStoreNoMove,
        [ConfigItem("LectoraMode", RegistryValueKind.DWord, false, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        LectoraMode,
        [ConfigItem("NoAutoUpdateSupport", RegistryValueKind.DWord, false, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        NoAutoUpdateSupport,
        [ConfigItem("NoRegistrationDialogSupport", RegistryValueKind.DWord, false, RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
        NoRegistrationDialogSupport,

        /// <summary>
        /// The onboarding items live under HKCU, so each Windows user has a separate copy. Among
        /// them, only OnboardingInstallSnagit and OnboardingEnabled carry true.
        /// </summary>
        [ConfigItem("OnboardingInstallSnagit", RegistryValueKind.DWord, true, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingInstallSnagit,
        [ConfigItem("OnboardingImageCapture", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingImageCapture,
        [ConfigItem("OnboardingMarkup", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingMarkup,
        [ConfigItem("OnboardingShare", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingShare,
        [ConfigItem("OnboardingScrolling", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingScrolling,
        [ConfigItem("OnboardingSmartMove", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingSmartMove,
        [ConfigItem("OnboardingPanoramic", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingPanoramic,
        [ConfigItem("OnboardingGif", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingGif,
        [ConfigItem("OnboardingBuy", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingBuy,
        [ConfigItem("OnboardingOcr", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingOcr,
        [ConfigItem("OnboardingEnabled", RegistryValueKind.DWord, true, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingEnabled,
        [ConfigItem("OnboardingCompletedGettingStarted", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingCompletedGettingStarted,
        [ConfigItem("OnboardingCompletedWhatsNew", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingCompletedWhatsNew,
        [ConfigItem("OnboardingThemedQuickStyles", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        OnboardingThemedQuickStyles,
        
        [ConfigItem("DisplayToolBarLabels", RegistryValueKind.DWord, true, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        DisplayToolBarLabels,

        /// <summary>
        /// HideSaveToolThemeWarning carries false, while ShowTranslationReviewDiscardWarning
        /// carries true. One is phrased as hide and the other as show, so check a member's wording
        /// before flipping its literal.
        /// </summary>
        [ConfigItem("HideSaveToolThemeWarning", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        HideSaveToolThemeWarning,

        /// <summary>
        /// Sits apart from the onboarding block, and its value name does not start with Onboarding,
        /// so a search by that prefix misses it.
        /// </summary>
        [ConfigItem("PanoramicOnboardingShown", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        PanoramicOnboardingShown,

        [ConfigItem("ShowTranslationReviewDiscardWarning", RegistryValueKind.DWord, true, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        ShowTranslationReviewDiscardWarning,

        /// <summary>
        /// DefaultOutputsInstalled and LegacyOutputsUpdated both carry false and are HKCU values,
        /// so each is kept per user.
        /// </summary>
        [ConfigItem("DefaultOutputsInstalled", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        DefaultOutputsInstalled,
        [ConfigItem("LegacyOutputsUpdated", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        LegacyOutputsUpdated,

        /// <summary>
        /// The member name and the attribute's value name differ here, and renaming the member
        /// leaves the value name in the attribute untouched.
        /// </summary>
        [ConfigItem("EmbedImagesInEmail", RegistryValueKind.DWord, true, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        EmailOutputOptionEmbedImages,

		[ConfigItem("ShowVideo1GbWarning", RegistryValueKind.DWord, true, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		ShowVideo1GbWarning,

        /// <summary>
        /// The member is named as an email option, but its attribute's value name is
        /// UseHTMLClipboard; the two strings are independent.
        /// </summary>
        [ConfigItem("UseHTMLClipboard", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		EmailOutputOptionsUseHtml,

		/// <summary>
		/// This is the last member; appending new items after it keeps the number of every earlier
		/// member unchanged.
		/// </summary>
		[ConfigItem("PreventTransparentHTMLClipboard", RegistryValueKind.DWord, false, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
        ClipboardOutputOptionPreventTransparency,
	}
}
