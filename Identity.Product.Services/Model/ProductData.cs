using System.Windows.Media;

namespace Identity.Product.Services.Model
{
    /// <summary>
    /// Product settings passed to the account services: credentials, branding, cache location and
    /// feature switches.
    /// </summary>
    public sealed class ProductData
    {
        /// <summary>
        /// Optional colour overrides. A null value means no override.
        /// </summary>
        public class Colors
        {
            public Color? PrimaryButtonColor { get; set; }
            public Color? PrimaryButtonDropShadowColor { get; set; }
            public Color? PrimaryButtonHoverColor { get; set; }
            public Color? PrimaryButtonPressedColor { get; set; }
            public Color? PrimaryButtonForegroundColor { get; set; }

            public Color? TextBoxBorderColor { get; set; }
            public Color? TextBoxBorderHoverColor { get; set; }
            public Color? TextBoxBorderFocusColor { get; set; }

            public Color? DaysLeftIndicatorColor { get; set; }
            public Color? LinkColorOverride { get; set; }
            public Color? ContentAreaLinkColorOverride { get; set; }
            public Color? TextColor { get; set; }
        }

        public OAuth2Credentials Credentials { get; set; }
        public string LanguageCode { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public ImageSource Icon { get; set; }
        public string Price { get; set; }
        public string ProfileCacheFolder { get; set; }
        public bool AllowCacheMigration { get; set; }
        public bool AllowKeyPolling { get; set; }
        /// <summary>
        /// Never null by default, so callers can set single colours without creating the container.
        /// </summary>
        public Colors ProductColors { get; set; } = new Colors();
        public bool ShowUninstallInformation { get; set; }
    }
}
