/*
 * Loads an output's icon from Icon.ico in that output's folder under the output install directory
 * and converts it into a WPF bitmap.
 */
using System.IO;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using static ObsaDex.DependencyInjection.Dependency;
using ObsaDex.ExtensibilityFramework.Outputs;
using SnagitCommonDotNet.Utilities;
using Icon = System.Drawing.Icon;

namespace SnagitCommonDotNet.Outputs.Utilities
{
    internal static class ObsaDexOutputUtils
    {
        public static BitmapSource GetIconForOutput(ObsaDexOutput output)
        {
            // A null output and a missing icon file both give null.
            if (output != null)
            {
                var iconLocation = GetIconLocationForOutput(output.Id);
                if (File.Exists(iconLocation))
                {
                    // The icon object is disposed once the bitmap has been created from its
                    // handle.
                    using (var icon = Icon.ExtractAssociatedIcon(iconLocation))
                    {
                        return Imaging.CreateBitmapSourceFromHIcon(icon.Handle,
                            new System.Windows.Int32Rect(), BitmapSizeOptions.FromEmptyOptions());
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Example: id abc gives the OutputInstallDirectory path joined with abc and Icon.ico. The
        /// path is built even when that folder does not exist.
        /// </summary>
        public static string GetIconLocationForOutput(string outputId)
        {
            var paths = DependencyContainer.Resolve<ISnagitPaths>();
            return Path.Combine(paths.OutputInstallDirectory, outputId, "Icon.ico");
        }
    }
}
