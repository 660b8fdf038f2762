using System;
using System.Linq;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Outputs.Utilities
{
    internal static class FileFormatUtils
    {
        /// <summary>
        /// The format of a file extension such as ".png"; Unknown for any other.
        /// </summary>
        public static FileFormat GetFileFormatFromExtension(string extension)
        {
            return Enum.GetValues(typeof(FileFormat)).Cast<FileFormat>()
                .FirstOrDefault(format => format.GetExtensions().Contains(extension, StringComparer.OrdinalIgnoreCase));
        }
    }
}
