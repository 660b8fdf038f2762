/*
 * Holds one string registry setting, AccessoryInstallPath, stored under HKLM as a String value.
 */
using CodeGeneration;
using Microsoft.Win32;

namespace SnagitCommonDotNet.Registry
{
	[GenerateInteropDataObject]
	public enum StringItem
	{
		[ConfigItem("AccessoryInstallPath", RegistryValueKind.String, "", RegistryKeyRoot.HKLM, RegistryKeyPath.SnagitVersion)]
		AccessoryInstallPath,
	}
}
