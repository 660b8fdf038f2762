/*
 * PresetsXmlFileName is a composite format string; string.Format fills in {0}.
 */
namespace SnagitCommonDotNet
{
    public static class Constants
    {
        public const string PresetsXmlFileName = "Presets{0}.xml";
    }
}
