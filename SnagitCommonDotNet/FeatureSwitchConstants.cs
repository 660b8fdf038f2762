/*
 * String keys for feature switches and one setting provider, shared as compile-time constants.
 */
namespace SnagitCommonDotNet
{
    public static class FeatureSwitchConstants
    {
        public const string FEATURE_WEB_ASSEMBLY = "webAssembly";

        public const string PROVIDER_INSTALLER_SETTING = "InstallerSettingProvider";

        public const string FEATURE_TOOL_THEMING = "toolTheming";

        public const string FEATURE_MAGIC_WAND = "ExemplarInpaintEnabled";
    }
}
