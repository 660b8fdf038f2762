/*
 * Names the integer registry settings, all per user under HKCU and the SnagitVersion path and
 * stored as DWord; each ConfigItem carries an int literal.
 */
using CodeGeneration;
using Microsoft.Win32;

namespace SnagitCommonDotNet.Registry
{
	[GenerateInteropDataObject]
	public enum IntItem
	{
		[ConfigItem("OnboardingOpenedCount", RegistryValueKind.DWord, 0, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		OnboardingOpenedCount,
		/// <summary>
		/// LastOpenDocumentType's value name is shortened to LastOpenDocType.
		/// </summary>
		[ConfigItem("LastOpenDocType", RegistryValueKind.DWord, 1, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		LastOpenDocumentType,
		[ConfigItem("QuickEffectsGalleryHeight", RegistryValueKind.DWord, 132, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		QuickEffectsGalleryHeight,
		/// <summary>
		/// The member names say capture window, while the value names say UIViewPos; the two
		/// strings are independent.
		/// </summary>
		[ConfigItem("UIViewPosX", RegistryValueKind.DWord, 0, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		CaptureWindowPosX,
		[ConfigItem("UIViewPosY", RegistryValueKind.DWord, 0, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		CaptureWindowPosY,
		/// <summary>
		/// CaptureCount is the only item across the three item enums whose attribute has a sixth
		/// argument, true.
		/// </summary>
		[ConfigItem("CaptureCount", RegistryValueKind.DWord, 0, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion, true)]
		CaptureCount,
		[ConfigItem("QuickStylesHeight", RegistryValueKind.DWord, 253, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		QuickStylesHeight,
		[ConfigItem("OcrResultHeight", RegistryValueKind.DWord, 0, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		OcrResultHeight,
		[ConfigItem("OcrResultWidth", RegistryValueKind.DWord, 0, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		OcrResultWidth,
		[ConfigItem("InAppNotificationBannerPreference", RegistryValueKind.DWord, 2, RegistryKeyRoot.HKCU, RegistryKeyPath.SnagitVersion)]
		InAppNotificationBannerPreference,
	}
}
