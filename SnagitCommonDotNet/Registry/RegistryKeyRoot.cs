/*
 * Picks the machine hive (HKLM, value 0) or the current user's hive (HKCU).
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Registry
{
	[GenerateInteropDataObject]
    public enum RegistryKeyRoot
    {
        HKLM,
        HKCU
    }
}
